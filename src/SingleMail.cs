/*
 * Fills and drives one row of the mail list. InitMailInfo writes the title, sender, expiry and age
 * texts and clones an item slot for each attachment. The row's button either opens the mail or
 * asks MailSystemMgr to collect it. Init, run through Initialization, must come before
 * InitMailInfo, because it looks up the child widgets and the item slot template. InitMailInfo
 * must come before a click, because OnBgClick reads the stored MailInfo.
 */
using UnityEngine;
using System;


public class SingleMail : UIBase
{
    UIButton m_MailDrawBtn;
    UISprite m_MailIcon;
    UILabel m_MailTitle;
    UILabel m_Addresser;
    UILabel m_MailBtnDrawDes;
    UILabel m_RemindTime;
    UILabel m_BehaveTime;
    MailSystemMgr.MailType m_eMailType ;
    UInt64 m_UID;
    UIGrid m_GoodGrid;
    MailInfo m_MailInfo;
    bool   m_bOnGet;
    public bool bOnGet{ get { return m_bOnGet; } }
    GameObject m_kItemslot=null;  
    protected override void Init()
    {
        m_MailDrawBtn = FindChild<UIButton>("MailDrawBtn");
        UIEventListener.Get(m_MailDrawBtn.gameObject).onClick = OnBgClick;
        m_MailBtnDrawDes = FindChild<UILabel>("MailDrawDes");
        m_MailIcon = FindChild<UISprite>("MailIcon");
        m_MailTitle = FindChild<UILabel>("MailName");
        m_Addresser = FindChild<UILabel>("Addresser");
        m_RemindTime = FindChild<UILabel>("RemindTime");
        m_BehaveTime = FindChild<UILabel>("BehaveTime");
        m_GoodGrid = FindChild<UIGrid>("GoodGrid");
        // The ItemslotInfo UI's object serves as the template for attachment slots and is hidden;
        // each clone is activated in InitMailGameObject.
        m_kItemslot = UISystem.GetUI<ItemslotInfo>().gameObject;
        m_kItemslot.SetActive(false);
    }
    public override void Initialization()
    {

        Init();
    }


    /// <summary>
    /// 计算剩余时间
    /// </summary>
    /// <param name="iOverTime"></param>
    private void CalcContentTimeTime(Int32 iOverTime)
    {
        m_RemindTime.text = string.Empty;
        // Seconds left until iOverTime, written as days, hours and minutes, with zero units left
        // out and spare seconds dropped. Example: 90061 gives 1天1小时1分钟 and 86460 gives 1天1分钟.
        // Under a minute, or already expired, the text stays empty.
        Int32 iRemainTime = (Int32)(iOverTime - TimeManager.NowSecs);
        //算出是天
        if (iRemainTime / 86400 > 0)
        {
           m_RemindTime.text += ((iRemainTime / 86400)).ToString() + "天";
           iRemainTime = iRemainTime % 86400;
        }
        //算出是小时
        if (iRemainTime / 3600 > 0)
        {
            m_RemindTime.text += ((iRemainTime / 3600)).ToString() + "小时";
            iRemainTime = iRemainTime % 3600;
        }
        //算出分钟
        if (iRemainTime / 60 > 0)
        {
            m_RemindTime.text += ((iRemainTime / 60)).ToString() + "分钟";
        }
    }
    //计算行ach时间。
    private void CalcBehaveTime(Int32 iStartTime)
    {
        m_BehaveTime.text = string.Empty;
        Int32 iRemainTime = (Int32)(iStartTime - TimeManager.NowSecs);
        // Negated so the value becomes seconds since iStartTime, and only the largest whole unit
        // is shown. Example: 7200 gives 2小时, and anything under a minute shows 1分钟.
        iRemainTime = -iRemainTime;
        // Default colour; only the day branch changes it, to green for up to 2 days and red past
        // 20.
        m_BehaveTime.color = new Color(0.94f, 1f, 0.427f);
        //算出是天
        if (iRemainTime / 86400 > 0)
        {
            Int32 iDay = (iRemainTime / 86400);
            #region 截至领取时间颜色加变化
            if (iDay<=2)
            {
                m_BehaveTime.color = new Color(0.098f,1,0.36f);
            }
            else if (iDay>20)
            {
                m_BehaveTime.color = new Color(1,0.345f,0.345f);
            }

            #endregion
            m_BehaveTime.text += (iRemainTime / 86400).ToString() + "天";
        }
        //算出是小时
        else if (iRemainTime / 3600 > 0)
        {
            m_BehaveTime.text += ((iRemainTime / 3600)).ToString() + "小时";
        }
        //算出分钟
        else if (iRemainTime / 60 > 0)
        {
            m_BehaveTime.text += ((iRemainTime / 60)).ToString() + "分钟";
        }
        else
        {
            m_BehaveTime.text += ("1分钟");
        }
    }


