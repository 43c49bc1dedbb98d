/*
 * Keeps the client's mail, grouped by type and keyed by mail id, and drives read, collect and
 * delete actions against the server. Player actions go through DoMailAction, DoGetAllMail or
 * DoDeleteAllMail, which set m_CanOperater to false and send requests through MailSystemNetwork.
 * Server notifications come back through that class into the BeReadedMail, BeGetedMail and
 * BeDeletedMail handlers, then ActionTips and SetMailNumHintPic. m_iActionNum counts the Get and
 * Delete replies still expected for the current action. m_CanOperater stays false until a
 * notification sets it back.
 */
using System;
using System.Collections.Generic;
using Protocol;
using Logic;
using LitJson;
using UnityEngine;

public class MailSystemMgr
{
    public enum MailType
    {
        None = 0,
        Mail_Power = 1,
        Mail_System = 2,
    }

    public enum MailState
    {
        None = 0,
        UnRead = 1,  //邮件未阅读
        Readed = 2, //已阅读
        Geted = 3, //已领取附件
        Deleted = 4,
    }
    public enum MailAction
    {
        Read = 1,  //阅读邮件
        Get = 2, //领取邮件
        Delete = 3,//删除
    }
    /// <summary>
    /// Type whose list the window currently shows; BeReadedMail compares the notified type against
    /// it.
    /// </summary>
    private MailType                          m_eCurrShowMailType;
    /// <summary>
    /// 提示图片是否亮了
    /// </summary>
    private bool                              m_bPicHint;
    /// <summary>
    /// 消息计数 当一键操作时 保证所有操作已经成功
    /// </summary>
    private int                               m_iActionNum;

    /// <summary>
    /// /邮件字典
    /// </summary>
    private Dictionary<MailType, Dictionary<ulong, MailInfo>> m_MailDic = new Dictionary<MailType, Dictionary<ulong, MailInfo>>();
    /// <summary>
    /// 一键操作，判断是否能操作
    /// </summary>
    private bool                                              m_CanOperater = true;
    /// <summary>
    /// 临时表
    /// </summary>
    public List<MailItemInfo> m_MailShowItem = new List<MailItemInfo>();
    /// <summary>
    /// Created as soon as the class is first used, and every caller reaches it through Instance,
    /// including SetMailNumHintPic and MarkIconName in this class.
    /// </summary>
    private static MailSystemMgr m_Inst = new MailSystemMgr();
    public static MailSystemMgr Instance
    {
        get
        {
            return m_Inst;
        }
    }


    #region property
    /// <summary>
    /// Pending reply count: the batch methods set it to the number of requests sent,
    /// SingleMailAction sets it to 1, ActionTips decrements it and AddShowMail reads it.
    /// </summary>
    public int iActionNum
    {
        get
        {
            return m_iActionNum;
        }
        set
        {
            m_iActionNum = value;
        }
    }

    /// <summary>
    /// MailSystemNetwork.SeLC_MailStateNtf sets this back to true on each state notification that
    /// arrives while the mail window exists.
    /// </summary>
    public bool CanOperater
    {
        get
        {
            return m_CanOperater;
        }
        set
        {
            m_CanOperater = value;
        }
    }
    /// <summary>
    /// 道具是否亮
    /// </summary>
    public bool bPicHint
    {
        get
        {
            return m_bPicHint;
        }
        set
        {
            m_bPicHint = value;
        }
    }

    /// <summary>
    /// 当前邮件类型
    /// </summary>
    public MailType eCurrShowMailType
    {
        get
        {
            return m_eCurrShowMailType;
        }
        set
        {
            m_eCurrShowMailType = value;
        }
    }
    /// <summary>
    /// MailSystemNetwork fills only the Mail_System bucket of this map, and the handlers below
    /// index buckets without checking, so replacing the map drops buckets they expect.
    /// </summary>
    public Dictionary<MailType, Dictionary<ulong, MailInfo>> MailDic
    {
        get
        {
            return m_MailDic;
        }
        set
        {
            m_MailDic = value;
        }
    }
    #endregion

