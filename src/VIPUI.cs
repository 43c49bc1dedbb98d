using UnityEngine;

/// <summary>
/// VIP screen: the player's VIP level and that level's gift, which the claim button asks the
/// server for while it has not been taken.
/// </summary>
public class VIPUI : UIBase
{
    private UIButton m_CloseBtn;
    private UIButton m_GetGiftBtn;
    private UILabel m_VipLevelLabel;

    /// <summary>
    /// Gift state by VIP level, written from SeLC_VipGiftInfoRsp; 0 means not taken yet.
    /// </summary>
    public static int[] m_vipGiftState = new int[21];

    public static string GetUIName_Impl()
    {
        return "TownUI/VIPUI";
    }

    public override void FirstInit(params object[] arg)
    {
        Init();
    }

    public override void Show()
    {
        ShowBlur();
        base.Show();
        UpdateVIPPanel();
    }

    protected override void Init()
    {
        m_CloseBtn = UISystem.FindChildInGameObject<UIButton>(this.gameObject, "ClolseBtn");
        UIEventListener.Get(m_CloseBtn.gameObject).onClick = this.CloseUI;
        m_GetGiftBtn = UISystem.FindChildInGameObject<UIButton>(this.gameObject, "GetGiftBtn");
        UIEventListener.Get(m_GetGiftBtn.gameObject).onClick = this.GetGift;
        m_VipLevelLabel = FindChild<UILabel>("VipLevelLabel");
    }

    public void UpdateVIPPanel()
    {
        int iVipLevel = Singleton<CharacterDataMgr>.Instance.GetVipLevel();
        m_VipLevelLabel.text = "VIP" + iVipLevel;
        m_GetGiftBtn.isEnabled = iVipLevel > 0 && m_vipGiftState[iVipLevel] == 0;
    }

    private void GetGift(GameObject go)
    {
        int iVipLevel = Singleton<CharacterDataMgr>.Instance.GetVipLevel();
        if (iVipLevel <= 0 || m_vipGiftState[iVipLevel] != 0)
        {
            return;
        }
        NetSend.Instance.SendGetVipGift(iVipLevel);
    }

    private void CloseUI(GameObject go)
    {
        UISystem.DestroyUI<VIPUI>();
    }
}
