/*
 * Shows one way to obtain an item, with an icon and a description taken from an Itemdetaildesc
 * row. A barrier source stays clickable only when that barrier, or its previous barrier with at
 * least one star, is recorded in LevelDataMgr. Clicking closes ItemsSystemUI and dispatches the
 * row's link event to TownUI.
 */
using UnityEngine;
using Table;
using Logic;

public class ItemDetailInfo : MonoBehaviour
{
    UISprite m_icon;
    UILabel m_DescLabel;
    string sLink;

    int uID;
    public void SetItemDetailAttribute(Itemdetaildesc iDesc)
    {
        
        m_icon = UISystem.FindChildInGameObject<UISprite>(gameObject, "Btn_Icon");
        m_DescLabel = UISystem.FindChildInGameObject<UILabel>(gameObject, "Item_Desc");
        m_icon.spriteName = iDesc.acUseIcon;
        m_DescLabel.text = iDesc.acDesc;
        sLink = iDesc.sUseLink;
        UIEventListener.Get(m_icon.gameObject).onClick = GotoTargetOnclik;
        UIButton kBtn = m_icon.gameObject.GetComponent<UIButton>();
        kBtn.normalSprite = m_icon.spriteName;
        //判断关卡是否解锁 若未解锁 ButtonState=disable
        if (iDesc.uBarrierID > 0)
        {
            // uID holds the barrier ID for barrier rows and the link ID otherwise;
            // GotoTargetOnclik sends it with the link event.
            uID = (int)iDesc.uBarrierID;
            if (Singleton<LevelDataMgr>.Instance.BarrierData.ContainsKey(iDesc.uBarrierID)
            ||//判断关卡的前面几关是否被pass过 若是 则解锁
                (Singleton<LevelDataMgr>.Instance.BarrierData.ContainsKey(StaticData.KBarrierTableInfo.Get((uint)uID).uPrevID)
                && Singleton<LevelDataMgr>.Instance.BarrierData[StaticData.KBarrierTableInfo.Get((uint)uID).uPrevID].iStar > 0))
            {
            }
            else
            {
                // A locked source loses its collider so it cannot be clicked, all button colors
                // are set to black and the text is greyed.
                m_icon.gameObject.collider.enabled = false;
                kBtn.defaultColor = new Color(0f, 0f, 0f);
                kBtn.disabledColor = new Color(0f, 0f, 0f);
                kBtn.hover = new Color(0f, 0f, 0f);
                kBtn.pressed = new Color(0f, 0f, 0f);
                
                m_DescLabel.color = new Color(0.4f,0.4f,0.4f);
            }
        }
        else
        {
            uID = (int)iDesc.uLinkID;
        }
    }

    void GotoTargetOnclik(GameObject go)
    {

        // Nothing happens when TownUI refuses the link.
        if (!UISystem.GetUI<TownUI>().CheckCanGoToUI(sLink))
            return;

        UISystem.DestroyUI<ItemsSystemUI>();

        // uiTarget is always null here; a negative uID dispatches nothing.
        GameObject uiTarget = null;

        if (uID > 0 )//有ID不为空 通过ID找物体
        {
            EventDispatcher.DispatchEvent(UISystem.GetUI<TownUI>(), sLink, uID);
        }
        else if (uID == 0)//无ID有目标 通过拖物体
        {
            EventDispatcher.DispatchEvent(UISystem.GetUI<TownUI>(), sLink, uiTarget);
        }
    }
}
