/*
 * Fills one PVP reward row with an item icon, a title, a reward name and, for ranks 0 to 2, a rank
 * badge scaled to a fixed width. A press-and-hold shows the item's tooltip. SetRewardInfo binds
 * the child widgets itself and then fills them. Pressing starts the delayed OnTips coroutine.
 * Releasing, or dragging the enclosing scroll view, stops that coroutine and hides any tooltip
 * already shown.
 */
using UnityEngine;
using static Logic.StaticData;
using System.Collections;

public class PvpRewardInfo : MonoBehaviour {

    //物品ID
    UISprite m_SpIcon;
    UISprite m_rankIcon;
    UISprite m_bkRankIcon;
    //标题
    UILabel m_Title;
    //奖励物品名称
    UILabel m_RewardName;

    GameObject m_ShowTips;
    UI_ItemTips m_itemTip;

    uint m_ItemID;

    void Init() {
        m_SpIcon = UISystem.FindChild<UISprite>(this.gameObject, "IconSprite");
        m_Title = UISystem.FindChild<UILabel>(this.gameObject, "RankLabel");
        m_RewardName = UISystem.FindChild<UILabel>(this.gameObject, "NameLabel");
        m_rankIcon = UISystem.FindChild<UISprite>(this.gameObject, "RankSprite");
        m_bkRankIcon = UISystem.FindChild<UISprite>(this.gameObject, "BkRankSprite");
    }

    public void SetRewardInfo(uint ItemID, string kTitle, string kRewardName,int iRank) {
        // Init runs again on every call, so a freshly cloned row needs no separate setup step
        // before this method.
        Init();
        m_ItemID = ItemID;
        m_SpIcon.spriteName = KItemsInfo.Get(ItemID).acIcon;
        m_Title.text = kTitle;
        m_RewardName.text = kRewardName;
        // iRank is zero-based. Ranks 0, 1 and 2 hide the title label and show the badge sprite
        // numbered rank plus one, so rank 0 uses "icon_no1".
        if (iRank < 3) {
            m_Title.gameObject.SetActive(false);
            m_rankIcon.gameObject.SetActive(true);
            m_bkRankIcon.gameObject.SetActive(true);
            m_rankIcon.spriteName = string.Format("icon_no{0}", (iRank+1));
            m_rankIcon.MakePixelPerfect();
            // Both sides are scaled by the same factor, so the badge ends up 54 pixels wide with
            // its aspect ratio kept. For example, a 108x90 native sprite gives a rate of 0.5 and
            // becomes 54x45.
            float rate = 54.0f / (float)m_rankIcon.width;
            m_rankIcon.height = (int)(m_rankIcon.height * rate);
            m_rankIcon.width = (int)(m_rankIcon.width * rate);
        }
    }

    /// <summary>
    /// The 0.25 second wait turns a press into a hold gesture. A release or drag before the wait
    /// ends stops the coroutine, so no tooltip appears.
    /// </summary>
    IEnumerator OnTips() {
        yield return new WaitForSeconds(0.25f);
        m_ShowTips = UISystem.GetUI<UI_ItemTips>().gameObject;
        m_ShowTips.SetActive(true);
        m_itemTip = m_ShowTips.GetComponent<UI_ItemTips>();
        m_itemTip.SetItemAttribute(m_ItemID, string.Empty);
        m_itemTip.SetPostion(m_SpIcon);
        m_itemTip.ShowTip();
    }
    void OnDrag(Vector2 delta) {
        // Only a drag that actually moves the scroll view cancels the tooltip. This needs a
        // UIDragScrollView on the same object.
        if (this.gameObject.GetComponent<UIDragScrollView>().scrollView.isDragging) {
            this.StopCoroutine("OnTips");
            if (m_itemTip != null) {
                m_itemTip.HideTip();
            }
        }
    }

    void OnPress(bool bPress) {
        if (bPress) {
            // The coroutine is started by its string name, which StopCoroutine(string) needs in
            // order to find and stop it later.
            this.StartCoroutine("OnTips");
        } else {
            this.StopCoroutine("OnTips");
            if (m_itemTip != null) {
                m_itemTip.HideTip();
            }
        }
    }
}
