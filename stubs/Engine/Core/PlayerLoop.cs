// Engine stand-in for Unity's player loop: message calls by name and the frame order
// (Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate, end of frame, destroys, scene loads).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<Behaviour> pendingStart = new List<Behaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<(float at, Object obj)> delayedDestroys = new List<(float, Object)>();
        internal static readonly List<Action> frameHooks = new List<Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public const float FrameTime = 0.02f;

        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }

        public static bool HasMethod(object target, string name) => Find(target.GetType(), name) != null;

        // Calls a message or handler by name, as Unity does; an exception is logged and the loop goes on.
        public static object Call(object target, string name, object[] args = null)
        {
            var m = Find(target.GetType(), name);
            if (m == null) return null;
            var ps = m.GetParameters();
            if (args == null || args.Length != ps.Length)
                args = ps.Select((p, i) => args != null && i < args.Length ? args[i] : p.HasDefaultValue ? p.DefaultValue : null).ToArray();
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException, target as Object); return null; }
        }

        static IEnumerable<T> Live<T>() where T : Behaviour => Object.AllLive(typeof(T), false).Cast<T>().Where(b => b.enabled);

        // One frame of the given length.
        public static void Frame(float dt = FrameTime)
        {
            Time.Advance(dt);
            foreach (var b in pendingStart.ToArray())
            {
                if (b.destroyed || !b.isActiveAndEnabled) continue;
                pendingStart.Remove(b);
                if (b.started) continue;
                b.started = true;
                Call(b, "Start");
            }
            pendingStart.RemoveAll(b => b.destroyed);
            // FixedUpdate runs exactly once per frame whatever the frame length, and
            // fixedDeltaTime goes unused; Unity runs it zero or more times a frame to match
            // fixedDeltaTime steps.
            foreach (var b in Live<MonoBehaviour>()) if (b.started) Call(b, "FixedUpdate");
            foreach (var b in Live<MonoBehaviour>()) if (b.started) Call(b, "Update");
            foreach (var b in AllMono()) b.RunDueInvokes();
            foreach (var b in AllMono()) b.StepCoroutines(false);
            foreach (var b in Live<MonoBehaviour>()) if (b.started) Call(b, "LateUpdate");
            foreach (var hook in frameHooks.ToArray()) hook();
            foreach (var b in AllMono()) b.StepCoroutines(true);
            foreach (var d in delayedDestroys.Where(d => d.at <= Time.time).ToList()) { delayedDestroys.Remove(d); destroyQueue.Add(d.obj); }
            while (destroyQueue.Count > 0)
            {
                var o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (o) o.DestroyNow();
            }
            SceneManagement.SceneManager.LoadPending();
        }

        static IEnumerable<MonoBehaviour> AllMono() => Object.AllLive(typeof(MonoBehaviour), true).Cast<MonoBehaviour>();

        // Runs frames until the clock has moved on by the given seconds.
        public static void Run(float seconds)
        {
            float end = Time.time + seconds - FrameTime / 2;
            do Frame(); while (Time.time < end);
        }

        // Ends the running app: every object goes, and the clock and engine state start anew.
        public static void Reset()
        {
            foreach (var g in GameObject.all.ToArray()) if (g.transform.parent == null) g.DestroyNow();
            GameObject.all.Clear();
            pendingStart.Clear(); destroyQueue.Clear(); delayedDestroys.Clear();
            Time.Reset();
            SceneManagement.SceneManager.Reset();
            foreach (var reset in resets) reset();
        }

        internal static readonly List<Action> resets = new List<Action>();
    }

    public static class Time
    {
        static double clock;
        public static float time => (float)clock;
        public static float deltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        internal static void Advance(float dt) { deltaTime = dt * timeScale; clock = Math.Round(clock + deltaTime, 6); frameCount++; }
        internal static void Reset() { clock = 0; deltaTime = 0; frameCount = 0; timeScale = 1; }
    }
}
