/*
 * Tracks what the player can act on right now: units and unit features that can be unlocked,
 * heroes that can be unlocked or ranked up, and hero equipment that can be levelled. It decides
 * this by comparing owned items and gold against static tables. InitData collects load notices as
 * bit flags in iCanInitData; it builds the unit lists once bits 1 and 2 are set and the hero lists
 * once bits 1 and 4 are set. The Update and Remove methods rebuild parts of the state after game
 * events and then call kUpdateInfoHandler. HasUnlockInfo reports whether any collection holds an
 * entry.
 */
using System;
using System.Collections.Generic;
using Logic;



/// <summary>
/// 游戏引导系统类
/// </summary>
public class GameGuideSystemMgr : Singleton<GameGuideSystemMgr>
{
    public enum GameGuideSystemType
    {
        None,//0 
        UnlockUnit,//1
        UnlockUnitFeatures,//2
        UnlcokHero,//3
        UpgradeHeroStar,//4
        UpgradeHeroEqui,//5
    };
    /// <summary>
    /// Accumulated load bits, limited to the low three; reset to 0 once all three are set.
    /// </summary>
    int iCanInitData;

    #region data

    /*可解锁兵种*/
    List<int> ltCanUnlockUnit = new List<int>();
    /// <summary>
    /// Maps a unit's unlock item ID to a still-locked unit ID. InitCanUnlockUnitData builds it and
    /// keeps only the first locked unit found for each item; UpdataCanUnlockUnit drops an entry
    /// once its unit is unlocked.
    /// </summary>
    Dictionary<uint, int> dicItemID = new Dictionary<uint, int>();
    public List<int> LtCanUnlockUnit
    {
        get
        {
            return ltCanUnlockUnit;
        }
    }

    /*可解锁兵种特性*/
    List<int> ltCanUnlockUnitFeatures = new List<int>();
    int iFeatureLockNeedCount = 3;

    /*可解锁武将*/
    List<int> ltCanUnlockHero = new List<int>();

    /*可升级武将*/
    List<int> ltCanUpgradeHero = new List<int>();

    /*可升级武将装备*/
    Dictionary<int, List<uint>> ltCanUpgradeHeroEquipment = new Dictionary<int, List<uint>>();
    #endregion


    #region get
    public Dictionary<int,List<uint>> LtCanUpgradeHeroEquipment
    {
        get
        {
            return ltCanUpgradeHeroEquipment;
        }
    }

    public List<int> LtCanUnlockUnitFeatures
    {
        get
        {
            return ltCanUnlockUnitFeatures;
        }
    }

    public List<int> LtCanUnlockHero
    {
        get
        {
            return ltCanUnlockHero;
        }
    }

    public List<int> LtCanUpgradeHero
    {
        get
        {
            return ltCanUpgradeHero;
        }
    }
    #endregion

    public delegate void UpdateInfoHandler();
    /// <summary>
    /// A multicast delegate. Subscribers should attach with += because assigning with = replaces
    /// every earlier handler.
    /// </summary>
    public UpdateInfoHandler kUpdateInfoHandler;

    void BroadcastUpdateInfo()
    {
        if (kUpdateInfoHandler != null)
        {
            kUpdateInfoHandler();
        }
    }

    public bool HasUnlockInfo()
    {
        // The equipment dictionary holds only heroes with at least one upgradable item, so a count
        // above 0 there means at least one such hero exists.
        if ( 
            ltCanUnlockUnit.Count > 0 || 
            ltCanUnlockUnitFeatures.Count > 0 || 
            ltCanUnlockHero.Count > 0 || 
            ltCanUpgradeHero.Count > 0 ||
            ltCanUpgradeHeroEquipment.Count > 0)
        {
            return true;
        }
        return false;
    }

