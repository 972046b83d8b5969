// Stand-in for Unity's player loop, Time, coroutines and Invoke, written for this project. Plain stand-in, not
// Unity's code. Engine is the stand-in's own door for the host (not a Unity type): it builds registered scenes and
// steps the simulated frames of 1/60 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> allObjects = new List<GameObject>();
        internal static readonly List<Component> allComponents = new List<Component>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static bool deferring;            // inside a scene build: Awake/OnEnable wait for its end
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static int? pendingScene;
        internal static int activeScene = -1;

        public static int Frame { get; private set; }
        /// <summary>Raised every frame after Updates, Invokes and coroutines (DOTween ticks here).</summary>
        public static event Action LateFrame;
        /// <summary>Raised by Reset after everything is gone.</summary>
        public static event Action Resetting;

        /// <summary>Every live GameObject, active or not, in creation order.</summary>
        public static IEnumerable<GameObject> AllObjects => allObjects.Where(g => !g.destroyed).ToList();

        public static void RegisterScene(int index, Action build) => scenes[index] = build;
        internal static void RequestScene(int index)
        {
            if (!scenes.ContainsKey(index)) { Debug.LogError("Scene with build index " + index + " couldn't be loaded: not registered"); return; }
            pendingScene = index;
        }

        /// <summary>Destroys everything (DontDestroyOnLoad objects too) without OnDisable/OnDestroy and starts afresh.</summary>
        public static void Reset()
        {
            foreach (GameObject g in allObjects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
            allObjects.Clear();
            allComponents.Clear();
            destroyQueue.Clear();
            scenes.Clear();
            pendingScene = null;
            activeScene = -1;
            deferring = false;
            Frame = 0;
            Time.Reset();
            Input.Reset();
            Scheduler.Reset();
            Resetting?.Invoke();
        }

        /// <summary>Runs Step() until that much unscaled time has passed.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / (double)FrameTime - 1e-4);
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>One frame: time, input, physics, Awake/OnEnable catch-up, Start, Update, Invokes, coroutines,
        /// LateFrame, end-of-frame destruction, then a requested scene load.</summary>
        public static void Step()
        {
            Frame++;
            Time.Advance();
            Input.BeginFrame();
            // Physics moves forward once per frame by that frame's deltaTime, and no FixedUpdate
            // message is sent. Unity instead runs physics and FixedUpdate on a fixed timestep
            // (0.02 s by default), which can happen zero or more times in one frame.
            Physics2D.Simulate(Time.deltaTime);

            List<Behaviour> behaviours = LiveBehaviours();
            foreach (Behaviour b in behaviours)      // objects that became active while Awake was held back
                if (!b.awoken && b.go.activeInHierarchy) Lifecycle.Wake(b);
            foreach (Behaviour b in behaviours)
                if (!b.started && b.isActiveAndEnabled && b.awoken && !b.pendingDestroy)
                {
                    b.started = true;
                    Lifecycle.Send(b, "Start");
                }
            foreach (Behaviour b in behaviours)
                if (b.started && b.isActiveAndEnabled) Lifecycle.Send(b, "Update");

            Scheduler.RunInvokes();
            Scheduler.RunCoroutines();
            // Behaviours get no LateUpdate message here. Unity sends LateUpdate each frame after
            // Update and the coroutines.
            if (LateFrame != null)
                foreach (Action a in LateFrame.GetInvocationList())
                {
                    try { a(); }
                    catch (Exception e) { Lifecycle.Report(e); }
                }

            FlushDestroyed();
            if (pendingScene is int s) { pendingScene = null; LoadNow(s); }
            Input.EndFrame();
        }

        static List<Behaviour> LiveBehaviours()
        {
            allComponents.RemoveAll(c => c.destroyed);
            var list = new List<Behaviour>();
            foreach (Component c in allComponents) if (c is Behaviour b) list.Add(b);
            return list;
        }

        internal static void FlushDestroyed()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch) Lifecycle.DestroyNow(o);
            }
            allObjects.RemoveAll(g => g.destroyed);
        }

        /// <summary>Destroys the scene's objects (not those kept by DontDestroyOnLoad) and builds the scene.</summary>
        static void LoadNow(int index)
        {
            foreach (GameObject g in allObjects.ToList())
                if (!g.destroyed && g.transform.parentT == null && !g.keepOnLoad) Lifecycle.DestroyNow(g);
            FlushDestroyed();
            activeScene = index;
            Build(scenes[index]);
        }

        /// <summary>Runs build as a scene build: Awake/OnEnable wait until it returns, then run for every
        /// active-in-hierarchy behaviour in creation order (Awake then OnEnable per component), as Unity does
        /// for a deserialized scene. LoadScene uses it; the host may too.</summary>
        public static void Build(Action build)
        {
            bool outer = deferring;
            deferring = true;
            try { build(); }
            finally { deferring = outer; }
            if (outer) return;
            foreach (Behaviour b in LiveBehaviours())
                if (!b.destroyed && b.go.activeInHierarchy) Lifecycle.Wake(b);
        }
    }

    /// <summary>Calls the lifecycle messages and keeps the awoken/enabled bookkeeping.</summary>
    internal static class Lifecycle
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
            {
                found = t.GetMethods(flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == 0);
                if (found != null) break;
            }
            return methods[(type, name)] = found;
        }

        /// <summary>Calls the message if the type has it; exceptions are logged.</summary>
        internal static void Send(Behaviour b, string message)
        {
            MethodInfo m = Find(b.GetType(), message);
            if (m == null) return;
            object result = Call(b, m);
            if (message == "Start" && result is IEnumerator e && b is MonoBehaviour mb && b.go.activeInHierarchy)
                Scheduler.Start(mb, e);
        }

        internal static object Call(object target, MethodInfo m)
        {
            try { return m.Invoke(target, null); }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
            return null;
        }

        internal static void Report(Exception e)
        {
            Debug.LogException(e);
        }

        /// <summary>Awake (once) and OnEnable for a behaviour on an active object.</summary>
        internal static void Wake(Behaviour b)
        {
            if (Engine.deferring || b.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.isOn && !b.destroyed && b.go.activeInHierarchy)
            {
                b.isOn = true;
                Send(b, "OnEnable");
            }
        }

        /// <summary>The object became active in the hierarchy: wake what is now active, parents first.</summary>
        internal static void Activate(GameObject root)
        {
            if (Engine.deferring) return;
            foreach (Transform t in root.transform.Subtree())
                foreach (Component c in t.gameObject.components.ToArray())
                    if (c is Behaviour b && t.gameObject.activeInHierarchy) Wake(b);
        }

        /// <summary>The object became inactive: OnDisable where OnEnable ran, and its coroutines stop.</summary>
        internal static void Deactivate(GameObject root)
        {
            List<Transform> subtree = root.transform.Subtree();
            foreach (Transform t in subtree)
                foreach (Component c in t.gameObject.components.ToArray())
                    if (c is Behaviour b && b.isOn && !t.gameObject.activeInHierarchy)
                    {
                        b.isOn = false;
                        Send(b, "OnDisable");
                    }
            foreach (Transform t in subtree)
                if (!t.gameObject.activeInHierarchy)
                    foreach (Component c in t.gameObject.components)
                        if (c is MonoBehaviour mb) Scheduler.StopAll(mb);
        }

        internal static void DestroyNow(Object o)
        {
            if (ReferenceEquals(o, null) || o.destroyed) return;
            if (o is GameObject g) DestroyObject(g);
            else if (o is Component c) DestroyComponent(c);
            else o.destroyed = true;
        }

        static void DestroyObject(GameObject g)
        {
            List<Transform> subtree = g.transform.Subtree();
            var all = subtree.SelectMany(t => t.gameObject.components.ToArray()).ToList();
            foreach (Component c in all)
                if (c is Behaviour b && b.isOn) { b.isOn = false; Send(b, "OnDisable"); }
            foreach (Component c in all)
                if (c is Behaviour b && b.awoken && !b.destroyed) Send(b, "OnDestroy");
            g.transform.parentT?.children.Remove(g.transform);
            g.transform.parentT = null;
            foreach (Transform t in subtree)
            {
                foreach (Component c in t.gameObject.components) Forget(c);
                t.gameObject.destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is Transform) { Debug.LogError("Can't destroy Transform component; destroy the GameObject instead."); c.pendingDestroy = false; return; }
            if (c is Behaviour b)
            {
                if (b.isOn) { b.isOn = false; Send(b, "OnDisable"); }
                if (b.awoken) Send(b, "OnDestroy");
            }
            c.go.components.RemoveAll(x => ReferenceEquals(x, c));
            Forget(c);
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb) { Scheduler.StopAll(mb); Scheduler.CancelInvoke(mb, null); }
        }
    }

    public static class Time
    {
        static double scaled, unscaled;
        static float scale = 1f;

        public static float time => (float)scaled;
        public static float deltaTime { get; private set; }
        public static float unscaledTime => (float)unscaled;
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale
        {
            get => scale;
            set { if (value < 0) throw new ArgumentException("Time.timeScale can't be negative"); scale = value; }
        }

        internal static double Scaled => scaled;
        internal static double Unscaled => unscaled;

        internal static void Advance()
        {
            // deltaTime is always 1/60 s times timeScale, and unscaledTime counts frames at 60 per
            // second. In Unity, both come from the measured length of real frames.
            deltaTime = Engine.FrameTime * scale;
            unscaledDeltaTime = Engine.FrameTime;
            scaled += (double)Engine.FrameTime * scale;
            unscaled = Engine.Frame / 60.0;
        }

        internal static void Reset()
        {
            scaled = unscaled = 0;
            scale = 1f;
            deltaTime = unscaledDeltaTime = 0;
        }
    }

    // ---- yield instructions ----
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Like Unity's: an IEnumerator that keeps the coroutine waiting while keepWaiting is true.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime;
        double until = -1;
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Time.Unscaled + waitTime;
                bool wait = Time.Unscaled < until - 1e-6;
                if (!wait) until = -1;      // ready to be yielded again
                return wait;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly IEnumerator root;
        internal bool done;
        internal int yieldFrame;
        internal object wait;            // what the top enumerator last yielded
        internal double waitUntil;       // for WaitForSeconds, on scaled time
        internal Coroutine(MonoBehaviour owner, IEnumerator root) { this.owner = owner; this.root = root; stack.Push(root); }
    }

    /// <summary>Coroutines and Invokes of every MonoBehaviour.</summary>
    internal static class Scheduler
    {
        static readonly List<Coroutine> coroutines = new List<Coroutine>();

        sealed class Invocation
        {
            public MonoBehaviour owner; public string method; public double due; public float rate; public bool cancelled;
        }
        static readonly List<Invocation> invokes = new List<Invocation>();

        internal static void Reset()
        {
            foreach (Coroutine c in coroutines) c.done = true;
            coroutines.Clear();
            invokes.Clear();
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        /// <summary>Runs the coroutine until it yields something to wait for, or ends.</summary>
        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Lifecycle.Report(e); Finish(co); return; }
                if (co.done) return;                 // stopped from inside
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;                        // the enclosing routine goes on at once
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { co.stack.Push(nested); continue; }
                co.wait = y;
                co.yieldFrame = Engine.Frame;
                if (y is WaitForSeconds w) co.waitUntil = Time.Scaled + w.seconds;
                else if (y is CustomYieldInstruction c)
                {
                    try { _ = c.keepWaiting; }       // starts a realtime wait now, as Unity does
                    catch (Exception e) { Lifecycle.Report(e); Finish(co); }
                }
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            if (co.yieldFrame >= Engine.Frame) return false;
            switch (co.wait)
            {
                case WaitForSeconds _: return Time.Scaled >= co.waitUntil - 1e-6;
                case CustomYieldInstruction c: return !c.keepWaiting;
                case Coroutine other: return other.done;
                default: return true;
            }
        }

        internal static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                bool ready;
                try { ready = Ready(co); }
                catch (Exception e) { Lifecycle.Report(e); Finish(co); continue; }
                if (ready) Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void Finish(Coroutine co) { co.done = true; }

        internal static void Stop(MonoBehaviour owner, Coroutine co)
        {
            if (co != null && ReferenceEquals(co.owner, owner)) co.done = true;
        }
        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in coroutines)
                if (ReferenceEquals(co.owner, owner) && ReferenceEquals(co.root, routine)) co.done = true;
        }
        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines) if (ReferenceEquals(co.owner, owner)) co.done = true;
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            if (owner.destroyed) return;
            if (rate == 0 || rate < 0 && rate != -1f) { Debug.LogError("Invoke repeat rate has to be larger than 0"); return; }
            invokes.Add(new Invocation { owner = owner, method = method, due = Time.Scaled + Math.Max(0, time), rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            foreach (Invocation i in invokes)
                if (ReferenceEquals(i.owner, owner) && (method == null || i.method == method)) i.cancelled = true;
            invokes.RemoveAll(i => i.cancelled);
        }

        internal static void RunInvokes()
        {
            foreach (Invocation inv in invokes.OrderBy(i => i.due).ToArray())
            {
                int guard = 0;
                while (!inv.cancelled && Time.Scaled >= inv.due - 1e-6 && guard++ < 1000)
                {
                    if (inv.owner.destroyed) { inv.cancelled = true; break; }
                    if (inv.rate > 0) inv.due += inv.rate; else inv.cancelled = true;
                    MethodInfo m = Lifecycle.Find(inv.owner.GetType(), inv.method);
                    if (m == null) { Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called."); inv.cancelled = true; break; }
                    Lifecycle.Call(inv.owner, m);
                }
            }
            invokes.RemoveAll(i => i.cancelled);
        }
    }
}
