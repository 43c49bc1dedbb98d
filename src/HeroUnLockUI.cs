/*
 * Builds the unlock panel for the hero in HeroSystemUI.HeroData: it shows how many unlock items
 * the player holds against the amount needed, lists the chapter sources of that item, and offers a
 * diamond purchase. InitHeroUnlockUI binds both buttons and fills the panel, so it must run before
 * either button works.
 */
using UnityEngine;
using System.Collections.Generic;
using Client;
using Table;
using Logic;


public class HeroUnLockUI : MonoBehaviour 
{
    GameObject m_GetWayTemp;
    UIGrid m_RootGrid;
    UIButton m_CloseBtn;
    UIButton m_BuyHero;
    UILabel m_BuyLabel;
    UILabel m_HasItemLabel;
    public void InitHeroUnlockUI()
    {
        m_RootGrid = UISystem.FindChildInGameObject<UIGrid>(gameObject, "GetWayDragRoot1");
        m_GetWayTemp = UISystem.FindChildInGameObject(gameObject, "DailyTaskGrid1");
        m_CloseBtn = UISystem.FindChildInGameObject<UIButton>(gameObject, "CloseGetWay1");
        m_BuyHero = UISystem.FindChildInGameObject<UIButton>(gameObject, "BUYBtn");
        m_BuyLabel = UISystem.FindChildInGameObject<UILabel>(gameObject, "LabelDesc");
        m_HasItemLabel = UISystem.FindChildInGameObject<UILabel>(gameObject, "HasItemLabel");
        UIEventListener.Get(m_CloseBtn.gameObject).onClick = CloseUnlockUI;
        UIEventListener.Get(m_BuyHero.gameObject).onClick = BuyHero;

        while (m_RootGrid.transform.childCount > 0)
        {
            // DestroyImmediate is needed here because Destroy is deferred to the end of the frame,
            // so childCount would never drop and the loop would not end.
            DestroyImmediate(m_RootGrid.transform.GetChild(0).gameObject);
        }
        PlayerHeroData playerHeroData = HeroSystemUI.HeroData;
        uint uItemID = 0;
        int needNum = 0;
        Table.Hero kHeroTable = StaticData.KHeroTableInfo.Get((int)(playerHeroData.HeroID));
        uItemID = kHeroTable.uUnlockItemID;
        needNum = kHeroTable.uUnlockItemNum;
        // Counts are summed over every inventory stack with the unlock item ID.
        int nowHad = ItemDataManager.GetItemNumFromIID(uItemID);

        List<Itemdetaildesc> listdetail = ItemDataManager.GetDetailfromUid(uItemID);

        if (listdetail == null || listdetail.Count <= 0)
        {
            // With no description rows the method returns before the count label, the source rows
            // and the buy label are set, so they keep their earlier text.
            m_GetWayTemp.SetActive(false);
            return;
        }
        m_HasItemLabel.text = "当前已有英雄碎片（" + nowHad + "/" + needNum + "）";
        m_GetWayTemp.SetActive(true);
        for (int i = 0; i < listdetail.Count; i++)
        {
            Itemdetaildesc kItemDes = listdetail[i];
            // Only rows of the chapter source type become entries; other source types are skipped.
            if(kItemDes.uType != (uint)SourceType.SourceType_Chapter)
            {
                continue;
            }
            GameObject Go = Instantiate(m_GetWayTemp) as GameObject;
            Go.transform.parent = m_RootGrid.transform;
            Go.transform.localScale = Vector3.one;
            Go.transform.FindChild("SpriteLeft").GetComponent<UISprite>().spriteName = kItemDes.acUseIcon;
            Go.transform.FindChild("LabelMid").GetComponent<UILabel>().text = kItemDes.acDesc;
            // The link ID is uLinkID when positive and otherwise the barrier ID, e.g. uLinkID 0
            // with uBarrierID 1203 gives 1203.
            Go.GetComponent<HeartMissionGo>().SetsLink(kItemDes.sUseLink, kItemDes.uLinkID > 0 ? kItemDes.uLinkID : (int)kItemDes.uBarrierID, false);

        }
        // The template is hidden only after cloning, so the clones stay active.
        m_GetWayTemp.SetActive(false);
        m_RootGrid.GetComponent<UIGrid>().repositionNow = true;
        m_BuyLabel.text = "花费" + kHeroTable.iUnlockDiamond + "钻石解锁";
    }

    void BuyHero(GameObject go)
    {
        Table.Hero kHeroTable = StaticData.KHeroTableInfo.Get((int)(HeroSystemUI.HeroData.HeroID));
        // If the price exceeds the player's diamonds, a tip is shown and nothing is sent.
        if(kHeroTable.iUnlockDiamond > Singleton<CharacterDataMgr>.Instance.GetDiamond())
        {
            TextTip.Instance.ShowTextTips("您没有足够的钻石");
            return;
        }
        SysNoticeMgr.DoNotice(22, null, false);
        // The unlock request is sent and ResetHeroInfo runs straight away, without waiting for a
        // server reply; no diamonds are deducted here.
        NetSend.Instance.SendSeCL_UnlockHero(HeroSystemUI.HeroData.HeroID);

        HeroInfoBtn.instance.ResetHeroInfo();
    }
    void CloseUnlockUI(GameObject go)
    {
        HeroInfoBtn.instance.ResetHeroInfo();
    }
	
}