    public bool HasTypeUnitUnlock(ENUM_GENERAL_RACE unitTpye)
    {    
        // Both loops look each ID up in the unit table and compare its iUnitType with the enum
        // value; the first match in either list returns true.
        for (int i = 0; i < ltCanUnlockUnit.Count;++i)
        {
            if (StaticData.KUnitTableInfo.Get(ltCanUnlockUnit[i]).iUnitType == (int)unitTpye)
            {
                return true;
            }
        }

        for (int i = 0; i < ltCanUnlockUnitFeatures.Count; ++i)
        {
                if (StaticData.KUnitTableInfo.Get(ltCanUnlockUnitFeatures[i]).iUnitType == (int)unitTpye)
                {
                    return true;
                }
        }   
        return false;
    }

    #region bool
    /// <summary>
    /// 考虑多次调用问题,对应位数为1时做操作
    /// </summary>
    /// <param name="i">1:兵种动态数据;2:兵种静态数据;3:武将静态;4:玩家;5:军令</param>
    /// <returns></returns>
    bool bCanInitUnitData(int i)//3:兵种数据
    {
        // Example: InitData(1) leaves 1; InitData(2) makes 3, which starts the unit build;
        // InitData(4) then makes 7, which passes both checks. Repeating a bit changes nothing, and
        // a value such as 5 sets bits 1 and 4 in one call.
        iCanInitData = iCanInitData | i;//按位或，加法 0001 + 0010 = 0011
        // Masks off anything above bit 4, so a value such as 8 adds nothing.
        iCanInitData = iCanInitData &7;
        if (iCanInitData == 3 || iCanInitData == 7)
        {
            return true;
        }
        return false;
    }

    bool bCanInitHeroData(int i)//5:武将数据
    {
        iCanInitData = iCanInitData | i;
        iCanInitData = iCanInitData & 7;
        // 5 means bits 1 and 4 are set. If bit 2 arrives later, the state becomes 7 and the hero
        // lists are built again.
        if (iCanInitData == 5 || iCanInitData == 7)
        {
            return true;
        }
        return false;
    }

    #endregion



    void InitUnitData()
    {
        InitCanUnlockUnitData();
        InitCanUnlockUnitFeaturesData();
        
    }

    void InitHeroData()
    {
        InitCanUnlockHeroData();
        InitCanUpdradeHeroData();
        InitHeroEquipmentData();
        
    }

    public void InitData(int i)//1:兵种动态数据;2:兵种静态数据;3:武将静态;4:玩家;5:军令
    {
        // Both checks run on every call with the same i; the second OR only re-reads the state.
        // When the third bit completes 7, both the unit and the hero lists are rebuilt, even if
        // one of them was built earlier.
        if (bCanInitUnitData(i))
        {
            InitUnitData();
        }
        if (bCanInitHeroData(i))
        {
            InitHeroData();
        }
        // After this reset, nothing is rebuilt until new notices arrive. States 3 and 5 are kept
        // until the missing bit arrives.
        if (iCanInitData == 7)
        {
            iCanInitData = 0;
        }     
    }

    /// <summary>
    /// Rebuilds all three hero-side collections, then notifies subscribers.
    /// </summary>
    public void UpdateHeroDate()
    {
        InitHeroData();
        BroadcastUpdateInfo();
    }

    public void UpdataEquipData()
    {
        // Rebuilds the hero upgrade list and the equipment upgrade list.
        InitCanUpdradeHeroData();
        InitHeroEquipmentData();
        BroadcastUpdateInfo();
    }

    /**
     * 兵种特性解锁后更新可解锁兵种特性信息
     ***/
    public void RemoveCanUnlockUnitFeatures(int unitID)
    {
        InitCanUnlockUnitFeaturesData();
        BroadcastUpdateInfo();
    }

    /**
     * 兵种改造后移除可解锁兵种信息
     */ 
    public void RemoveCanUnlockUnit(int unitID)
    {
        // The feature list is rebuilt only when the unit was actually in the unlockable list;
        // subscribers are notified either way.
        if (ltCanUnlockUnit.Contains(unitID))//兵种改造后移除
        {
            ltCanUnlockUnit.Remove(unitID);
            InitCanUnlockUnitFeaturesData();
        }
        BroadcastUpdateInfo();
    }

