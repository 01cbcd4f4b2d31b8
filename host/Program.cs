// The host: does the Unity player's part. It registers the scenes, loads scene 0 and runs the
// frame loop in real time, reading one typed command a line from standard input:
//   click PATH | type PATH TEXT | pick PATH N | alert BUTTON | wait SECONDS | show [PATH] | scene NAME
//   | pause | resume (the app sent to the background and back) | quit
// Run with -v to see the game's Debug.Log lines.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    const double FrameTime = 1 / 30.0;

    public static int Main(string[] args)
    {
        UnityEngine.Debug.Verbose = args.Contains("-v");
        Scenes.Register();
        SceneManager.LoadSceneNow("Loading");

        BlockingCollection<string> lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.Add("quit");
        }) { IsBackground = true }.Start();

        Stopwatch clock = Stopwatch.StartNew();
        double last = 0, resumeAt = 0;
        while (!Engine.QuitRequested)
        {
            double now = clock.Elapsed.TotalSeconds;
            if (now >= resumeAt && lines.TryTake(out string command))
            {
                if (Console.IsInputRedirected && command.Trim().Length > 0) Console.WriteLine("> " + command);
                double wait = Run(command.Trim());
                if (wait < 0) break;
                resumeAt = now + Math.Max(wait, 3 * FrameTime);
            }
            Engine.Frame((float)Math.Min(0.1, now - last));
            ShowNewScreens();
            last = now;
            double sleep = FrameTime - (clock.Elapsed.TotalSeconds - now);
            if (sleep > 0) Thread.Sleep(TimeSpan.FromSeconds(sleep));
        }
        Engine.SendToAll("OnApplicationQuit");
        return 0;
    }

    /// <summary>Carries out a command; returns the seconds to wait before the next one, or -1 to quit.</summary>
    public static double Run(string line)
    {
        string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return 0;
        string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
        switch (words[0])
        {
            case "quit": return -1;
            case "wait":
                return double.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out double s) ? Math.Max(s, 0) : 0;
            case "show": Show(rest); break;
            case "scene":
                Engine.Clear(false);
                PlayerPrefs.Reload();
                SceneManager.LoadSceneNow(rest);
                break;
            case "pause":
            case "resume":
                Engine.SendToAll("OnApplicationFocus", words[0] == "resume");
                Engine.SendToAll("OnApplicationPause", words[0] == "pause");
                break;
            case "alert":
                if (!EtceteraAndroid.AnswerAlert(rest)) Console.WriteLine("no alert on screen with the button " + rest);
                break;
            case "click": Click(rest); break;
            case "type":
            {
                string[] parts = rest.Split(' ', 2);
                InputField field = Find(parts[0])?.GetComponent<InputField>();
                if (field == null) { Console.WriteLine("no input field at " + parts[0]); break; }
                string text = parts.Length > 1 ? parts[1] : string.Empty;
                field.text = text;
                field.onEndEdit.Invoke(text);
                break;
            }
            case "pick":
            {
                string[] parts = rest.Split(' ');
                Dropdown dropdown = Find(parts[0])?.GetComponent<Dropdown>();
                if (dropdown == null || parts.Length < 2 || !int.TryParse(parts[1], out int n)) { Console.WriteLine("usage: pick PATH N (a dropdown at PATH)"); break; }
                Transform list = dropdown.transform.Find("Dropdown List");
                if (list == null || n < 0 || n + 1 >= list.GetChild(0).GetChild(0).childCount) dropdown.value = n;
                else Click(parts[0] + "/Dropdown List/Viewport/Content/" + list.GetChild(0).GetChild(0).GetChild(n + 1).name);
                break;
            }
            default:
                Console.WriteLine("commands: click PATH | type PATH TEXT | pick PATH N | alert BUTTON | wait SECONDS | show [PATH] | scene NAME | pause | resume | quit");
                break;
        }
        return 0;
    }

    static GameObject Find(string path)
    {
        GameObject go = Engine.FindPath(path);
        if (go != null && !Visible(go.transform)) go = null;
        return go;
    }

    static bool Visible(Transform t)
    {
        for (; t != null; t = t.parent) if (t.localScale.x == 0) return false;
        return true;
    }

    static readonly System.Collections.Generic.HashSet<Transform> hidden = new System.Collections.Generic.HashSet<Transform>();

    /// <summary>Prints a screen of the canvas (the win screen, a popup) when it has grown from nothing to its full size.</summary>
    static void ShowNewScreens()
    {
        hidden.RemoveWhere(t => !t);
        foreach (GameObject root in Engine.Roots)
        {
            if (root.GetComponent<Canvas>() == null) continue;
            foreach (Transform screen in root.transform)
            {
                float scale = screen.localScale.x;
                if (scale == 0) hidden.Add(screen);
                else if (Math.Abs(scale - 1) < 0.001f && screen.gameObject.activeSelf && hidden.Remove(screen))
                {
                    Console.WriteLine("[screen]");
                    Print(screen, 1, true);
                }
            }
        }
    }

    static void Click(string path)
    {
        GameObject go = Find(path);
        if (go == null) { Console.WriteLine("nothing on screen at " + path); return; }
        UnityEngine.Input.Press(KeyCode.Mouse0);
        Button button = go.GetComponent<Button>();
        IPointerClickHandler[] handlers = go.GetComponentsInChildren<IPointerClickHandler>().Where(h => ((Component)h).gameObject == go).ToArray();
        Collider2D collider = go.GetComponent<Collider2D>();
        EventSystem.current.SetSelectedGameObject(go);
        foreach (IPointerClickHandler h in handlers) h.OnPointerClick(new PointerEventData());
        if (button != null && button.interactable) button.onClick.Invoke();
        else if (collider != null && collider.enabled) go.SendMessage("OnMouseDown", null);
        else if (handlers.Length == 0) Console.WriteLine((button != null ? "not interactable: " : "nothing to press at ") + path);
    }

    static void Show(string path)
    {
        if (path.Length > 0)
        {
            GameObject go = Find(path);
            if (go == null) Console.WriteLine("nothing on screen at " + path);
            else Print(go.transform, 0, true);
            return;
        }
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
        foreach (GameObject root in Engine.Roots)
            if (!Engine.IsPersistent(root)) Print(root.transform, 0, true);
    }

    static void Print(Transform t, int depth, bool onScreenOnly)
    {
        GameObject go = t.gameObject;
        if (!go.activeSelf || t.localScale.x == 0) return;
        RectTransform rect = t as RectTransform;
        if (onScreenOnly && rect != null && (Math.Abs(rect.anchoredPosition.x) >= Screen.width || Math.Abs(rect.anchoredPosition.y) >= Screen.height)) return;
        StringBuilder line = new StringBuilder(new string(' ', depth * 2)).Append(go.name);
        Text text = go.GetComponent<Text>();
        if (text != null && text.text.Length > 0) line.Append(" \"").Append(text.text).Append('"');
        InputField field = go.GetComponent<InputField>();
        if (field != null) line.Append(" [input \"").Append(field.text).Append("\"]");
        Dropdown dropdown = go.GetComponent<Dropdown>();
        if (dropdown != null && dropdown.options.Count > 0) line.Append(" [dropdown \"").Append(dropdown.options[dropdown.value].text).Append("\"]");
        Sprite sprite = go.GetComponent<Image>()?.sprite ?? go.GetComponent<SpriteRenderer>()?.sprite;
        if (sprite != null) line.Append(" <").Append(sprite.name).Append('>');
        Image image = go.GetComponent<Image>();
        if (image != null && image.fillAmount < 1) line.Append(" [fill ").Append(image.fillAmount.ToString("F2", CultureInfo.InvariantCulture)).Append(']');
        if (go.GetComponent<Animator>()?.GetBool("lost") == true) line.Append(" [lost]");
        Button button = go.GetComponent<Button>();
        if (button != null && button.interactable) line.Append(" (button)");
        Collider2D collider = go.GetComponent<Collider2D>();
        if (collider != null && collider.enabled) line.Append(" (tap)");
        Camera camera = go.GetComponent<Camera>();
        if (camera != null) line.Append(" [orthographic size ").Append(camera.orthographicSize.ToString("F2", CultureInfo.InvariantCulture)).Append(']');
        if (rect == null && t.localPosition != Vector3.zero) line.Append(" at ").Append((Vector2)t.position);
        else if (rect != null && rect.anchoredPosition != Vector2.zero) line.Append(" @").Append(rect.anchoredPosition);
        Console.WriteLine(line);
        foreach (Transform child in t) Print(child, depth + 1, onScreenOnly);
    }
}
