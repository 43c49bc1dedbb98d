/*
 * Shows a tooltip with an item's icon and description at a given horizontal world position, and
 * hides it by deactivating the object. Initialization must run first so that the child widgets are
 * found.
 */
using UnityEngine;

public class DropOutTips : MonoBehaviour
{
    public void Initialization()
    {
        Init();
    }

    UISprite m_GoodIcon;
    UILabel m_GoodDes;

    void Init()
    {
        m_GoodIcon = UISystem.FindChildInGameObject<UISprite>(gameObject, "GoodIcon");
        m_GoodDes = UISystem.FindChildInGameObject<UILabel>(gameObject, "GoodDes");
    }

    public void ShowTips(float x = 0, string szGoodIconName = "", string szGoodDes = "")
    {
        gameObject.SetActive(true);
        SetTipsTrans(x);
        SetDropOutTipsInfo(szGoodIconName, szGoodDes);
		
	}

    const int m_iLength = 284;
    /// <summary>
    /// Clamps x so the 284-wide tip fits within half the screen width. With a width of 1280, x =
    /// 400 gives 400 + 284 &gt; 640, so x becomes 640 - 284 - 30 = 326.
    /// </summary>
    public int CalcPosition(int x)
    {
        if (x + m_iLength > UnityEngine.Screen.width / 2)
        {
            x = UnityEngine.Screen.width / 2 - m_iLength - 30;
        }
        return x;
    }
    public void CancelTips()
    {
        gameObject.SetActive(false);
    }

    public void SetDropOutTipsInfo(string szGoodIconName = "", string szGoodDes = "")
    {
        m_GoodIcon.spriteName = szGoodIconName;
        m_GoodDes.text = szGoodDes;
    }

    public void SetTipsTrans(float x = 0)
    {        
        gameObject.transform.position = new Vector3(x, gameObject.transform.position.y, 0f);
    }
}
