/*
 * Exposes TownCmdMrg to Lua as a library named "TownCmdMrg". It offers a parameterless
 * constructor, the static Instance, the CmdTable member with a getter and a setter, and the
 * instance methods AddCmd, RemoveCmd and ExecuteCommand. Instance callbacks take the target object
 * as Lua argument 1, so their checked counts include it. AddCmd accepts either a .NET Action or a
 * plain Lua function and wraps the latter, so TownCmdMrg.AddCmd receives only Action delegates.
 */
using System;
using System.Collections.Generic;
using LuaInterface;

public class TownCmdMrgWrap {
    public TownCmdMrgWrap () {}
    private static System.Type classType = typeof (TownCmdMrg);
    public static void Register (System.IntPtr L) {
        LuaMethod[] regs = new LuaMethod[] {
            new LuaMethod ("AddCmd", AddCmd),
            new LuaMethod ("RemoveCmd", RemoveCmd),
            new LuaMethod ("ExecuteCommand", ExecuteCommand),
            new LuaMethod ("New", _CreateTownCmdMrg),
            new LuaMethod ("GetClassType", GetClassType),
        };
        // CmdTable has both accessors, so Lua can replace the whole table, while Instance is
        // read-only.
        LuaField[] fields = new LuaField[] {
            new LuaField ("CmdTable", get_CmdTable, set_CmdTable),
            new LuaField ("Instance", get_Instance, null),
        };

        LuaScriptMgr.RegisterLib (L, "TownCmdMrg", typeof (TownCmdMrg), regs, fields, typeof (object));
    }

    [MonoPInvokeCallbackAttribute (typeof (LuaCSFunction))]
    static int _CreateTownCmdMrg (IntPtr L) {
        int count = LuaDLL.lua_gettop (L);

        // Any argument makes New fail with a Lua error instead of constructing an object.
        if (count == 0) {
            TownCmdMrg obj = new TownCmdMrg ();
            LuaScriptMgr.PushObject (L, obj);
            return 1;
        } else {
            LuaDLL.luaL_error (L, "invalid arguments to method: TownCmdMrg.New");
        }

        return 0;
    }

    [MonoPInvokeCallbackAttribute (typeof (LuaCSFunction))]
    static int GetClassType (IntPtr L) {
        LuaScriptMgr.Push (L, classType);
        return 1;
    }

    [MonoPInvokeCallbackAttribute (typeof (LuaCSFunction))]
    static int get_CmdTable (IntPtr L) {
        // Argument 1 is the object being indexed. A null result means it was either a plain table
        // without this member or a non-table value such as nil, and the two cases raise different
        // messages.
        object o = LuaScriptMgr.GetLuaObject (L, 1);
        TownCmdMrg obj = (TownCmdMrg) o;

        if (obj == null) {
            LuaTypes types = LuaDLL.lua_type (L, 1);

            if (types == LuaTypes.LUA_TTABLE) {
                LuaDLL.luaL_error (L, "unknown member name CmdTable");
            } else {
                LuaDLL.luaL_error (L, "attempt to index CmdTable on a nil value");
            }
        }

        // The dictionary goes to Lua as an object reference.
        LuaScriptMgr.PushObject (L, obj.CmdTable);
        return 1;
    }

    [MonoPInvokeCallbackAttribute (typeof (LuaCSFunction))]
    static int get_Instance (IntPtr L) {
        LuaScriptMgr.PushObject (L, TownCmdMrg.Instance);
        return 1;
    }

    [MonoPInvokeCallbackAttribute (typeof (LuaCSFunction))]
    static int set_CmdTable (IntPtr L) {
        object o = LuaScriptMgr.GetLuaObject (L, 1);
        TownCmdMrg obj = (TownCmdMrg) o;

        if (obj == null) {
            LuaTypes types = LuaDLL.lua_type (L, 1);

            if (types == LuaTypes.LUA_TTABLE) {
                LuaDLL.luaL_error (L, "unknown member name CmdTable");
            } else {
                LuaDLL.luaL_error (L, "attempt to index CmdTable on a nil value");
            }
        }

        // Field assignment arrives as object, key, value, so the new value sits at index 3, not 2.
        // It must be a SortedDictionary<int, Delegate> .NET object.
        obj.CmdTable = (SortedDictionary<int, Delegate>) LuaScriptMgr.GetNetObject (L, 3, typeof (SortedDictionary<int, Delegate>));
        return 0;
    }

    [MonoPInvokeCallbackAttribute (typeof (LuaCSFunction))]
    static int AddCmd (IntPtr L) {
        // The three arguments are self, a PriorityEnum value and the callback.
        LuaScriptMgr.CheckArgsCount (L, 3);
        TownCmdMrg obj = (TownCmdMrg) LuaScriptMgr.GetNetObjectSelf (L, 1, "TownCmdMrg");
        TownCmdMrg.PriorityEnum arg0 = (TownCmdMrg.PriorityEnum) LuaScriptMgr.GetNetObject (L, 2, typeof (TownCmdMrg.PriorityEnum));
        Action arg1 = null;
        LuaTypes funcType3 = LuaDLL.lua_type (L, 3);

        // A third argument that is not a function must already be an Action object. A Lua function
        // is wrapped in a closure that keeps the LuaFunction and calls it with no arguments each
        // time the Action runs.
        if (funcType3 != LuaTypes.LUA_TFUNCTION) {
            arg1 = (Action) LuaScriptMgr.GetNetObject (L, 3, typeof (Action));
        } else {
            LuaFunction func = LuaScriptMgr.GetLuaFunction (L, 3);
            arg1 = () => {
                func.Call ();
            };

        }

        obj.AddCmd (arg0, arg1);
        return 0;
    }

    [MonoPInvokeCallbackAttribute (typeof (LuaCSFunction))]
    static int RemoveCmd (IntPtr L) {
        LuaScriptMgr.CheckArgsCount (L, 2);
        TownCmdMrg obj = (TownCmdMrg) LuaScriptMgr.GetNetObjectSelf (L, 1, "TownCmdMrg");
        // Only the priority identifies the entry to remove, and no callback is passed.
        TownCmdMrg.PriorityEnum arg0 = (TownCmdMrg.PriorityEnum) LuaScriptMgr.GetNetObject (L, 2, typeof (TownCmdMrg.PriorityEnum));
        obj.RemoveCmd (arg0);
        return 0;
    }

    [MonoPInvokeCallbackAttribute (typeof (LuaCSFunction))]
    static int ExecuteCommand (IntPtr L) {
        // The count of 1 covers only the self argument, since ExecuteCommand takes nothing else.
        LuaScriptMgr.CheckArgsCount (L, 1);
        TownCmdMrg obj = (TownCmdMrg) LuaScriptMgr.GetNetObjectSelf (L, 1, "TownCmdMrg");
        obj.ExecuteCommand ();
        return 0;
    }
}