    /*
     *在获得材料后更新可解锁兵种信息
     */
    public void UpdateCanUnlockData(uint itemID)
    {
        UpdataCanUnlockUnit(itemID);
        // Only this one item ID triggers a feature-list rebuild; any other item updates just the
        // unit list and the hero data.
        if (itemID == 5005)//获得了兵种
        {
            InitCanUnlockUnitFeaturesData();
        }
        // UpdateHeroDate already broadcasts, so subscribers are notified twice per call.
        UpdateHeroDate();
        BroadcastUpdateInfo();
    }

    /*
     * 在获得材料后更新可解锁兵种信息
     */
    void UpdataCanUnlockUnit(uint itemID)
    {
        // Only items that unlock a still-locked unit appear in dicItemID; any other item leaves
        // the lists unchanged.
        if (!dicItemID.ContainsKey(itemID))//联动 继续上面添加兵种则重新添加解锁武将列表
        {
            return;
        }

        // The unit has been unlocked since the map was built, so its entry is dropped and later
        // calls for this item stop at the first check.
        if (Singleton<ArmsDataMgr>.Instance.UnLockData.Contains(dicItemID[itemID]))
        {
            dicItemID.Remove(itemID);
            return;
        }

        int iCostNum = 0;
        int iItemNum = 0;
        Table.Unit unit = StaticData.KUnitTableInfo.Get(dicItemID[itemID]);
        if (unit != null)
        {
            iCostNum = unit.uUnlockItemNum;
            iItemNum = Client.ItemDataManager.GetItemNumFromIID(itemID);
        }
        else {
            Log.Error(string.Format("cant find {0} in Unit Table", dicItemID[itemID]));
            return;
        }

        // Adds the unit once the owned count reaches the table's cost: with a cost of 10, owning
        // 10 qualifies and owning 9 does not. This path only adds; a unit leaves the list only
        // through RemoveCanUnlockUnit or a full rebuild.
        if (iCostNum <= iItemNum && !ltCanUnlockUnit.Contains(dicItemID[itemID]))//联动 继续上面添加兵种则重新添加解锁武将列表
        {
            ltCanUnlockUnit.Add(dicItemID[itemID]);
        }


    }

    void InitHeroEquipmentData()
    {
        // Rebuilt from scratch on every call, so heroes that no longer qualify drop out.
        ltCanUpgradeHeroEquipment.Clear();
        for (int j = 0; j < Singleton<CharacterHeroMgr>.Instance.GetHeroCnt(); ++j)
        {
            List<uint> ltEquipment = new List<uint>();
            PlayerHeroData heroData = Singleton<CharacterHeroMgr>.Instance.GetHeroDataByIndex(j);
            // Four equipment slots are read from heroData.Skills[0..3]. A slot holding 0 falls
            // back to the hero table's initial equipment ID for that slot before the level-up
            // check.
            for (int i = 0; i < 4; i++)//4装备
            {
                uint tempid = heroData.Skills[i];
                if (tempid == 0)
                {
                    switch (i)
                    {
                        case 0:
                            tempid = StaticData.KHeroTableInfo.Get((int)heroData.HeroID).uInitEquip1ID;
                            break;
                        case 1:
                            tempid = StaticData.KHeroTableInfo.Get((int)heroData.HeroID).uInitEquip2ID;
                            break;
                        case 2:
                            tempid = StaticData.KHeroTableInfo.Get((int)heroData.HeroID).uInitEquip3ID;
                            break;
                        case 3:
                            tempid = StaticData.KHeroTableInfo.Get((int)heroData.HeroID).uInitEquip4ID;
                            break;
                        default:
                            break;
                    }
                }
                if (Singleton<CharacterHeroMgr>.Instance.IsEquipCanLevelUp(tempid, heroData.HeroID))
                {
                    ltEquipment.Add(tempid);
                }
            }
            // Only heroes with at least one upgradable item get an entry, keyed by HeroID.
            // Dictionary.Add throws if two heroes share a HeroID.
            if (ltEquipment.Count > 0)
            {
                ltCanUpgradeHeroEquipment.Add((int)heroData.HeroID, ltEquipment);
            }
        }
    }

