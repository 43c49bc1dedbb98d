/*
 * Mailbox window with a system tab and a player tab, each listing the mails MailSystemMgr holds
 * for that type in its MailDic. Switching tabs destroys the rows tracked in m_MailArray and builds
 * one SingleMail row per mail. Opening a mail fills the shared MailContent panel and sends a Read
 * action. Tab switching, opening and closing do nothing while the manager's CanOperater flag is
 * false. Claimed rewards are shown by a coroutine that launches one flying icon per item, 0.1
 * seconds apart.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MailSystem : UIBase
{
    /// <summary>
    /// Object holding the MailContent component used for reading a mail.
    /// </summary>
    private GameObject m_Mailcontent;
    /// <summary>
    /// Row template cloned once per mail by InitMailGameObject.
    /// </summary>
    private GameObject m_MailTemplate;
    /// <summary>
    /// 物体飞向的开始位置（邮件领取物品显示物体的起始坐标）
    /// </summary>
    private GameObject m_ItemFromTrans;
    /// <summary>
    /// 物体飞向的目标坐标
    /// </summary>
    private GameObject m_ItemToTrans;
    /// <summary>
    /// 物体的模板
    /// </summary>
    private GameObject m_ItemShowObj;

    /// <summary>
    /// 玩家信箱邮件数量
    /// </summary>
    private UILabel m_PowerMailNum;
    /// <summary>
    /// 系统邮件数量
    /// </summary>
    private UILabel m_SystemMailNum;
    /// <summary>
    /// 玩家邮件标志
    /// </summary>
    private GameObject m_PowerMailNumPic;
    /// <summary>
    /// 系统邮件标志
    /// </summary>
    private GameObject m_SystemMailNumPic;

    /// <summary>
    /// 没有邮件
    /// </summary>
    private UILabel m_NoMailWarning;
    /// <summary>
    /// 玩家邮件按钮
    /// </summary>
    private UIButton m_PowerMailBtn;
    /// <summary>
    /// 系统邮箱
    /// </summary>
    private UIButton m_SystemlMailBtn;
    /// <summary>
    /// 删除所有邮件
    /// </summary>
    private UIButton m_DeleteAllMailBtn;
    /// <summary>
    /// 获取所有已经读取的邮件
    /// </summary>
    private UIButton m_GetAllMailRewardBtn;
    private UIButton m_CloseMailSyetem;
    private UIGrid m_MailGrid;
    /// <summary>
    /// The same component that kMailContentInfo exposes; MailContentInfo shows and hides it.
    /// </summary>
    private MailContent m_MailContentInfo;
    /// <summary>
    /// 玩家邮件标志文字
    /// </summary>
    private UILabel m_GetAllMailLabel;
    /// <summary>
    /// 记录生成的邮件列表
    /// </summary>
    private List<GameObject> m_MailArray = new List<GameObject>();
    /// <summary>
    /// 邮箱中阅读邮件结构体
    /// </summary>
    public MailContent kMailContentInfo
    {
        get { return m_MailContentInfo; }
    }

    public static string GetUIName_Impl()
    {
        return "TownUI/MailSystem";
    }
    public override void FirstInit(params object[] arg)
    {
        Initialization();
    }
    protected override void Init()
    {
        //读取邮件的信息
        m_Mailcontent = this.FindChild("Mailcontent");
        m_MailContentInfo = m_Mailcontent.GetComponent<MailContent>();
        // The prefab's MailContent (or one added when it has none) is initialised here.
        if (m_MailContentInfo == null)
        {
            m_MailContentInfo = m_Mailcontent.AddComponent<MailContent>();
        }
        // Sets up the content panel's own controls before any mail can be opened into it.
        m_MailContentInfo.Initialization();
        //物品显示的起始点和结束点
        m_ItemFromTrans = this.FindChild("ItemStartTrans");
        m_ItemToTrans = this.FindChild("ItemToTrans");
        // The start marker becomes each flying icon's parent and tween origin, the target marker
        // its destination, and this object the template cloned per item.
        m_ItemShowObj = this.FindChild("ItemTemplate");

        m_MailTemplate = this.FindChild("MailTemplate");
        m_PowerMailNumPic = this.FindChild("PowerMailNumPic");
        m_SystemMailNumPic = this.FindChild("SystemMailNumPic");
        m_PowerMailNum = this.FindChild<UILabel>("PowerMailNum");
        m_SystemMailNum = this.FindChild<UILabel>("SystemMailNum");
        m_NoMailWarning = this.FindChild<UILabel>("NoMailWarning");
        m_GetAllMailLabel = this.FindChild<UILabel>("GetAllMailLabel");

        // Hidden until SetGrid finds out whether the chosen tab is empty.
        m_NoMailWarning.gameObject.SetActive(false);
        //玩家邮件
        m_PowerMailBtn = this.FindChild<UIButton>("PowerMailBtn");
        UIEventListener.Get(m_PowerMailBtn.gameObject).onClick = EnterPowerMail;
        //系统邮件
        m_SystemlMailBtn = this.FindChild<UIButton>("SystemlMailBtn");
        UIEventListener.Get(m_SystemlMailBtn.gameObject).onClick = EnterSystemMail;

        m_DeleteAllMailBtn = this.FindChild<UIButton>("DeleteAllMail");
        UIEventListener.Get(m_DeleteAllMailBtn.gameObject).onClick = DoDeleteAllMail;
        m_GetAllMailRewardBtn = this.FindChild<UIButton>("GetAllMailReward");
        UIEventListener.Get(m_GetAllMailRewardBtn.gameObject).onClick = DoGetAllMailReward;
        m_CloseMailSyetem = this.FindChild<UIButton>("Btn_Close");
        UIEventListener.Get(m_CloseMailSyetem.gameObject).onClick = CloseMailSyetem;

        // Clicking the masking background closes the window through the same handler, so it is
        // gated the same way.
        UIEventListener.Get(this.FindChild("MaskingBG")).onClick = CloseMailSyetem;
        m_MailGrid = this.FindChild<UIGrid>("MailGrid");
        m_MailGrid.Reposition();
    }
    public override void Initialization()
    {
        Init();
        // Opens the system tab first. The current type is set again afterwards, so it is
        // Mail_System even when EnterSystemMail returned early because operations were blocked.
        EnterSystemMail(this.gameObject);
        MailSystemMgr.Instance.eCurrShowMailType = MailSystemMgr.MailType.Mail_System;
        MailSystemMgr.Instance.SetMailNumHintPic();
    }
    /// <summary>
    /// 生成邮件列表
    /// </summary>
    public void InitMailGrid(MailSystemMgr.MailType eMailType)
    {
        SetGrid(eMailType);
    }

    public override void Show()
    {
        base.Show();        
        ShowBlur();
    }

    private void SetGrid(MailSystemMgr.MailType eMailType)
    {
        // A type with no dictionary entry is treated like an empty tab: the warning shows and no
        // rows are built.
        if (!MailSystemMgr.Instance.MailDic.ContainsKey(eMailType))
        {
            Log.Debug("不存在这个" + eMailType + "类型的邮件！！");
            m_NoMailWarning.gameObject.SetActive(true);
            return;
        }

        if (MailSystemMgr.Instance.MailDic[eMailType].Count == 0)
        {
            m_NoMailWarning.gameObject.SetActive(true);
        }
        else
        {
            m_NoMailWarning.gameObject.SetActive(false);
        }

        Dictionary<ulong, MailInfo> MailUIDDic = MailSystemMgr.Instance.MailDic[eMailType];

        // Rows are created in the dictionary's enumeration order.
        foreach (KeyValuePair<ulong, MailInfo> kv in MailUIDDic)
        {
            InitMailGameObject(eMailType, kv.Value);
        }
    }

    private void InitMailGameObject(MailSystemMgr.MailType eMailType, MailInfo kMailInfo)
    {
        // The clone is named Mail plus the UID, so UID 42 gives Mail42, and the grid is
        // repositioned after each row is added.
        GameObject go = Instantiate(m_MailTemplate) as GameObject;
        go.SetActive(true);
        if (go != null)
        {
            go.transform.parent = m_MailGrid.gameObject.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.name = "Mail" + kMailInfo.m_UID.ToString();

            m_MailGrid.Reposition();
            SingleMail kSingleMail = go.GetComponent<SingleMail>();
            if (kSingleMail == null)
            {
                kSingleMail = go.AddComponent<SingleMail>();
            }
            // The row's own Initialization runs before InitMailInfo gives it the mail's data.
            kSingleMail.Initialization();
            kSingleMail.InitMailInfo(eMailType, kMailInfo);
        }
        // Every created row is tracked so DestroyMailGridObj can remove it on the next tab switch.
        m_MailArray.Add(go);
    }

    //销毁邮件列表
    private void DestroyMailGridObj()
    {
        foreach (GameObject go in m_MailArray)
        {
            // DestroyImmediate removes the old rows at once, before the new tab's rows are added
            // and repositioned in the same call.
            GameObject.DestroyImmediate(go);
        }
        m_MailArray.Clear();
    }
    /// <summary>
    /// 为真的时候说明为系统邮箱状态，就会把下面的提示文字改变了
    /// </summary>
    /// <param name="bState">B state.</param>
    private void SetBottomShow(bool bState)
    {
        // True (system tab) shows the label and hides the claim-all button; false (player tab)
        // does the reverse.
        m_GetAllMailLabel.gameObject.SetActive(bState);
        m_GetAllMailRewardBtn.gameObject.SetActive(!bState);
    }
    /// <summary>
    /// 进入系统邮箱
    /// </summary>
    /// <param name="go">Go.</param>
    public void EnterSystemMail(GameObject go)
    {
        if (!MailSystemMgr.Instance.CanOperater)
            return;

        // The old rows go before the type is switched and the new list is built.
        DestroyMailGridObj();
        MailSystemMgr.Instance.eCurrShowMailType = MailSystemMgr.MailType.Mail_System;
        InitMailGrid(MailSystemMgr.MailType.Mail_System);
        SetBottomShow(true);
    }

    /// <summary>
    /// 进入玩家邮箱
    /// </summary>
    /// <param name="go">Go.</param>
    public void EnterPowerMail(GameObject go)
    {
        if (!MailSystemMgr.Instance.CanOperater)
            return;
        DestroyMailGridObj();
        MailSystemMgr.Instance.eCurrShowMailType = MailSystemMgr.MailType.Mail_Power;
        InitMailGrid(MailSystemMgr.MailType.Mail_Power);
        SetBottomShow(false);
    }
    /// <summary>
    /// 删除所有邮件
    /// </summary>
    /// <param name="go">Go.</param>
    void DoDeleteAllMail(GameObject go)
    {
        MailSystemMgr.Instance.DoDeleteAllMail();
    }

    /// <summary>
    /// 领取所有邮件
    /// </summary>
    /// <param name="go">Go.</param>
    void DoGetAllMailReward(GameObject go)
    {
        MailSystemMgr.Instance.DoGetAllMail();
    }
    /// <summary>
    /// 设置未读邮件数量/设置未领取物品邮件数量
    /// </summary>
    public void SetUnRewardMailNum(int iPowerCount, int iSystemCount)
    {
        // A count of zero hides the badge and clears its text; any other value, such as 3, shows
        // the badge with that number.
        if (iPowerCount == 0)
        {
            m_PowerMailNumPic.SetActive(false);
            m_PowerMailNum.text = string.Empty;
        }
        else
        {
            m_PowerMailNumPic.SetActive(true);
            m_PowerMailNum.text = iPowerCount.ToString();
        }

        if (iSystemCount == 0)
        {
            m_SystemMailNumPic.SetActive(false);
            m_SystemMailNum.text = string.Empty;
        }
        else
        {
            m_SystemMailNumPic.SetActive(true);
            m_SystemMailNum.text = iSystemCount.ToString();
        }
    }



    /// <summary>
    /// 打开此邮件
    /// </summary>
    /// <param name="eMailType">E mail type.</param>
    /// <param name="UID">UI.</param>
    public void OpenMailInfo(MailSystemMgr.MailType eMailType, ulong UID)
    {
        if (!MailSystemMgr.Instance.CanOperater)
            return;

        // Both the type and the UID must be present in MailDic, because the dictionary indexer
        // throws otherwise. The panel is filled, the Read action is sent, and then the panel is
        // shown.
        m_MailContentInfo.InitMailInfo(MailSystemMgr.Instance.MailDic[eMailType][UID]);
        m_MailContentInfo.DoReadMail();
        MailContentInfo(true);
    }
    /// <summary>
    /// 显示隐藏邮件内容信息
    /// </summary>
    /// <param name="bShow">If set to <c>true</c> b show.</param>
    public void MailContentInfo(bool bShow)
    {
        m_MailContentInfo.gameObject.SetActive(bShow);
    }

    /// <summary>
    /// 关闭邮箱
    /// </summary>
    /// <param name="go">Go.</param>
    public void CloseMailSyetem(GameObject go)
    {
        if (!MailSystemMgr.Instance.CanOperater)
            return;
        
        UISystem.DestroyUI<MailSystem>();
    }

    /// <summary>
    /// 触发领取邮件物品显示
    /// </summary>
    /// <param name="m_MailItemInfoLt">M_ mail item info lt.</param>
    public void GetedItemShow(List<MailItemInfo> m_MailItemInfoLt)
    {
        // A null list means nothing to show; MailInfo.InitMailItem leaves null when no item has a
        // positive amount and a known ID.
        if (m_MailItemInfoLt == null)
        {
            return;
        }
        // Starts ItemShow directly as a coroutine on this window.
        StartCoroutine(ItemShow(m_MailItemInfoLt));
    }

    /// <summary>
    /// 开始物品动画显示
    /// </summary>
    /// <param name="m_MailItemInfoLt">M_ mail item info lt.</param>
    public IEnumerator StartShowItem(List<MailItemInfo> m_MailItemInfoLt)
    {
        // Waits for ItemShow to go through every item before clearing the manager's m_MailShowItem
        // list.
        yield return ItemShow(m_MailItemInfoLt);
        MailSystemMgr.Instance.m_MailShowItem.Clear();
    }
    /// <summary>
    /// 逐个显示领取的物品
    /// </summary>
    /// <param name="m_MailItemInfoLt">M_ mail item info lt.</param>
    IEnumerator ItemShow(List<MailItemInfo> m_MailItemInfoLt)
    {
        foreach (MailItemInfo v in m_MailItemInfoLt)
        {
            // Items missing from the table are skipped but still cost the 0.1 second wait; with 4
            // items, icons launch at about 0, 0.1, 0.2 and 0.3 seconds.
            Table.Item kItem = Logic.StaticData.KItemsInfo.Get((uint)v.ItemID);
            if (kItem != null)
            {
                GetedShow.InstantSprite("Item", m_ItemToTrans.transform, m_ItemShowObj, m_ItemFromTrans, kItem);
            }
            yield return new WaitForSeconds(0.1f);
        }
    }
}
