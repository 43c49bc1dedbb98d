/*
 * Drives the hero screen's tabs: each tab handler activates its content panel, hides other panels,
 * often sets the title and calls that panel's init method. It also refreshes the four equipment
 * slot icons, the star row and the unlock button from HeroSystemUI.HeroData. It records whether
 * every slot's item meets the colour the current rank requires, which StarLevelUp checks before
 * sending a star-up request. Awake sets the static instance and subscribes to three Messenger
 * events, which OnDestroy removes, so other panels, such as the heart mission list's return
 * button, can trigger refreshes.
 */
using UnityEngine;

public class HeroInfoBtn : MonoBehaviour 
{
    public static HeroInfoBtn instance;

	public UIButton[] m_equipmentBtn;

    public UISprite m_uplevelBtn;
    public UISprite m_attrInfoBtn;
    public UISprite m_equipBtn;
    public UISprite m_upstarBtn;
    public UISprite m_relationBtn;

    public UIButton m_heartBtn;
    public UIButton m_UnLock;

	public GameObject m_equipmentObj;
	public GameObject m_heroinfoObj;
    public GameObject m_uplevelObj;
    public GameObject m_upstarObj;
    public GameObject m_relationObj;
    public GameObject m_heartmissionObj;
    public GameObject m_UnLockObj;

    public UISprite[] m_starSprite;
    public UILabel m_titleLabel;

    /// <summary>
    /// Both are set by UpdateHeroInfo from the current rank row and keep their previous values when
    /// that row is missing.
    /// </summary>
    bool m_IsEquipColorOk;
    string m_NeedEquipColor;

    void Awake()
    {
        instance = this;

        // m_equipmentBtn must hold at least four buttons. Each slot button opens the equipment
        // panel, which works out the slot from the sender.
        for (int i = 0; i < 4;i++ ) {
            UIEventListener.Get(m_equipmentBtn[i].gameObject).onClick = OpenEquipment;
		}
        UIEventListener.Get(m_attrInfoBtn.gameObject).onClick = OpenAttrInfoPanel;

        UIEventListener.Get(m_equipBtn.gameObject).onClick = OpenEquipment;
        UIEventListener.Get(m_upstarBtn.gameObject).onClick = OpenupstarPanel;
        UIEventListener.Get(m_uplevelBtn.gameObject).onClick = OpenLevelUpPanel;
        UIEventListener.Get(m_relationBtn.gameObject).onClick = OpenRelationPanle;

   
        UIEventListener.Get(m_UnLock.gameObject).onClick = OpenUnLockPanel;

        // Each listener added here has a matching removal in OnDestroy, so a destroyed instance is
        // not called by later broadcasts.
        Messenger.AddListener("ResetHeroInfo", ResetHeroInfo);
        Messenger.AddListener("UpdateHeroSystemUI", UpdateHeroSystemUI);
        Messenger.AddListener("UpdateHeroHeartMissionUI", UpdateHeroHeartMissionUI);
    }
    void OnDestroy()
    {
        Messenger.RemoveListener("ResetHeroInfo", ResetHeroInfo);
        Messenger.RemoveListener("UpdateHeroSystemUI", UpdateHeroSystemUI);
        Messenger.RemoveListener("UpdateHeroHeartMissionUI", UpdateHeroHeartMissionUI);
    }

    /// <summary>
    /// Called whenever the town is in the PVP choose state.
    /// </summary>
    public void CloseBtnOnWeekFreeShow()
    {
        m_UnLock.gameObject.SetActive(false);
    }

