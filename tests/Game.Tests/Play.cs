using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A game run through the example's host, in a fresh persistentDataPath, with what it printed.
/// </summary>
public sealed class Play : IDisposable
{
    public readonly string Data = Path.Combine(Path.GetTempPath(), "truck-tests-" + Guid.NewGuid().ToString("N"));
    public readonly List<string> Lines = new List<string>();
    public Host Host;

    public Play(bool development = false, string bundle = null)
    {
        Engine.Output = Lines.Add;
        Start(development, bundle);
    }

    /// <summary>A new run of the game: the engine and the game's statics start afresh.</summary>
    void Start(bool development, string bundle)
    {
        Engine.Reset();
        PlayerData.instance = null;
        PlayerData.missionLevel = 0;
        PlayerData.GameRegime = GameRegime.Story;
        PlayerData.steeringType = 0;
        PlayerData.tutorialCompleted = PlayerData.tutorialCompletedLogging = PlayerData.tutorialCompletedTow = 0;
        PlayerData.GoldChanged = null;
        PlayerData.TutorialComplitedEvent = null;
        Host = new Host(Data, development, bundle);
    }

    /// <summary>Runs commands, one a line, and fails on an exception that the game threw.</summary>
    public Play Run(string commands)
    {
        foreach (string line in commands.Split('\n'))
        {
            Host.Run(line);
        }
        Assert.Empty(Engine.Errors);
        Assert.DoesNotContain(Lines, l => l.StartsWith("! "));
        return this;
    }

    /// <summary>A fresh host on the same data, as a new run of the game.</summary>
    public Play Restart()
    {
        Start(Debug.isDebugBuild, null);
        return this;
    }

    /// <summary>Runs frames until the next one is the step where a damping body samples its velocity.</summary>
    public static void NextSamples(Func<Vector3> sampled, Action<Vector3> mark)
    {
        Vector3 marker = new Vector3(9, 9, 9);
        mark(marker);
        Engine.Frame();
        if (sampled() != marker)
        {
            Engine.Frame();
        }
    }

    public static GameObject Find(string path)
    {
        GameObject go = Engine.Find(path);
        Assert.True(go != null, "no object at " + path);
        return go;
    }

    public static T Get<T>(string path) { return Find(path).GetComponent<T>(); }
    public static string Text(string path) { return Get<Text>(path).text; }
    public static bool Active(string path) { return Find(path).activeInHierarchy; }

    /// <summary>The menu with every level open, a regime's map, a level and its garage (no Go yet).</summary>
    public Play Garage(string regime, int level)
    {
        Run("load menu\nframes 2");
        Get<MenuController>("Menu").OpenAllLevel = true;
        return Run("click " + regime + "\nclick ChooseMap\nclick LevelButton(Clone)[" + level + "]");
    }

    /// <summary>From the menu into a level of a regime, as a player does.</summary>
    public Play Level(string regime, int level)
    {
        return Garage(regime, level).Run("click Go\nframes 6");
    }

    public void Dispose()
    {
        Engine.Reset();
        Engine.Output = Console.WriteLine;
        if (Directory.Exists(Data))
        {
            Directory.Delete(Data, true);
        }
    }
}
