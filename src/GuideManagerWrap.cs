/*
 * Exposes GuideManager to Lua scripts through LuaInterface. Register builds two tables and passes
 * them to LuaScriptMgr.RegisterLib under the global name "GuideManager": one maps method names to
 * static callbacks, the other maps field names to getter and setter callbacks. Each callback
 * receives only the Lua state pointer and reads its arguments from the Lua stack by position, with
 * the GuideManager instance at index 1 for instance members. It then calls the matching
 * GuideManager member, pushes any results and returns how many values it pushed. Lua code can
 * reach these members only after Register has run on that state.
 */
using System;
using LuaInterface;

public class GuideManagerWrap
{
	public GuideManagerWrap()
	{
	}

	/// <summary>
	/// Cached once so that GetClassType can push the same Type object on every call.
	/// </summary>
	static Type classType = typeof(GuideManager);

	/// <summary>
	/// Binds every wrapper in this class to the given Lua state; the names in these tables are the
	/// names Lua code must use.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// Method table: each entry pairs a Lua-visible name with its callback. "New" is bound to
		// _CreateGuideManager rather than to a method of the same name, and GetClassType returns
		// the cached Type.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("UnForceExecute", UnForceExecute),
			new LuaMethod("ForceExecute", ForceExecute),
			new LuaMethod("FinishStep", FinishStep),
			new LuaMethod("InitTable", InitTable),
			new LuaMethod("IsGuideDemoFinish", IsGuideDemoFinish),
			new LuaMethod("IsFirstLevel", IsFirstLevel),
			new LuaMethod("IsSecondLevel", IsSecondLevel),
			new LuaMethod("IsScienceShow", IsScienceShow),
			new LuaMethod("IsGuideBGShow", IsGuideBGShow),
			new LuaMethod("IsInGuideLevel", IsInGuideLevel),
			new LuaMethod("IsInGuideFirstPhase", IsInGuideFirstPhase),
			new LuaMethod("IsInThreeOrFourLevelGuide", IsInThreeOrFourLevelGuide),
			new LuaMethod("AddEventListener", AddEventListener),
			new LuaMethod("RemoveEventListener", RemoveEventListener),
			new LuaMethod("GetStepDone", GetStepDone),
			new LuaMethod("GetOneStepDone", GetOneStepDone),
			new LuaMethod("IsCurrentStepDoing", IsCurrentStepDoing),
			new LuaMethod("GetStepDoing", GetStepDoing),
			new LuaMethod("SaveGuideDataToServer", SaveGuideDataToServer),
			new LuaMethod("FinishAllGuide", FinishAllGuide),
			new LuaMethod("InitGuideData", InitGuideData),
			new LuaMethod("Breath", Breath),
			new LuaMethod("IsInGuideProcess", IsInGuideProcess),
			new LuaMethod("IsSystemGuideCanDo", IsSystemGuideCanDo),
			new LuaMethod("ResetStepUndo", ResetStepUndo),
			new LuaMethod("ClearCurrentStepStateByIndex", ClearCurrentStepStateByIndex),
			new LuaMethod("ClearAllState", ClearAllState),
			new LuaMethod("AddFrameTrigger", AddFrameTrigger),
			new LuaMethod("SetStepDoneByIndex", SetStepDoneByIndex),
			new LuaMethod("SetStepUndoByIndex", SetStepUndoByIndex),
			new LuaMethod("New", _CreateGuideManager),
			new LuaMethod("GetClassType", GetClassType),
		};

		// Field table: the second argument is the getter and the third is the setter. BFinish,
		// Instance, BDataInit, ForceCall and UnForceCall are given no setter, so Lua can read them
		// but has no callback for assigning them.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("ResPreLoadDict", get_ResPreLoadDict, set_ResPreLoadDict),
			new LuaField("BFinish", get_BFinish, null),
			new LuaField("CurStep", get_CurStep, set_CurStep),
			new LuaField("BSkipGuide", get_BSkipGuide, set_BSkipGuide),
			new LuaField("BGuideLevel", get_BGuideLevel, set_BGuideLevel),
			new LuaField("Instance", get_Instance, null),
			new LuaField("BDataInit", get_BDataInit, null),
			new LuaField("ForceCall", get_ForceCall, null),
			new LuaField("UnForceCall", get_UnForceCall, null),
		};

		// Registers the library with System.Object passed as its base type, alongside the two
		// tables built above.
		LuaScriptMgr.RegisterLib(L, "GuideManager", typeof(GuideManager), regs, fields, typeof(System.Object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateGuideManager(IntPtr L)
	{
		// lua_gettop gives the number of arguments Lua passed, so a call such as
		// GuideManager.New() yields 0 here.
		int count = LuaDLL.lua_gettop(L);

		// Only the parameterless form is accepted; any argument at all, even nil, makes the count
		// non-zero and takes the error branch.
		if (count == 0)
		{
			GuideManager obj = new GuideManager();
			// PushObject hands the new managed object to Lua, and the 1 returned tells Lua that
			// one value was pushed.
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			// luaL_error raises a Lua error that the Lua caller sees, naming GuideManager.New.
			LuaDLL.luaL_error(L, "invalid arguments to method: GuideManager.New");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ResPreLoadDict(IntPtr L)
	{
		// Getter pattern shared by every instance field below: slot 1 holds the object being
		// indexed, and it is looked up as a managed object before the member is read.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GuideManager obj = (GuideManager)o;

		// A null result means slot 1 is not a GuideManager object, so an error is raised instead
		// of reading the field.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			// If slot 1 is a Lua table, the message reports an unknown member, since Lua indexed a
			// table with a name this wrapper handles only on objects. Any other type, including
			// nil, is reported as indexing a nil value.
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name ResPreLoadDict");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index ResPreLoadDict on a nil value");
			}
		}

		// PushObject is used here because ResPreLoadDict is an object reference; the scalar fields
		// below use Push.
		LuaScriptMgr.PushObject(L, obj.ResPreLoadDict);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_BFinish(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GuideManager obj = (GuideManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name BFinish");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index BFinish on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.BFinish);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_CurStep(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GuideManager obj = (GuideManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name CurStep");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index CurStep on a nil value");
			}
		}

		// CurStep is a uint on the C# side and reaches Lua as a number.
		LuaScriptMgr.Push(L, obj.CurStep);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_BSkipGuide(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GuideManager obj = (GuideManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name BSkipGuide");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index BSkipGuide on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.BSkipGuide);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_BGuideLevel(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GuideManager obj = (GuideManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name BGuideLevel");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index BGuideLevel on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.BGuideLevel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		// Instance is static, so the stack is never read and no null check runs. Whatever
		// GuideManager.Instance holds, including null, is pushed as is.
		LuaScriptMgr.PushObject(L, GuideManager.Instance);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_BDataInit(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GuideManager obj = (GuideManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name BDataInit");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index BDataInit on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.BDataInit);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ForceCall(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GuideManager obj = (GuideManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name ForceCall");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index ForceCall on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.ForceCall);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_UnForceCall(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GuideManager obj = (GuideManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name UnForceCall");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index UnForceCall on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.UnForceCall);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_ResPreLoadDict(IntPtr L)
	{
		// Setter pattern shared below: for a field assignment Lua passes the object, the key and
		// the new value, so slot 1 is the target and slot 3 is the value.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GuideManager obj = (GuideManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name ResPreLoadDict");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index ResPreLoadDict on a nil value");
			}
		}

		// GetNetObject checks that slot 3 holds a ResPreLoadDict before the cast assigns it.
		obj.ResPreLoadDict = (ResPreLoadDict)LuaScriptMgr.GetNetObject(L, 3, typeof(ResPreLoadDict));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_CurStep(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GuideManager obj = (GuideManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name CurStep");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index CurStep on a nil value");
			}
		}

		// Lua numbers are doubles, so the cast truncates toward zero. For example, assigning 3.7
		// from Lua stores CurStep = 3.
		obj.CurStep = (uint)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_BSkipGuide(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GuideManager obj = (GuideManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name BSkipGuide");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index BSkipGuide on a nil value");
			}
		}

		// GetBoolean reads slot 3 as the new BSkipGuide flag.
		obj.BSkipGuide = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_BGuideLevel(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GuideManager obj = (GuideManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name BGuideLevel");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index BGuideLevel on a nil value");
			}
		}

		// Same as BSkipGuide; slot 3 becomes BGuideLevel.
		obj.BGuideLevel = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UnForceExecute(IntPtr L)
	{
		// Method pattern shared below: the count includes self, so 3 means the instance plus two
		// arguments. Lua must call this with colon syntax, for example gm:UnForceExecute(a, b).
		LuaScriptMgr.CheckArgsCount(L, 3);
		// GetNetObjectSelf reads slot 1 as the receiver and uses the "GuideManager" name when
		// reporting a bad receiver.
		GuideManager obj = (GuideManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "GuideManager");
		// Both numeric arguments pass through an (int) cast, so fractional Lua values truncate
		// toward zero, for example 2.9 becomes 2.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		obj.UnForceExecute(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ForceExecute(IntPtr L)
	{
		// Same shape as UnForceExecute: self followed by two integer arguments, with nothing
		// returned to Lua.
		LuaScriptMgr.CheckArgsCount(L, 3);
		GuideManager obj = (GuideManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "GuideManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		obj.ForceExecute(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FinishStep(IntPtr L)
	{
		// Two slots: self plus one step value, truncated to int.
		LuaScriptMgr.CheckArgsCount(L, 2);
		GuideManager obj = (GuideManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "GuideManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.FinishStep(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int InitTable(IntPtr L)
	{
		// Self is the only argument; the call returns nothing to Lua.
		LuaScriptMgr.CheckArgsCount(L, 1);
		GuideManager obj = (GuideManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "GuideManager");
		obj.InitTable();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsGuideDemoFinish(IntPtr L)
	{
		// Boolean query pattern shared by the Is* wrappers below: self is the only argument, one
		// bool is pushed, and 1 is returned.
		LuaScriptMgr.CheckArgsCount(L, 1);
		GuideManager obj = (GuideManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "GuideManager");
		bool o = obj.IsGuideDemoFinish();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsFirstLevel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GuideManager obj = (GuideManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "GuideManager");
		bool o = obj.IsFirstLevel();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsSecondLevel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GuideManager obj = (GuideManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "GuideManager");
		bool o = obj.IsSecondLevel();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsScienceShow(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GuideManager obj = (GuideManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "GuideManager");
		bool o = obj.IsScienceShow();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsGuideBGShow(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GuideManager obj = (GuideManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "GuideManager");
		bool o = obj.IsGuideBGShow();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsInGuideLevel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GuideManager obj = (GuideManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "GuideManager");
		bool o = obj.IsInGuideLevel();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsInGuideFirstPhase(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GuideManager obj = (GuideManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "GuideManager");
		bool o = obj.IsInGuideFirstPhase();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsInThreeOrFourLevelGuide(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GuideManager obj = (GuideManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "GuideManager");
		bool o = obj.IsInThreeOrFourLevelGuide();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddEventListener(IntPtr L)
	{
		// Takes no arguments beyond self and pushes nothing back.
		LuaScriptMgr.CheckArgsCount(L, 1);
		GuideManager obj = (GuideManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "GuideManager");
		obj.AddEventListener();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RemoveEventListener(IntPtr L)
	{
		// The counterpart of AddEventListener, with the same stack shape.
		LuaScriptMgr.CheckArgsCount(L, 1);
		GuideManager obj = (GuideManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "GuideManager");
		obj.RemoveEventListener();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetStepDone(IntPtr L)
	{
		// Self plus one index; the bool result is pushed as the only return value.
		LuaScriptMgr.CheckArgsCount(L, 2);
		GuideManager obj = (GuideManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "GuideManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		bool o = obj.GetStepDone(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetOneStepDone(IntPtr L)
	{
		// Self plus two integer arguments, and the bool result is the only value returned.
		LuaScriptMgr.CheckArgsCount(L, 3);
		GuideManager obj = (GuideManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "GuideManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		bool o = obj.GetOneStepDone(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsCurrentStepDoing(IntPtr L)
	{
		// Self plus one integer; returns a single bool.
		LuaScriptMgr.CheckArgsCount(L, 2);
		GuideManager obj = (GuideManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "GuideManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		bool o = obj.IsCurrentStepDoing(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetStepDoing(IntPtr L)
	{
		// Self plus two integers; returns a single bool.
		LuaScriptMgr.CheckArgsCount(L, 3);
		GuideManager obj = (GuideManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "GuideManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		bool o = obj.GetStepDoing(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SaveGuideDataToServer(IntPtr L)
	{
		// This is a static call, so the count is 0. A colon call from Lua would pass the instance
		// as an extra argument and fail this check, which means Lua must use
		// GuideManager.SaveGuideDataToServer().
		LuaScriptMgr.CheckArgsCount(L, 0);
		GuideManager.SaveGuideDataToServer();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FinishAllGuide(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Self is the only argument; nothing is returned.
		GuideManager obj = (GuideManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "GuideManager");
		obj.FinishAllGuide();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int InitGuideData(IntPtr L)
	{
		// Self, an integer and a Lua array are expected in that order.
		LuaScriptMgr.CheckArgsCount(L, 3);
		GuideManager obj = (GuideManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "GuideManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		// GetArrayNumber<byte> converts the Lua array in slot 3 into a managed byte array before
		// it is passed on with the integer.
		byte[] arg1 = LuaScriptMgr.GetArrayNumber<byte>(L, 3);
		bool o = obj.InitGuideData(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Breath(IntPtr L)
	{
		// Self is the only argument; nothing is returned.
		LuaScriptMgr.CheckArgsCount(L, 1);
		GuideManager obj = (GuideManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "GuideManager");
		obj.Breath();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsInGuideProcess(IntPtr L)
	{
		// Single-bool query with no arguments beyond self.
		LuaScriptMgr.CheckArgsCount(L, 1);
		GuideManager obj = (GuideManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "GuideManager");
		bool o = obj.IsInGuideProcess();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsSystemGuideCanDo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		GuideManager obj = (GuideManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "GuideManager");
		// The argument is fetched as a managed object and unboxed rather than read with GetNumber,
		// because it is passed by ref below.
		int arg0 = (int)LuaScriptMgr.GetNetObject(L, 2, typeof(int));
		// The ref parameter may be changed by the call, and Lua has no by-reference arguments, so
		// the updated value is pushed back as a second return.
		bool o = obj.IsSystemGuideCanDo(ref arg0);
		LuaScriptMgr.Push(L, o);
		LuaScriptMgr.Push(L, arg0);
		// Two results reach Lua in this order: the bool, then the possibly updated integer, for
		// example local ok, v = gm:IsSystemGuideCanDo(x).
		return 2;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResetStepUndo(IntPtr L)
	{
		// Self plus one step value, truncated to int.
		LuaScriptMgr.CheckArgsCount(L, 2);
		GuideManager obj = (GuideManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "GuideManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.ResetStepUndo(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearCurrentStepStateByIndex(IntPtr L)
	{
		// Self plus two integer arguments; nothing is returned.
		LuaScriptMgr.CheckArgsCount(L, 3);
		GuideManager obj = (GuideManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "GuideManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		obj.ClearCurrentStepStateByIndex(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearAllState(IntPtr L)
	{
		// Self only; nothing is returned.
		LuaScriptMgr.CheckArgsCount(L, 1);
		GuideManager obj = (GuideManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "GuideManager");
		obj.ClearAllState();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddFrameTrigger(IntPtr L)
	{
		// Self plus one integer, truncated toward zero before the call.
		LuaScriptMgr.CheckArgsCount(L, 2);
		GuideManager obj = (GuideManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "GuideManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.AddFrameTrigger(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetStepDoneByIndex(IntPtr L)
	{
		// Self plus two integer arguments, both truncated by the cast.
		LuaScriptMgr.CheckArgsCount(L, 3);
		GuideManager obj = (GuideManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "GuideManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		obj.SetStepDoneByIndex(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetStepUndoByIndex(IntPtr L)
	{
		// Mirrors SetStepDoneByIndex, with the same argument count, order and truncation.
		LuaScriptMgr.CheckArgsCount(L, 3);
		GuideManager obj = (GuideManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "GuideManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		obj.SetStepUndoByIndex(arg0, arg1);
		return 0;
	}
}