    public void InitMailInfo(MailSystemMgr.MailType eMailType,MailInfo kMailInfo)
    {
        m_eMailType =eMailType;
        // Every row gets the same icon sprite whatever the mail's state.
        m_MailIcon.spriteName = "PlayerHeadIcon1";
        m_MailTitle.text = kMailInfo.m_szMailName;
        m_Addresser.text = kMailInfo.m_szMailFromName;
        // A null item list means nothing to collect, so the button reads 查看; otherwise it reads 领取
        // and one slot is cloned per item.
        if (null == kMailInfo.m_MailItemInfoLt)
        {
            m_MailBtnDrawDes.text = "查看";
        }
        else
        {
            m_MailBtnDrawDes.text  = "领取";
            foreach (MailItemInfo kMailItem in kMailInfo.m_MailItemInfoLt)
            {
                InitMailGameObject((UInt32)kMailItem.ItemID,kMailItem.ItemAmount);
            }
        }
        CalcContentTimeTime(kMailInfo.m_iOverTime);
        CalcBehaveTime(kMailInfo.m_iStartTime);
        // OnBgClick reads this field, so a row needs InitMailInfo before it can handle a click.
        m_MailInfo = kMailInfo;

    }

    public void OnBgClick(GameObject go)
    {
        // Without attachments, the click opens the mail's detail through MailSystem. With
        // attachments, it requests a Get, which DoMailAction ignores while another action is
        // pending.
        if (null==m_MailInfo.m_MailItemInfoLt)
        {
           if (UISystem.IsUIExist<MailSystem>())
            {
                UISystem.GetUI<MailSystem>().OpenMailInfo(m_eMailType, m_MailInfo.m_UID);
            }
        }
       else
        {
            MailSystemMgr.Instance.DoMailAction(m_eMailType, m_MailInfo.m_UID, MailSystemMgr.MailAction.Get);
            // Records that this row asked for collection; bOnGet exposes the flag.
            m_bOnGet = true;
       }
    }

    private void InitMailGameObject(UInt32 uItemID,Int32 iNum)
    {
        GameObject _kList = (Instantiate(m_kItemslot) as GameObject);
        // Instantiate's result is cast with as, so a clone that isn't a GameObject comes back null
        // and is skipped.
        if (null != _kList)
        {
            _kList.SetActive(true);
            _kList.transform.parent = m_GoodGrid.gameObject.transform;
            _kList.transform.localPosition = Vector3.zero;
            // The clone sits at the grid origin at 0.6 scale. The grid then repositions its
            // children, and the clone takes this row's layer.
            _kList.transform.localScale = new Vector3(0.6f, 0.6f, 1);
            _kList.name = "Item";
            m_GoodGrid.Reposition();
            NGUITools.SetLayer(_kList, gameObject.layer);
            ItemslotInfo _kLabel = _kList.GetComponent<ItemslotInfo>();
            _kLabel.SetItemAttribute(uItemID, true);
            // A zero amount leaves the slot's number label as the template had it.
            if (0!=iNum)
            {
                _kLabel.NumLabel= iNum.ToString();
                _kLabel.SetnumLabelActive(true);
            }
        }

    }
}