    /// <summary>
    /// 更新当前邮件的显示面板。
    /// </summary>
    private void UpdateMailGrid(MailType eMailType)
    {
        // There is nothing to redraw while the mail window isn't built.
        if (!UISystem.IsUIExist<MailSystem>())
        {
            return;
        }
        // Only the two real types re-enter a view; None does nothing.
        if (eMailType == MailType.Mail_System)
        {
            UISystem.GetUI<MailSystem>().EnterSystemMail(new GameObject());
        }
        else if (eMailType == MailType.Mail_Power)
        {
            UISystem.GetUI<MailSystem>().EnterPowerMail(new GameObject());
        }

    }

    /// <summary>
    /// Handles a Deleted notification. The bucket for eMailType must exist, or the indexer throws
    /// KeyNotFoundException, while an unknown UID makes Remove a no-op. The entry is removed before
    /// the UI check, so the data stays current with the window closed.
    /// </summary>
    public void BeDeletedMail(ulong UID, MailType eMailType)
    {
        //清除数据
        m_MailDic[eMailType].Remove(UID);
        //如果UI没初始化
        if (!UISystem.IsUIExist<MailSystem>())
        {
            return;
        }
        //刷新当前界面
        UpdateMailGrid(eMailType);

        //如果这个界面是开启的，就关闭它
        if (UISystem.GetUI<MailSystem>().kMailContentInfo.gameObject.activeSelf)
        {
            // An open detail panel may still be showing the mail that was just removed, so it is
            // closed.
            UISystem.GetUI<MailSystem>().MailContentInfo(false);
        }

    }

    /// <summary>
    /// Marks the stored mail read; both the bucket and the UID must exist. When eMailType is the
    /// type on screen, the grid is refreshed here and again after the UI check below.
    /// </summary>
    public void BeReadedMail(ulong UID, MailType eMailType)
    {
        //改变形态
        m_MailDic[eMailType][UID].m_eMailState = MailState.Readed;
        //如果界面正在这种类型上
        if (eMailType == m_eCurrShowMailType)
        {
            //刷新邮件界面tg
            UpdateMailGrid(eMailType);
        }
        //如果UI没初始化
        if (!UISystem.IsUIExist<MailSystem>())
        {
            return;
        }
        //刷新当前界面
        UpdateMailGrid(eMailType);

        //如果这个界面是开启的，就修改它的按钮
        if (UISystem.GetUI<MailSystem>().kMailContentInfo.gameObject.activeSelf)
        {
            // Lets the open detail panel switch its buttons to the read state.
            UISystem.GetUI<MailSystem>().kMailContentInfo.ReadedMail();
        }
    }

    /// <summary>
    /// Handles a Geted notification. The state changes even with the window closed, but the items
    /// are moved to the display list and cleared only when the UI exists. With no UI, the item list
    /// stays and DetectMail still counts it as unclaimed.
    /// </summary>
    public void BeGetedMail(ulong UID, MailType eMailType)
    {
        //改变形态
        m_MailDic[eMailType][UID].m_eMailState = MailState.Geted;
        //如果UI没初始化
        if (!UISystem.IsUIExist<MailSystem>())
        {
            return;
        }
        //显示获得的物品
        AddShowMail(m_MailDic[eMailType][UID].m_MailItemInfoLt);
        //清掉附件
        m_MailDic[eMailType][UID].m_MailItemInfoLt = null;
        // The refresh comes after clearing the item list, so the row no longer offers collection.
        UpdateMailGrid(eMailType);
        // Sent directly so the pending reply count of a batch is kept; locks like a single action.
        m_CanOperater = false;
        // A Delete request for the same mail follows each collection, and m_CanOperater is cleared
        // again even though SeLC_MailStateNtf has just set it to true.
        MailSystemNetwork.Instance.SeCL_MailAction(UID, MailAction.Delete);
        //如果这个界面是开启的，就刷新它的领取状态
        if (UISystem.GetUI<MailSystem>().kMailContentInfo.gameObject.activeSelf)
        {
            // Switches the open detail panel to its collected state.
            UISystem.GetUI<MailSystem>().kMailContentInfo.GetedItem();
        }
    }
    /// <summary>
    /// 添加物品显示
    /// </summary>
    /// <param name="m_MailItemInfoLt"></param>
    public void AddShowMail(List<MailItemInfo> m_MailItemInfoLt)
    {
        // The list must not be null, since foreach over null throws. Items pile up in
        // m_MailShowItem across the replies of one batch.
        foreach (MailItemInfo kmailItemInfo in m_MailItemInfoLt)
        {
            m_MailShowItem.Add(kmailItemInfo);
        }
        // This runs before ActionTips decrements the count for the same reply, so 1 marks the last
        // expected reply. Example: collecting from 3 mails sets 3, the Geted replies see 3, 2 and
        // 1, and only the third shows all gathered items at once.
        if (m_iActionNum==1)
        {
            // The gathered list is handed to the UI and replaced by a new one, so the next batch
            // starts empty without touching what the UI received.
            List<MailItemInfo> m_MailShowItemCopy = m_MailShowItem;
            m_MailShowItem = new List<MailItemInfo>();
            UISystem.GetUI<MailSystem>().GetedItemShow(m_MailShowItemCopy);
        }
    }


