// The game's servers on this machine: the Photon stand-in on PHOTON_SERVER (default
// 127.0.0.1:5055). Listens on loopback only; stops with Ctrl+C.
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
        Thread.Sleep(Timeout.Infinite);
    }
}
