// Stand-in for the game engine (Unity): the frame loop, input, time, storage and the other static
// services that the game's scripts call. Engine is not an engine API: it is what the example and the
// tests call to do the engine's part (run frames, press, move, release, keys, restart).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        class Timer { public float due; public Object owner; public Action action; }
        class Routine { public MonoBehaviour owner; public IEnumerator body; public float due; }

        /// <summary>What the stand-ins said or recorded, oldest first.</summary>
        public static readonly List<string> Log = new List<string>();
        public static bool QuitRequested { get; internal set; }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Prints a line, as a device would show it, and records it.</summary>
        public static void Say(string line)
        {
            Log.Add(line);
            Console.WriteLine(line);
        }

        public static void Record(string line) { Log.Add(line); }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static IEnumerable<T> Live<T>()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is T t) yield return t;
        }

        /// <summary>
        /// One frame: Awake and OnEnable for behaviours not yet awake on active objects, Start, then
        /// Update and FixedUpdate, then the timers and coroutines that are due.
        /// </summary>
        public static void Frame(float dt = 1f / 60)
        {
            Time.deltaTime = dt;
            Time.realtimeSinceStartup += dt;
            foreach (MonoBehaviour mb in Live<MonoBehaviour>())
                if (!mb.awoken) Wake(mb);
            foreach (MonoBehaviour mb in Live<MonoBehaviour>())
                if (!mb.started && mb.enabled && mb.gameObject.activeInHierarchy) { mb.started = true; Call(mb, "Start"); }
            foreach (MonoBehaviour mb in Live<MonoBehaviour>())
            {
                if (!mb.started || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                Call(mb, "Update");
                Call(mb, "FixedUpdate");
            }
            foreach (Timer t in timers.ToArray())
            {
                if (t.due > Time.realtimeSinceStartup) continue;
                timers.Remove(t);
                if (ReferenceEquals(t.owner, null) || t.owner != null) t.action(); // no owner, or one not destroyed
            }
            foreach (Routine r in routines.ToArray())
                if (r.due <= Time.realtimeSinceStartup && routines.Contains(r)) Step(r);
            Input.keys.Clear();
        }

        public static void Run(float seconds, float dt = 1f / 60)
        {
            for (float t = 0; t < seconds - dt / 2; t += dt) Frame(dt);
        }

        static void Wake(MonoBehaviour mb)
        {
            mb.awoken = true;
            Call(mb, "Awake");
            if (mb.enabled) Call(mb, "OnEnable");
        }

        internal static void Activated(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && go.activeInHierarchy)
                {
                    if (!mb.awoken) Wake(mb);
                    else if (mb.enabled) Call(mb, "OnEnable");
                }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Activated(child.gameObject);
        }

        /// <summary>Coroutines stop on objects that are no longer active, as in the engine.</summary>
        internal static void Deactivated(GameObject go)
        {
            routines.RemoveAll(r => r.owner == null || !r.owner.gameObject.activeInHierarchy);
        }

        /// <summary>Calls a parameterless method of that name, public or not, if the behaviour has one.</summary>
        public static void Call(MonoBehaviour mb, string name)
        {
            if (mb == null) return;
            var key = (mb.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = mb.GetType(); m == null && t != null; t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            if (m == null) return;
            try { m.Invoke(mb, null); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        /// <summary>Sends the message to the enabled behaviours on the object.</summary>
        public static void SendMessage(GameObject go, string method)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.enabled) Call(mb, method);
        }

        internal static void After(float seconds, Object owner, Action action)
        {
            timers.Add(new Timer { due = Time.realtimeSinceStartup + seconds, owner = owner, action = action });
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            if (r.owner == null || !r.owner.gameObject.activeInHierarchy || !r.body.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            r.due = Time.realtimeSinceStartup + (r.body.Current is WaitForSeconds w ? w.seconds - 1e-4f : 0);
        }

        // ---- Instantiate and Destroy ----

        /// <summary>
        /// Copies the object, its children and their components field by field; references inside the
        /// copied tree point at the copies. The copy stands at the root and wakes at once if active.
        /// </summary>
        internal static Object Clone(Object original, Vector3? position)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, null, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            copy.name = source.name + "(Clone)";
            if (position.HasValue) copy.transform.position = position.Value;
            if (copy.activeSelf) Activated(copy);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.layer = source.layer;
            copy.tag = source.tag;
            if (!source.activeSelf) copy.SetActive(false);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
                if (!(c is Transform)) map[c] = copy.AddComponent(c.GetType());
            copy.transform.SetParentKeepLocal(parent);
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        // [NonSerialized] marks the engine's own state, which a copy does not take.
#pragma warning disable SYSLIB0050
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.Attributes & FieldAttributes.NotSerialized) == 0 && !f.IsInitOnly) f.SetValue(to, MapValue(f.GetValue(from), map));
        }
