/*
 * Exposes ActivityDataMgr to Lua scripts. Register builds tables of named callbacks and field
 * accessors and hands them to LuaScriptMgr.RegisterLib under the global name "ActivityDataMgr", so
 * it must run before Lua code can use that name. Each callback reads its arguments from the stack
 * of Lua state L, calls the matching ActivityDataMgr member, pushes any result, and returns how
 * many values it pushed. Instance methods expect the target object at stack index 1, followed by
 * their own arguments in order. The wrapper keeps no state besides the cached type.
 */
using System;
using LuaInterface;

public class ActivityDataMgrWrap
{
    /// <summary>
    /// Cached once so that GetClassType pushes this same Type object on every call.
    /// </summary>
    private static Type classType = typeof(ActivityDataMgr);

    public static void Register(IntPtr L)
    {
        // Each string is the name Lua code calls. "New" maps to the constructor wrapper, and
        // "GetClassType" returns the cached type rather than calling into ActivityDataMgr.
        LuaMethod[] methods = new LuaMethod[]
        {
            new LuaMethod("GetGemCount", new LuaCSFunction(GetGemCount)),
            new LuaMethod("GetLoginTime", new LuaCSFunction(GetLoginTime)),
            new LuaMethod("ResetLoginTime", new LuaCSFunction(ResetLoginTime)),
            new LuaMethod("GetUnlockUnitCount", new LuaCSFunction(GetUnlockUnitCount)),
            new LuaMethod("GetUnlockHeroCount", new LuaCSFunction(GetUnlockHeroCount)),
            new LuaMethod("GetPlayerLevel", new LuaCSFunction(GetPlayerLevel)),
            new LuaMethod("GetGemLuckDrawCount", new LuaCSFunction(GetGemLuckDrawCount)),
            new LuaMethod("GetGoldLuckDrawCount", new LuaCSFunction(GetGoldLuckDrawCount)),
            new LuaMethod("GetExpeditionArmsData", new LuaCSFunction(GetExpeditionArmsData)),
            new LuaMethod("GetExpeditionLevel", new LuaCSFunction(GetExpeditionLevel)),
            new LuaMethod("SetExpeditionArmsData", new LuaCSFunction(SetExpeditionArmsData)),
            new LuaMethod("ShowOnlineReward", new LuaCSFunction(ShowOnlineReward)),
            new LuaMethod("ShowRewardUI", new LuaCSFunction(ShowRewardUI)),
            new LuaMethod("New", new LuaCSFunction(_CreateActivityDataMgr)),
            new LuaMethod("GetClassType", new LuaCSFunction(GetClassType)),
        };

        // m_LoginTime gets both a getter and a setter. Instance is given a null setter, so Lua can
        // read it but has no registered way to assign it.
        LuaField[] fields = new LuaField[]
        {
            new LuaField("m_LoginTime", new LuaCSFunction(get_m_LoginTime), new LuaCSFunction(set_m_LoginTime)),
            new LuaField("Instance", new LuaCSFunction(get_Instance), null),
        };

        // The final argument is passed as the base type of the registered library.
        LuaScriptMgr.RegisterLib(L, "ActivityDataMgr", typeof(ActivityDataMgr), methods, fields, typeof(object));
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _CreateActivityDataMgr(IntPtr L)
    {
        // lua_gettop returns the number of arguments on the stack. For example,
        // ActivityDataMgr.New() gives 0 and pushes a fresh object, while New(5) gives 1 and falls
        // through to the error.
        int count = LuaDLL.lua_gettop(L);

        if (count == 0)
        {
            ActivityDataMgr obj = new ActivityDataMgr();
            LuaScriptMgr.PushObject(L, obj);
            return 1;
        }

        LuaDLL.luaL_error(L, "invalid arguments to method: ActivityDataMgr.New");
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetClassType(IntPtr L)
    {
        LuaScriptMgr.Push(L, classType);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_m_LoginTime(IntPtr L)
    {
        // Index 1 holds the object whose field is being read.
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        ActivityDataMgr obj = (ActivityDataMgr)o;

        // When no object is found, the Lua type at index 1 selects the message. A table is
        // reported as an unknown member, and anything else as indexing a nil value.
        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name m_LoginTime");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index m_LoginTime on a nil value");
            }
        }

        // The DateTime is pushed through PushValue as a single return value.
        LuaScriptMgr.PushValue(L, obj.m_LoginTime);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_Instance(IntPtr L)
    {
        // Reads the static Instance, so no object argument is needed from the stack.
        LuaScriptMgr.PushObject(L, ActivityDataMgr.Instance);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_m_LoginTime(IntPtr L)
    {
        // Uses the same lookup and error choice as the getter, with the object at index 1.
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        ActivityDataMgr obj = (ActivityDataMgr)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name m_LoginTime");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index m_LoginTime on a nil value");
            }
        }

