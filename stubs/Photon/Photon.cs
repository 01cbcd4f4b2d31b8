// Stand-in for Photon PUN classic (PhotonNetwork, PhotonPlayer, PhotonView, Room, RoomOptions,
// the PunRPC attribute, Photon.MonoBehaviour and SceneManagerHelper): a client of the Photon
// stand-in in stubs/Server at PHOTON_SERVER (default 127.0.0.1:5055), one JSON object a line over
// TCP. What the server sends is handled once a frame, on the game's thread, and PUN's callbacks
// go to every MonoBehaviour in PUN's order.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour { }
}

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object> { }
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

public enum DisconnectCause { DisconnectByServerTimeout, ExceptionOnConnect }

public class RoomOptions
{
    public bool isVisible = true;
    public bool isOpen = true;
    public byte maxPlayers;
}

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}

public class RaiseEventOptions { }

public class Room
{
    bool isOpen = true;
    public bool open
    {
        get { return isOpen; }
        set { isOpen = value; PhotonNetwork.Send(new JsonObject { ["op"] = "room", ["open"] = value }); }
    }
    internal void SetOpen(bool value) { isOpen = value; }
}

public class PhotonPlayer
{
    public string name = string.Empty;
    public int ID;
    public bool isLocal;
    public bool isMasterClient { get { return PhotonNetwork.room != null && PhotonNetwork.masterId == ID; } }

    public PhotonPlayer(bool isLocal, int id, string name) { this.isLocal = isLocal; ID = id; this.name = name; }

    public static PhotonPlayer Find(int ID) { return PhotonNetwork.playerList.FirstOrDefault(p => p.ID == ID); }

    public override string ToString() { return "'" + name + "' (" + ID + ")"; }
}

public class PhotonView : UnityEngine.MonoBehaviour
{
    public static PhotonView Get(Component component)
    {
        return component.GetComponent<PhotonView>() ?? component.gameObject.AddComponent<PhotonView>();
    }

    /// <summary>Calls a [PunRPC] method of this object's scripts here (All) and on the room's other players.</summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (PhotonNetwork.room == null) { Debug.LogWarning("RPC " + methodName + " not sent: not in a room"); return; }
        bool here = target == PhotonTargets.All || target == PhotonTargets.AllBuffered || target == PhotonTargets.AllViaServer || target == PhotonTargets.AllBufferedViaServer
            || (target == PhotonTargets.MasterClient && PhotonNetwork.isMasterClient);
        if (target != PhotonTargets.MasterClient || !PhotonNetwork.isMasterClient)
            PhotonNetwork.Send(new JsonObject
            {
                ["op"] = "rpc", ["view"] = name, ["method"] = methodName, ["target"] = target == PhotonTargets.MasterClient ? "master" : "others",
                ["args"] = new JsonArray(parameters.Select(p => JsonValue.Create(p)).ToArray())
            });
        if (here) Execute(methodName, parameters);
    }

    internal void Execute(string methodName, object[] args)
    {
        foreach (UnityEngine.MonoBehaviour script in GetComponentsInChildren<UnityEngine.MonoBehaviour>())
        {
            if (script.gameObject != gameObject) continue;
            MethodInfo m = script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == methodName && x.GetCustomAttribute<PunRPC>() != null && x.GetParameters().Length == args.Length);
            if (m == null) continue;
            object[] values = m.GetParameters().Select((p, i) => args[i] is JsonNode n ? n.Deserialize(p.ParameterType) : Convert.ChangeType(args[i], p.ParameterType)).ToArray();
            try { m.Invoke(script, values); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
    }
}

static class JsonNodeExtensions
{
    public static object Deserialize(this JsonNode node, Type type) { return System.Text.Json.JsonSerializer.Deserialize(node.ToJsonString(), type); }
}

public static class SceneManagerHelper
{
    public static string ActiveSceneName { get { return SceneManager.GetActiveScene().name; } }
    public static int ActiveSceneBuildIndex { get { return SceneManager.GetActiveScene().buildIndex; } }
}

