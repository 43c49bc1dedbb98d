/*
 * Keeps one PlayerUnitData per unit ID in a dictionary. InitUnitData seeds every unit in the unit
 * level table at level 1, and UpdateUnitData later copies server values into those stored objects.
 * Lookups give -1 when an ID is absent or its entry is null. PvP states override stored data:
 * during TS_PVP_CHOOSE free-week units report fixed values, and balanced PvP reports rank 8 for
 * any ID. Three loose values, UpgradeRankID, UnitOldRankLevel and SharedUnitID, are simply stored
 * for callers.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic;
using Client;

public class PlayerUnitDataMgr : Singleton<PlayerUnitDataMgr>
{
    private Dictionary<uint, PlayerUnitData> m_UnitDataDic = new Dictionary<uint, PlayerUnitData>();

    private int m_UnitOldRankLevel;
    private uint m_UpgradeRankID;
    private int m_SharedUnitID = -1;

    public PlayerUnitDataMgr() { }

	public uint UpgradeRankID
    {
        get { return m_UpgradeRankID; }
        set { m_UpgradeRankID = value; }
    }

    public int UnitOldRankLevel
    {
        get { return m_UnitOldRankLevel; }
        set { m_UnitOldRankLevel = value; }
    }

    public int SharedUnitID
    {
        get { return m_SharedUnitID; }
        set { m_SharedUnitID = value; }
    }
    
    /// <summary>
    /// Each table row yields a level-1 entry, and AddUnitData drops repeats of a uID, keeping the
    /// first. Units already in the dictionary keep their existing data rather than being reset.
    /// </summary>
    public void InitUnitData()
    {
        Dictionary<int, int> unitLevel = new Dictionary<int, int>();
        for (int i = 0; i < StaticData.KUnitLevelTableInfo.GetSize(); i ++)
        {
            if (unitLevel.ContainsKey(StaticData.KUnitLevelTableInfo.At(i).uID))
            {
                continue;
            }
            PlayerUnitData unitData = new PlayerUnitData();
            unitData.iLevel = 1;
            unitData.uNextLevelBeginTime = 0;
            unitData.uUnitID = (uint)StaticData.KUnitLevelTableInfo.At(i).uID;
            AddUnitData(unitData);
        }
    }

    /// <summary>
    /// An existing ID is kept and the new object discarded; use UpdateUnitData to change values.
    /// </summary>
    public void AddUnitData(PlayerUnitData data) {
        if (!m_UnitDataDic.ContainsKey(data.uUnitID)) {
            m_UnitDataDic.Add(data.uUnitID, data);
        }
    }

    /// <summary>
    /// Gives null when the ID is absent; an error is logged only when the ID is present with a null
    /// entry.
    /// </summary>
    public PlayerUnitData GetUnitDataById(uint id)
    {
        PlayerUnitData unitData;
        if (m_UnitDataDic.TryGetValue(id, out unitData))
        {
            if (unitData == null)
            {
                Log.Error("cant find " + id + " in m_UnitDataDic");
            }
        }
        return unitData;
    }

    /// <summary>
    /// Copies four fields into the stored object so existing references see the update. Unknown IDs
    /// are ignored, not added.
    /// </summary>
    public void UpdateUnitData(PlayerUnitData data) {
        PlayerUnitData unitData;
        if (m_UnitDataDic.TryGetValue(data.uUnitID, out unitData))
        {
            if (unitData != null)
            {
                unitData.iLevel = data.iLevel;
                unitData.uNextLevelBeginTime = data.uNextLevelBeginTime;
                unitData.iFeatureIndex = data.iFeatureIndex;
                unitData.iRankLevel = data.iRankLevel;
            }
        }
    }

    /// <summary>
    /// In the TS_PVP_CHOOSE town state, free-week units report level 30 whatever the player owns.
    /// -1 means no record.
    /// </summary>
    public int GetLevelById(uint id)
    {
        if (Singleton<ClientMain>.Instance.ETownState == TownState.TS_PVP_CHOOSE) {
            for (int i = 0; i < Singleton<PVPMatchUIDataMgr>.Instance.PVPFreeWeekData.auUnitID.Length; i++)
            {
                if (id == Singleton<PVPMatchUIDataMgr>.Instance.PVPFreeWeekData.auUnitID[i])
                {
                    return 30;
                }
            }
        }

        // A null stored entry logs an error and falls through to -1, the same as a missing ID.
        PlayerUnitData unitData;
        if (m_UnitDataDic.TryGetValue(id, out unitData))
        {
            if (unitData == null)
            {
                Log.Error("cant find " + id + " in m_UnitDataDic");
            }
            else
            {
                return unitData.iLevel;
            }
        }
        return -1;
    }

    /// <summary>
    /// In balanced PvP every ID, including unknown ones, reports 8 before the dictionary is
    /// consulted.
    /// </summary>
    public int GetRankLevelByID(uint id)
    {
        if (Singleton<PVPMatchUIDataMgr>.Instance.IsArmsBalPVP)
        {
            return 8;
        }

        PlayerUnitData unitData;
        if (m_UnitDataDic.TryGetValue(id, out unitData))
        {
            if (unitData == null)
            {
                Log.Error("cant find " + id + " in m_UnitDataDic");
            }
            else
            {
                return unitData.iRankLevel;
            }
        }
        return -1;
    }

    /// <summary>
    /// A unit is at max rank when its rank is at least the number of star table entries. Example:
    /// with 5 entries, rank 5 gives true and rank 4 gives false. An unknown unit's -1 always gives
    /// false.
    /// </summary>
    private bool GetRankLevelIsMaxByID(int ID)
    {
        if (Logic.StaticData.KUnitStarTable.Get(ID).Count > GetRankLevelByID((uint)ID))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// In the TS_PVP_CHOOSE town state, free-week units report feature 2. -1 means no record.
    /// </summary>
    public int GetUnitFeature(uint id)
    {
        if (Singleton<ClientMain>.Instance.ETownState == TownState.TS_PVP_CHOOSE) {
            for (int i = 0; i < Singleton<PVPMatchUIDataMgr>.Instance.PVPFreeWeekData.auUnitID.Length; i++)
            {
                if (id == Singleton<PVPMatchUIDataMgr>.Instance.PVPFreeWeekData.auUnitID[i])
                {
                    return 2;
                }
            }
        }

        PlayerUnitData playerUnitData;
        if (m_UnitDataDic.TryGetValue(id, out playerUnitData))
        {
            if (playerUnitData == null)
            {
                Log.Error("cant find " + id + " in m_UnitDataDic");
            }
            else
            {
                return playerUnitData.iFeatureIndex;
            }
        }
        return -1;
    }
}
