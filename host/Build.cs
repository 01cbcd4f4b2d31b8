// Helpers that make a scene's objects as Unity would load them from the scene file.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

static class Build
{
    public static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    public static GameObject Ui(string name, Transform parent = null, float x = 0, float y = 0, bool active = true, float scale = 1)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        go.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
        go.transform.localScale = new Vector3(scale, scale, 1);
        go.SetActive(active);
        return go;
    }

    public static RectTransform Rect(GameObject go) { return go.GetComponent<RectTransform>(); }

    public static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

    public static Sprite Sprite(string name) { return (Sprite)Resources.Load(name, typeof(Sprite)); }

    public static Text Label(string name, Transform parent, string text = "", float x = 0, float y = 0, bool active = true)
    {
        Text t = Ui(name, parent, x, y, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Img(string name, Transform parent, string sprite = null, float x = 0, float y = 0, bool active = true)
    {
        Image i = Ui(name, parent, x, y, active).AddComponent<Image>();
        if (sprite != null) i.sprite = Sprite(sprite);
        return i;
    }

    public static Button Btn(string name, Transform parent, UnityAction onClick, string label = null, float x = 0, float y = 0, bool active = true)
    {
        GameObject go = Ui(name, parent, x, y, active);
        go.AddComponent<Image>();
        Button b = go.AddComponent<Button>();
        if (onClick != null) b.onClick.AddListener(onClick);
        if (label != null) Label("Text", go.transform, label);
        return b;
    }

    public static InputField Input(string name, Transform parent, Action<InputField> onValueChanged, float x = 0, float y = 0)
    {
        InputField f = Ui(name, parent, x, y).AddComponent<InputField>();
        if (onValueChanged != null) f.onValueChanged.AddListener(s => onValueChanged(f));
        return f;
    }

    /// <summary>A switch with an "On" and an "Off" child, as the sound and music buttons.</summary>
    public static GameObject Switch(string name, Transform parent, UnityAction onClick, float x = 0, float y = 0)
    {
        Button b = Btn(name, parent, onClick, null, x, y);
        Img("On", b.transform);
        Img("Off", b.transform, null, 0, 0, false);
        return b.gameObject;
    }
}
