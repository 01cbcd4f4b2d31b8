// Stand-in for the Photon cloud (a game's server): it keeps rooms per game version (random join of
// an open, visible room with space; create; join-or-create by name; a closed room takes no one),
// numbers each room's players, names its master client, passes events and RPCs to the room's other
// players, tells the room when a player joins, leaves or drops, and gives the server time. Clients
// speak one JSON object a line over TCP (see stubs/Photon/Photon.cs).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading;

public class PhotonServer
{
    class Client
    {
        public TcpClient tcp;
        public StreamWriter writer;
        public string version = string.Empty, name = string.Empty;
        public Room room;
        public int actor = -1;
    }

    class Room
    {
        public string name, version;
        public bool visible = true, open = true;
        public int max, nextActor = 1, master;
        public readonly List<Client> players = new List<Client>();
    }

    readonly TcpListener listener;
    readonly List<Client> clients = new List<Client>();
    readonly List<Room> rooms = new List<Room>();
    readonly Stopwatch clock = Stopwatch.StartNew();
    readonly object gate = new object();

    public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

    public PhotonServer(int port) { listener = new TcpListener(IPAddress.Loopback, port); }

    public void Start()
    {
        listener.Start();
        new Thread(() =>
        {
            try { while (true) Serve(listener.AcceptTcpClient()); }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        listener.Stop();
        lock (gate) foreach (Client c in clients.ToArray()) c.tcp.Close();
    }

    void Serve(TcpClient tcp)
    {
        tcp.NoDelay = true;
        Client client = new Client { tcp = tcp, writer = new StreamWriter(tcp.GetStream()) { AutoFlush = true } };
        lock (gate) clients.Add(client);
        new Thread(() =>
        {
            try
            {
                StreamReader reader = new StreamReader(tcp.GetStream());
                string line;
                while ((line = reader.ReadLine()) != null)
                    lock (gate) Handle(client, JsonNode.Parse(line).AsObject());
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            catch (System.Text.Json.JsonException) { }
            lock (gate)
            {
                Leave(client);
                clients.Remove(client);
                Counts();
            }
            tcp.Close();
        }) { IsBackground = true }.Start();
    }

    void Send(Client c, JsonObject message)
    {
        message["time"] = clock.Elapsed.TotalSeconds;
        try { c.writer.WriteLine(message.ToJsonString()); }
        catch (IOException) { }
        catch (ObjectDisposedException) { }
    }

    void Counts()
    {
        foreach (Client c in clients) Send(c, new JsonObject { ["ev"] = "count", ["players"] = clients.Count });
    }

    static JsonObject Player(Client c) { return new JsonObject { ["id"] = c.actor, ["name"] = c.name }; }

    void Handle(Client c, JsonObject m)
    {
        string op = (string)m["op"];
        if (m["name"] != null) c.name = (string)m["name"];
        switch (op)
        {
            case "connect":
                c.version = (string)m["version"] ?? string.Empty;
                Send(c, new JsonObject { ["ev"] = "connected" });
                Counts();
                break;
            case "joinRandom":
            {
                Room room = rooms.FirstOrDefault(r => r.version == c.version && r.visible && r.open && (r.max == 0 || r.players.Count < r.max));
                if (room == null) Send(c, new JsonObject { ["ev"] = "randomFailed" });
                else Join(c, room);
                break;
            }
            case "create":
            case "joinOrCreate":
            {
                string name = (string)m["room"] ?? Guid.NewGuid().ToString("N");
                Room room = rooms.FirstOrDefault(r => r.version == c.version && r.name == name);
                if (room == null)
                {
                    room = new Room { name = name, version = c.version, max = (int?)m["max"] ?? 0, visible = (bool?)m["visible"] ?? true, open = (bool?)m["open"] ?? true };
                    rooms.Add(room);
                    Join(c, room);
                }
                else if (op == "joinOrCreate" && room.open && (room.max == 0 || room.players.Count < room.max)) Join(c, room);
                else Send(c, new JsonObject { ["ev"] = op == "create" ? "createFailed" : "joinFailed" });
                break;
            }
            case "leave": Leave(c); break;
            case "room":
                if (c.room != null && m["open"] != null) c.room.open = (bool)m["open"];
                break;
            case "event":
            case "rpc":
                if (c.room == null) break;
                m["sender"] = c.actor;
                m["ev"] = op;
                m.Remove("op");
                foreach (Client other in c.room.players.ToArray())
                    if (other != c && ((string)m["target"] != "master" || other.actor == c.room.master)) Send(other, (JsonObject)m.DeepClone());
                break;
        }
    }

    void Join(Client c, Room room)
    {
        Leave(c);
        c.room = room;
        c.actor = room.nextActor++;
        if (room.players.Count == 0) room.master = c.actor;
        foreach (Client other in room.players) Send(other, new JsonObject { ["ev"] = "playerJoined", ["player"] = Player(c) });
        room.players.Add(c);
        Console.WriteLine("photon: " + c.name + " joined room " + room.name + " as player " + c.actor);
        Send(c, new JsonObject
        {
            ["ev"] = "joined", ["actor"] = c.actor, ["master"] = room.master, ["open"] = room.open,
            ["players"] = new JsonArray(room.players.Select(p => (JsonNode)Player(p)).ToArray())
        });
    }

    void Leave(Client c)
    {
        Room room = c.room;
        if (room == null) return;
        room.players.Remove(c);
        c.room = null;
        Console.WriteLine("photon: " + c.name + " left room " + room.name);
        if (room.players.Count == 0) { rooms.Remove(room); return; }
        if (room.master == c.actor) room.master = room.players.Min(p => p.actor);
        foreach (Client other in room.players) Send(other, new JsonObject { ["ev"] = "playerLeft", ["id"] = c.actor, ["master"] = room.master });
    }
}
