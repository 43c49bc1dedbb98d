/*
 * Exposes the enum ItemTweenMgr.Enum_TweenItemType to Lua under that dotted name. It registers a
 * table of getters, each pushing one enum member, plus IntToEnum for converting numbers. Register
 * must run on a Lua state before scripts read these values.
 */
using System;
using LuaInterface;

public class ItemTweenMgr_Enum_TweenItemTypeWrap
{
    public ItemTweenMgr_Enum_TweenItemTypeWrap() {
    }
    /// <summary>
    /// An enum member without an entry here cannot be read by name from Lua.
    /// </summary>
    private static LuaMethod[] enums = new LuaMethod[] {
            new LuaMethod("EIR_GoldITEM", GetEIR_GoldITEM),
            new LuaMethod("EIR_DiaITEM", GetEIR_DiaITEM),
            new LuaMethod("EIR_PowerITEM", GetEIR_PowerITEM),
            new LuaMethod("EIR_GeneralITEM", GetEIR_GeneralITEM),
            new LuaMethod("IntToEnum", IntToEnum),
    };
    public static void Register(IntPtr L) {
        LuaScriptMgr.RegisterLib(L, "ItemTweenMgr.Enum_TweenItemType", typeof(ItemTweenMgr.Enum_TweenItemType), enums);
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int GetEIR_GoldITEM(IntPtr L)
    {
        LuaScriptMgr.Push(L, ItemTweenMgr.Enum_TweenItemType.EIR_GoldITEM);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int GetEIR_DiaITEM(IntPtr L)
    {
        LuaScriptMgr.Push(L, ItemTweenMgr.Enum_TweenItemType.EIR_DiaITEM);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int GetEIR_PowerITEM(IntPtr L)
    {
        LuaScriptMgr.Push(L, ItemTweenMgr.Enum_TweenItemType.EIR_PowerITEM);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int GetEIR_GeneralITEM(IntPtr L)
    {
        LuaScriptMgr.Push(L, ItemTweenMgr.Enum_TweenItemType.EIR_GeneralITEM);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int IntToEnum(IntPtr L)
    {
        // The number is truncated to int and then narrowed to byte, which keeps only the low eight
        // bits in the default unchecked context, so 257 becomes 1 and -1 becomes 255. There is no
        // check against the named members, so a value with no name is still pushed.
        int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
        ItemTweenMgr.Enum_TweenItemType o = (ItemTweenMgr.Enum_TweenItemType)(byte)arg0;
        LuaScriptMgr.Push(L, o);
        return 1;
    }
}
