/*
 * Shows one upgrade material for a martial skill: the item's name and icon from the item table,
 * plus an owned/required count label. Init must run first, since it stores the item ID and the
 * needed count and caches the controls that SetInfo writes.
 */
using UnityEngine;
using Client;

/// <summary>
/// 武功升级需要的道具
/// </summary>
public class MagicUpgradeItem : UIBase
{
    private UIButton m_IconBtn;
    private UILabel m_ItemCountLabel;
    /// <summary>
    /// 道具的名字
    /// </summary>
    private UILabel m_ItemNameLabel;
    /// <summary>
    /// 道具ID
    /// </summary>
    private uint m_ItemID;
    /// <summary>
    /// 这里会面的数量是升级一个升级等级需要的数量
    /// </summary>
    private int m_UpgradeCount;

    public void Init(uint itemID, int iNeedCount)
    {
        m_ItemID = itemID;
        m_UpgradeCount = iNeedCount;
        m_IconBtn = this.gameObject.GetComponent<UIButton>();
        m_ItemCountLabel = this.FindChild<UILabel>("ItemCountLabel");
        m_ItemNameLabel = this.FindChild<UILabel>("ItemNameLabel");

        SetInfo();
    }

    private void SetInfo()
    {
        int haveNum = Client.ItemDataManager.GetItemNumFromIID(m_ItemID);
        // The owned count is read from the inventory at call time, so 3 owned and 5 needed reads
        // 3/5; only Init calls SetInfo.
        m_ItemCountLabel.text = haveNum + "/" + m_UpgradeCount;
        m_ItemNameLabel.text = Logic.StaticData.KItemsInfo.Get(m_ItemID).acName;
        m_IconBtn.normalSprite = Logic.StaticData.KItemsInfo.Get(m_ItemID).acIcon;
    }
}
