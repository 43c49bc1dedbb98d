/*
 * Exposes the members of the Protocol.SeErrorCode enum to Lua scripts. Each named member has a
 * static getter callback that pushes that member onto the Lua stack. The name-to-callback table is
 * passed to LuaScriptMgr.RegisterLib by Register under the name "Protocol.SeErrorCode". IntToEnum
 * turns a Lua number back into an enum value. No state is kept beyond the static table, so
 * Register is the only setup step for a given Lua state.
 */
using System;
using LuaInterface;

public class Protocol_SeErrorCodeWrap
{
	/// <summary>
	/// Empty constructor; every member that Lua uses is static, so an instance is never needed for
	/// registration or for the callbacks.
	/// </summary>
	public Protocol_SeErrorCodeWrap()
	{
	}

	/// <summary>
	/// Pairs each Lua-visible name with the callback Lua calls for it: 48 enum getters and
	/// IntToEnum. The strings repeat the enum member spellings exactly, including
	/// SEC_BOSS_NOT_EXSIT and SEC_NO_CHALLENG, so Lua code must use those spellings. A new enum
	/// member needs both a getter method and an entry here; a getter without an entry cannot be
	/// reached from Lua.
	/// </summary>
	private static LuaMethod[] enums = new LuaMethod[]
	{
		new LuaMethod("SEC_OK", GetSEC_OK),
		new LuaMethod("SEC_NO_GOLD", GetSEC_NO_GOLD),
		new LuaMethod("SEC_NO_STAR", GetSEC_NO_STAR),
		new LuaMethod("SEC_NO_DIAMOND", GetSEC_NO_DIAMOND),
		new LuaMethod("SEC_NOT_LEVELUPING", GetSEC_NOT_LEVELUPING),
		new LuaMethod("SEC_NOT_SYNC", GetSEC_NOT_SYNC),
		new LuaMethod("SEC_OTHER_LOGIN", GetSEC_OTHER_LOGIN),
		new LuaMethod("SEC_NO_NEED_SCIENCE", GetSEC_NO_NEED_SCIENCE),
		new LuaMethod("SEC_NO_UNIT", GetSEC_NO_UNIT),
		new LuaMethod("SEC_NO_HERO", GetSEC_NO_HERO),
		new LuaMethod("SEC_NO_MAGIC", GetSEC_NO_MAGIC),
		new LuaMethod("SEC_NO_LOADED", GetSEC_NO_LOADED),
		new LuaMethod("SEC_RACING", GetSEC_RACING),
		new LuaMethod("SEC_MATCHING", GetSEC_MATCHING),
		new LuaMethod("SEC_UNLOCK_BARRIER", GetSEC_UNLOCK_BARRIER),
		new LuaMethod("SEC_NO_POWER", GetSEC_NO_POWER),
		new LuaMethod("SEC_HAS_MAGIC", GetSEC_HAS_MAGIC),
		new LuaMethod("SEC_HAS_HERO", GetSEC_HAS_HERO),
		new LuaMethod("SEC_UNKNOWN_MAGIC", GetSEC_UNKNOWN_MAGIC),
		new LuaMethod("SEC_UNKNOWN_HERO", GetSEC_UNKNOWN_HERO),
		new LuaMethod("SEC_LEVEL_LIMIT", GetSEC_LEVEL_LIMIT),
		new LuaMethod("SEC_HAS_LEVELUPING", GetSEC_HAS_LEVELUPING),
		new LuaMethod("SEC_NO_SCIENCE", GetSEC_NO_SCIENCE),
		new LuaMethod("SEC_RESET_SCIENCE", GetSEC_RESET_SCIENCE),
		new LuaMethod("SEC_NO_PLAYER", GetSEC_NO_PLAYER),
		new LuaMethod("SEC_NO_CONDITION", GetSEC_NO_CONDITION),
		new LuaMethod("SEC_HAS_BEEN_FRIEND", GetSEC_HAS_BEEN_FRIEND),
		new LuaMethod("SEC_HAS_REQ", GetSEC_HAS_REQ),
		new LuaMethod("SEC_BAN_IP", GetSEC_BAN_IP),
		new LuaMethod("SEC_CHALLENGING", GetSEC_CHALLENGING),
		new LuaMethod("SEC_NO_CHALLENG", GetSEC_NO_CHALLENG),
		new LuaMethod("SEC_IN_ROOM", GetSEC_IN_ROOM),
		new LuaMethod("SEC_TARGET_BUSY", GetSEC_TARGET_BUSY),
		new LuaMethod("SEC_NO_ITEM", GetSEC_NO_ITEM),
		new LuaMethod("SEC_ITEM_CANT_USE", GetSEC_ITEM_CANT_USE),
		new LuaMethod("SEC_NO_LEVEL", GetSEC_NO_LEVEL),
		new LuaMethod("SEC_NOT_ENOUGH_ITEM", GetSEC_NOT_ENOUGH_ITEM),
		new LuaMethod("SEC_HAS_UNIT", GetSEC_HAS_UNIT),
		new LuaMethod("SEC_NEED_OTHER_FEATURE", GetSEC_NEED_OTHER_FEATURE),
		new LuaMethod("SEC_NO_ROOM", GetSEC_NO_ROOM),
		new LuaMethod("SEC_NOT_LEADER", GetSEC_NOT_LEADER),
		new LuaMethod("SEC_TOO_MANY_PLAYER", GetSEC_TOO_MANY_PLAYER),
		new LuaMethod("SEC_TAR_LEVEL_NOT_ENOUGH", GetSEC_TAR_LEVEL_NOT_ENOUGH),
		new LuaMethod("SEC_BOSS_NOT_EXSIT", GetSEC_BOSS_NOT_EXSIT),
		new LuaMethod("SEC_BOSS_IN_CD", GetSEC_BOSS_IN_CD),
		new LuaMethod("SEC_BOSS_NOT_IN_TIME", GetSEC_BOSS_NOT_IN_TIME),
		new LuaMethod("SEC_BOSS_DIE", GetSEC_BOSS_DIE),
		new LuaMethod("SEC_BARRIER_LIMIT", GetSEC_BARRIER_LIMIT),
		new LuaMethod("IntToEnum", IntToEnum),
	};

