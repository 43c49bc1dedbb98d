/*
 * Runs the hero browsing window: it builds one card per hero table row into three grids by hero
 * type, then switches between that card grid and a detail panel with a 3D model. The selected hero
 * is passed to other screens through the static HeroData, set by SetUnlock and ShowHeroInroFromID
 * and replaced with an empty object on close. FirstInit runs Initialization, which calls Init to
 * find child widgets before creating cards and subscribing to player info updates that OnDestroy
 * unsubscribes. In the PVP choose town state the selected hero is a temporary copy made by
 * WeekFreeHeroData, and closing the detail view closes the whole window.
 */
using UnityEngine;
using System.Collections.Generic;
using Client;
using Logic;
using Table;

public class HeroSystemUI : UIBase
{
    HeroDescription m_ModelUI;
    private GameObject heroInfo;
    private GameObject m_HeroCardRoot;
    private GameObject m_CloseHeroInfoBtn;
    private UIGrid[] m_GridHeroAry;
    private GameObject m_CardTemp;

    private UILabel m_PlayerGold;
    private UILabel m_Diamond;

    /// <summary>
    /// Filled by Initialization in hero table order; GetHeroPro and ShowHeroInroFromID search it
    /// linearly.
    /// </summary>
    List<HeroProInro> m_HeroProList = new List<HeroProInro>();
    /// <summary>
    /// 静态做为传递英雄的装置。
    /// </summary>
    static PlayerHeroData m_HeroData = new PlayerHeroData();
    /// <summary>
    /// Static so other screens such as HeroUnLockUI can read the currently selected hero without a
    /// reference to this window.
    /// </summary>
    public static PlayerHeroData HeroData
    {
        get
        {
            return m_HeroData;
        }
        set
        {
            m_HeroData = value;
        }
    }

    public override void Show()
    {
        base.Show();
        // PlayerDateUI is hidden only if it currently exists.
        if (UISystem.IsUIExist<PlayerDateUI>()) UISystem.GetUI<PlayerDateUI>().Hide();
    }


    public void CloseUI(GameObject go)
    {
        HeroEquipEventMgr.CloseHeroWnd();
        UISystem.DestroyUI<HeroSystemUI>();
        // After the window is destroyed, HeroData is replaced by a new empty object, so readers no
        // longer see the last selected hero.
        m_HeroData = new PlayerHeroData();
        if (UISystem.IsUIExist<TownUI>())
        {
            UISystem.GetUI<TownUI>().Show();
            UISystem.GetUI<TownUI>().SetTownState(true);
        }

        // GetUI is called without an existence check here, so this branch assumes PVPMatchUI is
        // loaded whenever the town state is TS_PVP_CHOOSE.
        if (Singleton<ClientMain>.Instance.ETownState == TownState.TS_PVP_CHOOSE)
            UISystem.GetUI<PVPMatchUI>().Show();  
    }
    /// <summary>
    /// 3d英雄展示体。
    /// </summary>
    public HeroDescription HeroModelUI
    {
        get
        {
            return m_ModelUI;
        }
    }
    public static string GetUIName_Impl()
    {
        return @"HeroSystemUI/HeroUI";
    }
    public override void FirstInit(params object[] arg)
    {
        // The arguments are ignored; all setup happens in Initialization.
        Initialization();
    }
    /// <summary>
    /// 初始化通用控件。
    /// </summary>
    protected override void Init()
    {
        m_GridHeroAry = new UIGrid[3];
        for (int i = 1; i <= 3; i++)
        {
            // Grids named GridHero1 to GridHero3 are stored at indices 0 to 2, which
            // Initialization addresses as iHeroType - 1, so a hero type outside 1 to 3 throws
            // IndexOutOfRangeException there.
            m_GridHeroAry[i - 1] = UISystem.FindChildInGameObject<UIGrid>(gameObject, "GridHero" + i);
        }

		

        m_CardTemp = UISystem.FindChildInGameObject(gameObject, "HeroCardTemp");
        // The template stays hidden except while Initialization clones it, so the clones are
        // created active.
        m_CardTemp.SetActive(false);
		// This is the same CloseBtn object bound to OnCloseHeroInfo below; ShowHeroByID later
		// rebinds its click to CloseUI.
		m_CloseHeroInfoBtn = FindChild("CloseBtn");

        ///////////////////////////英雄展示系统///////////////////
        m_ModelUI = FindChild<HeroDescription>("HeroDes");
        m_ModelUI.Init();
        /////////////////////////////////////////////////////
        heroInfo = FindChild("hero_info");
        m_HeroCardRoot = FindChild("hero");
        m_HeroCardRoot.SetActive(true);
		GameObject closeBtn = FindChild("CloseBtn");
        m_PlayerGold = FindChild<UILabel>("Lb_PlayerGold");
        m_Diamond = FindChild<UILabel>("Lb_Diamond");


        ////////////////点击UI响应事件///关掉界面//////////////

		closeBtn.GetComponent<UIButton>().ButtonSound = "UISound/Close";

		// CloseBtn returns from the detail panel to the card grid, while closeBtn1 below closes
		// the whole window.
		UIEventListener.Get(closeBtn).onClick = OnCloseHeroInfo;
		closeBtn = FindChild("closeBtn1");
		UIEventListener.Get(closeBtn).onClick = CloseUI;
		closeBtn.GetComponent<UIButton>().ButtonSound = "UISound/BigButton";
    }

