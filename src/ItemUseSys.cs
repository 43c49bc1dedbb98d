/*
 * Runs the use dialog for one inventory stack. InitUsegInfo looks up the buttons, attaches their
 * handlers, and fills in the icon, name and owned count. It caps the usable amount at the smaller
 * of the item's use limit and the stack size. Holding Add or Minus, or clicking MIN, moves
 * countForUse within 1..maxCount. Confirming sends the use request, then either lowers the slot's
 * count and the tip's owned label, or removes the slot, repositions the grid and hides the tip.
 */
using DG.Tweening;
using static Logic.StaticData;
using UnityEngine;

public class ItemUseSys : MonoBehaviour
{
    public UISprite m_Icon;
    private UISprite m_bkSprite;

    public UILabel m_ItemNamelabel;
    public UILabel m_numLabel;
    public UILabel m_numMaxlabel;
    public UILabel m_UseNumlabel;

    private UIButton m_Btn_Close;
    private UIButton m_Btn_Add;
    private UIButton m_Btn_Minus;
    private UIButton m_Btn_ConfigUse;
    private UIButton m_Btn_MIN;

    private int countForUse = 1;
    private int count;
    /// <summary>
    /// Upper bound for countForUse. For example, a use limit of 10 with 3 owned gives 3.
    /// </summary>
    private int maxCount;
    private ulong uGuid;
    float OldUseTime = 0.0f;

    public void InitUsegInfo(ulong guid)
    {
        initElement();
        uGuid = guid;
        uint itemID = Client.ItemDataManager.GetItemFromIGUID(guid).uItemID;
        m_Icon.spriteName = KItemsInfo.Get(itemID).acIcon;
        m_ItemNamelabel.text = KItemsInfo.Get(itemID).acName;

        int quality = KItemsInfo.Get(itemID).iItemQuality;
        if (quality > 0)
        {
            m_bkSprite.spriteName = "icon_kong_" + quality;
        }

        count = Client.ItemDataManager.GetItemFromIGUID(guid).iCount;
        maxCount = KItemsInfo.Get(itemID).iUseMax;
        maxCount = Mathf.Min(maxCount, count);

        // The dialog opens with the largest allowed amount preselected, unlike the sell dialog,
        // which starts at 1.
        countForUse = maxCount;
        m_numLabel.text = " 拥有[dd4242]" + count + "[-]件";
        m_numMaxlabel.text = maxCount.ToString();
        m_UseNumlabel.text = countForUse.ToString();
    }

    private void initElement()
    {
        // m_Icon is an inspector field, so it must be assigned before this lookup can find its
        // "Gezi" child.
        m_bkSprite = UISystem.FindChild<UISprite>(m_Icon.gameObject, "Gezi");

        m_Btn_Close = UISystem.FindChild<UIButton>(gameObject, "Btn_Close");
        m_Btn_Close.ButtonSound = "UISound/Close";

        m_Btn_Add = UISystem.FindChild<UIButton>(gameObject, "SelectNum/Btn_Add");
        m_Btn_Add.ButtonSound = "UISound/Icon";
            
        m_Btn_Minus = UISystem.FindChild<UIButton>(gameObject, "SelectNum/Btn_Minus");
        m_Btn_Minus.ButtonSound = "UISound/Icon";
        
        m_Btn_ConfigUse = UISystem.FindChild<UIButton>(gameObject, "Btn_ConfigUse");
        m_Btn_ConfigUse.ButtonSound = "UISound/BigButton";

        m_Btn_MIN = UISystem.FindChild<UIButton>(gameObject, "SelectNum/Btn_MIN");
        m_Btn_MIN.ButtonSound = "UISound/Icon";

        UIEventListener.Get(m_Btn_Close.gameObject).onClick = CloseUI;
        UIEventListener.Get(m_Btn_Add.gameObject).onClick = ChangeUseNum;
        UIEventListener.Get(m_Btn_Minus.gameObject).onClick = ChangeUseNum;
        UIEventListener.Get(m_Btn_MIN.gameObject).onClick = ChangeUseNum;
        // Clicking Add or Minus only redraws the label, and the press handler does the stepping.
        // MIN resets the value to 1 through the click path.
        UIEventListener.Get(m_Btn_Add.gameObject).onPress = ChangeUseNum;
        UIEventListener.Get(m_Btn_Minus.gameObject).onPress = ChangeUseNum;

        UIEventListener.Get(m_Btn_ConfigUse.gameObject).onClick = UseSelItem;
    }

