/*
 * Keeps the player's unit-card state: every owned unit from StaticData.KUnitTableInfo, which are
 * unlocked or still locked, unlock counts by race and ID lists by role, the current selections,
 * and a queue of freshly unlocked cards. Init fills the card-to-map dictionary; InitAllCardList
 * fills the full and locked lists; InitLockData then unlocks the units free from the start. Later
 * unlocks go through AddNewLockCard or AddUnLockCardData, which update counters and role lists
 * together with m_UnLockList. Sorting orders unlocked IDs by iNeedMoney and drops locked IDs from
 * the selection. Lists are returned by reference, so callers' changes reach this state directly.
 */
using System;
using System.Collections.Generic;
using Client;
using Logic;

public class ArmsDataMgr : Singleton<ArmsDataMgr>
{
    //卡牌数量统计
    private int iAnimalUnlockCount = 0;
    private int iHumanUnlockCount = 0;
    private int iMonsterCount = 0;

    //当前可用的卡牌
    private List<int> m_ArmsTable = new List<int>();
     
    //当前选择的卡牌
    private List<int> m_SelectArmsList = new List<int>();
    //人类兵种
    private List<int> m_SelectHumanList = new List<int>();
    //动物兵种
    private List<int> m_SelectAnimalList = new List<int>();
    //怪物兵种
    private List<int> m_SelectMonsterList = new List<int>();
    //解锁卡牌
    private List<int> m_UnLockList = new List<int>();
    //未解锁卡牌
    private List<int> m_LockList = new List<int>();
    //PVE敌人兵种 
    private List<int> m_PveEnemyData = new List<int>();
    //最新解锁卡牌
    private List<uint> m_NewLockData = new List<uint>();
    //推荐卡牌
    private List<int> m_RecommendData = new List<int>();                
    //已解锁的坦克兵种种类
    private List<int> m_UnlockTankerData = new List<int>();
    //已解锁的攻击兵种种类
    private List<int> m_UnlockAttacerkData = new List<int>();
    //已解锁的辅助兵种种类
    private List<int> m_UnlockAssistorData = new List<int>();
    //新解锁的兵
    private List<int> m_NewUnit = new List<int>();
    public int IAnimalUnlockCount
    {
        get { return iAnimalUnlockCount; }
    }

    //卡牌的解锁关卡
    private int m_NeedCardNum = 3;
    /// <summary>
    /// Maps a unit ID to the map ID listed for it in KUnitReleaseTable; filled by Init.
    /// </summary>
    private Dictionary<int, uint> m_CardUnlockMapID = new Dictionary<int, uint>();


    public Dictionary<int, uint> CardUnLockMapID
    {
        get { return m_CardUnlockMapID; }
       
    }
    public int IHumanUnlockCount
    {
        get { return iHumanUnlockCount; }
    }

    public int IMonsterCount
    {
        get { return iMonsterCount; }
    }

    public bool IsUnlockCardMap(int id)
    {
        // True only when KUnitReleaseTable has a row unlocking this unit ID.
        if (m_CardUnlockMapID.ContainsKey(id)) { return true; }
        return false;
    }

    public int NeedCardNum { get { return m_NeedCardNum; } }

	/// <summary>
	/// 角色数据初始化
	/// </summary>
	public void Clear()
	{
        // Resets selections, race counters, the unlock list and the Tanker/Shooter/Assistor lists.
        // m_ArmsTable, m_LockList, the new-unit lists and the card map are left as they are.
        ClearData();
        // Counters are zeroed together with m_UnLockList so a later InitLockData recounts from an
        // empty list instead of adding to old totals.
        iAnimalUnlockCount = 0;
        iHumanUnlockCount = 0;
        iMonsterCount = 0;	
        m_UnLockList.Clear();
        m_UnlockTankerData.Clear();
        m_UnlockAttacerkData.Clear();
        m_UnlockAssistorData.Clear();
	}

    public void ClearData()
    {	
        m_SelectArmsList.Clear();    
        m_SelectMonsterList.Clear();
        m_SelectHumanList.Clear();
        m_SelectAnimalList.Clear();       
	}

