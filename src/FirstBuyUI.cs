/*
 * Popup that the close button or the background mask dismisses by destroying it; its top-up button
 * destroys it and then opens the shop.
 */
using UnityEngine;

public class FirstBuyUI : UIBase 
{
    private UIButton m_CloseBtn;
    private UIButton m_GoChongzhiBtn;
    private GameObject m_mubu;
    public static string GetUIName_Impl()
    {
        return "TownUI/FirstBuyUI";
    }
    public override void FirstInit(params object[] arg)
    {
        Init();
    }
    public override void Show()
    {
        ShowBlur();
        base.Show();
    }
    protected override void Init()
    {
        m_CloseBtn = UISystem.FindChildInGameObject<UIButton>(this.gameObject, "ClolseBtn");
        UIEventListener.Get(m_CloseBtn.gameObject).onClick = this.CloseUI;
        m_GoChongzhiBtn = UISystem.FindChildInGameObject<UIButton>(this.gameObject, "ChongzhiBtn");
        UIEventListener.Get(m_GoChongzhiBtn.gameObject).onClick = this.GoChongzhi;
        m_mubu = FindChild("mubu");
        UIEventListener.Get(m_mubu.gameObject).onClick = this.CloseUI;
    }
    private void CloseUI(GameObject go)
    {
        UISystem.DestroyUI<FirstBuyUI>();
    }
    private void GoChongzhi(GameObject go)
    {
        // The popup is destroyed before ShopUI is shown, so this path never leaves both open at
        // once.
        CloseUI(go);
        UISystem.ShowUI<ShopUI>();
    }
}