    void InitCanUnlockHeroData()
    {
        ltCanUnlockHero.Clear();
        for (int i = 0; i < Singleton<CharacterHeroMgr>.Instance.LockHeroList.Count; ++i)
        {
            int tempHeroID = Singleton<CharacterHeroMgr>.Instance.LockHeroList[i];
            Table.Hero heroTable = StaticData.KHeroTableInfo.Get(tempHeroID);
            uint uCostID = heroTable.uUnlockItemID;
            int iCostItemNum = heroTable.uUnlockItemNum;
            int iItemOwnNum = Client.ItemDataManager.GetItemNumFromIID(uCostID);
            // A hero qualifies when the owned unlock items reach the table's required count. The
            // Contains check keeps each hero listed once, even if LockHeroList repeats it.
            if (iCostItemNum <= iItemOwnNum && !ltCanUnlockHero.Contains(tempHeroID))
            {
                ltCanUnlockHero.Add(tempHeroID);
            }

        }
    }

    void InitCanUpdradeHeroData()
    {
        ltCanUpgradeHero.Clear();
        for (int j = 0; j < Singleton<CharacterHeroMgr>.Instance.GetHeroCnt(); ++j)
        {
            PlayerHeroData heroData = Singleton<CharacterHeroMgr>.Instance.GetHeroDataByIndex(j);
            Table.HeroRank rank = StaticData.KHeroRankTableInfo.Get((int)heroData.HeroID, heroData.Rank);
            int iItemOwnNum = Client.ItemDataManager.GetItemNumFromIID(rank.uCostItemID);
            // All three conditions must hold: enough cost items, enough gold, and more rank rows
            // for this hero than its current Rank. With 5 rows, a hero at rank 4 qualifies and one
            // at rank 5 does not.
            if (iItemOwnNum >= rank.iCostItemNum && 
                Singleton<CharacterDataMgr>.Instance.GetGold() >= rank.iGold &&
                StaticData.KHeroRankTableInfo.Get((int)heroData.HeroID).Count > heroData.Rank)
            {
                ltCanUpgradeHero.Add((int)heroData.HeroID);
            }
        }
    }

    void InitCanUnlockUnitFeaturesData()
    {
        ltCanUnlockUnitFeatures.Clear();
        for (int j = 0; j < Singleton<ArmsDataMgr>.Instance.UnLockData.Count; ++j)
        {
            int iUnitID = Singleton<ArmsDataMgr>.Instance.UnLockData[j];
        }
    }

    void InitCanUnlockUnitData()
    {
        ltCanUnlockUnit.Clear();
        // dicItemID is rebuilt together with the list, so UpdataCanUnlockUnit later works from the
        // current set of locked units.
        dicItemID.Clear();
        for (int j = 0; j < Singleton<ArmsDataMgr>.Instance.LockData.Count; ++j)
        {
            int iCostNum = 0;
            int iItemNum = 0;
            Table.Unit unit = StaticData.KUnitTableInfo.Get(Singleton<ArmsDataMgr>.Instance.LockData[j]);
            if (unit != null)
            {
                uint itemID = unit.uUnlockItemID;
                iCostNum = unit.uUnlockItemNum;
                iItemNum = Client.ItemDataManager.GetItemNumFromIID(itemID);
                // When several locked units share one unlock item, only the first of them keeps
                // the mapping.
                if (!dicItemID.ContainsKey(itemID))
                {
                    dicItemID.Add(itemID, Singleton<ArmsDataMgr>.Instance.LockData[j]);
                }
            }
            else {
                // A unit missing from the table ends the whole scan, so locked units after it are
                // neither mapped nor checked.
                Log.Error(string.Format("cant find {0} in Unit Table", Singleton<ArmsDataMgr>.Instance.LockData[j]));
                return;
            }

            if (iCostNum <= iItemNum && !ltCanUnlockUnit.Contains(Singleton<ArmsDataMgr>.Instance.LockData[j]))
            {
                ltCanUnlockUnit.Add(Singleton<ArmsDataMgr>.Instance.LockData[j]);
            }
        }

    }
}
