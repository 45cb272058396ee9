// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform) and for its player loop, which sends Unity's messages by name. Not Unity: only what the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspectorAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }

    public enum Space { World, Self }

    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Dead(Object o) { return o is null || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static T Instantiate<T>(T original) where T : Object { return Clone(original, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return Clone(original, null, (position, rotation)); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return Clone(original, parent, (position, rotation)); }

        // Copies the whole hierarchy, points references into the original at their copies, then wakes it.
        static T Clone<T>(T original, Transform parent, (Vector3, Quaternion)? place) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = source.Copy(map);
            // Only public fields are copied, so a private field marked SerializeField keeps its
            // initializer in the copy, unlike Unity, which copies it.
            foreach (var pair in map.Where(p => p.Key is Component).ToList())
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                        if (!f.IsInitOnly) f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            copy.name = source.name + "(Clone)";
            if (parent != null) copy.transform.parent = parent;
            if (place != null)
            {
                copy.transform.position = place.Value.Item1;
                copy.transform.rotation = place.Value.Item2;
            }
            copy.Activate();
            return (T)map[original];
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (!(value is Array a)) return value;
            var b = (Array)a.Clone();
            for (int i = 0; i < b.Length; i++) b.SetValue(Remap(b.GetValue(i), map), i);
            return b;
        }

        /// <summary>The components of type T on objects active in the hierarchy.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        public static void Destroy(Object obj, float t = 0f)
        {
            // Without a delay the object counts as destroyed at once, while Unity waits until
            // after the current Update loop.
            if (t > 0) Engine.timers.Add(new Engine.Timer { doomed = obj, left = t, rate = -1 });
            else obj?.Kill();
        }

        internal virtual void Kill() { destroyed = true; }
    }

    public sealed class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        bool _active = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = (Transform)Attach(typeof(Transform));
            all.Add(this);
        }

        public bool activeSelf { get { return _active; } }
        public bool activeInHierarchy { get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            _active = value;
            if (value) Activate();
        }

        // Awake for every behaviour that has not had it, where the object is active in the hierarchy.
        internal void Activate()
        {
            if (!activeInHierarchy || Engine.loading) return;
            // Only Awake is sent. Unlike Unity, no OnEnable follows it, either here or when
            // SetActive(true) turns an object on.
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) b.Wake();
            foreach (var child in transform.children.ToList()) child.gameObject.Activate();
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(r.type.IsInstanceOfType)) AddComponent(r.type);
            Component c = Attach(type);
            if (c is MonoBehaviour b && activeInHierarchy && !Engine.loading) b.Wake();
            return c;
        }

        Component Attach(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        internal GameObject Copy(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { tag = tag, layer = layer, _active = _active };
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (var c in components.Where(c => !(c is Transform))) map[c] = copy.Attach(c.GetType());
            foreach (var child in transform.children)
            {
                Transform t = child.gameObject.Copy(map).transform;
                t._parent = copy.transform;
                copy.transform.children.Add(t);
            }
            return copy;
        }

        internal override void Kill()
        {
            if (destroyed) return;
            destroyed = true;
            all.Remove(this);
            foreach (var child in transform.children.ToList()) child.gameObject.Kill();
            // No OnDestroy or OnDisable is sent, unlike Unity.
            foreach (var c in components) c.destroyed = true;
            transform.parent?.children.Remove(transform);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }

        internal override void Kill()
        {
            destroyed = true;
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    /// <summary>
    /// Coroutine is empty here and is not a CustomYieldInstruction. Yielding one does not wait for
    /// that routine as Unity does; the routine resumes the next frame.
    /// </summary>
    public class Coroutine { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<IEnumerator> routines = new List<IEnumerator>();

        internal void Wake()
        {
            if (awoken) return;
            awoken = true;
            Engine.Send(this, "Awake");
        }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.timers.Add(new Engine.Timer { owner = this, method = methodName, left = time, rate = repeatRate });
        }

        public void CancelInvoke() { Engine.timers.RemoveAll(t => t.owner == this && (t.dead = true)); }
        public void CancelInvoke(string methodName) { Engine.timers.RemoveAll(t => t.owner == this && t.method == methodName && (t.dead = true)); }

        // Runs up to the first yield now, then one step a frame.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) routines.Add(routine);
            return new Coroutine();
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;
        internal Transform _parent;
        internal List<Transform> children = new List<Transform>();

        // Like Unity, setting the parent keeps the world position.
        public Transform parent
        {
            get { return _parent; }
            set
            {
                Vector3 p = position;
                _parent?.children.Remove(this);
                _parent = value;
                value?.children.Add(this);
                position = p;
            }
        }

        public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }

        public Vector3 position
        {
            // The parent's rotation is ignored here, unlike Unity, whose world position turns with
            // it; rotation itself is a plain field with no parent.
            get { return _parent == null ? localPosition : _parent.position + Vector3.Scale(_parent.lossyScale, localPosition); }
            set
            {
                if (_parent == null) { localPosition = value; return; }
                Vector3 d = value - _parent.position, s = _parent.lossyScale;
                localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            }
        }

        /// <summary>
        /// relativeTo is ignored, so a Space.Self move is made in world axes, unlike Unity, which
        /// turns it by the object's rotation.
        /// </summary>
        public void Translate(Vector3 translation, Space relativeTo = Space.Self) { position += translation; }
    }

    /// <summary>
    /// The host's side, not Unity API: registers scene builders, loads scenes, runs frames of 1/60 s and
    /// holds keys.
    /// </summary>
    public static class Engine
    {
        internal class Timer
        {
            public MonoBehaviour owner;
            public Object doomed;
            public string method;
            public float left, rate;
            public bool dead;
        }

        internal static List<Timer> timers = new List<Timer>();
        internal static List<Action> later = new List<Action>();
        internal static bool loading;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        public static string sceneName;
        public static bool quitRequested;

        public static void RegisterScene(string name, Action build) { builders[name] = build; }

        // Ends every object of the current scene, then builds the named one and wakes it, as a scene load does.
        public static void Load(string name)
        {
            if (!builders.ContainsKey(name)) throw new ArgumentException("no scene named " + name);
            foreach (var g in GameObject.all.ToList()) g.Kill();
            timers.Clear();
            later.Clear();
            touching.Clear();
            sceneName = name;
            loading = true;
            try { builders[name](); }
            finally { loading = false; }
            foreach (var g in GameObject.all.Where(g => g.transform.parent == null).ToList()) g.Activate();
        }

        /// <summary>Starts from nothing: empty PlayerPrefs, no scene, time and keys as at launch, no service signed in.</summary>
        public static void Reset()
        {
            foreach (var g in GameObject.all.ToList()) g.Kill();
            timers.Clear();
            later.Clear();
            PlayerPrefs.path = null;
            PlayerPrefs.DeleteAll();
            Time.timeScale = 1;
            Input.Clear();
            AudioSource.log.Clear();
            Social.Active = new Social.Local();
            GooglePlayGames.PlayGamesPlatform.Instance = null;
            Purchasing.UnityPurchasing.approveForApp = null;
            Application.platform = RuntimePlatform.Android;
            quitRequested = false;
        }

        public static void Hold(KeyCode key) { Input.Press(key); }
        public static void Release(KeyCode key) { Input.Lift(key); }

        internal static void Later(Action action) { later.Add(action); }

        public static void Frame()
        {
            Time.deltaTime = Time.timeScale / 60f;
            Time.time += Time.deltaTime;
            var now = later.ToList();
            later.Clear();
            now.ForEach(a => a());
            var live = Behaviours();
            foreach (var b in live.Where(b => !b.started).ToList()) Call(b, "Start");
            foreach (var b in live) Call(b, "Update");
            foreach (var t in timers.ToList())
            {
                if (t.dead || (t.left -= Time.deltaTime) > 0) continue;
                if (t.rate < 0) { t.dead = true; timers.Remove(t); }
                else t.left += t.rate;
                if (!(t.doomed is null)) Object.Destroy(t.doomed);
                else if (t.owner.destroyed) timers.Remove(t);
                else Send(t.owner, t.method);
            }
            foreach (var b in Behaviours())
                foreach (var r in b.routines.ToList())
                    if (!(r.Current is CustomYieldInstruction y && y.keepWaiting) && !r.MoveNext()) b.routines.Remove(r);
            foreach (var b in Behaviours()) Call(b, "LateUpdate");
            Triggers();
            Input.Clear(false);
        }

        static List<MonoBehaviour> Behaviours()
        {
            return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        static void Call(MonoBehaviour b, string message)
        {
            if (b.destroyed || !b.enabled || !b.gameObject.activeInHierarchy) return;
            if (message == "Start") b.started = true;
            Send(b, message);
        }

        // Sends OnTriggerEnter2D to both objects when two colliders, one a trigger, begin to overlap.
        static void Triggers()
        {
            var cols = GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>())
                .Where(c => c.enabled).Select(c => (c, c.bounds)).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    var (a, ab) = cols[i];
                    var (b, bb) = cols[j];
                    // Unlike Unity, no Rigidbody2D is needed for a trigger message, and only
                    // OnTriggerEnter2D is sent, never Stay or Exit.
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || !ab.Intersects(bb)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    foreach (var m in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(m, "OnTriggerEnter2D", b);
                    foreach (var m in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(m, "OnTriggerEnter2D", a);
                }
            touching = now;
        }

        // The most derived class's method of that name wins, whatever its access, as in Unity.
        internal static void Send(MonoBehaviour b, string name, object arg = null)
        {
            if (b.destroyed) return;
            int count = arg == null ? 0 : 1;
            var key = (b.GetType(), name, count);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == count);
                methods[key] = m;
            }
            if (m == null) return;
            try
            {
                if (m.Invoke(b, arg == null ? null : new[] { arg }) is IEnumerator e) b.StartCoroutine(e);
            }
            catch (TargetInvocationException e)
            {
                // The exception leaves Frame and stops the rest of it, while Unity logs it and
                // goes on with the other calls.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}