    public void OpenEquipment(GameObject go)
    {
        // Equipment stays closed while choosing for PVP, when the player does not own the hero, or
        // when the first slot id is zero.
        if (Singleton<ClientMain>.Instance.ETownState == TownState.TS_PVP_CHOOSE)
        {
            return;
        }

        PlayerHeroData m_herodata = Singleton<CharacterHeroMgr>.Instance.GetPlayerHeroByID(HeroSystemUI.HeroData.HeroID);
        if (m_herodata == null)
        {
            TextTip.Instance.ShowTextTips("\x20\x20\x20\x20\x20\x20\x20您还未获得该英雄，无法查看装备");
            return;
        }

        if (HeroSystemUI.HeroData.Skills[0] == 0)
        {
            TextTip.Instance.ShowTextTips("\x20\x20\x20\x20\x20\x20\x20老角色没有装备系统，请用新角色测试");
            return;
        }

        // The sender is matched against the four slot buttons. The general equipment tab button
        // matches none of them, so it opens slot 0.
        int index = 0;
        for(int i = 0;i < 4;i++)
        {
            if(go == m_equipmentBtn[i].gameObject)
            {
                index = i;
                break;
            }
        }
        ShowEquipByIndex(index);
    }

    void ShowEquipByIndex(int index)
    {
        if (!m_equipmentObj.activeSelf)
        {
            m_equipmentObj.SetActive(true);
        }
        m_equipmentObj.GetComponent<HeroEquipmentUI>().InitEquipmentInfo(index);
        // The equipment toggle is forced on so the tab bar agrees with the panel even when a slot
        // button, not the tab, opened it.
        m_equipBtn.GetComponent<UIToggle>().value = true;

        m_heroinfoObj.SetActive(false);
        m_heartmissionObj.SetActive(false);

        m_uplevelObj.SetActive(false);
        m_upstarObj.SetActive(false);
        m_upstarObj.GetComponent<HeroStarUpUI>().Hide();
        m_relationObj.SetActive(false);
        m_UnLockObj.SetActive(false);

        m_titleLabel.text = "英雄装备";

        // Every slot's click notification is sent, whichever slot was opened.
        HeroEquipEventMgr.ClickUpWeaponBtn();
        HeroEquipEventMgr.ClickUpClothBtn();
        HeroEquipEventMgr.ClickUpTrouserBtn();
        HeroEquipEventMgr.ClickUpRingBtn();
    }
	
	void OpenHeartMission(GameObject go)
	{
		// A hero id of zero refuses the panel with a tip.
		if (HeroSystemUI.HeroData.HeroID == 0)
		{
			TextTip.Instance.ShowTextTips( string.Format( "\x20\x20\x20\x20\x20\x20\x20您还未获得该英雄，无法查看心愿" ) );
			return;
		}

		if (!m_heartmissionObj.activeSelf)
		{
			m_heartmissionObj.SetActive(true);
		}
		m_heartmissionObj.GetComponent<HeroHeartMissionUI>().InitHeartMission();

		m_heroinfoObj.SetActive(false);
		m_equipmentObj.SetActive(false);
        m_equipmentObj.GetComponent<HeroEquipmentUI>().Hide();
	}

    public void OpenPropPanel(GameObject go)
    {
        // Opening the property panel is the same as a full reset to the attribute tab.
        ResetHeroInfo();
    }

    void OpenUnLockPanel(GameObject go)
    {
        m_heroinfoObj.SetActive(false);
        m_heartmissionObj.SetActive(false);
        m_equipmentObj.SetActive(false);
        m_equipmentObj.GetComponent<HeroEquipmentUI>().Hide();
        m_uplevelObj.SetActive(false);
        m_upstarObj.SetActive(false);
        m_upstarObj.GetComponent<HeroStarUpUI>().Hide();
        m_relationObj.SetActive(false);
        m_UnLockObj.SetActive(true);

        m_UnLockObj.GetComponent<HeroUnLockUI>().InitHeroUnlockUI();
    }

