/*
 * Button and label for upgrading the gold level. Initialization finds the widgets, hooks the click
 * and hides the button. GUpdate shows the button only while the logic reports that the current
 * player can upgrade. A click sends the upgrade request with the local PvP id, and SetDesLabel
 * shows current money against the maximum gold for the current level.
 */
using UnityEngine;
using Logic;

/// <summary>
/// 升级金币的UI
/// </summary>
public class UpgradeGoldUI : UIBase
{
    private UIButton m_kUpGradeBtn;
    private UILabel m_kDesLabel;

    protected override void Init()
    {
        m_kUpGradeBtn = this.FindChild<UIButton>("UpGradeBtn");
        UIEventListener.Get(m_kUpGradeBtn.gameObject).onClick = this.OnClick;
        m_kDesLabel = this.FindChild<UILabel>("GoldLabel");
    }

    public override void Initialization()
    {
        Init();
        // The button starts hidden until GUpdate finds an upgrade is possible.
        SetUpGradeBtnState(false);
    }

    private void OnClick(GameObject go)
    {
        GeMain.Instance.SendUpgradeGoldLevel(GeMain.Instance.iPvpLocalID);
    }

    /// <summary>
    /// 设置升级按钮状态
    /// </summary>
    public void SetUpGradeBtnState(bool bState)
    {
        m_kUpGradeBtn.gameObject.SetActive(bState);
    }

    /// <summary>
    /// 刷新UI
    /// </summary>
    public void GUpdate()
    {
        if (BeMain.KLogicMain.ICurPlayerCanUpGradeGold)
        {
            SetUpGradeBtnState(true);
        }
        else
        {
            SetUpGradeBtnState(false);
        }
    }

    /// <summary>
    /// 设置标签的字
    /// </summary>
    public void SetDesLabel()
    {
        // For example, money 120 at a level whose iGoldMax is 500 shows "120/500".
        m_kDesLabel.text = Singleton<ClientMain>.Instance.m_mLogic.ICurPlayerMoney + "/" + Logic.StaticData.KEconomicInfo.Get(Singleton<ClientMain>.Instance.m_mLogic.ICurPlayerGoldLevel).iGoldMax;
    }
}
