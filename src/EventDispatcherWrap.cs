/*
 * Exposes EventDispatcher to Lua scripts. Register pairs Lua method names with static callbacks
 * and passes them to LuaScriptMgr.RegisterLib, with no fields and object as the base type. Each
 * callback reads its arguments from the Lua stack, calls the dispatcher, and returns how many
 * values it pushed. Lua cannot construct the class, so scripts get an instance through
 * GetInstance.
 */
using LuaInterface;

public class EventDispatcherWrap {
	/// <summary>
	/// Cached once and pushed by GetClassType.
	/// </summary>
	static System.Type classType = typeof(EventDispatcher);
	public static void Register(System.IntPtr L) {
		LuaMethod[] regs = new LuaMethod[]{
			new LuaMethod("GetInstance", GetInstance),
			new LuaMethod("AddEventListener", AddEventListener),
			new LuaMethod("RemoveEventListener", RemoveEventListener),
			new LuaMethod("DispatchEvent", DispatchEvent),
			new LuaMethod("New", _CreateEventDispatcher),
			new LuaMethod("GetClassType", GetClassType),
		};
		LuaField[] fields = new LuaField[]{
		};

		LuaScriptMgr.RegisterLib(L, "EventDispatcher", typeof(EventDispatcher), regs, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateEventDispatcher(System.IntPtr L) {
		// luaL_error raises a Lua error, so the return only satisfies the compiler.
		LuaDLL.luaL_error(L, "EventDispatcher class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(System.IntPtr L) {
		LuaScriptMgr.Push(L, classType);
		// Returns 1 because one value, the type, was pushed.
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetInstance(System.IntPtr L) {
		// Called with a dot, not a colon, because it takes no self.
		LuaScriptMgr.CheckArgsCount(L, 0);
		EventDispatcher obj = EventDispatcher.GetInstance();
		LuaScriptMgr.PushObject(L, obj);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddEventListener(System.IntPtr L) {
		// The count of 2 includes self at index 1, so Lua calls this with colon syntax and passes
		// one listener argument.
		LuaScriptMgr.CheckArgsCount(L, 2);
		EventDispatcher obj = (EventDispatcher)LuaScriptMgr.GetNetObjectSelf(L, 1, "EventDispatcher");
		object arg0 = LuaScriptMgr.GetVarObject(L, 2);
		obj.AddEventListener(arg0);
		// Returns 0 because nothing is pushed back to Lua.
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RemoveEventListener(System.IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		EventDispatcher obj = (EventDispatcher)LuaScriptMgr.GetNetObjectSelf(L, 1, "EventDispatcher");
		object arg0 = LuaScriptMgr.GetVarObject(L, 2);
		obj.RemoveEventListener(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DispatchEvent(System.IntPtr L) {
		// The count covers every stack slot, including self.
		int count = LuaDLL.lua_gettop(L);

		// Exactly two arguments go to the instance call when the first is an EventDispatcher, so Lua must
		// call this with colon syntax.
		if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(EventDispatcher), typeof(string))) {
			EventDispatcher obj = (EventDispatcher)LuaScriptMgr.GetNetObjectSelf(L, 1, "EventDispatcher");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			obj.DispatchEvent(arg0);
			return 0;
		}
		else if (LuaScriptMgr.CheckTypes(L, 1, typeof(EventDispatcher), typeof(string)) && LuaScriptMgr.CheckParamsType(L, typeof(object), 3, count - 2)) {
			EventDispatcher obj = (EventDispatcher)LuaScriptMgr.GetNetObjectSelf(L, 1, "EventDispatcher");
			string arg0 = LuaScriptMgr.GetString(L, 2);
			object[] arg1 = LuaScriptMgr.GetParamsObject(L, 3, count - 2);
			obj.DispatchEvent(arg0, arg1);
			return 0;
		}
		else if (LuaScriptMgr.CheckTypes(L, 1, typeof(object), typeof(string)) && LuaScriptMgr.CheckParamsType(L, typeof(object), 3, count - 2)) {
			object arg0 = LuaScriptMgr.GetVarObject(L, 1);
			string arg1 = LuaScriptMgr.GetString(L, 2);
			object[] arg2 = LuaScriptMgr.GetParamsObject(L, 3, count - 2);
			EventDispatcher.DispatchEvent(arg0, arg1, arg2);
			return 0;
		}

		// No branch matched, so a Lua error is raised.
		LuaDLL.luaL_error(L, "invalid arguments to method: EventDispatcher.DispatchEvent");
		return 0;
	}
}
