// Stand-in for the Facebook SDK for Unity (a sign-in service): it signs in the user named by
// the setting FB_USER (none set: the login is cancelled), keeps the session in the data folder
// as the SDK keeps it on the device, answers the Graph calls the game makes about that user
// from its own state, and prints the feed share a user would see. Facebook.MiniJSON parses JSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            try { return Convert(JsonDocument.Parse(json).RootElement); }
            catch (JsonException) { return null; }
        }

        static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
                case JsonValueKind.Array: return e.EnumerateArray().Select(Convert).ToList();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string RawResult { get; }
        string Error { get; }
        bool Cancelled { get; }
    }
    public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
    public interface IGraphResult : IResult { }
    public interface IShareResult : IResult { string PostId { get; } }

    class Result : ILoginResult, IGraphResult, IShareResult
    {
        public string RawResult { get; set; } = "{}";
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public AccessToken AccessToken { get; set; }
        public string PostId { get; set; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; private set; }
        public string UserName { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }

        internal AccessToken(string userName, IEnumerable<string> permissions)
        {
            UserName = userName;
            UserId = ((uint)userName.Aggregate(17, (h, c) => h * 31 + c)).ToString();
            Permissions = permissions.ToList();
        }
        public override string ToString() { return "AccessToken(" + UserId + ")"; }
    }

    public static class FB
    {
        static string SessionFile { get { return Path.Combine(Settings.DataFolder, "facebook_session.txt"); } }

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        static FB() { Engine.Reset += () => { IsInitialized = false; AccessToken.CurrentAccessToken = null; }; }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            AccessToken.CurrentAccessToken = File.Exists(SessionFile) ? new AccessToken(File.ReadAllText(SessionFile), new[] { "public_profile" }) : null;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() { }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            string user = Settings.Get("FB_USER", string.Empty);
            Result result = new Result();
            if (user == string.Empty)
            {
                result.Cancelled = true;
                Console.WriteLine("[facebook] login cancelled");
            }
            else
            {
                AccessToken.CurrentAccessToken = new AccessToken(user, permissions);
                File.WriteAllText(SessionFile, user);
                result.AccessToken = AccessToken.CurrentAccessToken;
                result.RawResult = JsonSerializer.Serialize(new { user_id = result.AccessToken.UserId });
                Console.WriteLine("[facebook] signed in as " + user);
            }
            callback?.Invoke(result);
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            File.Delete(SessionFile);
            Console.WriteLine("[facebook] signed out");
        }

        /// <summary>Answers "me?fields=..." for the signed-in user: id, name and likes (none).</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
        {
            Result result = new Result();
            AccessToken token = AccessToken.CurrentAccessToken;
            if (token == null || !query.TrimStart('/').StartsWith("me")) result.Error = "An active access token must be used";
            else
            {
                Dictionary<string, object> answer = new Dictionary<string, object> { ["id"] = token.UserId };
                int at = query.IndexOf("fields=", StringComparison.Ordinal);
                foreach (string field in at < 0 ? new string[0] : query.Substring(at + 7).Split(','))
                {
                    if (field == "name") answer["name"] = token.UserName;
                    if (field == "likes") answer["likes"] = new { data = new object[0] };
                }
                result.RawResult = JsonSerializer.Serialize(answer);
            }
            callback?.Invoke(result);
        }

        public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "", string linkDescription = "", Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
        {
            Console.WriteLine("[facebook] share to feed: " + linkName + " - " + linkCaption + " " + linkDescription + " " + link);
            callback?.Invoke(new Result { PostId = Guid.NewGuid().ToString("N") });
        }
    }
}
