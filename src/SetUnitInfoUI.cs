/*
 * Drives the pre-battle lineup panel: five troop cards, a hero slot, a magic slot and a super-unit
 * slot. FirstInit finds the widgets and hides the cards and both choose lists. Init must follow
 * it: it reparents the panel, binds the lists to the handler for its mode and fills the slots
 * through SetUnitData. The troop list shown depends on the town state. Hero and magic come from
 * GameUIDataMgr, with the first owned entry as fallback. The three slot buttons share m_GoodType,
 * so only one list opens at a time. A card click hands over to ArmsIntoUI.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic;

public class SetUnitInfoUI : UIBase {

    #region 类变量
    /// <summary>
    /// 进入战场按钮
    /// </summary>
    UIButton m_HeroIntoBtn = null;
    UIButton m_MagicBtn = null;
    UISprite m_spSuperBtn = null;
    UIButton m_FriendBtn = null;
    UISprite m_HeroIntoIcon = null;
    UISprite m_MagicIntoIcon = null;
    UISprite m_spSuperIcon = null;
    GameObject m_BarrackSign = null;
    ChooseList kChooseList = null;
    ChooseList m_SuperChooseList = null;

    /// <summary>
    /// When false, every button handler on this panel returns at once, which locks the lineup from
    /// outside.
    /// </summary>
    bool m_AllBtnCanClick = true;
    public bool AllBtnCanClick
    {
        get { return m_AllBtnCanClick; }
        set { m_AllBtnCanClick = value; }
    }
    #endregion


    /// <summary>
    /// 存储当前觉醒卡片引用
    /// </summary>
    List<UISprite> spSelectCard = new List<UISprite>();

	#region 重写父类方式(UI名称 |初始化|显示|隐藏|全屏)
	public static string GetUIName_Impl()
	{
		return "SetUnitInfoUI";
	}
	/// <summary>
	/// Finds card0 to card4 in order, so spSelectCard[i] is card i. All start hidden until
	/// InitBarrackIcon shows the ones needed.
	/// </summary>
	public override void FirstInit(params object[] arg)
	{
		for(int i = 0; i < 5; i++)
		{
			UISprite temp = FindChild<UISprite>("card" + i);
			UIEventListener.Get(temp.gameObject).onClick = ShowArmsInto;
			spSelectCard.Add(temp);
			spSelectCard[i].gameObject.SetActive(false);
		}
		m_BarrackSign = FindChild("BarrackSign");
		m_BarrackSign.SetActive(false);

		m_HeroIntoBtn = FindChild<UIButton>("HeroIntoBtn");
		UIEventListener.Get(m_HeroIntoBtn.gameObject).onClick = ShowHeroList;
		m_MagicBtn = FindChild<UIButton>("MagicBtn");
		UIEventListener.Get(m_MagicBtn.gameObject).onClick = ShowSkillList;

		m_FriendBtn = FindChild<UIButton>("BarrackBtn");
		UIEventListener.Get(m_FriendBtn.gameObject).onClick = ShowFriendHlep;
		m_HeroIntoIcon = FindChild<UISprite>("HeroIntoIcon_T");
		m_MagicIntoIcon = FindChild<UISprite>("MagicIcon");

        m_spSuperIcon = FindChild<UISprite>("SuperIcon");
        m_spSuperBtn = FindChild<UISprite>("SuperBtn");
        UIEventListener.Get(m_spSuperBtn.gameObject).onClick = ShowSuperList;
        // While the saved super unit is locked, the super button stays visible and the icon
        // hidden. Once it is unlocked, SetSuperIcon fills and shows the icon.
        if (!Singleton<SuperUnitDataMgr>.Instance.IsUnLockByID((int)Singleton<GameUIDataMgr>.Instance.SuperData.uUintID))
        {
            m_spSuperBtn.gameObject.SetActive(true);
            m_spSuperIcon.gameObject.SetActive(false);
        }
		else
		{
            SetSuperIcon(Singleton<GameUIDataMgr>.Instance.SuperData.uUintID);
		}
        
		// Both choose lists start hidden. They get a handler only in Init, so they must not be
		// opened before Init has run.
		kChooseList = FindChild<ChooseList>("GoodChooseList");
		kChooseList.gameObject.SetActive(false);
        m_SuperChooseList = FindChild<ChooseList>("SuperChooseList");
        m_SuperChooseList.gameObject.SetActive(false);
	}
	#endregion

    public void ShowBarrackSgin(bool bShow)
    {
        m_BarrackSign.SetActive(bShow);
    }

    /// <summary>
    /// 设置英雄和魔法卡列表位置
    /// </summary>
    /// <param name="Pos"></param>
    public void SetHeroOrMaigcChooseListPos(Vector3 Pos)
    {

        kChooseList.SetChooseListPos(Pos);
    }

    /// <summary>
    /// The mode the panel is embedded in. It picks which handler Init binds and which screen
    /// ShowArmsInto closes.
    /// </summary>
    public enum HandlerType
    {
        None,
        WorldBoss,
        PVPMatch,
        Treasure,
        FriendPK,
		UpgradePvp,
    }

    HandlerType m_MyType = HandlerType.None;
    /// <summary>
    /// Gives this panel and every descendant, inactive ones included, the layer of Root, so it
    /// draws with the root it is parented under. Nothing changes when the layers already match.
    /// </summary>
    void SetLayer(GameObject Root)
    {
        if (Root.layer == gameObject.layer) return;

        {
            Transform[] trans = gameObject.GetComponentsInChildren<Transform>(true);
            foreach (Transform t in trans)
            {
                t.gameObject.layer = Root.layer;
            }
        }
    }
    /// <summary>
    /// Parents the panel under goRoot with the given local position and scale. It then binds both
    /// the hero/magic list and the super list to the same mode handler; an unlisted type binds
    /// nothing. It ends by filling all slots, so FirstInit must have found the widgets first.
    /// </summary>
    public void Init(Vector3 goPos, Vector3 localScale, GameObject goRoot, HandlerType type)
    {
        SetLayer(goRoot);

        gameObject.transform.parent = goRoot.transform;
        gameObject.transform.localPosition = goPos;
        gameObject.transform.localScale = localScale;
        m_MyType = type;

        switch (m_MyType)
        {
            case HandlerType.None:
                kChooseList.Init(SetUnitInfoChooseListHandler.Instance);
                m_SuperChooseList.Init(SetUnitInfoChooseListHandler.Instance);
                break;
            case HandlerType.WorldBoss:
                kChooseList.Init(WorldBossChooseListHandler.Instance);
                m_SuperChooseList.Init(WorldBossChooseListHandler.Instance);
                break;
            case HandlerType.PVPMatch:
                kChooseList.Init(PVPMatchChooseListHandler.Instance);
                m_SuperChooseList.Init(PVPMatchChooseListHandler.Instance);
                break;
            case HandlerType.Treasure:
                kChooseList.Init(TreasureChooseListHandler.Instance);
                m_SuperChooseList.Init(TreasureChooseListHandler.Instance);
                break;
            case HandlerType.FriendPK:
                kChooseList.Init(BuddySystemChooseListHandler.Instance);
                m_SuperChooseList.Init(BuddySystemChooseListHandler.Instance);
                break;
			case HandlerType.UpgradePvp:
				kChooseList.Init (UpgradeGoldPvpChooseListHandler.Instance);
				m_SuperChooseList.Init (UpgradeGoldPvpChooseListHandler.Instance);
				break;
        }

        SetUnitData();
    }

	/// <summary>
	/// 设置兵/魔法/休息室卡，点击编辑状态时设置，点击后要改变ui的表现
	/// </summary>
	public void SetUnitData()
	{
		// Expedition shows its own troop list; PVP choosing and the PVP team use the PVP list, and on
		// first use that list is seeded with a copy of the regular selection so the two can
		// diverge afterwards.
		if (Singleton<ClientMain>.Instance.ETownState == TownState.TS_EXPEDION_CHOOSE)
		{
			InitBarrackIcon(Singleton<ExpeditionMgr>.Instance.SelectArmsList);
		}
		else if (Singleton<ClientMain>.Instance.ETownState == TownState.TS_PVP_CHOOSE || Singleton<ClientMain>.Instance.ETownState == TownState.TS_PVP_TEAM)
		{
			// The copy happens only while the PVP list is empty. Later PVP edits are kept, and an
			// emptied PVP list is seeded again on the next call.
			if (Singleton<PVPMatchUIDataMgr>.Instance.SelectArmsList.Count == 0)
			{
				InitBarrackIcon(Singleton<ArmsDataMgr>.Instance.SelectArmsList);
				for (int i = 0; i < Singleton<ArmsDataMgr>.Instance.SelectArmsList.Count; i++)
				{
					int uUnitID = Singleton<ArmsDataMgr>.Instance.SelectArmsList[i];
					Singleton<PVPMatchUIDataMgr>.Instance.SelectArmsList.Add(uUnitID);
				}
			}
			else
			{
				InitBarrackIcon(Singleton<PVPMatchUIDataMgr>.Instance.SelectArmsList);
			}
		}
		else
		{
			InitBarrackIcon(Singleton<ArmsDataMgr>.Instance.SelectArmsList);
		}
		InitHeroMaigc();
	}

    /// <summary>
    /// Refreshes the card count, then fills cards only when the list fits. Example: with
    /// NeedCardNum 4 and two selected units, cards 0 and 1 get unit icons, cards 2 and 3 are blank
    /// with their add marker, and card 4 is untouched. A list longer than NeedCardNum changes no
    /// card. NeedCardNum must not exceed the five cards.
    /// </summary>
    private void InitBarrackIcon(List<int> SelectArmsList)
    {

        Singleton<ArmsDataMgr>.Instance.SetNeedCardNum();
		if (SelectArmsList.Count <= Singleton<ArmsDataMgr>.Instance.NeedCardNum)
		{
			for (int i = 0; i < SelectArmsList.Count; i++)
			{
				spSelectCard[i].spriteName = Logic.StaticData.KUnitTableInfo.Get(SelectArmsList[i]).sIcon;
				spSelectCard[i].gameObject.SetActive(true);
				spSelectCard[i].transform.Find("AddIcon").gameObject.SetActive(false);
            }

			for (int i = SelectArmsList.Count; i < Singleton<ArmsDataMgr>.Instance.NeedCardNum; i++)
			{
				spSelectCard[i].spriteName = string.Empty;
				spSelectCard[i].gameObject.SetActive(true);
				spSelectCard[i].transform.Find("AddIcon").gameObject.SetActive(true);
			}
		}
    }

    /// <summary>
    /// Fills the hero slot, then the magic slot. Hero: the selected hero; else the first owned
    /// hero, which also becomes the selected one; else a blank icon. Magic: the selected magic if
    /// still unlocked; else the first owned magic, which becomes current; else a blank icon.
    /// </summary>
    private void InitHeroMaigc()
    {
        if (Singleton<GameUIDataMgr>.Instance.HeroInfo.HeroID != 0)
        {
			//判断英雄是否在表中
			if(Logic.StaticData.KUnitTableInfo.Get((int)Singleton<GameUIDataMgr>.Instance.HeroInfo.HeroID) == null)
			{
				Log.Debug(BeSupport.IDIntToStr(((int)Singleton<GameUIDataMgr>.Instance.HeroInfo.HeroID)) + " 不在unit表！");
				// Returning here also skips the magic slot, which keeps its previous icon.
				return ;
			}
			//锁定武器
			if (Singleton<PVPMatchUIDataMgr>.Instance.IsArmsBalPVP)
			{
				try
				{
					uint heroId = Singleton<PVPMatchUIDataMgr>.Instance.BalPvpHeroID;
					SetHeroIntoIcon(Logic.StaticData.KUnitTableInfo.Get((int)heroId).sIcon);
				}
				catch (System.Exception)
				{
					// Any exception while showing the locked hero, such as its row being missing,
					// makes the selected hero the locked one and shows it instead.
					Singleton<PVPMatchUIDataMgr>.Instance.BalPvpHeroID = Singleton<GameUIDataMgr>.Instance.HeroInfo.HeroID;
					SetHeroIntoIcon(Logic.StaticData.KUnitTableInfo.Get((int)Singleton<PVPMatchUIDataMgr>.Instance.BalPvpHeroID).sIcon);
				}
			}
			//非锁定武器
			else
			{
				SetHeroIntoIcon(Logic.StaticData.KUnitTableInfo.Get((int)Singleton<GameUIDataMgr>.Instance.HeroInfo.HeroID).sIcon);
			}
        }
		else if (Singleton<CharacterHeroMgr>.Instance.GetHeroCnt() > 0 && Logic.StaticData.KUnitTableInfo.Get((int)Singleton<CharacterHeroMgr>.Instance.GetHeroDataByIndex(0).HeroID)!= null)
		{
			Table.Unit UnitEntry = Logic.StaticData.KUnitTableInfo.Get((int)Singleton<CharacterHeroMgr>.Instance.GetHeroDataByIndex(0).HeroID);
			Singleton<GameUIDataMgr>.Instance.HeroInfo.HeroID = Singleton<CharacterHeroMgr>.Instance.GetHeroDataByIndex(0).HeroID;
			if (UnitEntry != null)
			{
				SetHeroIntoIcon(UnitEntry.sIcon);
			}
		}
		else
		{
			SetHeroIntoIcon();
		}

		if (Singleton<GameUIDataMgr>.Instance.MagicData.uMagicID != 0)
		{
			if (Singleton<CharacterMagicMgr>.Instance.IsMagicUnLock(Singleton<GameUIDataMgr>.Instance.MagicData.uMagicID))
			{
                SetMagicIcon(Logic.StaticData.KMagicalTableInfo.Get(Singleton<GameUIDataMgr>.Instance.MagicData.uMagicID, Singleton<GameUIDataMgr>.Instance.MagicData.iLevel).sMagicIcon);
			}
			else
			{
				// A selected magic that is no longer unlocked is cleared as both current and
				// previous magic. The icon is left unchanged here.
				Singleton<GameUIDataMgr>.Instance.SetCurrentMagicID(0);
				Singleton<GameUIDataMgr>.Instance.SetPreMagicID(0);
			}
		}
		else if (Singleton<CharacterMagicMgr>.Instance.GetMagicCnt() > 0 && Singleton<CharacterMagicMgr>.Instance.GetMagicDataByIndex(0).uMagicID != 0)
		{
			Singleton<GameUIDataMgr>.Instance.SetCurrentMagicData(Singleton<CharacterMagicMgr>.Instance.GetMagicDataByIndex(0));
            SetMagicIcon(Logic.StaticData.KMagicalTableInfo.Get(Singleton<GameUIDataMgr>.Instance.MagicData.uMagicID, Singleton<GameUIDataMgr>.Instance.MagicData.iLevel).sMagicIcon);
		}
		else
		{
			// With no magic owned, the slot is still shown, with a blank icon.
			m_MagicIntoIcon.gameObject.SetActive(true);
			SetMagicIcon();
		}
    }


    #region 按钮响应
    private void ShowFriendHlep(GameObject go)
    {
        TextTip.Instance.ShowTextTips("好友援助暂未开放");
    }

    Enum_GoodType m_GoodType = Enum_GoodType.GoodType_None;

    /// <summary>
    /// Toggles the super list. It opens only when no list is open and closes only when it is the
    /// open one; while the hero or magic list is open, the click does nothing. A null go, as from a
    /// call in code, keeps the list's current scale.
    /// </summary>
    private void ShowSuperList(GameObject go)
    {
        if (!m_AllBtnCanClick) { return; }

        if (0 == Singleton<SuperUnitDataMgr>.Instance.UnLockUnitTable.Count)
        {
            TextTip.Instance.ShowTextTips("未解锁超级兵");
           
            return;
        }

        if (Enum_GoodType.GoodType_None == m_GoodType && !m_SuperChooseList.gameObject.activeInHierarchy)
        {
            if (go != null)
            {
                m_SuperChooseList.transform.localScale = new Vector3(1, 1, 1);
            }
            m_GoodType = Enum_GoodType.GoodType_Super;
            m_SuperChooseList.SetShowList(Enum_GoodType.GoodType_Super);
            // ChooseList.scroll is static, so every choose list resets the same scroll view.
            ChooseList.scroll.ResetPosition();
        }
        else if (Enum_GoodType.GoodType_Super == m_GoodType && m_SuperChooseList.gameObject.activeInHierarchy)
        {
            HideGoodWnd();
            m_GoodType = Enum_GoodType.GoodType_None;
        }


    }

    /// <summary>
    /// Same toggle as ShowSuperList, but with hero entries in kChooseList, which the magic list
    /// also uses. No unlock check is made here.
    /// </summary>
    private void ShowHeroList(GameObject go)
    {
        if (!m_AllBtnCanClick) { return; }

        if (Enum_GoodType.GoodType_None  == m_GoodType && !kChooseList.gameObject.activeInHierarchy)
        {
            if (go != null)
            {
                kChooseList.transform.localScale = new Vector3(1, 1, 1);
            }
            m_GoodType = Enum_GoodType.GoodType_Hero;
            kChooseList.SetShowList(Enum_GoodType.GoodType_Hero);
            ChooseList.scroll.ResetPosition();

        }
        else if (Enum_GoodType.GoodType_Hero == m_GoodType && kChooseList.gameObject.activeInHierarchy)
        {
            HideGoodWnd();
            m_GoodType = Enum_GoodType.GoodType_None;

        }
    }

    /// <summary>
    /// Same toggle on kChooseList with magic entries. When no magic is owned, it shows a tip
    /// instead.
    /// </summary>
    private void ShowSkillList(GameObject go)
    {
        if (!m_AllBtnCanClick) { return; }

        if (0 == Singleton<CharacterMagicMgr>.Instance.GetMagicCnt())
        {
            TextTip.Instance.ShowTextTips("未解锁魔法");
            return;
        }


        if (Enum_GoodType.GoodType_None == m_GoodType && !kChooseList.gameObject.activeInHierarchy)
        {
            if (go != null)
            {
                kChooseList.transform.localScale = new Vector3(1, 1, 1);
            }
            m_GoodType = Enum_GoodType.GoodType_Skill;
            kChooseList.SetShowList(Enum_GoodType.GoodType_Skill);
            ChooseList.scroll.ResetPosition();

        }
        else if (Enum_GoodType.GoodType_Skill == m_GoodType && kChooseList.gameObject.activeInHierarchy)
        {
            HideGoodWnd();
            m_GoodType = Enum_GoodType.GoodType_None;
        }
    }

    /// <summary>
    /// Closes both lists and clears m_GoodType, so any of the three buttons can open a list again.
    /// The choose-list handlers call it too.
    /// </summary>
    public void HideGoodWnd()
    {
        m_GoodType = Enum_GoodType.GoodType_None;
        kChooseList.gameObject.SetActive(false);
        m_SuperChooseList.gameObject.SetActive(false);
    }
    /// <summary>
    /// Opens the troop editor from a card click; expedition lineups cannot be edited here.
    /// Otherwise the current mode's screen is closed or hidden, and the matching handler is
    /// registered with ArmsIntoUIData so it can bring that screen back.
    /// </summary>
    private void ShowArmsInto(GameObject go)
    {
        if (!m_AllBtnCanClick) { return; }

        if (Singleton<ClientMain>.Instance.ETownState == TownState.TS_EXPEDION_CHOOSE)
        {
            TextTip.Instance.ShowTextTips("历练模式下的阵容配置，只能通过刷新历练进度来随机更换");
            return;
        }

        ShowBarrackSgin(false);
        UISystem.ShowUI<ArmsIntoUI>();
        switch (m_MyType)
        {
            case HandlerType.None:
                UISystem.DestroyUI<TaskDescriptionUI>();
                ArmsIntoUIData.Instance.SetChooseListHandler(SetUnitInfoChooseListHandler.Instance);
                break;
            case HandlerType.WorldBoss:
                // World boss mode also clears the PVP fight list before leaving.
                Singleton<PVPRankDataMrg>.Instance.PVPFightListData.Clear();
                UISystem.DestroyUI<WorldBossUI>();
                ArmsIntoUIData.Instance.SetChooseListHandler(WorldBossChooseListHandler.Instance);
                break;
            case HandlerType.PVPMatch:
				UISystem.GetUI<TownUI>().ShowPVPMatchUI(false);
                ArmsIntoUIData.Instance.SetChooseListHandler(PVPMatchChooseListHandler.Instance);
                break;
            case HandlerType.Treasure:
                UISystem.DestroyUI<TreasureUI>();
               
                ArmsIntoUIData.Instance.SetChooseListHandler(TreasureChooseListHandler.Instance);
                break;
            case HandlerType.FriendPK:
                // In friend PK mode, the PVP match panel, when it exists, is switched through
                // TownUI before the buddy screen is destroyed.
                if (UISystem.IsUIExist<PVPMatchUI>())
                {
					UISystem.GetUI<TownUI>().SwithPVP(go);
                }
                UISystem.DestroyUI<BuddySystemUI>();
                ArmsIntoUIData.Instance.SetChooseListHandler(BuddySystemChooseListHandler.Instance);
                break;
			case HandlerType.UpgradePvp:
				UISystem.DestroyUI<UpgradeGoldPvp>();
				ArmsIntoUIData.Instance.SetChooseListHandler(UpgradeGoldPvpChooseListHandler.Instance);
				break;
        }
    }

    /// <summary>
    /// Shows the first NeedCardNum cards with no sprite.
    /// </summary>
    private void ShowSelectCard()
    {
        Singleton<ArmsDataMgr>.Instance.SetNeedCardNum();
        for (int i = 0; i < Singleton<ArmsDataMgr>.Instance.NeedCardNum; i++)
        {
            spSelectCard[i].spriteName = string.Empty;
            spSelectCard[i].gameObject.SetActive(true);
        }
    }
    #endregion


    /// <summary>
    /// The default empty name clears the sprite; a missing widget is ignored.
    /// </summary>
    public void SetHeroIntoIcon(string szHeroIntoIconName = "")
    {
        if (m_HeroIntoIcon != null)
        {
            m_HeroIntoIcon.spriteName = szHeroIntoIconName;
        }
    }

    public void SetMagicIcon(string szMagicBtnName = "")
    {
        if (m_MagicIntoIcon != null)
        {
            m_MagicIntoIcon.spriteName = szMagicBtnName;
        }
    }
    /// <summary>
    /// An id with no unit row leaves the icon as it was. A found row shows the icon, and the super
    /// button's visibility is left untouched.
    /// </summary>
    public void SetSuperIcon(uint id)
    {
        Table.Unit entry = Logic.StaticData.KUnitTableInfo.Get((int)id);
        if (entry != null)
        {
            m_spSuperIcon.gameObject.SetActive(true);
            m_spSuperIcon.spriteName = entry.sIcon;
        }
    }
}
