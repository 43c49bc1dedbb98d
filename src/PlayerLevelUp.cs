/*
 * This is the level-up popup. FirstInit runs Initialization, which looks up the child widgets and
 * wires the confirm button. NewShowPlayerLevelUpgrade shows the panel, fills it through
 * ShowPlayerUpgrade, plays a sound and arms a timer. The panel is destroyed either by the button
 * or by Update once about three seconds have passed. Filling the panel derives stamina gains and
 * unlock text from the account level table, draws the old and new levels as digit sprites, and
 * grants card holes whose target count comes from NeedAddGird. OnDestroy removes the level-up
 * command from TownCmdMrg and triggers the town guide, whichever way the panel closes.
 */
using UnityEngine;
using Table;
using Logic;

public  class PlayerLevelUp : UIBase
{
    public delegate void ShowLevelUpOKCallBack();
    public static ShowLevelUpOKCallBack kShowUILevelUpOK;
    GameObject m_LevelUpGetGrid;
    UILabel m_GetGridCount;
    GameObject m_PlayerLevelUpgrade;
    GameObject m_LevelTween;
    UISprite m_Level0; //new
    UISprite m_Level1; //new
    UISprite m_Level2; //old
    UISprite m_Level3; //old
    GameObject m_NewContent;
    UISprite m_TweenBG;
    UIButton m_SureBtn;
    UILabel m_NewContentLabel;
    UISprite m_NewContentIcon;
    UILabel m_AddPowerLabel;
    UILabel m_PowerLimitAddLabel;
    /// <summary>
    /// When true, Update accumulates fTime and closes the panel after three seconds. It is set by
    /// NewShowPlayerLevelUpgrade and cleared just before the timed close.
    /// </summary>
    bool bDestoryUI = false;
    float fTime = 0f;

    public override void FirstInit(params object[] arg)
    {
        Initialization();
    }


	public static string GetUIName_Impl()
	{
	    return "PlayerLevelUpgrade";
	}

    public override void Show()
    {
        base.Show();
		ShowBlur();
        // Puts this object and all its children on the "TopMessage" layer each time the panel is
        // shown.
        NGUITools.SetLayer(this.gameObject, LayerMask.NameToLayer("TopMessage"));
    }

    public override void Initialization()
    {
        m_GetGridCount = FindChild<UILabel>("RewardGridLabel");
        m_LevelUpGetGrid = FindChild("RewardGrid");
        m_PlayerLevelUpgrade = FindChild("PlayerLevelUpgrade");
        m_LevelTween = FindChild("Tween");
        m_Level0 = FindChild<UISprite>("Level0");
        m_Level1 = FindChild<UISprite>("Level1");
        m_Level2 = FindChild<UISprite>("Level2");
        m_Level3 = FindChild<UISprite>("Level3");
        m_NewContent = FindChild("NewContent");
        m_TweenBG = FindChild<UISprite>("TweenBG");
        m_SureBtn = FindChild<UIButton>("SureBtn");
        // Assigning with "=" replaces any earlier onClick handler on the button object.
        UIEventListener.Get(m_SureBtn.gameObject).onClick = ClickSureBtn;
        m_NewContentLabel = FindChild<UILabel>("NewContentLabel");
        m_NewContentIcon = FindChild<UISprite>("NewContentIcon");
        m_AddPowerLabel = FindChild<UILabel>("PowerLabel");
        m_PowerLimitAddLabel = FindChild<UILabel>("PowerLimitAddLabel");
    }

    public void NewShowPlayerLevelUpgrade()
    {
        Show();
        ShowPlayerUpgrade();
        AudioManager.instance.PlayCommonSound("Exp_Growth", false, false);
        // Armed after the content is filled, so the countdown starts from this call.
        bDestoryUI = true;
    }

    void ClickSureBtn(GameObject go)
    {
        // Only the button path sets this flag. The timed close in Update destroys the UI without
        // touching it.
        TownDataMgr.Instance.BClickPlayerLevelUpSureBtn = true;
        UISystem.DestroyUI<PlayerLevelUp>();
    }

