/*
 * Runs the sell dialog for one inventory stack. InitSellInfo looks up the buttons, attaches their
 * handlers, and fills in the icon, name, owned count and unit price from the item GUID. The Add,
 * Minus and MAX handlers then move countForSell within 1..count and keep the quantity and total
 * price labels in step. Confirming sends the sell request and shows a result popup with the total.
 * It then either removes the stack's slot from the inventory grid or lowers its shown count, and
 * hides the dialog.
 */
using DG.Tweening;
using static Logic.StaticData;
using UnityEngine;

public class ItemSellSys : MonoBehaviour
{
    public UILabel m_numLabel;
    public UILabel m_priceLabel;
    public UILabel m_ItemNamelabel;
    public UILabel m_numMaxlabel;
    public UILabel m_TotalpriceLabel;
    public UILabel m_SellNumlabel;
    public UIGrid GridUI;

    private UISprite m_Icon;
    private UISprite m_bkSprite;
    private UIButton m_Btn_Close;
    private UIButton m_Btn_Add;
    private UIButton m_Btn_Minus;
    private UIButton m_Btn_ConfigSell;
    private UIButton m_Btn_MAX;
    private bool bClick;
    /// <summary>
    /// Quantity chosen for sale. The hold coroutine keeps it between 1 and count, and each
    /// InitSellInfo resets it to 1.
    /// </summary>
    private int countForSell = 1;
    private int count;
    private int sellprice;
    private ulong uGuid;
    float OldSellTime = 0.0f;

    public void InitSellInfo(ulong guid)
    {
        // The handlers are attached with plain assignment, so calling this on every open replaces
        // them rather than stacking duplicates.
        initElement();
        uGuid = guid;
        uint itemID = Client.ItemDataManager.GetItemFromIGUID(guid).uItemID;
        m_Icon.spriteName = KItemsInfo.Get(itemID).acIcon;

        int quality = KItemsInfo.Get(itemID).iItemQuality;
        // A quality of 3 selects the frame sprite "icon_kong_3". Zero or below leaves whatever
        // frame the sprite already had.
        if (quality > 0)
        {
            m_bkSprite.spriteName = "icon_kong_" + quality;
        }

        m_ItemNamelabel.text = KItemsInfo.Get(itemID).acName;

        count = Client.ItemDataManager.GetItemFromIGUID(guid).iCount;
        countForSell = 1;
        m_numLabel.text = " 拥有[dd4242]" + count + "[-]件";

        sellprice = KItemsInfo.Get(itemID).iSellPrice;
        m_priceLabel.text = sellprice.ToString();

        m_numMaxlabel.text = count.ToString();
        m_SellNumlabel.text = countForSell.ToString();

        m_TotalpriceLabel.text = m_priceLabel.text;
    }

    private void initElement()
    {
        m_Btn_Close = UISystem.FindChild<UIButton>(gameObject, "Btn_Close");
        m_Btn_Close.ButtonSound = "UISound/Close";

        m_Btn_Add = UISystem.FindChild<UIButton>(gameObject, "SelectNum/Btn_Add");
        m_Btn_Add.ButtonSound = "UISound/Icon";

        m_Btn_Minus = UISystem.FindChild<UIButton>(gameObject, "SelectNum/Btn_Minus");
        m_Btn_Minus.ButtonSound = "UISound/Icon";

        m_Btn_ConfigSell = UISystem.FindChild<UIButton>(gameObject, "Btn_ConfigSell");
        m_Btn_ConfigSell.ButtonSound = "UISound/BigButton";

        m_Btn_MAX = UISystem.FindChild<UIButton>(gameObject, "SelectNum/Btn_MAX");
        m_Btn_MAX.ButtonSound = "UISound/Icon";

        UIEventListener.Get(m_Btn_Close.gameObject).onClick = CloseUI;
        UIEventListener.Get(m_Btn_Add.gameObject).onClick = ChangeSellNum;
        UIEventListener.Get(m_Btn_Minus.gameObject).onClick = ChangeSellNum;
        // Add and Minus get both handlers. The press handler steps the value while the button is
        // held. The click handler only redraws the labels from countForSell, which catches them up
        // when the button is released before the coroutine's first 0.12 s wait ends.
        UIEventListener.Get(m_Btn_Add.gameObject).onPress = ChangeSellNum;
        UIEventListener.Get(m_Btn_Minus.gameObject).onPress = ChangeSellNum;

        UIEventListener.Get(m_Btn_MAX.gameObject).onClick = ChangeSellNum;
        UIEventListener.Get(m_Btn_ConfigSell.gameObject).onClick = SellSelItem;

        m_Icon = UISystem.FindChild<UISprite>(gameObject, "ItemInfo/Item_Icon");
        m_bkSprite = UISystem.FindChild<UISprite>(m_Icon.gameObject, "Sprite");
    }

