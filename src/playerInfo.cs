/*
 * Fills a player card used on several PVP-related screens. Init binds the child widgets by name.
 * One of the Init...Info methods then fills the card for a PVP opponent, a stage gate, a treasure
 * opponent, a world boss or a result screen. Rank icons come from walking the PVP rank table by
 * score, and race icons come from the unit type of the first army entry. Init must run before any
 * setter. The null checks in several setters let one script serve layouts that lack some widgets.
 */
using UnityEngine;
using static Logic.StaticData;

public class playerInfo : MonoBehaviour {
    //头像
    UISprite m_Icon;
    //名字
    UILabel m_Name;
    //种族
    UISprite m_Sign;
    //等级
    UISprite m_Grade;
    //背景
    UISprite m_BackGround;
    //好
    UISprite m_Good;
    //坏
    UISprite m_Bad;
    //种族兵种
    UISprite m_Race_sp;
    //阵型
    UISprite m_Race;

    GameObject goAddFriend = null;
    /// <summary>
    /// 英雄头像
    /// </summary>
    UISprite m_HeroIcon_sp = null;
    /// <summary>
    /// 魔法头像
    /// </summary>
    UISprite m_MagicIcon_sp = null;

    /// <summary>
    /// 段位标志
    /// </summary>
    UISprite m_RankIcon = null;
    /// <summary>
    /// 段位文本
    /// </summary>
    UILabel m_RankLabel = null;
    /// <summary>
    /// 段位等级
    /// </summary>
    UISprite m_RankLevel = null;


    /// <summary>
    /// Init never binds m_BackGround, so it is set only through this property.
    /// </summary>
    public UISprite BackGround {
        get {
            return m_BackGround;
        }
        set {
            m_BackGround = value;
        }
    }

    public void Init() {
        m_Icon = UISystem.FindChildInGameObject<UISprite>(this.gameObject,"Icon");
        m_Name = UISystem.FindChildInGameObject<UILabel>(this.gameObject,"Name");
        m_Grade = UISystem.FindChildInGameObject<UISprite>(this.gameObject,"Num");
		m_Sign = UISystem.FindChildInGameObject<UISprite>(this.gameObject, "sign");

        m_HeroIcon_sp = UISystem.FindChildInGameObject<UISprite>(this.gameObject, "Sp_Hero");
        m_MagicIcon_sp = UISystem.FindChildInGameObject<UISprite>(this.gameObject, "Sp_Magic");
        m_RankLabel = UISystem.FindChildInGameObject<UILabel>(this.gameObject, "RankLabel");
        m_RankIcon = UISystem.FindChildInGameObject<UISprite>(this.gameObject, "RankIcon");
        m_RankLevel = UISystem.FindChildInGameObject<UISprite>(this.gameObject, "RankLevel");

        // A failed Sp_Race lookup is logged and leaves m_Race_sp null, while the rest of Init
        // still runs.
        try {
            m_Race_sp = UISystem.FindChildInGameObject<UISprite>(this.gameObject, "Sp_Race");
        } catch (System.Exception e) {
            Log.Error("playerInfo Init m_Race_sp ERR: " + e.Message);
        }

        m_Good = UISystem.FindChildInGameObject<UISprite>(this.gameObject,"Good");
        m_Bad = UISystem.FindChildInGameObject<UISprite>(this.gameObject,"Bad");
		m_Race = UISystem.FindChildInGameObject<UISprite>(this.gameObject,"Race");
        goAddFriend = UISystem.FindChildInGameObject(this.gameObject, "Friend");
    }
    