    void Update()
    {
        if(bDestoryUI)
        {
            // fTime grows by the frame delta while it is at most 3. Destruction happens on the
            // first frame after it exceeds 3 seconds, and clearing bDestoryUI first makes
            // DestroyUI run only once.
            if (fTime <= 3f)
            {
                fTime += Time.deltaTime;
            }
            else
            {
                bDestoryUI = false;
                UISystem.DestroyUI<PlayerLevelUp>();
            }
        }
    }

    void OnDestroy()
    {
        TownCmdMrg.Instance.RemoveCmd(TownCmdMrg.PriorityEnum.PlayerLevelUp);
        SystemGuideEventMgr.DoSysTownGuide();
    }

    void ShowPlayerUpgrade()
    {
        // When NetData does not flag a level-up, nothing is filled and the panel shows its prefab
        // state.
        if (NetData.Instance.BPlayerLevelUpgrade)
        {
            int level = CharacterDataMgr.Instance.GetLevel();
            int oldLevel = CharacterDataMgr.Instance.GetOldLevel();
            // This is the number of holes the level entitles the player to, minus the holes
            // already held. For example, NeedAddGird returns 4 and GetCardHole returns 3, giving 1
            // new hole. SetNowAddCardHoleCount acts only on positive values.
            int NowAddCardHoleCount = NeedAddGird(level) - CharacterDataMgr.Instance.GetCardHole();
            

            // The stamina gain is the levels gained times iPowerlevelup from row 0 of the global
            // table. For example, going from level 3 to 5 with iPowerlevelup 10 shows "体力+20".
            m_AddPowerLabel.text = "体力+" + (level - oldLevel) * StaticData.KGlobalTableInfo.At(0).iPowerlevelup;


            // The cap increase is the difference in iMaxPower between the new-level and old-level
            // rows of the account level table.
            m_PowerLimitAddLabel.text = "体力上限+" + (StaticData.KAccountlevelTableInfo.Get((uint)level).iMaxPower - StaticData.KAccountlevelTableInfo.Get((uint)oldLevel).iMaxPower);


            m_PlayerLevelUpgrade.SetActive(true);
            m_LevelUpGetGrid.SetActive(false);
            // Resetting before PlayForward makes the slide replay from its start every time the
            // panel is filled.
            m_LevelTween.GetComponent<TweenPosition>().ResetToBeginning();
            m_LevelTween.GetComponent<TweenPosition>().PlayForward();

            // When the level is 10 or more, Level1 shows the tens digit and Level0 the units;
            // level 23 gives "2" and "3". When it is below 10, Level0 is hidden and Level1 shows
            // the single digit; level 7 shows "7".
            if (level / 10 > 0)
            {
                m_Level1.gameObject.SetActive(true);
                m_Level0.gameObject.SetActive(true);
                m_Level1.spriteName = (level / 10).ToString();
                m_Level0.spriteName = (level % 10).ToString();
            }
            else
            {
                m_Level0.gameObject.SetActive(false);
                m_Level1.spriteName = (level % 10).ToString();
            }
            // The old level uses the same scheme, with Level3 as the tens sprite and Level2 as the
            // units sprite.
            if (oldLevel / 10 > 0)
            {
                m_Level3.gameObject.SetActive(true);
                m_Level2.gameObject.SetActive(true);
                m_Level3.spriteName = (oldLevel / 10).ToString();
                m_Level2.spriteName = (oldLevel % 10).ToString();
            }
            else
            {
                m_Level2.gameObject.SetActive(false);
                m_Level3.spriteName = (oldLevel % 10).ToString();
            }

            SetUnlockNewContent(level,oldLevel);
            SetNowAddCardHoleCount(NowAddCardHoleCount);
        }
    }

