/*
 * Wraps one reward entry. Init caches the first-time marker, gem icon and gem count children.
 * SetFirst then toggles the marker and SetGemNum writes the count.
 */
using Protocol;
using Logic;

public class rewardInfo : UnityEngine.MonoBehaviour
{
   public void Init()
    {
        m_Sign = UISystem.FindChildInGameObject<UILabel>(gameObject, "first");
        m_SpIcon = UISystem.FindChildInGameObject<UISprite>(gameObject, "GemIcon");
        m_GemNum = UISystem.FindChildInGameObject<UILabel>(gameObject, "GemNum");
    }
   public void SetIcon()
    {
        
    }
   public void SetFirst(bool bshow)
    {

        m_Sign.gameObject.SetActive(bshow);
    }

   public void SetGemNum(int iNum)
    {
        if (m_GemNum != null)
        {
            m_GemNum.text = iNum.ToString();
        }
    }

    UISprite m_SpIcon;
    UILabel m_Sign;
    UILabel m_GemNum;
}
