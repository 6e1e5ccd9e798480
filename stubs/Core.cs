// Stand-in for Unity's core object model (UnityEngine.Object, GameObject, Component, Transform,
// MonoBehaviour and the inspector attributes). Written from the game's calls; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name;
        public virtual string name { get => _name; set => _name = value; }

        // Unity's "fake null": a destroyed object compares equal to null.
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = !a, bn = !b;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override string ToString() => name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
            => Engine.Clone(original, position, rotation, parent);

        public static void Destroy(Object obj) => Engine.Destroy(obj);
    }

    public class ScriptableObject : Object { }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool prefab;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        internal GameObject Root => transform.parent is null ? this : transform.parent.gameObject.Root;
        internal bool InScene => !destroyed && !Root.prefab;

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (value && InScene && activeInHierarchy) Engine.Awaken(this);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            c.order = Engine.nextOrder++;
            components.Add(c);
            if (c is MonoBehaviour b) Engine.behaviours.Add(b);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t) return t;
            return default;
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            var own = GetComponent<T>();
            if (own != null) return own;
            foreach (var child in transform.children)
            {
                var found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        internal T GetComponentInParent<T>() where T : Component
            => GetComponent<T>() ?? transform.parent?.gameObject.GetComponentInParent<T>();

        // "Parent/Child" paths match the last names of the hierarchy, as Unity's Find does.
        public static GameObject Find(string path)
        {
            var parts = path.Trim('/').Split('/');
            foreach (var go in Engine.objects)
                if (go.name == parts[^1] && go.InScene && go.activeInHierarchy && PathMatches(go.transform.parent, parts, parts.Length - 2))
                    return go;
            return null;
        }

        static bool PathMatches(Transform t, string[] parts, int i)
            => i < 0 || (!(t is null) && t.name == parts[i] && PathMatches(t.parent, parts, i - 1));

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var go in Engine.objects)
                if (go.tag == tag && go.InScene && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal int order;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        internal virtual string Describe() => "";
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent => parentT;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        // World position is the parent's plus the local one scaled by the parent's world scale (rotation is not applied).
        public Vector3 position
        {
            get => parentT is null ? localPosition : parentT.position + Scaled(localPosition, parentT.worldScale, false);
            set => localPosition = parentT is null ? value : Scaled(value - parentT.position, parentT.worldScale, true);
        }

        internal Vector3 worldScale => parentT is null ? localScale : Scaled(localScale, parentT.worldScale, false);

        static Vector3 Scaled(Vector3 v, Vector3 s, bool divide)
            => divide ? new Vector3(v.x / s.x, v.y / s.y, v.z / s.z) : new Vector3(v.x * s.x, v.y * s.y, v.z * s.z);

        /// <summary>
        /// Only the world position is kept when reparenting and localScale stays as it is, whereas
        /// Unity's SetParent also keeps world rotation and scale.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            var world = position;
            parentT?.children.Remove(this);
            parentT = newParent;
            newParent?.children.Add(this);
            position = world;
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
        internal bool IsChildOf(Transform other) => this == other || (!(parentT is null) && parentT.IsChildOf(other));
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double until;
        internal long frame;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Debug
    {
        /// <summary>
        /// This writes to standard output with a "[log]" prefix, unlike Unity, which writes to its
        /// console and log file.
        /// </summary>
        public static void Log(object message) => Console.WriteLine("[log] " + message);
    }

    public static class Application
    {
        // Set by the host (example/ --data, a temp folder in tests).
        public static string persistentDataPath { get; set; } = ".";
        public static int targetFrameRate { get; set; }
        public static void Quit() => Engine.Quitting = true;
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is a fixed 1920 by 1080 unless the host sets it; Unity's Screen.width
        /// and height report the real window and cannot be set.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    /// <summary>
    /// Only the keys the game reads are defined here, while Unity's KeyCode lists every key.
    /// </summary>
    public enum KeyCode { A, D, T, U, Space, Escape, LeftShift, LeftControl }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        internal static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => mouseDown[button];
        public static bool GetMouseButtonUp(int button) => mouseUp[button];
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
    }
}