#pragma warning restore SYSLIB0050

        static object MapValue(object value, Dictionary<object, object> map)
        {
            if (value != null && map.TryGetValue(value, out object mapped)) return mapped;
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(MapValue(item, map));
                return copy;
            }
            return value;
        }

        internal static void Destroy(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                go.transform.SetParentKeepLocal(null);
                DestroyTree(go);
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
            go.destroyed = true;
            objects.Remove(go);
        }

        // ---- Input ----

        /// <summary>Presses at a screen point: the collider under it, nearest the camera, gets OnMouseDown.</summary>
        public static void PointerDown(Vector3 screen)
        {
            Input.mousePosition = screen;
            Input.held = true;
            Vector3 p = Camera.main.ScreenToWorldPoint(screen);
            BoxCollider2D top = null;
            foreach (BoxCollider2D box in Live<BoxCollider2D>())
            {
                Bounds b = box.worldBounds;
                if (box.enabled && p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y
                    && (top == null || box.transform.position.z < top.transform.position.z))
                    top = box;
            }
            if (top != null) SendMessage(top.gameObject, "OnMouseDown");
        }

        public static void PointerMove(Vector3 screen) { Input.mousePosition = screen; }
        public static void PointerUp() { Input.held = false; }

        /// <summary>The key reads as pressed during the next frame.</summary>
        public static void KeyDown(KeyCode key) { Input.keys.Add(key); }

        /// <summary>
        /// Closes the app: every object goes (OnDestroy runs), timers, coroutines, the clock and input are
        /// dropped, and the static fields of the game's scripts and the plugin go back to their defaults,
        /// as a new process would have them. PlayerPrefs stay, and so does what the stand-ins keep for
        /// a store account or a leaderboard (readonly fields).
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null) DestroyTree(go);
            objects.Clear();
            timers.Clear();
            routines.Clear();
            Input.keys.Clear();
            Input.held = false;
            Time.realtimeSinceStartup = 0;
            Time.deltaTime = 0;
            QuitRequested = false;
            Log.Clear();
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a != typeof(Engine).Assembly && a.GetName().Name != "Assembly-CSharp") continue;
                foreach (Type t in a.GetTypes())
                {
                    if (t.ContainsGenericParameters || (t.Namespace ?? "").StartsWith("UnityEngine")) continue;
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsLiteral && !f.IsInitOnly)
                            f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                }
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        /// <summary>The simulated clock: the sum of the frames' times since the app started.</summary>
        public static float realtimeSinceStartup { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static bool held;

        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
    }

    /// <summary>Kept in memory for the process; Engine.Reset keeps them, as a device keeps them.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Application
    {
        public static void OpenURL(string url) { Engine.Say("open URL: " + url); }

        public static void Quit()
        {
            Engine.QuitRequested = true;
            Engine.Say("application quit");
        }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed) { rng = new System.Random(seed); }
        /// <summary>max is excluded.</summary>
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
    }
}