    public void InitPVPPlayerInfo(PVPPlayerInfo data) {
        SetName(data.acPlayerName.ToString());
        // Unlike the other fillers, this one calls SetRace with IArmy[0] without checking it for a
        // positive value.
        SetRace(data.IArmy[0]);
        SetHeroIcon(data.UHeroTypeID, false);
        SetMaigcIcon(data.uMagicID, data.iMagicLevel,false);
        SetRank(data.iRank);
        if (m_RankLabel != null) {
            // iRank is shown as the score, followed by a fixed suffix.
            m_RankLabel.text = data.iRank.ToString() + "胜点";
        }
    }
    /// <summary>
    /// 初始始化GateInfo
    /// </summary>
    /// <param name="data"></param>
    public void InitGateInfo(PVPPlayerInfo data) {
        // Here uPlayerID holds a barrier ID. The card takes the map name, and passing true hides
        // the hero and magic icons.
        Table.Barrier barrierInfo = KBarrierTableInfo.Get((uint)data.uPlayerID);
        SetName(barrierInfo.sMapName);
        SetHeroIcon(data.UHeroTypeID, true);
        SetMaigcIcon(data.uMagicID, data.iMagicLevel,true);
        SetRank(data.iRank);
        // A positive first army entry sets the race icon. Anything else clears it through the
        // string overload.
        if(data.IArmy[0] > 0)
            SetRace(data.IArmy[0]);
        else
            SetRace(string.Empty);
        if (m_RankLabel != null) {
            m_RankLabel.text = "LV." + data.iLevel;
        }
    }
    /// <summary>
    /// 初始始化夺宝玩家信息
    /// </summary>
    /// <param name="data"></param>
    public void InitTreasurePlayerInfo(PVPPlayerInfo data) {
        SetName(data.acPlayerName.ToString());
        if (data.IArmy[0] > 0)
            SetRace(data.IArmy[0]);
        else
            SetRace(string.Empty);
        SetHeroIcon(data.UHeroTypeID, false);
        SetMaigcIcon(data.uMagicID, data.iMagicLevel, false);
        // The rank sprites are cleared directly, so RankIcon and RankLevel must exist in this
        // layout.
        m_RankIcon.spriteName = string.Empty;
        m_RankLevel.spriteName = string.Empty;
        if (m_RankLabel != null) {
            m_RankLabel.text = "LV." + data.iLevel;
        }
    }

    /// <summary>
    /// 世界BossPlayerInfo信息
    /// </summary>
    public void InitWorldBossPlayerInfo() {
        SetName("世界Boss");
        SetRace(string.Empty);
        // IDs of 0 clear the hero and magic sprites while leaving both visible.
        SetHeroIcon(0, false);
        SetMaigcIcon(0, 0, false);
        m_RankIcon.spriteName = string.Empty;
        m_RankLevel.spriteName = string.Empty;
        if (m_RankLabel != null) {
            m_RankLabel.text = string.Empty;
        }
    }

    public void InitPVPResultPlayerInfo(PVPPlayerInfo data) {
        SetName(data.acPlayerName.ToString());
        // Sets only the name and race. The race sprite comes from the unit type of the first army
        // entry.
        int UType = Logic.StaticData.KUnitTableInfo.Get(data.IArmy[0]).iUnitType;
        string kPicName = string.Empty;
        switch (UType) {
            case (int)ENUM_GENERAL_RACE.HUMAN:
                kPicName = "button_shouhu_n";
                break;
            case (int)ENUM_GENERAL_RACE.ANIMAL:
                kPicName = "button_jinwei_n";
                break;
            case (int)ENUM_GENERAL_RACE.MONATER:
                kPicName = "button_yiwang_n";
                break;
        }
        m_Race_sp.spriteName = kPicName;
    }

    /// <summary>
    /// Finds the first table row whose iScoreBottom exceeds iRank and shows the row before it. For
    /// example, with bottoms 0, 100 and 200, an iRank of 150 first stops at row 2 and shows row 1.
    /// If row 0 already exceeds iRank, row 0's icon is shown with level "0". If no row exceeds
    /// iRank, the sprites are left unchanged.
    /// </summary>
    public void SetRank(int iRank) {
        for (int i = 0; i < KPVPRankTableInfo.GetSize(); i++) {
            if (iRank < KPVPRankTableInfo.At(i).iScoreBottom) {
                if (i - 1 >= 0) {
                    m_RankIcon.spriteName = KPVPRankTableInfo.At(i - 1).sRankNumIcon;
                    m_RankLevel.spriteName = KPVPRankTableInfo.At(i - 1).iRankLevel.ToString();
                    break;
                } else if (i == 0) {
                    m_RankIcon.spriteName = KPVPRankTableInfo.At(i).sRankNumIcon;
                    m_RankLevel.spriteName = "0";
                    break;
                }
            }
        }
    }

