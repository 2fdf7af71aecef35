// Test helper: starts the example's engine on a scene in a fresh data folder and runs typed commands,
// capturing what the program prints.
using System;
using System.IO;
using System.Reflection;
using GooglePlayGames;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    /// <summary>A new empty data folder.</summary>
    public static string NewData()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>Forgets what one program run keeps: the save files each save class reads once per run
    /// (a new run starts empty and reads them again), and the games platform.</summary>
    public static void NewRun()
    {
        foreach (Type t in new[] { typeof(Save), typeof(SolitaireSave), typeof(Solitaire2Save), typeof(KoiKoiChallengeSave), typeof(KoiKoiChallengeSaveInGame) }) {
            t.GetField("isLoaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            FieldInfo ds = t.GetField("ds", BindingFlags.NonPublic | BindingFlags.Static);
            ds.SetValue(null, Activator.CreateInstance(ds.FieldType, true));
        }
        typeof(PlayGamesPlatform).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    /// <summary>Starts the program on a scene, as its start command does (a new run), and returns what it printed.</summary>
    public static string Start(string scene, int seed, string data)
    {
        NewRun();
        Engine.Exceptions.Clear();
        // A new run's clock starts at 0: left running, its float loses the precision the frame timing rests on.
        typeof(Time).GetProperty("time").SetValue(null, 0f);
        return Capture(() => {
            Application.persistentDataPath = data;
            Screen.width = 1280;
            Screen.height = 720;
            Lang.Update();
            Program.Start(scene, seed, data);
        });
    }

    /// <summary>Whether the object at this path is there and active.</summary>
    public static bool Shown(string path) => Commands.Find(path) is GameObject go && go.activeInHierarchy;

    /// <summary>The text of the label at this path.</summary>
    public static string Text(string path) => Commands.Find(path).GetComponent<UnityEngine.UI.Text>().text;

    /// <summary>Runs command lines and returns what they printed.</summary>
    public static string Run(params string[] commands)
    {
        return Capture(() => {
            foreach (string c in commands)
                if (!Commands.Execute(c))
                    break;
        });
    }

    /// <summary>Runs the program's input loop on these lines, to its end, and returns what it printed.</summary>
    public static string Input(params string[] lines)
    {
        return Capture(() => Program.Run(new StringReader(string.Join("\n", lines)), false));
    }

    static string Capture(Action action)
    {
        TextWriter old = Console.Out;
        StringWriter sw = new StringWriter();
        Console.SetOut(sw);
        try {
            action();
        } finally {
            Console.SetOut(old);
        }
        return sw.ToString();
    }
}
