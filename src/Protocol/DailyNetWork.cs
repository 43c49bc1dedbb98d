/*
 * Turns daily task messages from the server into DailyTaskData objects for DailyInfoMgr, and sends
 * the reward claim request. AllDailyTask handles the full list by reusing the table objects, while
 * UpdateDilayTask builds one new object filled from the static table. SendGetDailyReard sets the
 * flag that lets the next awarded update open the reward popup. Server states 1, 2 and 3 map to
 * UNCOMPLETE, COMPLTET and HAS_AWARD.
 */
using System;
using System.Collections.Generic;

namespace Protocol
{
    class DailyNetWork : Singleton<DailyNetWork>
    {
        //发送领取日常奖励请求
        public void SendGetDailyReard(ushort uID,int Index)
        {
            SeCL_GetDailyAward msg = new SeCL_GetDailyAward();
            msg.uDailyID = uID;
            // Index is narrowed to short for the message, so values outside that range wrap.
            msg.iIndex = (short)Index;
            NetWork.Instance.SendProtocol(msg);
            // Set after sending, so the HAS_AWARD reply makes DailyInfoMgr.UpdateDailyTaskData
            // open TaskRewardUI.
            Singleton<DailyInfoMgr>.Instance.BSendGetRewardProtocol = true;
        }
        //这个里面收到的所有数据都是玩家有加成的数据
        public void AllDailyTask(SeLC_DailyData data)
        {
            List<DailyTaskData> tempData = new List<DailyTaskData>();
            for (int i = 0; i < data.iDailyCnt; i++)
            {
                DailyTaskData dailyData = new DailyTaskData();
                // Both ids are one-based: uDailyID 2 with iIndex 1 selects group 1, slot 0. Zero
                // or out-of-range ids leave a fresh object that gets only state and progress, and
                // no uID.
                if (data.kDailies[i].uDailyID > 0 && data.kDailies[i].uDailyID - 1 < Singleton<DailyInfoMgr>.Instance.DailyTaskData.Count
                    && data.kDailies[i].iIndex > 0 && data.kDailies[i].iIndex - 1 < Singleton<DailyInfoMgr>.Instance.DailyTaskData[data.kDailies[i].uDailyID - 1].Count)
                {
                    // This is the group's own object, so the state and progress set below also
                    // change the entry that DailyInfoMgr's lists hold.
                    dailyData = Singleton<DailyInfoMgr>.Instance.DailyTaskData[data.kDailies[i].uDailyID - 1][data.kDailies[i].iIndex - 1];
                }
                // Any iState other than 1, 2 or 3 leaves the state as it was.
                if (data.kDailies[i].iState == 1)
                {
                    dailyData.iDailyTaskState = DailyState.UNCOMPLETE;
                }
                else if (data.kDailies[i].iState == 2)
                {
                    dailyData.iDailyTaskState = DailyState.COMPLTET;
                }
                else if (data.kDailies[i].iState == 3)
                {
                    dailyData.iDailyTaskState = DailyState.HAS_AWARD;
                }
                dailyData.iFinishCount = data.kDailies[i].iProgress;
                tempData.Add(dailyData);
            }

            // InitDailyTaskData first rebuilds the shown list from the table, then applies this
            // list.
            Singleton<DailyInfoMgr>.Instance.InitDailyTaskData(tempData);
        }
        //更新的时候是更新列表中的数据
        public void UpdateDilayTask(SeLC_DailyDataUpdate data)
        {
            DailyTaskData dailyData = new DailyTaskData();
            // Same state mapping as AllDailyTask; other values keep the new object's default
            // state.
            if (data.kGlory.iState == 1)
            {
                dailyData.iDailyTaskState = DailyState.UNCOMPLETE;
            }
            else if (data.kGlory.iState == 2)
            {
                dailyData.iDailyTaskState = DailyState.COMPLTET;
            }
            else if (data.kGlory.iState == 3)
            {
                dailyData.iDailyTaskState = DailyState.HAS_AWARD;
            }
            dailyData.uID = data.kGlory.uDailyID;
            dailyData.iFinishCount = data.kGlory.iProgress;
            dailyData.iIndex = (ushort)data.kGlory.iIndex;

            // When the table has no row for this uID and iIndex, only state, uID, progress and
            // index go on. Otherwise reward, text and level fields come from the row, looked up
            // again for each field after uID is taken from it.
            if (Logic.StaticData.KDailyTableInfo.Get(dailyData.uID, dailyData.iIndex) != null)
            {
                dailyData.uID = Logic.StaticData.KDailyTableInfo.Get(dailyData.uID, dailyData.iIndex).uID;
                dailyData.iTriggerCount = Logic.StaticData.KDailyTableInfo.Get(dailyData.uID, dailyData.iIndex).iTriggerCount;
                dailyData.iRewardDiamond = Logic.StaticData.KDailyTableInfo.Get(dailyData.uID, dailyData.iIndex).iDiamond;
                dailyData.iRewardExp = Logic.StaticData.KDailyTableInfo.Get(dailyData.uID, dailyData.iIndex).iAwardExp;
                dailyData.iRewardGold = Logic.StaticData.KDailyTableInfo.Get(dailyData.uID, dailyData.iIndex).iAwardGold;
                dailyData.iRewardPower = Logic.StaticData.KDailyTableInfo.Get(dailyData.uID, dailyData.iIndex).iPhysical;
                dailyData.iType = Logic.StaticData.KDailyTableInfo.Get(dailyData.uID, dailyData.iIndex).uType;
                dailyData.sDailyDes = Logic.StaticData.KDailyTableInfo.Get(dailyData.uID, dailyData.iIndex).acDesc;
                dailyData.sDailyTitle = Logic.StaticData.KDailyTableInfo.Get(dailyData.uID, dailyData.iIndex).acName;
                dailyData.sIcon = Logic.StaticData.KDailyTableInfo.Get(dailyData.uID, dailyData.iIndex).sIcon;
                dailyData.sLink = Logic.StaticData.KDailyTableInfo.Get(dailyData.uID, dailyData.iIndex).sLink;
                dailyData.iNeedLevel = Logic.StaticData.KDailyTableInfo.Get(dailyData.uID, dailyData.iIndex).iNeedMinLevel;
                dailyData.iNeedMaxLevel = Logic.StaticData.KDailyTableInfo.Get(dailyData.uID, dailyData.iIndex).iNeedMaxLevel;
            }

            Singleton<DailyInfoMgr>.Instance.UpdateDailyTaskData(dailyData);
        }
    }
}