    void OpenAttrInfoPanel(GameObject go)
    {
        m_attrInfoBtn.GetComponent<UIToggle>().value = true;
        m_titleLabel.text = "英雄属性";

        // The panel's parent is switched on as well, because a child under an inactive parent
        // stays hidden even when active itself.
        m_heroinfoObj.transform.parent.gameObject.SetActive(true);
        m_heroinfoObj.SetActive(true);
        m_heroinfoObj.GetComponent<HeroDescription>().UpdateHeroInfo();
        m_heartmissionObj.SetActive(false);
        m_equipmentObj.SetActive(false);
        m_equipmentObj.GetComponent<HeroEquipmentUI>().Hide();
        m_uplevelObj.SetActive(false);
        m_upstarObj.SetActive(false);
        m_upstarObj.GetComponent<HeroStarUpUI>().Hide();
        m_relationObj.SetActive(false);
        m_UnLockObj.SetActive(false);
    }

    void OpenRelationPanle(GameObject go)
    {
        m_titleLabel.text = "缘分";

        m_heroinfoObj.SetActive(false);
        m_heartmissionObj.SetActive(false);
        m_equipmentObj.SetActive(false);
        m_equipmentObj.GetComponent<HeroEquipmentUI>().Hide();
        m_uplevelObj.SetActive(false);
        m_upstarObj.SetActive(false);
        m_upstarObj.GetComponent<HeroStarUpUI>().Hide();
        m_relationObj.SetActive(true);
        m_relationObj.GetComponent<RelationShip>().InitRelationInfo();
        m_UnLockObj.SetActive(false);
    }

    void OpenupstarPanel(GameObject go)
    {
        HeroEquipEventMgr.ClickUpHeroStarBtn();

        m_titleLabel.text = "英雄升星";

        m_heroinfoObj.SetActive(false);
        m_heartmissionObj.SetActive(false);
        m_equipmentObj.SetActive(false);
        m_equipmentObj.GetComponent<HeroEquipmentUI>().Hide();
        m_uplevelObj.SetActive(false);
        m_relationObj.SetActive(false);
        m_upstarObj.SetActive(true);
        m_upstarObj.GetComponent<HeroStarUpUI>().SetHeroStarInfo();
        m_UnLockObj.SetActive(false);
    }

    void OpenLevelUpPanel(GameObject go)
    {
        // Clicking again while the level-up panel is showing does nothing, so its info is not
        // rebuilt.
        if (m_uplevelObj.activeInHierarchy)
        {
            return;
        }

        m_titleLabel.text = "英雄升级";

        m_uplevelObj.SetActive(true);

        m_heroinfoObj.SetActive(false);
        m_equipmentObj.SetActive(false);
        m_equipmentObj.GetComponent<HeroEquipmentUI>().Hide();
        m_upstarObj.SetActive(false);
        m_upstarObj.GetComponent<HeroStarUpUI>().Hide();
        m_relationObj.SetActive(false);
        m_UnLockObj.SetActive(false);

        m_uplevelObj.GetComponent<HeroLevelUpUI>().SetHeroLevelInfo();
    }

    void OpenGetPanel(GameObject go1)
    {
		if (!m_heartmissionObj.activeSelf)
		{
			m_heartmissionObj.SetActive(true);
		}
		m_heartmissionObj.GetComponent<HeroHeartMissionUI>().InitGetInfo();

        m_heroinfoObj.SetActive(false);
        m_equipmentObj.SetActive(false);
        m_equipmentObj.GetComponent<HeroEquipmentUI>().Hide();
        m_UnLockObj.SetActive(false);
    }

    void StarLevelUp(GameObject go1)
    {
        // A hero id of zero sends a ComposeHero request. Any other id sends a star-up request only
        // if every slot met the rank's colour at the last UpdateHeroInfo; otherwise a tip names
        // the needed colour.
        if (HeroSystemUI.HeroData.HeroID == 0)
        {
            Log.Debug("招募 " + HeroSystemUI.HeroData.HeroID);
            NetSend.Instance.ComposeHero(HeroSystemUI.HeroData.HeroID);
        }
        else
        {
            if (!m_IsEquipColorOk)
            {
                TextTip.Instance.ShowTextTips("您有装备未达到" + m_NeedEquipColor + "品质！");
                return;
            }
            Log.Debug("升星 " + HeroSystemUI.HeroData.HeroID);
            NetSend.Instance.StarUpHero(HeroSystemUI.HeroData.HeroID);
        }
    }

