// Stand-in for the Unity engine: objects, components, behaviours and their messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";
        public virtual string name { get => objectName; set => objectName = value; }

        internal virtual bool Dead => destroyed;
        static bool Alive(Object o) => o is not null && !o.Dead;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object x, Object y) => Alive(x) || Alive(y) ? ReferenceEquals(x, y) : true;
        public static bool operator !=(Object x, Object y) => !(x == y);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && !Alive(this);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Takes effect at the end of the frame; until then the object is still found.</summary>
        public static void Destroy(Object obj) => Engine.destroyQueue.Add(((GameObject)obj));

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only GameObject originals work here, and the rotation is ignored, unlike Unity.
            GameObject copy = Engine.Copy((GameObject)(Object)original, null);
            copy.transform.position = position;
            return (T)(Object)Engine.Spawned(copy);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)(Object)Engine.Spawned(Engine.Copy((GameObject)(Object)original, parent));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // Marks the root of the hierarchy as kept, whereas Unity applies this only to root
            // objects and warns otherwise.
            Transform t = target is GameObject g ? g.transform : ((Component)target).transform;
            while (t.parent != null) t = t.parent;
            t.gameObject.kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, kept, prefab;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool Live => !destroyed && !prefab && activeInHierarchy;

        public bool CompareTag(string t) => tag == t;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T c = Attach(new T());
            if (!Engine.loading && Live && c is MonoBehaviour b) Engine.Wake(b);
            return c;
        }

        internal T Attach<T>(T c) where T : Component
        {
            c.go = this;
            components.Add(c);
            return c;
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            List<GameObject> tree = Subtree().ToList();
            List<bool> before = tree.Select(o => o.activeInHierarchy).ToList();
            active = value;
            for (int i = 0; i < tree.Count; i++)
            {
                if (before[i] == tree[i].activeInHierarchy || Engine.loading || tree[i].prefab) continue;
                if (value) Engine.Activate(tree[i]);
                else Engine.Deactivate(tree[i]);
            }
        }

        internal IEnumerable<GameObject> Subtree() => new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Subtree()));

        /// <summary>
        /// Matches the name only; Unity's Find also accepts a slash-separated path.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.Live && o.name == name);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.Live && o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        internal override bool Dead => go.destroyed;
        public T GetComponent<T>() => go.GetComponent<T>();
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;

        public Vector3 position
        {
            // Only parent offsets add up; the parent's rotation and scale, which Unity applies,
            // play no part.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        /// <summary>Setting the parent keeps the world position.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour b && b.awoken && go.Live) Engine.Send(b, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this, routine = routine };
            Engine.routines.Add(c);
            Engine.Advance(c);
            return c;
        }

        public void StopAllCoroutines() => Engine.routines.ForEach(c => c.done |= c.owner == this);

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.frame + Engine.Frames(time)));
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int since;
        internal bool done;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class WaitUntil
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly 0.02 seconds of game time, with one FixedUpdate per frame,
        /// unlike Unity's varying frame time.
        /// </summary>
        public static float deltaTime => Engine.Step;
        public static float time => Engine.frame * Engine.Step;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored here; Unity adds the required component when this one is added.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    /// <summary>The engine's loop: messages, coroutines, deferred destroys and scene loads.</summary>
    static class Engine
    {
        internal const float Step = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, int frame)> invokes = new List<(MonoBehaviour, string, int)>();
        internal static List<Action> scenes = new List<Action>();
        internal static int frame, activeScene = -1, sceneToLoad = -1;
        internal static bool loading, quit;

        internal static int Frames(float seconds) => Math.Max(1, (int)Math.Ceiling(seconds / Step - 0.001f));

        internal static void Send(MonoBehaviour b, string message)
        {
            MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (m == null) return;
            try { m.Invoke(b, null); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabled && b.go.Live) Send(b, "OnEnable");
        }

        internal static void Activate(GameObject o)
        {
            foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList()) Wake(b);
        }

        internal static GameObject Spawned(GameObject copy)
        {
            copy.name += "(Clone)";
            foreach (GameObject o in copy.Subtree().ToList()) if (!loading && o.Live) Activate(o);
            return copy;
        }

        internal static void Deactivate(GameObject o)
        {
            foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>())
            {
                if (b.enabled && b.awoken) Send(b, "OnDisable");
                routines.ForEach(c => c.done |= c.owner == b);
            }
        }

        internal static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name)
            {
                tag = original.tag, layer = original.layer, active = original.active
            };
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            // Every field, serialized or not, is copied shallowly. References to objects inside
            // the original therefore keep pointing at the original's parts, whereas Unity's
            // Instantiate copies only serialized fields and redirects such references to the
            // copies.
            foreach (Component c in original.components.Skip(1))
            {
                Component clone = copy.Attach((Component)Activator.CreateInstance(c.GetType()));
                for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(clone, f.GetValue(c));
                if (c is Behaviour b) ((Behaviour)clone).enabled = b.enabled;
            }
            foreach (Transform child in original.transform) Copy(child.gameObject, copy.transform);
            return copy;
        }

        static List<MonoBehaviour> Behaviours() => objects.Where(o => o.Live).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static bool Runs(MonoBehaviour b) => b.started && b.enabled && b.go.Live;

        internal static void Advance(Coroutine c)
        {
            try { if (!c.routine.MoveNext()) c.done = true; }
            catch (Exception e) { Console.Error.WriteLine(e); c.done = true; }
            c.since = frame;
        }

        static void Resume(bool fixedStep)
        {
            foreach (Coroutine c in routines.ToList())
            {
                if (c.done || !c.owner.go.Live || frame <= c.since) continue;
                object wait = c.routine.Current;
                bool ready = wait switch
                {
                    WaitForFixedUpdate => fixedStep,
                    WaitForSeconds w => !fixedStep && frame >= c.since + Frames(w.seconds),
                    WaitUntil u => !fixedStep && Holds(u),
                    _ => !fixedStep,
                };
                if (ready) Advance(c);
            }
            routines.RemoveAll(c => c.done || c.owner.Dead);
        }

        static bool Holds(WaitUntil u)
        {
            try { return u.predicate(); }
            catch (Exception e) { Console.Error.WriteLine(e); return false; }
        }

        internal static void Frame()
        {
            frame++;
            // This loop never sends LateUpdate, OnGUI or physics callbacks, unlike Unity.
            foreach (MonoBehaviour b in Behaviours())
                if (!b.started && b.enabled && b.go.Live) { b.started = true; Send(b, "Start"); }
            foreach (MonoBehaviour b in Behaviours()) if (Runs(b)) Send(b, "FixedUpdate");
            Resume(true);
            Input.PressButton();
            foreach (MonoBehaviour b in Behaviours()) if (Runs(b)) Send(b, "Update");
            Resume(false);
            foreach (var call in invokes.Where(i => i.frame <= frame).ToList())
            {
                invokes.Remove(call);
                if (!call.owner.Dead) Send(call.owner, call.method);
            }
            Input.Clear();
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            foreach (GameObject o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
            if (sceneToLoad < 0) return;
            int index = sceneToLoad;
            sceneToLoad = -1;
            foreach (GameObject o in objects.Where(o => o.transform.parent == null && !o.kept).ToList()) DestroyNow(o);
            Load(index);
        }

        internal static void DestroyNow(GameObject root)
        {
            if (root.destroyed) return;
            foreach (GameObject o in root.Subtree().ToList())
            {
                if (o.Live) Deactivate(o);
                foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>()) if (b.awoken) Send(b, "OnDestroy");
                o.destroyed = true;
                objects.Remove(o);
            }
            root.transform.parent?.children.Remove(root.transform);
            routines.RemoveAll(c => c.owner.Dead);
        }

        internal static void Load(int index)
        {
            loading = true;
            try { scenes[index](); }
            finally { loading = false; }
            activeScene = index;
            foreach (GameObject o in objects.ToList())
                if (o.Live) foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().Where(b => !b.awoken)) Wake(b);
        }
    }
}
