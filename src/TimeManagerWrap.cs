/*
 * Exposes the static TimeManager API to Lua. Register builds one table of callable functions and
 * one of read-only fields, and hands both to LuaScriptMgr.RegisterLib under the name
 * "TimeManager". Each callback reads its arguments from the Lua stack of L, forwards them to the
 * matching TimeManager member, pushes any result and returns how many values it pushed. The
 * wrapped members are static, so no callback reads a self object and the counts checked here are
 * the real argument counts. DateTime results go out through PushValue, while ints and strings go
 * through Push.
 */
using System;
using LuaInterface;

public class TimeManagerWrap {
    public TimeManagerWrap () {}
    /// <summary>
    /// GetClassType pushes this so Lua can obtain the System.Type of TimeManager itself.
    /// </summary>
    private static System.Type classType = typeof (TimeManager);
    public static void Register (System.IntPtr L) {
        // Each LuaMethod pairs a Lua-visible name with a callback. "New" maps to the parameterless
        // constructor wrapper, "GetClassType" to classType, and the rest to the same-named static
        // TimeManager methods.
        LuaMethod[] regs = new LuaMethod[] {
            new LuaMethod ("SetServerTime", SetServerTime),
            new LuaMethod ("CreateDateTime", CreateDateTime),
            new LuaMethod ("CoventToHms", CoventToHms),
            new LuaMethod ("Compare", Compare),
            new LuaMethod ("FixByServerTime", FixByServerTime),
            new LuaMethod ("GetANSITime", GetANSITime),
            new LuaMethod ("ConvertToANSITime", ConvertToANSITime),
            new LuaMethod ("GetTimeString", GetTimeString),
            new LuaMethod ("GetTimeStringWithoutHour", GetTimeStringWithoutHour),
            new LuaMethod ("GetLoaclTime", GetLoaclTime),
            new LuaMethod ("GetNowTimeString", GetNowTimeString),
            new LuaMethod ("GetLogTimeString", GetLogTimeString),
            new LuaMethod ("GetNowTimeStringHMS", GetNowTimeStringHMS),
            new LuaMethod ("New", _CreateTimeManager),
            new LuaMethod ("GetClassType", GetClassType),
        };
        // Every field passes null as its setter, so these values can be read from Lua but not
        // assigned. Each getter reads the current TimeManager value on every access, so Now or
        // NowSecs changes between reads.
        LuaField[] fields = new LuaField[] {
            new LuaField ("Now", get_Now, null),
            new LuaField ("DaysInThisMonth", get_DaysInThisMonth, null),
            new LuaField ("UtcNow", get_UtcNow, null),
            new LuaField ("ZeroHourOfToday", get_ZeroHourOfToday, null),
            new LuaField ("NowSecs", get_NowSecs, null),
            new LuaField ("NowDays", get_NowDays, null),
        };

        // typeof(object) is given as the base type of the registered library.
        LuaScriptMgr.RegisterLib (L, "TimeManager", typeof (TimeManager), regs, fields, typeof (object));
    }

    [MonoPInvokeCallbackAttribute (typeof (LuaCSFunction))]
    static int _CreateTimeManager (IntPtr L) {
        int count = LuaDLL.lua_gettop (L);

        // Only the argument-free form is supported. Any other argument count raises a Lua error
        // naming TimeManager.New instead of constructing an object.
        if (count == 0) {
            TimeManager obj = new TimeManager ();
            // PushObject hands the new instance to Lua as an object reference, and returning 1
            // tells Lua that one result is on the stack.
            LuaScriptMgr.PushObject (L, obj);
            return 1;
        } else {
            LuaDLL.luaL_error (L, "invalid arguments to method: TimeManager.New");
        }

        return 0;
    }

    [MonoPInvokeCallbackAttribute (typeof (LuaCSFunction))]
    static int GetClassType (IntPtr L) {
        LuaScriptMgr.Push (L, classType);
        return 1;
    }

    [MonoPInvokeCallbackAttribute (typeof (LuaCSFunction))]
    static int get_Now (IntPtr L) {
        LuaScriptMgr.PushValue (L, TimeManager.Now);
        return 1;
    }

    [MonoPInvokeCallbackAttribute (typeof (LuaCSFunction))]
    static int get_DaysInThisMonth (IntPtr L) {
        LuaScriptMgr.Push (L, TimeManager.DaysInThisMonth);
        return 1;
    }

    [MonoPInvokeCallbackAttribute (typeof (LuaCSFunction))]
    static int get_UtcNow (IntPtr L) {
        LuaScriptMgr.PushValue (L, TimeManager.UtcNow);
        return 1;
    }

    [MonoPInvokeCallbackAttribute (typeof (LuaCSFunction))]
    static int get_ZeroHourOfToday (IntPtr L) {
        LuaScriptMgr.PushValue (L, TimeManager.ZeroHourOfToday);
        return 1;
    }

    [MonoPInvokeCallbackAttribute (typeof (LuaCSFunction))]
    static int get_NowSecs (IntPtr L) {
        LuaScriptMgr.Push (L, TimeManager.NowSecs);
        return 1;
    }

    [MonoPInvokeCallbackAttribute (typeof (LuaCSFunction))]
    static int get_NowDays (IntPtr L) {
        LuaScriptMgr.Push (L, TimeManager.NowDays);
        return 1;
    }

    [MonoPInvokeCallbackAttribute (typeof (LuaCSFunction))]
    static int SetServerTime (IntPtr L) {
        LuaScriptMgr.CheckArgsCount (L, 1);
        // The Lua number is cast to int, so a fractional value such as 12.9 arrives as 12. The
        // callback returns 0 because SetServerTime gives nothing back to push.
        int arg0 = (int) LuaScriptMgr.GetNumber (L, 1);
        TimeManager.SetServerTime (arg0);
        return 0;
    }

