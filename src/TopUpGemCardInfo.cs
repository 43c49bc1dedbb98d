/*
 * Fills one top-up card from a TopUpGemInfo. Initialization stores the offer, finds the labels and
 * icon under the card, and writes all values at once.
 */
using UnityEngine;
using Client;

public class TopUpGemCardInfo : MonoBehaviour
{

    TopUpGemInfo m_Info = null;
    UILabel m_GetGemCountLabel=null;                    //获得宝石数量Label
    UILabel m_NeedMoneyLabel=null;                      //需要人民币Label
    UILabel m_ExtraGetGemLabel=null;                    //额外获得宝石数量Label
    UISprite m_GemIcon=null;                            //宝石图标
    GameObject m_ExtraGem=null;



    public void Initialization(TopUpGemInfo data)
    {
        m_Info = data;
        m_GetGemCountLabel = UISystem.FindChild<UILabel>(this.gameObject, "GetGemCountLabel");
        m_NeedMoneyLabel = UISystem.FindChildInGameObject<UILabel>(this.gameObject, "NeedMoneyLabel");
        m_ExtraGetGemLabel = UISystem.FindChildInGameObject<UILabel>(this.gameObject, "ExtraGetGemLabel");
        m_GemIcon= UISystem.FindChild<UISprite>(this.gameObject, "GemIcon");
        m_ExtraGem= UISystem.FindChildInGameObject(this.gameObject, "ExtraGem").gameObject;
       

        SetAllLabel();
    }

    /// <summary>
    /// A bonus of zero hides the whole bonus group; otherwise the group is shown with the count.
    /// The price gets a yuan sign, and the icon is resized to its sprite's native size after the
    /// name is set.
    /// </summary>
    void SetAllLabel()
    {

        m_GetGemCountLabel.text = m_Info.iTopUpGemCount.ToString();
        m_NeedMoneyLabel.text = "￥ "+m_Info.iBuyPrice.ToString();

        if (m_Info.iSendGemCount == 0)
        {
            m_ExtraGem.SetActive(false);
        }
        else
        {
            m_ExtraGem.SetActive(true);
            m_ExtraGetGemLabel.text = m_Info.iSendGemCount.ToString();
        }
        
        m_GemIcon.spriteName =m_Info.sIcon;
        m_GemIcon.MakePixelPerfect();
    }

    void OnClick()
    {
        Log.Debug("onclick");
    }

}
