/*
 * Exposes the TownCmdMrg.PriorityEnum values to Lua as a library: Register binds each name in the
 * enums table to a callback that pushes the matching enum value, and IntToEnum turns a Lua number
 * into that enum. Each callback returns 1, the count of values it leaves on the Lua stack.
 */
using System;
using LuaInterface;

public class TownCmdMrg_PriorityEnumWrap
{
	public static void Register(IntPtr L)
	{
		LuaScriptMgr.RegisterLib(L, "TownCmdMrg.PriorityEnum", typeof(TownCmdMrg.PriorityEnum), enums);
	}

	/// <summary>
	/// Each entry pairs a Lua-visible name with its callback, so a new enum member needs both a
	/// getter and an entry here.
	/// </summary>
	static LuaMethod[] enums = new LuaMethod[]
	{
		new LuaMethod("PlayerLevelUp", GetPlayerLevelUp),
		new LuaMethod("RewardUI", GetRewardUI),
		new LuaMethod("LevelUpRewardUI", GetLevelUpRewardUI),
		new LuaMethod("ChangeNameUI", GetChangeNameUI),
		new LuaMethod("ContinuousGoodUI", GetContinuousGoodUI),
		new LuaMethod("IntToEnum", IntToEnum),
	};

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetPlayerLevelUp(IntPtr L)
	{
		LuaScriptMgr.Push(L, TownCmdMrg.PriorityEnum.PlayerLevelUp);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetRewardUI(IntPtr L)
	{
		LuaScriptMgr.Push(L, TownCmdMrg.PriorityEnum.RewardUI);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetLevelUpRewardUI(IntPtr L)
	{
		LuaScriptMgr.Push(L, TownCmdMrg.PriorityEnum.LevelUpRewardUI);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetChangeNameUI(IntPtr L)
	{
		LuaScriptMgr.Push(L, TownCmdMrg.PriorityEnum.ChangeNameUI);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetContinuousGoodUI(IntPtr L)
	{
		LuaScriptMgr.Push(L, TownCmdMrg.PriorityEnum.ContinuousGoodUI);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IntToEnum(IntPtr L)
	{
		// lua_tonumber yields a double, and the cast truncates toward zero, so 2.7 becomes 2.
		int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
		// The enum cast accepts any int, including values that match no named member.
		TownCmdMrg.PriorityEnum o = (TownCmdMrg.PriorityEnum)arg0;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