    void SetNowAddCardHoleCount(int NowAddCardHoleCount)
    {
        if (NowAddCardHoleCount > 0)
        {
            // The grant is stored in CharacterDataMgr before the reward grid is shown, so the next
            // level-up's difference starts from the new count.
            CharacterDataMgr.Instance.SetCardHole(CharacterDataMgr.Instance.GetCardHole() + NowAddCardHoleCount);
            m_LevelUpGetGrid.SetActive(true);
            m_GetGridCount.text = NowAddCardHoleCount.ToString();
            m_LevelUpGetGrid.GetComponent<TweenPosition>().ResetToBeginning();
            m_LevelUpGetGrid.GetComponent<TweenPosition>().PlayForward();

			//Restart
			if (UISystem.IsUIExist<TreasureUI>())
			{
				// An open TreasureUI is destroyed and shown again. A closed one is left alone.
				UISystem.DestroyUI<TreasureUI>();
				UISystem.ShowUI<TreasureUI>();
			}
        }
    }

    /// <summary>
    /// Scans the levels after OldLevel up to level for account rows with uType 1, and the highest
    /// one found is shown. For example, going from 3 to 6 with rows 4 and 6 marked shows row 6's
    /// system name. If no row is marked, the text falls back to ShowNewContentMgr's upcoming
    /// unlock, or the block is hidden and the background shrinks to height 277.
    /// </summary>
    void SetUnlockNewContent(int level,int OldLevel = 1)
    {
        // If the level exceeds the table size, the method returns and the content block keeps its
        // prefab state.
        if (level > StaticData.KAccountlevelTableInfo.GetSize())
        {
            return;
        }
        // 0 means no unlock was found. The loop starts at OldLevel + 1, so with OldLevel ≥ 0 a
        // real hit is never 0.
        uint HaveNewContentIndex = 0;

        for (int i = OldLevel + 1; i <= level; i++)
        {
            if (StaticData.KAccountlevelTableInfo.Get((uint)i).uType == 1)
            {
                HaveNewContentIndex = (uint)i;
            }
        }

        if (HaveNewContentIndex == 0)
        {
            if (ShowNewContentMgr.Instance.Data.bCanShow)
            {
                uint index = ShowNewContentMgr.Instance.Data.iPlayerLevel;
                // The label reads "<level>级解锁<system name>", using the level stored in
                // ShowNewContentMgr.
                m_NewContentLabel.text = index + "级解锁" + StaticData.KAccountlevelTableInfo.Get(index).sSystemName;
                m_NewContentIcon.spriteName = StaticData.KAccountlevelTableInfo.Get(index).sIcon;
            }
            else
            {
                m_NewContent.SetActive(false);
                m_TweenBG.height = 277;
            }
        }
        else
        {
            m_NewContentLabel.text = StaticData.KAccountlevelTableInfo.Get(HaveNewContentIndex).sSystemName + "解锁";
            m_NewContentIcon.spriteName = StaticData.KAccountlevelTableInfo.Get(HaveNewContentIndex).sIcon;
        }
    }

    /// <summary>
    /// Starts from 1 base hole and adds every positive iCardHoleAdd from table rows whose iLevel ≤
    /// level. The loop stops at the first row above level, so rows are expected in ascending
    /// iLevel. For example, with rows iLevel 1 (0), 5 (1) and 10 (2), level 7 gives 1 + 1 = 2.
    /// </summary>
    int NeedAddGird(int level)
    {
        int AddCardHoleCount = 1; 

        for (int i = 0; i < StaticData.KAccountlevelTableInfo.GetSize(); i++)
        {
            if (level >= StaticData.KAccountlevelTableInfo.At(i).iLevel)
            {
                if (StaticData.KAccountlevelTableInfo.At(i).iCardHoleAdd > 0)
                {
                    AddCardHoleCount += StaticData.KAccountlevelTableInfo.At(i).iCardHoleAdd;
                }
            }
            else
            {
                break;
            }
        }
        return AddCardHoleCount;
    }

}
