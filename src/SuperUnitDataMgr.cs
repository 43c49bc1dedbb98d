/*
 * Keeps two tables of super unit data keyed by unit ID. UnitTable is built by Init from the static
 * super unit table, and UnLockUnitTable is filled through AddUnLockUnit. The level, unlock and
 * upgrade queries read only the unlocked table. IsCanLevelUp compares owned item counts with the
 * upgrade costs for a unit's current level.
 */
using System.Collections.Generic;
using Client;
using Logic;
using Table;

public class SuperUnitDataMgr : Singleton<SuperUnitDataMgr>
{
    Dictionary<int, SuperUnitData> m_UnitTable = new Dictionary<int, SuperUnitData>();

    public Dictionary<int, SuperUnitData> UnitTable
    {
        get
        {
            return m_UnitTable;
        }
    }
    Dictionary<int, SuperUnitData> m_UnLockUnitTable = new Dictionary<int, SuperUnitData>();

    public Dictionary<int, SuperUnitData> UnLockUnitTable
    {
        get
        {
            return m_UnLockUnitTable;
        }
    }

    public void Clear()
    {
        // Only the unlocked table is cleared, while UnitTable is rebuilt by Init.
        m_UnLockUnitTable.Clear();
    }

    public SuperUnitData GetSuperDataByID(uint id)
    {
        SuperUnitData kData = null;
        if (m_UnLockUnitTable.TryGetValue((int)id, out kData))
        {
            return kData;
        }
        return null;
    }

    public bool IsSuperUnitUpgrade()
    {
        foreach (KeyValuePair<int, SuperUnitData> kPair in m_UnLockUnitTable)
        {
            int iID = kPair.Key;
            // Returns true as soon as any unlocked unit can level up.
            if (IsCanLevelUp(iID))
            {
                return true;
            }
        }
        return false;
    }

    public bool IsCanLevelUp(int id)
    {
        SuperUnitData kData = null;
        //获得当前等级
        if (m_UnLockUnitTable.TryGetValue(id, out kData))
        {
            if (kData != null)
            {
                // The static table maps each level to its upgrade row, and the unit's current
                // level is used as the key.
                Dictionary<int, Superunit> kSuperList = StaticData.KSuperUnitTable.Get(id);
                if (kSuperList == null)
                {
                    return false;
                }

                //计算转职道具
                if (kData.iLevel < 10)
                {
                    int iNum1 = ItemDataManager.GetItemNumFromIID((uint)kSuperList[kData.iLevel].iUpgradeItemID1);
                    int iNum2 = ItemDataManager.GetItemNumFromIID((uint)kSuperList[kData.iLevel].iUpgradeItemID2);
                    int iNum3 = ItemDataManager.GetItemNumFromIID((uint)kSuperList[kData.iLevel].iUpgradeItemID3);
                    // All three item counts must meet their costs. For example, owning 5, 2 and 0
                    // against costs of 5, 2 and 1 fails on the third.
                    if (iNum1 >= kSuperList[kData.iLevel].iUpgradeItemNum1 && iNum2 >= kSuperList[kData.iLevel].iUpgradeItemNum2 && iNum3>=kSuperList[kData.iLevel].iUpgradeItemNum3)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public void Init()
    {
        m_UnitTable.Clear();
        for (int i = 0; i < StaticData.KSuperUnitTable.GetSize(); i++)
        {
            int iUintID = (int)StaticData.KSuperUnitTable.At(i).uID;
            // Rows whose unit is missing from the unit table, or whose iShowSuper is not 1, are
            // skipped.
            if (StaticData.KUnitTableInfo.Get(iUintID) == null)
            {
                continue;
            }
            if (StaticData.KUnitTableInfo.Get(iUintID).iShowSuper != 1)
            {
                continue;
            }

            SuperUnitData kData = null;
            // When the static table repeats an ID, only the first entry is kept, at level 1.
            if (!m_UnitTable.TryGetValue(iUintID, out kData))
            {
                kData = new SuperUnitData();
                kData.uUintID = (uint)iUintID;
                kData.iLevel = 1;
                m_UnitTable.Add(iUintID, kData);
            }
        }
    }

    public int GetLevelByID(int id)
    {
        SuperUnitData kData;
        if (m_UnLockUnitTable.TryGetValue(id, out kData) && kData != null)
        {
            return kData.iLevel;
        }
        // A locked or unknown unit reports level 1, matching the starting level that Init uses.
        return 1;
    }

    public bool IsUnLockByID(int id)
    {
        if (m_UnLockUnitTable.ContainsKey(id))
        {
            return true;
        }
        return false;
    }

    public void AddUnLockUnit( uint uID,int iLevel)
    {
        SuperUnitData kData=null;
        // An existing entry has only its level overwritten, so a repeated call updates the entry
        // instead of adding a duplicate.
        if (m_UnLockUnitTable.TryGetValue((int)uID,out kData))
        {
            if (kData!=null)
            {
                kData.iLevel = iLevel;     
            }
        }
        else
        {
            kData = new SuperUnitData();
            kData.uUintID = uID;
            kData.iLevel = iLevel;
            m_UnLockUnitTable.Add((int)uID, kData);     
        }
    }
}
