/*
 * Popup comparing a unit before and after a rank increase: icon, color background, bonus label,
 * and HP and attack scaled by the rank's buff. FirstInit caches the children and makes the mask
 * close the popup. InitInfo then reads the upgraded unit ID and old rank from PlayerUnitDataMgr,
 * which must hold them before it runs, and fills the new side before the old. Breath closes the
 * popup once its timer has passed, and closing also removes the rank-level entry from the town
 * command queue.
 */
using UnityEngine;
using Client;
using Logic;

public class UnitRankLevelUpgradeUI : UIBase
{
    private GameObject m_Effect;
    private UISprite m_OldIcon;
    private UISprite m_NewIcon;
    private UISprite m_CurrentLockBG;
    private UISprite m_OldLockBG;
    private UILabel m_OldRankLevelLabel;
    private UILabel m_NewRankLevelLabel;
    private UILabel m_OldAttackLabel;
    private UILabel m_OldHPLabel;
    private UILabel m_NewAttackLabel;
    private UILabel m_NewHPLabel;
    private UISprite m_UnlockSkillIcon;
    private UISprite m_UnlockSkillRoot;

    private GameObject m_Masking;

    private int m_UnitID;

    //GameTimer
    private GameTimer m_Timer = new GameTimer();

    public UnitRankLevelUpgradeUI()
    {
    }

    public static string GetUIName_Impl()
    {
        return "UnitRankLevelUI";
    }

    public override void FirstInit(params object[] arg)
    {
        m_Effect = FindChild("Effect");
        m_Effect.SetActive(false);
        m_NewIcon = FindChild<UISprite>("NewIcon");
        m_OldRankLevelLabel = FindChild<UILabel>("OldRankLevelLabel");
        m_NewRankLevelLabel = FindChild<UILabel>("NewRankLevelLabel");
        m_OldAttackLabel = FindChild<UILabel>("OldAttackLabel");
        m_OldHPLabel = FindChild<UILabel>("OldHPLabel");
        m_NewAttackLabel = FindChild<UILabel>("NewAttackLabel");
        m_NewHPLabel = FindChild<UILabel>("NewHPLabel");
        m_UnlockSkillIcon = FindChild<UISprite>("UnlockSkillIcon");
        m_OldIcon = FindChild<UISprite>("OldIcon");
        m_UnlockSkillRoot = FindChild<UISprite>("UnlockSkillRoot");
        m_OldLockBG = FindChild<UISprite>("OldLockBG");
        m_CurrentLockBG = FindChild<UISprite>("CurrentLockBG");
        m_Masking = FindChild("Masking");

        UIEventListener.Get(m_Masking).onClick = CloseUI;
    }

    public void InitInfo()
    {
        m_UnitID = (int)Singleton<PlayerUnitDataMgr>.Instance.UpgradeRankID;
        m_Effect.SetActive(true);
        SetNewRankInfo();
        SetOldRankInfo(Singleton<PlayerUnitDataMgr>.Instance.UnitOldRankLevel);
    }

    public override void Breath()
    {
        // While isValid is set, the flag is cleared and the timer is restarted with an interval of
        // 3. On later calls the popup closes once that interval has passed, and the flag is set
        // back first.
        if (m_Timer.isValid)
        {
            m_Timer.isValid = false;
            m_Timer.Interval = 3f;
            m_Timer.Reset();
        }
        else
        {
            if (m_Timer.IsPassed())
            {
                m_Timer.isValid = true;
                CloseUI(base.gameObject);
            }
        }
    }
   



