/*
 * Exposes the UIBase MonoBehaviour to Lua scripts through LuaInterface: Register publishes a table
 * named "UIBase" whose entries map Lua names to the static callbacks below, with MonoBehaviour
 * given as the base type. Each callback reads its arguments from the Lua stack (the receiver at
 * index 1, then parameters in order), converts them to C# types, calls the matching UIBase member,
 * and pushes any result back. The int each callback returns is the number of values it left for
 * Lua: 1 for queries, 0 for actions. Nothing is cached between calls except the type handle used
 * by GetClassType.
 */
using System;
using LuaInterface;
using UnityEngine;

public class UIBaseWrap
{
	/// <summary>
	/// Held once so GetClassType can push the same Type without calling typeof again.
	/// </summary>
	private static Type classType = typeof(UIBase);

	public static void Register(IntPtr L)
	{
		// The string in each entry is the name Lua sees, so "New" reaches _CreateUIBase and "__eq"
		// installs Lua_Eq as the equality metamethod for UIBase values.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("SetUIFlag", SetUIFlag),
			new LuaMethod("ClrUIFlag", ClrUIFlag),
			new LuaMethod("HasUIFlag", HasUIFlag),
			new LuaMethod("ResetUIFlag", ResetUIFlag),
			new LuaMethod("Invoke", Invoke),
			new LuaMethod("GetPerLoadRes", GetPerLoadRes),
			new LuaMethod("GetUIName", GetUIName),
			new LuaMethod("CacheUIName", CacheUIName),
			new LuaMethod("FindChild", FindChild),
			new LuaMethod("ObjectFind", ObjectFind),
			new LuaMethod("Initialization", Initialization),
			new LuaMethod("InitLuaScript", InitLuaScript),
			new LuaMethod("AddUIToUISystem", AddUIToUISystem),
			new LuaMethod("FirstInit", FirstInit),
			new LuaMethod("InitWhenLateLoad", InitWhenLateLoad),
			new LuaMethod("IsVisible", IsVisible),
			new LuaMethod("Show", Show),
			new LuaMethod("MutexShow", MutexShow),
			new LuaMethod("MutexHide", MutexHide),
			new LuaMethod("Hide", Hide),
			new LuaMethod("ShowBlur", ShowBlur),
			new LuaMethod("HideBlur", HideBlur),
			new LuaMethod("DestroyUI", DestroyUI),
			new LuaMethod("OnScaleTweenEnd", OnScaleTweenEnd),
			new LuaMethod("Breath", Breath),
			new LuaMethod("New", _CreateUIBase),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Left empty, so no UIBase fields or properties are readable or writable from Lua, only
		// the methods above.
		LuaField[] fields = new LuaField[]
		{
		};

		LuaScriptMgr.RegisterLib(L, "UIBase", typeof(UIBase), regs, fields, typeof(MonoBehaviour));
	}

