using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the start does, on a fresh save file, and drives it by its commands.</summary>
static class Play
{
    public static string SaveFile;

    /// <summary>A fresh engine and save file (or the last one, to restart), Boot loaded, one second run.</summary>
    public static void Boot(bool keepSave = false)
    {
        Engine.Reset();
        if (!keepSave)
        {
            SaveFile = Path.Combine(Path.GetTempPath(), "prefs-" + System.Guid.NewGuid() + ".json");
        }
        PlayerPrefs.FilePath = SaveFile;
        TJSDKBase.Instance.AdReady = TJSDKBase.Instance.AdWatched = true;
        Program.Start();
        Engine.Run(1);
    }

    /// <summary>Runs the start's commands; returns what they printed.</summary>
    public static string Do(params string[] commands)
    {
        var output = new StringWriter();
        foreach (var command in commands)
        {
            Program.Execute(command, output);
        }
        return output.ToString();
    }

    public static string Screen() => Do("show");

    /// <summary>What the action printed (the SDK stand-in prints there).</summary>
    public static string Printed(System.Action action)
    {
        var old = System.Console.Out;
        var writer = new StringWriter();
        System.Console.SetOut(writer);
        try
        {
            action();
        }
        finally
        {
            System.Console.SetOut(old);
        }
        return writer.ToString();
    }

    public static GameManager.DevelopStr Data => SingleMono<GameManager>.Instance.developData;

    public static T Find<T>(string name = null) where T : Component =>
        Engine.Roots.SelectMany(g => g.GetComponentsInChildren<T>(true)).First(c => name == null || c.name == name);

    public static string Text(string name) => Find<Text>(name).text;
}