public static class PhotonNetwork
{
    public delegate void EventCallback(byte eventCode, object content, int senderId);
    public static EventCallback OnEventCall;

    public static bool autoJoinLobby = true;
    public static PhotonPlayer player = new PhotonPlayer(true, -1, string.Empty);
    public static Room room { get; private set; }
    public static int countOfPlayers { get; private set; }

    internal static int masterId;
    static readonly Dictionary<int, PhotonPlayer> players = new Dictionary<int, PhotonPlayer>();
    static readonly ConcurrentQueue<JsonObject> inbox = new ConcurrentQueue<JsonObject>();
    static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
    static TcpClient tcp;
    static StreamWriter writer;
    static bool isConnected;
    static double timeOffset;

    static PhotonNetwork()
    {
        Engine.Polled += Poll;
        Engine.Reset += () => { Close(); while (inbox.TryDequeue(out _)) { } OnEventCall = null; };
    }

    public static bool connected { get { return isConnected; } }
    public static bool inRoom { get { return room != null; } }
    public static PhotonPlayer[] playerList { get { return players.Values.OrderBy(p => p.ID).ToArray(); } }
    public static PhotonPlayer[] otherPlayers { get { return playerList.Where(p => !p.isLocal).ToArray(); } }
    public static PhotonPlayer masterClient { get { return PhotonPlayer.Find(masterId); } }
    public static bool isMasterClient { get { return room != null && masterId == player.ID; } }
    public static double time { get { return clock.Elapsed.TotalSeconds + timeOffset; } }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (tcp != null) return false;
        string[] address = Settings.Get("PHOTON_SERVER", "127.0.0.1:5055").Split(':');
        TcpClient client = new TcpClient { NoDelay = true };
        try
        {
            client.Connect(address[0], int.Parse(address[1]));
        }
        catch (SocketException)
        {
            client.Dispose();
            inbox.Enqueue(new JsonObject { ["ev"] = "connectFailed" });
            return true;
        }
        tcp = client;
        writer = new StreamWriter(client.GetStream()) { AutoFlush = true };
        StreamReader reader = new StreamReader(client.GetStream());
        new Thread(() =>
        {
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null) inbox.Enqueue(JsonNode.Parse(line).AsObject());
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            inbox.Enqueue(new JsonObject { ["ev"] = "closed", ["client"] = client.GetHashCode() });
        }) { IsBackground = true }.Start();
        Send(new JsonObject { ["op"] = "connect", ["version"] = gameVersion });
        return true;
    }

    internal static void Send(JsonObject message)
    {
        if (writer == null) return;
        message["name"] = player.name;
        try { writer.WriteLine(message.ToJsonString()); }
        catch (IOException) { }
        catch (ObjectDisposedException) { }
    }

    public static void Disconnect()
    {
        if (tcp == null) return;
        Close();
        inbox.Enqueue(new JsonObject { ["ev"] = "disconnected" });
    }

    static void Close()
    {
        if (tcp != null) tcp.Close();
        tcp = null;
        writer = null;
        isConnected = false;
        LeftRoom();
    }

    static void LeftRoom()
    {
        room = null;
        players.Clear();
        player.ID = -1;
    }

    public static bool JoinRandomRoom() { return Request(new JsonObject { ["op"] = "joinRandom" }); }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        return Request(Options(new JsonObject { ["op"] = "create", ["room"] = roomName }, roomOptions));
    }

    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        return Request(Options(new JsonObject { ["op"] = "joinOrCreate", ["room"] = roomName }, roomOptions));
    }

    static JsonObject Options(JsonObject m, RoomOptions o)
    {
        o = o ?? new RoomOptions();
        m["max"] = (int)o.maxPlayers;
        m["visible"] = o.isVisible;
        m["open"] = o.isOpen;
        return m;
    }

    static bool Request(JsonObject m)
    {
        if (!isConnected || room != null) { Debug.LogError(m["op"] + " not sent: not connected to the master server"); return false; }
        Send(m);
        return true;
    }

    /// <summary>Sends an event to the room's other players: byte[], string and numbers go as they are.</summary>
    public static bool RaiseEvent(byte eventCode, object eventContent, bool sendReliable, RaiseEventOptions options)
    {
        if (room == null) return false;
        JsonNode content = eventContent is byte[] bytes ? new JsonObject { ["bytes"] = Convert.ToBase64String(bytes) } : JsonValue.Create(eventContent);
        Send(new JsonObject { ["op"] = "event", ["code"] = (int)eventCode, ["content"] = content });
        return true;
    }

    // What arrived before this frame; a disconnect asked for now is answered in a later frame, as in PUN.
    static void Poll()
    {
        for (int n = inbox.Count; n > 0 && inbox.TryDequeue(out JsonObject m); n--)
        {
            if (m["time"] != null) timeOffset = (double)m["time"] - clock.Elapsed.TotalSeconds;
            if (m["players"] is JsonValue) countOfPlayers = (int)m["players"];
            Handle((string)m["ev"], m);
        }
    }

    static PhotonPlayer Add(JsonNode p)
    {
        int id = (int)p["id"];
        PhotonPlayer added = id == player.ID ? player : new PhotonPlayer(false, id, (string)p["name"]);
        players[id] = added;
        return added;
    }

    static void Handle(string ev, JsonObject m)
    {
        switch (ev)
        {
            case "connected":
                isConnected = true;
                Engine.SendToAll(autoJoinLobby ? "OnJoinedLobby" : "OnConnectedToMaster");
                break;
            case "connectFailed":
                Engine.SendToAll("OnFailedToConnectToPhoton", DisconnectCause.ExceptionOnConnect);
                break;
            case "count": break;
            case "randomFailed": Engine.SendToAll("OnPhotonRandomJoinFailed"); break;
            case "createFailed": Engine.SendToAll("OnPhotonCreateRoomFailed"); break;
            case "joinFailed": Engine.SendToAll("OnPhotonJoinRoomFailed"); break;
            case "joined":
                player.ID = (int)m["actor"];
                masterId = (int)m["master"];
                room = new Room();
                room.SetOpen((bool)m["open"]);
                players.Clear();
                foreach (JsonNode p in m["players"].AsArray()) Add(p);
                Engine.SendToAll("OnJoinedRoom");
                break;
            case "playerJoined":
                if (room != null) Engine.SendToAll("OnPhotonPlayerConnected", Add(m["player"]));
                break;
            case "playerLeft":
            {
                if (room == null || !players.TryGetValue((int)m["id"], out PhotonPlayer gone)) break;
                players.Remove(gone.ID);
                int master = (int)m["master"];
                bool switched = master != masterId;
                masterId = master;
                Engine.SendToAll("OnPhotonPlayerDisconnected", gone);
                if (switched) Engine.SendToAll("OnMasterClientSwitched", masterClient);
                break;
            }
            case "event":
                if (room == null) break;
                JsonNode c = m["content"];
                object content = c is JsonObject o && o["bytes"] != null ? Convert.FromBase64String((string)o["bytes"])
                    : c is JsonValue v && v.TryGetValue(out string s) ? s : (object)c?.ToJsonString();
                OnEventCall?.Invoke((byte)(int)m["code"], content, (int)m["sender"]);
                break;
            case "rpc":
            {
                if (room == null) break;
                string view = (string)m["view"];
                PhotonView target = Engine.Roots.SelectMany(r => r.GetComponentsInChildren<PhotonView>()).FirstOrDefault(p => p.name == view);
                if (target != null) target.Execute((string)m["method"], m["args"].AsArray().Select(a => (object)a).ToArray());
                break;
            }
            case "closed":
                if (tcp == null || tcp.GetHashCode() != (int)m["client"]) break;
                Close();
                Engine.SendToAll("OnConnectionFail", DisconnectCause.DisconnectByServerTimeout);
                Engine.SendToAll("OnDisconnectedFromPhoton");
                break;
            case "disconnected":
                Engine.SendToAll("OnDisconnectedFromPhoton");
                break;
        }
    }
}