    private void CloseUI(GameObject go)
    {
        gameObject.SetActive(false);
    }

    private void ChangeSellNum(GameObject go)
    {
        if (go.name == "Btn_MAX") {
            countForSell = count;
        }

        m_SellNumlabel.text = countForSell.ToString();
        ulong totalprice = (ulong)(countForSell * sellprice);
        m_TotalpriceLabel.text = totalprice.ToString();

    }

    /// <summary>
    /// Release stops every coroutine on this component, which ends the hold. A press on Add or
    /// Minus starts a fresh stepping coroutine.
    /// </summary>
    private void ChangeSellNum(GameObject go, bool state)
    {
        if (!state)
        {
            StopAllCoroutines();
        }

        if(go.name == "Btn_Add" && state) {
            StartCoroutine(ChangeSellCount(true)); 
        }else if(go.name == "Btn_Minus" && state) {
            StartCoroutine(ChangeSellCount(false));
        } 
    }

    /// <summary>
    /// Steps the quantity once at once, then once every 0.12 s while held. Add stops at count and
    /// Minus stops at 1. For example, with count 5, holding Add from 1 reaches 5 after four steps
    /// and then loops without change. Labels refresh after each wait, so they trail the value by
    /// one step.
    /// </summary>
    System.Collections.IEnumerator ChangeSellCount(bool add) {
        for(int i=0; i<9999; ++i) {
            if(add && (countForSell < count)) {
                countForSell = countForSell + 1;
            }else if(!add  && (countForSell > 1)) {
                countForSell = countForSell - 1;
            }

            yield return new WaitForSeconds(0.12f);

            m_SellNumlabel.text = countForSell.ToString();
            ulong totalPrice = (ulong)(countForSell * sellprice);
            m_TotalpriceLabel.text = totalPrice.ToString();
        }
    }

    private void SellSelItem(GameObject go)
    {
        float NewTime = Time.time;
        // A confirm less than 0.8 s after the last accepted one is ignored, so a double tap sends
        // one request.
        if ((NewTime - OldSellTime) < 0.8)
            return;

        OldSellTime = NewTime;
        Singleton<Protocol.ItemNetWork>.Instance.SendItemSell(uGuid, countForSell);

        FeedBackSell();

        gameObject.SetActive(false);
    }

    private void FeedBackSell()
    {
        SingletonBehaviour<ItemResultManager>.Instance.ClearResultItem();
        ItemResultAction.Instance.SetItemResultType(ItemResultAction.Enum_ItemResultType.EIR_SELLITEM);
        // The total is read back from the label text, so the label must hold the value last
        // written by ChangeSellNum or the coroutine.
        SingletonBehaviour<ItemResultManager>.Instance.SetAwardResult(int.Parse(m_TotalpriceLabel.text.Trim()));
        SingletonBehaviour<ItemResultManager>.Instance.ShowResultAction(ItemResultAction.Instance.TweenFrom, true);

        int temp = count - countForSell;
        // The remainder comes from the count read at open: 5 owned and 2 sold leaves 3, so the
        // slot label, slot count and item tip are updated. At zero the slot object is destroyed,
        // the slot list is adjusted and the inspector-assigned GridUI is repositioned.
        if (temp < 1)
        {
            UISystem.GetUI<ItemsSystemUI>().CloseSlotInfo();

            GameObject.DestroyImmediate((UISystem.GetUI<ItemsSystemUI>().m_ItemSlotArray[ItemInfoTips.CurrentSlotID]).gameObject);
            UISystem.GetUI<ItemsSystemUI>().InstantiateSlot(0);

            UISystem.GetUI<ItemsSystemUI>().m_ItemSlotArray.Remove(UISystem.GetUI<ItemsSystemUI>().m_ItemSlotArray[ItemInfoTips.CurrentSlotID].GUID);
            UISystem.GetUI<ItemsSystemUI>().DeleteRedundantSlot();

            GridUI.repositionNow = true;
            GridUI.Reposition();
        }
        else
        {
            UISystem.GetUI<ItemsSystemUI>().m_ItemSlotArray[ItemInfoTips.CurrentSlotID].NumLabel = (count - countForSell).ToString();

            ItemInfoTips itip = FindObjectOfType<ItemInfoTips>();

            UISystem.GetUI<ItemsSystemUI>().m_ItemSlotArray[ItemInfoTips.CurrentSlotID].ItemCount = (count - countForSell);

            itip.SetItemAttrib(uGuid, (count - countForSell));
        }
    }
}
