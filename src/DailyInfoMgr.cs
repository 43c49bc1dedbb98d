/*
 * Keeps the daily task table grouped by task type, plus a shown list holding the current step of
 * each type, and keeps both in step with server data. InitAllDailyTaskData builds the groups from
 * the static table. InitDailyTaskDataByTable then picks one step per type by player level, and
 * InitDailyTaskData applies the server's full state on top. UpdateDailyTaskData applies single
 * changes, may open the reward popup when a reward request flagged by DailyNetWork comes back, and
 * passes the change on to AchievementUI and TownUI when they exist. Lookups use uID - 1 as the
 * group index, so the groups must be built before any server data arrives.
 */
using System.Collections.Generic;
using Logic;

public class DailyInfoMgr:Singleton<DailyInfoMgr>
{
	/// <summary>
	/// Holds at most one entry per type after InitDailyTaskDataByTable; InitDailyTaskData replaces
	/// awarded tasks with their next step.
	/// </summary>
	private List<DailyTaskData> m_ShowDailyTaskData = new List<DailyTaskData>();//今日每个大类中的一个小任务
	/// <summary>
	/// The outer index is the group position built by InitAllDailyTaskData, and inner lists keep
	/// table row order, so with one-based ids the slot [uID - 1][iIndex - 1] is the step the server
	/// names.
	/// </summary>
	private List<List<DailyTaskData>> m_DailyTaskData = new List<List<DailyTaskData>>();//每日全部任务

    /// <summary>
    /// Index of the last group, not a count: it stays 0 with one group, which is why the loops run
    /// while i &lt;= iDailyTaskTypeCount.
    /// </summary>
    private int iDailyTaskTypeCount = 0;
    /// <summary>
    /// DailyNetWork.SendGetDailyReard sets this to true, and UpdateDailyTaskData clears it when it
    /// opens TaskRewardUI, so one sent request opens the popup at most once, and only in town.
    /// </summary>
    private bool bSendGetRewardProtocol = false;

    public bool BSendGetRewardProtocol
    {
        get { return bSendGetRewardProtocol; }
        set { bSendGetRewardProtocol = value; }
    }

    public List<List<DailyTaskData>> DailyTaskData
    {
        get { return m_DailyTaskData; }
        set { m_DailyTaskData = value; }
    }

    public List<DailyTaskData> LtShowDailyTaskData
    {
        get { return m_ShowDailyTaskData; }
        set { m_ShowDailyTaskData = value; }
    }

    /// <summary>
    /// Returns true as soon as one shown task is COMPLTET and the player's level lies in its
    /// inclusive range; with a range of 5 to 10, level 10 counts and level 11 does not. An empty
    /// list returns false.
    /// </summary>
    public bool JudgeNeedShowHint()
    {
        for (int i = m_ShowDailyTaskData.Count, j = 0; j < i; j++)
        {
            if (m_ShowDailyTaskData[j].iDailyTaskState == DailyState.COMPLTET
				&& m_ShowDailyTaskData[j].iNeedMaxLevel >= Singleton<CharacterDataMgr>.Instance.GetLevel()
				&& m_ShowDailyTaskData[j].iNeedLevel <= Singleton<CharacterDataMgr>.Instance.GetLevel())
            {
                return true;
            }
        }
        return false;
    }

    //更新每日任务否时候达完成条件
    public void UpdateDailyTaskData(DailyTaskData data)
    {
        // Finds the shown entry with the same uID and copies the new state onto it. For HAS_AWARD
        // it either moves the entry to the next step or, past the last step, reports removal
        // through ChangeTaskDataState. If no shown entry matches, tempData stays a fresh
        // DailyTaskData and UpdateTaskDataState still receives it.
        DailyTaskData tempData = new DailyTaskData();
        bool iChange = false;
        //更新当前显示列表
        for (int i = 0; i < m_ShowDailyTaskData.Count; i++)
        {
            if (m_ShowDailyTaskData[i].uID == data.uID)
            {
                // This writes into the shown object itself, which can be the same object as a
                // group entry in m_DailyTaskData, so the group data changes too.
                m_ShowDailyTaskData[i].iDailyTaskState = data.iDailyTaskState;
                if (data.iDailyTaskState == DailyState.HAS_AWARD)
                {
                    //更新奖励数据
                    if (UIMain.Instance.EUIState == UIMain.UIState.US_TOWN && Singleton<DailyInfoMgr>.Instance.BSendGetRewardProtocol)
                    {
                        BSendGetRewardProtocol = false;
                        UISystem.ShowUI<TaskRewardUI>();
                        UISystem.GetUI<TaskRewardUI>().InitData(data);
                    }
                    // iIndex is one-based, so an iIndex equal to the group size means the last
                    // step was awarded. With 3 steps, iIndex 3 takes this branch, while iIndex 2
                    // moves to list slot 2, the third step.
                    if (data.iIndex >= m_DailyTaskData[data.uID - 1].Count)
                    {
                        tempData = data;
                        iChange = true;
                    }
                    else
                    {
                        // AchievementUI is still given the awarded data, not the next step placed
                        // here.
                        m_ShowDailyTaskData[i] = m_DailyTaskData[data.uID - 1][(int)data.iIndex];
                        tempData = data;
                    }
                }
                else
                {
                    m_ShowDailyTaskData[i] = data;
                    tempData = data;
                }
                break;
            }
        }

        if (iChange)
        {
            ChangeTaskDataState(tempData);
        }
        else
        {
            UpdateTaskDataState(tempData);
        }
        // Refreshes the town hint after every update, whether an entry matched or not.
        if(UISystem.IsUIExist<TownUI>())
            UISystem.GetUI<TownUI>().SetAchievementHint();
    }

