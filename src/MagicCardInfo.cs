/*
 * Drives one magic card: icon, name, level, descriptions, cost, and buy, upgrade and preview
 * buttons, all read from the magic table by magic ID and level. Init must run first to cache child
 * widgets and wire the buttons. SetMagicInfo then stores the ID, level and page index and puts the
 * card into buy mode when the magic is locked or upgrade mode when it is unlocked.
 * UpdateCenterItem recomputes the same mode for the card whose page index matches. The buy and
 * upgrade handlers check the player's diamonds, gold and items again before sending unlock or
 * level-up requests to the server.
 */
using UnityEngine;


public class MagicCardInfo : MonoBehaviour
{
	UISprite            m_iconSprite;
	UILabel             m_nameLabel;
    UILabel             m_curDescLabel;
    UILabel             m_nextDescLabel;
	UILabel				m_PageLabel;
	UILabel				m_costLabel;
    UISprite            m_costSprite1;
    UISprite            m_costSprite2;
    
	UIButton 			m_BuyBtn;
	UIButton			m_UpLevelBtn;
	UIButton 			m_PlayBtn;

	GameObject			m_NextDescribeTitle;
	GameObject			m_UpgradeInfo;

	/// <summary>
	/// Two fixed slots for level-up materials. SetUpgradeInfo fills them in order, so a lone second
	/// material appears in slot 0.
	/// </summary>
	MagicUpgradeItem[] 	m_UpgradeItem = new MagicUpgradeItem[2];
	/// <summary>
	/// Original local position of slot 0, kept so SetUpgradeInfo can shift it for a single material
	/// and then restore it.
	/// </summary>
	Vector3				m_ItemIcon0Tran;

	uint 				m_magicId;
	int					m_level;
	/// <summary>
	/// Page index given to SetMagicInfo. UpdateCenterItem only refreshes the card whose index
	/// matches.
	/// </summary>
	int					m_Idex;

	/// <summary>
	/// Checked by BuyMagic before any diamond check. SetMagicCanBuy also hides the buy button when
	/// this is false.
	/// </summary>
	bool				bCanBuy = true;

    public uint GetMagicID()
    {
        return m_magicId;
    }

    public void Init()
    {
		m_iconSprite	= UISystem.FindChildInGameObject<UISprite> (gameObject, "MagicIcon");
        m_nameLabel     = UISystem.FindChildInGameObject<UILabel> (gameObject, "LbName");        
        m_curDescLabel  = UISystem.FindChildInGameObject<UILabel> (gameObject, "MagicDescribe");
        m_nextDescLabel = UISystem.FindChildInGameObject<UILabel> (gameObject, "NextDescribe");
		m_costLabel     = UISystem.FindChildInGameObject<UILabel> (gameObject, "costLabel");
		m_PageLabel		= UISystem.FindChildInGameObject<UILabel> (gameObject, "PageLabel");
        m_costSprite1     = UISystem.FindChildInGameObject<UISprite> (gameObject, "CostSprite1");
        m_costSprite2     = UISystem.FindChildInGameObject<UISprite> (gameObject, "CostSprite2");

		m_NextDescribeTitle = UISystem.FindChildInGameObject (gameObject, "NextDescribeTitle");
		m_UpgradeInfo 		= UISystem.FindChildInGameObject (gameObject, "UpgradeInfo");
		m_UpgradeItem[0] 	= UISystem.FindChildInGameObject<MagicUpgradeItem> (gameObject, "UpgradeItem0");
		
		m_UpgradeItem[1] 	= UISystem.FindChildInGameObject<MagicUpgradeItem> (gameObject, "UpgradeItem1");
		// Captured once, before any repositioning, so this is the layout's base position.
		m_ItemIcon0Tran		= m_UpgradeItem[0].transform.localPosition;

		m_BuyBtn		= UISystem.FindChildInGameObject<UIButton> (gameObject, "BuyBtn");
		m_BuyBtn.ButtonSound = "UISound/SmallButton";
		UIEventListener.Get (m_BuyBtn.gameObject).onClick = BuyMagic;

        m_UpLevelBtn    = UISystem.FindChildInGameObject<UIButton> (gameObject, "UpLevelBtn");
		m_UpLevelBtn.ButtonSound = "UISound/SmallButton";
        UIEventListener.Get (m_UpLevelBtn.gameObject).onClick = UpLevelMagic;

		m_PlayBtn		= UISystem.FindChildInGameObject<UIButton> (gameObject, "playBtn");
		m_PlayBtn.ButtonSound = "UISound/SmallButton";
		UIEventListener.Get (m_PlayBtn.gameObject).onClick = PlayerMagic;
    }

