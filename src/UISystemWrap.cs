/*
 * Exposes the static members of UISystem to Lua scripts. Register pairs each Lua-visible name with
 * a static callback and hands the method table and a read-only field table to
 * LuaScriptMgr.RegisterLib under the name "UISystem". Every callback follows the same path. It
 * checks or counts the arguments on the Lua stack, converts them to C# values, calls the matching
 * UISystem member, and pushes any result back. It then returns the number of values it pushed,
 * which is 0 for void members and 1 otherwise.
 */
using System;
using LuaInterface;

public class UISystemWrap
{
	public static void Register(IntPtr L)
	{
		// Each entry maps a Lua name to a callback of the same name. The exception is "New", which
		// maps to _CreateUISystem, so scripts cannot build instances.
		LuaMethod[] regs = new LuaMethod[]{
			new LuaMethod("Init", Init),
			new LuaMethod("GetUIDeapth", GetUIDeapth),
			new LuaMethod("CloseUI", CloseUI),
			new LuaMethod("ShowUI", ShowUI),
			new LuaMethod("DestroyUI", DestroyUI),
			new LuaMethod("ClearAllUI", ClearAllUI),
			new LuaMethod("PushBlurPanel", PushBlurPanel),
			new LuaMethod("PopBlurPanel", PopBlurPanel),
			new LuaMethod("DeleteUI", DeleteUI),
			new LuaMethod("UnLoadUI", UnLoadUI),
			new LuaMethod("LoadUI", LoadUI),
			new LuaMethod("AddUI", AddUI),
			new LuaMethod("FindChild", FindChild),
			new LuaMethod("FindChildInGameObject", FindChildInGameObject),
			new LuaMethod("Breath", Breath),
			new LuaMethod("GetUIByName", GetUIByName),
			new LuaMethod("IsUIExist", IsUIExist),
			new LuaMethod("New", _CreateUISystem),
			new LuaMethod("GetClassType", GetClassType),
		};

		// Every field passes null where a setter would go, so Lua can read these five UISystem
		// members but cannot assign them.
		LuaField[] fields = new LuaField[]{
			new LuaField("CurUIList", get_CurUIList, null),
			new LuaField("LateUIList", get_LateUIList, null),
			new LuaField("AllUIList", get_AllUIList, null),
			new LuaField("UIRootGameObject", get_UIRootGameObject, null),
			new LuaField("UIBlurPanel", get_UIBlurPanel, null),
		};

		LuaScriptMgr.RegisterLib(L, "UISystem", typeof(UISystem), regs, fields, null);
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int _CreateUISystem(IntPtr L)
    {
		// Raising a Lua error here is what blocks construction from Lua. The return 0 only
		// satisfies the delegate signature.
		LuaDLL.luaL_error(L, "UISystem class does not have a constructor function");
		return 0;
    }	

    /// <summary>
    /// The type is cached once, and GetClassType pushes it to Lua on each call.
    /// </summary>
    static Type classType = typeof(UISystem);

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_CurUIList(IntPtr L)
	{
		// Pushes the list as a general object rather than through a type-specific Push overload,
		// and returns 1 for the single pushed value.
		LuaScriptMgr.PushObject(L,UISystem.CurUIList);
		return 1;
	}	

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_LateUIList(IntPtr L)
	{
		LuaScriptMgr.PushObject(L,UISystem.LateUIList);
		return 1;
	}	

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_AllUIList(IntPtr L)
	{
		LuaScriptMgr.PushObject(L,UISystem.AllUIList);
		return 1;
	}	

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_UIRootGameObject(IntPtr L)
	{
		LuaScriptMgr.Push(L,UISystem.UIRootGameObject);
		return 1;
	}	

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_UIBlurPanel(IntPtr L)
	{
		LuaScriptMgr.PushObject(L,UISystem.UIBlurPanel);
		return 1;
	}	

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Init(IntPtr L)
	{
		// Requires exactly zero Lua arguments, so a call with extra arguments fails before
		// UISystem.Init runs.
		LuaScriptMgr.CheckArgsCount(L, 0);
		UISystem.Init();
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetUIDeapth(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// The returned dictionary maps strings to UIQueue values and reaches Lua as one object.
		System.Collections.Generic.Dictionary<string, UIQueue> o = UISystem.GetUIDeapth();
		LuaScriptMgr.PushObject(L,o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CloseUI(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		UISystem.CloseUI();
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowUI(IntPtr L)
	{
		// ShowUI takes a variable number of arguments, so it reads the stack size instead of
		// checking a fixed count. For example, with ("Bag", 3, true) the count is 3: arg0 is "Bag"
		// and GetParamsObject collects the 2 values starting at index 2. With only a name, the
		// count passed is 0.
		int count = LuaDLL.lua_gettop(L);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		object[] objs1 = LuaScriptMgr.GetParamsObject(L, 2, count - 1);
		UISystem.ShowUI(arg0,objs1);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DestroyUI(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		UISystem.DestroyUI(arg0);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearAllUI(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		UISystem.ClearAllUI();
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PushBlurPanel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Argument 1 must be a Unity object of type UIBase. It is fetched through GetUnityObject
		// and then cast.
		UIBase arg0 = (UIBase)LuaScriptMgr.GetUnityObject(L, 1, typeof(UIBase));
		UISystem.PushBlurPanel(arg0);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PopBlurPanel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Takes the same single UIBase argument as PushBlurPanel, so the two calls can be paired
		// on one panel.
		UIBase arg0 = (UIBase)LuaScriptMgr.GetUnityObject(L, 1, typeof(UIBase));
		UISystem.PopBlurPanel(arg0);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DeleteUI(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UIBase arg0 = (UIBase)LuaScriptMgr.GetUnityObject(L, 1, typeof(UIBase));
		UISystem.DeleteUI(arg0);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UnLoadUI(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		UISystem.UnLoadUI(arg0);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadUI(IntPtr L)
	{
		// Reads its arguments the same way as ShowUI. It differs in pushing the UIBase that
		// UISystem.LoadUI returns, so it returns 1.
		int count = LuaDLL.lua_gettop(L);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		object[] objs1 = LuaScriptMgr.GetParamsObject(L, 2, count - 1);
		UIBase o = UISystem.LoadUI(arg0,objs1);
		LuaScriptMgr.Push(L,o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddUI(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UIBase arg0 = (UIBase)LuaScriptMgr.GetUnityObject(L, 1, typeof(UIBase));
		UISystem.AddUI(arg0);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindChild(IntPtr L)
	{
		// Takes exactly two arguments, a GameObject and then a string, and pushes the Transform
		// the lookup returns. FindChildInGameObject below takes the same arguments but pushes a
		// GameObject instead.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		UnityEngine.Transform o = UISystem.FindChild(arg0,arg1);
		LuaScriptMgr.Push(L,o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindChildInGameObject(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		UnityEngine.GameObject o = UISystem.FindChildInGameObject(arg0,arg1);
		LuaScriptMgr.Push(L,o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Breath(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		UISystem.Breath();
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetUIByName(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		// Pushes whatever UIBase the name lookup returns as the single result.
		UIBase o = UISystem.GetUIByName(arg0);
		LuaScriptMgr.Push(L,o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsUIExist(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		// The lookup result goes back to Lua as a boolean through the bool overload of Push.
		bool o = UISystem.IsUIExist(arg0);
		LuaScriptMgr.Push(L,o);
		return 1;
	}
}