    public void SetName(string name) {
        if (m_Name != null)
            m_Name.text = name;
    }
    /// <summary>
    /// 设置兵种图标
    /// </summary>
    /// <param name="iTypeID"></param>
    private void SetRace(int iTypeID) {
        // An ID of -1 is logged and the race sprite is left as it was.
        if (iTypeID == -1) {
            Log.Error("传来的数据怎么能为-1！！");
            return;
            }
        int UType = Logic.StaticData.KUnitTableInfo.Get(iTypeID).iUnitType;
        string kPicName = string.Empty;
       
        switch (UType) {
            case (int)ENUM_GENERAL_RACE.HUMAN:
                kPicName = "botton_shouhu_n";
                break;
            case (int)ENUM_GENERAL_RACE.ANIMAL:
                kPicName = "botton_jinwei_n";
                break;
            case (int)ENUM_GENERAL_RACE.MONATER:
                kPicName = "botton_yiwang_n";
                break;
        }
        // A unit type outside the three cases gives an empty sprite name.
        m_Race_sp.spriteName = kPicName;
    }
    /// <summary>
    /// 设置魔法图标
    /// </summary>
    /// <param name="iMagicTypeID"></param>
    private void SetMaigcIcon(int iMagicTypeID,int iMagicLevel, bool hideblow = false) {
        // hideblow only sets the icon's starting visibility, and the branches below can still hide
        // it.
        if (hideblow)
            m_MagicIcon_sp.gameObject.SetActive(false);
        else
            m_MagicIcon_sp.gameObject.SetActive(true);
        // Any exception from the table lookups is logged, and the icon is cleared.
        try {
            if (iMagicTypeID > 0) {
                int ms = KMagicalTableInfo.Get((uint)iMagicTypeID, iMagicLevel).iMagicskill;
                string icon = KSkillTableInfo.Get(ms).sSkillIcon;
                // A positive magic ID shows its icon only while CharacterMagicMgr reports a
                // positive count. Otherwise the icon is hidden even when hideblow is false.
                if (Singleton<CharacterMagicMgr>.Instance.GetMagicCnt() > 0) {
                    m_MagicIcon_sp.spriteName = KMagicalTableInfo.Get((uint)iMagicTypeID, iMagicLevel).sMagicIcon;
                } else {
                    m_MagicIcon_sp.gameObject.SetActive(false);
                }
            } else
                m_MagicIcon_sp.spriteName = string.Empty;
        } catch (System.Exception e) {
            Log.Error("playerInfo SetMaigcIcon ERR: "+e.Message);
            m_MagicIcon_sp.spriteName = string.Empty;
        }
    }
    /// <summary>
    /// 设置英雄头像
    /// </summary>
    /// <param name="iUnitTypeID"></param>
    private void SetHeroIcon(int iUnitTypeID, bool hideBlow = false) {
        if (hideBlow)
            m_HeroIcon_sp.gameObject.SetActive(false);
        else
            m_HeroIcon_sp.gameObject.SetActive(true);
        // Non-positive IDs clear the sprite instead of looking up the unit table.
        if (iUnitTypeID > 0) {
            string iconName = KUnitTableInfo.Get(iUnitTypeID).sIcon;
            m_HeroIcon_sp.spriteName = iconName;
        } else
            m_HeroIcon_sp.spriteName = string.Empty;
    }

    public void SetIcon(string icon) {
        if (m_Icon != null)
            m_Icon.spriteName = icon;
    }

    public void SetGrade(string num) {
        if (m_Grade != null)
            m_Grade.spriteName = num;
    }

    public void SetBackGround(string sName) {
        if (m_BackGround != null)
            m_BackGround.spriteName = string.Empty;
    }

    public void SetSign(string sign) {
        if (m_Sign != null) {
            m_Sign.spriteName = sign;
        }
    }

    /// <summary>
    /// Sets the race sprite by name directly. The private int overload derives the name from the
    /// unit type instead.
    /// </summary>
    public void SetRace(string name) {
        if (m_Race_sp != null)
            m_Race_sp.spriteName = name;
    }
}
