// Finds a scene's builder: the static class named after the scene with "Scene" added, e.g. HomeScene.Build().
using System;
using System.Reflection;

public static class Scenes
{
    public static bool Build(string name)
    {
        Type builder = typeof(Scenes).Assembly.GetType(name + "Scene");
        MethodInfo build = builder?.GetMethod("Build", BindingFlags.Public | BindingFlags.Static);
        if (build == null)
            return false;
        build.Invoke(null, null);
        return true;
    }
}
