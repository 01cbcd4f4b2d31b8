using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game started as the host starts it, with game time stepped by the test.</summary>
public static class Game
{
    /// <summary>A first start: an empty data folder, no internet; the Loading scene opens the main menu.</summary>
    static StringWriter errors = new StringWriter();

    /// <summary>What the game's code threw since the start (Unity logs it and goes on).</summary>
    public static string Errors { get { return errors.ToString(); } }

    public static string Start(int seed = 1)
    {
        Console.SetError(errors = new StringWriter());
        string data = Path.Combine(Path.GetTempPath(), "ludo-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA", data);
        Environment.SetEnvironmentVariable("OFFLINE", "1");
        Restart();
        UnityEngine.Random.InitState(seed);
        return data;
    }

    /// <summary>Quits and starts again with the same data folder.</summary>
    public static void Restart()
    {
        Engine.Clear(false);
        PlayerPrefs.Reload();
        Scenes.Register();
        SceneManager.LoadSceneNow("Loading");
        Run(0.2f);
    }

    public static void Run(float seconds, float step = 0.05f)
    {
        for (float t = 0; t < seconds; t += step) Engine.Frame(step);
    }

    /// <summary>A typed command of the host, then the frames the host runs before the next one.</summary>
    public static void Do(string command)
    {
        Program.Run(command);
        Run(0.1f);
    }

    public static T Find<T>(string path) where T : Component { return Engine.FindPath(path)?.GetComponent<T>(); }

    /// <summary>Plays what a person would: rolls when the dice can be rolled, else taps a token that can move.</summary>
    public static void PlayOneStep(int tokenChoice = 0)
    {
        Button dice = Find<Button>("Dice");
        if (dice != null && dice.interactable) { Do("click Dice"); return; }
        GameController game = GameController._obj;
        if (game != null)
        {
            var tappable = game.PLAYERS[game.TurnNumber].GetComponentsInChildren<CircleCollider2D>().Where(c => c.enabled).ToList();
            if (tappable.Count > 0)
            {
                CircleCollider2D token = tappable[Math.Min(tokenChoice, tappable.Count - 1)];
                Do("click " + token.transform.parent.name + "/" + token.name);
                return;
            }
        }
        Run(0.1f);
    }
}