	/// <summary>
	/// L is the native Lua state pointer; the table is registered into whichever state is passed,
	/// so each Lua state that needs these names must be passed here.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// Passes the enum's Type together with the table, which lets LuaScriptMgr associate the
		// library name with Protocol.SeErrorCode, not just with a set of loose functions.
		LuaScriptMgr.RegisterLib(L, "Protocol.SeErrorCode", typeof(Protocol.SeErrorCode), enums);
	}

	/// <summary>
	/// Lua calls into managed code through a native function pointer, and under ahead-of-time
	/// compilation Mono needs this attribute on a static method to build that entry point. The
	/// callback signature is int(IntPtr), matching LuaCSFunction.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_OK(IntPtr L)
	{
		// None of the getters read arguments from the Lua stack; anything the caller passes is
		// left in place and the enum value is pushed above it.
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_OK);
		// The return count tells Lua how many values at the top of the stack are results; 1 means
		// only the value just pushed is returned to the script.
		return 1;
	}

	/// <summary>
	/// Same single-value pattern as GetSEC_OK; only the pushed member differs, and the other
	/// getters below follow it unchanged.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_NO_GOLD(IntPtr L)
	{
		// LuaScriptMgr.Push is given the typed enum, not an int, so the overload chosen for the
		// enum type decides how the value appears in Lua.
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_NO_GOLD);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_NO_STAR(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_NO_STAR);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_NO_DIAMOND(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_NO_DIAMOND);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_NOT_LEVELUPING(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_NOT_LEVELUPING);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_NOT_SYNC(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_NOT_SYNC);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_OTHER_LOGIN(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_OTHER_LOGIN);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_NO_NEED_SCIENCE(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_NO_NEED_SCIENCE);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_NO_UNIT(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_NO_UNIT);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_NO_HERO(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_NO_HERO);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_NO_MAGIC(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_NO_MAGIC);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_NO_LOADED(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_NO_LOADED);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_RACING(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_RACING);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_MATCHING(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_MATCHING);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_UNLOCK_BARRIER(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_UNLOCK_BARRIER);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_NO_POWER(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_NO_POWER);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_HAS_MAGIC(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_HAS_MAGIC);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_HAS_HERO(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_HAS_HERO);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_UNKNOWN_MAGIC(IntPtr L)
	{
		// Enum members are compile-time constants in C#, so the number behind each pushed member
		// is the one the enum had when this class was compiled.
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_UNKNOWN_MAGIC);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_UNKNOWN_HERO(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_UNKNOWN_HERO);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_LEVEL_LIMIT(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_LEVEL_LIMIT);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_HAS_LEVELUPING(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_HAS_LEVELUPING);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_NO_SCIENCE(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_NO_SCIENCE);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_RESET_SCIENCE(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_RESET_SCIENCE);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_NO_PLAYER(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_NO_PLAYER);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_NO_CONDITION(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_NO_CONDITION);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_HAS_BEEN_FRIEND(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_HAS_BEEN_FRIEND);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_HAS_REQ(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_HAS_REQ);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_BAN_IP(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_BAN_IP);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_CHALLENGING(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_CHALLENGING);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_NO_CHALLENG(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_NO_CHALLENG);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_IN_ROOM(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_IN_ROOM);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_TARGET_BUSY(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_TARGET_BUSY);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_NO_ITEM(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_NO_ITEM);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_ITEM_CANT_USE(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_ITEM_CANT_USE);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_NO_LEVEL(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_NO_LEVEL);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_NOT_ENOUGH_ITEM(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_NOT_ENOUGH_ITEM);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_HAS_UNIT(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_HAS_UNIT);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_NEED_OTHER_FEATURE(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_NEED_OTHER_FEATURE);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_NO_ROOM(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_NO_ROOM);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_NOT_LEADER(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_NOT_LEADER);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_TOO_MANY_PLAYER(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_TOO_MANY_PLAYER);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_TAR_LEVEL_NOT_ENOUGH(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_TAR_LEVEL_NOT_ENOUGH);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_BOSS_NOT_EXSIT(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_BOSS_NOT_EXSIT);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_BOSS_IN_CD(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_BOSS_IN_CD);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_BOSS_NOT_IN_TIME(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_BOSS_NOT_IN_TIME);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_BOSS_DIE(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_BOSS_DIE);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSEC_BARRIER_LIMIT(IntPtr L)
	{
		// The last getter in the table; IntToEnum is the only registered function that reads from
		// the Lua stack.
		LuaScriptMgr.Push(L, Protocol.SeErrorCode.SEC_BARRIER_LIMIT);
		return 1;
	}

	/// <summary>
	/// Reverse direction of the getters: takes a number from Lua and returns the matching
	/// SeErrorCode, so script code can turn a raw number into the same kind of value the getters
	/// push.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int IntToEnum(IntPtr L)
	{
		// lua_tonumber yields a double, and the cast to int truncates toward zero: 3.7 becomes 3
		// and -1.5 becomes -1. With the standard Lua API, a missing or non-numeric first argument
		// reads as 0, which becomes enum value 0.
		int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
		// A C# enum cast does not check that the number names a member, so an out-of-range value
		// such as 9999 gives a SeErrorCode with no named member instead of an exception.
		Protocol.SeErrorCode o = (Protocol.SeErrorCode)arg0;
		// The result goes through the same Push overload as the getters, so a value from IntToEnum
		// has the same form in Lua as one read from a named member.
		LuaScriptMgr.Push(L, o);
		// The argument stays at stack index 1 under the result; returning 1 makes Lua take only
		// the topmost value, the enum.
		return 1;
	}
}