    private void SetNewRankInfo()
    {
        m_NewIcon.spriteName = StaticData.KUnitTableInfo.Get(m_UnitID).sIcon;

        int iRankLevel = Singleton<PlayerUnitDataMgr>.Instance.GetRankLevelByID((uint)m_UnitID);
        int iColorLevel = StaticData.KUnitStarTable.Get(m_UnitID, iRankLevel).iColorLevel;
        int iColor = StaticData.KUnitStarTable.Get(m_UnitID, iRankLevel).iColor;
        int iSkillID = StaticData.KUnitStarTable.Get(m_UnitID, iRankLevel).iSkillID;

        // Color level 1 hides the bonus; higher levels show one less, e.g. 3 becomes "+2".
        if (iColorLevel != 1)
        {
            m_NewRankLevelLabel.gameObject.SetActive(true);
            m_NewRankLevelLabel.text = "+" + (iColorLevel - 1);
        }
        else
        {
            m_NewRankLevelLabel.gameObject.SetActive(false);
        }

        m_CurrentLockBG.spriteName = GetSpriteName(iColor);

        // A skill ID of 0 hides the skill root; otherwise the root uses the skill variant of the
        // color sprite.
        if (iSkillID != 0)
        {
            m_UnlockSkillRoot.gameObject.SetActive(true);
            m_UnlockSkillRoot.spriteName = GetSpriteName(iColor, true);
            m_UnlockSkillIcon.spriteName = StaticData.KSkillTableInfo.Get(iSkillID).sSkillIcon;
        }
        else
        {
            m_UnlockSkillRoot.gameObject.SetActive(false);
        }

        int iLevel = Singleton<PlayerUnitDataMgr>.Instance.GetLevelById((uint)m_UnitID);
        // The multiplier is 1 plus the buff's iBufferDamage as a percent: 20 gives 1.2, so 1000 HP
        // at the current level shows 1200, truncated by the int cast.
        float fAdd = StaticData.KBufferTableInfo.Get((int)StaticData.KUnitStarTable.Get(m_UnitID, Singleton<PlayerUnitDataMgr>.Instance.GetRankLevelByID((uint)m_UnitID)).uBuffID1).iBufferDamage / 100.0f + 1;
        m_NewHPLabel.text = ((int)(StaticData.KUnitLevelTableInfo.Get(m_UnitID, iLevel).iHp * fAdd)).ToString();
        m_NewAttackLabel.text = ((int)(StaticData.KUnitLevelTableInfo.Get(m_UnitID, iLevel).iAttackNum * fAdd)).ToString();
    }

    /// <summary>
    /// The old buff is read from the current rank minus one, not from iRankLevel, so this assumes a
    /// rank-up of exactly one step. The old stats use the unit's current level.
    /// </summary>
    private void SetOldRankInfo(int iRankLevel)
    {
        m_OldIcon.spriteName = StaticData.KUnitTableInfo.Get(m_UnitID).sIcon;

        // Color and bonus come from the passed old rank, while the stats below use the unit's
        // current data.
        int iColorLevel = StaticData.KUnitStarTable.Get(m_UnitID, iRankLevel).iColorLevel;
        int iColor = StaticData.KUnitStarTable.Get(m_UnitID, iRankLevel).iColor;

        if (iColorLevel != 1)
        {
            m_OldRankLevelLabel.gameObject.SetActive(true);
            m_OldRankLevelLabel.text = "+" + (iColorLevel - 1);
        }
        else
        {
            m_OldRankLevelLabel.gameObject.SetActive(false);
        }

        m_OldLockBG.spriteName = GetSpriteName(iColor);


        int iLevel = Singleton<PlayerUnitDataMgr>.Instance.GetLevelById((uint)m_UnitID);
        float fAdd = StaticData.KBufferTableInfo.Get((int)StaticData.KUnitStarTable.Get(m_UnitID, Singleton<PlayerUnitDataMgr>.Instance.GetRankLevelByID((uint)m_UnitID) - 1).uBuffID1).iBufferDamage / 100.0f + 1;
        m_OldHPLabel.text = ((int)(StaticData.KUnitLevelTableInfo.Get(m_UnitID, iLevel).iHp * fAdd)).ToString();
        m_OldAttackLabel.text = ((int)(StaticData.KUnitLevelTableInfo.Get(m_UnitID, iLevel).iAttackNum * fAdd)).ToString();
    }

    /// <summary>
    /// Callers pass the star table's iColor; the name joins the barrack icon or skill background
    /// prefix, the color name from GameDefine and "_n".
    /// </summary>
    private string GetSpriteName(int iColorLevel, bool bIsSkillIcon = false)
    {
        string spriteName;

        if (bIsSkillIcon)
        {
            spriteName = GameDefine.BARRACK_SKILLBG + GameDefine.GetColorByColorLevel(iColorLevel) + "_n";
        }
        else
        {
            spriteName = GameDefine.BARRACK_ICONBG + GameDefine.GetColorByColorLevel(iColorLevel) + "_n";
        }

        return spriteName;
    }

    private void CloseUI(GameObject go)
    {
        // Runs for both a mask click and timer expiry, destroying the popup and removing its town
        // command.
        UISystem.DestroyUI<UnitRankLevelUpgradeUI>();
        TownCmdMrg.Instance.RemoveCmd(TownCmdMrg.PriorityEnum.UnitRankLevel);
    }
}
