/*
 * Process-wide object made on first Instance access and replaceable through the setter, which
 * DataManager uses to drop it. Carries a player level-up flag and derives the card slot count from
 * the account level table.
 */
using Protocol;
using Logic;
using UnityEngine;
using Table;
public class NetData
{
    private static NetData m_NetData;
    private bool bPlayerLevelUpgrade;//玩家等级是否提升

    public bool BPlayerLevelUpgrade
    {
        get {
            return bPlayerLevelUpgrade;
        }
        set { bPlayerLevelUpgrade = value; }
    }

    public static NetData Instance {
        get {
            if (m_NetData == null) {
                m_NetData = new NetData();
            }
            return m_NetData;
        }
        set { m_NetData = value; }
    }

    /// <summary>
    /// Starts at 1 and adds each row's positive iCardHoleAdd while the row's iLevel is at or below
    /// level, stopping at the first higher row, so rows must be in ascending level order. Example:
    /// rows at levels 1, 5 and 10, each adding 1, give 3 for level 7.
    /// </summary>
    public int GetCardGirdCount(int level)
    {
        int iCount = 1;
        for (int i = 0; i < StaticData.KAccountlevelTableInfo.GetSize(); i++)
        {
            if (level >= StaticData.KAccountlevelTableInfo.At(i).iLevel)
            {
                if (StaticData.KAccountlevelTableInfo.At(i).iCardHoleAdd > 0)
                {
                    iCount = iCount + StaticData.KAccountlevelTableInfo.At(i).iCardHoleAdd;
                }
            }
            else
            { break; }
        }
        return iCount;
    }
}