    void Update()
    {
	}

    void OnDestroy()
    {
		
	}

	//---------------------- 在故事模式开始区 领取魔法 的 使用按钮 升级按钮 不显示---------------
	public void SetUseBtnAndUpLevelBtn()
	{
		// Hides the upgrade controls for cards shown where only claiming applies.
		m_UpLevelBtn.gameObject.SetActive( false );
		m_nextDescLabel.gameObject.SetActive (false);
		m_costSprite2.gameObject.SetActive (false);
	}

	//---------------------- 设置魔法是否可以购买 -----------------
	public void SetMagicCanBuy( bool CanBuy )
	{
		// Passing true only sets the flag and leaves the button as it is. Its visibility then
		// follows SetMagicNeedBuy or SetMaigcBtn.
		bCanBuy = CanBuy; 

		if (!CanBuy) 
		{
			m_BuyBtn.gameObject.SetActive (bCanBuy);
		}
	}

	public bool MagicIsLiuxing()
	{
		// False when the table has no row for the current ID and level. Otherwise true only when
		// the row's name equals this fixed name.
		Table.Magical tableMagic = Logic.StaticData.KMagicalTableInfo.Get (m_magicId, m_level);
		if (tableMagic == null) {
			return false;
		}
		if (tableMagic.acMagicName == "流星火雨") {
			return true;
		}
		return false;
	}

	public void SetMagicInfo(uint magicId, int level, int pageIdx = -1)
    {
        m_magicId = magicId;
        m_level = level;

		// -1 means no page. Otherwise the stored index stays zero-based and the label shows it
		// one-based: page 0 displays as "[1]".
		if (pageIdx != -1) {
			m_Idex     = pageIdx;
			pageIdx++;
			m_PageLabel.text     = "[" + pageIdx +"]";
		}

        Table.Magical tableMagic = Logic.StaticData.KMagicalTableInfo.Get(magicId, level);
        // Without a table row, the error is logged and every label keeps its previous content.
        if(tableMagic == null) 
        {
            Log.Error ("Fuck ?! no this magic " + magicId + "  " + level);
            return;
        }

		bool bUnlock = Singleton<CharacterMagicMgr>.Instance.IsMagicUnLock(magicId);

		m_iconSprite.spriteName = tableMagic.sMagicIcon;
        m_nameLabel.text        = tableMagic.acMagicName + " LV." + level;
		m_curDescLabel.text     = tableMagic.acMaDescription;
        
        if (!bUnlock) 
        {
			m_NextDescribeTitle.SetActive(false);
            m_nextDescLabel.text    = "购买后永久拥有，可在关卡中使用";
            SetMagicNeedBuy ();
        }
        else 
        {
            m_nextDescLabel.text    = tableMagic.acNextDescription;

			bool bMaxLevel = false;
			// No row for level + 1 means the current level is the highest.
			Table.Magical tableMagicNext = Logic.StaticData.KMagicalTableInfo.Get(magicId, level + 1);;
			if( tableMagicNext == null)
			{
				bMaxLevel = true;
			}

            SetMaigcBtn (bMaxLevel);
        }
    }

	void UpdateCenterItem( int Idex )
	{
		// Lets a shared caller notify every card while only the matching page does any work.
		if (Idex != m_Idex) 
		{
			return;
		}
		bool bUnlock = Singleton<CharacterMagicMgr>.Instance.IsMagicUnLock(m_magicId);

		if (!bUnlock) {
			SetMagicNeedBuy ();
		} 
		else {
			bool bMaxLevel = false;
			Table.Magical tableMagicNext = Logic.StaticData.KMagicalTableInfo.Get(m_magicId, m_level + 1);;
			if( tableMagicNext == null)
			{
				bMaxLevel = true;
			}

			SetMaigcBtn (bMaxLevel);
		}
	}

