/*
 * Keeps the client's expedition state: the chain of expedition barriers with their pass flags, the
 * barriers that drop a treasure chest with each chest's items, dead cards, selected cards and
 * daily reset counts. InitData builds the barrier chain from the static tables. Network handlers
 * then feed it passes, dead units and counts. UI screens read it. SetCurrentMapID rerolls the
 * starting cards whenever the map differs from uLocalMapID and persists the result through Lua.
 * ClearData plus InitDicLevelPass rebuild the state after a reset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Logic;


public class ExpeditionMgr : Singleton<ExpeditionMgr>
{
    #region data

    public bool BNeedShowGetTreasureCheat
    {
        get { return bNeedShowGetTreasureCheat; }
        set { bNeedShowGetTreasureCheat = value; }
    }
    public uint ULocalMapID
    {
        get { return uLocalMapID; }
    }
    public Dictionary<uint, Dictionary<uint, int>> LevelIDWithRanLib
    {
        get { return m_LevelIDWithRanLib; }
        set { m_LevelIDWithRanLib = value; }
    }
    public int IRefreshMaxCount
    {
        get { return iRefreshMaxCount; }
        set { iRefreshMaxCount = value; }
    }
    public List<uint> Treasurechest
    {
        get { return m_Treasurechest; }
    }
    public bool GetTreasureChest(uint uBarrierID)
    {
        // The && short-circuits, so DicLevelPass is indexed only for chest barriers, which
        // InitDicLevelPass adds to both collections together.
        if (m_Treasurechest.Contains(uBarrierID) && m_Data.DicLevelPass[uBarrierID] == true)
        {
            return true;
        }
        else return false;
    }




    private bool bAllLevelPassed = false;
    private int iRefreshMaxCount = 0;
    private uint uCurrentLevelMapID = 0;
    private uint uLocalMapID = 0;
    private bool bNeedShowGetTreasureCheat = false;
    List<uint> m_Treasurechest = new List<uint>();

    Dictionary<uint, Dictionary<uint, int>> m_LevelIDWithRanLib = new Dictionary<uint, Dictionary<uint, int>>();

    public bool bHasDeadUnit(List<int> ltChoose)
    {
        // Returns true on the first chosen ID found among dead units. An empty selection returns
        // false.
        for (int i = 0; i < ltChoose.Count; ++i)
        {
            for (int j = 0; j < m_Data.ltDeadUnit.Count; ++j)
            {
                if (ltChoose[i] == m_Data.ltDeadUnit[j])
                    return true;

            }
        }

        return false;
    }
    #endregion
    private ExpedionData m_Data = new ExpedionData();
    List<int> m_SelectArmsList = new List<int>();

    int iCurrentLevelIndex = -1;
    EnumMapType m_MapType = EnumMapType.Map_Expedition;
    public List<int> SelectArmsList
    {
        get { return m_SelectArmsList; }
        set { m_SelectArmsList = value; }
    }
    public uint UCurrentLevelMapID
    {
        get { return uCurrentLevelMapID; }
    }
    public int ICurrentLevelIndex
    {
        get { return iCurrentLevelIndex; }
        set { iCurrentLevelIndex = value; }
    }
    public void SetCurrentMapID(uint ID)
    {
        // A new map ID rerolls the three starting cards and saves them to Lua. Re-entering the
        // same map keeps the current selection. InitDicLevelPass resets uLocalMapID to 0, so the
        // next call after a rebuild always rerolls.
        if(ID != uLocalMapID)
        {
            RandomArmsData();
            uLocalMapID = ID;
            SaveExpeditionLuaData();
        }
        
        uCurrentLevelMapID = ID;
    }
    public bool BAllLevelPassed
    {
        get { return bAllLevelPassed; }
        set { bAllLevelPassed = value; }
    }
    public bool IsCardFull()
    {
        // The hand counts as full once the selection reaches ArmsDataMgr's NeedCardNum. Counts
        // above it also return true.
        return m_SelectArmsList.Count >= Singleton<ArmsDataMgr>.Instance.NeedCardNum;
    }
    public ExpedionData Data
    {
        get { return m_Data; }
        set { m_Data = value; }
    }
    //设置初始的卡池
    void RandomArmsData()
    {
        UnityEngine.Random random = new UnityEngine.Random();

        // Clearing first leaves exactly three cards: one each from the unlocked assistor, attacker
        // and tanker lists. Random.Range with ints excludes the upper bound, so each index is
        // valid when its list is non-empty.
        m_SelectArmsList.Clear();
        int iHumanArms = UnityEngine.Random.Range(0, Singleton<ArmsDataMgr>.Instance.UnlockAssistorData.Count);
        int iAnimalArms = UnityEngine.Random.Range(0, Singleton<ArmsDataMgr>.Instance.UnlockAttacerkData.Count);
        int iMonsterArms = UnityEngine.Random.Range(0, Singleton<ArmsDataMgr>.Instance.UnlockTankerData.Count);
        m_SelectArmsList.Add(Singleton<ArmsDataMgr>.Instance.UnlockAssistorData[iHumanArms]);
        m_SelectArmsList.Add(Singleton<ArmsDataMgr>.Instance.UnlockAttacerkData[iAnimalArms]);
        m_SelectArmsList.Add(Singleton<ArmsDataMgr>.Instance.UnlockTankerData[iMonsterArms]);
    }
    public void SetExpeditionLuaArmsData(LuaInterface.LuaTable armstable, int ilevel)
    {
        // Lua tables are 1-based, so indices run from 1 through Count. Cards are appended without
        // clearing the list.
        for (int x = 1; x <= armstable.Count; x++)
        {
            int iUnitID = System.Convert.ToInt32(armstable[x]);
            m_SelectArmsList.Add(iUnitID);
        }

        // Recording the level here means a later SetCurrentMapID with the same ID does not reroll
        // the cards just loaded from Lua.
        uLocalMapID = (uint)ilevel;
    }
    /// <summary>
    /// 写数据到lua里 存储
    /// </summary>
    public void SaveExpeditionLuaData()
    {
        LuaUtil.CallMethod("ExpeditionNetWork.SaveExpeditionData");
    }
    public void LoadExpeditionLuaData()
    {
        LuaUtil.CallMethod("ExpeditionNetWork.LoadExpeditionData");
    }
    public void ClearData()
    {
        // Resets progress, selections and counters. uLocalMapID, the chest list and the chest item
        // map are left unchanged.
        m_Data.ltDeadUnit.Clear();
        m_Data.DicLevelPass.Clear();
        m_Data.ltMapID.Clear();
        m_SelectArmsList.Clear();
        bAllLevelPassed = false;
        iRefreshMaxCount = 0;
        iCurrentLevelIndex = -1;
        uCurrentLevelMapID = 0;
        bNeedShowGetTreasureCheat = false;
    }
    public void InitData()
    {
        InitMapIDArray();
    }
    /// <summary>
    /// 添加死亡卡片有后台那边逻辑自己算
    /// </summary>
    /// <param name="DeadUintID"></param>
    public void AddDeadUnit(uint DeadUintID)
    {
        // Duplicate IDs are ignored, so each dead unit appears once.
        if (!m_Data.ltDeadUnit.Contains(DeadUintID))
        {
            m_Data.ltDeadUnit.Add(DeadUintID);
        }
    }
    /// <summary>
    /// 上一关战斗失败 进行的加成型
    /// </summary>
    public void SetDeadUnitList()
    {
        // Only a loss or a surrender marks every currently selected card as dead. A win leaves the
        // list untouched.
        if (Singleton<LevelDataMgr>.Instance.CurrentResultType == GAMERESULT.GameFailed || Singleton<LevelDataMgr>.Instance.CurrentResultType == 
            GAMERESULT.GameSurrender)
        {
            for(int i = 0; i < m_SelectArmsList.Count; ++i)
            {
                AddDeadUnit((uint)m_SelectArmsList[i]);
            }
        }
    }
    public void SetDicLevelPass(uint uBarriers)
    {
        if (m_Data.DicLevelPass.ContainsKey(uBarriers))
        {
            m_Data.DicLevelPass[uBarriers] = true;
        }
        else
        {
            m_Data.DicLevelPass.Add(uBarriers, true);
        }
        // Passing a chest barrier raises the flag that makes ExpeditionUI open the chest screen
        // once.
        if (m_Treasurechest.Contains(uBarriers))
        {
            bNeedShowGetTreasureCheat = true;
        }
    }
    public void SetSurplusCount(int TodayCount)
    {
        int iCount = Singleton<CharacterDataMgr>.Instance.GetLevel();
        // Level 30 and above gets 2 resets per day, below 30 gets 1. Example: level 35 with
        // TodayCount 1 gives SurplusCount 1. With TodayCount 3 the difference is -1, clamped to 0.
        if (iCount >= 30)
        {
            iRefreshMaxCount = 2;
        }
        else
        {
            iRefreshMaxCount = 1;

        }
        m_Data.SurplusCount = iRefreshMaxCount - TodayCount > 0 ? iRefreshMaxCount - TodayCount : 0;
    }
    /// <summary>
    /// 初始化地图
    /// </summary>
    private void InitMapIDArray()
    {
        // Order matters: InitDicLevelPass fills m_Treasurechest, which InitRanLibDic reads.
        // iLevelCount is taken only after ltMapID is filled.
        this.InitDicLevelPass();
        InitRanLibDic();
        m_Data.iLevelCount = m_Data.ltMapID.Count;

    }
    /// <summary>
    /// 根据配置表数据创建地图数据
    /// </summary>
    public void InitDicLevelPass()
    {
        // Resetting the local map ID forces the next SetCurrentMapID to reroll cards.
        uLocalMapID = 0;
        uint NextID = 0;
        int iIndex = 0;
        for (int i = 0; i < StaticData.KBarrierTableInfo.GetSize(); ++i)
        {
            // The head of the chain is the first expedition-type barrier whose uPrevID is 0. The
            // scan stops at it.
            if ((int)m_MapType == (uint)StaticData.KBarrierTableInfo.At(i).iBarrierType)
            {
                if (StaticData.KBarrierTableInfo.At(i).uPrevID == 0)
                {
                    m_Data.ltMapID.Add(StaticData.KBarrierTableInfo.At(i).uID);
                    //第一次进来是解锁的
                    m_Data.DicLevelPass.Add(m_Data.ltMapID[iIndex],false);
                    NextID = StaticData.KBarrierTableInfo.At(i).uID;

                    if(StaticData.KBarrierTableInfo.Get(NextID).uClearDropRanlib != 0)
                    {
                        m_Treasurechest.Add(StaticData.KBarrierTableInfo.At(i).uID);
                    }
                    ++iIndex;
                    break;
                }
            }
        }
        // Walks uNextID links from the head until an ID of 0. ltMapID is built in play order, each
        // level is marked unpassed, and barriers with a nonzero uClearDropRanlib are added to the
        // chest list. Dictionary.Add throws on a repeated key, so DicLevelPass must be empty
        // before this runs.
        while (StaticData.KBarrierTableInfo.Get(NextID).uNextID != 0)
        {
            m_Data.ltMapID.Add(StaticData.KBarrierTableInfo.Get(NextID).uNextID);
            m_Data.DicLevelPass.Add(m_Data.ltMapID[iIndex], false);
            NextID = StaticData.KBarrierTableInfo.Get(NextID).uNextID;
            if (StaticData.KBarrierTableInfo.Get(NextID).uClearDropRanlib != 0)
            {
                m_Treasurechest.Add(StaticData.KBarrierTableInfo.Get(NextID).uID);
            }
            ++iIndex;
        }
    }
    private  void InitRanLibDic()
    {
        //字典初始化
        for(int i = 0; i < m_Treasurechest.Count; ++i)
        {
            // For each chest barrier, records the count of every item in its random library.
            // Entries with a count of 0 are skipped, and only the first count seen for an item is
            // kept.
            uint RanLibID = StaticData.KBarrierTableInfo.Get(m_Treasurechest[i]).uClearDropRanlib;
            if (null == StaticData.KRandlibInfo.Get(RanLibID))
            {
                Log.Error("KRandlibInfo  :" + RanLibID + "为空！！！");
                // A missing library is logged and stops processing of all remaining chest
                // barriers, not only this one.
                break;
            }
            int ItemLength = StaticData.KRandlibInfo.Get(RanLibID).Count;
            for (int itemindex = 0; itemindex < ItemLength; ++itemindex)
            {
                uint ItemID = (uint)StaticData.KRandlibInfo.Get(RanLibID, itemindex).uItemID;
                int itemCount = StaticData.KRandlibInfo.Get(RanLibID, itemindex).iItemCount;
                if (itemCount == 0) continue;
                if (m_LevelIDWithRanLib.ContainsKey(m_Treasurechest[i]) && m_LevelIDWithRanLib[m_Treasurechest[i]].ContainsKey(ItemID))
                {
                }
                else
                {
                    if(m_LevelIDWithRanLib.ContainsKey(m_Treasurechest[i]))
                    {
                        if (!m_LevelIDWithRanLib[m_Treasurechest[i]].ContainsKey(ItemID))
                        {
                            m_LevelIDWithRanLib[m_Treasurechest[i]].Add(ItemID, itemCount);
                        }
                    }
                    else
                    {
                        Dictionary<uint, int> temp = new Dictionary<uint, int>();
                        m_LevelIDWithRanLib.Add(m_Treasurechest[i], temp);
                        if (!m_LevelIDWithRanLib[m_Treasurechest[i]].ContainsKey(ItemID))
                        {
                            m_LevelIDWithRanLib[m_Treasurechest[i]].Add(ItemID, itemCount);
                        }
                    }
                }
            }
        }
    }
    public int GetItemCount(uint ItemID, int ItemCout)
    {
        // Removes the chest's share from a dropped item on the current level. Example: 5 dropped
        // with 3 in the chest gives 2. An item not in the chest keeps its full count.
        if(m_LevelIDWithRanLib.ContainsKey(uCurrentLevelMapID) && m_LevelIDWithRanLib[uCurrentLevelMapID].ContainsKey(ItemID))
        {
            int temp = m_LevelIDWithRanLib[uCurrentLevelMapID][ItemID];
            return ItemCout - temp;
        }
        return ItemCout;
    }
}