        // The new value is read from index 3 and cast to DateTime. Index 2 is never read here.
        obj.m_LoginTime = (DateTime)LuaScriptMgr.GetNetObject(L, 3, typeof(DateTime));
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetGemCount(IntPtr L)
    {
        // Only the object itself may be passed, so a call with extra arguments fails this count
        // check.
        LuaScriptMgr.CheckArgsCount(L, 1);
        // Fetches the object at index 1 as an ActivityDataMgr, passing the type name to the
        // lookup.
        ActivityDataMgr obj = (ActivityDataMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityDataMgr");
        int result = obj.GetGemCount();
        LuaScriptMgr.Push(L, result);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetLoginTime(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        ActivityDataMgr obj = (ActivityDataMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityDataMgr");
        // The login time comes back from ActivityDataMgr as an int, not a DateTime, and is pushed
        // as a number.
        int result = obj.GetLoginTime();
        LuaScriptMgr.Push(L, result);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int ResetLoginTime(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        ActivityDataMgr obj = (ActivityDataMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityDataMgr");
        // Nothing is pushed, so the call returns 0 values to Lua.
        obj.ResetLoginTime();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetUnlockUnitCount(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        ActivityDataMgr obj = (ActivityDataMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityDataMgr");
        int result = obj.GetUnlockUnitCount();
        LuaScriptMgr.Push(L, result);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetUnlockHeroCount(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        ActivityDataMgr obj = (ActivityDataMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityDataMgr");
        int result = obj.GetUnlockHeroCount();
        LuaScriptMgr.Push(L, result);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetPlayerLevel(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        ActivityDataMgr obj = (ActivityDataMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityDataMgr");
        int result = obj.GetPlayerLevel();
        LuaScriptMgr.Push(L, result);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetGemLuckDrawCount(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        ActivityDataMgr obj = (ActivityDataMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityDataMgr");
        int result = obj.GetGemLuckDrawCount();
        LuaScriptMgr.Push(L, result);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetGoldLuckDrawCount(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        ActivityDataMgr obj = (ActivityDataMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityDataMgr");
        int result = obj.GetGoldLuckDrawCount();
        LuaScriptMgr.Push(L, result);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetExpeditionArmsData(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        ActivityDataMgr obj = (ActivityDataMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityDataMgr");
        int[] result = obj.GetExpeditionArmsData();
        // PushArray hands the whole int array to Lua as one return value.
        LuaScriptMgr.PushArray(L, result);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetExpeditionLevel(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        ActivityDataMgr obj = (ActivityDataMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityDataMgr");
        // The level is an unsigned int and is pushed with the uint overload of Push.
        uint result = obj.GetExpeditionLevel();
        LuaScriptMgr.Push(L, result);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int SetExpeditionArmsData(IntPtr L)
    {
        // Expects exactly three stack values: the object, a Lua table, and a number.
        LuaScriptMgr.CheckArgsCount(L, 3);
        ActivityDataMgr obj = (ActivityDataMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityDataMgr");
        LuaTable data = LuaScriptMgr.GetLuaTable(L, 2);
        // The Lua number is cast to int, so a fractional index such as 2.7 becomes 2.
        int index = (int)LuaScriptMgr.GetNumber(L, 3);
        obj.SetExpeditionArmsData(data, index);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int ShowOnlineReward(IntPtr L)
    {
        // Both tables are passed through unchanged, config first and rewardConfig second, matching
        // their stack order at indexes 2 and 3.
        LuaScriptMgr.CheckArgsCount(L, 3);
        ActivityDataMgr obj = (ActivityDataMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityDataMgr");
        LuaTable config = LuaScriptMgr.GetLuaTable(L, 2);
        LuaTable rewardConfig = LuaScriptMgr.GetLuaTable(L, 3);
        obj.ShowOnlineReward(config, rewardConfig);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int ShowRewardUI(IntPtr L)
    {
        // Has the same argument shape as ShowOnlineReward but forwards to ShowRewardUI. It pushes
        // nothing, so Lua receives no return value.
        LuaScriptMgr.CheckArgsCount(L, 3);
        ActivityDataMgr obj = (ActivityDataMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityDataMgr");
        LuaTable config = LuaScriptMgr.GetLuaTable(L, 2);
        LuaTable rewardConfig = LuaScriptMgr.GetLuaTable(L, 3);
        obj.ShowRewardUI(config, rewardConfig);
        return 0;
    }
}
