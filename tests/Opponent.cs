using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

/// <summary>A second Photon client that the test drives: it speaks the stand-in's protocol as the game's client does.</summary>
public sealed class Opponent : IDisposable
{
    readonly TcpClient tcp = new TcpClient();
    readonly StreamWriter writer;
    readonly ConcurrentQueue<JsonObject> inbox = new ConcurrentQueue<JsonObject>();
    readonly List<JsonObject> received = new List<JsonObject>();
    readonly string name;

    public Opponent(string name, string version)
    {
        this.name = name;
        string[] address = Environment.GetEnvironmentVariable("PHOTON_SERVER").Split(':');
        tcp.Connect(address[0], int.Parse(address[1]));
        writer = new StreamWriter(tcp.GetStream()) { AutoFlush = true };
        StreamReader reader = new StreamReader(tcp.GetStream());
        new Thread(() =>
        {
            try { string line; while ((line = reader.ReadLine()) != null) inbox.Enqueue(JsonNode.Parse(line).AsObject()); }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
        }) { IsBackground = true }.Start();
        Send(new JsonObject { ["op"] = "connect", ["version"] = version });
    }

    public void Send(JsonObject m)
    {
        m["name"] = name;
        writer.WriteLine(m.ToJsonString());
    }

    public List<JsonObject> Received
    {
        get { while (inbox.TryDequeue(out JsonObject m)) received.Add(m); return received; }
    }

    public bool Got(string ev) { return Received.Any(m => (string)m["ev"] == ev); }

    /// <summary>The events with this code that the game raised, as text.</summary>
    public List<string> Events(int code)
    {
        return Received.Where(m => (string)m["ev"] == "event" && (int)m["code"] == code)
            .Select(m => m["content"] is JsonObject o ? Encoding.UTF8.GetString(Convert.FromBase64String((string)o["bytes"])) : (string)m["content"]).ToList();
    }

    public int Id { get { return Received.Where(m => (string)m["ev"] == "joined").Select(m => (int)m["actor"]).LastOrDefault(); } }

    public void Raise(int code, string text)
    {
        Send(new JsonObject { ["op"] = "event", ["code"] = code, ["content"] = new JsonObject { ["bytes"] = Convert.ToBase64String(Encoding.UTF8.GetBytes(text)) } });
    }

    public void Rpc(string view, string method, params int[] args)
    {
        Send(new JsonObject { ["op"] = "rpc", ["view"] = view, ["method"] = method, ["target"] = "others", ["args"] = new JsonArray(args.Select(a => (JsonNode)a).ToArray()) });
    }

    public void Dispose() { tcp.Close(); }
}