	/// <summary>
	/// 敌人兵种信息
	/// </summary>
    public List<int> PveEnemyData
    {
        get{ return m_PveEnemyData; }
    }
 
    /// <summary>
    /// 角色等级信息
    /// </summary>

    public List<int> UnLockData
    {
        get { return m_UnLockList; }
    }

    public List<int> LockData
    {
        get { return m_LockList; }
    }

	/// <summary>
	/// 已解锁的坦克兵种
	/// </summary>
	public List<int> UnlockTankerData
	{
		get { return m_UnlockTankerData; }
	}

	/// <summary>
	/// 已解锁的攻击兵种
	/// </summary>
	public List<int> UnlockAttacerkData
	{
		get { return m_UnlockAttacerkData; }
	}

	/// <summary>
	/// 已解锁的辅助兵种
	/// </summary>
	public List<int> UnlockAssistorData
	{
		get { return m_UnlockAssistorData; }
	}

    public List<int> RecommendData
    {
        get { return m_RecommendData; }
    }    
  
    /// <summary>
    /// 角色选择兵种信息
    /// </summary>
    public List<int> SelectArmsList
    {
        get { return m_SelectArmsList; }

    }

    public List<int> SelectHumanList
    {
        get { return m_SelectHumanList; }

    }

    public List<int> SelectAnimalList
    {
        get { return m_SelectAnimalList; }
    }

    public List<int> SelectMonsterList
    {
        get { return m_SelectMonsterList; }
    }

	/// <summary>
	/// 兵力表
	/// </summary>
    public List<int> ArmsTable
    {
        get { return m_ArmsTable; }
    }

    /// <summary>
    /// 新解锁的兵种信息
    /// </summary>
    public List<uint> NewLockData
    {
        get { return m_NewLockData; }
    }

    /// <summary>
    /// 第一次出现的兵
    /// </summary>
    public List<int> GetNewUnit
    {
        get { return m_NewUnit; }
    }


    public void Init()
    {
        InitUnclockCardId();
    }

    /// <summary>
    /// 移除新出现的兵
    /// </summary>
    /// <param name="ID"></param>
    public void RemoveNewUnit(int ID)
    {
        if (m_NewUnit.Contains(ID))
        {
            m_NewUnit.Remove(ID);
            // Written only when the list actually changes, so repeated calls with the same ID
            // don't rewrite user data; AddNewUnit follows the same rule.
            Singleton<PersistenceDataMgr>.Instance.WriteUserData(WriteDateType.WDT_NewUnit);
        }
    }

    /// <summary>
    /// 添加新出现的兵
    /// </summary>
    public void AddNewUnit(int ID)
    {
        if (!m_NewUnit.Contains(ID))
        {
            m_NewUnit.Add(ID);
            Singleton<PersistenceDataMgr>.Instance.WriteUserData(WriteDateType.WDT_NewUnit);
        }
    }

    #region 初始化选中卡ID， ID来源GameDefine
    private void InitUnclockCardId()
    {
        for (int i = 0; i < StaticData.KUnitReleaseTable.GetSize(); i++)
        {
            // Only the first row for a unit ID is kept; later rows for the same unit are skipped,
            // so Add never meets a duplicate key.
            if (!m_CardUnlockMapID.ContainsKey(StaticData.KUnitReleaseTable.At(i).uUnlockUnitID))
            {
                m_CardUnlockMapID.Add((int)StaticData.KUnitReleaseTable.At(i).uUnlockUnitID, StaticData.KUnitReleaseTable.At(i).uMapID);
            }
            
        }
    }

