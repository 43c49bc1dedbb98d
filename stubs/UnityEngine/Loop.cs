// Stand-in for the Unity engine (UnityEngine): the frame loop (PlayerLoop), engine state, Time, Debug
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class EngineState
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static int buildingTemplates;

        internal sealed class Invocation { public MonoBehaviour target; public string method; public float time, repeat; }

        internal static object Call(MethodInfo m, object target, object[] args)
        {
            if (m == null) return null;
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return null;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (var c in coroutines.ToArray())
                if (ReferenceEquals(c.m_owner, owner) && (match == null || match(c))) { c.m_done = true; coroutines.Remove(c); }
        }

        internal static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                var l = pendingStart.ToArray(); pendingStart.Clear();
                foreach (var mb in l) mb.RunStart();
            }
        }

        internal static void RunHook(Func<MonoBehaviour.Hooks, MethodInfo> pick)
        {
            foreach (var mb in behaviours.ToArray())
            {
                if (!mb.m_onEnabled || !mb.m_started || mb.m_destroyed) continue;
                var m = pick(mb.hooks);
                if (m != null) Call(m, mb, null);
            }
        }

        internal static void RunCoroutines(Coroutine.Phase phase)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.m_done) continue;
                if (c.m_owner.m_destroyed) { c.m_done = true; coroutines.Remove(c); continue; }
                if (c.Ready(phase)) c.Step();
            }
        }

        internal static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (i.time > Time.time || !invokes.Contains(i)) continue;
                if (i.target.m_destroyed) { invokes.Remove(i); continue; }
                if (i.repeat > 0) i.time += i.repeat; else invokes.Remove(i);
                var m = GameObject.FindMethod(i.target.GetType(), i.method);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
                else Call(m, i.target, m.GetParameters().Length == 1 ? new object[] { null } : null);
            }
        }

        internal static void RunDestroys()
        {
            foreach (var kv in pendingDestroy.ToArray())
            {
                if (kv.Value > Time.time) continue;
                pendingDestroy.Remove(kv);
                Object.DestroyImmediate(kv.Key);
            }
        }
    }

    public static class PlayerLoop
    {
        public static float FrameSeconds = 1f / 30f;
        public static bool QuitRequested;

        public static void RunFrame()
        {
            Time.Advance(FrameSeconds);
            EngineState.RunStarts();
            // FixedUpdate and fixed-phase coroutines run exactly once per frame here, while Unity
            // runs them zero or more times per frame, stepping by fixedDeltaTime.
            EngineState.RunHook(h => h.FixedUpdate);
            EngineState.RunCoroutines(Coroutine.Phase.Fixed);
            EngineState.RunStarts();
            EngineState.RunHook(h => h.Update);
            EngineState.RunInvokes();
            EngineState.RunCoroutines(Coroutine.Phase.Update);
            EngineState.RunStarts();
            EngineState.RunHook(h => h.LateUpdate);
            EngineState.RunCoroutines(Coroutine.Phase.EndOfFrame);
            EngineState.RunDestroys();
        }

        public static void Reset()
        {
            foreach (var r in EngineState.roots.ToArray()) Object.DestroyImmediate(r);
            EngineState.roots.Clear(); EngineState.behaviours.Clear(); EngineState.pendingStart.Clear();
            EngineState.coroutines.Clear(); EngineState.pendingDestroy.Clear(); EngineState.invokes.Clear();
            EngineState.buildingTemplates = 0;
            FrameSeconds = 1f / 30f; QuitRequested = false;
            Time.ResetState();
            Random.Reset();
            Application.ResetState();
            Resources.ResetState();
            PlayerPrefs.ResetState();
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Advances by the simulated frame length rather than wall-clock time as in Unity, so it
        /// stays equal to unscaledTime.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float seconds)
        {
            frameCount++;
            unscaledDeltaTime = seconds; unscaledTime += seconds; realtimeSinceStartup += seconds;
            deltaTime = seconds * timeScale; time += deltaTime;
        }
        internal static void ResetState()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = 0;
            frameCount = 0; timeScale = 1; fixedDeltaTime = 0.02f;
        }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        /// <summary>
        /// Always true here, while Unity gives true only in the editor or in development builds.
        /// </summary>
        public static bool isDebugBuild => true;
        static void Write(LogType type, object message)
        {
            string s = message == null ? "Null" : message.ToString();
            string tag = type == LogType.Log ? "" : type == LogType.Warning ? "Warning: " : type == LogType.Exception ? "Exception: " : "Error: ";
            Console.Out.WriteLine(tag + s);
            Application.Report(s, message is Exception ex ? ex.StackTrace ?? "" : Environment.StackTrace, type);
        }
        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception);
    }
}