    void SetMagicNeedBuy()
    {
		m_UpgradeInfo.SetActive (false);
        m_UpLevelBtn.gameObject.SetActive( false );

        m_BuyBtn.gameObject.SetActive( true );

        // Buy mode shows the diamond cost with the first cost sprite.
        m_costLabel.text        = Logic.StaticData.KMagicalTableInfo.Get (m_magicId, m_level).iCostDiamond.ToString ();
        m_costSprite1.enabled   = true;
        m_costSprite2.enabled   = false;
		if (Singleton<CharacterDataMgr>.Instance.GetDiamond() < Logic.StaticData.KMagicalTableInfo.Get (m_magicId, m_level).iCostDiamond) 
		{
			// The button is disabled and tinted when diamonds are short. Setting defaultColor too
			// keeps the grey tint when the button state changes. BuyMagic still checks diamonds on
			// its own.
			m_BuyBtn.enabled = false;
			m_BuyBtn.GetComponent<UISprite>().color = m_BuyBtn.disabledColor;
            m_BuyBtn.defaultColor = m_BuyBtn.disabledColor;

		}
		else
		{
			m_BuyBtn.enabled = true;
			m_BuyBtn.defaultColor = new Color(1.0f,1.0f,1.0f);
			m_BuyBtn.GetComponent<UISprite>().color =  m_BuyBtn.defaultColor;
		}
    }

	void SetMaigcBtn( bool bMaxLevel )
	{
		m_BuyBtn.gameObject.SetActive (false);
		// The max-level branch below hides the upgrade button again and the other branch shows it,
		// so this first assignment has no lasting effect.
		m_UpLevelBtn.gameObject.SetActive (!bMaxLevel);

        if (bMaxLevel) 
        {
            m_UpLevelBtn.gameObject.SetActive( false );

            m_NextDescribeTitle.SetActive(false);
            m_costLabel.text        = string.Empty;
            m_UpgradeInfo.SetActive(false);
            m_costSprite1.enabled   = false;
            m_costSprite2.enabled   = false;
        }
        else 
        {
            m_NextDescribeTitle.SetActive(true);
            m_UpgradeInfo.SetActive(true);
            m_UpLevelBtn.gameObject.SetActive(true);
            
            // Upgrade mode shows the level-up gold cost for the current level with the second cost
            // sprite.
            m_costLabel.text        = Logic.StaticData.KMagicalTableInfo.Get (m_magicId, m_level).iLevelUpGold.ToString ();
            m_costSprite1.enabled   = false;
            m_costSprite2.enabled   = true;
            
            SetUpgradeInfo();
            SetUpLevelBtnState();
        }
	}

	void SetUpgradeInfo()
	{
		Table.Magical tableMagic = Logic.StaticData.KMagicalTableInfo.Get (m_magicId, m_level);
		int index = 0;
		int Num = 0;
        // An item ID of 0 means no material. For example, item1 = 0 and item2 = 5 leaves index at
        // 0, so material 5 goes into slot 0.
        if (tableMagic.iLevelUpItem1 == 0) 
		{
			m_UpgradeItem[0].gameObject.SetActive (false);
		} 
		else 
		{
			Num = Num + 1;
			m_UpgradeItem[0].gameObject.SetActive (true);
			m_UpgradeItem[0].Init(tableMagic.iLevelUpItem1, tableMagic.iLevelUpItem1Num);
            index = index + 1;
		}

		if (tableMagic.iLevelUpItem2 == 0) 
		{
			m_UpgradeItem[1].gameObject.SetActive (false);
		} 
		else 
		{
			Num = Num + 1;
			m_UpgradeItem[index].gameObject.SetActive (true);
			m_UpgradeItem[index].Init(tableMagic.iLevelUpItem2, tableMagic.iLevelUpItem2Num);
		}

		// With one material, slot 0 moves 60 units right of its base position. With two or none,
		// it returns to the base position.
		if (Num == 1) 
		{
			m_UpgradeItem [0].transform.localPosition = new Vector3 (m_ItemIcon0Tran.x+ 60, m_ItemIcon0Tran.y, m_ItemIcon0Tran.z);
		} 
		else 
		{
			m_UpgradeItem [0].transform.localPosition = m_ItemIcon0Tran;
		}
	}