    public void SetPveEnemyCardInfo(List<int> data)
    {
        // Stores the caller's list itself, not a copy; the race setters below do the same.
        m_PveEnemyData = data;
    }
    public void SetSelectData(List<int> data)
    {
        // tmpData is the same list as data, so locked IDs are removed from the caller's list and
        // that list becomes the selection. Walking backwards keeps indexes valid after each
        // removal: for [4, 9, 6] with 9 locked, index 2 keeps 6, index 1 removes 9, index 0 keeps
        // 4.
        List<int> tmpData = data;
        for (int i = data.Count - 1; i >= 0; i--)
        {
            if (!m_UnLockList.Contains(data[i]))
            {
               tmpData.Remove(data[i]);
            }
        }
        m_SelectArmsList = tmpData;
    }

    public void SetSelectHumanData(List<int> data)
    {
        m_SelectHumanList = data;
    }

    public void SetSelectAnimalData(List<int> data)
    {
        m_SelectAnimalList = data;
    }

    public void SetSelectMonsterData(List<int> data)
    {
        m_SelectMonsterList = data;
    }

    public void SetNewUnit(List<int> data)
    {
        m_NewUnit = data;
    }

    #endregion

    /// <summary>
    /// 是否满编
    /// </summary>
    public bool IsCardFull()
    {
        // In balanced-arms PVP the selection held by PVPMatchUIDataMgr is counted instead of this
        // manager's.
        if (PVPMatchUIDataMgr.Instance.IsArmsBalPVP)
        {
            return PVPMatchUIDataMgr.Instance.SelectArmsList.Count >= m_NeedCardNum;
        }
        // E.g. with m_NeedCardNum 3, two selected cards return false and three or more return
        // true.
        return m_SelectArmsList.Count >= m_NeedCardNum;
    }

    /// <summary>
    /// 根据表格获取解锁信息
    /// </summary>
    public void InitLockData()
    {
        for (int i = 0; i < StaticData.KUnitTableInfo.GetSize(); i++)
        {
            //把类型为解锁的兵种加入unlockarmdata

            //unit的PlayerOwn从4改从1 表示公共可解锁
            if (StaticData.KUnitTableInfo.At(i).iPlayerOwn == 1 &&
            StaticData.KUnitTableInfo.At(i).iReleaseMapID == -1 &&
            !m_UnLockList.Contains(StaticData.KUnitTableInfo.At(i).uID))
            {
                AddRaceUnlockCount(StaticData.KUnitTableInfo.Get(StaticData.KUnitTableInfo.At(i).uID).iUnitType);
                AddRaceUnlockUnit(StaticData.KUnitTableInfo.At(i).uID);
                m_UnLockList.Add(StaticData.KUnitTableInfo.At(i).uID);
            }
        }
 
        // 对解锁的兵种排序
        SortUnLockArmsByMoney();
    }

	/// <summary>
	/// 根据兵种把已解锁的兵种ID添加进列表
	/// </summary>
	private void AddRaceUnlockUnit(int uID)
	{
		// Role is chosen by exact string match on sUnitLocation; any other value adds the ID to
		// none of the three role lists.
		string strUnitType = StaticData.KUnitTableInfo.Get(uID).sUnitLocation;
		if(strUnitType == "Shooter")
		{
			m_UnlockAttacerkData.Add(uID);
		}
		else if(strUnitType == "Tanker")
		{
			m_UnlockTankerData.Add(uID);
		}
		else if(strUnitType == "Assistor")
		{
			m_UnlockAssistorData.Add(uID);
		}
	}
    /// <summary>
    /// 过关后解锁兵种种族数量+1
    /// </summary>
    /// <param name="UnitRace">Unit race.</param>
    private void AddRaceUnlockCount(int UnitRace)
    {
        // 1, 2 and 3 raise the human, animal and monster counters; other values change nothing.
        switch (UnitRace)
        {
            case 1:
                iHumanUnlockCount += 1;
                break;
            case 2:
                iAnimalUnlockCount += 1;
                break;
            case 3:
                iMonsterCount += 1;
                break;
        }
    }

