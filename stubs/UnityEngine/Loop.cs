// Stand-in for the Unity engine (UnityEngine core module): the host loop, Time and AsyncOperation.
//
// PlayerLoop is the stand-in's host loop, the part of Unity that drives the scripts. A console program or a test
// calls PlayerLoop.RunFrame() (one frame of FrameDuration unscaled seconds, 1/60 by default), RunFrame(seconds)
// or RunFrames(n). Each frame: Time advances and Input takes what its driver did; Start for behaviours not
// started yet; FixedUpdate steps; Update; LateUpdate; then the objects given to Destroy are destroyed.
// Awake/OnEnable are sent when a component is added to an active object or its object becomes active;
// OnDisable/OnDestroy likewise.
// Messages are found by reflection at any access level, as Unity does. Application.Quit sets QuitRequested
// (and sends OnApplicationQuit once); Reset() destroys every object and restarts the clocks.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        /// <summary>Unscaled seconds that RunFrame() advances the clocks by.</summary>
        public static float FrameDuration = 1f / 60f;
        /// <summary>True while a frame runs (Destroy then waits for the end of the frame).</summary>
        public static bool InFrame { get; private set; }
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        public static void RunFrames(int count) { for (int i = 0; i < count; i++) RunFrame(); }
        public static void RunFrame() => RunFrame(FrameDuration);
        public static void RunFrame(float unscaledDeltaTime)
        {
            if (InFrame) throw new InvalidOperationException("RunFrame called from inside a frame.");
            InFrame = true;
            loopThread = Environment.CurrentManagedThreadId;
            try
            {
                Time.BeginFrame(unscaledDeltaTime);
                Input.BeginFrame();
                SceneManagement.SceneManager.StepOperations();
                while (posted.TryDequeue(out var a))
                {
                    try { a(); } catch (Exception e) { Console.Error.WriteLine(e); }
                }
                StartPending();
                while (Time.fixedDeltaTime > 0f && Time.fixedTime + Time.fixedDeltaTime <= Time.time)
                {
                    Time.BeginFixedStep();
                    Each(m => m.fixedUpdate, needStarted: true);
                    Time.inFixedTimeStep = false;
                }
                StartPending();
                Each(m => m.update, needStarted: true);
                Each(m => m.lateUpdate, needStarted: true);
                EndOfFrame();
            }
            finally { InFrame = false; }
            if (QuitRequested && !quitSent)
            {
                quitSent = true;
                foreach (var mb in SceneRegistry.behaviours.ToArray()) if (Object.Alive(mb)) Call(mb, Get(mb).onApplicationQuit);
            }
        }
        static bool quitSent;

        /// <summary>The thread that runs the frames (until the first frame: any thread).</summary>
        static int loopThread = -1;
        internal static bool OnLoopThread => loopThread < 0 || loopThread == Environment.CurrentManagedThreadId;
        /// <summary>Work from other threads, run on the loop's thread at the start of the next frame.</summary>
        internal static void Post(Action a) => posted.Enqueue(a);
        static readonly System.Collections.Concurrent.ConcurrentQueue<Action> posted = new System.Collections.Concurrent.ConcurrentQueue<Action>();

        /// <summary>Destroys every object and restarts the clocks, the input and the quit flag (for tests that need a clean scene).</summary>
        public static void Reset()
        {
            foreach (var go in SceneRegistry.Objects()) if (go.transform.parentInternal == null) Object.DestroyImmediate(go);
            SceneRegistry.Compact();
            Transform.roots.Clear();
            endOfFrame.Clear(); delayed.Clear();
            Time.Reset();
            QuitRequested = false; quitSent = false;
            Input.Reset();
        }

        // ---- messages
        internal sealed class Messages
        {
            public Action<MonoBehaviour> awake, onEnable, onDisable, update, fixedUpdate, lateUpdate, onDestroy, onApplicationQuit;
            public Action<MonoBehaviour> start;
        }
        static readonly Dictionary<Type, Messages> messageCache = new Dictionary<Type, Messages>();
        internal static Messages Get(MonoBehaviour mb)
        {
            if (mb.messages != null) return mb.messages;
            Type t = mb.GetType();
            if (!messageCache.TryGetValue(t, out var m))
            {
                m = new Messages
                {
                    awake = Action(t, "Awake"), onEnable = Action(t, "OnEnable"), onDisable = Action(t, "OnDisable"),
                    update = Action(t, "Update"), fixedUpdate = Action(t, "FixedUpdate"), lateUpdate = Action(t, "LateUpdate"),
                    onDestroy = Action(t, "OnDestroy"), onApplicationQuit = Action(t, "OnApplicationQuit"),
                    start = Action(t, "Start"),
                };
                messageCache[t] = m;
            }
            return mb.messages = m;
        }
        static Action<MonoBehaviour> Action(Type t, string name)
        {
            var mi = FindMethod(t, name);
            if (mi == null) return null;
            var p = Expression.Parameter(typeof(MonoBehaviour));
            return Expression.Lambda<Action<MonoBehaviour>>(Expression.Call(Expression.Convert(p, mi.DeclaringType), mi), p).Compile();
        }
        /// <summary>The most derived parameterless instance method of that name (any access level), below the engine's own classes.</summary>
        static MethodInfo FindMethod(Type t, string name)
        {
            for (; t != null && t.Assembly != typeof(PlayerLoop).Assembly; t = t.BaseType)
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length == 0)
                        return mi;
            return null;
        }
        static void Call(MonoBehaviour mb, Action<MonoBehaviour> a)
        {
            if (a == null) return;
            try { a(mb); } catch (Exception e) { Debug.LogException(e, mb); }
        }

        // ---- lifecycle
        /// <summary>Brings the behaviours of go and its children in line with their active/enabled state: Awake, OnEnable, OnDisable.</summary>
        internal static void RefreshState(GameObject go)
        {
            if (go == null || go.destroyed) return;
            bool active = go.activeInHierarchy;
            foreach (var c in go.components.ToArray())
            {
                if (c.destroyed) continue;
                if (c is MonoBehaviour mb) RefreshBehaviour(mb, active);
                else if (c.activeSeen != active) { c.activeSeen = active; c.ActiveChanged(active); }
            }
            foreach (var child in go.transform.children.ToArray()) RefreshState(child.gameObject);
        }
        internal static void RefreshBehaviour(MonoBehaviour mb) => RefreshBehaviour(mb, mb.gameObject.activeInHierarchy);
        static void RefreshBehaviour(MonoBehaviour mb, bool active)
        {
            if (active)
            {
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    Call(mb, Get(mb).awake);
                    if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
                }
                if (mb.enabled && !mb.enabledSent) { mb.enabledSent = true; Call(mb, Get(mb).onEnable); }
                else if (!mb.enabled) Disable(mb);
            }
            else
            {
                if (mb.enabledSent) Disable(mb);
            }
        }
        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.enabledSent) return;
            mb.enabledSent = false;
            Call(mb, Get(mb).onDisable);
        }
        internal static void SendDestroy(MonoBehaviour mb)
        {
            if (!mb.awoken || mb.destroySent) return;
            mb.destroySent = true;
            Call(mb, Get(mb).onDestroy);
        }
        static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.enabledSent && mb.enabled && mb.gameObject.activeInHierarchy;
        static void StartPending()
        {
            foreach (var mb in SceneRegistry.behaviours.ToArray())
            {
                if (mb.started || !Runs(mb)) continue;
                mb.started = true;
                Call(mb, Get(mb).start);
            }
        }
        static void Each(Func<Messages, Action<MonoBehaviour>> pick, bool needStarted)
        {
            SceneRegistry.Compact();
            foreach (var mb in SceneRegistry.behaviours.ToArray())
            {
                if (!Runs(mb) || (needStarted && !mb.started)) continue;
                var a = pick(Get(mb));
                if (a != null) Call(mb, a);
            }
        }

        // ---- destroy
        static readonly List<Object> endOfFrame = new List<Object>();
        static readonly List<(Object obj, float at)> delayed = new List<(Object, float)>();
        internal static void DestroyAtEndOfFrame(Object o) => endOfFrame.Add(o);
        internal static void DestroyLater(Object o, float t) => delayed.Add((o, Time.time + t));
        static void EndOfFrame()
        {
            for (int i = 0; i < delayed.Count; i++)
                if (delayed[i].at <= Time.time) { endOfFrame.Add(delayed[i].obj); delayed.RemoveAt(i--); }
            while (endOfFrame.Count > 0)
            {
                var list = endOfFrame.ToArray(); endOfFrame.Clear();
                foreach (var o in list) Object.DestroyImmediate(o);
            }
            SceneRegistry.Compact();
        }
    }

    public class AsyncOperation
    {
        internal volatile bool done;
        internal float m_Progress;
        public bool isDone => done;
        public float progress => done ? 1f : m_Progress;
        public bool allowSceneActivation { get; set; } = true;
        internal void Complete() { m_Progress = 1f; done = true; }
    }

    /// <summary>The clocks, advanced by PlayerLoop. A frame's deltaTime is at most a third of a second, as in Unity.</summary>
    public static class Time
    {
        const float MaximumDeltaTime = 1f / 3f;
        static readonly Stopwatch real = Stopwatch.StartNew();
        static float m_TimeScale = 1f;
        static float m_Time, m_DeltaTime, levelLoadTime;
        internal static float fixedTime;
        /// <summary>Inside FixedUpdate, time and deltaTime are the fixed-step values, as in Unity.</summary>
        public static float time => inFixedTimeStep ? fixedTime : m_Time;
        public static float deltaTime => inFixedTimeStep ? fixedDeltaTime : m_DeltaTime;
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get => m_TimeScale; set { if (value < 0f) Debug.LogError("Time.timeScale is out of range. Needs to be between 0 and 100."); else m_TimeScale = value; } }
        public static int frameCount { get; private set; }
        public static bool inFixedTimeStep { get; internal set; }
        public static float timeSinceLevelLoad => time - levelLoadTime;
        /// <summary>Real time since the program started.</summary>
        public static float realtimeSinceStartup => (float)real.Elapsed.TotalSeconds;

        internal static void BeginFrame(float unscaledDelta)
        {
            frameCount++;
            unscaledDeltaTime = unscaledDelta;
            unscaledTime += unscaledDelta;
            m_DeltaTime = MathF.Min(unscaledDelta, MaximumDeltaTime) * m_TimeScale;
            m_Time += m_DeltaTime;
        }
        internal static void BeginFixedStep()
        {
            inFixedTimeStep = true;
            fixedTime += fixedDeltaTime;
        }
        internal static void LevelLoaded() => levelLoadTime = time;
        internal static void Reset()
        {
            m_Time = m_DeltaTime = unscaledTime = unscaledDeltaTime = fixedTime = levelLoadTime = 0f;
            frameCount = 0; m_TimeScale = 1f; inFixedTimeStep = false;
        }
    }
}
