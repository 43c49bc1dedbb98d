/*
 * Shows where to obtain items for the unit currently chosen in BarracksUI, using one
 * UnitMissionGrp for level-up cost items and another for unlock items. Awake finds, initialises
 * and hides both groups, and ShowPage picks one depending on whether the unit is unlocked.
 */
using UnityEngine;
/// <summary>
/// 兵种各个等级获取途径UI
/// </summary>
public class BarracksGetWay : CardInfoPageUI
{
    #region
    UnitMissionGrp m_UnitUpdateWay;
    UnitMissionGrp m_UnitUnlockWay;
    #endregion

    void Awake()
    {
        m_UnitUpdateWay = UISystem.FindChildInGameObject<UnitMissionGrp>(gameObject, "UpdateGetWay");
        m_UnitUpdateWay.Initialization();
        m_UnitUpdateWay.gameObject.SetActive(false);

        m_UnitUnlockWay = UISystem.FindChildInGameObject<UnitMissionGrp>(gameObject, "UnlockGetWay");
        m_UnitUnlockWay.Initialization();
        m_UnitUnlockWay.gameObject.SetActive(false);
    }

    // 显示升级界面
    public override void ShowPage(bool bShow)
    {
        gameObject.SetActive(bShow);

        // The page is activated even when BarracksUI does not exist; only the group selection is
        // skipped.
        if (bShow && UISystem.IsUIExist<BarracksUI>())
        {
            int iID = UISystem.GetUI<BarracksUI>().ChooseArmInfoUI.IUnitID;
            if (Singleton<ArmsDataMgr>.Instance.IsUnitUnLock(iID))
            {
                int iCurLevel = Singleton<PlayerUnitDataMgr>.Instance.GetLevelById((uint)iID);
                // For an unlocked unit, the needed item is the cost item type from the level table
                // row for its ID and current level.
                uint iCostItemType = (uint)Logic.StaticData.KUnitLevelTableInfo.Get(iID, iCurLevel).iCostItemType;
                ShowGetWay(iCostItemType);
            }
            else
            {
                Table.Unit table = Logic.StaticData.KUnitTableInfo.Get(iID);
                if (table == null)
                {
                    Log.Error("cant find id " + iID + " in unit table");
                    return;
                }
                // For a locked unit, the unlock item and diamond cost from the unit table go to
                // the gem-based group.
                ShowGetWayByGem(iID, table.uUnlockItemID, table.iUnlockDiamond);
            }
        }
    }

    // 显示对应兵种升级所需要的升级接口
    public void ShowGetWay(uint uItemID)
    {
        // Because uItemID is unsigned, this matches only 0, and both groups then keep their
        // previous visibility.
        if (uItemID <= 0)//没有找到对应的物品ID时，表示不需要获得界面
        {
            return;
        }
        m_UnitUnlockWay.gameObject.SetActive(false);
        m_UnitUpdateWay.gameObject.SetActive(true);
        m_UnitUpdateWay.ShowGetWay(uItemID);
    }

    // 显示钻石解锁兵种获取钻石的接口
    public void ShowGetWayByGem(int iUnitTypeID, uint uItemID, int m_iUnlockDiamond)
    {
        if (uItemID <= 0)//没有找到对应的物品ID时，表示不需要获得界面
        {
            return;
        }
        // Only one group is visible at a time: this one shows the unlock group and hides the
        // upgrade group.
        m_UnitUnlockWay.gameObject.SetActive(true);
        m_UnitUpdateWay.gameObject.SetActive(false);
        m_UnitUnlockWay.ShowGetWayByGem(iUnitTypeID, uItemID, m_iUnlockDiamond);
    }
}