        /// <summary>
    /// 删除全部
    /// </summary>
    public void DoDeleteAllMail()
    {
        //不能双重操作
        if (!m_CanOperater)
        {
            // Refused while an earlier action is still waiting for its notification.
            return;
        }
        // DetectMail returns false when a type still holds attachments, so deleting everything is
        // refused while anything is unclaimed.
        if (!DetectMail(MailType.Mail_System) || !DetectMail(MailType.Mail_Power))
        {
            TextTip.Instance.ShowTextTips("有物品未领取");
            return;
        }
        // Only these two types are counted, and a missing bucket counts as 0.
        if (CalcMailCount(MailType.Mail_System)==0&&CalcMailCount(MailType.Mail_Power)==0)
        {
            TextTip.Instance.ShowTextTips("没有邮件可以删除");
            return;
        }
        // Reset here so that it counts only the Delete requests sent by this call.
        m_iActionNum = 0;
        // Every mail in every bucket gets a Delete request. The dictionaries are only read here;
        // entries are removed later in BeDeletedMail as each notification arrives.
        foreach (KeyValuePair<MailType, Dictionary<ulong, MailInfo>> kItem in m_MailDic)
        {
            Dictionary<ulong, MailInfo> kMailInfo = kItem.Value;

            foreach (KeyValuePair<ulong, MailInfo> kMailToServer in kMailInfo)
            {
                //如果没有操作。就把这封信删除并且通知服务器
                MailSystemNetwork.Instance.SeCL_MailAction(kMailToServer.Key, MailAction.Delete);
                m_iActionNum++;
                // Locks only once at least one request has gone out.
                m_CanOperater = false;
            }
        }

    }
    /// <summary>
    /// 领取全部
    /// </summary>
    public void DoGetAllMail()
    {
        // Refused while an earlier action is still waiting for its notification.
        if (!m_CanOperater)
        {
            return;
        }
        // Both types report nothing to collect, so no request is sent.
        if (DetectMail(MailType.Mail_System)
            && DetectMail(MailType.Mail_Power))
        {
            TextTip.Instance.ShowTextTips("没有物品可领取");
            return;
        }
        m_iActionNum = 0;
        foreach (KeyValuePair<MailType, Dictionary<ulong, MailInfo>> kItem in m_MailDic)
        {
            //如果没有操作。把有附件的MIAL全部领取
            Dictionary<ulong, MailInfo> kMailInfo = kItem.Value;

            foreach (KeyValuePair<ulong, MailInfo> kMailToServer in kMailInfo)
            {
                // A null item list means no attachment is left, so the mail is skipped; every
                // other mail gets a Get request and adds one to m_iActionNum.
                if (null==kMailToServer.Value.m_MailItemInfoLt)
                {
                    continue;
                }
                MailSystemNetwork.Instance.SeCL_MailAction(kMailToServer.Key, MailAction.Get);
                m_iActionNum++;
                m_CanOperater = false;
            }
        }
    }

