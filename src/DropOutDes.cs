/*
 * Shows one dropped item's icon and count in child widgets that are looked up by name.
 * Initialization must run before SetDropOutInfo. SetDropOutInfo keeps the description only in a
 * field and hides the count label when the count is 0.
 */
using UnityEngine;

public class DropOutDes : MonoBehaviour
{
    UISprite m_GoodIcon;
    UILabel m_GoodNum;
    string m_GoodDes;

    void Init()
    {
        m_GoodIcon = UISystem.FindChildInGameObject<UISprite>(gameObject, "GoodIcon");
        m_GoodNum = UISystem.FindChildInGameObject<UILabel>(gameObject, "iCount");
    }

    public void Initialization()
    {
        Init();
    }

    public void SetDropOutInfo(string szGoodIconName = "", int iCount = 0, string szGoodDes = "")
    {
        m_GoodIcon.spriteName = szGoodIconName;
        m_GoodNum.text = iCount.ToString();
        m_GoodDes = szGoodDes;
        if (iCount == 0)
        {
            m_GoodNum.gameObject.SetActive(false);
        }
    }
}
