// The example program does the engine's part: it builds a scene's objects in code, runs the frame loop
// and turns typed commands into the clicks and keys a player would give (see README.md).
using System;
using System.Globalization;
using System.IO;
using GooglePlayGames.Native;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string scene = "Home", data = "data";
        int seed = Environment.TickCount;
        for (int i = 0; i < args.Length; i++) {
            string value = i + 1 < args.Length ? args[i + 1] : "";
            switch (args[i]) {
            case "--scene": scene = value; i++; break;
            case "--seed": seed = int.Parse(value, CultureInfo.InvariantCulture); i++; break;
            case "--data": data = value; i++; break;
            case "--user": NativeClient.UserName = value; i++; break;
            case "--port": NativeClient.Port = int.Parse(value, CultureInfo.InvariantCulture); i++; break;
            case "--screen":
                string[] wh = value.Split('x');
                Screen.width = int.Parse(wh[0], CultureInfo.InvariantCulture);
                Screen.height = int.Parse(wh[1], CultureInfo.InvariantCulture);
                i++;
                break;
            case "--debug": UnityEngine.Debug.isDebugBuild = true; break;
            default:
                Console.Error.WriteLine("unknown option " + args[i]);
                return 2;
            }
        }
        Start(scene, seed, data);
        Run(Console.In, Console.IsInputRedirected);
        return 0;
    }

    /// <summary>Runs command lines until `quit`, the end of the input or Application.Quit, then ends the
    /// program as Unity does: the scene's scripts get OnApplicationQuit.</summary>
    public static void Run(TextReader input, bool echo)
    {
        string line;
        while (!Engine.QuitRequested && (line = input.ReadLine()) != null) {
            if (echo && line.Trim().Length > 0)
                Console.WriteLine("> " + line.Trim());
            if (!Commands.Execute(line))
                break;
        }
        Engine.Quit();
    }

    /// <summary>Sets the engine up, loads the first scene and runs its first frame.</summary>
    public static void Start(string scene, int seed, string data)
    {
        UnityEngine.Random.InitState(seed);
        Application.persistentDataPath = Path.GetFullPath(data);
        Directory.CreateDirectory(Application.persistentDataPath);
        Engine.SceneBuilder = Scenes.Build;
        Engine.LoadSceneNow(scene);
        if (!Engine.QuitRequested)
            Engine.Step();
    }
}