    /// <summary>
    /// 每击操作
    /// </summary>
    /// <param name="eMailType">信件类型</param>
    /// <param name="eMailAction">操作</param>
    public void SingleMailAction(MailType eMailType, ulong UID, MailAction eMailAction)
    {
        //检测是否有
        if (!DetectMail(eMailType, UID))
        {
            return;
        }
        // Reading does not lock further actions, but Get and Delete lock until SeLC_MailStateNtf
        // clears the flag. The lock itself is checked by DoMailAction, not here.
        if (eMailAction!=MailAction.Read)
        {
            m_CanOperater = false;
        }

        // Exactly one reply is expected, so that reply triggers the success tip in ActionTips and
        // the item display in AddShowMail.
        m_iActionNum =1;

        MailSystemNetwork.Instance.SeCL_MailAction(UID, eMailAction);
    }

    /// <summary>
    /// 邮件操作
    /// </summary>
    public void DoMailAction(MailType eMailType, ulong UID, MailAction eMailAction)
    {
        // Ignored while an earlier Get, Delete or batch is still waiting for its notification.
        if (!m_CanOperater)
        {
            return;
        }
        SingleMailAction(eMailType, UID, eMailAction);
    }
    /// <summary>
    /// 判断有没有这个邮件
    /// </summary>
    /// <param name="eMailType">邮件类型</param>
    /// <param name="uid">邮件id</param>
    /// <returns></returns>
    private bool DetectMail(MailType eMailType, ulong UID)
    {
        //判断有没有这种。
        if (!m_MailDic.ContainsKey(eMailType))
        {
            Log.Debug("不存在这样类型的邮件");
            return false;
        }
        //如果字典里没有这封邮件
        if (!m_MailDic[eMailType].ContainsKey(UID))
        {
            Log.Debug("不存在这个UID的邮件");
            return false;
        }
        return true;
    }
    /// <summary>
    /// 判断这个类型的邮件里有没有附件
    /// </summary>
    /// <param name="eMailType"></param>
    /// <returns></returns>
    public bool DetectMail(MailType eMailType)
    {
        // A type with no bucket has nothing to collect and returns true. Otherwise the result is
        // true only when no mail of the type has an item list.
        if (!m_MailDic.ContainsKey(eMailType))
        {
            return true;
        }
        foreach (KeyValuePair<ulong, MailInfo> kMailInfo in m_MailDic[eMailType])
        {
            if (null!=kMailInfo.Value.m_MailItemInfoLt)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// 判断这封邮件有没有附件没领取
    /// </summary>
    /// <param name="eMailType"></param>
    /// <param name="UID"></param>
    /// <returns></returns>
    public bool DetectSingleMail(MailType eMailType,ulong UID)
    {
        // Both eMailType and UID must be present, or the chained indexers throw
        // KeyNotFoundException. Returns true when the mail has no item list.
        if (null!= m_MailDic[eMailType][UID].m_MailItemInfoLt)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// 打标册红点计数。
    /// </summary>
    public int MarkMailCount(MailType eMailType)
    {
        if (!m_MailDic.ContainsKey(eMailType))
        {
            return 0;
        }
        int iCount = 0;
        // A mail counts once if it has attachments or is unread, even when both hold. Example:
        // unread with items, read with items, read without items and collected give 2.
        foreach (KeyValuePair<ulong, MailInfo> kMailInfo in m_MailDic[eMailType])
        {
            if (null != kMailInfo.Value.m_MailItemInfoLt)
            {
                iCount++;
            }
            else if (kMailInfo.Value.m_eMailState == MailState.UnRead)
            {
                iCount++;
            }
            else
            {
                continue;
            }
        }
        return iCount;
    }
    /// <summary>
    /// 统计当前邮件的数量。
    /// </summary>
    /// <returns></returns>
    public int CalcMailCount(MailType eMailType)
    {
        // A type with no bucket yet reports 0 rather than throwing.
        if (!m_MailDic.ContainsKey(eMailType))
        {
            return 0;
        }
        return m_MailDic[eMailType].Count;
    }

    /// <summary>
    /// 降序
    /// </summary>
    public void SortDictionary()
    {
        // Keys are copied first so that each bucket can be reassigned without changing m_MailDic
        // while it is being enumerated.
        List<MailType> kList = new List<MailType>();
        foreach(KeyValuePair<MailType, Dictionary<ulong, MailInfo>> item in m_MailDic)
        {
            kList.Add(item.Key);
        }
        foreach(MailType item in kList)
        {
            m_MailDic[item] = SortDictionary_Desc(m_MailDic[item]);
        }
    }

    /// <summary>
    /// 排序到时间降序
    /// </summary>
    /// <param name="dic"></param>
    /// <returns></returns>
    private Dictionary<ulong, MailInfo> SortDictionary_Desc(Dictionary<ulong, MailInfo> dic)
    {
        // Sorts by m_iStartTime from newest to oldest by comparing s2 with s1. Example: start
        // times 100, 300 and 200 become 300, 200 and 100. The same dictionary is then cleared,
        // refilled in that order and returned.
        List<KeyValuePair<ulong, MailInfo>> myList = new List<KeyValuePair<ulong, MailInfo>>(dic);
        myList.Sort(delegate(KeyValuePair<ulong, MailInfo> s1, KeyValuePair<ulong, MailInfo> s2) { return s2.Value.m_iStartTime.CompareTo(s1.Value.m_iStartTime); });
        dic.Clear();
        foreach (KeyValuePair<ulong, MailInfo> keyValPair in myList)
        {
            dic.Add(keyValPair.Key, keyValPair.Value);
        }
        return dic;
    }
    /// <summary>
    /// 在打开时调用，设置一下邮件加号的显示
    /// </summary>
    public void SetMailNumHintPic()
    {
        // iSystemCount is read from Mail_Power and iPowerCount from Mail_System, and
        // SetUnRewardMailNum receives them in that order.
        int iSystemCount = Instance.MarkMailCount(MailType.Mail_Power);
        int iPowerCount= Instance.MarkMailCount(MailType.Mail_System);
        // bPicHint is updated whether or not the mail window exists.
        if (iPowerCount > 0 || iSystemCount > 0)
        {
            Instance.bPicHint = true;
        }
        else
        {
            Instance.bPicHint = false;
        }
        if (!UISystem.IsUIExist<MailSystem>())
        {
            return;
        }
        UISystem.GetUI<MailSystem>().SetUnRewardMailNum(iSystemCount,iPowerCount);
    }

    /// <summary>
    /// Returns "1" for an unread mail or a read mail still holding items, "2" for a read mail
    /// without items or a collected mail, "0" for a deleted mail, and null for None. The Readed
    /// case looks the mail up, so eMailType and UID must exist there.
    /// </summary>
    public string MarkIconName(MailState eMailState, MailType eMailType, ulong UID)
    {
        string szIconName = null;
        switch (eMailState)
        {
            case MailState.UnRead:
                szIconName = "1";
                break;
            case MailState.Readed:
                if (null != Instance.MailDic[eMailType][UID].m_MailItemInfoLt)
                {
                    szIconName = "1";
                }
                else
                {
                    szIconName = "2";
                }
                break;
            case MailState.Geted:
                szIconName = "2";
                break;
            case MailState.Deleted:
                szIconName = "0";
                break;
            default:
                break;
        }
        return szIconName;
    }

    /// <summary>
    /// Only Deleted and Geted replies count m_iActionNum down. A success tip appears only when the
    /// count hits exactly 0; deleting 3 mails shows one tip, on the third Deleted reply.
    /// </summary>
    public void ActionTips(MailState eMailState)
    {
        if (eMailState == MailState.Deleted || eMailState == MailState.Geted)
        {

            m_iActionNum--;
            if (m_iActionNum == 0)
            {
                if (eMailState == MailState.Deleted)
                {
                    TextTip.Instance.ShowTextTips("删除成功");
                }
                if (eMailState == MailState.Geted)
                {
                    TextTip.Instance.ShowTextTips("领取成功");
                }
            }
           
        
        }
    }
}
