/*
 * Shows how many friend reinforcements are left and sends the request when clicked. Initialization
 * finds the count label on this object and the button on the parent. It fills the label and icon
 * from the logic's friend-arm data when that data exists, and it starts with the button disabled;
 * the button is enabled only through SetBtnState. SetNumDesLb disables both the button and clicks
 * once the remaining count reaches zero.
 */
using UnityEngine;
using Logic;
using ClientUI;
using static Logic.StaticData;

/// <summary>
/// Friend reinforcement button with a remaining/total uses label.
/// </summary>
public class FriendSupportArm : MonoBehaviour
{
    UILabel m_kNumDesLb;
    UIButton m_FriendSupportBtn;
    bool bCanClick = true;
    public void Initialization()
    {
        m_kNumDesLb = UISystem.FindChild<UILabel>(this.gameObject, "FriendArmNum");
        // The button is looked up under the parent rather than this object, so the parent must
        // hold a child named "FriendArmBtn".
        m_FriendSupportBtn = UISystem.FindChild<UIButton>(gameObject.transform.parent.gameObject, "FriendArmBtn");
        if (BeMain.KLogicMain.kFriendArmData != null)
        {
            // iClickNumber is passed as the remaining count and iCanClickNumber as the total, so 2
            // and 3 show "2/3".
            SetNumDesLb(BeMain.KLogicMain.kFriendArmData.iClickNumber, BeMain.KLogicMain.kFriendArmData.iCanClickNumber);
            SetSprite(KUnitTableInfo.Get(BeMain.KLogicMain.kFriendArmData.kFriendCard.iUnitTypeID).sIcon);
        }
        SetBtnState(false);
        bCanClick = true;
    }
    public void SetSprite(string szPicName)
    {
        UISprite sp = UISystem.FindChild<UISprite>(this.gameObject, "ArmSprite");
        sp.spriteName = szPicName;
    }
    public void SetNumDesLb(int iRemainTimes, int iAllTimes)
    {
        //图片设置为灰图
        if (iRemainTimes <= 0)
        {
            SetBtnState(false);
            bCanClick = false;
        }
        if (m_kNumDesLb != null)
        {
            m_kNumDesLb.text = iRemainTimes + "/" + iAllTimes;
        }
    }
    public void SetBtnState(bool bEnable = false)
    {
        if (m_FriendSupportBtn != null)
        {
            m_FriendSupportBtn.SetState(bEnable ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
            // The collider is switched too, so a disabled button also receives no clicks.
            m_FriendSupportBtn.collider.enabled = bEnable;
            if (bEnable == false)
            {
                UISprite[] spriteArray = m_FriendSupportBtn.gameObject.GetComponentsInChildren<UISprite>();
                foreach (UISprite sp in spriteArray)
                {
                    sp.color = new Color(0, 0, 0);
                }
            }
            else
            {
                UISprite[] spriteArray = m_FriendSupportBtn.gameObject.GetComponentsInChildren<UISprite>();
                foreach (UISprite sp in spriteArray)
                {
                    // Color takes 0-1 channels, so 255 is clamped to full white when drawn.
                    sp.color = new Color(255, 255, 255);
                }
            }
        }
    }
    void OnClick()
    {
        if (!bCanClick)
            return;
        // NGUI click message on this object; once bCanClick is false it sends nothing, otherwise
        // it sends the local PVP id.
        GeMain.Instance.SendFriendSupport(GeMain.Instance.iPvpLocalID);
    }
}
