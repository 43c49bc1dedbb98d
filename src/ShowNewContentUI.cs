/*
 * A popup that shows the system name and description from ShowNewContentMgr.Data. It reads them on
 * first init and again on every Show, and it destroys itself when the mask background is clicked.
 */
using UnityEngine;
using Logic;
using Protocol;
using Table;



#region 新功能解锁展示UI

/// <summary>
/// 新功能解锁展示UI
/// </summary>
public class ShowNewContentUI : UIBase
{
    private UILabel m_SystemDescribe;   //系统介绍

    private UILabel m_SystemName;       //系统名

    private GameObject m_Maskingbg;     //遮罩背景

    private UIButton m_LinkToBtn;		//连接系统Btn

    public static new string GetUIName_Impl()
    {
        return "TownUI/NewContentUI";
    }

    public override void FirstInit(params object[] arg)
    {
        Initialization();
    }

    /// <summary>
    /// 显示
    /// </summary>
    public override void Show()
    {
        // The blur comes before base.Show. SetLabel runs after it, so the texts match Data at
        // display time even if Data changed since FirstInit.
        ShowBlur();

        base.Show();

        SetLabel();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Initialization()
    {

        m_SystemDescribe = FindChild<UILabel>("SystemDescribe");
        m_SystemDescribe.text = ShowNewContentMgr.Instance.Data.sSystemDescribe;

        m_SystemName = FindChild<UILabel>("SystemName");
        m_SystemName.text = ShowNewContentMgr.Instance.Data.sSystemName;

        m_Maskingbg = FindChild("MaskingBg");
        m_LinkToBtn = FindChild<UIButton>("LinkToBtn");

        // The link button is hidden here and is not shown anywhere in this class.
        m_LinkToBtn.gameObject.SetActive(false);
        // A click on the mask background destroys the UI instead of hiding it.
        UIEventListener.Get(m_Maskingbg).onClick = CloseUI;
    }

    /// <summary>
    /// 设置文本
    /// </summary>
    private void SetLabel()
    {
        m_SystemName.text = ShowNewContentMgr.Instance.Data.sSystemName;
        m_SystemDescribe.text = ShowNewContentMgr.Instance.Data.sSystemDescribe;
    }

    private void CloseUI(GameObject go)
    {
        UISystem.DestroyUI<ShowNewContentUI>();
    }
}
#endregion
