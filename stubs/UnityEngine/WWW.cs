// Stand-in for UnityEngine.WWW: a real HTTP GET (or POST when data is given) made when the
// object is created (none without internet, OFFLINE=1). The setting GAME_SERVER (default http://127.0.0.1:5080) replaces the
// scheme and host of every URL, keeping its path and query, so the game talks to the game
// server stand-in on this machine. texture is a blank Texture2D of the PNG's size.
using System;
using System.Net.Http;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        readonly byte[] body;

        public string url { get; private set; }
        public string error { get; private set; }
        public string text { get; private set; } = string.Empty;
        public byte[] bytes { get { return body ?? new byte[0]; } }
        public bool isDone { get { return true; } }

        public WWW(string url) : this(url, null) { }

        public WWW(string url, byte[] postData)
        {
            this.url = url;
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                error = "Unable to resolve host: no internet connection";
                return;
            }
            try
            {
                Uri target = Redirect(url);
                HttpResponseMessage response = postData == null
                    ? client.GetAsync(target).GetAwaiter().GetResult()
                    : client.PostAsync(target, new ByteArrayContent(postData) { Headers = { { "Content-Type", "application/x-www-form-urlencoded" } } }).GetAwaiter().GetResult();
                body = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                text = System.Text.Encoding.UTF8.GetString(body);
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) when (e is HttpRequestException || e is System.Threading.Tasks.TaskCanceledException || e is UriFormatException || e is InvalidOperationException)
            {
                error = e.Message;
            }
        }

        static Uri Redirect(string url)
        {
            Uri original = new Uri(url);
            Uri server = new Uri(Settings.Get("GAME_SERVER", "http://127.0.0.1:5080"));
            return new Uri(server, original.PathAndQuery);
        }

        public Texture2D texture
        {
            get
            {
                byte[] b = bytes;
                bool png = b.Length > 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
                int w = png ? b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19] : 8;
                int h = png ? b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23] : 8;
                return new Texture2D(w, h) { name = url };
            }
        }
    }
}
