/*
 * Star-up panel for the hero in HeroSystemUI.HeroData. On each "UpdateHeroSystemUI" broadcast,
 * SetHeroStarInfo draws the stars and either the max-star state or the next star's relations,
 * gains, material and gold. Clicking the material hides this panel and opens the get-way panel,
 * whose close callback reverses that. OnStarUpClick checks that a next rank exists and that the
 * material count and gold meet the current rank's costs. It then sends the request and notifies
 * HeroEquipEventMgr.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic;

public class HeroStarUpUI : MonoBehaviour
{
    public List<GameObject> m_StarList = new List<GameObject>();
    public UILabel  m_HpLabel;
    public UILabel  m_AttackLabel;
    public UISprite m_spMaterialIcon;
    public UILabel m_MaterialLabel;
    public UILabel m_MoneyLabel;
    public UIButton m_UpStarBtn;
    public UILabel m_RelationLabel;
    public GameObject m_GetWayUI;
    // Use this for initialization
    void Awake()
    {
        // The parent of the material label is the clickable area for opening the get-way panel.
        UIEventListener.Get(m_MaterialLabel.transform.parent.gameObject).onClick = OnShowGetWayUI;
        UIEventListener.Get(m_UpStarBtn.gameObject).onClick = OnStarUpClick;
        // The close callback lets the get-way panel bring this panel back.
        m_GetWayUI.GetComponent<HeroGetWayUI>().Init(OnClickCloseGetWayUI);
        Messenger.AddListener("UpdateHeroSystemUI", SetHeroStarInfo);
    }

    void OnClickCloseGetWayUI(GameObject go)
    {
        gameObject.SetActive(true);
        m_GetWayUI.SetActive(false);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener("UpdateHeroSystemUI", SetHeroStarInfo);
    }
    void OnShowGetWayUI(GameObject go)
    {
        PlayerHeroData  playerHeroData = HeroSystemUI.HeroData;
        Table.HeroRank heroRankInfo = StaticData.KHeroRankTableInfo.Get((int)playerHeroData.HeroID, playerHeroData.Rank);
        if(heroRankInfo == null)
        {
            return;
        }
        // This panel hides while the get-way panel shows the current rank's cost item.
        gameObject.SetActive(false);
        m_GetWayUI.GetComponent<HeroGetWayUI>().SetItemInfo(heroRankInfo.uCostItemID);
    }

    void OnStarUpClick(GameObject go)
    {
        PlayerHeroData playerHeroData = HeroSystemUI.HeroData;
        if (playerHeroData == null)
        {
            return;
        }
		// The next-rank row only proves a higher star exists. Costs come from the current-rank
		// row, so at rank 2 row 3 must exist and the costs are read from row 2.
		Table.HeroRank heroNextRankInfo = StaticData.KHeroRankTableInfo.Get((int)playerHeroData.HeroID, playerHeroData.Rank + 1);
        if(heroNextRankInfo == null)
        {
            Log.Debug("当前herorank 表里缺少英雄星级");
            return;
        }
        Table.HeroRank heroRankInfo = StaticData.KHeroRankTableInfo.Get((int)playerHeroData.HeroID, playerHeroData.Rank);
        int num = Client.ItemDataManager.GetItemNumFromIID(heroRankInfo.uCostItemID);
        if (num < heroRankInfo.iCostItemNum)
        {
            TextTip.Instance.ShowTextTips("材料不足");
            return;
        }
        if (CharacterDataMgr.Instance.GetGold() < heroRankInfo.iGold)
        {
            TextTip.Instance.ShowTextTips("金币不足！");  
            return;   
        }

        NetSend.Instance.StarUpHero(HeroSystemUI.HeroData.HeroID);
        // The guide event manager is notified after the request is sent.
        HeroEquipEventMgr.FinishUpStartBtn();
        HeroEquipEventMgr.ClickReturnToHeroBtn();
    }

    public void Hide()
    {
        m_GetWayUI.SetActive(false);
    }
    public void SetHeroStarInfo()
    {
        // Any open get-way panel is closed on every refresh.
        m_GetWayUI.SetActive(false);
        PlayerHeroData playerHeroData = HeroSystemUI.HeroData;
        if (playerHeroData == null)
        {
            return;
        }
        Table.UnitLevel kUnitTablecurInfo = StaticData.KUnitLevelTableInfo.Get((int)HeroSystemUI.HeroData.HeroID, HeroSystemUI.HeroData.Level);
        if(kUnitTablecurInfo == null)
        {
            return;
        }

        for (int i = 0; i < m_StarList.Count; i++)
        {
            // Rank 3 shows the first three stars.
            if (i < playerHeroData.Rank)
            {
                m_StarList[i].gameObject.SetActive(true);
            }
            else
            {
                m_StarList[i].gameObject.SetActive(false);
            }
        }
        int starCount = 0;
        // At MAX_HEROSTAR, the material, gold and button are hidden. They are shown again at the
        // end of the non-max path.
        if (playerHeroData.Rank >= GameDefine.MAX_HEROSTAR)
        {
            Log.Debug("最大星级");
            m_HpLabel.text = "已经达到最大星级";
            m_AttackLabel.text = string.Empty;
            m_spMaterialIcon.transform.parent.parent.gameObject.SetActive(false);
            m_MoneyLabel.transform.parent.gameObject.SetActive(false);
            m_UpStarBtn.gameObject.SetActive(false);
            m_RelationLabel.text = string.Empty;
            return;
        }
        string str = "解锁缘分 ：";
        var listHeroRankInfo = StaticData.KHeroRankTableInfo.Get((int)HeroSystemUI.HeroData.HeroID);
	    // Relations are read only from the rank-5 row. Without that row the method stops here, so
	    // the gain, material and gold widgets keep their earlier contents.
	    if( listHeroRankInfo == null || !listHeroRankInfo.ContainsKey(5) || listHeroRankInfo [5] == null ) return;
        if (listHeroRankInfo[5] != null)
        {
            for (int i = 0; i < listHeroRankInfo[5].auRelationPropIDs.Count; ++i)
            {
                Table.Relation relation = StaticData.KRelationInfo.Get((int)listHeroRankInfo[5].auRelationPropIDs[i]);
                if (relation != null)
                {
                    // Only relations whose iStar equals the next rank are listed, joined by "、".
                    // Two matches give "A、B".
                    if (HeroSystemUI.HeroData.Rank + 1 == relation.iStar)
                    {
                        if (starCount == 0)
                        {
                            str += relation.sName;
                        }
                        else
                        {
                            str += "、" + relation.sName;
                        }
                        starCount++;
                    }
                }
            }
            if (starCount == 0)
            {
                m_RelationLabel.text = string.Empty;
            }
            else
            {
                m_RelationLabel.text = str;
            }
        }

        Table.HeroRank nexHeroRankInfo = StaticData.KHeroRankTableInfo.Get((int)playerHeroData.HeroID, playerHeroData.Rank + 1);
        if (nexHeroRankInfo == null)
        {
            Log.Debug("当前herorank 表里缺少英雄星级");
            return;
        }
        Table.Prop propInfo = StaticData.KPropTableInfo.Get( nexHeroRankInfo.uPropID);
        // The gain equals the next rank's prop values, or 0 when there is no prop row. For
        // example, prop hp 50 shows "+ 50".
        int iHpValue = kUnitTablecurInfo.iHp;
        int iAttackValue = kUnitTablecurInfo.iAttackNum;
        if (propInfo != null)
        {
            iHpValue += propInfo.iHp;
            iAttackValue += propInfo.iAttackNum;
        }
        m_HpLabel.text = "生命力 : + " +  (iHpValue - kUnitTablecurInfo.iHp);
        m_AttackLabel.text = "攻击力 : + " + (iAttackValue - kUnitTablecurInfo.iAttackNum);

        Table.HeroRank heroRankInfo = StaticData.KHeroRankTableInfo.Get((int)playerHeroData.HeroID, playerHeroData.Rank);//道具升级所需的道具
        m_spMaterialIcon.spriteName = StaticData.KItemsInfo.Get(heroRankInfo.uCostItemID).acIcon;
        int num = Client.ItemDataManager.GetItemNumFromIID(heroRankInfo.uCostItemID);
        if (num < heroRankInfo.iCostItemNum)
        {
            // NGUI colour tags show the count in red when material is short.
            m_MaterialLabel.text = "[ff0000]" + num + "/" + heroRankInfo.iCostItemNum + "[-]";
        }
        else
        {
            m_MaterialLabel.text = num + "/" + heroRankInfo.iCostItemNum;
        }
        if (CharacterDataMgr.Instance.GetGold() >= heroRankInfo.iGold)
        {
            m_MoneyLabel.color = GameDefine.COLOR_GREEN;        
        }
        else
        {
            m_MoneyLabel.color = GameDefine.COLOR_RED;
        }
        m_MoneyLabel.text = heroRankInfo.iGold.ToString();
        // Shows again the widgets the max-star branch hides.
        m_spMaterialIcon.transform.parent.parent.gameObject.SetActive(true);
        m_MoneyLabel.transform.parent.gameObject.SetActive(true);
        m_UpStarBtn.gameObject.SetActive(true);
    }
}
