/*
 * One rank-colour skill badge on a unit's info page. Init takes a colour tier, a unit ID and the
 * unit's current rank. It sets the badge background from the colour, then scans the star table for
 * the first rank of that colour. That rank gives the badge's skill, icon and lock state, and the
 * scan also works out how far the unit has progressed within the colour. Holding the badge shows
 * that skill's introduction in BarracksUI, and releasing it hides it.
 */
using UnityEngine;
using Table;
using Logic;

public class UnitBaseInfoSkill : UIBase
{
    UISprite m_Icon;
    UISprite m_LockIcon;
    UILabel m_LevelLabel;
    UIButton m_SkillBtn;
    int m_UnitID;

    public int m_iColor = 1;
    public int m_RankLevel = 1;
    int m_ColorLevel = 1;    // 颜色等级
    int m_ColorStartRankLevel = 1;  // 一个的起始ID

    int m_SkillID;
    public override void Initialization() 
    {
        base.Initialization();

        m_Icon = FindChild<UISprite>("Icon");
        m_LockIcon = FindChild<UISprite>("LockIcon");
        m_LevelLabel = FindChild<UILabel>("Label");
        m_SkillBtn = this.gameObject.GetComponent<UIButton>();
        UIEventListener.Get(m_SkillBtn.gameObject).onPress = ShowSkillInfo;
    }
    private void ShowSkillInfo(GameObject go, bool bShow)
    {
        if (bShow)
        {
            // Passes the colour level from SetIcon, so Init must have run before the first press.
            UISystem.GetUI<BarracksUI>().ChooseArmInfoUI.ShowUnitSkillIntroduce(m_SkillID, m_ColorLevel, GameDefine.GetColorByColorLevel(m_iColor));
        }
        else
        {
            UISystem.GetUI<BarracksUI>().ChooseArmInfoUI.HideUnitSkillIntroduce();
        }
    }
    public void Init(int iColor, int UnitID, int RankLevel)
    {
        m_iColor = iColor;
        m_RankLevel = RankLevel;
        m_UnitID = UnitID;
        SetColor();
        SetIcon();
        SetLabel();
    }

    void SetColor()
    {
        m_SkillBtn.GetComponent<UISprite>().spriteName = GetSkillBgSpritename(m_iColor);
    }

    /// <summary>
    /// Star rows are read in order from rank 1 to the row count. The first rank with the badge's
    /// colour sets the start rank and the skill ID. The badge is unlocked only if that rank has
    /// been reached and has a skill. iRankLevel counts the ranks of this colour.
    /// </summary>
    void SetIcon()
    {
        int InfoCount = StaticData.KUnitStarTable.Get(m_UnitID).Count;
        int iRankLevel = 0;
        bool bStartRandLevel = false;
        for (int i = 1; i <=  InfoCount; i++)
        {
            if(StaticData.KUnitStarTable.Get(m_UnitID, i).iColor == m_iColor)
            {
                if (!bStartRandLevel)
                {
                    bStartRandLevel = true;
                    m_ColorStartRankLevel = i;

                    if (i <= m_RankLevel && StaticData.KUnitStarTable.Get(m_UnitID, i).iSkillID != 0)
                    {
                        m_LockIcon.gameObject.SetActive(false);
                    }
                    else
                    {
                        m_LockIcon.gameObject.SetActive(true);
                    }

                    m_SkillID = StaticData.KUnitStarTable.Get(m_UnitID, i).iSkillID;
                    if (m_SkillID != 0)
                    {
                        m_SkillBtn.normalSprite =  StaticData.KSkillTableInfo.Get(m_SkillID).sSkillIcon;
                    }
                }
                iRankLevel++;
            }

            // At the first rank of a higher colour the colour level is chosen. Say ranks 1 to 3
            // are colour 1 and ranks 4 to 6 are colour 2, and the badge is for colour 1. Current
            // rank 5 gives 3, current rank 2 gives rank 2's iColorLevel, and rank 1 gives 0. If no
            // higher colour follows, m_ColorLevel keeps its earlier value.
            if (StaticData.KUnitStarTable.Get(m_UnitID, i).iColor > m_iColor)
            {
                if (m_RankLevel > i)
                {
                    m_ColorLevel = iRankLevel;
                }
                else if (m_RankLevel > m_ColorStartRankLevel)
                {
                    m_ColorLevel = StaticData.KUnitStarTable.Get(m_UnitID, m_RankLevel).iColorLevel;
                }
                else
                {
                    m_ColorLevel = 0;
                }
                break;
            }
        }
    }

    /// <summary>
    /// The level label is always hidden.
    /// </summary>
    void SetLabel()
    {
        m_LevelLabel.gameObject.SetActive(false);
    }

    void SetLabelColor(UILabel TempLabel, int iColorLevel)
    {
    }

    /// <summary>
    /// Builds the background sprite name from the shared prefix and the colour name, ending in
    /// "_n".
    /// </summary>
    string GetSkillBgSpritename(int iColorLevel)
    { 
        string Temp = GameDefine.BARRACK_SKILLBG + GameDefine.GetColorByColorLevel(iColorLevel) + "_n";
        return Temp;
    }
}
