/*
 * This is one entry widget in the PvP shop. Initialization finds its labels, the slot anchor and
 * the click button. SetPvpGoodInfo takes a good ID present in PvpShopMgr plus a template slot
 * object. It writes "name x count", shows either the price or "已购买", and clones the template under
 * the anchor. A click checks the shop lock, that the good exists and is not bought, and that
 * enough dragon coins are held, then opens a TopUpTips confirmation. Confirming calls BuyPvpItem,
 * which sends the request and locks the shop until the success response arrives.
 */
using UnityEngine;
using Table;
using Client;
using Logic;
public class PvpShopGood : UIBase {
    UILabel m_PvpGoodNameLb;
    UILabel m_NeedCurrencyLb;
    Transform m_PvpGoodTrans;
    GameObject m_ItemSlot;
    UIButton m_GoodClick;
    uint m_uPvpGoodID;
    /// <summary>
    /// Read-only from outside; it is set only by SetPvpGoodInfo.
    /// </summary>
    public uint uPvpGoodID {
        get { return m_uPvpGoodID; }
 
    }
    protected override void Init() {
        m_PvpGoodNameLb = FindChild<UILabel>("GoodNameAddCount");
        m_NeedCurrencyLb = FindChild<UILabel>("NeedMoneyLabel");
        m_PvpGoodTrans = FindChild<Transform>("GoodTrans");
        m_GoodClick = FindChild<UIButton>("RealGoodClick");

        UIEventListener.Get(m_GoodClick.gameObject).onClick = OnClick;
        m_GoodClick.ButtonSound = "UISound/SmallButton";
    }

    public override void Initialization() {
        Init();
    }

    public void SetPvpGoodInfo(uint uPvpGoodID, GameObject go) {
        if (!PvpShopMgr.Instance.PvpGoodInfoDic.ContainsKey(uPvpGoodID))
        {
            Log.Debug("传进来的pvpgoodID是错的！！");
            return;
        }
        // The ID is stored before the table lookups, so if a lookup fails afterwards the widget
        // stays bound to this ID and clickable.
        m_uPvpGoodID = uPvpGoodID;
       

        Item kItem = StaticData.KItemsInfo.Get(PvpShopMgr.Instance.PvpGoodInfoDic[uPvpGoodID].m_uItemID);
        Pvpshop kPvpshop = StaticData.KPvpshopInfo.Get(uPvpGoodID);
        if (kItem == null || kPvpshop == null)
        {
            Log.Debug("kItem 或者 kPvpshop是空的！！");
            return;
        }
        

        // For example, an item named X with iNum 5 shows "X x 5".
        m_PvpGoodNameLb.text = kItem.acName + " x " + kPvpshop.iNum;
        if (PvpShopMgr.Instance.PvpGoodInfoDic[uPvpGoodID].m_ePvpGoodState == PvpGoodState.Buys)
        {
            SetNeedCurrencyLb("已购买");
        }
        else
        {
            int num = 0;
            num = PvpShopMgr.Instance.PvpGoodInfoDic[uPvpGoodID].m_iDragonCoin;

            SetNeedCurrencyLb(num.ToString());
        }
        InitItemSlot(go);
    }

    void InitItemSlot(GameObject go) {
        // Clones the template, then parents it under GoodTrans with zero local position and unit
        // scale, so it sits on the anchor regardless of the template's own transform.
        m_ItemSlot = Object.Instantiate(go) as GameObject;
        if (m_ItemSlot != null) {
            m_ItemSlot.SetActive(true);
            m_ItemSlot.transform.parent = m_PvpGoodTrans;
            m_ItemSlot.transform.localPosition = Vector3.zero;
            m_ItemSlot.transform.localScale = Vector3.one;
            // Copies this widget's layer onto the clone and all its children.
            NGUITools.SetLayer(m_ItemSlot, this.gameObject.layer);
            ItemslotInfo info = m_ItemSlot.GetComponent<ItemslotInfo>();
            // ItemslotInfo is added when the template lacks one, so SetItemAttribute always has a
            // target.
            if (info == null) {
                info = m_ItemSlot.AddComponent<ItemslotInfo>();
            }
            info.SetItemAttribute(PvpShopMgr.Instance.PvpGoodInfoDic[uPvpGoodID].m_uItemID, true);
        }
    }

    public void SetNeedCurrencyLb(string szPrice) {
        m_NeedCurrencyLb.text = szPrice;
    }

    void OnClick(GameObject go) {
        // The flag is false while a purchase waits for the server, and clicks are ignored silently
        // during that time.
        if (!PvpShopMgr.Instance.bCanOperator)
        {             
            return;
        }
        if (!PvpShopMgr.Instance.PvpGoodInfoDic.ContainsKey(m_uPvpGoodID))
        {
            Log.Debug("传进来的pvpgoodID现在不存在的！！");
            return;
        }


        if (PvpShopMgr.Instance.PvpGoodInfoDic[m_uPvpGoodID].m_ePvpGoodState == PvpGoodState.Buys)
        {
            Log.Debug("已经购买无反应！！");
            TextTip.Instance.ShowTextTips("已经购买");
            return;
        }
        if (!PvpShopMgr.Instance.CanBuyIt(m_uPvpGoodID))
        {
           
            // When coins are short, the text of info table row 48 is shown.
            Info kInfo = StaticData.KInfoTable.Get(48);
            TextTip.Instance.ShowTextTips(kInfo.sText);
            return;
        }


        UISystem.ShowUI<TopUpTips>();
        // BuyPvpItem runs only if the player confirms in this dialog.
        UISystem.GetUI<TopUpTips>().SetLabel("是否购买", BuyPvpItem, null, "好的", "不了");
    }

    public void BuyPvpItem() {
        Protocol.PvpShopNetwork.Instance.BuyPvpItem(m_uPvpGoodID);
        // Further clicks on any good are blocked until SeLC_BuyPvpItemSuccess sets the flag back
        // to true.
        PvpShopMgr.Instance.bCanOperator = false;
    }
}
