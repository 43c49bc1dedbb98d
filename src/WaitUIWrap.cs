/*
 * Exposes WaitUI to Lua scripts. Register builds a table of Lua-callable static functions and
 * passes it to LuaScriptMgr.RegisterLib under the name "WaitUI", with an empty field list and
 * UIBase as the parent type. Each callback reads its arguments from the Lua stack, forwards the
 * call to WaitUI, pushes any result and returns how many values it pushed. For instance methods,
 * stack index 1 holds the WaitUI object. Scripts can reach these entries only after Register has
 * run against the state.
 */
using System;
using LuaInterface;

public class WaitUIWrap
{
	public static void Register(IntPtr L)
	{
		// Each string is the key Lua scripts call. "New" maps to _CreateWaitUI, and "__eq" maps to
		// Lua_Eq, the metamethod Lua consults for == between two values.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("GetUIName_Impl", GetUIName_Impl),
			new LuaMethod("FirstInit", FirstInit),
			new LuaMethod("Initialization", Initialization),
			new LuaMethod("CloseWait", CloseWait),
			new LuaMethod("CloseWait_Unknow", CloseWait_Unknow),
			new LuaMethod("ClearWatiUIState", ClearWatiUIState),
			new LuaMethod("OpenWait", OpenWait),
			new LuaMethod("SetText", SetText),
			new LuaMethod("ContainsWaitType", ContainsWaitType),
			new LuaMethod("New", _CreateWaitUI),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		LuaField[] fields = new LuaField[]
		{
		};

        LuaScriptMgr.RegisterLib(L, "WaitUI", typeof(WaitUI), regs, fields, typeof(UIBase));
	}
    
	/// <summary>
	/// The Type is cached once and pushed by GetClassType.
	/// </summary>
	static Type classType = typeof(WaitUI);

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateWaitUI(IntPtr L)
	{
		// luaL_error raises a Lua error and does not return normally, so the following return is
		// not reached and Lua code cannot construct a WaitUI through New.
		LuaDLL.luaL_error(L, "WaitUI class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetUIName_Impl(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		var ret = WaitUI.GetUIName_Impl();
		LuaScriptMgr.Push(L, ret);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int FirstInit(IntPtr L)
	{
		// The argument count varies here. lua_gettop counts every stack slot, including self at
		// index 1, so count - 1 values are collected from index 2 onward. For example,
		// obj:FirstInit(a, b) gives count 3 and collects 2 values, and a call with no extra
		// arguments collects 0.
		int count = LuaDLL.lua_gettop(L);
		WaitUI obj = (WaitUI)LuaScriptMgr.GetUnityObjectSelf(L, 1, "WaitUI");
		object[] objs1 = LuaScriptMgr.GetParamsObject(L, 2, count - 1);
		obj.FirstInit(objs1);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Initialization(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		WaitUI obj = (WaitUI)LuaScriptMgr.GetUnityObjectSelf(L, 1, "WaitUI");
		obj.Initialization();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int CloseWait(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		WaitUI obj = (WaitUI)LuaScriptMgr.GetUnityObjectSelf(L, 1, "WaitUI");
		// The enum comes back as an object and is unboxed by the cast, which throws if the value
		// is not a WaitUI.WaitType.
		WaitUI.WaitType arg0 = (WaitUI.WaitType)LuaScriptMgr.GetNetObject(L, 2, typeof(WaitUI.WaitType));
		obj.CloseWait(arg0);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int CloseWait_Unknow(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		WaitUI obj = (WaitUI)LuaScriptMgr.GetUnityObjectSelf(L, 1, "WaitUI");
		obj.CloseWait_Unknow();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ClearWatiUIState(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		WaitUI obj = (WaitUI)LuaScriptMgr.GetUnityObjectSelf(L, 1, "WaitUI");
		obj.ClearWatiUIState();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OpenWait(IntPtr L)
	{
		// Three slots are expected: self, the wait type and a Lua number.
		LuaScriptMgr.CheckArgsCount(L, 3);
		WaitUI obj = (WaitUI)LuaScriptMgr.GetUnityObjectSelf(L, 1, "WaitUI");
		WaitUI.WaitType arg0 = (WaitUI.WaitType)LuaScriptMgr.GetNetObject(L, 2, typeof(WaitUI.WaitType));
		// The Lua number is narrowed to float before it is passed on.
		System.Single arg1 = (float)LuaScriptMgr.GetNumber(L, 3);
		obj.OpenWait(arg0,arg1);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetText(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		WaitUI obj = (WaitUI)LuaScriptMgr.GetUnityObjectSelf(L, 1, "WaitUI");
		obj.SetText();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ContainsWaitType(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		WaitUI obj = (WaitUI)LuaScriptMgr.GetUnityObjectSelf(L, 1, "WaitUI");
		WaitUI.WaitType arg0 = (WaitUI.WaitType)LuaScriptMgr.GetNetObject(L, 2, typeof(WaitUI.WaitType));
		var ret = obj.ContainsWaitType(arg0);
		LuaScriptMgr.Push(L, ret);
		return 1;
	}
    
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as cast turns any value that is not a UnityEngine.Object into null, and == uses
		// Unity's overloaded Object equality. Two non-Unity values therefore both become null and
		// compare equal.
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
