/*
 * Icon holder for a mail reward: Init caches the child sprite named Icon, which SetInfo re-skins
 * by sprite name.
 */
using UnityEngine;

/// <summary>
/// 邮件物品图标
/// </summary>
public class MailItems : MonoBehaviour
{
    private UISprite m_ItemIcon;

    public void Init()
    {
        m_ItemIcon = UISystem.FindChildInGameObject<UISprite>(this.gameObject, "Icon");
    }

    public void SetInfo(string szIconName)
    {
        m_ItemIcon.spriteName = szIconName;
    }
}
