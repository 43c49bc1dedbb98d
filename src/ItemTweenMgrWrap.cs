/*
 * Exposes ItemTweenMgr to Lua by registering a method table and a field table under the name
 * ItemTweenMgr, with MonoBehaviour passed as the base type. Each callback reads its arguments from
 * the Lua stack by position, with the instance at index 1. It then calls the matching ItemTweenMgr
 * member and returns how many values it pushed back. Register must run on a Lua state before
 * scripts use these entries. The callbacks share no state except the cached class type; Instance
 * is read-only and New always raises an error.
 */
using System;
using LuaInterface;

public class ItemTweenMgrWrap
{
    public ItemTweenMgrWrap() {
    }
    /// <summary>
    /// Pushed by GetClassType, so the Type is looked up once rather than on every call.
    /// </summary>
    private static Type classType = typeof(ItemTweenMgr);

    public static void Register(IntPtr L)
    {
        // These strings are the names scripts call, so renaming one breaks any script that uses
        // the old name.
        LuaMethod[] methods = new LuaMethod[] {
            new LuaMethod("ShowTweenAction", new LuaInterface.LuaCSFunction(ShowTweenAction)), 
            new LuaMethod("ShowOnlineAction", new LuaInterface.LuaCSFunction(ShowOnlineAction)), 
            new LuaMethod("ShowItemTween", new LuaInterface.LuaCSFunction(ShowItemTween)), 
            new LuaMethod("GetedTweenEnd", new LuaInterface.LuaCSFunction(GetedTweenEnd)), 
            new LuaMethod("StartGetedTween", new LuaInterface.LuaCSFunction(StartGetedTween)), 
            new LuaMethod("TweenEnd", new LuaInterface.LuaCSFunction(TweenEnd)), 
            new LuaMethod("New", new LuaInterface.LuaCSFunction(_CreateItemTweenMgr)), 
            new LuaMethod("GetClassType", new LuaInterface.LuaCSFunction(GetClassType)), 
            new LuaMethod("__eq", new LuaInterface.LuaCSFunction(Lua_Eq))
        };
        // Each field pairs a getter with a setter; Instance passes null as its setter, so scripts
        // can read it but not assign it.
        LuaField[] fields = new LuaField[] {
            new LuaField("m_TweenSprite", new LuaInterface.LuaCSFunction(get_m_TweenSprite), new LuaInterface.LuaCSFunction(set_m_TweenSprite)), 
            new LuaField("m_TweenGetedSprite", new LuaInterface.LuaCSFunction(get_m_TweenGetedSprite), new LuaInterface.LuaCSFunction(set_m_TweenGetedSprite)), 
            new LuaField("Instance", new LuaInterface.LuaCSFunction(get_Instance), null)
        };

        LuaScriptMgr.RegisterLib(L, "ItemTweenMgr", typeof(ItemTweenMgr), methods, fields, typeof(UnityEngine.MonoBehaviour));
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int _CreateItemTweenMgr(IntPtr L)
    {
        // Raises a Lua error for any call to New, so Lua cannot construct an ItemTweenMgr and must
        // obtain one through Instance or an existing reference.
        LuaDLL.luaL_error(L, "ItemTweenMgr class does not have a constructor function");
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int GetClassType(IntPtr L)
    {
        LuaScriptMgr.Push(L, classType);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int get_m_TweenSprite(IntPtr L)
    {
        // Index 1 holds the object being indexed; if it does not resolve to an ItemTweenMgr, the
        // error text depends on what was indexed.
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        ItemTweenMgr obj = (ItemTweenMgr)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            // A table at index 1 means the name was looked up on a plain Lua table, so the member
            // is reported as unknown rather than as a nil index.
            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name m_TweenSprite");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index m_TweenSprite on a nil value");
            }
        }

        LuaScriptMgr.Push(L, obj.m_TweenSprite);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int get_m_TweenGetedSprite(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        ItemTweenMgr obj = (ItemTweenMgr)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name m_TweenGetedSprite");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index m_TweenGetedSprite on a nil value");
            }
        }

        LuaScriptMgr.Push(L, obj.m_TweenGetedSprite);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int get_Instance(IntPtr L)
    {
        // Static member, so no self argument is read from the stack.
        LuaScriptMgr.Push(L, ItemTweenMgr.Instance);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int set_m_TweenSprite(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        ItemTweenMgr obj = (ItemTweenMgr)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name m_TweenSprite");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index m_TweenSprite on a nil value");
            }
        }

        // For an assignment the stack holds the object at 1, the key at 2 and the new value at 3,
        // so the value comes from index 3 and must be a GameObject.
        obj.m_TweenSprite = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.GameObject));
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int set_m_TweenGetedSprite(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        ItemTweenMgr obj = (ItemTweenMgr)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name m_TweenGetedSprite");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index m_TweenGetedSprite on a nil value");
            }
        }

        // Same layout as set_m_TweenSprite: the value at index 3 is read as a GameObject.
        obj.m_TweenGetedSprite = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.GameObject));
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int ShowTweenAction(IntPtr L)
    {
        // The overload is chosen by argument count including self: 4 selects the (uint, Transform,
        // int) form, 6 selects the (enum, Transform, int, string, bool) form, and any other count
        // raises an error.
        int count = LuaDLL.lua_gettop(L);

        if (count == 4)
        {
            ItemTweenMgr obj = (ItemTweenMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ItemTweenMgr");
            uint arg0 = (uint)LuaScriptMgr.GetNumber(L, 2);
            UnityEngine.Transform arg1 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.Transform));
            // Lua numbers arrive as doubles, and the (int) cast truncates toward zero, so 2.9
            // becomes 2.
            int arg2 = (int)LuaScriptMgr.GetNumber(L, 4);
            obj.ShowTweenAction(arg0, arg1, arg2);
            return 0;
        }
        else if (count == 6)
        {
            ItemTweenMgr obj = (ItemTweenMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ItemTweenMgr");
            // The value at index 2 is unboxed as a byte and then cast to the enum type.
            ItemTweenMgr.Enum_TweenItemType arg0 = (ItemTweenMgr.Enum_TweenItemType)(byte)LuaScriptMgr.GetNetObject(L, 2, typeof(ItemTweenMgr.Enum_TweenItemType));
            UnityEngine.Transform arg1 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.Transform));
            int arg2 = (int)LuaScriptMgr.GetNumber(L, 4);
            string arg3 = LuaScriptMgr.GetLuaString(L, 5);
            bool arg4 = LuaScriptMgr.GetBoolean(L, 6);
            obj.ShowTweenAction(arg0, arg1, arg2, arg3, arg4);
            return 0;
        }
        else
        {
            LuaDLL.luaL_error(L, "invalid arguments to method: ItemTweenMgr.ShowTweenAction");
        }

        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int ShowOnlineAction(IntPtr L)
    {
        // Expects exactly three stack values: self, a number cast to uint and a number cast to
        // int.
        LuaScriptMgr.CheckArgsCount(L, 3);
        ItemTweenMgr obj = (ItemTweenMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ItemTweenMgr");
        uint arg0 = (uint)LuaScriptMgr.GetNumber(L, 2);
        int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
        obj.ShowOnlineAction(arg0, arg1);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int ShowItemTween(IntPtr L)
    {
        // Expects six stack values: self, a string, two Transforms, an int and a bool, passed on
        // in that order.
        LuaScriptMgr.CheckArgsCount(L, 6);
        ItemTweenMgr obj = (ItemTweenMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ItemTweenMgr");
        string arg0 = LuaScriptMgr.GetLuaString(L, 2);
        UnityEngine.Transform arg1 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.Transform));
        UnityEngine.Transform arg2 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 4, typeof(UnityEngine.Transform));
        int arg3 = (int)LuaScriptMgr.GetNumber(L, 5);
        bool arg4 = LuaScriptMgr.GetBoolean(L, 6);
        obj.ShowItemTween(arg0, arg1, arg2, arg3, arg4);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int GetedTweenEnd(IntPtr L)
    {
        // Only self is expected; any extra argument fails the count check.
        LuaScriptMgr.CheckArgsCount(L, 1);
        ItemTweenMgr obj = (ItemTweenMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ItemTweenMgr");
        obj.GetedTweenEnd();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int StartGetedTween(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        ItemTweenMgr obj = (ItemTweenMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ItemTweenMgr");
        obj.StartGetedTween();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int TweenEnd(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        ItemTweenMgr obj = (ItemTweenMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ItemTweenMgr");
        obj.TweenEnd();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int Lua_Eq(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        // A value that is not a UnityEngine.Object becomes null through as, and Unity's == treats
        // null and destroyed objects alike, so two such values compare equal.
        UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
        UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
        bool o = obj1 == obj2;
        LuaScriptMgr.Push(L, o);
        return 1;
    }
}
