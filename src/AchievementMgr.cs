/*
 * Builds achievement groups from the KTaskAchievement table and merges the server's
 * per-achievement states into one shown entry per group. It also applies later server updates to
 * that shown list. InitAchievementData and UpdateAchievementData expect InitAllAchievementData to
 * have filled the grouped tiers first, and ClearAchievementData must run before any rebuild. The
 * shown list and the hint flag are read by the windows. Each update is pushed to AchievementUI
 * when it exists, or otherwise broadcast to the hero system, and TownUI is then asked to refresh
 * its hint.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Logic;

public class AchievementMgr : Singleton<AchievementMgr>
{
    /// <summary>
    /// The outer index is the group position, and each inner list holds that group's tiers in table
    /// row order; the network code indexes it as glory id minus one.
    /// </summary>
    private List<List<AchievemnetData>> m_AchievementData = new List<List<AchievemnetData>>();            //存储从表格中读取的所有配置数据
    /// <summary>
    /// At most one entry per group; a HAS_AWARD record within range replaces it with the next
    /// tier.
    /// </summary>
    private List<AchievemnetData> m_ShowAchievementData = new List<AchievemnetData>();                    //存储用角色数据中保存的成就信息
    /// <summary>
    /// Position of the group being filled during InitAllAchievementData; only ClearAchievementData
    /// resets it.
    /// </summary>
    private int iAchievementTypeCount;
    /// <summary>
    /// Raised when a shown entry with no hero link is complete; this is not the same test as
    /// JudgeNeedShowHint.
    /// </summary>
    private bool bNeedShowAchievementHint;
    public bool BNeedShowAchievementHint
    {
        get
        {
            return bNeedShowAchievementHint;
        }
        set
        {
            bNeedShowAchievementHint = value;
        }
    }

    public List<AchievemnetData> LtShowAchievementData
    {
        get
        {
            return m_ShowAchievementData;
        }
        set
        {
            m_ShowAchievementData = value;
        }
    }

    public List<List<AchievemnetData>> AchievementData
    {
        get
        {
            return m_AchievementData;
        }
        set
        {
            m_AchievementData = value;
        }
    }

    public AchievementMgr()
    {

    }
    /// <summary>
    /// Returns true at the first COMPLTET entry, with no filter on hero fields, so it can differ
    /// from the hint flag; an empty list gives false.
    /// </summary>
    public bool JudgeNeedShowHint()
    {
        int iCount = m_ShowAchievementData.Count;
        for (int i = 0; i < iCount; ++i)
        {
            if (m_ShowAchievementData[i].iAchievementState==AchievementState.COMPLTET)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Needed before calling InitAllAchievementData again, since that method appends groups and
    /// continues counting from iAchievementTypeCount.
    /// </summary>
    public void ClearAchievementData()
    {
        m_AchievementData.Clear();
        iAchievementTypeCount = 0;
        m_ShowAchievementData.Clear();
        bNeedShowAchievementHint = false;
    }
	
    /// <summary>
    /// 从表格中读取成就的初始化数据
    /// </summary>
    public void InitAllAchievementData()
    {
        // An empty first group is created up front so that row 0 has a slot at position 0.
        if (StaticData.KTaskAchievement.GetSize() > 0)
        {
            List<AchievemnetData> listAchievementData = new List<AchievemnetData>();
            m_AchievementData.Add(listAchievementData);
        }

        // The starting id is read from At(0), so row 0 always lands in group 0.
        ushort uTempAchievemnetType = StaticData.KTaskAchievement.At(0).uGloryID;
        int iCount = StaticData.KTaskAchievement.GetSize();

        // Rows are grouped by runs of equal uGloryID, so rows of one id must be contiguous: ids
        // 1,1,1,2,2 give two groups of three and two tiers, while 1,2,1 would give three groups.
        for (int i = 0; i < iCount; ++i)
        {
            AchievemnetData tempData = new AchievemnetData();
            tempData.uGloryID = StaticData.KTaskAchievement.At(i).uGloryID;
            tempData.iIndex = StaticData.KTaskAchievement.At(i).iIndex;
            // When the table has a previous tier (iIndex-1) for this id and this row's
            // bContainLowCnt is nonzero, progress starts at the previous tier's trigger count;
            // after a tier with iTriggerCnt 10, the next tier starts at 10 instead of 0.
            if (StaticData.KTaskAchievement.Get(tempData.uGloryID,(short)(tempData.iIndex-1))!=null
                && StaticData.KTaskAchievement.Get(tempData.uGloryID,tempData.iIndex).bContainLowCnt != 0)
            {
                tempData.iFinishCount = StaticData.KTaskAchievement.Get(tempData.uGloryID,(short)(tempData.iIndex - 1)).iTriggerCnt;
            }


            tempData.iTriggerCount = StaticData.KTaskAchievement.At(i).iTriggerCnt;
            tempData.iRewardDiamond = StaticData.KTaskAchievement.At(i).iDiamond;
            tempData.iRewardExp = StaticData.KTaskAchievement.At(i).iAwardExp;
            tempData.iRewardGold = StaticData.KTaskAchievement.At(i).iAwardGold;
            tempData.iRewardPower = StaticData.KTaskAchievement.At(i).iPhysical;
            tempData.sAchievementDes = StaticData.KTaskAchievement.At(i).acDesc;
            tempData.sAchievementTitle = StaticData.KTaskAchievement.At(i).acName;
            tempData.sAchievemnetIcon = StaticData.KTaskAchievement.At(i).sTaskIcon;
            tempData.iNeedLevel = StaticData.KTaskAchievement.At(i).iNeedLevel;
            tempData.sLink = StaticData.KTaskAchievement.At(i).sLink;
            tempData.uLinkID = (int)StaticData.KTaskAchievement.At(i).uBarrierID;
            tempData.iHeroTypeId = StaticData.KTaskAchievement.At(i).uHeroID;
            tempData.iHeroPropId = StaticData.KTaskAchievement.At(i).uHeroPropID;
            tempData.sAchievementBigDes = StaticData.KTaskAchievement.At(i).acBigDesc;
            // A changed id opens a new group and advances the counter, so the Add below lands in
            // the new list.
            if (uTempAchievemnetType != tempData.uGloryID)
            {
                uTempAchievemnetType = tempData.uGloryID;
                iAchievementTypeCount++;
                List<AchievemnetData> listAchievementData = new List<AchievemnetData>();
                m_AchievementData.Add(listAchievementData);
            }

            m_AchievementData[iAchievementTypeCount].Add(tempData);

        }
    }
    public void InitAchievementData(List<AchievemnetData> data)
    {  // 保存服务器端传来的成就信息，显示要显示的部分
        
        // Each group starts with its first tier as the shown entry, and server records then
        // override it, so positions in this list match group positions during the loop.
        m_ShowAchievementData.Clear();

        int iAchievementCount = m_AchievementData.Count;
        int iServerCount = data.Count;
        List<int> RemoveServerData = new List<int>();
        for (int i = 0; i < iAchievementCount; ++i)
        {
            m_ShowAchievementData.Add(m_AchievementData[i][0]);

            for (int j = 0; j < iServerCount; ++j)
            {
                // Records are matched to a group by the id of its first tier; UNACTITIVE records
                // never change the shown entry.
                if (data[j].uGloryID != m_AchievementData[i][0].uGloryID || data[j].iAchievementState == AchievementState.UNACTITIVE)
                {
                    continue;
                }
                // A COMPLTET record wins outright and ends the scan; it raises the hint only when
                // it has no hero property id, and the flag is never cleared here.
                if (data[j].iAchievementState == AchievementState.COMPLTET)
                {
                    if (data[j].iHeroPropId == 0)
                    {
                        bNeedShowAchievementHint = true;
                    }
                    m_ShowAchievementData[i] = data[j];
                    break;
                }
                else if (data[j].iAchievementState == AchievementState.UNCOMPLETE)
                {
                    // UNCOMPLETE replaces the entry but the scan goes on, so a later record for
                    // the same group can still override it.
                    m_ShowAchievementData[i] = data[j];
                }
                else if (data[j].iAchievementState == AchievementState.HAS_AWARD)
                {
                    // iIndex is the 1-based tier just claimed: in a three-tier group, iIndex 2
                    // shows position 2 (the third tier), while iIndex 3 means all tiers were
                    // claimed, so the record is queued for removal.
                    if (m_AchievementData[i].Count <= data[j].iIndex) //当索引超过成就表里的上限时代表这个成就已经做完了
                    {
                        m_ShowAchievementData[i] = data[j];
                        RemoveServerData.Add(j);
                        break;
                    }
                    else
                    {
                        // The next tier is placed at slot i, so list positions keep matching
                        // group positions.
                        m_ShowAchievementData[i] = m_AchievementData[i][(int)data[j].iIndex];
                    }
                }
                
            }
        }
        
        // Finished groups are dropped only after the scan so that slot indexes stay fixed inside
        // it; Remove deletes the first entry equal to the queued server record.
        for (int i = 0; i < RemoveServerData.Count ; ++i)
        {
            m_ShowAchievementData.Remove(data[RemoveServerData[i]]);
        }
    }

    public void UpdateAchievementData(AchievemnetData data)
    {
        // Set only when the claimed tier was the group's last, which sends the UI change to row
        // removal instead of a row update.
        bool IsAchievementFinishWhitOutHero = false;
        AchievemnetData tempData = new AchievemnetData();
        int iCount = m_ShowAchievementData.Count;
        for (int i = 0; i < iCount; ++i )
        {
            // Only the first shown entry with the same group id is changed.
            if (m_ShowAchievementData[i].uGloryID == data.uGloryID)
            {
                if (data.iAchievementState == AchievementState.HAS_AWARD) //当服务器传来的数据是领取了的时候更新界面的显示
                {
                    // The reward popup opens only while the main UI is in the town state.
                    if (UIMain.Instance.EUIState==UIMain.UIState.US_TOWN)
                    {
                        UISystem.ShowUI<TaskRewardUI>();
                        UISystem.GetUI<TaskRewardUI>().InitData(data);
                    }
                    
                    // Groups are indexed by uGloryID - 1, so group ids must run 1, 2, 3 in table
                    // order; in a three-tier group, a claimed iIndex of 3 finishes the group and
                    // removes it from the shown list.
                    if (data.iIndex >= m_AchievementData[data.uGloryID - 1].Count) //当索引数大鱼成就表内数量时将该任务
                    {
                        IsAchievementFinishWhitOutHero = true;
                        tempData = data;
                        m_ShowAchievementData.RemoveAt(i);
                    }
                    else
                    {
                        // Otherwise the next tier (position iIndex, since iIndex is 1-based)
                        // becomes the shown entry and takes over the server's progress.
                        m_ShowAchievementData[i] = m_AchievementData[data.uGloryID - 1][(int)data.iIndex];
                        m_ShowAchievementData[i].iFinishCount = data.iFinishCount;
                        // When progress is nonzero and the row that Get returns for data.iIndex
                        // has bContainLowCnt set, progress becomes that row's iTriggerCnt.
                        if (data.iFinishCount!=0 
                            &&StaticData.KTaskAchievement.Get(data.uGloryID,data.iIndex).bContainLowCnt!=0)
                        {
                            m_ShowAchievementData[i].iFinishCount = StaticData.KTaskAchievement.Get(data.uGloryID,data.iIndex).iTriggerCnt;
                        }
                        tempData = m_ShowAchievementData[i];
                    }
                    
                }
                else
                {
                    // Any other state replaces the shown entry with the server record as it is.
                    tempData = data;
                    m_ShowAchievementData[i] = data;
                }
                
                break;
            }
        }

        if (IsAchievementFinishWhitOutHero)
        {
            ChangeAchievementDataState(tempData);
        }
        else
        {
            UpdateAchievementDataState(tempData);
        }

        // The hint is recomputed from scratch and is true only if a shown entry with no hero type
        // is COMPLTET.
        bNeedShowAchievementHint =false;
		 for (int i = 0; i < m_ShowAchievementData.Count; ++i)
        {
            if (m_ShowAchievementData[i].iHeroTypeId == 0 && m_ShowAchievementData[i].iAchievementState == AchievementState.COMPLTET)
            {
                bNeedShowAchievementHint = true;
                break;
            }
        }
        if (UISystem.IsUIExist<TownUI>())
        {
            UISystem.GetUI<TownUI>().SetAchievementHint();
        }
	}

    private void ChangeAchievementDataState(AchievemnetData data)
    {
        if (UISystem.IsUIExist<AchievementUI>())
        {
            UISystem.GetUI<AchievementUI>().RemoveOneAchievementInfo(data);
        }
    }
    /// <summary>
    /// Only one target is told: an open AchievementUI comes first, otherwise an open hero system
    /// window gets the broadcast, and with neither open nothing happens.
    /// </summary>
    private void UpdateAchievementDataState(AchievemnetData data)
    {
        if (UISystem.IsUIExist<AchievementUI>())
        {
            UISystem.GetUI<AchievementUI>().UpdateOneAchievementInfo(data);
        }
        else if (UISystem.IsUIExist<HeroSystemUI>()) //岭主系统已经打开了，发消息给heroheartmission
        {
            Messenger.Broadcast("UpdateHeroHeartMissionUI");
        }
    }
}
