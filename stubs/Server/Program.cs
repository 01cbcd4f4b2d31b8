// The game's servers on this machine: the Photon stand-in on PHOTON_SERVER (default
// 127.0.0.1:5055) and the game's HTTP backend on GAME_SERVER (default http://127.0.0.1:5080),
// serving its data folder (data/, copied beside the program). Loopback only; stops with Ctrl+C.
using System;
using System.Threading;

public static class Servers
{
    static int Port(string setting, int fallback)
    {
        string value = Environment.GetEnvironmentVariable(setting);
        return string.IsNullOrEmpty(value) ? fallback : int.Parse(value.Substring(value.LastIndexOf(':') + 1).TrimEnd('/'));
    }

    public static void Main()
    {
        PhotonServer photon = new PhotonServer(Port("PHOTON_SERVER", 5055));
        photon.Start();
        Console.WriteLine("photon: listening on 127.0.0.1:" + photon.Port);
        int http = Port("GAME_SERVER", 5080);
        new GameServer("http://127.0.0.1:" + http + "/", System.IO.Path.Combine(AppContext.BaseDirectory, "data")).Start();
        Console.WriteLine("game server: listening on http://127.0.0.1:" + http + "/");
        Thread.Sleep(Timeout.Infinite);
    }
}
