/*
 * Shows a power-info panel over a blurred background. The close and confirm buttons both just
 * destroy the UI, and Init runs from FirstInit after the base setup.
 */
using UnityEngine;

public class PlayerPowerInfoUI : UIBase
{
    UIButton m_CloseBtn;
    UIButton m_SureBtn;

    public static string GetUIName_Impl() { return "PlayerPowerInfo"; }

    public override void Show()
    {
        base.Show();
        ShowBlur();
    }

    public override void FirstInit(params object[] arg)
    {
        Init();
    }

    protected override void Init()
    {
        base.Init();

        m_CloseBtn = FindChild<UIButton>("CloseBtn");
        UIEventListener.Get(m_CloseBtn.gameObject).onClick = CloseUI;
        m_CloseBtn.ButtonSound = "UISound/Close";

        m_SureBtn = FindChild<UIButton>("SureBtn");
        UIEventListener.Get(m_SureBtn.gameObject).onClick = CloseUI;
        m_SureBtn.ButtonSound = "UISound/Close";
    }


    /// <summary>
    /// Both buttons share this handler, so they behave the same.
    /// </summary>
    void CloseUI( GameObject go )
    {
        Destroy();
    }

}
