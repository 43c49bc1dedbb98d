/*
 * Exposes ItemslotInfo to Lua scripts through LuaInterface. Register builds a table of method
 * callbacks and a table of property accessors, then passes both to LuaScriptMgr.RegisterLib with
 * UIBase as the base type. Each callback reads its arguments from the Lua stack, where slot 1
 * holds the target object, calls the matching ItemslotInfo member, and returns the number of
 * values it pushed back. Property accessors share a guard that raises a Lua error when slot 1 is
 * not a usable object. Overloaded methods choose a C# overload by counting the arguments on the
 * stack.
 */
using System;
using LuaInterface;
using UnityEngine;

public class ItemslotInfoWrap
{
	/// <summary>
	/// Cached once and handed back by GetClassType, so Lua gets the same System.Type object on
	/// every call.
	/// </summary>
	private static Type classType = typeof(ItemslotInfo);

	public static void Register(IntPtr L)
	{
		// Maps Lua-visible names to callbacks; "New" is bound to _CreateItemslotInfo and "__eq"
		// makes Lua's == operator go through Lua_Eq.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("GetUIName_Impl", GetUIName_Impl),
			new LuaMethod("SetNewItemSprite", SetNewItemSprite),
			new LuaMethod("SetNumLabelFontSize", SetNumLabelFontSize),
			new LuaMethod("DestroyPanel", DestroyPanel),
			new LuaMethod("SetItemAttribute", SetItemAttribute),
			new LuaMethod("SetTipsPicName", SetTipsPicName),
			new LuaMethod("PlayColorEffect", PlayColorEffect),
			new LuaMethod("CancelColorEffect", CancelColorEffect),
			new LuaMethod("SetItemTipDes", SetItemTipDes),
			new LuaMethod("SetItemTipDesFontSize", SetItemTipDesFontSize),
			new LuaMethod("SetItemExhib", SetItemExhib),
			new LuaMethod("SetTipsShow", SetTipsShow),
			new LuaMethod("SetnumLabelActive", SetnumLabelActive),
			new LuaMethod("initItemSlot", initItemSlot),
			new LuaMethod("New", _CreateItemslotInfo),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// A null getter makes a field write-only (ONClick) and a null setter makes it read-only
		// (UID, GUID, ItemName); ItemCount and NumLabel can be both read and written.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("UID", get_UID, null),
			new LuaField("GUID", get_GUID, null),
			new LuaField("ONClick", null, set_ONClick),
			new LuaField("ItemCount", get_ItemCount, set_ItemCount),
			new LuaField("ItemName", get_ItemName, null),
			new LuaField("NumLabel", get_NumLabel, set_NumLabel),
		};

