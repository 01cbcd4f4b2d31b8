using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh start of the game's world: no objects, an empty data folder, no internet.</summary>
public static class Fresh
{
    public static string Start()
    {
        Engine.Clear(false);
        string data = Path.Combine(Path.GetTempPath(), "ludo-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA", data);
        Environment.SetEnvironmentVariable("OFFLINE", "1");
        Environment.SetEnvironmentVariable("SCREEN", null);
        PlayerPrefs.Reload();
        return data;
    }

    /// <summary>Runs frames of game time.</summary>
    public static void Run(float seconds, float step = 0.05f)
    {
        for (float t = 0; t < seconds; t += step) Engine.Frame(step);
    }
}
