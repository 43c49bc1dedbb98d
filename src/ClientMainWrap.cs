/*
 * Exposes ClientMain to Lua scripts through the LuaInterface binding layer. Register builds one
 * table of method callbacks and one of field accessors and passes both to LuaScriptMgr.RegisterLib
 * under the Lua name "ClientMain". Each callback reads its arguments from the Lua stack of state
 * L, where the ClientMain instance sits at index 1. It then calls the matching ClientMain member,
 * pushes any result and returns the number of values pushed. Field getters and setters share the
 * same null check, which raises a Lua error worded differently for a table receiver and for a nil
 * one. Setters take the new value from stack index 3, not index 2.
 */
using UnityEngine;
using System;
using LuaInterface;

public class ClientMainWrap
{
	/// <summary>
	/// Cached once per class load so that GetClassType can push the same System.Type on every call
	/// without repeating typeof.
	/// </summary>
	private static Type classType = typeof(ClientMain);

	public static void Register(IntPtr L)
	{
		// Maps each Lua-visible name to its static callback. "New" is bound to the constructor
		// wrapper and "GetClassType" to the type accessor, so Lua code reaches both through the
		// same table as the instance methods.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("InitBaseData", InitBaseData),
			new LuaMethod("Init", Init),
			new LuaMethod("GoToLogin", GoToLogin),
			new LuaMethod("Breath", Breath),
			new LuaMethod("StartGame", StartGame),
			new LuaMethod("GetRandHeroByUnlockDiamond", GetRandHeroByUnlockDiamond),
			new LuaMethod("SendSartGame", SendSartGame),
			new LuaMethod("EnterSecondLearnMap", EnterSecondLearnMap),
			new LuaMethod("NewPlayerLearMap", NewPlayerLearMap),
			new LuaMethod("ReturnPVPorPVE", ReturnPVPorPVE),
			new LuaMethod("Send", Send),
			new LuaMethod("SetDebugText", SetDebugText),
			new LuaMethod("PrePVPGameStart", PrePVPGameStart),
			new LuaMethod("ScreenPointRayWorld", ScreenPointRayWorld),
			new LuaMethod("SetAllGameButtonCantClick", SetAllGameButtonCantClick),
			new LuaMethod("GameOver", GameOver),
			new LuaMethod("OnGameOver", OnGameOver),
			new LuaMethod("New", _CreateClientMain),
			new LuaMethod("GetClassType", GetClassType),
		};

