// Stand-in for ToLua/uLua's LuaScriptMgr: runs scripts on NLua (Lua 5.4); the stack helpers the *Wrap.cs binders use are plain stand-ins.
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

// uLua declares LuaScriptMgr in the global namespace.
public class LuaScriptMgr
{
    public static LuaScriptMgr Instance { get; private set; }
    public LuaState lua;
    public HashSet<string> fileList = new HashSet<string>();
    LuaFunction updateFunc, lateUpdateFunc, fixedUpdateFunc;
    static readonly List<List<object>> pendingCalls = new List<List<object>>();

    public LuaScriptMgr()
    {
        Instance = this;
        lua = new LuaState();
    }

    public void Start()
    {
        updateFunc = GetLuaFunction("Update");
        lateUpdateFunc = GetLuaFunction("LateUpdate");
        fixedUpdateFunc = GetLuaFunction("FixedUpdate");
        LuaFunction main = GetLuaFunction("Main");
        if (main != null) main.Call();
    }

    public void Update() { if (updateFunc != null) updateFunc.Call(Time.deltaTime, Time.unscaledDeltaTime); }
    public void LateUpate() { if (lateUpdateFunc != null) lateUpdateFunc.Call(); }
    public void FixedUpdate() { if (fixedUpdateFunc != null) fixedUpdateFunc.Call(Time.fixedDeltaTime); }

    public object[] DoFile(string fileName) { return lua.DoFile(fileName); }
    public object[] DoString(string str) { return lua.DoString(str); }
    public LuaFunction GetLuaFunction(string name) { return lua[name] as LuaFunction; }

    public object[] CallLuaFunction(string name, params object[] args)
    {
        LuaFunction func = GetLuaFunction(name);
        return func == null ? null : func.Call(args);
    }

    public void LuaGC() { lua.DoString("collectgarbage('collect')"); }

    // Argument frames of BeginPCall/Push/PCall/EndPCall: Push adds to the innermost open call.
    internal static int BeginCall() { pendingCalls.Add(new List<object>()); return pendingCalls.Count - 1; }
    internal static object[] CallArgs(int top) { return top < pendingCalls.Count ? pendingCalls[top].ToArray() : new object[0]; }
    internal static void EndCall(int top) { if (top < pendingCalls.Count) pendingCalls.RemoveRange(top, pendingCalls.Count - top); }

    /// <summary>
    /// L is ignored: where uLua pushes onto the Lua stack, this appends to the newest frame
    /// BeginCall opened, and with no frame open the value is dropped.
    /// </summary>
    public static void Push(IntPtr L, object o) { if (pendingCalls.Count > 0) pendingCalls[pendingCalls.Count - 1].Add(o); }
    public static void PushObject(IntPtr L, object o) { Push(L, o); }
    public static void PushValue(IntPtr L, object o) { Push(L, o); }
    public static void PushArray(IntPtr L, Array a) { Push(L, a); }

    /// <summary>
    /// Registers nothing, where uLua builds the library's Lua table from regs and fields.
    /// </summary>
    public static void RegisterLib(IntPtr L, string libName, Type t, LuaMethod[] regs) { }
    public static void RegisterLib(IntPtr L, string libName, Type t, LuaMethod[] regs, LuaField[] fields, Type baseType) { }
    public static void CheckArgsCount(IntPtr L, int count) { }
    /// <summary>
    /// Always false, where uLua checks the Lua values from begin against types.
    /// </summary>
    public static bool CheckTypes(IntPtr L, int begin, params Type[] types) { return false; }
    public static bool CheckParamsType(IntPtr L, Type t, int begin, int count) { return false; }
    public static object GetNetObjectSelf(IntPtr L, int stackPos, string type) { return null; }
    public static object GetUnityObjectSelf(IntPtr L, int stackPos, string type) { return null; }
    public static object GetNetObject(IntPtr L, int stackPos, Type t) { return null; }
    public static object GetUnityObject(IntPtr L, int stackPos, Type t) { return null; }
    public static object GetLuaObject(IntPtr L, int stackPos) { return null; }
    public static object GetVarObject(IntPtr L, int stackPos) { return null; }
    public static object[] GetParamsObject(IntPtr L, int stackPos, int count) { return new object[0]; }
    /// <summary>
    /// The stack readers here read nothing from L and return fixed values, where uLua converts the
    /// value at stackPos.
    /// </summary>
    public static double GetNumber(IntPtr L, int stackPos) { return 0; }
    public static bool GetBoolean(IntPtr L, int stackPos) { return false; }
    public static string GetString(IntPtr L, int stackPos) { return null; }
    public static string GetLuaString(IntPtr L, int stackPos) { return null; }
    public static LuaTable GetLuaTable(IntPtr L, int stackPos) { return null; }
    public static LuaFunction GetLuaFunction(IntPtr L, int stackPos) { return null; }
    public static LuaFunction ToLuaFunction(IntPtr L, int stackPos) { return null; }
    public static T[] GetArrayNumber<T>(IntPtr L, int stackPos) { return new T[0]; }
}