    //第一次登陆判断用
    public void AddNewDailyTaskData()
    {
        // For each group, takes the first step whose inclusive level range holds the player's
        // level and adds it unless an entry with the same uID and iIndex is already shown; a shown
        // entry for a different step of that group does not block it. The break ends the group
        // scan after the first level match even when nothing is added.
        for (int i = 0; i <= iDailyTaskTypeCount; i++)
        {
            for (int j = m_DailyTaskData[i].Count, k = 0; k < j; k++)
            {
                if (m_DailyTaskData[i][k].iNeedMaxLevel >= Singleton<CharacterDataMgr>.Instance.GetLevel()
					&& m_DailyTaskData[i][k].iNeedLevel <= Singleton<CharacterDataMgr>.Instance.GetLevel())
                {
                    bool iAdd = true;
                    for (int m = 0; m < m_ShowDailyTaskData.Count; m++)
                    {
                        if (m_DailyTaskData[i][k].uID == m_ShowDailyTaskData[m].uID && m_DailyTaskData[i][k].iIndex == m_ShowDailyTaskData[m].iIndex)
                        {
                            iAdd = false;
                            break;
                        }
                    }
                    if (iAdd)
                        m_ShowDailyTaskData.Add(m_DailyTaskData[i][k]);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Clears and rebuilds the shown list, one step per group. With steps ranged 1–20 and 21–40 and
    /// a player at level 25, the second step is chosen; a group with no matching range adds
    /// nothing, so the list can be shorter than the group count.
    /// </summary>
    public void InitDailyTaskDataByTable()
    {
        m_ShowDailyTaskData.Clear();
        for (int i = 0; i <= iDailyTaskTypeCount; i++)
        {
            for (int j = m_DailyTaskData[i].Count, k = 0; k < j; k++)
            {
                if (m_DailyTaskData[i][k].iNeedMaxLevel >= Singleton<CharacterDataMgr>.Instance.GetLevel()
					&& m_DailyTaskData[i][k].iNeedLevel <= Singleton<CharacterDataMgr>.Instance.GetLevel())
                {
                    m_ShowDailyTaskData.Add(m_DailyTaskData[i][k]);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Starts from the level-based pick, then, for each shown entry, uses the first server entry
    /// with the same uID that is not UNACTITIVE.
    /// </summary>
    public void InitDailyTaskData(List<DailyTaskData> data)
    {
        InitDailyTaskDataByTable();

        int dataCount = data.Count;
        int m_ShowDailyTaskDataCount = m_ShowDailyTaskData.Count;
        List<int> removeIndex = new List<int>();
        for (int i = 0; i < m_ShowDailyTaskDataCount; i++)
        {
            for (int j = 0; j < dataCount; j++)
            {
                // Server entries whose uID matches no shown entry are never used.
                if (data[j].uID != m_ShowDailyTaskData[i].uID || data[j].iDailyTaskState == DailyState.UNACTITIVE)
                    continue;
                if (data[j].iDailyTaskState == DailyState.COMPLTET)
                {
                    m_ShowDailyTaskData[i] = data[j];
                    break;
                }
                else if (data[j].iDailyTaskState == DailyState.UNCOMPLETE)
                {
                    m_ShowDailyTaskData[i] = data[j];
                    break;
                }
                else if (data[j].iDailyTaskState == DailyState.HAS_AWARD)
                {
                    // uID is one-based, so list uID - 1 holds that type.
                    if (m_DailyTaskData[data[j].uID - 1].Count <= data[j].iIndex)
                    {
                        // When iIndex reaches the group size the last step is done: the entry
                        // takes the server object and its position is saved, so the loop below
                        // removes it and the type leaves the shown list. With a group of 3, iIndex
                        // 3 ends here.
                        m_ShowDailyTaskData[i] = data[j];
                        removeIndex.Add(j);
                        break;
                    }
                    // Replaces the awarded step with the next step of its type.
                    m_ShowDailyTaskData[i] = m_DailyTaskData[data[j].uID - 1][data[j].iIndex];
                    break;
                }
            }
        }

        //移除完成的加入了新的任务的老任务
        for (int i = 0; i < removeIndex.Count; i++)
        {
            // Removes the server objects placed by the last-step branch above, so finished types
            // drop out after the loop rather than shifting indices during it.
            m_ShowDailyTaskData.Remove(data[removeIndex[i]]);
        }
    }

    public void ClearDailyTaskData()
    {
        // Resets both lists and the group index; InitAllDailyTaskData only appends groups, so it
        // needs this reset before it runs again.
        m_ShowDailyTaskData.Clear();
        m_DailyTaskData.Clear();
        iDailyTaskTypeCount = 0;
    }

    //所有层数，对应几个任务
    public void InitAllDailyTaskData()
    {
        if (StaticData.KDailyTableInfo.GetSize() > 0)
        { 
            List<DailyTaskData> tempData = new List<DailyTaskData>();
            m_DailyTaskData.Add(tempData);
        }
        // Grouping starts from the first row's uID, and a new group begins whenever a row's uID
        // differs from the previous row's, so rows must be contiguous by uID. uIDs 1,1,2,2,2 give
        // groups of 2 and 3 with iDailyTaskTypeCount 1; a uID that reappears later opens another
        // group.
        ushort id = StaticData.KDailyTableInfo.At(0).uID;
        for (int i = StaticData.KDailyTableInfo.GetSize(), j = 0; j < i; j++)
        {
            DailyTaskData tempDailyTaskData = new DailyTaskData();
            tempDailyTaskData.uID = StaticData.KDailyTableInfo.At(j).uID;
            tempDailyTaskData.iIndex = StaticData.KDailyTableInfo.At(j).iIndex;
            tempDailyTaskData.iTriggerCount = StaticData.KDailyTableInfo.At(j).iTriggerCount;
            tempDailyTaskData.iRewardDiamond = StaticData.KDailyTableInfo.At(j).iDiamond;
            tempDailyTaskData.iRewardExp = StaticData.KDailyTableInfo.At(j).iAwardExp;
            tempDailyTaskData.iRewardGold = StaticData.KDailyTableInfo.At(j).iAwardGold;
            tempDailyTaskData.iRewardPower = StaticData.KDailyTableInfo.At(j).iPhysical;
            tempDailyTaskData.iType = StaticData.KDailyTableInfo.At(j).uType;
            tempDailyTaskData.sDailyDes = StaticData.KDailyTableInfo.At(j).acDesc;
            tempDailyTaskData.sDailyTitle = StaticData.KDailyTableInfo.At(j).acName;
            tempDailyTaskData.sIcon = StaticData.KDailyTableInfo.At(j).sIcon;
            tempDailyTaskData.sLink = StaticData.KDailyTableInfo.At(j).sLink;
            tempDailyTaskData.iNeedLevel = StaticData.KDailyTableInfo.At(j).iNeedMinLevel;
            tempDailyTaskData.iNeedMaxLevel = StaticData.KDailyTableInfo.At(j).iNeedMaxLevel;
            if (id != tempDailyTaskData.uID)
            {
                id = tempDailyTaskData.uID;
                iDailyTaskTypeCount++;
                List<DailyTaskData> newData = new List<DailyTaskData>();
                m_DailyTaskData.Add(newData);
            }
            // Rows go into the newest group, whose index is iDailyTaskTypeCount.
            m_DailyTaskData[iDailyTaskTypeCount].Add(tempDailyTaskData);
        }
    }

    #region private function
    /// <summary>
    /// Used when the last step of a type was awarded: it tells an open AchievementUI to drop the
    /// entry and does nothing when that UI is closed.
    /// </summary>
    private void ChangeTaskDataState(DailyTaskData data)
    {
        if (UISystem.IsUIExist<AchievementUI>())
        {
            UISystem.GetUI<AchievementUI>().RemoveOneDailyInfo(data);
        }
    }

    /// <summary>
    /// Passes every other change on to an open AchievementUI.
    /// </summary>
    private void UpdateTaskDataState(DailyTaskData data)
    {
        if (UISystem.IsUIExist<AchievementUI>())
        {
            UISystem.GetUI<AchievementUI>().UpdateOneDailyInfo(data);
        }
    }
    #endregion
}