	void SetUpLevelBtnState()
	{
		if (bCanLevelUpgrade ()) {
			m_UpLevelBtn.enabled = true;
			m_UpLevelBtn.defaultColor = new Color(1.0f,1.0f,1.0f);
			m_UpLevelBtn.GetComponent<UISprite>().color =  m_UpLevelBtn.defaultColor;
		} else {
			m_UpLevelBtn.enabled = false;
			m_UpLevelBtn.GetComponent<UISprite>().color = m_UpLevelBtn.disabledColor;
			m_UpLevelBtn.defaultColor = m_UpLevelBtn.disabledColor;
		}
	}

	bool bCanLevelUpgrade()
	{
		Table.Magical tableMagic = Logic.StaticData.KMagicalTableInfo.Get (m_magicId, m_level);
		// Needs enough gold and, for each material with a non-zero ID, at least the required count
		// in the inventory. The first shortfall returns false.
		if (Singleton<CharacterDataMgr>.Instance.GetGold () < tableMagic.iLevelUpGold) 
		{
			return false;
		}
		if (tableMagic.iLevelUpItem1 != 0 && tableMagic.iLevelUpItem1Num > Client.ItemDataManager.GetItemNumFromIID (tableMagic.iLevelUpItem1)) 
		{
			return false;
		}
		if (tableMagic.iLevelUpItem2 != 0 && tableMagic.iLevelUpItem2Num > Client.ItemDataManager.GetItemNumFromIID (tableMagic.iLevelUpItem2)) 
		{
			Debug.Log(Client.ItemDataManager.GetItemNumFromIID (tableMagic.iLevelUpItem2));
			return false;
		}
		return true;
	}

    void BuyMagic( GameObject go )
    {
		// The guide event fires before any check, so it runs even when the purchase is refused.
		GuideEventMgr.OnFinishMagic();

		if (!bCanBuy) 
		{
			TextTip.Instance.ShowTextTips("该魔法暂未开放~");
			return;
		}
		
        // Diamonds are checked again at click time because the amount may have changed since the
        // button state was set.
        if (Singleton<CharacterDataMgr>.Instance.GetDiamond () >=
            Logic.StaticData.KMagicalTableInfo.Get (m_magicId, m_level).iCostDiamond) 
        {
			SysNoticeMgr.DoNotice(22, null, false);
			Protocol.SeCL_UnlockMagic req = new Protocol.SeCL_UnlockMagic ();
			req.uMagicID 	= m_magicId;
			// The unlock type value is passed to the server as is.
			req.uUnlockType = (ushort)2;
			NetWork.Instance.SendProtocol (req);
            
		}
		else 
        {
			TextTip.Instance.ShowTextTips("钻石不足");
        }
    }

    void UseMagic( GameObject go )
    {
        // Records the current ID and level as the selected magic and persists it to user data.
        PlayerMagicData magicData = new PlayerMagicData();
        magicData.uMagicID = m_magicId;
        magicData.iLevel = m_level;
        Singleton<GameUIDataMgr>.Instance.SetCurrentMagicData(magicData);
        Singleton<PersistenceDataMgr>.Instance.WriteUserData(WriteDateType.WDT_Magic);
    }

    void UpLevelMagic( GameObject go )
    {
		// Uses the same checks as the upgrade button state, plus the existence of a next level, so
		// a disabled or max-level card cannot send a request.
		if (!bCanLevelUpgrade () || Logic.StaticData.KMagicalTableInfo.Get (m_magicId, m_level+1) == null)
		{
			TextTip.Instance.ShowTextTips("升级条件不足~");
			return;
		}

		Protocol.SeCL_MagicLevelUp req = new Protocol.SeCL_MagicLevelUp ();
		req.uMagicID 	= m_magicId;
		NetWork.Instance.SendProtocol (req);
    }

    void PlayerMagic(GameObject go)
    {
        Log.Debug("PlayerMagic");
        Log.Debug(ResourceManager.Instance.GetMoviePath(Logic.StaticData.KMagicalTableInfo.Get(m_magicId, m_level).sMagicppt) + ".mp4");
        // Plays the magic's preview movie full screen on a black background. Any input cancels
        // playback.
        Handheld.PlayFullScreenMovie(ResourceManager.Instance.GetMoviePath(Logic.StaticData.KMagicalTableInfo.Get(m_magicId, m_level).sMagicppt + ".mp4"), Color.black, FullScreenMovieControlMode.CancelOnInput);
    }
}
