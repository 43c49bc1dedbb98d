/*
 * Fills a spell panel's name, description, value and icon from the superunit spell table row for
 * the given ID, and leaves the labels unchanged if the row is missing.
 */
using UnityEngine;
using Logic;
using Table;

public class SuperMagicUI : MonoBehaviour
{
    public UILabel m_MagicNameLabel;
    public UILabel m_DescLabel;
    public UILabel m_HurtLabel;
    public UISprite m_spIcon;

    private int m_MagicID;
    public void Init(int id)
    {
        m_MagicID = id;
        SuperunitSpell table = StaticData.KSuperUnitSpellTable.Get(m_MagicID);
        if (table != null)
        {
            m_MagicNameLabel.text = table.sName;
            m_DescLabel.text = table.sDesc;
            m_HurtLabel.text = table.sValue;
            m_spIcon.spriteName = table.sIcon;
        }

    }


}