    //设定界面上的信息
    [MessengerCallback(Message = "ResetHeroInfo")]
    public void ResetHeroInfo()
    {
		// Switches to the attribute tab and refreshes the stars, unlock button and slots, then
		// hides the child named GetWayObj, which must exist under this object.
		OpenAttrInfoPanel( null );
        UpdateHeroInfo();
        UISystem.FindChildInGameObject(this.gameObject, "GetWayObj").SetActive(false);
        PlayerHeroData m_heroData = HeroSystemUI.HeroData;
        if (m_heroData.HeroID == 0)
        {
            return;
        }
        for (int i = 0; i < 4; i++)
        {
            // A slot id of zero means nothing is equipped there, so the hero table's initial
            // equipment supplies the icon; for example, Skills[2] of 0 shows uInitEquip3ID.
            uint equipId = m_heroData.Skills[i];
            if(equipId == 0)
            {
                switch(i)
                {
                    case 0:
                        equipId = Logic.StaticData.KHeroTableInfo.Get((int)m_heroData.HeroID).uInitEquip1ID;
                        break;
                    case 1:
                        equipId = Logic.StaticData.KHeroTableInfo.Get((int)m_heroData.HeroID).uInitEquip2ID;
                        break;
                    case 2:
                        equipId = Logic.StaticData.KHeroTableInfo.Get((int)m_heroData.HeroID).uInitEquip3ID;
                        break;
                    case 3:
                        equipId = Logic.StaticData.KHeroTableInfo.Get((int)m_heroData.HeroID).uInitEquip4ID;
                        break;
                }
            }
                        	
			m_equipmentBtn[i].transform.GetComponent<UISprite>().spriteName = Logic.StaticData.KHeroEquipTableInfo.Get(equipId).acIcon;
            m_equipmentBtn[i].normalSprite = Logic.StaticData.KHeroEquipTableInfo.Get(equipId).acIcon;
            // The Sprite child on each slot marks an item that CharacterHeroMgr reports can be
            // levelled up.
            if (!(m_heroData.HeroID == 0) && Singleton<CharacterHeroMgr>.Instance.IsEquipCanLevelUp(equipId, m_heroData.HeroID))
            {
                m_equipmentBtn[i].transform.FindChild("Sprite").gameObject.SetActive(true);
            }
            else
            {
                m_equipmentBtn[i].transform.FindChild("Sprite").gameObject.SetActive(false);
            }
		}

        // In the PVP choose state the unlock button is hidden last, overriding whatever was set
        // earlier.
        if (Singleton<ClientMain>.Instance.ETownState == TownState.TS_PVP_CHOOSE)
        {
            CloseBtnOnWeekFreeShow();
        }          
    }

    /// <summary>
    /// Runs on the UpdateHeroSystemUI message and refreshes only the hero info, not the active tab.
    /// </summary>
    public void UpdateHeroSystemUI()
    {
        UpdateHeroInfo();       
    }

    [MessengerCallback(Message = "UpdateHeroHeartMissionUI")]
    public void UpdateHeroHeartMissionUI()
    {
        // A hidden heart mission panel is not rebuilt.
        if(m_heartmissionObj.activeSelf)
			m_heartmissionObj.GetComponent<HeroHeartMissionUI>().InitHeartMission();
    }

    void SetUnLockState()
    {
        PlayerHeroData m_heroData = HeroSystemUI.HeroData;

        // A hero id of zero shows the unlock button, and any other id hides it.
        if (m_heroData.HeroID == 0)
        {
            m_UnLock.gameObject.SetActive(true);
            return;
        }
        m_UnLock.gameObject.SetActive(false);
    }

