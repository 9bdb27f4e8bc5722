// Stand-in for Unity's object model: Object, GameObject, Component, Transform, Behaviour and
// MonoBehaviour, with the life cycle (Awake, OnEnable, Start, Update, OnDisable) as Unity runs it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }

    public class Object
    {
        public virtual string name { get; set; }
        /// <summary>
        /// Compares references only, so in this stub an object passed to Destroy still converts to
        /// true and is not equal to null. In Unity a destroyed object reads as null.
        /// </summary>
        public static implicit operator bool(Object o) => o != null;

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Only an object built from a loaded prefab layout can be cloned in this stub; Unity's
            // Instantiate also copies scene objects and their components.
            if (source?.layout == null) throw new NotSupportedException("only a loaded prefab can be instantiated here");
            GameObject copy = Prefab.Build(source.layout, source.name + "(Clone)");
            copy.transform.localPosition = position;
            copy.transform.localRotation = rotation;
            Prefab.Awaken(copy);
            return original is Component c ? copy.GetComponent(c.GetType()) : copy;
        }

        /// <summary>
        /// Takes effect at once in this stub, and OnDestroy is never sent; Unity delays destruction
        /// to the end of the frame and then calls OnDestroy. OnDisable is still sent through
        /// SetActive or the enabled setter.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (o is GameObject go)
            {
                go.SetActive(false);
                go.transform.SetParent(null);
                Scene.roots.Remove(go);
                go.destroyed = true;
            }
            else if (o is Component c)
            {
                if (c is Behaviour b) b.enabled = false;
                c.gameObject.components.Remove(c);
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal string layout;       // set on a prefab loaded by Resources.Load
        internal bool isAsset, destroyed;
        bool active = true;
        public int layer;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset, bool ui = false)
        {
            this.name = name;
            isAsset = asset;
            transform = ui ? new RectTransform() : new Transform();
            Attach(transform);
            if (!asset) Scene.roots.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        internal bool inScene { get { Transform t = transform; while (t.parent != null) t = t.parent; return !t.gameObject.isAsset && !t.gameObject.destroyed; } }
        public bool activeInHierarchy => active && inScene && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        void Attach(Component c) { c.gameObject = this; components.Add(c); }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            Attach(c);
            if (activeInHierarchy && c is MonoBehaviour mb) Lifecycle.Wake(mb);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Lifecycle.ActivationChanged(this, !was);
        }

        public void SendMessage(string method, object value)
        {
            // Only methods taking exactly one parameter are called, and a message with no receiver
            // is silently dropped. Unity also calls a parameterless method of that name and by
            // default logs an error when no script receives it.
            foreach (var mb in components.OfType<MonoBehaviour>().ToArray())
                Lifecycle.Find(mb.GetType(), method, 1)?.Invoke(mb, new[] { value });
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => _parent; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            bool was = gameObject.activeInHierarchy;
            Vector3 pos = position;
            _parent?.children.Remove(this);
            if (_parent == null) Scene.roots.Remove(gameObject);
            _parent = p;
            if (p != null) p.children.Add(this);
            else if (!gameObject.isAsset && !gameObject.destroyed) Scene.roots.Add(gameObject);
            // Only the world position is restored, so world rotation and scale change with the new
            // parent. Unity's SetParent with worldPositionStays keeps all three.
            if (worldPositionStays) position = pos;
            if (was != gameObject.activeInHierarchy) Lifecycle.ActivationChanged(gameObject, !was);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Inverse(_parent.rotation) * value;
        }

        static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
            set
            {
                if (_parent == null) { localPosition = value; return; }
                Vector3 d = Inverse(_parent.rotation) * (value - _parent.position);
                Vector3 s = _parent.lossyScale;
                localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            }
        }

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        public Vector3 up
        {
            get => rotation * Vector3.up;
            set => rotation = Quaternion.FromToRotation(Vector3.up, value);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour mb && gameObject.activeInHierarchy && mb.awoken)
                    Lifecycle.Call(mb, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class Coroutine { internal IEnumerator routine; internal object wait; internal Coroutine child; internal MonoBehaviour owner; }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { routine = routine, owner = this };
            coroutines.Add(co);
            Lifecycle.Step(co);
            return co;
        }

        public void StopAllCoroutines() => coroutines.Clear();
    }

    /// <summary>The scene: the root objects, in creation order.</summary>
    public static class Scene
    {
        public static readonly List<GameObject> roots = new List<GameObject>();

        /// <summary>Finds by path from the roots; "NAME[i]" picks the i-th sibling of that name.</summary>
        public static GameObject FindPath(string path)
        {
            IEnumerable<Transform> level = roots.Select(r => r.transform).ToList();
            Transform found = null;
            foreach (string part in path.Trim('/').Split('/'))
            {
                string n = part; int index = 0;
                int b = part.LastIndexOf('[');
                if (b > 0 && part.EndsWith("]") && int.TryParse(part.Substring(b + 1, part.Length - b - 2), out index)) n = part.Substring(0, b);
                found = level.Where(t => t.name == n).Skip(index).FirstOrDefault();
                if (found == null) return null;
                level = found.children.ToList();
            }
            return found?.gameObject;
        }
    }

    public class WaitForSeconds { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public class WaitForEndOfFrame { }
    public class AsyncOperation { public virtual bool isDone => true; }

    /// <summary>Calls the scripts' messages and runs the frames.</summary>
    public static class Lifecycle
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static MethodInfo Find(Type t, string name, int args)
        {
            if (methods.TryGetValue((t, name + args), out var m)) return m;
            for (Type k = t; k != null && m == null && k != typeof(MonoBehaviour); k = k.BaseType)
                m = k.GetMethods(All | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(t, name + args)] = m;
        }

        public static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = Find(mb.GetType(), name, args.Length);
            if (m == null) return;
            // An exception from a script is rethrown with its own stack and stops the rest of the
            // frame; Unity logs it and goes on to the next script.
            try
            {
                object r = m.Invoke(mb, args);
                if (r is IEnumerator e) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw(); }
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        static IEnumerable<MonoBehaviour> Behaviours(GameObject go) =>
            go.components.OfType<MonoBehaviour>().Concat(go.transform.children.ToList().SelectMany(c => Behaviours(c.gameObject)));

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            foreach (var mb in Behaviours(go).ToList())
            {
                if (nowActive && mb.gameObject.activeInHierarchy) Wake(mb);
                else if (!nowActive && mb.awoken && mb.enabled) { Call(mb, "OnDisable"); mb.coroutines.Clear(); }
            }
        }

        public static IEnumerable<GameObject> AllObjects()
        {
            var stack = new Stack<Transform>(Scene.roots.Select(r => r.transform).Reverse());
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                yield return t.gameObject;
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
        }

        /// <summary>Every enabled script on an active object, roots in order, depth first.</summary>
        public static List<MonoBehaviour> Active() =>
            Scene.roots.ToList().SelectMany(Behaviours).Where(mb => mb.enabled && mb.awoken && mb.gameObject.activeInHierarchy).ToList();

        /// <summary>One frame: Start, FixedUpdate and physics, Update, coroutines, LateUpdate.</summary>
        public static void Frame()
        {
            Time.BeginFrame();
            foreach (var mb in Active()) if (!mb.started) { mb.started = true; Call(mb, "Start"); }
            Time.fixedAccumulator += Time.deltaTime;
            while (Time.fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                Time.fixedAccumulator -= Time.fixedDeltaTime;
                foreach (var mb in Active()) Call(mb, "FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
            }
            foreach (var mb in Active()) if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "Update");
            RunCoroutines(false);
            foreach (var mb in Active()) Call(mb, "LateUpdate");
            RunCoroutines(true);
            Input.EndFrame();
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var mb in Active())
                foreach (var co in mb.coroutines.ToList())
                    if (mb.coroutines.Contains(co) && (co.wait is WaitForEndOfFrame) == endOfFrame) Step(co);
        }

        /// <summary>Runs a coroutine on to its next wait, or resumes it once its wait is over.</summary>
        internal static void Step(Coroutine co)
        {
            if (co.child != null)
            {
                if (co.child.routine != null) { Step(co.child); if (co.child.routine != null) return; }
                co.child = null;
            }
            switch (co.wait)
            {
                case WaitForSeconds w when Time.time < w.seconds: return;
                case AsyncOperation op when !op.isDone: return;
            }
            co.wait = null;
            while (co.routine.MoveNext())
            {
                object y = co.routine.Current;
                if (y is IEnumerator nested)
                {
                    co.child = new Coroutine { routine = nested };
                    Step(co.child);
                    if (co.child.routine != null) return;
                    co.child = null;
                    continue;
                }
                if (y is WaitForSeconds ws) { co.wait = new WaitForSeconds(Time.time + ws.seconds); return; }
                // A Coroutine handle, null or any other value resumes on the next frame's
                // coroutine pass. In Unity, yielding a Coroutine waits until that coroutine has
                // finished.
                co.wait = y;
                return;
            }
            co.routine = null;
            co.owner?.coroutines.Remove(co);
        }
    }
}