    /// <summary>
    /// 初始化所有兵种、解锁兵种和锁定兵种
    /// </summary>
    public void InitAllCardList()
    {
        // Both lists are rebuilt from the table while m_UnLockList is left alone, so IDs already
        // unlocked also reappear in m_LockList until something removes them.
        m_ArmsTable.Clear();
        m_LockList.Clear();

        for (int i = 0; i < StaticData.KUnitTableInfo.GetSize(); i++)
        {
            int iUnitID = StaticData.KUnitTableInfo.At(i).uID;

            if (StaticData.KUnitTableInfo.At(i).iPlayerOwn == 1 )
            {
                m_ArmsTable.Add(StaticData.KUnitTableInfo.At(i).uID);
                m_LockList.Add(StaticData.KUnitTableInfo.At(i).uID);
            }
        }

        //InitRecommendData 初始化推荐卡牌，
        m_RecommendData.Clear();
        // Recommended entries are the iID values of KUnitGenreInfo rows with iOpen 1.
        for (int i = 0; i < StaticData.KUnitGenreInfo.GetSize(); i++)
        {
            if (StaticData.KUnitGenreInfo.At(i).iOpen == 1)
            {
                int iPlayerID = StaticData.KUnitGenreInfo.At(i).iID;
                m_RecommendData.Add(iPlayerID);
            }
        }
    }

	/// <summary>
	/// 解锁怪物或信息
	/// </summary>
	public bool AddUnLockCardData(UInt32 uId)
    {
		// The ID is taken out of the lock list first in every case. Returns true only when it was
		// already unlocked; a fresh unlock, or an ID missing from m_ArmsTable, returns false, the
		// latter without unlocking it.
		RemoveLockCardData(uId);
		if(m_UnLockList.Contains((int)uId))
		{
			return true;
		}
        if (m_ArmsTable.Contains((int)uId))
        {
            AddRaceUnlockCount(StaticData.KUnitTableInfo.Get((int)uId).iUnitType);
            AddRaceUnlockUnit((int)uId);
            m_UnLockList.Add((int)uId);
		}
		return false;
	}

	/// <summary>
	/// 移除锁定卡
	/// </summary>
	public void RemoveLockCardData(UInt32 ID)
	{
		if (m_LockList.Contains((int)ID))
		{
			m_LockList.Remove((int)ID);
		}
	}

    /// <summary>
    /// 添加新解锁卡
    /// </summary>
    public void AddNewLockCard(UInt32 id)
    {
        // The size is read before this ID is added, so notices start only once more than three
        // cards are unlocked: with 3 unlocked no notice is queued, with 4 the next unlock queues
        // one.
        if (m_UnLockList.Count > 3)
        {
            m_NewLockData.Add(id);
            AddNewUnit((int)id);
            DelegateM.FireUnLockHandler(RewardUI.RewardType.BARRACK, id);
        }

        // Guarded so an ID already unlocked isn't counted twice in the race counters or role
        // lists.
        if (!m_UnLockList.Contains((int)id))
        {
            AddRaceUnlockCount(StaticData.KUnitTableInfo.Get((int)id).iUnitType);
            AddRaceUnlockUnit((int)id);
            m_UnLockList.Add((int)id);
        }

        //策划老是将unit表中没有的兵种的PlayerOwn设置为1，导致解锁错乱，应该PlayerOwn设置为0，以后可以避免这个问题
        if (!m_ArmsTable.Contains((int)id))
        {
            Log.Error(string.Format("新解锁的兵种id[{0}]怎么不在unit表里", BeSupport.IDIntToStr((int)id)));
        }
        RemoveLockCardData(id);

        // Any pending unlock notice, not only this one, turns off the level-up display and queues
        // the reward UI in the town command list.
        if (Singleton<ArmsDataMgr>.Instance.HasNewCardLock())
        {
            NetReceive.Instance.ShowLeveUP = false;
            TownCmdMrg.Instance.AddCmd(TownCmdMrg.PriorityEnum.RewardUI, SingletonBehaviourGO<UpdateUI>.Instance.ShowRewardInfo);
        }
        Singleton<GameGuideSystemMgr>.Instance.RemoveCanUnlockUnit((int)id);
    }

    /// <summary>
    /// 判断是否有新解锁卡
    /// </summary>
    public bool HasNewCardLock()
    {
        return m_NewLockData.Count > 0   ;
    }