    public void OnCloseHeroInfo(GameObject go)
    {
		// In the PVP choose state there is no card grid to return to, so the whole window is
		// closed instead.
		if (Singleton<ClientMain>.Instance.ETownState == TownState.TS_PVP_CHOOSE)
		{
			CloseUI(go);
			return;
		}
		HeroEquipEventMgr.ClickHeroCloseBtnToTown();

		// The loaded hero model is destroyed before the card grid is shown again.
		SingletonBehaviourGO<LoadModelMgr>.Instance.DestoryModel();
		heroInfo.SetActive(false);
		m_HeroCardRoot.SetActive(true);
    }
    public void OnOpenHeroInfo()
    {
        // The five equipment and star handlers run before the detail panel is activated, then the
        // model's parent and the model are activated before ShowModel, and the ResetHeroInfo
        // broadcast comes last, once the panel is visible.
        HeroEquipEventMgr.ClickWeaponBtn();
        HeroEquipEventMgr.ClickClothBtn();
        HeroEquipEventMgr.ClickTrouserBtn();
        HeroEquipEventMgr.ClickRingBtn();
        HeroEquipEventMgr.ClickHeroStarBtn();

        heroInfo.SetActive(true);
        m_HeroCardRoot.SetActive(false);
        m_ModelUI.transform.parent.gameObject.SetActive(true);
        m_ModelUI.gameObject.SetActive(true);
        m_ModelUI.ShowModel();

        Messenger.Broadcast("ResetHeroInfo");
    }
    public override void Initialization()
    {
        Init();
        m_CardTemp.SetActive(true);
        for (int i = 0; i < StaticData.KHeroTableInfo.GetSize(); ++i)
        {
            int iType = StaticData.KHeroTableInfo.At(i).iHeroType;
            GameObject card = Instantiate(m_CardTemp) as GameObject;
            // The card goes into the grid chosen by hero type, and the grid is repositioned after
            // each card is added.
            card.transform.parent = m_GridHeroAry[iType-1].transform;
            card.transform.localPosition = Vector3.zero;
            card.transform.localScale = m_CardTemp.transform.localScale;
            card.name = "card" + i;
            m_GridHeroAry[iType-1].repositionNow = true;
            m_GridHeroAry[iType-1].Reposition();

            HeroProInro heroPro = card.GetComponent<HeroProInro>();
            if (heroPro != null)
            {
                // Each card starts with table data only; if the player owns that hero, the owned
                // data replaces it and the card is unlocked.
                heroPro.pyHeroData.HeroTypeID = (uint)StaticData.KHeroTableInfo.At(i).iHeroType;
                heroPro.pyHeroData.HeroID = (uint)StaticData.KHeroTableInfo.At(i).iHeroID;
                heroPro.spIcon.spriteName = Logic.StaticData.KUnitTableInfo.Get((int)(heroPro.pyHeroData.HeroID)).sIcon;
                // IDex starts as the table row index; SetUnlock later overwrites it with the
                // hero's index in CharacterHeroMgr.
                heroPro.IDex = i;
                m_HeroProList.Add(heroPro);

                PlayerHeroData pyHeroHave = Singleton<CharacterHeroMgr>.Instance.GetPlayerHeroByID(heroPro.pyHeroData.HeroID);
                if (pyHeroHave != null)
                {
                    heroPro.pyHeroData = pyHeroHave;
                    heroPro.SetUnlock(false);
                }
                heroPro.UpdateSuiPianInfo();
                heroPro.SetNewUnitlabel();
            }
        }
        m_CardTemp.SetActive(false);

        heroInfo.gameObject.SetActive(false);
        HeroEquipEventMgr.ClickFirstHeroBtn();

        m_PlayerGold.text = Singleton<CharacterDataMgr>.Instance.GetGold().ToString();
        m_Diamond.text =  Singleton<CharacterDataMgr>.Instance.GetDiamond().ToString();

        // Paired with the removal in OnDestroy; without it the delegate would keep calling this
        // destroyed window and its labels.
        DelegateM.kUpdatePlayerInfoHandler += this.UpdateGoldAndDiamond;
    }

