/*
 * Exposes the WaitUI.WaitType enum to Lua as the library "WaitUI.WaitType". The enums array pairs
 * each member name with a callback that pushes that value, and IntToEnum converts a number to the
 * enum. Register hands the array to LuaScriptMgr.RegisterLib.
 */
using System;
using LuaInterface;

public class WaitUI_WaitTypeWrap
{
    /// <summary>
    /// The array is built once when the type initializes. A new WaitType member needs both a getter
    /// below and an entry here before Lua can see it.
    /// </summary>
    static LuaMethod[] enums = new LuaMethod[]
	{
		new LuaMethod("WAIT_NONE", GetWAIT_NONE),
		new LuaMethod("WAIT_PVESTART", GetWAIT_PVESTART),
		new LuaMethod("WAIT_PVPEND", GetWAIT_PVPEND),
		new LuaMethod("WAIT_PVEEND", GetWAIT_PVEEND),
		new LuaMethod("WAIT_PVPWAIT", GetWAIT_PVPWAIT),
		new LuaMethod("WAIT_FAILED", GetWAIT_FAILED),
		new LuaMethod("WAIT_LOADUI", GetWAIT_LOADUI),
		new LuaMethod("WAIT_LOGIN", GetWAIT_LOGIN),
		new LuaMethod("WAIT_RELOGIN", GetWAIT_RELOGIN),
		new LuaMethod("IntToEnum", IntToEnum),
	};

	public static void Register(IntPtr L)
	{
		// Unlike a class registration, no field list or base type is passed.
		LuaScriptMgr.RegisterLib(L, "WaitUI.WaitType", typeof(WaitUI.WaitType), enums);
	}

	/// <summary>
	/// Each getter ignores the stack, pushes its one value and returns 1.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetWAIT_NONE(IntPtr L)
	{
		LuaScriptMgr.Push(L, WaitUI.WaitType.WAIT_NONE);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetWAIT_PVESTART(IntPtr L)
	{
		LuaScriptMgr.Push(L, WaitUI.WaitType.WAIT_PVESTART);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetWAIT_PVPEND(IntPtr L)
	{
		LuaScriptMgr.Push(L, WaitUI.WaitType.WAIT_PVPEND);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetWAIT_PVEEND(IntPtr L)
	{
		LuaScriptMgr.Push(L, WaitUI.WaitType.WAIT_PVEEND);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetWAIT_PVPWAIT(IntPtr L)
	{
		LuaScriptMgr.Push(L, WaitUI.WaitType.WAIT_PVPWAIT);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetWAIT_FAILED(IntPtr L)
	{
		LuaScriptMgr.Push(L, WaitUI.WaitType.WAIT_FAILED);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetWAIT_LOADUI(IntPtr L)
	{
		LuaScriptMgr.Push(L, WaitUI.WaitType.WAIT_LOADUI);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetWAIT_LOGIN(IntPtr L)
	{
		LuaScriptMgr.Push(L, WaitUI.WaitType.WAIT_LOGIN);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetWAIT_RELOGIN(IntPtr L)
	{
		LuaScriptMgr.Push(L, WaitUI.WaitType.WAIT_RELOGIN);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int IntToEnum(IntPtr L)
	{
		// The cast truncates lua_tonumber's double toward zero, so 2.7 becomes 2, and a value Lua
		// cannot convert to a number reads as 0.
		int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
		// No range check is done, so an int that matches no member still yields a WaitType value.
		WaitUI.WaitType o = (WaitUI.WaitType)arg0;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
