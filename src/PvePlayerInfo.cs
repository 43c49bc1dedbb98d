/*
 * Shows a PvE player's head icon and name; Init must find the child widgets first, and each setter
 * does nothing while its widget is missing.
 */
using UnityEngine;

public class PvePlayerInfo : MonoBehaviour
{
    private UISprite m_SpIcon;
    private UILabel m_NameLabel;

    public void Init()
    {
        m_SpIcon = UISystem.FindChild<UISprite>(gameObject, "Sp_HeadIcon");
        m_NameLabel = UISystem.FindChild<UILabel>(gameObject, "Container/Lb_Name");
    }

    public void SetPlayerName(string text)
    {
        if (m_NameLabel != null)
        {
            m_NameLabel.text = text;
        }
    }

    public void SetPlayerIcon(string name)
    {
        if (m_SpIcon != null)
        {
            m_SpIcon.spriteName = name;
        }
    }
}