		// Each entry gives a Lua field name, its getter and its setter. A null setter, as for
		// LbDebegText, GoSceneRoot and ScCamera, leaves that field without a write callback, so
		// Lua can read it but has no registered way to assign it.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("m_UIMain", get_m_UIMain, set_m_UIMain),
			new LuaField("m_mLogic", get_m_mLogic, set_m_mLogic),
			new LuaField("IsChallenge", get_IsChallenge, set_IsChallenge),
			new LuaField("ChallengeType", get_ChallengeType, set_ChallengeType),
			new LuaField("BAppcationPause", get_BAppcationPause, set_BAppcationPause),
			new LuaField("LbDebegText", get_LbDebegText, null),
			new LuaField("ICurCountTime", get_ICurCountTime, set_ICurCountTime),
			new LuaField("GoSceneRoot", get_GoSceneRoot, null),
			new LuaField("ScCamera", get_ScCamera, null),
			new LuaField("EGameState", get_EGameState, set_EGameState),
			new LuaField("ETownState", get_ETownState, set_ETownState),
		};

		// Publishes the methods and fields together under the global name "ClientMain". Every
		// callback named in the two arrays must exist with the LuaCSFunction signature for this
		// call to compile.
		LuaScriptMgr.RegisterLib(L, "ClientMain", typeof(ClientMain), regs, fields, null);
	}

	/// <summary>
	/// The MonoPInvokeCallback attribute lets ahead-of-time compiled runtimes call this static
	/// method from native Lua code. Every callback in this class carries it.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int _CreateClientMain(IntPtr L)
	{
		// lua_gettop gives the number of values on the stack, which here equals the number of
		// arguments passed to ClientMain.New.
		int count = LuaDLL.lua_gettop(L);

		// Only the zero-argument form is accepted. ClientMain.New() gives a count of 0 and builds
		// an instance, while ClientMain.New(5) gives 1 and takes the error branch.
		if (count == 0)
		{
			ClientMain obj = new ClientMain();
			LuaScriptMgr.PushObject(L, obj);
			// Returning 1 tells Lua that exactly one value, the new object, was left on the stack
			// as the result.
			return 1;
		}
		else
		{
			// In the standard Lua C API, luaL_error raises the error and does not return normally.
			// The following return only satisfies the C# compiler.
			LuaDLL.luaL_error(L, "invalid arguments to method: ClientMain.New");
			return 0;
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetClassType(IntPtr L)
	{
		// Pushes the System.Type object itself, not an instance, so Lua receives a handle to the
		// ClientMain type.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_m_UIMain(IntPtr L)
	{
		// Fetches whatever Lua passed as the receiver at index 1. The cast gives null when nothing
		// usable was found there.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ClientMain obj = (ClientMain)o;

		// The error message depends on the Lua type at index 1. A plain table means the member
		// does not exist on it, and anything else is reported as indexing a nil value.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name m_UIMain");
			else
				LuaDLL.luaL_error(L, "attempt to index m_UIMain on a nil value");
		}

		// Pushes the current UIMain reference as the single return value.
		LuaScriptMgr.Push(L, obj.m_UIMain);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_m_mLogic(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ClientMain obj = (ClientMain)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name m_mLogic");
			else
				LuaDLL.luaL_error(L, "attempt to index m_mLogic on a nil value");
		}

		// Uses PushObject rather than Push for the Logic.BeMain value, the one getter here that
		// goes through the generic object path.
		LuaScriptMgr.PushObject(L, obj.m_mLogic);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_IsChallenge(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ClientMain obj = (ClientMain)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name IsChallenge");
			else
				LuaDLL.luaL_error(L, "attempt to index IsChallenge on a nil value");
		}

		// The bool is pushed as a Lua boolean.
		LuaScriptMgr.Push(L, obj.IsChallenge);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_ChallengeType(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ClientMain obj = (ClientMain)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name ChallengeType");
			else
				LuaDLL.luaL_error(L, "attempt to index ChallengeType on a nil value");
		}

		// The Enum_Challenge value is pushed through the enum overload of Push.
		LuaScriptMgr.Push(L, obj.ChallengeType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_BAppcationPause(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ClientMain obj = (ClientMain)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name BAppcationPause");
			else
				LuaDLL.luaL_error(L, "attempt to index BAppcationPause on a nil value");
		}

		LuaScriptMgr.Push(L, obj.BAppcationPause);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_LbDebegText(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ClientMain obj = (ClientMain)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name LbDebegText");
			else
				LuaDLL.luaL_error(L, "attempt to index LbDebegText on a nil value");
		}

		LuaScriptMgr.Push(L, obj.LbDebegText);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_ICurCountTime(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ClientMain obj = (ClientMain)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name ICurCountTime");
			else
				LuaDLL.luaL_error(L, "attempt to index ICurCountTime on a nil value");
		}

		// The int is pushed as a Lua number.
		LuaScriptMgr.Push(L, obj.ICurCountTime);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_GoSceneRoot(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ClientMain obj = (ClientMain)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name GoSceneRoot");
			else
				LuaDLL.luaL_error(L, "attempt to index GoSceneRoot on a nil value");
		}

		// GoSceneRoot is read-only from Lua because its LuaField entry has no setter.
		LuaScriptMgr.Push(L, obj.GoSceneRoot);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_ScCamera(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ClientMain obj = (ClientMain)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name ScCamera");
			else
				LuaDLL.luaL_error(L, "attempt to index ScCamera on a nil value");
		}

		LuaScriptMgr.Push(L, obj.ScCamera);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_EGameState(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ClientMain obj = (ClientMain)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name EGameState");
			else
				LuaDLL.luaL_error(L, "attempt to index EGameState on a nil value");
		}

		// EGameState and ETownState are pushed the same way, and each pairs with a setter that
		// casts the incoming value back to its enum type.
		LuaScriptMgr.Push(L, obj.EGameState);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_ETownState(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ClientMain obj = (ClientMain)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name ETownState");
			else
				LuaDLL.luaL_error(L, "attempt to index ETownState on a nil value");
		}

		LuaScriptMgr.Push(L, obj.ETownState);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_m_UIMain(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ClientMain obj = (ClientMain)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name m_UIMain");
			else
				LuaDLL.luaL_error(L, "attempt to index m_UIMain on a nil value");
		}

		// Stack index 3 holds the assigned value, as in a Lua assignment handler that receives
		// object, key and value. GetUnityObject fetches it as a UIMain.
		obj.m_UIMain = (UIMain)LuaScriptMgr.GetUnityObject(L, 3, typeof(UIMain));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_m_mLogic(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ClientMain obj = (ClientMain)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name m_mLogic");
			else
				LuaDLL.luaL_error(L, "attempt to index m_mLogic on a nil value");
		}

		// Logic.BeMain is not fetched with GetUnityObject but with GetNetObject, the general
		// object reader, and the result is cast to that type.
		obj.m_mLogic = (Logic.BeMain)LuaScriptMgr.GetNetObject(L, 3, typeof(Logic.BeMain));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_IsChallenge(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ClientMain obj = (ClientMain)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name IsChallenge");
			else
				LuaDLL.luaL_error(L, "attempt to index IsChallenge on a nil value");
		}

		// Reads the Lua value at index 3 as a C# bool.
		obj.IsChallenge = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_ChallengeType(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ClientMain obj = (ClientMain)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name ChallengeType");
			else
				LuaDLL.luaL_error(L, "attempt to index ChallengeType on a nil value");
		}

		// The enum arrives as a boxed object from GetNetObject and is unboxed to Enum_Challenge by
		// the cast.
		obj.ChallengeType = (Enum_Challenge)LuaScriptMgr.GetNetObject(L, 3, typeof(Enum_Challenge));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_BAppcationPause(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ClientMain obj = (ClientMain)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name BAppcationPause");
			else
				LuaDLL.luaL_error(L, "attempt to index BAppcationPause on a nil value");
		}

		obj.BAppcationPause = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_ICurCountTime(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ClientMain obj = (ClientMain)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name ICurCountTime");
			else
				LuaDLL.luaL_error(L, "attempt to index ICurCountTime on a nil value");
		}

		// GetNumber returns a double, and the cast truncates toward zero: 2.9 becomes 2 and -2.9
		// becomes -2. In unchecked C#, values outside the int range give no defined result.
		obj.ICurCountTime = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_EGameState(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ClientMain obj = (ClientMain)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name EGameState");
			else
				LuaDLL.luaL_error(L, "attempt to index EGameState on a nil value");
		}

		// As with ChallengeType, the boxed value read from index 3 is unboxed to GameState.
		obj.EGameState = (GameState)LuaScriptMgr.GetNetObject(L, 3, typeof(GameState));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_ETownState(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ClientMain obj = (ClientMain)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name ETownState");
			else
				LuaDLL.luaL_error(L, "attempt to index ETownState on a nil value");
		}

		// Same pattern for TownState, reading the value at index 3.
		obj.ETownState = (TownState)LuaScriptMgr.GetNetObject(L, 3, typeof(TownState));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int InitBaseData(IntPtr L)
	{
		// Expects only the receiver, which Lua supplies when the call uses colon syntax, as in
		// cm:InitBaseData(). A call with extra arguments fails the count check.
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Reads the instance at index 1 by way of GetNetObjectSelf, which is given the type name
		// "ClientMain". All the method wrappers below fetch their receiver the same way.
		ClientMain obj = (ClientMain)LuaScriptMgr.GetNetObjectSelf(L, 1, "ClientMain");
		obj.InitBaseData();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Init(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		ClientMain obj = (ClientMain)LuaScriptMgr.GetNetObjectSelf(L, 1, "ClientMain");
		obj.Init();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GoToLogin(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		ClientMain obj = (ClientMain)LuaScriptMgr.GetNetObjectSelf(L, 1, "ClientMain");
		obj.GoToLogin();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Breath(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		ClientMain obj = (ClientMain)LuaScriptMgr.GetNetObjectSelf(L, 1, "ClientMain");
		obj.Breath();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int StartGame(IntPtr L)
	{
		// Two stack slots are required: the receiver and the GameObject handed to StartGame.
		LuaScriptMgr.CheckArgsCount(L, 2);
		ClientMain obj = (ClientMain)LuaScriptMgr.GetNetObjectSelf(L, 1, "ClientMain");
		// The GameObject argument is read from index 2 with GetUnityObject, the reader used here
		// for Unity objects.
		GameObject arg0 = (GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(GameObject));
		obj.StartGame(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetRandHeroByUnlockDiamond(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		ClientMain obj = (ClientMain)LuaScriptMgr.GetNetObjectSelf(L, 1, "ClientMain");
		// The int result is pushed, and the wrapper returns 1 so that Lua receives it as the
		// call's value.
		int o = obj.GetRandHeroByUnlockDiamond();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SendSartGame(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		ClientMain obj = (ClientMain)LuaScriptMgr.GetNetObjectSelf(L, 1, "ClientMain");
		obj.SendSartGame();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int EnterSecondLearnMap(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		ClientMain obj = (ClientMain)LuaScriptMgr.GetNetObjectSelf(L, 1, "ClientMain");
		obj.EnterSecondLearnMap();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int NewPlayerLearMap(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		ClientMain obj = (ClientMain)LuaScriptMgr.GetNetObjectSelf(L, 1, "ClientMain");
		obj.NewPlayerLearMap();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ReturnPVPorPVE(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		ClientMain obj = (ClientMain)LuaScriptMgr.GetNetObjectSelf(L, 1, "ClientMain");
		obj.ReturnPVPorPVE();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Send(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		ClientMain obj = (ClientMain)LuaScriptMgr.GetNetObjectSelf(L, 1, "ClientMain");
		// Send takes no arguments beyond the receiver, so any payload must already be held by the
		// instance.
		obj.Send();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetDebugText(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		ClientMain obj = (ClientMain)LuaScriptMgr.GetNetObjectSelf(L, 1, "ClientMain");
		// Index 2 is read as a string with GetLuaString and passed straight to SetDebugText.
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.SetDebugText(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PrePVPGameStart(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		ClientMain obj = (ClientMain)LuaScriptMgr.GetNetObjectSelf(L, 1, "ClientMain");
		obj.PrePVPGameStart();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ScreenPointRayWorld(IntPtr L)
	{
		// Three slots are required: the receiver followed by two numbers, x at index 2 and y at
		// index 3.
		LuaScriptMgr.CheckArgsCount(L, 3);
		ClientMain obj = (ClientMain)LuaScriptMgr.GetNetObjectSelf(L, 1, "ClientMain");
		// Each double from Lua is narrowed to a float before the call.
		float arg0 = (float)LuaScriptMgr.GetNumber(L, 2);
		float arg1 = (float)LuaScriptMgr.GetNumber(L, 3);
		Vector2 o = obj.ScreenPointRayWorld(arg0,arg1);
		// The Vector2 result is pushed as one value, so the wrapper returns 1.
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetAllGameButtonCantClick(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		ClientMain obj = (ClientMain)LuaScriptMgr.GetNetObjectSelf(L, 1, "ClientMain");
		// Reads the flag at index 2 as a bool and forwards it unchanged.
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		obj.SetAllGameButtonCantClick(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GameOver(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		ClientMain obj = (ClientMain)LuaScriptMgr.GetNetObjectSelf(L, 1, "ClientMain");
		// The number at index 2 is truncated to int just as in set_ICurCountTime, so 1.7 reaches
		// GameOver as 1.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.GameOver(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnGameOver(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		ClientMain obj = (ClientMain)LuaScriptMgr.GetNetObjectSelf(L, 1, "ClientMain");
		// OnGameOver reads its argument the same way as GameOver, truncating the number at index 2
		// to an int, but calls a different ClientMain method.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.OnGameOver(arg0);
		return 0;
	}
}
