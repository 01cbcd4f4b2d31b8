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
    static StringWriter errors = new StringWriter(), output = new StringWriter();
    static PhotonServer photon;

    /// <summary>The game server stand-in of the test (Servers), serving a copy of its data folder (Data).</summary>
    public static GameServer Server;
    public static string Data;

    /// <summary>What a user was shown since the start (toasts, alerts, ads, links, shares).</summary>
    public static string Output { get { return output.ToString(); } }

    /// <summary>What the game's code threw since the start (Unity logs it and goes on).</summary>
    public static string Errors { get { return errors.ToString(); } }

    /// <summary>Starts the game server stand-in in this process with a fresh copy of its data; Start then uses it.</summary>
    public static void Servers()
    {
        Server?.Stop();
        Data = Path.Combine(Path.GetTempPath(), "ludo-tests", Guid.NewGuid().ToString("N") + "-server");
        foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data"), "*", SearchOption.AllDirectories))
        {
            string copy = Path.Combine(Data, Path.GetRelativePath(Path.Combine(AppContext.BaseDirectory, "data"), file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        System.Net.Sockets.TcpListener free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        free.Start();
        int port = ((System.Net.IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        Server = new GameServer("http://127.0.0.1:" + port + "/", Data);
        Server.Start();
    }

    /// <summary>A first start; online, the Photon stand-in runs in this process, and the game server is
    /// the one Servers started, else down.</summary>
    public static string Start(int seed = 1, bool online = false)
    {
        Console.SetError(errors = new StringWriter());
        Console.SetOut(output = new StringWriter());
        string data = Path.Combine(Path.GetTempPath(), "ludo-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA", data);
        Environment.SetEnvironmentVariable("OFFLINE", online ? "0" : "1");
        Environment.SetEnvironmentVariable("GAME_SERVER", Server == null ? "http://127.0.0.1:9" : Server.Prefix);
        if (online && photon == null)
        {
            photon = new PhotonServer(0);
            photon.Start();
        }
        if (online) Environment.SetEnvironmentVariable("PHOTON_SERVER", "127.0.0.1:" + photon.Port);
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
        Run(1.2f);
    }

    public static void Run(float seconds, float step = 0.05f)
    {
        for (float t = 0; t < seconds; t += step) Engine.Frame(step);
    }

    /// <summary>Runs frames, giving the network time between them, until the condition holds
    /// (in real time where the game waits for the server's clock).</summary>
    public static void Wait(Func<bool> condition, float seconds = 10, bool realTime = false)
    {
        for (float t = 0; t < seconds && !condition(); t += 0.05f)
        {
            System.Threading.Thread.Sleep(realTime ? 50 : 5);
            Engine.Frame(0.05f);
        }
        Assert.True(condition());
    }

    public static string Scene { get { return SceneManager.GetActiveScene().name; } }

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
