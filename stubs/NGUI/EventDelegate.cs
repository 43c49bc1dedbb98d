// Stand-in for NGUI: EventDelegate (callback or target+method lists, Add/Set/Remove/Execute)
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [Serializable]
    public class Parameter
    {
        public UnityEngine.Object obj;
        public string field;
        object mValue;
        public Type expectedType = typeof(void);

        public Parameter() { }
        public Parameter(UnityEngine.Object obj, string field) { this.obj = obj; this.field = field; }
        public Parameter(object val) { mValue = val; }

        public object value
        {
            get
            {
                if (mValue != null) return mValue;
                if (obj == null || string.IsNullOrEmpty(this.field)) return obj;
                Type t = obj.GetType();
                FieldInfo fi = t.GetField(this.field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (fi != null) return fi.GetValue(obj);
                PropertyInfo pi = t.GetProperty(this.field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                return pi != null ? pi.GetValue(obj, null) : null;
            }
            set { mValue = value; }
        }
    }

    MonoBehaviour mTarget;
    string mMethodName;
    Parameter[] mParameters;
    Callback mCachedCallback;
    public bool oneShot = false;

    public EventDelegate() { }
    public EventDelegate(Callback call) { Set(call); }
    public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

    public MonoBehaviour target { get { return mTarget; } set { mTarget = value; mCachedCallback = null; mParameters = null; } }
    public string methodName { get { return mMethodName; } set { mMethodName = value; mCachedCallback = null; mParameters = null; } }

    public Parameter[] parameters
    {
        get
        {
            if (mParameters == null && mTarget != null && !string.IsNullOrEmpty(mMethodName))
            {
                MethodInfo mi = FindMethod();
                if (mi != null)
                {
                    ParameterInfo[] pis = mi.GetParameters();
                    mParameters = new Parameter[pis.Length];
                    for (int i = 0; i < pis.Length; ++i) mParameters[i] = new Parameter { expectedType = pis[i].ParameterType };
                }
            }
            return mParameters;
        }
    }

    public bool isValid { get { return mCachedCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); } }

    public bool isEnabled
    {
        get
        {
            if (mCachedCallback != null)
            {
                MonoBehaviour mb = mCachedCallback.Target as MonoBehaviour;
                return (object)mb == null || mb.enabled;
            }
            return mTarget != null && mTarget.enabled;
        }
    }

    MethodInfo FindMethod()
    {
        for (Type t = mTarget.GetType(); t != null; t = t.BaseType)
        {
            foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (mi.Name == mMethodName && mi.ReturnType == typeof(void)) return mi;
        }
        return null;
    }

    void Set(Callback call)
    {
        mCachedCallback = call;
        if (call != null) { mTarget = call.Target as MonoBehaviour; mMethodName = call.Method.Name; }
        else { mTarget = null; mMethodName = null; }
    }

    public void Set(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
        mCachedCallback = null;
        mParameters = null;
    }

    public bool Execute()
    {
        if (mCachedCallback != null) { mCachedCallback(); return true; }
        if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
        MethodInfo mi = FindMethod();
        if (mi == null) return false;
        Parameter[] ps = parameters;
        object[] args = new object[ps.Length];
        for (int i = 0; i < ps.Length; ++i) args[i] = ps[i].value;
        mi.Invoke(mi.IsStatic ? null : mTarget, args);
        return true;
    }

    public void Clear()
    {
        mTarget = null;
        mMethodName = null;
        mCachedCallback = null;
        mParameters = null;
    }

    public override bool Equals(object obj)
    {
        if (obj == null) return !isValid;
        if (obj is Callback)
        {
            Callback callback = (Callback)obj;
            if (callback.Equals(mCachedCallback)) return true;
            MonoBehaviour mb = callback.Target as MonoBehaviour;
            return mCachedCallback == null && mTarget == mb && mMethodName == callback.Method.Name;
        }
        EventDelegate del = obj as EventDelegate;
        if (del != null)
        {
            // Unlike NGUI, which matches two delegates by target and method name alone, a delegate
            // built from a callback here never equals one set by target and method name, so Add
            // can list both and Remove can miss the other.
            if (mCachedCallback != null || del.mCachedCallback != null) return Equals(mCachedCallback, del.mCachedCallback);
            return mTarget == del.mTarget && mMethodName == del.mMethodName;
        }
        return false;
    }

    public override int GetHashCode() { return 0; }

    public override string ToString()
    {
        if (mTarget != null) return mTarget.GetType().Name + "/" + mMethodName;
        return mMethodName;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count;)
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                // Unlike NGUI, which wraps each call in a try/catch and logs the exception, an
                // exception here leaves the loop, so the later delegates do not run and a oneShot
                // one stays in the list.
                del.Execute();
                if (i >= list.Count) break;
                if (list[i] != del) continue;
                if (del.oneShot) { list.RemoveAt(i); continue; }
            }
            ++i;
        }
    }

    public static bool IsValid(List<EventDelegate> list)
    {
        if (list == null) return false;
        foreach (EventDelegate del in list) if (del != null && del.isValid) return true;
        return false;
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        EventDelegate del = new EventDelegate(callback);
        list.Clear();
        list.Add(del);
        return del;
    }

    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        if (list == null) return;
        list.Clear();
        list.Add(del);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        // NGUI logs a warning when the list is null; this stub returns null without one.
        if (list == null) return null;
        foreach (EventDelegate d in list) if (d != null && d.Equals(callback)) return d;
        EventDelegate del = new EventDelegate(callback);
        del.oneShot = oneShot;
        list.Add(del);
        return del;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev) { Add(list, ev, ev.oneShot); }

    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
    {
        if (list == null) return;
        foreach (EventDelegate d in list) if (d != null && d.Equals(ev)) return;
        EventDelegate copy = new EventDelegate { mTarget = ev.mTarget, mMethodName = ev.mMethodName, mCachedCallback = ev.mCachedCallback, oneShot = oneShot };
        if (ev.mParameters != null && ev.mParameters.Length > 0)
        {
            copy.mParameters = new Parameter[ev.mParameters.Length];
            for (int i = 0; i < ev.mParameters.Length; ++i) copy.mParameters[i] = ev.mParameters[i];
        }
        list.Add(copy);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return false;
        for (int i = 0; i < list.Count; ++i)
        {
            EventDelegate del = list[i];
            if (del != null && del.Equals(callback)) { list.RemoveAt(i); return true; }
        }
        return false;
    }

    public static bool Remove(List<EventDelegate> list, EventDelegate ev)
    {
        if (list == null) return false;
        for (int i = 0; i < list.Count; ++i)
        {
            EventDelegate del = list[i];
            if (del != null && del.Equals(ev)) { list.RemoveAt(i); return true; }
        }
        return false;
    }
}
