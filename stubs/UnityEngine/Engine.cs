// Stand-in for the Unity engine (not Unity): a plain in-memory scene graph with Unity's object
// lifecycle and a frame loop that the host example or a test drives. Only what src/ calls, plus the
// host's side: scene builders, prefabs, frames and key presses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>The host's side of the engine: registers scenes and prefabs and runs the frames.</summary>
    public static class Engine
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<(Object target, double due)> destroys = new List<(Object, double)>();
        internal static readonly List<Animation> animations = new List<Animation>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
        /// <summary>Called once a frame after the coroutines (DOTween's stand-in hooks in here).</summary>
        public static event Action<float> FrameUpdate;
        internal static int buildingPrefab;
        static bool buildingScene;
        static string pendingScene;
        internal static double time;
        internal static float deltaTime;
        public static int frameCount { get; private set; }
        public static string loadedScene { get; private set; }
        /// <summary>The objects of the scene, in the order they were made.</summary>
        public static IReadOnlyList<GameObject> sceneObjects => objects;

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Registers what Resources.Load&lt;GameObject&gt;(path) gives; built once, outside the scene.</summary>
        public static void RegisterPrefab(string path, Func<GameObject> build) { prefabBuilders[path] = build; prefabs.Remove(path); }

        /// <summary>Builds objects that stay out of the scene (no lifecycle, not found), as Instantiate templates.</summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            buildingPrefab++;
            try { return build(); } finally { buildingPrefab--; }
        }

        internal static GameObject LoadPrefab(string path)
        {
            if (!prefabs.TryGetValue(path, out GameObject prefab) && prefabBuilders.TryGetValue(path, out Func<GameObject> build))
                prefabs[path] = prefab = Prefab(build);
            return prefab;
        }

        /// <summary>Drops every object, time and pending work, as a fresh start of the game.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null) go.DestroyNow();
            objects.Clear(); behaviours.Clear(); routines.Clear(); invokes.Clear(); destroys.Clear(); animations.Clear();
            keysDown.Clear(); keysNext.Clear(); prefabs.Clear();
            pendingScene = null; loadedScene = null; time = 0; deltaTime = 0; frameCount = 0;
            Application.openedUrls.Clear(); Application.quitRequested = false;
        }

        /// <summary>Loads a scene at once: destroys what is not kept, then runs the scene's builder.</summary>
        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
                throw new InvalidOperationException("No builder registered for scene " + name);
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.keep) go.DestroyNow();
            loadedScene = name;
            int first = behaviours.Count;
            buildingScene = true;
            try { build(); } finally { buildingScene = false; }
            // Awake and OnEnable run once the whole scene stands, as when Unity loads a scene.
            foreach (Behaviour b in behaviours.GetRange(first, behaviours.Count - first))
                if (b && b.gameObject.activeInHierarchy) b.Activate();
        }

        internal static void RequestScene(string name) { pendingScene = name; }

        /// <summary>The key counts as pressed during the next frame.</summary>
        public static void PressKey(KeyCode key) { keysNext.Add(key); }

        public static void Frame(float dt = 1f / 30f)
        {
            keysDown.Clear();
            keysDown.UnionWith(keysNext);
            keysNext.Clear();
            time += dt;
            deltaTime = dt;
            frameCount++;
            RunStarts();
            foreach (Behaviour b in behaviours.ToArray())
                if (b && b.started && b.enabled && b.gameObject.activeInHierarchy) b.Call("Update");
            foreach (Coroutine r in routines.ToArray())
                if (!r.done && r.owner && time >= r.wakeAt && frameCount > r.frame) r.Step();
            routines.RemoveAll(r => r.done || !r.owner);
            foreach (var inv in invokes.ToArray())
            {
                if (inv.due > time) continue;
                invokes.Remove(inv);
                if (inv.owner) inv.owner.Call(inv.method);
            }
            foreach (Animation a in animations.ToArray()) a.Advance(dt);
            FrameUpdate?.Invoke(dt);
            foreach (var d in destroys.ToArray())
            {
                if (d.due > time) continue;
                destroys.Remove(d);
                if (d.target) Object.DestroyImmediate(d.target);
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        /// <summary>Runs frames until the given game time has passed.</summary>
        public static void Run(float seconds, float dt = 1f / 30f)
        {
            double end = time + seconds - dt / 2;
            while (time < end) Frame(dt);
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (Behaviour b in behaviours.ToArray())
                {
                    if (!b || b.started || !b.awoken || !b.enabled || !b.gameObject.activeInHierarchy) continue;
                    b.started = true;
                    any = true;
                    b.Call("Start");
                }
            }
        }

        internal static void Added(Behaviour b)
        {
            behaviours.Add(b);
            if (!buildingScene && b.gameObject.activeInHierarchy) b.Activate();
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay) { invokes.Add((owner, method, time + delay)); }

        internal static bool IsInvoking(MonoBehaviour owner, string method) { return invokes.Exists(i => ReferenceEquals(i.owner, owner) && i.method == method); }

        internal static void DestroyLater(Object target, float delay) { destroys.Add((target, time + delay)); }

        internal static void Invoke(object target, MethodInfo m, object[] args)
        {
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        internal static MethodInfo FindMethod(Type t, string name, int args)
        {
            for (; t != null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == args) return m;
            return null;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A running coroutine: steps at the frame its last yield asked for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string name;
        internal IEnumerator routine;
        internal double wakeAt;
        internal int frame;
        internal bool done;

        internal void Step()
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch { done = true; throw; }
            if (!more) { done = true; return; }
            frame = Engine.frameCount;
            wakeAt = routine.Current is WaitForSeconds w ? Engine.time + w.seconds - 1e-6 : 0;
        }
    }

    public class Object
    {
        string m_name = "";
        internal bool destroyed;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name; }

        internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

        public static void Destroy(Object obj, float t = 0f) { if (obj) Engine.DestroyLater(obj, t); }
        public static void DestroyObject(Object obj, float t = 0f) { Destroy(obj, t); }

        public static void DestroyImmediate(Object obj)
        {
            if (obj is GameObject go) go.DestroyNow();
            else if (obj is Component c && !(c is Transform)) c.gameObject.RemoveComponent(c);
            else if (!ReferenceEquals(obj, null)) obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.keep = true;
        }

        /// <summary>Deep copy of the hierarchy; references inside the copy point at the copies.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject src = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(src, null, map);
            copy.name = src.name + "(Clone)";
            foreach (Object o in map.Values)
                if (o is Behaviour b)
                    for (Type t = b.GetType(); t != typeof(Behaviour); t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (f.GetValue(b) is Object v && map.TryGetValue(v, out Object mapped)) f.SetValue(b, mapped);
            if (copy.activeInHierarchy)
                foreach (Object o in map.Values)
                    if (o is Behaviour b && b.gameObject.activeInHierarchy) b.Activate();
            return (T)map[original];
        }

        static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, false);
            go.tag = src.tag;
            go.SetActiveQuiet(src.activeSelf);
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.CopyFrom(src.transform);
            if (parent != null) go.transform.AttachTo(parent);
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component clone = (Component)c.ShallowCopy();
                clone.Reset(go);
                map[c] = clone;
                go.components.Add(clone);
            }
            foreach (Transform child in src.transform.children.ToArray()) Copy(child.gameObject, go.transform, map);
            foreach (Component c in go.components)
                if (c is Behaviour b) Engine.behaviours.Add(b);
            return go;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        internal readonly bool prefab;
        bool m_active = true;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Engine.buildingPrefab > 0) { }

        internal GameObject(string name, bool prefab)
        {
            this.name = name;
            this.prefab = prefab;
            transform = new RectTransform();
            transform.Reset(this);
            components.Add(transform);
            if (!prefab) Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => m_active;
        public bool activeInHierarchy => !destroyed && !prefab && m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == m_active) return;
            bool was = activeInHierarchy;
            m_active = value;
            if (was != activeInHierarchy) ActivationChanged(activeInHierarchy);
        }

        internal void SetActiveQuiet(bool value) { m_active = value; }

        /// <summary>Runs Awake / OnEnable or OnDisable down the part of the hierarchy that changed.</summary>
        internal void ActivationChanged(bool now)
        {
            foreach (Component c in components.ToArray())
                if (c is Behaviour b)
                {
                    if (now) b.Activate();
                    else b.Deactivate();
                }
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.m_active) child.gameObject.ActivationChanged(now);
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        /// <summary>Engine components that an unwritten scene lacks are added on first use; the
        /// project's own MonoBehaviours and Animations, which scripts add where they lack one, are
        /// only there when added.</summary>
        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            if (typeof(MonoBehaviour).IsAssignableFrom(type) || type == typeof(Animation) || type.IsAbstract || destroyed) return null;
            return AddComponent(type);
        }

        /// <summary>Finds a component without adding one.</summary>
        public bool TryGetComponent<T>(out T component) where T : Component
        {
            component = components.Find(c => c is T) as T;
            return component != null;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            Component c = (Component)Activator.CreateInstance(type);
            c.Reset(this);
            components.Add(c);
            if (c is Behaviour b && !prefab) Engine.Added(b);
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            if (c is Behaviour b && activeInHierarchy) b.Deactivate();
            components.Remove(c);
            c.destroyed = true;
        }

        internal void DestroyNow()
        {
            if (destroyed) return;
            if (activeInHierarchy) ActivationChanged(false);
            foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyNow();
            transform.AttachTo(null);
            foreach (Component c in components) c.destroyed = true;
            destroyed = true;
            Engine.objects.Remove(this);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.objects)
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.objects)
                if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }

        public void SendMessage(string methodName, SendMessageOptions options) { Send(methodName, new object[0], options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Send(methodName, new[] { value }, options); }

        void Send(string methodName, object[] args, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                MethodInfo m = c is MonoBehaviour ? Engine.FindMethod(c.GetType(), methodName, args.Length) : null;
                if (m == null) continue;
                received = true;
                Engine.Invoke(c, m, args);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                throw new MissingMethodException("SendMessage " + methodName + " has no receiver");
        }
    }

    public class Component : Object
    {
        GameObject m_gameObject;
        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject.transform;
        public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }

        internal virtual void Reset(GameObject owner) { m_gameObject = owner; destroyed = false; }

        public T GetComponent<T>() where T : Component { return m_gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;
        internal bool awoken, started, active;

        internal override void Reset(GameObject owner) { base.Reset(owner); awoken = started = active = false; }

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (value == m_enabled) return;
                m_enabled = value;
                if (!awoken || !gameObject.activeInHierarchy) return;
                if (value) { active = true; Call("OnEnable"); }
                else Deactivate();
            }
        }

        internal void Activate()
        {
            if (!awoken) { awoken = true; Call("Awake"); }
            if (m_enabled && !active && !destroyed && gameObject.activeInHierarchy) { active = true; Call("OnEnable"); }
        }

        internal void Deactivate()
        {
            if (!active) return;
            active = false;
            Call("OnDisable");
            // As in Unity, a deactivated object's coroutines end.
            foreach (Coroutine r in Engine.routines)
                if (ReferenceEquals(r.owner, this)) r.done = true;
        }

        internal void Call(string method)
        {
            MethodInfo m = Engine.FindMethod(GetType(), method, 0);
            if (m != null) Engine.Invoke(this, m, null);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Run(routine, null); }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, 0);
            if (m == null) throw new MissingMethodException(GetType().Name + "." + methodName);
            return Run((IEnumerator)m.Invoke(this, null), methodName);
        }

        Coroutine Run(IEnumerator routine, string name)
        {
            var r = new Coroutine { owner = this, name = name, routine = routine };
            Engine.routines.Add(r);
            r.Step();
            return r;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine r in Engine.routines)
                if (ReferenceEquals(r.owner, this) && r.name == methodName) r.done = true;
        }

        public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }

        public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }

        public static void print(object message) { Debug.Log(message); }
    }
}