    /// <summary>
    /// 移除一个新解锁卡
    /// </summary>
    public void RemoveNewLockCard()
    {
        if (m_NewLockData.Count >= 1)
        {
            // Remove by value takes the first match, which is element 0, so notices leave in the
            // order they were added.
            m_NewLockData.Remove(m_NewLockData[0]);
        }
    }

    /// <summary>
    /// 添加兵种到选中列表
    /// </summary>
    /// <param name="id"></param>
    public void AddSelectCardID(int id)
    {
        if (m_SelectArmsList.Count > 0)
        {
            // Only cards of the same iUnitType as the first selected card are accepted and a
            // mismatch is silently ignored; the first card goes in without a type check.
            if (StaticData.KUnitTableInfo.Get(id).iUnitType == StaticData.KUnitTableInfo.Get(m_SelectArmsList[0]).iUnitType)
            {
                if (!m_SelectArmsList.Contains(id))
                    m_SelectArmsList.Add(id);

            }
        }
        else
        {
            m_SelectArmsList.Add(id);
        }
      

    }
    
    /// <summary>
    /// 设置需要的卡片数量
    /// </summary>
    public void SetNeedCardNum()
    {
        // Each list is copied before filtering because removing from a list inside its own foreach
        // would throw. m_NeedCardNum is not changed; the four selections are cut down to unlocked
        // IDs. E.g. [a, b, c] with c locked becomes [a, b], so IsCardFull then fails against
        // three.
        List<int> tempList = new List<int>(m_SelectArmsList);
        foreach (var item in m_SelectArmsList)
        {
            if (!m_UnLockList.Contains(item))
            {
                tempList.Remove(item);
            }
        }
        m_SelectArmsList = tempList;

        List<int> tempHumanList = new List<int>(m_SelectHumanList);
        foreach (var item in m_SelectHumanList)
        {
            if (!m_UnLockList.Contains(item))
            {
                tempHumanList.Remove(item);
            }
        }
        m_SelectHumanList = tempHumanList;

        List<int> tempAnimalList = new List<int>(m_SelectAnimalList);
        foreach (var item in m_SelectAnimalList)
        {
            if (!m_UnLockList.Contains(item))
            {
                tempAnimalList.Remove(item);
            }
        }
        m_SelectAnimalList = tempAnimalList;

        List<int> tempMonsterList = new List<int>(m_SelectMonsterList);
        foreach (var item in m_SelectMonsterList)
        {
            if (!m_UnLockList.Contains(item))
            {
                tempMonsterList.Remove(item);
            }
        }
        m_SelectMonsterList = tempMonsterList;
    }

    /// <summary>
    /// 主页面设置默认卡
    /// </summary>
    public void SetDefaultCard()
    {
        m_SelectArmsList.Clear();
        m_SelectAnimalList.Clear();
        //添加默认卡，由主界面那的卡牌
        for (int i = 0; i < GameDefine.SystemGuidUnit.Length; i++)
        {
            // IDs come from GameDefine.SystemGuidUnit through BeSupport.IDStrToInt; AddAnimalId
            // keeps only animal-race ones in m_SelectAnimalList.
            m_SelectArmsList.Add(BeSupport.IDStrToInt(GameDefine.SystemGuidUnit[i]));
            AddAnimalId(BeSupport.IDStrToInt(GameDefine.SystemGuidUnit[i]));
        }
    }

    /// <summary>
    /// 第一次进主页面设置默认卡,offline
    /// </summary>
    public void SetSecondGuideInfo()
    {
        // Only the combined selection is emptied; the race lists keep their contents.
        m_SelectArmsList.Clear();
    }