    //更新英雄基本信息
    void UpdateHeroInfo()
    {
        PlayerHeroData m_heroData = HeroSystemUI.HeroData;

        if (m_heroData.HeroID == 0)
        {
            return;
        }
        // Stars light up left to right up to the rank; with five sprites and Rank 3, the first
        // three are enabled and the last two disabled.
        for (int i = 0; i < m_starSprite.Length; i++)
        {
            if (i < m_heroData.Rank)
            {
                m_starSprite[i].enabled = true;
            }
            else
            {
                m_starSprite[i].enabled = false;
            }
        }

        // The unlock button shows when the player does not own this hero.
        if (Singleton<CharacterHeroMgr>.Instance.GetPlayerHeroByID(m_heroData.HeroID) == null)
        {
            m_UnLock.gameObject.SetActive(true);
        }
        else
        {
            m_UnLock.gameObject.SetActive(false);
        }

        // With no row for the current rank, the slot icons and the colour check stay as they were.
        Table.HeroRank m_heroRankInfo = Logic.StaticData.KHeroRankTableInfo.Get((int)m_heroData.HeroID, m_heroData.Rank);
        if (m_heroRankInfo == null)
        {
            return;
        }
        m_NeedEquipColor = GetColorStr((int)m_heroRankInfo.uEquipColor);
        // The flag starts true, and any slot whose item colour is below the rank's uEquipColor
        // clears it; for example, a requirement of 3 with slot colours 3, 4, 2, 3 gives false.
        m_IsEquipColorOk = true;
        for (int i = 0; i < 4; i++)
        {
            uint equipId = m_heroData.Skills[i];
            if (equipId == 0)
            {
                switch (i)
                {
                    case 0:
                        equipId = Logic.StaticData.KHeroTableInfo.Get((int)m_heroData.HeroID).uInitEquip1ID;
                        break;
                    case 1:
                        equipId = Logic.StaticData.KHeroTableInfo.Get((int)m_heroData.HeroID).uInitEquip2ID;
                        break;
                    case 2:
                        equipId = Logic.StaticData.KHeroTableInfo.Get((int)m_heroData.HeroID).uInitEquip3ID;
                        break;
                    case 3:
                        equipId = Logic.StaticData.KHeroTableInfo.Get((int)m_heroData.HeroID).uInitEquip4ID;
                        break;
                }
            }
                        
			m_equipmentBtn[i].transform.GetComponent<UISprite>().spriteName = Logic.StaticData.KHeroEquipTableInfo.Get(equipId).acIcon;
            m_equipmentBtn[i].normalSprite = Logic.StaticData.KHeroEquipTableInfo.Get(equipId).acIcon;
            if (Logic.StaticData.KHeroEquipTableInfo.Get(equipId).uColor < m_heroRankInfo.uEquipColor)
            {
                m_IsEquipColorOk = false;
            }

            if (!(m_heroData.HeroID == 0) && Singleton<CharacterHeroMgr>.Instance.IsEquipCanLevelUp(equipId, m_heroData.HeroID))
            {
                m_equipmentBtn[i].transform.FindChild("Sprite").gameObject.SetActive(true);
            }
            else
            {
                m_equipmentBtn[i].transform.FindChild("Sprite").gameObject.SetActive(false);
            }
		}

        if (Singleton<ClientMain>.Instance.ETownState == TownState.TS_PVP_CHOOSE)
        {
            CloseBtnOnWeekFreeShow();
        }      
    }

    /// <summary>
    /// Maps colour ids to names: 2 green, 3 blue, 4 purple, 5 gold. Any other id, including 1,
    /// falls back to white, and uEquipColor 4 gives 紫色.
    /// </summary>
    string GetColorStr(int colorId)
    {
        string str = "白色";

        switch (colorId)
        {
            case 2:
                str = "绿色";
                break;
            case 3:
                str = "蓝色";
                break;
            case 4:
                str = "紫色";
                break;
            case 5:
                str = "金色";
                break;
        }

        return str;
    }
}
