/*
 * Caches the child label named Label, hides the object at setup, and later sets the tip text.
 */
using UnityEngine;

//法宝提示
public class MagicTip : MonoBehaviour
{
    private UILabel m_Tip;

    public void Initialization()
    {
        m_Tip = UISystem.FindChildInGameObject<UILabel>(gameObject, "Label");
        gameObject.SetActive(false);
    }

    public void SetTipText(string str)
    {
        m_Tip.text = str;
    }
}