    [MonoPInvokeCallbackAttribute (typeof (LuaCSFunction))]
    static int CreateDateTime (IntPtr L) {
        // CheckArgsCount compares the Lua argument count with 1 before any conversion is
        // attempted.
        LuaScriptMgr.CheckArgsCount (L, 1);
        int arg0 = (int) LuaScriptMgr.GetNumber (L, 1);
        DateTime o = TimeManager.CreateDateTime (arg0);
        LuaScriptMgr.PushValue (L, o);
        return 1;
    }

    [MonoPInvokeCallbackAttribute (typeof (LuaCSFunction))]
    static int CoventToHms (IntPtr L) {
        LuaScriptMgr.CheckArgsCount (L, 1);
        int arg0 = (int) LuaScriptMgr.GetNumber (L, 1);
        string o = TimeManager.CoventToHms (arg0);
        LuaScriptMgr.Push (L, o);
        return 1;
    }

    [MonoPInvokeCallbackAttribute (typeof (LuaCSFunction))]
    static int Compare (IntPtr L) {
        LuaScriptMgr.CheckArgsCount (L, 2);
        // Both operands come in as Lua strings, and the integer result of TimeManager.Compare goes
        // back to Lua unchanged.
        string arg0 = LuaScriptMgr.GetLuaString (L, 1);
        string arg1 = LuaScriptMgr.GetLuaString (L, 2);
        int o = TimeManager.Compare (arg0, arg1);
        LuaScriptMgr.Push (L, o);
        return 1;
    }

    [MonoPInvokeCallbackAttribute (typeof (LuaCSFunction))]
    static int FixByServerTime (IntPtr L) {
        LuaScriptMgr.CheckArgsCount (L, 1);
        // The argument must be a DateTime object already held by Lua, for example one obtained
        // from Now or CreateDateTime. The cast unboxes whatever GetNetObject returns for that
        // type.
        DateTime arg0 = (DateTime) LuaScriptMgr.GetNetObject (L, 1, typeof (DateTime));
        DateTime o = TimeManager.FixByServerTime (arg0);
        LuaScriptMgr.PushValue (L, o);
        return 1;
    }

    [MonoPInvokeCallbackAttribute (typeof (LuaCSFunction))]
    static int GetANSITime (IntPtr L) {
        // Takes no arguments, and the int from GetANSITime reaches Lua as a number.
        LuaScriptMgr.CheckArgsCount (L, 0);
        int o = TimeManager.GetANSITime ();
        LuaScriptMgr.Push (L, o);
        return 1;
    }

    [MonoPInvokeCallbackAttribute (typeof (LuaCSFunction))]
    static int ConvertToANSITime (IntPtr L) {
        LuaScriptMgr.CheckArgsCount (L, 1);
        DateTime arg0 = (DateTime) LuaScriptMgr.GetNetObject (L, 1, typeof (DateTime));
        int o = TimeManager.ConvertToANSITime (arg0);
        LuaScriptMgr.Push (L, o);
        return 1;
    }

    [MonoPInvokeCallbackAttribute (typeof (LuaCSFunction))]
    static int GetTimeString (IntPtr L) {
        LuaScriptMgr.CheckArgsCount (L, 1);
        // As in SetServerTime, the number argument is cast to int before TimeManager formats it.
        int arg0 = (int) LuaScriptMgr.GetNumber (L, 1);
        string o = TimeManager.GetTimeString (arg0);
        LuaScriptMgr.Push (L, o);
        return 1;
    }

    [MonoPInvokeCallbackAttribute (typeof (LuaCSFunction))]
    static int GetTimeStringWithoutHour (IntPtr L) {
        LuaScriptMgr.CheckArgsCount (L, 1);
        int arg0 = (int) LuaScriptMgr.GetNumber (L, 1);
        string o = TimeManager.GetTimeStringWithoutHour (arg0);
        LuaScriptMgr.Push (L, o);
        return 1;
    }

    [MonoPInvokeCallbackAttribute (typeof (LuaCSFunction))]
    static int GetLoaclTime (IntPtr L) {
        LuaScriptMgr.CheckArgsCount (L, 1);
        int arg0 = (int) LuaScriptMgr.GetNumber (L, 1);
        DateTime o = TimeManager.GetLoaclTime (arg0);
        LuaScriptMgr.PushValue (L, o);
        return 1;
    }

    [MonoPInvokeCallbackAttribute (typeof (LuaCSFunction))]
    static int GetNowTimeString (IntPtr L) {
        // The three current-time string helpers share one shape: no arguments and a single string
        // result.
        LuaScriptMgr.CheckArgsCount (L, 0);
        string o = TimeManager.GetNowTimeString ();
        LuaScriptMgr.Push (L, o);
        return 1;
    }

    [MonoPInvokeCallbackAttribute (typeof (LuaCSFunction))]
    static int GetLogTimeString (IntPtr L) {
        LuaScriptMgr.CheckArgsCount (L, 0);
        string o = TimeManager.GetLogTimeString ();
        LuaScriptMgr.Push (L, o);
        return 1;
    }

    [MonoPInvokeCallbackAttribute (typeof (LuaCSFunction))]
    static int GetNowTimeStringHMS (IntPtr L) {
        LuaScriptMgr.CheckArgsCount (L, 0);
        string o = TimeManager.GetNowTimeStringHMS ();
        LuaScriptMgr.Push (L, o);
        return 1;
    }
}
