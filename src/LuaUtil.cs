/*
 * Static helpers between C# and Lua. The table-based methods look up a function field on a Lua
 * table and call it with the table prepended as self. The string-based overloads go through the
 * global LuaScriptMgr by function name. The class also sends Lua script commands to the server and
 * formats log messages; these members, unlike the rest, carry no NoToLua mark.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using Protocol;


public class LuaUtil
{ 
    [NoToLua]
    public static LuaFunction GetMethod( LuaTable kLuaClass, string functionName )
    {
        if ( kLuaClass == null )
        {
            return null;
        }
        // A field counts as a method only when its value is exactly a LuaFunction; a missing key
        // or any other value yields null.
        if (kLuaClass [functionName] != null && kLuaClass [functionName].GetType () == typeof (LuaFunction)) {
            return (LuaFunction)kLuaClass [functionName];
        };
        return null;
    }
    [NoToLua]
    public static bool HaveMethod( LuaTable kLuaClass, string functionName)
    {
        if ( kLuaClass == null )
        {
            return false;
        }
        return kLuaClass [functionName] != null && kLuaClass [functionName].GetType () == typeof (LuaFunction);
    }
    [NoToLua]
    public static object[] CallMethod( LuaTable kLuaClass, string functionName, params object[] pArgs)
    {
        LuaFunction kLuaFunction = GetMethod(kLuaClass, functionName);
        if (kLuaFunction == null)
        {
            return null;
        }
        // Arguments are shifted by one so the table becomes Lua's self: calling with (a, b) passes
        // (table, a, b).
        object[] kRealArgs = new object[pArgs.Length + 1];
        kRealArgs[0] = kLuaClass;
        pArgs.CopyTo(kRealArgs, 1);
        return kLuaFunction.Call(kRealArgs);
    }
    [NoToLua]
    public static LuaFunction GetMethod( string functionName )
    {
        // With no LuaScriptMgr created yet, the string overloads return null instead of failing.
        if ( LuaScriptMgr.Instance != null )
        {
            return LuaScriptMgr.Instance.GetLuaFunction( functionName);
        }
        return null;
    }
    [NoToLua]
    public static bool HaveMethod( string functionName )
    {
        return GetMethod(functionName) != null;
    }
    [NoToLua]
    public static object[] CallMethod( string functionName, params object[] pArgs )
    {
        if ( LuaScriptMgr.Instance != null )
        {
            return LuaScriptMgr.Instance.CallLuaFunction( functionName, pArgs );
        }
        return null;
    }
    
    
    [NoToLua]
    public static void TriggerLuaEvent( string kEventName, params object[] pArgs )
    {
        // pArgs travels as one value: TriggerLuaEvent("Hit", 1, 2) calls Event.Brocast with "Hit"
        // and the array {1, 2}, not with 1 and 2 spread out.
        CallMethod("Event.Brocast", kEventName, pArgs);
    }

    public static void CallSvrMethod(string acCmdFuction, string acParam)
    {
        global::Log.Debug("CallSvrMethod: [" + acCmdFuction + "][" + acParam + "]");
        SeCL_LuaScriptCmd kCmd = new SeCL_LuaScriptCmd();
        kCmd.acCmdFuction = acCmdFuction;
        kCmd.acParam = acParam;
        NetWork.Instance.SendProtocol(kCmd);
    }

    /// <summary>
    /// A null format string is ignored; otherwise args fill its placeholders, so Log("{0} hp", 5)
    /// writes "5 hp".
    /// </summary>
    public static void Log(string str, params object[] args)
    {
        if (str != null)
        {
            str = string.Format(str, args);
            global::Log.Debug(str);
        }
    }

    public static void LogWarning(string str, params object[] args)
    {
        if (str != null)
        {
            str = string.Format(str, args);
            global::Log.Warning(str);
        }
    }

    public static void LogError(string str, params object[] args)
    {
        if (str != null)
        {
            str = string.Format(str, args);
            global::Log.Error(str);
        }
    }
}
