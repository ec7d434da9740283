// Stand-in for the Unity engine's player loop (UnityEngine): the control surface the console player
// and the tests drive. Not an engine API; written for this project from the game's needs.
// One Step is one frame of FrameTime seconds: pending scene load, Start, FixedUpdate (fixed steps),
// Update, coroutines, Invoke, FrameUpdate (plug-in drivers), LateUpdate, end-of-frame coroutines,
// Destroy, FrameEnd. Life methods are found by reflection on each component's class chain.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class LifeMethods
    {
        public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy, Quit;
    }

    public static class EngineHost
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Seconds one frame lasts (Time.deltaTime at timeScale 1).</summary>
        public static float FrameTime { get; set; } = 1f / 30f;

        /// <summary>Raised each frame after Update and the coroutines, before LateUpdate.</summary>
        public static event Action FrameUpdate;
        /// <summary>Raised at the very end of each frame.</summary>
        public static event Action FrameEnd;
        /// <summary>Raised by Reset, after every object is gone: stand-ins clear their statics.</summary>
        public static event Action Resetting;

        static string s_Persistent, s_Resources, s_Streaming;

        /// <summary>Application.persistentDataPath: env GAME_DATA_DIR, default &lt;cwd&gt;/data (made on use).</summary>
        public static string PersistentDataPath
        {
            get
            {
                if (s_Persistent == null)
                {
                    string env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                    s_Persistent = Path.GetFullPath(string.IsNullOrEmpty(env) ? Path.Combine(Directory.GetCurrentDirectory(), "data") : env);
                }
                Directory.CreateDirectory(s_Persistent);
                return s_Persistent;
            }
            // Unlike Unity, whose persistentDataPath is read-only and points at a per-platform
            // user-data folder, this path can be assigned here. Assigning null makes the next read
            // fall back to GAME_DATA_DIR or the working-directory default.
            set { s_Persistent = value == null ? null : Path.GetFullPath(value); }
        }

        /// <summary>Where Resources.Load reads: the nearest 001_part/Resources.</summary>
        public static string ResourcesPath
        {
            get => s_Resources ??= Nearest(Path.Combine("001_part", "Resources"));
            set => s_Resources = value;
        }

        /// <summary>Application.streamingAssetsPath: the nearest 001_part/StreamingAssets.</summary>
        public static string StreamingAssetsPath
        {
            get => s_Streaming ??= Nearest(Path.Combine("001_part", "StreamingAssets"));
            set => s_Streaming = value;
        }

        static string Nearest(string rel)
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, rel))) return Path.Combine(d.FullName, rel);
            return Path.Combine(Directory.GetCurrentDirectory(), rel);
        }

        // ---- state ----
        internal static GameObject s_Constructing;
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<Component> s_Components = new List<Component>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, double>> s_Destroys = new List<KeyValuePair<Object, double>>();
        internal static readonly Dictionary<int, Action> s_Scenes = new Dictionary<int, Action>();
        static readonly List<PendingScene> s_PendingScenes = new List<PendingScene>();
        static readonly Dictionary<Type, LifeMethods> s_Life = new Dictionary<Type, LifeMethods>();
        static Dictionary<string, Type> s_TypesByName;
        static int s_AssemblyCount;
        internal static int s_ActiveScene = -1;
        static bool s_InFrame, s_InEndPhase;
        static double s_FixedAccum;

        sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string name;
            public double due;
            public bool cancelled;
        }

        sealed class PendingScene
        {
            public int index, frame;
            public AsyncOperation op;
        }

        static EngineHost()
        {
            Application.quitting += () => SendAll(l => l.Quit, null);
        }

        // ---- control surface ----
        /// <summary>Destroys every object, forgets scenes, loads, coroutines and caches; time back to 0.</summary>
        public static void Reset(string persistentDataPath = null)
        {
            if (s_InFrame) throw new InvalidOperationException("EngineHost.Reset inside a frame");
            foreach (GameObject go in s_Objects.ToArray())
                if (Object.Alive(go) && go.m_Transform.m_Parent == null) DestroyNow(go);
            s_Objects.Clear();
            s_Components.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Destroys.Clear();
            s_Scenes.Clear();
            s_PendingScenes.Clear();
            s_ActiveScene = -1;
            s_FixedAccum = 0;
            Resources.Clear();
            Time.Reset();
            FrameTime = 1f / 30f;
            PersistentDataPath = persistentDataPath;
            Resetting?.Invoke();
        }

        /// <summary>What SceneManager.LoadScene(index) builds.</summary>
        public static void RegisterScene(int index, Action build)
        {
            s_Scenes[index] = build;
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>Steps until done() is true (checked before each frame); false if maxFrames ran out.</summary>
        public static bool RunUntil(Func<bool> done, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (done()) return true;
                Step();
            }
            return done();
        }

        public static void Step()
        {
            if (s_InFrame) throw new InvalidOperationException("EngineHost.Step inside a frame");
            s_InFrame = true;
            try
            {
                // Each Step advances deltaTime, time and realtime by exactly FrameTime, whatever
                // the wall clock does. In Unity, deltaTime follows the real length of each frame
                // and realtimeSinceStartup reads the system clock.
                double dt = FrameTime;
                Time.s_Frame++;
                Time.s_Delta = dt;
                Time.s_Realtime += dt;
                Time.s_Time += Time.s_Delta;

                ProcessScenes();
                Component[] comps = s_Components.ToArray();
                foreach (Component c in comps)
                {
                    if (c.m_Started || !c.m_Awoken || !Runs(c, false)) continue;
                    c.m_Started = true;
                    Call(c, c.Life().Start, null);
                }

                double frameDelta = Time.s_Delta;
                s_FixedAccum += frameDelta;
                // Unity bounds the fixed-step catch-up in one frame through Time.maximumDeltaTime.
                // This loop has no such cap, so every whole fixed step held in the accumulator
                // runs in this Step.
                while (Time.s_Fixed > 0 && s_FixedAccum + 1e-9 >= Time.s_Fixed)
                {
                    s_FixedAccum -= Time.s_Fixed;
                    Time.s_Delta = Time.s_Fixed;
                    foreach (Component c in comps)
                        if (c.Life().FixedUpdate != null && Runs(c, true)) Call(c, c.Life().FixedUpdate, null);
                }
                Time.s_Delta = frameDelta;

                foreach (Component c in comps)
                    if (c.Life().Update != null && Runs(c, true)) Call(c, c.Life().Update, null);
                RunCoroutines(false);
                RunInvokes();
                Raise(FrameUpdate);
                foreach (Component c in comps)
                    if (c.Life().LateUpdate != null && Runs(c, true)) Call(c, c.Life().LateUpdate, null);
                RunCoroutines(true);
                ProcessDestroys();
                s_Objects.RemoveAll(o => o.m_Destroyed);
                s_Components.RemoveAll(c => c.m_Destroyed);
                Raise(FrameEnd);
            }
            finally
            {
                s_InFrame = false;
                s_InEndPhase = false;
            }
        }

        static void Raise(Action a)
        {
            try { a?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        static bool Runs(Component c, bool started)
        {
            if (c.m_Destroyed || (started && !c.m_Started)) return false;
            if (c is Behaviour b && !b.m_Enabled) return false;
            return !c.m_GameObject.m_Asset && c.m_GameObject.activeInHierarchy;
        }

        // ---- registry ----
        internal static void Register(GameObject go) => s_Objects.Add(go);
        internal static void Register(Component c) => s_Components.Add(c);

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (!go.m_Destroyed && !go.m_Asset) yield return go;
        }

        internal static IEnumerable<Object> FindLive(Type type)
        {
            if (type == typeof(GameObject))
            {
                foreach (GameObject go in LiveObjects())
                    if (go.activeInHierarchy) yield return go;
                yield break;
            }
            foreach (Component c in s_Components.ToArray())
                if (!c.m_Destroyed && !c.m_GameObject.m_Asset && type.IsInstanceOfType(c) && c.m_GameObject.activeInHierarchy)
                    yield return c;
        }

        internal static Component Create(Type type, GameObject go)
        {
            GameObject prev = s_Constructing;
            s_Constructing = go;
            try
            {
                Component c = (Component)Activator.CreateInstance(type, true);
                c.m_GameObject = go;
                return c;
            }
            catch (TargetInvocationException e) { throw e.InnerException ?? e; }
            finally { s_Constructing = prev; }
        }

        /// <summary>Replaces an object's Transform by a RectTransform with the same place in the tree.</summary>
        internal static RectTransform MakeRect(GameObject go)
        {
            Transform old = go.m_Transform;
            if (old is RectTransform r) return r;
            RectTransform rt = (RectTransform)Create(typeof(RectTransform), go);
            rt.CopyLayout(old);
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            foreach (Transform c in old.m_Children) { c.m_Parent = rt; rt.m_Children.Add(c); }
            old.m_Children.Clear();
            go.m_Components[go.m_Components.IndexOf(old)] = rt;
            go.m_Transform = rt;
            old.m_Destroyed = true;
            if (!go.m_Asset) Register(rt);
            return rt;
        }

        internal static Transform BlankChild(Transform parent, string name)
        {
            GameObject go = new GameObject(name, parent.m_GameObject.m_Asset, parent is RectTransform) { m_View = true };
            go.m_Transform.SetParent(parent, false);
            return go.m_Transform;
        }

        internal static bool IsStandIn(Type t) => t.Assembly == typeof(Object).Assembly;

        internal static bool CanGrow(Type t) => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && IsStandIn(t) &&
            !typeof(Transform).IsAssignableFrom(t) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour);

        /// <summary>A non-abstract component type of that name in any loaded assembly (the game's first).</summary>
        internal static Type FindComponentType(string name)
        {
            Assembly[] all = AppDomain.CurrentDomain.GetAssemblies();
            if (s_TypesByName == null || all.Length != s_AssemblyCount)
            {
                s_AssemblyCount = all.Length;
                s_TypesByName = new Dictionary<string, Type>();
                foreach (Assembly a in all)
                {
                    Type[] types;
                    try { types = a.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { types = e.Types; }
                    foreach (Type t in types)
                    {
                        if (t == null || t.IsAbstract || !typeof(Component).IsAssignableFrom(t)) continue;
                        foreach (string key in new[] { t.Name, t.FullName })
                            if (!s_TypesByName.TryGetValue(key, out Type had) || Rank(t) < Rank(had)) s_TypesByName[key] = t;
                    }
                }
            }
            return s_TypesByName.TryGetValue(name, out Type found) ? found : null;
        }

        static int Rank(Type t) => (IsStandIn(t) ? 2 : 0) + (string.IsNullOrEmpty(t.Namespace) ? 0 : 1);

        // ---- life ----
        internal static LifeMethods Life(this Component c)
        {
            Type type = c.GetType();
            if (s_Life.TryGetValue(type, out LifeMethods l)) return l;
            l = new LifeMethods
            {
                Awake = Method(type, "Awake"),
                OnEnable = Method(type, "OnEnable"),
                Start = Method(type, "Start"),
                Update = Method(type, "Update"),
                LateUpdate = Method(type, "LateUpdate"),
                FixedUpdate = Method(type, "FixedUpdate"),
                OnDisable = Method(type, "OnDisable"),
                OnDestroy = Method(type, "OnDestroy"),
                Quit = Method(type, "OnApplicationQuit"),
            };
            s_Life[type] = l;
            return l;
        }

        static MethodInfo Method(Type t, string name, params Type[] args)
        {
            for (; t != null && t != typeof(Component); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, Members, null, args, null);
                if (m != null) return m;
            }
            return null;
        }

        /// <summary>A method called by name (SendMessage, StartCoroutine, Invoke): no argument or one that fits value.</summary>
        internal static MethodInfo FindMethod(Type t, string name, object value)
        {
            MethodInfo none = null, one = null;
            for (; t != null && t != typeof(Component) && (none == null || one == null); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Members))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0) none ??= m;
                    else if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) one ??= m;
                }
            }
            return value != null ? one ?? none : none ?? one;
        }

        static object Call(Component c, MethodInfo m, object[] args)
        {
            if (m == null) return null;
            try
            {
                object r = m.Invoke(c, args);
                if (r is IEnumerator e && c is MonoBehaviour mb && m.Name == "Start") StartCoroutine(mb, e, null);
                return r;
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        static void SendAll(Func<LifeMethods, MethodInfo> pick, object[] args)
        {
            foreach (Component c in s_Components.ToArray())
                if (!c.m_Destroyed && !c.m_GameObject.m_Asset) Call(c, pick(c.Life()), args);
        }

        internal static bool Send(GameObject go, string methodName, object value)
        {
            if (go.m_Asset || !go.activeInHierarchy) return false;
            bool any = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed || c is Transform) continue;
                MethodInfo m = FindMethod(c.GetType(), methodName, value);
                if (m == null) continue;
                any = true;
                Call(c, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            return any;
        }

        /// <summary>Brings the components under go in line with whether each object is active.</summary>
        internal static void Refresh(GameObject go)
        {
            if (go.m_Asset || go.m_Destroyed) return;
            Walk(go, go.activeInHierarchy);
        }

        static void Walk(GameObject go, bool active)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (active) TurnOn(c);
                else TurnOff(c, true);
            }
            foreach (Transform t in go.m_Transform.m_Children.ToArray())
                if (t.m_GameObject.m_ActiveSelf) Walk(t.m_GameObject, active);
        }

        internal static void TurnOn(Component c)
        {
            GameObject go = c.m_GameObject;
            if (c.m_Destroyed || go.m_Asset || !go.activeInHierarchy) return;
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                Call(c, c.Life().Awake, null);
                if (c.m_Destroyed || !go.activeInHierarchy) return;
            }
            if (c.m_OnEnabled || (c is Behaviour b && !b.m_Enabled)) return;
            c.m_OnEnabled = true;
            Call(c, c.Life().OnEnable, null);
        }

        static void TurnOff(Component c, bool inactive)
        {
            if (c.m_OnEnabled)
            {
                c.m_OnEnabled = false;
                Call(c, c.Life().OnDisable, null);
            }
            if (inactive && c is MonoBehaviour mb) StopCoroutines(mb, co => true);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.m_Destroyed || b.m_GameObject == null || b.m_GameObject.m_Asset || !b.m_GameObject.activeInHierarchy) return;
            if (b.m_Enabled) TurnOn(b);
            else TurnOff(b, false);
        }

        // ---- destroying ----
        internal static void QueueDestroy(Object o, float delay) => s_Destroys.Add(new KeyValuePair<Object, double>(o, Time.s_Time + delay));

        static void ProcessDestroys()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                List<Object> due = new List<Object>();
                s_Destroys.RemoveAll(kv =>
                {
                    if (kv.Value > Time.s_Time + 1e-6) return false;
                    due.Add(kv.Key);
                    return true;
                });
                if (due.Count == 0) return;
                foreach (Object o in due) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (!Object.Alive(o)) return;
            switch (o)
            {
                case GameObject go:
                    DisableTree(go);
                    DestroyTree(go);
                    go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component c:
                    TurnOff(c, true);
                    if (c.m_Awoken) Call(c, c.Life().OnDestroy, null);
                    c.m_GameObject.m_Components.Remove(c);
                    c.m_Destroyed = true;
                    break;
                default:
                    o.m_Destroyed = true;
                    break;
            }
        }

        static void DisableTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray()) TurnOff(c, true);
            foreach (Transform t in go.m_Transform.m_Children.ToArray()) DisableTree(t.m_GameObject);
        }

        static void DestroyTree(GameObject go)
        {
            if (go.m_Destroyed) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed) continue;
                if (c.m_Awoken && !go.m_Asset) Call(c, c.Life().OnDestroy, null);
                c.m_Destroyed = true;
            }
            go.m_Destroyed = true;
            foreach (Transform t in go.m_Transform.m_Children.ToArray()) DestroyTree(t.m_GameObject);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string method)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!Object.Alive(mb) || mb.m_GameObject.m_Asset || !mb.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { m_Owner = mb, m_Method = method };
            co.m_Stack.Add(routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> which)
        {
            foreach (Coroutine co in s_Coroutines)
                if (co.m_Owner == (object)mb && !co.m_Done && which(co)) co.m_Done = true;
        }

        static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                if (co.m_Stack.Count == 0) { co.m_Done = true; return; }
                IEnumerator top = co.m_Stack[co.m_Stack.Count - 1];
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.m_Done = true;
                    return;
                }
                if (co.m_Done) return;
                if (!more)
                {
                    co.m_Stack.RemoveAt(co.m_Stack.Count - 1);
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.m_Stack.Add(nested);
                    continue;
                }
                co.m_Wait = y;
                co.m_WaitFrame = Time.s_Frame;
                co.m_WaitInEnd = s_InEndPhase;
                if (y is WaitForSeconds w) co.m_WaitUntil = Time.s_Time + w.m_Seconds;
                return;
            }
        }

        static bool Ready(Coroutine co, bool endPhase)
        {
            object w = co.m_Wait;
            if (w is WaitForEndOfFrame) return endPhase && !(co.m_WaitFrame == Time.s_Frame && co.m_WaitInEnd);
            if (endPhase || co.m_WaitFrame >= Time.s_Frame) return false;
            switch (w)
            {
                case WaitForSeconds _: return Time.s_Time + 1e-6 >= co.m_WaitUntil;
                case AsyncOperation op: return op.isDone;
                case Coroutine other: return other.m_Done;
                default: return true;
            }
        }

        static void RunCoroutines(bool endPhase)
        {
            s_InEndPhase = endPhase;
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (!Object.Alive(co.m_Owner) || !co.m_Owner.m_GameObject.activeInHierarchy) { co.m_Done = true; continue; }
                if (Ready(co, endPhase)) Advance(co);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
            s_InEndPhase = false;
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour mb, string name, float time)
        {
            s_Invokes.Add(new InvokeEntry { owner = mb, name = name, due = Time.s_Time + time });
        }

        internal static void CancelInvoke(MonoBehaviour mb)
        {
            foreach (InvokeEntry e in s_Invokes)
                if (e.owner == (object)mb) e.cancelled = true;
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (!e.cancelled && e.due <= Time.s_Time + 1e-6)
                {
                    e.cancelled = true;
                    if (!Object.Alive(e.owner)) continue;
                    MethodInfo m = FindMethod(e.owner.GetType(), e.name, null);
                    if (m == null) Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.name + " couldn't be called.");
                    else Call(e.owner, m, m.GetParameters().Length == 1 ? new object[] { null } : null);
                }
            }
            s_Invokes.RemoveAll(e => e.cancelled);
        }

        // ---- scenes ----
        internal static void QueueScene(int index, AsyncOperation op)
        {
            if (!s_Scenes.ContainsKey(index))
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been registered");
                return;
            }
            s_PendingScenes.Add(new PendingScene { index = index, op = op, frame = Time.s_Frame });
        }

        static void ProcessScenes()
        {
            if (s_PendingScenes.Count == 0) return;
            PendingScene p = s_PendingScenes[0];
            if (p.op != null)
            {
                if (p.frame >= Time.s_Frame) return;
                if (!p.op.allowSceneActivation) return;
            }
            s_PendingScenes.RemoveAt(0);
            foreach (GameObject go in LiveObjects())
                if (go.m_Transform.m_Parent == null && !go.m_DontDestroy) DestroyNow(go);
            s_ActiveScene = p.index;
            // A scene here is only the delegate passed to RegisterScene, whereas Unity loads a
            // scene asset listed in the build settings. Objects stay in one flat list with no
            // per-scene ownership; only the root objects not marked DontDestroy are removed above.
            try { s_Scenes[p.index]?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
            p.op?.Finish();
        }
    }
}