    /// <summary>
    /// 设置指引关的卡片列表 手动进第一关设置动物兵种
    /// </summary>
    public void SetGuideLevelCardInfo()
    {
        m_SelectArmsList.Clear();
        m_SelectAnimalList.Clear();
        for (int i = 0; i < GameDefine.SystemGuidUnit.Length; i++)
        {
            // Same steps as SetDefaultCard.
            m_SelectArmsList.Add(BeSupport.IDStrToInt(GameDefine.SystemGuidUnit[i]));
            AddAnimalId(BeSupport.IDStrToInt(GameDefine.SystemGuidUnit[i]));
        }
    }

    public void AddHumanID(int id)
    {
        // Accepts only human-race units and skips duplicates; AddAnimalId and AddMonsterId follow
        // the same rule for their races.
        if (StaticData.KUnitTableInfo.Get(id).iUnitType == (int)ENUM_GENERAL_RACE.HUMAN && !m_SelectHumanList.Contains(id))
        {
            m_SelectHumanList.Add(id);
        }
    }

    public void AddAnimalId(int id)
    {
        if (StaticData.KUnitTableInfo.Get(id).iUnitType == (int)ENUM_GENERAL_RACE.ANIMAL && !m_SelectAnimalList.Contains(id))
        {
            m_SelectAnimalList.Add(id);
        }
    }

    public void AddMonsterId(int id)
    {
        if (StaticData.KUnitTableInfo.Get(id).iUnitType == (int)ENUM_GENERAL_RACE.MONATER && !m_SelectMonsterList.Contains(id))
        {
            m_SelectMonsterList.Add(id);
        }
    }

    /// <summary>
    /// 排序所有卡
    /// </summary>
     public void SortAllCard()
    {
        //排序解锁的卡牌
        SortUnLockArmsByMoney();
        //排序未解锁的卡牌
        List<int> lockArms = new List<int>(m_ArmsTable);
        // lockArms ends as every table ID not unlocked, then sorted by cost.
        for (int i = 0; i < m_UnLockList.Count; i++)
        {
            if(lockArms.Contains(m_UnLockList[i]))
            {
                lockArms.Remove(m_UnLockList[i]);
            }
        }
        lockArms.Sort(SortFunc);
        // m_ArmsTable is rewritten in place: unlocked IDs first in their cost order, then the
        // rest. E.g. table [A, B, C, D] with unlocked [C, A] and B cheaper than D gives [C, A, B,
        // D].
        for (int i = 0; i < m_ArmsTable.Count; i++)
        {
            if (i < m_UnLockList.Count)
            {
                m_ArmsTable[i] = m_UnLockList[i];
            }
            else if(i < (m_UnLockList.Count + lockArms.Count))
            {
                m_ArmsTable[i] = lockArms[i - m_UnLockList.Count];
            }
        }
    }

    public bool IsUnitUnLock(int iID)
    {
        if (m_UnLockList.Contains(iID))
        {
            return true;
        }

        return false;
    }

    private void SortUnLockArmsByMoney()
    {
        // Selected IDs that are no longer unlocked are dropped before sorting, so every sort also
        // prunes the selection.
        List<int> tempSelectIDs = new List<int>(m_SelectArmsList);
        for (int i = 0; i < m_SelectArmsList.Count; i++)
        {
            if (!m_UnLockList.Contains(m_SelectArmsList[i]))
            {
                tempSelectIDs.Remove(m_SelectArmsList[i]);
            }
        }
        m_SelectArmsList = tempSelectIDs;

        m_UnLockList.Sort(SortFunc);
    }
    private static int SortFunc(int x1, int x2)
    {
        // A unit missing from the table is logged and compared as equal, so the sort continues.
        if (StaticData.KUnitTableInfo.Get(x1) == null)
        {
            Log.Error(string.Format("{0} is not in unit", x1));
            return 0;
        }

        if (StaticData.KUnitTableInfo.Get(x2) == null)
        {
            Log.Error(string.Format("{0} is not in unit", x2));
            return 0;
        }

        // Ascending by iNeedMoney: costs 100 and 200 give a negative result, placing the cheaper
        // unit first.
        return StaticData.KUnitTableInfo.Get(x1).iNeedMoney.CompareTo(StaticData.KUnitTableInfo.Get(x2).iNeedMoney);
    }
}