	/// <summary>
	/// The attribute lets an ahead-of-time compiled runtime hand this static method to native Lua
	/// as a callback. Every wrapper here carries it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUIBase(IntPtr L)
	{
		// luaL_error raises a Lua error, so a script calling UIBase.New gets an error instead of
		// an object.
		LuaDLL.luaL_error(L, "UIBase class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetUIFlag(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UIBase obj = (UIBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIBase");
		// The boxed value is unboxed as int before the enum cast, so it must hold an int or an
		// int-based enum value.
		UIFlag arg0 = (UIFlag)(int)LuaScriptMgr.GetNetObject(L, 2, typeof(UIFlag));
		obj.SetUIFlag(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClrUIFlag(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UIBase obj = (UIBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIBase");
		UIFlag arg0 = (UIFlag)(int)LuaScriptMgr.GetNetObject(L, 2, typeof(UIFlag));
		obj.ClrUIFlag(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int HasUIFlag(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UIBase obj = (UIBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIBase");
		UIFlag arg0 = (UIFlag)(int)LuaScriptMgr.GetNetObject(L, 2, typeof(UIFlag));
		bool o = obj.HasUIFlag(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResetUIFlag(IntPtr L)
	{
		// Only the receiver is expected, so a call such as ui:ResetUIFlag() passes the count of 1.
		LuaScriptMgr.CheckArgsCount(L, 1);
		UIBase obj = (UIBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIBase");
		obj.ResetUIFlag();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Invoke(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		UIBase obj = (UIBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIBase");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		float arg1 = (float)LuaScriptMgr.GetNumber(L, 3);
		// The third argument is read as a Unity object and cast to MonoBehaviour before the three
		// values are handed to UIBase's own Invoke.
		MonoBehaviour arg2 = (MonoBehaviour)LuaScriptMgr.GetUnityObject(L, 4, typeof(MonoBehaviour));
		obj.Invoke(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetPerLoadRes(IntPtr L)
	{
		// The method is static, so index 1 holds the string argument rather than a receiver.
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		ResPreLoadDict o = UIBase.GetPerLoadRes(arg0);
		// PushObject is used because ResPreLoadDict is a plain .NET object rather than a Unity
		// object or primitive.
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetUIName(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UIBase obj = (UIBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIBase");
		string o = obj.GetUIName();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CacheUIName(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UIBase obj = (UIBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIBase");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.CacheUIName(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindChild(IntPtr L)
	{
		// The overload is chosen by argument count, since both forms take a string last:
		// ui:FindChild("Btn") gives 2, while ui:FindChild(parent, "Btn") gives 3 and searches
		// under the given GameObject.
		int count = LuaDLL.lua_gettop(L);

		if (count == 2)
		{
			UIBase obj = (UIBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIBase");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			GameObject o = obj.FindChild(arg0);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 3)
		{
			UIBase obj = (UIBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIBase");
			GameObject arg0 = (GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(GameObject));
			string arg1 = LuaScriptMgr.GetLuaString(L, 3);
			GameObject o = obj.FindChild(arg0, arg1);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		// Any other count, such as 1 or 4, ends here with a Lua error naming the method.
		LuaDLL.luaL_error(L, "invalid arguments to method: UIBase.FindChild");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ObjectFind(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UIBase obj = (UIBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIBase");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		GameObject o = obj.ObjectFind(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Initialization(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UIBase obj = (UIBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIBase");
		obj.Initialization();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int InitLuaScript(IntPtr L)
	{
		// No count check here, because everything after the receiver is forwarded as a
		// variable-length list.
		int count = LuaDLL.lua_gettop(L);
		UIBase obj = (UIBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIBase");
		// Collects count - 1 values starting at index 2: ui:InitLuaScript(a, b, c) gives count 4
		// and an array of three items, while a bare ui:InitLuaScript() gives count 1 and asks for
		// zero items.
		object[] objs1 = LuaScriptMgr.GetParamsObject(L, 2, count - 1);
		obj.InitLuaScript(objs1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddUIToUISystem(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UIBase obj = (UIBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIBase");
		obj.AddUIToUISystem();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FirstInit(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);
		UIBase obj = (UIBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIBase");
		// Same variable-length handling as InitLuaScript, with the values after the receiver
		// passed on as one array.
		object[] objs1 = LuaScriptMgr.GetParamsObject(L, 2, count - 1);
		obj.FirstInit(objs1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int InitWhenLateLoad(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);
		UIBase obj = (UIBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIBase");
		// A string is taken from index 2, so only the values from index 3 on go into the array,
		// count - 2 of them.
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		// For ui:InitWhenLateLoad("name", x, y) the count is 4, so the array holds the two values
		// at indices 3 and 4.
		object[] objs1 = LuaScriptMgr.GetParamsObject(L, 3, count - 2);
		obj.InitWhenLateLoad(arg0, objs1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsVisible(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UIBase obj = (UIBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIBase");
		bool o = obj.IsVisible();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Show(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The show and hide wrappers that follow share this shape: check for the receiver alone,
		// call the member, return nothing to Lua.
		UIBase obj = (UIBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIBase");
		obj.Show();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int MutexShow(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UIBase obj = (UIBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIBase");
		obj.MutexShow();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int MutexHide(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UIBase obj = (UIBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIBase");
		obj.MutexHide();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Hide(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UIBase obj = (UIBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIBase");
		obj.Hide();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowBlur(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UIBase obj = (UIBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIBase");
		obj.ShowBlur();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int HideBlur(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UIBase obj = (UIBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIBase");
		obj.HideBlur();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DestroyUI(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UIBase obj = (UIBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIBase");
		obj.DestroyUI();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnScaleTweenEnd(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UIBase obj = (UIBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIBase");
		obj.OnScaleTweenEnd();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Breath(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UIBase obj = (UIBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIBase");
		obj.Breath();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as casts turn any value that is not a UnityEngine.Object into null, so comparing two
		// such values gives true.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Unity's overloaded == is used instead of reference equality, so a destroyed UIBase also
		// compares equal to null.
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
