/*
 * Panel that shows a skill's icon, name and description from the skill table on a background
 * chosen by color text. Initialization caches the child widgets, and Show and Hide toggle the
 * panel.
 */
using UnityEngine;
using Logic;

public class UnitSkillIntroduceUI : UIBase
{
    private UISprite m_SkillIntroduceIcon;
    private UISprite m_SkillIntroduceBG;
    private UILabel m_SkillIntroduceName;
    private UILabel m_SkillIntroduceDes;
    private UILabel m_SkillIntroduceLevelLabel;

    public UnitSkillIntroduceUI()
    {
    }

    public override void Initialization()
    {
        base.Initialization();
        m_SkillIntroduceIcon = FindChild<UISprite>("SkillIntroduceIcon");
        m_SkillIntroduceBG = FindChild<UISprite>("SkillIntroduceBG");
        m_SkillIntroduceName = FindChild<UILabel>("SkillIntroduceName");
        m_SkillIntroduceDes = FindChild<UILabel>("SkillIntroduceDes");
        m_SkillIntroduceLevelLabel = FindChild<UILabel>("SkillIntroduceLevelLabel");
    }

    public void Show(int SkillID, int iColorLevel, string SkillColor)
    {
        // Skill ID 0 returns before activation, leaving the panel as it was.
        if (SkillID == 0)
        {
            return;
        }
        gameObject.SetActive(true);
        m_SkillIntroduceIcon.spriteName = StaticData.KSkillTableInfo.Get(SkillID).sSkillIcon;
        m_SkillIntroduceName.text = StaticData.KSkillTableInfo.Get(SkillID).sSkillName;
        m_SkillIntroduceDes.text = StaticData.KSkillTableInfo.Get(SkillID).sSkillDesc;
        // The background sprite name is built from the passed color text, e.g. "red" gives
        // "icon_keji_red_n".
        m_SkillIntroduceBG.spriteName = "icon_keji_" + SkillColor + "_n";

        // The level label is hidden on every show.
        m_SkillIntroduceLevelLabel.gameObject.SetActive(false);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
