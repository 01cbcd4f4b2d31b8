// Stand-in for UnityEngine's runtime services and built-in components: PlayerPrefs (kept in a
// file of the data folder), Application, Screen, SystemInfo, Resources (blank placeholders named
// by their path), Debug, Input, Camera, textures and sprites, audio, Animator, SpriteRenderer,
// 2D colliders and Rigidbody2D. Settings come from the environment (see Settings).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>The machine's settings: GAME_DATA, SCREEN, OFFLINE (not part of Unity).</summary>
    public static class Settings
    {
        public static string Get(string name, string fallback)
        {
            string v = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(v) ? fallback : v;
        }
        public static string DataFolder
        {
            get
            {
                string dir = Path.GetFullPath(Get("GAME_DATA", "gamedata"));
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Settings.DataFolder, "playerprefs.json"); } }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(loadedFrom)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(loadedFrom))
                        : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            Save();
        }

        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetInt32() : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, string.Empty); }
        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }
        /// <summary>Forgets the cached values so the next read comes from the file (a restart).</summary>
        public static void Reload() { values = null; }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string version { get { return "1.0"; } }
        public static string persistentDataPath { get { return Settings.DataFolder; } }
        public static NetworkReachability internetReachability
        {
            get { return Settings.Get("OFFLINE", "0") == "1" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
        }
        public static void OpenURL(string url) { Console.WriteLine("[open url] " + url); }
        public static void Quit()
        {
            Console.WriteLine("[quit]");
            Engine.QuitRequested = true;
        }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Screen
    {
        static int Size(int index)
        {
            string[] parts = Settings.Get("SCREEN", "720x1280").ToLowerInvariant().Split('x');
            return int.Parse(parts[index]);
        }
        public static int width { get { return Size(0); } }
        public static int height { get { return Size(1); } }
        public static float dpi { get { return 320f; } }
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(Settings.DataFolder));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            string leaf = path.Substring(path.LastIndexOf('/') + 1);
            if (systemTypeInstance == typeof(Sprite)) return Sprite.Create(new Texture2D(100, 100) { name = leaf }, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
            if (systemTypeInstance == typeof(Texture2D) || systemTypeInstance == typeof(Texture)) return new Texture2D(100, 100) { name = leaf };
            if (typeof(Object).IsAssignableFrom(systemTypeInstance) && !typeof(Component).IsAssignableFrom(systemTypeInstance) && systemTypeInstance != typeof(GameObject))
            {
                Object o = (Object)Activator.CreateInstance(systemTypeInstance == typeof(Object) ? typeof(Object) : systemTypeInstance, true);
                o.name = leaf;
                return o;
            }
            return null;
        }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static void UnloadUnusedAssets() { }
    }

    public static class Debug
    {
        /// <summary>Debug.Log lines are printed only when this is set (the host's -v).</summary>
        public static bool Verbose;
        public static void Log(object message) { if (Verbose) Console.WriteLine(message); }
        public static void LogWarning(object message) { if (Verbose) Console.WriteLine(message); }
        public static void LogError(object message) { if (Verbose) Console.Error.WriteLine(message); }
        public static void LogException(Exception e) { Console.Error.WriteLine(e); }
    }

    public enum KeyCode { None, Mouse0 }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> thisFrame = new HashSet<KeyCode>();
        /// <summary>Presses a key (or the touch, Mouse0) for the next frame (not part of Unity).</summary>
        public static void Press(KeyCode key) { pressed.Add(key); }
        public static bool GetKeyDown(KeyCode key) { return thisFrame.Contains(key); }
        internal static void BeginFrame() { thisFrame.Clear(); thisFrame.UnionWith(pressed); pressed.Clear(); }
        internal static void EndFrame() { thisFrame.Clear(); }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.Roots)
                    foreach (Camera c in go.GetComponentsInChildren<Camera>())
                        if (c.enabled) return c;
                return null;
            }
        }
    }

    public class Canvas : Behaviour { }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public enum TextureFormat { ARGB32 = 5, RGB24 = 3, RGBA32 = 4 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true) { }

        /// <summary>A real PNG of the texture's size (the placeholder's pixels are blank white).</summary>
        public byte[] EncodeToPNG()
        {
            using MemoryStream raw = new MemoryStream();
            for (int y = 0; y < height; y++)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width * 3; x++) raw.WriteByte(255);
            }
            using MemoryStream z = new MemoryStream();
            using (var zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Fastest, true)) raw.WriteTo(zs);
            using MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            byte[] ihdr = new byte[13];
            WriteInt(ihdr, 0, width); WriteInt(ihdr, 4, height);
            ihdr[8] = 8; ihdr[9] = 2;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteInt(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static uint Crc32(byte[] data)
        {
            uint c = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                c ^= b;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            }
            return c ^ 0xFFFFFFFF;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] head = new byte[8];
            WriteInt(head, 0, data.Length);
            byte[] typeBytes = System.Text.Encoding.ASCII.GetBytes(type);
            Array.Copy(typeBytes, 0, head, 4, 4);
            s.Write(head);
            s.Write(data);
            byte[] crcInput = new byte[4 + data.Length];
            Array.Copy(typeBytes, crcInput, 4);
            Array.Copy(data, 0, crcInput, 4, data.Length);
            byte[] crc = new byte[4];
            WriteInt(crc, 0, (int)Crc32(crcInput));
            s.Write(crc);
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit, name = texture == null ? string.Empty : texture.name };
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public float spatialBlend;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public static class AudioListener { public static bool pause; }

    public class RuntimeAnimatorController : Object { }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
    }

    public class Renderer : Component { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Bounds bounds
        {
            get
            {
                Vector3 size = sprite == null ? Vector3.zero : new Vector3(sprite.rect.width / sprite.pixelsPerUnit, sprite.rect.height / sprite.pixelsPerUnit, 0);
                return new Bounds(transform.position, Vector3.Scale(size, transform.lossyScale));
            }
        }
    }

    public class Collider2D : Behaviour { public Vector2 offset; }
    public class CircleCollider2D : Collider2D { public float radius = 0.5f; }

    /// <summary>A body that AddForce pushes: velocity changes by force/mass over a physics step and moves the body each frame.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;

        public Rigidbody2D() { Engine.Updated += Move; }

        public void AddForce(Vector2 force) { velocity = velocity + force * (0.02f / mass); }

        void Move(float dt)
        {
            if (destroyed) { Engine.Updated -= Move; return; }
            if (gameObject == null || !gameObject.activeInHierarchy) return;
            transform.position = transform.position + (Vector3)(velocity * dt);
        }
    }
}
