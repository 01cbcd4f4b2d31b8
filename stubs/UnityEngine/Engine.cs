// Stand-in for the Unity player's frame loop: it keeps the live objects, sends the message
// methods (Awake, OnEnable, Start, Update, OnDisable, OnDestroy and any other by name, found by
// reflection, private ones included), runs Invoke timers, coroutines and tweens, and carries
// out Destroy and LoadScene at the end of the frame. Not part of Unity's API: the host and the
// tests call Engine.Frame to run one frame with the game time of their choosing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Object> toDestroy = new List<Object>();
        static List<GameObject> loadingObjects;

        class InvokeEntry { public MonoBehaviour owner; public string method; public float time, rate; }
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>Hooks for plug-in stand-ins that advance with the frame (tweens).</summary>
        public static event Action<float> Updated;
        /// <summary>Called once a frame before the game's Update (network polling).</summary>
        public static event Action Polled;

        public static bool QuitRequested;

        // ---------- objects ----------
        internal static void Register(GameObject go)
        {
            objects.Add(go);
            if (loadingObjects != null) loadingObjects.Add(go);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is Behaviour b) behaviours.Add(b);
            if (loadingObjects == null && c.gameObject.activeInHierarchy) Activate(c);
        }

        /// <summary>Builds objects as a scene does: no message is sent until build returns.</summary>
        public static void Load(Action build)
        {
            List<GameObject> outer = loadingObjects;
            loadingObjects = new List<GameObject>();
            List<GameObject> built;
            try { build(); }
            finally { built = loadingObjects; loadingObjects = outer; }
            foreach (GameObject go in built)
                if (!go.destroyed && go.transform.parent == null && go.activeInHierarchy) ActivateTree(go);
        }

        /// <summary>Marks a hierarchy as an asset (a prefab): never active, only copied by Instantiate.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.isAsset = true;
            return go;
        }

        static void ActivateTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) Activate(c);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) ActivateTree(child.gameObject);
        }

        static void Activate(Component c)
        {
            if (!(c is Behaviour b) || b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.enabled && !b.enabledState && b.gameObject.activeInHierarchy) { b.enabledState = true; Call(b, "OnEnable"); }
        }

        static void DeactivateTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is Behaviour b && b.enabledState) { b.enabledState = false; Call(b, "OnDisable"); }
            coroutines.RemoveAll(co => co.owner.gameObject == go);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) DeactivateTree(child.gameObject);
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            if (loadingObjects != null) return;
            if (nowActive) ActivateTree(go); else DeactivateTree(go);
        }

        internal static void SetEnabledState(Behaviour b, bool value)
        {
            if (b.enabledState == value) return;
            b.enabledState = value;
            Call(b, value ? "OnEnable" : "OnDisable");
        }

        internal static GameObject Find(string name)
        {
            string[] path = name.Trim('/').Split('/');
            foreach (GameObject go in objects)
            {
                if (go.destroyed || !go.activeInHierarchy || go.name != path[path.Length - 1]) continue;
                Transform t = go.transform;
                bool match = true;
                for (int i = path.Length - 2; i >= 0 && match; i--)
                {
                    t = t.parent;
                    match = t != null && t.name == path[i];
                }
                if (match) return go;
            }
            return null;
        }

        /// <summary>The active object at a path of names ("Canvas/Panel/Button"), or null.</summary>
        public static GameObject FindPath(string path) { return Find(path); }

        public static bool IsPersistent(GameObject go) { return go.transform.root.gameObject.dontDestroyOnLoad; }

        public static IEnumerable<GameObject> Roots
        {
            get { return objects.Where(o => !o.destroyed && !o.isAsset && o.transform.parent == null).ToList(); }
        }

        // ---------- messages ----------
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            return methods[(type, name)] = LookUp(type, name);
        }

        static MethodInfo LookUp(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                if (m != null) return m;
            }
            return null;
        }

        static object Call(Behaviour b, string method, object arg = null, bool hasArg = false)
        {
            MethodInfo m = FindMethod(b.GetType(), method);
            if (m == null) return null;
            try
            {
                object result = m.Invoke(b, m.GetParameters().Length == 1 ? new[] { hasArg ? arg : null } : null);
                if (result is IEnumerator routine && b is MonoBehaviour mb) StartCoroutine(mb, routine);
                return result;
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return null;
        }

        internal static void Send(GameObject go, string method, object arg)
        {
            foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour b) Call(b, method, arg, true);
        }

        /// <summary>Sends a message to every MonoBehaviour of every active object (as PUN does).</summary>
        public static void SendToAll(string method, params object[] args)
        {
            foreach (Behaviour b in behaviours.ToArray())
                if (b is MonoBehaviour && !b.destroyed && b.gameObject.activeInHierarchy)
                    Call(b, method, args.Length > 0 ? args[0] : null, args.Length > 0);
        }

        // ---------- Invoke ----------
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + Math.Max(0f, time), rate = rate });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        // ---------- coroutines ----------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.wait = null;
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; co.stack.Clear(); }
                if (!more) { if (co.stack.Count > 0) co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = y ?? Coroutine.NextFrame;
                return;
            }
            co.done = true;
            coroutines.Remove(co);
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w is WaitForSeconds s) return Time.time >= s.until;
            if (w is WWW www) return www.isDone;
            if (w is Coroutine other) return other.done;
            return true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || !coroutines.Contains(co)) continue;
                if (co.owner.destroyed) { coroutines.Remove(co); continue; }
                if (co.startFrame == Time.frameCount && !endOfFrame) continue;
                if (Ready(co, endOfFrame)) Step(co);
            }
        }

        // ---------- destroy ----------
        internal static void QueueDestroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c);
                go.destroyed = true;
                if (go.transform.parentRef != null) go.transform.parentRef.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c) { DestroyComponent(c); c.gameObject.components.Remove(c); }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.enabledState) { b.enabledState = false; Call(b, "OnDisable"); }
                if (b.awoken) Call(b, "OnDestroy");
                behaviours.Remove(b);
                invokes.RemoveAll(i => i.owner == (object)b);
                coroutines.RemoveAll(co => co.owner == (object)b);
            }
            c.destroyed = true;
        }

        /// <summary>Destroys every object but those kept by DontDestroyOnLoad (or all, for a fresh start).</summary>
        public static void Clear(bool keepPersistent)
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !(keepPersistent && go.dontDestroyOnLoad)) DestroyNow(go);
            if (!keepPersistent)
            {
                invokes.Clear(); coroutines.Clear(); toDestroy.Clear(); behaviours.Clear(); objects.Clear();
                Reset?.Invoke();
                Time.Reset();
                QuitRequested = false;
            }
        }

        /// <summary>Raised by Clear(false): the plug-in stand-ins drop their state.</summary>
        public static event Action Reset;

        // ---------- the frame ----------
        public static void Frame(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.BeginFrame();
            Polled?.Invoke();
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (b.destroyed || !b.enabledState || b.started || !(b is MonoBehaviour)) continue;
                b.started = true;
                Call(b, "Start");
            }
            foreach (Behaviour b in behaviours.ToArray())
                if (!b.destroyed && b.enabledState && b.started && b is MonoBehaviour) Call(b, "Update");
            Input.EndFrame();
            foreach (InvokeEntry i in invokes.OrderBy(x => x.time).ToArray())
            {
                if (i.time > Time.time || !invokes.Contains(i)) continue;
                if (i.rate > 0) i.time += i.rate; else invokes.Remove(i);
                if (!i.owner.destroyed) Call(i.owner, i.method);
            }
            RunCoroutines(false);
            Updated?.Invoke(Time.deltaTime);
            RunCoroutines(true);
            while (toDestroy.Count > 0)
            {
                Object o = toDestroy[0];
                toDestroy.RemoveAt(0);
                DestroyNow(o);
            }
            SceneManager.LoadPending();
        }

        // ---------- Instantiate ----------
        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<GameObject> outer = loadingObjects;
            loadingObjects = new List<GameObject>();
            GameObject copy;
            try
            {
                copy = CopyTree(source, null, map);
                copy.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
            }
            finally { loadingObjects = outer; }
            if (outer != null) outer.Add(copy);
            else if (copy.activeInHierarchy) ActivateTree(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.activeSelfFlag = src.activeSelfFlag;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObjectRef = go;
                go.components.Add(nc);
                if (nc is Behaviour b) behaviours.Add(b);
                map[c] = nc;
            }
            if (parent != null) { go.transform.parentRef = parent; parent.children.Add(go.transform); }
            foreach (Transform child in src.transform.children) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0 || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (value is Events.UnityEventBase e) return e.Copy();
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            return value;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly object NextFrame = new object();
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal bool done;
        internal int startFrame = Time.frameCount;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float until;
        public WaitForSeconds(float seconds) { until = Time.time + seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;

        internal static void Advance(float dt)
        {
            deltaTime = dt * timeScale;
            time += deltaTime;
            frameCount++;
        }

        internal static void Reset() { time = 0; deltaTime = 0; frameCount = 0; timeScale = 1f; }
    }
}
