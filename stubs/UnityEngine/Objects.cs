// Stand-in for the game engine (Unity): objects, components and their built-in kinds. Nothing is
// drawn; what would be drawn is state that the example prints. Engine.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        string _name;

        public virtual string name { get { return _name; } set { _name = value; } }

        /// <summary>A destroyed object compares equal to null, as in the engine.</summary>
        internal virtual bool IsGone { get { return destroyed; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.IsGone; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && IsNull(this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static Object Instantiate(Object original) { return Engine.Clone(original, null); }
        /// <summary>
        /// The rotation argument is ignored here, while Unity gives the copy that rotation.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position); }
        /// <summary>
        /// The object is marked destroyed at once, while Unity holds the destruction until the
        /// current frame's update loop has ended.
        /// </summary>
        public static void Destroy(Object obj) { Engine.Destroy(obj); }
        public static void Destroy(Object obj, float t) { Engine.After(t, null, () => Engine.Destroy(obj)); }
        public static T[] FindObjectsOfType<T>() where T : Object { return System.Linq.Enumerable.ToArray(Engine.Live<T>()); }
    }

    public class GameObject : Object
    {
        public int layer;
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public Transform transform { get; private set; }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        /// <summary>typeof(RectTransform) among the components gives the object a RectTransform.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            Attach(transform);
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
            Engine.Register(this);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            // Awake and OnEnable wait for the next Engine.Frame here, while Unity calls them
            // inside AddComponent when the object is active.
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            return c;
        }

        /// <summary>The first component that is a T, subclasses included.</summary>
        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default(T);
        }

        public bool CompareTag(string t) { return tag == t; }

        /// <summary>
        /// No OnDisable is sent when the object goes inactive, unlike Unity; only its coroutines
        /// stop.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) Engine.Activated(this);
            else if (was && !activeInHierarchy) Engine.Deactivated(this);
        }
    }

    public class Component : Object
    {
        [NonSerialized] GameObject owner;

        public GameObject gameObject { get { return owner; } internal set { owner = value; } }
        public Transform transform { get { return owner.transform; } }
        public string tag { get { return owner.tag; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        internal override bool IsGone { get { return destroyed || owner == null || owner.destroyed; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public bool CompareTag(string t) { return owner.CompareTag(t); }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation;
        [NonSerialized] Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        /// <summary>Setting the parent keeps the world position, as the engine does.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                SetParentKeepLocal(value);
                position = p;
            }
        }

        internal void SetParentKeepLocal(Transform p)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = p;
            if (p != null) p.children.Add(this);
        }

        public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

        public Vector3 position
        {
            // Parent rotation is ignored: the world position comes from the parents' positions and
            // scales alone, unlike Unity.
            get { return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
            set
            {
                if (parentTransform == null) { localPosition = value; return; }
                Vector3 s = parentTransform.lossyScale, d = value - parentTransform.position;
                localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            }
        }
    }

    public class RectTransform : Transform { }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: changing it calls neither OnEnable nor OnDisable, unlike Unity's
        /// property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Engine.StartRoutine(this, routine);
            return new Coroutine();
        }

        /// <summary>Calls the named method of this behaviour after the given seconds.</summary>
        public void Invoke(string methodName, float time)
        {
            Engine.After(time, this, () => Engine.Call(this, methodName));
        }
    }

    /// <summary>A blank placeholder image: a name and a size in world units.</summary>
    public class Sprite : Object
    {
        public Vector2 size;

        /// <summary>
        /// Unity's Sprite has no public constructor; sprites there come from Sprite.Create or
        /// imported assets.
        /// </summary>
        public Sprite(string name, float width = 1, float height = 1)
        {
            this.name = name;
            size = new Vector2(width, height);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        public override Bounds bounds
        {
            get
            {
                Vector2 s = sprite == null ? Vector2.zero : sprite.size;
                return new Bounds(transform.position, Vector3.Scale(new Vector3(s.x, s.y, 0), transform.lossyScale));
            }
        }
    }

    /// <summary>
    /// Plays no clips. The scene tells it which method a trigger's clip calls at its end, and after how
    /// long; that message then goes to the behaviours on its object, as an animation event does.
    /// </summary>
    public class Animator : Behaviour
    {
        public Dictionary<string, KeyValuePair<string, float>> clipEnds = new Dictionary<string, KeyValuePair<string, float>>();
        public string lastTrigger;

        public void AddClipEnd(string trigger, string method, float length)
        {
            clipEnds[trigger] = new KeyValuePair<string, float>(method, length);
        }

        public void SetTrigger(string name)
        {
            if (!gameObject.activeInHierarchy) return;
            lastTrigger = name;
            if (clipEnds.TryGetValue(name, out KeyValuePair<string, float> end))
                Engine.After(end.Value, this, () =>
                {
                    if (gameObject.activeInHierarchy) Engine.SendMessage(gameObject, end.Key);
                });
        }
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal Bounds worldBounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(size.x * s.x, size.y * s.y, 0));
            }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>
        /// The nearest enabled box on a layer in the mask that the segment touches; a segment that
        /// starts inside a box hits it at distance 0.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            float len = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
            Vector2 d = direction * (1 / len);
            RaycastHit2D hit = new RaycastHit2D();
            float best = float.MaxValue;
            foreach (BoxCollider2D box in Engine.Live<BoxCollider2D>())
            {
                if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
                Bounds b = box.worldBounds;
                float tmin = 0, tmax = distance;
                if (!Slab(origin.x, d.x, b.min.x, b.max.x, ref tmin, ref tmax) || !Slab(origin.y, d.y, b.min.y, b.max.y, ref tmin, ref tmax))
                    continue;
                if (tmin < best) { best = tmin; hit.collider = box; }
            }
            return hit;
        }

        static bool Slab(float o, float d, float min, float max, ref float tmin, ref float tmax)
        {
            if (Math.Abs(d) < 1e-7f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            tmin = Math.Max(tmin, Math.Min(t1, t2));
            tmax = Math.Min(tmax, Math.Max(t1, t2));
            return tmin <= tmax;
        }
    }

    /// <summary>An orthographic camera looking along +z.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                // Whether the camera is enabled is not checked, while Unity's Camera.main takes
                // only enabled cameras.
                foreach (Camera c in Engine.Live<Camera>())
                    if (c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * HalfWidth, c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / HalfWidth + 1) / 2 * Screen.width, ((p.y - c.y) / orthographicSize + 1) / 2 * Screen.height, p.z - c.z);
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    /// <summary>Plays nothing: records what it would play in Engine.Log.</summary>
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) { Engine.Record("sound: " + clip.name); }
    }
}