    private void CloseUI(GameObject go)
    {
        gameObject.SetActive(false);
    }

    private void ChangeUseNum(GameObject go)
    {
        if (go.name == "Btn_MIN")
        {
            countForUse = 1;
        }

        m_UseNumlabel.text = countForUse.ToString();
    }

    private void ChangeUseNum(GameObject go, bool state)
    {
        if (!state)
        {
            StopAllCoroutines();
        }

        if(go.name == "Btn_Add" && state) {
            StartCoroutine(ChangeUseCount(true)); 
        }else if(go.name == "Btn_Minus" && state) {
            StartCoroutine(ChangeUseCount(false));
        } 
    }

    /// <summary>
    /// Changes the count once at once, then once every 0.12 s while held, bounded by 1 and
    /// maxCount. The label is updated after each wait.
    /// </summary>
    System.Collections.IEnumerator ChangeUseCount(bool add) {
        for(int i=0; i<9999; ++i) {
            if(add && (countForUse < maxCount)) {
                countForUse = countForUse + 1;
            }else if(!add  && (countForUse > 1)) {
                countForUse = countForUse - 1;
            }

            yield return new WaitForSeconds(0.12f);

            m_UseNumlabel.text = countForUse.ToString();
        }
    }

    private void UseSelItem(GameObject go)
    {
        float NewTime = Time.time;
        // A confirm less than 0.8 s after the last accepted one is dropped.
        if ((NewTime - OldUseTime) < 0.8)
            return;

        OldUseTime = NewTime;

        Singleton<Protocol.ItemNetWork>.Instance.SendItemUse(uGuid, countForUse);

        ItemInfoTips itip = FindObjectOfType<ItemInfoTips>();

        // The remainder comes from the count read at open: 5 owned and 2 used leaves 3. At zero or
        // below, the slot object is destroyed, InstantiateSlot(0) and DeleteRedundantSlot adjust
        // the slot list, and the tip's grid is repositioned.
        int temp = count - countForUse;

        if (temp > 0)
        {
            UISystem.GetUI<ItemsSystemUI>().m_ItemSlotArray[ItemInfoTips.CurrentSlotID].NumLabel = temp.ToString();

            itip.ItemNumLabel.text = " 拥有[dd4242]" + temp.ToString() + "[-]件";
            UISystem.GetUI<ItemsSystemUI>().m_ItemSlotArray[ItemInfoTips.CurrentSlotID].ItemCount = temp;
        }
        else
        {
            GameObject.DestroyImmediate((UISystem.GetUI<ItemsSystemUI>().m_ItemSlotArray[ItemInfoTips.CurrentSlotID]).gameObject);
            UISystem.GetUI<ItemsSystemUI>().InstantiateSlot(0);

            UISystem.GetUI<ItemsSystemUI>().m_ItemSlotArray.Remove(UISystem.GetUI<ItemsSystemUI>().m_ItemSlotArray[ItemInfoTips.CurrentSlotID].GUID);
            UISystem.GetUI<ItemsSystemUI>().DeleteRedundantSlot();

            itip.GridUI.repositionNow = true;
            itip.GridUI.Reposition();

            // The tip describes a stack that no longer exists, so it is hidden along with the
            // dialog.
            itip.gameObject.SetActive(false);
        }

        gameObject.SetActive(false);
    }
}
