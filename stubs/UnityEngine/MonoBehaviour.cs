// Stand-in for the Unity engine (UnityEngine): MonoBehaviour lifecycle, coroutines, Invoke
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken, m_started, m_onEnabled, m_startQueued;

        internal override void OnCloned() { m_awoken = m_started = m_onEnabled = m_startQueued = false; }

        internal sealed class Hooks
        {
            public MethodInfo Awake, Start, Update, FixedUpdate, LateUpdate, OnEnable, OnDisable, OnDestroy;
            public Hooks(Type t)
            {
                Awake = Hook(t, "Awake"); Start = Hook(t, "Start"); Update = Hook(t, "Update"); FixedUpdate = Hook(t, "FixedUpdate");
                LateUpdate = Hook(t, "LateUpdate"); OnEnable = Hook(t, "OnEnable"); OnDisable = Hook(t, "OnDisable"); OnDestroy = Hook(t, "OnDestroy");
            }
            static MethodInfo Hook(Type t, string name)
            {
                for (var b = t; b != null && b != typeof(MonoBehaviour); b = b.BaseType)
                {
                    var m = b.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    if (m != null) return m;
                }
                return null;
            }
        }
        static readonly Dictionary<Type, Hooks> s_hooks = new Dictionary<Type, Hooks>();
        internal Hooks hooks { get { var t = GetType(); if (!s_hooks.TryGetValue(t, out var h)) s_hooks[t] = h = new Hooks(t); return h; } }

        internal void Activate()
        {
            if (!m_awoken)
            {
                m_awoken = true;
                EngineState.behaviours.Add(this);
                EngineState.Call(hooks.Awake, this, null);
                if (m_destroyed || !m_go.activeInHierarchy) return;
            }
            if (m_enabled && !m_onEnabled) Enable();
        }
        void Enable()
        {
            m_onEnabled = true;
            if (!m_started && !m_startQueued) { m_startQueued = true; EngineState.pendingStart.Add(this); }
            EngineState.Call(hooks.OnEnable, this, null);
        }
        internal void Deactivate()
        {
            EngineState.StopCoroutines(this, null);
            if (!m_onEnabled) return;
            m_onEnabled = false;
            EngineState.Call(hooks.OnDisable, this, null);
        }
        internal override void EnabledChanged()
        {
            if (!m_awoken || !m_go.m_inScene || !m_go.activeInHierarchy) return;
            if (m_enabled && !m_onEnabled) Enable();
            else if (!m_enabled && m_onEnabled) { m_onEnabled = false; EngineState.Call(hooks.OnDisable, this, null); }
        }
        internal void Teardown()
        {
            if (m_destroyed) return;
            if (m_onEnabled) { m_onEnabled = false; EngineState.Call(hooks.OnDisable, this, null); }
            EngineState.StopCoroutines(this, null);
            EngineState.invokes.RemoveAll(i => ReferenceEquals(i.target, this));
            if (m_awoken) EngineState.Call(hooks.OnDestroy, this, null);
            m_destroyed = true;
            EngineState.behaviours.Remove(this);
        }
        internal void RunStart()
        {
            m_startQueued = false;
            if (m_started || m_destroyed || !m_onEnabled) return;
            m_started = true;
            if (EngineState.Call(hooks.Start, this, null) is IEnumerator e) StartCoroutine(e);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_destroyed || ReferenceEquals(m_go, null) || !m_go.activeInHierarchy || !m_go.m_inScene)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine, null);
            EngineState.coroutines.Add(c);
            c.Step();
            return c;
        }
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = GameObject.FindMethod(GetType(), methodName);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            var c = StartCoroutine(e);
            if (c != null) c.m_method = methodName;
            return c;
        }
        public void StopCoroutine(IEnumerator routine) => EngineState.StopCoroutines(this, c => c.m_root == routine);
        public void StopCoroutine(Coroutine routine) => EngineState.StopCoroutines(this, c => ReferenceEquals(c, routine));
        public void StopCoroutine(string methodName) => EngineState.StopCoroutines(this, c => c.m_method == methodName);
        public void StopAllCoroutines() => EngineState.StopCoroutines(this, null);

        public void Invoke(string methodName, float time) => EngineState.invokes.Add(new EngineState.Invocation { target = this, method = methodName, time = Time.time + time, repeat = -1 });
        public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineState.invokes.Add(new EngineState.Invocation { target = this, method = methodName, time = Time.time + time, repeat = repeatRate });
        public void CancelInvoke() => EngineState.invokes.RemoveAll(i => ReferenceEquals(i.target, this));
        public void CancelInvoke(string methodName) => EngineState.invokes.RemoveAll(i => ReferenceEquals(i.target, this) && i.method == methodName);
        public bool IsInvoking() => EngineState.invokes.Exists(i => ReferenceEquals(i.target, this));
        public bool IsInvoking(string methodName) => EngineState.invokes.Exists(i => ReferenceEquals(i.target, this) && i.method == methodName);

        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_root;
        internal string m_method;
        readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done;
        object m_wait;
        int m_waitFrame;
        float m_until;
        internal enum Phase { Update, Fixed, EndOfFrame }
        internal Phase m_phase;

        internal Coroutine(MonoBehaviour owner, IEnumerator root, string method) { m_owner = owner; m_root = root; m_method = method; m_stack.Push(root); }

        internal bool Ready(Phase phase)
        {
            if (m_done || phase != m_phase) return false;
            switch (m_wait)
            {
                case null: return Time.frameCount > m_waitFrame;
                case WaitForSeconds _: return Time.frameCount > m_waitFrame && Time.time >= m_until;
                case WaitForEndOfFrame _: return true;
                case WaitForFixedUpdate _: return Time.frameCount > m_waitFrame || phase == Phase.Fixed;
                case Coroutine c: return c.m_done;
                case AsyncOperation a: return a.isDone;
                case WWW w: return w.isDone;
                default: return Time.frameCount > m_waitFrame;
            }
        }

        internal void Step()
        {
            while (!m_done)
            {
                var top = m_stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); m_done = true; break; }
                if (!moved)
                {
                    m_stack.Pop();
                    if (m_stack.Count == 0) { m_done = true; break; }
                    continue;
                }
                var cur = top.Current;
                if (cur is IEnumerator ie) { m_stack.Push(ie); continue; }
                m_wait = cur; m_waitFrame = Time.frameCount; m_phase = Phase.Update;
                if (cur is WaitForSeconds ws) m_until = Time.time + ws.m_Seconds;
                else if (cur is WaitForEndOfFrame) m_phase = Phase.EndOfFrame;
                else if (cur is WaitForFixedUpdate) m_phase = Phase.Fixed;
                break;
            }
            if (m_done) EngineState.coroutines.Remove(this);
        }
    }
}
