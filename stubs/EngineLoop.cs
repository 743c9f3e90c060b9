// Stand-in for Unity's player loop: the scene's objects, the lifecycle messages sent by reflection
// (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), coroutines with their yield
// instructions, end-of-frame destruction and scene loading. The host calls RunFrame once per frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<(Object obj, float time)> timedDestroy = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        static readonly FrameSyncContext syncContext = new FrameSyncContext();
        static int nextOrder;
        internal static int sceneId;
        internal static string pendingScene;
        internal static AsyncOperation pendingOp;

        /// <summary>While true, new GameObjects are assets (prefabs): outside any scene, no lifecycle.</summary>
        public static bool creatingAssets;
        /// <summary>While true (a scene being built), lifecycle waits until EndSceneLoad.</summary>
        public static bool loadingScene;
        /// <summary>The host's scene builders, called by SceneManager.LoadScene with the scene's name.</summary>
        public static Action<string> sceneBuilder;
        public static string activeScene = "";

        public static IEnumerable<GameObject> Roots => roots.ToList();
        internal static IEnumerable<Component> SceneComponents() =>
            roots.ToList().SelectMany(r => r.transform.Self().Concat(r.transform.Descendants())).SelectMany(t => t.gameObject.components);

        internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }

        internal static void Register(MonoBehaviour mb)
        {
            mb.order = nextOrder++;
            behaviours.Add(mb);
            if (!loadingScene && mb.gameObject.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            if (mb.enabled && !mb.enabledSent && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.enabledSent = true;
                Send(mb, "OnEnable");
                QueueStart(mb);
            }
        }

        static IEnumerable<MonoBehaviour> Subtree(GameObject go) =>
            go.transform.Self().Concat(go.transform.Descendants()).SelectMany(t => t.gameObject.components.OfType<MonoBehaviour>()).ToList();

        internal static void Activate(GameObject go)
        {
            foreach (var mb in Subtree(go)) if (mb.gameObject.activeInHierarchy) Wake(mb);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var mb in Subtree(go))
            {
                StopCoroutines(mb);
                if (mb.enabledSent) { mb.enabledSent = false; Send(mb, "OnDisable"); }
            }
        }

        internal static void QueueStart(MonoBehaviour mb)
        {
            if (mb.started || mb.startQueued) return;
            mb.startQueued = true;
            startQueue.Add(mb);
        }

        /// <summary>Ends a scene build: Awake and OnEnable in creation order, Start before the first Update.</summary>
        public static void EndSceneLoad()
        {
            loadingScene = false;
            foreach (var mb in behaviours.ToList())
                if (!mb.destroyed && mb.gameObject.activeInHierarchy) Wake(mb);
        }

        static MethodInfo Find(Type t, string name, Type arg)
        {
            if (methodCache.TryGetValue((t, name + arg), out var m)) return m;
            for (var b = t; m == null && b != null && b != typeof(MonoBehaviour) && b != typeof(object); b = b.BaseType)
                m = b.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, arg == null ? Type.EmptyTypes : new[] { arg }, null);
            return methodCache[(t, name + arg)] = m;
        }

        /// <summary>Sends a message as Unity does; an exception is logged and the frame goes on.</summary>
        public static bool Send(Component target, string method, object arg = null, Type argType = null)
        {
            var m = Find(target.GetType(), method, arg == null ? argType : argType ?? arg.GetType());
            if (m == null) return false;
            try
            {
                var result = m.Invoke(target, arg == null && argType == null ? null : new[] { arg });
                if (result is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
            return true;
        }

        static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;

        static void RunStarts()
        {
            while (startQueue.Count > 0)
            {
                var mb = startQueue[0];
                startQueue.RemoveAt(0);
                mb.startQueued = false;
                if (mb.started || !Live(mb)) continue;
                mb.started = true;
                Send(mb, "Start");
            }
        }

        /// <summary>One frame of dt seconds (unscaled).</summary>
        public static void RunFrame(float dt)
        {
            SynchronizationContext.SetSynchronizationContext(syncContext);
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            syncContext.Pump();
            RunStarts();
            foreach (var mb in behaviours.ToList()) if (mb.started && Live(mb)) Send(mb, "Update");
            RunStarts();
            RunCoroutines();
            // Physics steps once per frame here, after Update and coroutines, with the frame's
            // time. Unity simulates physics in fixed-timestep steps before Update, zero or more
            // times per frame.
            Physics.Step();
            DG.Tweening.DOTween.Step(Time.deltaTime);
            foreach (var c in SceneComponents().ToList())
            {
                if (c is Animator a && a.isActiveAndEnabled) a.Tick(Time.deltaTime);
                if (c is AudioSource s && s.gameObject.activeInHierarchy) s.Tick(dt);
            }
            foreach (var mb in behaviours.ToList()) if (mb.started && Live(mb)) Send(mb, "LateUpdate");
            foreach (var td in timedDestroy.ToList())
                if (Time.time >= td.time) { timedDestroy.Remove(td); pendingDestroy.Add(td.obj); }
            while (pendingDestroy.Count > 0)
            {
                var o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(o);
            }
            if (pendingScene != null) LoadNow();
            Input.EndFrame();
        }

        internal static void DestroyLater(Object obj, float t) => timedDestroy.Add((obj, Time.time + t));

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    var mbs = Subtree(go);
                    foreach (var mb in mbs)
                    {
                        StopCoroutines(mb);
                        if (mb.enabledSent) { mb.enabledSent = false; Send(mb, "OnDisable"); }
                    }
                    foreach (var mb in mbs) if (mb.awoken) Send(mb, "OnDestroy");
                    if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                    roots.Remove(go);
                    foreach (var t in go.transform.Self().Concat(go.transform.Descendants()).ToList())
                    {
                        t.gameObject.destroyed = true;
                        foreach (var c in t.gameObject.components) c.destroyed = true;
                    }
                    behaviours.RemoveAll(b => b.destroyed);
                    break;
                case Component c:
                    if (c is MonoBehaviour m)
                    {
                        StopCoroutines(m);
                        if (m.enabledSent) Send(m, "OnDisable");
                        if (m.awoken) Send(m, "OnDestroy");
                        behaviours.Remove(m);
                    }
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        static void LoadNow()
        {
            var name = pendingScene;
            pendingScene = null;
            foreach (var r in roots.ToList()) DestroyNow(r);
            roots.Clear();
            behaviours.Clear();
            startQueue.Clear();
            coroutines.Clear();
            timedDestroy.Clear();
            // Every tween, including one with no target, is killed when a scene loads. DOTween
            // itself keeps tweens running across a scene load unless they are killed.
            DG.Tweening.DOTween.KillAll();
            Physics.Reset();
            sceneId++;
            activeScene = name;
            loadingScene = true;
            try { sceneBuilder?.Invoke(name); }
            finally { EndSceneLoad(); }
            if (pendingOp != null) { pendingOp.isDone = true; pendingOp.progress = 1; pendingOp = null; }
        }

        /// <summary>Loads a scene at once (the host's start and tests); the game itself goes through SceneManager.</summary>
        public static void LoadSceneNow(string name) { pendingScene = name; LoadNow(); }

        #region Coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines) if (c.owner == (object)owner) c.stopped = true;
        }

        static void Step(Coroutine c)
        {
            while (true)
            {
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); c.done = true; return; }
                if (c.stopped) { c.done = true; return; }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.wait = y;
                c.yieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) c.resumeTime = Time.time + w.seconds;
                return;
            }
        }

        static bool Ready(Coroutine c) => c.wait switch
        {
            WaitForSeconds _ => Time.time >= c.resumeTime - 1e-5f,
            Coroutine other => other.done || other.stopped,
            AsyncOperation op => op.isDone,
            _ => Time.frameCount > c.yieldFrame,
        };

        static void RunCoroutines()
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done || c.stopped || !c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                if (Ready(c)) Step(c);
            }
            coroutines.RemoveAll(c => c.done || c.stopped);
        }
        #endregion

        /// <summary>Runs async continuations (await) on the frame loop, as Unity's synchronization context does.</summary>
        class FrameSyncContext : SynchronizationContext
        {
            readonly Queue<(SendOrPostCallback, object)> queue = new Queue<(SendOrPostCallback, object)>();
            public override void Post(SendOrPostCallback d, object state) { lock (queue) queue.Enqueue((d, state)); }
            public void Pump()
            {
                while (true)
                {
                    (SendOrPostCallback d, object s) item;
                    lock (queue) { if (queue.Count == 0) return; item = queue.Dequeue(); }
                    try { item.d(item.s); } catch (Exception ex) { Debug.LogException(ex); }
                }
            }
        }
    }

    public class YieldInstruction { }
    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int yieldFrame;
        internal float resumeTime;
        internal bool stopped, done;
    }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = EngineLoop.activeScene };
        /// <summary>
        /// The scene is built in one go at the end of the current frame, and progress jumps from 0
        /// to 1 only then. Unity loads the scene in the background over several frames and raises
        /// progress step by step.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string name)
        {
            EngineLoop.pendingScene = name;
            return EngineLoop.pendingOp = new AsyncOperation();
        }
    }
}
