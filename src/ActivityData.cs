/*
 * Gathers player figures for the Lua activity layer: gem count, level, unlocked unit and hero
 * counts, draw counts and seconds since the login clock was last reset, each read from another
 * manager. It also passes expedition unit choices between Lua and ExpeditionMgr and turns Lua item
 * tables into reward displays. ActivityDataUpdate is a timed event that asks Lua for the next
 * day's activities and restarts the login clock.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using Client;
using Logic;

public class ActivityDataMgr
{
        /// <summary>
        /// Start of the span GetLoginTime measures; until ResetLoginTime runs it holds DateTime's
        /// default value.
        /// </summary>
        public DateTime m_LoginTime = new DateTime();
        /// <summary>
        /// Created eagerly when the type is first used, so Instance is never null.
        /// </summary>
        private static ActivityDataMgr m_ActivityDataMgr = new ActivityDataMgr();

        public static ActivityDataMgr Instance
        {
            get { return m_ActivityDataMgr; }
        }

        public int GetGemCount()
        {
            return Singleton<CharacterDataMgr>.Instance.GetDiamond();
        }
        public int GetLoginTime()
        {
            // Fractional seconds are dropped by the int cast, e.g. 90.8 seconds gives 90.
            return (int)TimeManager.Now.Subtract(m_LoginTime).TotalSeconds;
        }
        public void ResetLoginTime()
        {
            m_LoginTime = TimeManager.Now;
        }
        public int GetUnlockUnitCount()
        {
            return Singleton<ArmsDataMgr>.Instance.UnLockData.Count;
        }
        public int GetUnlockHeroCount()
        {
            return Singleton<CharacterHeroMgr>.Instance.GetHeroCnt();
        }
        public int GetPlayerLevel()
        {
            return Singleton<CharacterDataMgr>.Instance.GetLevel();
        }

        public int GetGemLuckDrawCount()
        {
            return LuckDrawMgr.Instance.GemLuckDrawCount;
        }

        public int GetGoldLuckDrawCount()
        {
            return LuckDrawMgr.Instance.GoldLuckDrawCount;
        }

        public int[] GetExpeditionArmsData()
        {
           // An empty selection still yields three slots. E.g. an empty list gives {0, 0, 0}; a
           // list [5, 7] gives {5, 7}, since the length then equals the list count and every slot
           // is copied.
           int unitCount = Singleton<ExpeditionMgr>.Instance.SelectArmsList.Count > 0 ? Singleton<ExpeditionMgr>.Instance.SelectArmsList.Count : 3;
           int[] tableArmsData = new int[unitCount];
           for (int iIndex = 0; iIndex < tableArmsData.Length; iIndex++)
           {
               if (Singleton<ExpeditionMgr>.Instance.SelectArmsList.Count > iIndex)
               {
                   tableArmsData[iIndex] = Singleton<ExpeditionMgr>.Instance.SelectArmsList[iIndex];
               }
               else
               {
                   tableArmsData[iIndex] = 0;
               }
           }
           return tableArmsData;
        }

        public uint GetExpeditionLevel()
        {
            return Singleton<ExpeditionMgr>.Instance.ULocalMapID;
        }
        
        public void SetExpeditionArmsData(LuaTable armtable, int leveltable)
        {
          Singleton<ExpeditionMgr>.Instance.SetExpeditionLuaArmsData(armtable, leveltable);
        }
    /// <summary>
    /// 领取在线奖励
    /// </summary>
        public void ShowOnlineReward(LuaTable ItemID, LuaTable ItemCount)
        {
            // Emptied first so earlier results don't show alongside this reward.
            SingletonBehaviour<ItemResultManager>.Instance.ClearResultItem();
            // Lua tables are indexed from 1, so the loop runs 1..Count; ItemCount needs an entry
            // at every index ItemID has.
            for (int i = 1; i <= ItemID.Count; i++)
            {
                UInt32 id = Convert.ToUInt32(ItemID[i]);
                int count = Convert.ToInt32(ItemCount[i]);
                SingletonBehaviour<ItemResultManager>.Instance.AddItemResult(id, count);
            }
            SingletonBehaviour<ItemResultManager>.Instance.ShowResultAction(null, false);
        }

        /// <summary>
        /// 5级以下的任务奖励
        /// </summary>
        public void ShowRewardUI(LuaTable ItemID, LuaTable ItemCount)
        {
            Dictionary<UInt32,int> dic  = new Dictionary<uint, int>();
            for (int i = 1; i <= ItemID.Count; i++)
            {
                UInt32 id = Convert.ToUInt32(ItemID[i]);
                int count = Convert.ToInt32(ItemCount[i]);
                // Add throws when the same item ID appears twice in ItemID.
                dic.Add(id,count);
            }
            UISystem.ShowUI<TaskRewardUI>();
            UISystem.GetUI<TaskRewardUI>().InitActivityData(dic);
        }
}

/// <summary>
/// The hour, minute and loop type go straight to HourOfDayRstEvent; Excute queries the next day's
/// activities through Lua and then restarts the login clock, so GetLoginTime counts from that
/// moment.
/// </summary>
class ActivityDataUpdate : HourOfDayRstEvent
{
    public ActivityDataUpdate(int nHourOfDay, int nMinute, LoopType lt)
        : base(nHourOfDay, nMinute, lt)
    {
    }
    public override void Excute()
    {
         LuaUtil.CallMethod("ActivityNetWork.QueryNextDayActivityNetWork");
         ActivityDataMgr.Instance.ResetLoginTime();
    }
}
