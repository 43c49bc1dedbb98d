/*
 * Exposes the UIFlag enum to Lua as library "UIFlag": a getter per member and IntToEnum to convert
 * numbers back.
 */
using System;
using LuaInterface;

public class UIFlagWrap
{
	public UIFlagWrap()
    {
	}

	private static LuaMethod[] enums = new LuaMethod[]
	{
		new LuaMethod("UIFlag_None", GetUIFlag_None),
		new LuaMethod("UIFlag_Blur", GetUIFlag_Blur),
		new LuaMethod("IntToEnum", IntToEnum),
	};

	public static void Register(IntPtr L)
	{
		LuaScriptMgr.RegisterLib(L, "UIFlag", typeof(UIFlag), enums);
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int GetUIFlag_None(IntPtr L)
	{
		LuaScriptMgr.Push(L, UIFlag.UIFlag_None);
		// Returning 1 tells Lua that one value was pushed as the result.
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int GetUIFlag_Blur(IntPtr L)
	{
		LuaScriptMgr.Push(L, UIFlag.UIFlag_Blur);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int IntToEnum(IntPtr L)
	{
		// The cast truncates toward zero, so a Lua number 1.9 becomes 1.
		int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
		UIFlag o = (UIFlag)arg0;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