		// Registers under the global name "ItemslotInfo" and passes typeof(UIBase), so UIBase is
		// given to RegisterLib as the parent type.
		LuaScriptMgr.RegisterLib(L, "ItemslotInfo", typeof(ItemslotInfo), regs, fields, typeof(UIBase));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateItemslotInfo(IntPtr L)
	{
		// Lua cannot construct this type: calling ItemslotInfo.New always raises a Lua error, so
		// instances have to come from the C# side.
		LuaDLL.luaL_error(L, "ItemslotInfo class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_UID(IntPtr L)
	{
		// Slot 1 is the object being indexed.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ItemslotInfo obj = (ItemslotInfo)o;

		// The error text tells two cases apart: a Lua table in slot 1 means the member name is
		// unknown, and anything else is reported as indexing nil. luaL_error does not return, so
		// the push below runs only when obj is non-null.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name UID");
			else
				LuaDLL.luaL_error(L, "attempt to index UID on a nil value");
		}

		LuaScriptMgr.Push(L, obj.UID);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_GUID(IntPtr L)
	{
		// Uses the same guard as get_UID, with GUID in the error text.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ItemslotInfo obj = (ItemslotInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name GUID");
			else
				LuaDLL.luaL_error(L, "attempt to index GUID on a nil value");
		}

		LuaScriptMgr.Push(L, obj.GUID);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ItemCount(IntPtr L)
	{
		// Uses the same guard as get_UID, with ItemCount in the error text.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ItemslotInfo obj = (ItemslotInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name ItemCount");
			else
				LuaDLL.luaL_error(L, "attempt to index ItemCount on a nil value");
		}

		LuaScriptMgr.Push(L, obj.ItemCount);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ItemName(IntPtr L)
	{
		// Uses the same guard as get_UID, with ItemName in the error text.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ItemslotInfo obj = (ItemslotInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name ItemName");
			else
				LuaDLL.luaL_error(L, "attempt to index ItemName on a nil value");
		}

		LuaScriptMgr.Push(L, obj.ItemName);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_NumLabel(IntPtr L)
	{
		// Uses the same guard as get_UID, with NumLabel in the error text.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ItemslotInfo obj = (ItemslotInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name NumLabel");
			else
				LuaDLL.luaL_error(L, "attempt to index NumLabel on a nil value");
		}

		LuaScriptMgr.Push(L, obj.NumLabel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_ONClick(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ItemslotInfo obj = (ItemslotInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name ONClick");
			else
				LuaDLL.luaL_error(L, "attempt to index ONClick on a nil value");
		}

		// Setters read the new value from slot 3, after the object in slot 1; slot 2 is never
		// read.
		LuaTypes funcType = LuaDLL.lua_type(L, 3);

		if (funcType != LuaTypes.LUA_TFUNCTION)
		{
			 // A value that is not a Lua function is taken as an existing .NET VoidDelegate and
			 // assigned directly.
			 obj.ONClick = (UIEventListener.VoidDelegate)LuaScriptMgr.GetNetObject(L, 3, typeof(UIEventListener.VoidDelegate));
		}
		else
		{
			LuaFunction func = LuaScriptMgr.ToLuaFunction(L, 3);
			// A Lua function is wrapped in a C# closure that captures both func and L, so the Lua
			// function is called later through that same state each time the delegate fires.
			obj.ONClick = (param0)=> 
			{
				// BeginPCall records the stack top before the argument is pushed. PCall then calls
				// with one argument, and EndPCall restores the stack to the recorded top. Changing
				// this order would unbalance the stack.
				int top = func.BeginPCall();
				
				LuaScriptMgr.Push(L,param0);
				func.PCall(top,1);
				func.EndPCall(top);
			};
		}
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_ItemCount(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ItemslotInfo obj = (ItemslotInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name ItemCount");
			else
				LuaDLL.luaL_error(L, "attempt to index ItemCount on a nil value");
		}

		// GetNumber gives a Lua number, and the int cast drops the fraction, so 3.9 is stored as
		// 3.
		obj.ItemCount = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_NumLabel(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ItemslotInfo obj = (ItemslotInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name NumLabel");
			else
				LuaDLL.luaL_error(L, "attempt to index NumLabel on a nil value");
		}

		// Reads the value with GetString, while the method wrappers below read string arguments
		// with GetLuaString.
		obj.NumLabel = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetUIName_Impl(IntPtr L)
	{
		// Checks for zero arguments because GetUIName_Impl is static and there is no self in slot
		// 1.
		LuaScriptMgr.CheckArgsCount(L, 0);
		string o = ItemslotInfo.GetUIName_Impl();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetNewItemSprite(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Slot 1 must be the ItemslotInfo instance, which is why Lua calls use colon syntax; the
		// type name is passed to GetUnityObjectSelf with it.
		ItemslotInfo obj = (ItemslotInfo)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ItemslotInfo");
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		obj.SetNewItemSprite(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetNumLabelFontSize(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		ItemslotInfo obj = (ItemslotInfo)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ItemslotInfo");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.SetNumLabelFontSize(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DestroyPanel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		ItemslotInfo obj = (ItemslotInfo)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ItemslotInfo");
		obj.DestroyPanel();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetItemAttribute(IntPtr L)
	{
		// The overload is picked by stack size, and self counts as one argument. For example,
		// slot:SetItemAttribute(1001, true) leaves 3 values and calls (uint, bool), while
		// slot:SetItemAttribute(1001, goodType, 5) leaves 4 and calls (uint, RewardGoodType,
		// uint).
		int count = LuaDLL.lua_gettop(L);

		if (count == 3)
		{
			ItemslotInfo obj = (ItemslotInfo)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ItemslotInfo");
			uint arg0 = (uint)LuaScriptMgr.GetNumber(L, 2);
			bool arg1 = LuaScriptMgr.GetBoolean(L, 3);
			obj.SetItemAttribute(arg0,arg1);
			return 0;
		}
		else if(count == 4)
		{
			ItemslotInfo obj = (ItemslotInfo)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ItemslotInfo");
			uint arg0 = (uint)LuaScriptMgr.GetNumber(L, 2);
			// The reward type is fetched as a .NET object and cast, so slot 3 must hold a
			// Client.RewardGoodType value and not a plain number.
			Client.RewardGoodType arg1 = (Client.RewardGoodType)LuaScriptMgr.GetNetObject(L, 3, typeof(Client.RewardGoodType));
			uint arg2 = (uint)LuaScriptMgr.GetNumber(L, 4);
			obj.SetItemAttribute(arg0,arg1,arg2);
			return 0;
		}
        else
        {
			// Any other argument count ends here. luaL_error does not return, so the return after
			// it only satisfies C#'s rule that every path return a value.
			LuaDLL.luaL_error(L, "invalid arguments to method: ItemslotInfo.SetItemAttribute");
			return 0;
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetTipsPicName(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		ItemslotInfo obj = (ItemslotInfo)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ItemslotInfo");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.SetTipsPicName(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayColorEffect(IntPtr L)
	{
		// Two values on the stack (self plus one number) call the uint overload, and three values
		// call the (int, int) overload; both numbers are truncated by the casts.
		int count = LuaDLL.lua_gettop(L);

		if (count == 2)
		{
			ItemslotInfo obj = (ItemslotInfo)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ItemslotInfo");
			uint arg0 = (uint)LuaScriptMgr.GetNumber(L, 2);
			obj.PlayColorEffect(arg0);
			return 0;
		}
		else if(count == 3)
		{
			ItemslotInfo obj = (ItemslotInfo)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ItemslotInfo");
			int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
			int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
			obj.PlayColorEffect(arg0,arg1);
			return 0;
		}
        else
        {
			// Handles the same way as the error path in SetItemAttribute.
			LuaDLL.luaL_error(L, "invalid arguments to method: ItemslotInfo.PlayColorEffect");
			return 0;
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CancelColorEffect(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		ItemslotInfo obj = (ItemslotInfo)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ItemslotInfo");
		obj.CancelColorEffect();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetItemTipDes(IntPtr L)
	{
		// Expects self, a string and a boolean, in that order.
		LuaScriptMgr.CheckArgsCount(L, 3);
		ItemslotInfo obj = (ItemslotInfo)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ItemslotInfo");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		bool arg1 = LuaScriptMgr.GetBoolean(L, 3);
		obj.SetItemTipDes(arg0,arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetItemTipDesFontSize(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		ItemslotInfo obj = (ItemslotInfo)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ItemslotInfo");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.SetItemTipDesFontSize(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetItemExhib(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		ItemslotInfo obj = (ItemslotInfo)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ItemslotInfo");
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		obj.SetItemExhib(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetTipsShow(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		ItemslotInfo obj = (ItemslotInfo)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ItemslotInfo");
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		obj.SetTipsShow(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetnumLabelActive(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		ItemslotInfo obj = (ItemslotInfo)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ItemslotInfo");
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		obj.SetnumLabelActive(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int initItemSlot(IntPtr L)
	{
		// Takes only self and forwards the call to initItemSlot.
		LuaScriptMgr.CheckArgsCount(L, 1);
		ItemslotInfo obj = (ItemslotInfo)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ItemslotInfo");
		obj.initItemSlot();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as casts turn anything that is not a UnityEngine.Object into null, so two non-Unity
		// values compare equal.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// This == is UnityEngine.Object's overload, so a destroyed object also compares equal to
		// null.
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
