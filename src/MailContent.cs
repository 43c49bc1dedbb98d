/*
 * Panel showing one opened mail's title and text, with delete and confirm buttons. InitMailInfo
 * records the mail's UID and type. DoReadMail and DoDeleteMail pass these to MailSystemMgr as the
 * target of their actions. The confirm button hides the panel through the MailSystem window.
 */
using UnityEngine;

/// <summary>
/// 邮件内容
/// </summary>
public class MailContent : UIBase
{
    private UILabel m_MailContentName;
    private UILabel m_ContentDes;
    private UIButton m_MailDelete;
    private UIButton m_SureBtn;

    private MailSystemMgr.MailType m_eMailType;
    private ulong uMailUID;

    /// <summary>
    /// Caches the child controls and wires the two buttons; Initialization simply forwards here.
    /// </summary>
    protected override void Init()
    {
        m_MailDelete = this.FindChild<UIButton>("DeleteMail");
        UIEventListener.Get(m_MailDelete.gameObject).onClick = DoDeleteMail;
        m_SureBtn = this.FindChild<UIButton>("SureMail");
        UIEventListener.Get(m_SureBtn.gameObject).onClick = CloseMailContent;
        m_ContentDes = this.FindChild<UILabel>("ContentDes");
        m_MailContentName = this.FindChild<UILabel>("MailContentName");
    }

    public override void Initialization()
    {
        Init();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="kMailInfo">邮件数据.</param>
    public void InitMailInfo(MailInfo kMailInfo)
    {
        uMailUID = kMailInfo.m_UID;
        m_eMailType = kMailInfo.m_eMailType;
        m_MailContentName.text = kMailInfo.m_szMailName;
        m_ContentDes.text = kMailInfo.m_szMailDes;
    }

    /// <summary>
    /// 邮件已被阅读
    /// </summary>
    public void ReadedMail()
    {

    }

    /// <summary>
    /// 邮件物品被领取
    /// </summary>
    public void GetedItem()
    {

    }

    /// <summary>
    /// 阅读邮件
    /// </summary>
    public void DoReadMail()
    {
        MailSystemMgr.Instance.DoMailAction(m_eMailType, uMailUID, MailSystemMgr.MailAction.Read);
    }

    /// <summary>
    /// 删除邮件
    /// </summary>
    /// <param name="go">Go.</param>
    void DoDeleteMail(GameObject go)
    {
        // Deletion goes ahead only when the manager's check on this mail passes; otherwise a text
        // tip is shown and nothing is sent.
        if (MailSystemMgr.Instance.DetectSingleMail(m_eMailType, uMailUID))
        {
            MailSystemMgr.Instance.DoMailAction(m_eMailType, uMailUID, MailSystemMgr.MailAction.Delete);
        }
        else
        {
            TextTip.Instance.ShowTextTips("有物品未领取");
        }
    }

    /// <summary>
    /// 关闭此窗口
    /// </summary>
    /// <param name="go">Go.</param>
    void CloseMailContent(GameObject go)
    {
        // Clicks are ignored while the manager reports that operations are not allowed.
        if (!MailSystemMgr.Instance.CanOperater)
            return;
        // The panel is hidden by the owning mail window, and only if that window still exists.
        if (UISystem.IsUIExist<MailSystem>())
        {
            UISystem.GetUI<MailSystem>().MailContentInfo(false);
        }
    }
}
