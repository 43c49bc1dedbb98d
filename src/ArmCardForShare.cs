/*
 * Displays one shared unit card. Init caches the level label and card sprite, wires onClick to the
 * sprite and collects up to three "UnitSkill" slots. SetSkillProperty then fills the icon and
 * level from a ShareArmData, so Init must run first.
 */
using Protocol;
using Logic;
using UnityEngine;

public class ArmCardForShare : MonoBehaviour
{
    private const int m_MaxSkillCnt = 3;

    private UILabel m_LvLabel;
    private GameObject[] m_CardSkills;
    private UISprite m_cardSprite;

    private int m_unitID = 0;

    public UIEventListener.VoidDelegate onClick;

    public void Init()
    {
        m_LvLabel = UISystem.FindChild<UILabel>(gameObject, "LvBK/LVLabel");
        m_cardSprite = UISystem.FindChild<UISprite>(gameObject, "cardSprite");
        // The delegate's value is copied here, so assigning onClick after Init does not reach the
        // sprite's listener.
        UIEventListener.Get(m_cardSprite.gameObject).onClick = onClick;

        m_CardSkills = new GameObject[m_MaxSkillCnt];
        for (int i = 0; i < m_MaxSkillCnt; ++i)
        {
            GameObject go = UISystem.FindChildInGameObject(gameObject, "UnitSkill" + i);
            if (null == go)
            {
                // A missing slot is logged and left null in m_CardSkills, and the loop goes on to
                // the next index.
                Log.Error("cant find UnitSkill" + i);
                continue;
            }

            m_CardSkills[i] = go;
        }
    }

    public void SetSkillProperty(ShareArmsUI.ShareArmData shareArmData)
    {
        m_unitID = shareArmData.unitID;
        m_cardSprite.spriteName = StaticData.KUnitTableInfo.Get(shareArmData.unitID).sIcon;
        // The button's normal sprite is set to the same icon, so its idle state shows the new unit
        // and not the prefab's default.
        m_cardSprite.gameObject.GetComponent<UIButton>().normalSprite = m_cardSprite.spriteName;

        int iUnlcokSkillIndex = shareArmData.iUnlockSkill;

        m_LvLabel.text = shareArmData.iLevel.ToString();
    }
}