    void OnDestroy()
    {
        DelegateM.kUpdatePlayerInfoHandler -= this.UpdateGoldAndDiamond;
    }

    void UpdateGoldAndDiamond()
    {
        m_PlayerGold.text = Singleton<CharacterDataMgr>.Instance.GetGold().ToString();
        m_Diamond.text = Singleton<CharacterDataMgr>.Instance.GetDiamond().ToString();
    }

    public void SetUnlock(PlayerHeroData pyHeroDate )
    {
        // When a card exists for the hero, it is unlocked and its IDex and data are taken from the
        // hero's position in CharacterHeroMgr; HeroData is set and the model info refreshed
        // whether or not a card was found.
        HeroProInro heroPro = GetHeroPro(pyHeroDate.HeroID);
        if (heroPro != null)
        {
            heroPro.SetUnlock(false);
            for (int i = 0; i < Singleton<CharacterHeroMgr>.Instance.GetHeroCnt(); i++)
            {
                if (pyHeroDate.HeroID == Singleton<CharacterHeroMgr>.Instance.GetHeroIDByIndex(i))
                {
                    heroPro.IDex = i;
                    heroPro.pyHeroData = pyHeroDate;
                    break;
                }
            }
            heroPro.UpdateSuiPianInfo();
        }

        m_HeroData = pyHeroDate;
        m_ModelUI.UpdateHeroInfo();
    }

    HeroProInro GetHeroPro(uint iID)
    {
        for (int i = 0; i < m_HeroProList.Count; i++)
        {
            HeroProInro pro = m_HeroProList[i];
            // Returns the first card with a matching hero ID, or null when no card has it.
            if (pro != null && pro.pyHeroData.HeroID == iID)
            {
                return pro;
            }
        }

        return null;
    }

    public void ShowModel()
    {
        OnOpenHeroInfo();
    }



    public bool ShowHeroInroFromID(int HeroId)
    {
        for (int i = 0; i < m_HeroProList.Count; i++)
        {
            HeroProInro pro = m_HeroProList[i];
            // HeroId 0 never matches; in the PVP choose state HeroData becomes a copy from
            // WeekFreeHeroData, otherwise the card's own data object.
            if (pro.pyHeroData.HeroID == HeroId && HeroId != 0)
            {
                if (Singleton<ClientMain>.Instance.ETownState == TownState.TS_PVP_CHOOSE)
                {
                    m_HeroData = WeekFreeHeroData.SetTempHeroData(pro.pyHeroData);
                }
                else
                {
                    m_HeroData = pro.pyHeroData;
                }
                
                OnOpenHeroInfo();
                return true;
            }
        }

        return false;
    }

    public bool ShowHeroByID(int ID)
    {
        bool bCon = ShowHeroInroFromID(ID);                
        // After showing the hero, CloseBtn is rebound from OnCloseHeroInfo to CloseUI, so it
        // closes the whole window; this happens even when no card matched.
        UIEventListener.Get(m_CloseHeroInfoBtn).onClick = CloseUI;
        return bCon;
    }

}
