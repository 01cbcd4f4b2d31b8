// Stand-in for the game's own HTTP backend (a game's server): the remote config, the chat
// messages and the promotion images from its data folder (data/), the players-online count,
// the purchase-restore answer of a billing service (always unpaid), and the global leaderboard
// (registered players and, for each level, their wins, plays and losses in all and for today).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

public class GameServer
{
    class Stats { public int wins, plays, losses; }

    class Player
    {
        public string device, name;
        public readonly Dictionary<string, Stats> stats = new Dictionary<string, Stats>();
        public Stats Get(string key) { return stats.TryGetValue(key, out Stats s) ? s : stats[key] = new Stats(); }
    }

    const string Dynamic = "/0mobile/dynamic/ludo/", Php = "/0mobile/php/0mleaderboard/";
    readonly HttpListener listener = new HttpListener();
    readonly string data;
    readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
    readonly object gate = new object();
    int playersOnline;

    public string Prefix { get; private set; }

    public GameServer(string prefix, string dataFolder)
    {
        Prefix = prefix;
        listener.Prefixes.Add(prefix);
        data = dataFolder;
    }

    public void Start()
    {
        listener.Start();
        new Thread(() =>
        {
            try { while (true) Serve(listener.GetContext()); }
            catch (HttpListenerException) { }
            catch (ObjectDisposedException) { }
        }) { IsBackground = true }.Start();
    }

    public void Stop() { listener.Close(); }

    void Serve(HttpListenerContext context)
    {
        string path = context.Request.Url.AbsolutePath;
        string body = new StreamReader(context.Request.InputStream).ReadToEnd();
        int status = 200;
        byte[] answer;
        try
        {
            lock (gate) answer = Answer(path, body);
            if (answer == null) { status = 404; answer = Encoding.UTF8.GetBytes("{\"result\":false}"); }
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidOperationException || e is System.Text.Json.JsonException || e is NullReferenceException)
        {
            status = 400;
            answer = Encoding.UTF8.GetBytes("{\"result\":false,\"error\":\"" + e.GetType().Name + "\"}");
        }
        context.Response.StatusCode = status;
        context.Response.OutputStream.Write(answer, 0, answer.Length);
        context.Response.Close();
    }

    byte[] Answer(string path, string body)
    {
        if (path.EndsWith("/picture")) return File.ReadAllBytes(Path.Combine(data, "img", "picture.png"));
        if (path.StartsWith(Dynamic))
        {
            string file = Path.GetFullPath(Path.Combine(data, path.Substring(Dynamic.Length)));
            return file.StartsWith(Path.GetFullPath(data)) && File.Exists(file) ? File.ReadAllBytes(file) : null;
        }
        if (!path.StartsWith(Php)) return null;
        JsonObject request = JsonNode.Parse(body == string.Empty ? "{}" : body).AsObject();
        JsonNode reply;
        switch (path.Substring(path.LastIndexOf('/') + 1))
        {
            case "PlayersCount.php":
                if (request["p_count"] != null) playersOnline = (int)request["p_count"];
                reply = new JsonObject { ["data"] = new JsonArray(new JsonObject { ["count"] = playersOnline }) };
                break;
            case "UpdateInventry.php":
                if (request["tradeId"] != null) Console.WriteLine("purchase restore: order " + request["tradeId"] + " " + request["status"] + ": not paid");
                reply = new JsonObject { ["result"] = true, ["status"] = 0 };
                break;
            case "RegisterUser.php":
                Register(request);
                reply = new JsonObject { ["result"] = true };
                break;
            case "UpdateScore.php":
                reply = UpdateScore(request);
                break;
            case "GetLeaderboard.php":
                reply = Leaderboard(Register(request), (int)request["level"]);
                break;
            default: return null;
        }
        return Encoding.UTF8.GetBytes(reply.ToJsonString());
    }

    Player Register(JsonObject request)
    {
        string device = (string)request["device_id"], name = (string)request["name"];
        if (string.IsNullOrEmpty(device) || string.IsNullOrEmpty(name)) throw new ArgumentException("a player needs a device and a name");
        if (!players.TryGetValue(device, out Player p)) players[device] = p = new Player { device = device };
        p.name = name;
        return p;
    }

    /// <summary>The server's clock, which decides what counts as today.</summary>
    public Func<DateTime> Clock = () => DateTime.Now;

    string Today { get { return Clock().ToString("yyyy-MM-dd"); } }

    // The figures a game sends: its result (win 1 or lost 1, or neither) and the player's count of games.
    JsonNode UpdateScore(JsonObject request)
    {
        Player p = Register(request);
        int level = (int)request["level"], win = (int)request["win"], lost = (int)request["lost"];
        Stats all = p.Get(level.ToString()), today = p.Get(level + "/" + Today);
        all.wins += win;
        all.losses += lost;
        all.plays = Math.Max(all.plays, (int)request["playcount"]);
        today.wins += win;
        today.losses += lost;
        today.plays += win + lost;
        Console.WriteLine("leaderboard: " + p.name + " level " + level + ": " + all.wins + " won, " + all.losses + " lost of " + all.plays);
        return new JsonObject
        {
            ["result"] = false,
            ["position"] = new JsonArray(new JsonObject { ["level"] = level, ["highscore"] = all.wins, ["playcount"] = all.plays, ["lost"] = all.losses })
        };
    }

    // The top ten and the asking player's rank, for all time and for today.
    JsonNode Leaderboard(Player me, int level)
    {
        JsonObject answer = new JsonObject();
        foreach (bool daily in new[] { false, true })
        {
            string key = daily ? level + "/" + Today : level.ToString();
            List<Player> ranked = players.Values.Where(p => p.stats.ContainsKey(key) || p == me)
                .OrderByDescending(p => p.Get(key).wins).ThenBy(p => p.Get(key).plays).ThenBy(p => p.name).ToList();
            answer[daily ? "leaderboardDaily" : "leaderboard"] = new JsonArray(ranked.Take(10).Select(p => (JsonNode)new JsonObject
            {
                ["name"] = p.name, ["highscore"] = p.Get(key).wins, ["playcount"] = p.Get(key).plays, ["level"] = level
            }).ToArray());
            Stats mine = me.Get(key);
            answer[daily ? "positionDaily" : "position"] = new JsonArray(new JsonObject
            {
                ["rank"] = ranked.IndexOf(me) + 1, ["name"] = me.name, ["highscore"] = mine.wins, ["lost"] = mine.losses
            });
        }
        return new JsonObject { ["result"] = true, ["data"] = answer };
    }
}
