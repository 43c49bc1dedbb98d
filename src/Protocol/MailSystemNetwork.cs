/*
 * Sends mail queries and actions to the server and applies the server's mail notifications to
 * MailSystemMgr. SeLC_MailNtf builds or extends the Mail_System bucket from a mail list, then
 * refreshes the hint and sorts. SeLC_MailStateNtf updates one stored mail and routes it to the
 * matching MailSystemMgr handler, then to ActionTips and SetMailNumHintPic. GetState turns the
 * server's state bits into MailState for both paths. Only the Mail_System bucket is read or filled
 * here.
 */
using System;
using System.Collections.Generic;
using Logic;
using LitJson;

namespace Protocol
{
    public class MailSystemNetwork
    {
        private static MailSystemNetwork m_MailWork = null ;

        /// <summary>
        /// Created on first access.
        /// </summary>
        public static MailSystemNetwork Instance
        {
            get
            {
                if (m_MailWork == null )
                {
                    m_MailWork = new MailSystemNetwork();
                }
                return m_MailWork;
            }
        }

        /// <summary>
        /// 获取邮件
        /// </summary>
        public void SeCL_MailQuery(uint uTime)
        {
            SeCL_MailQuery kPro = new SeCL_MailQuery();

            kPro.uTime = uTime;

            NetWork.Instance.SendProtocol(kPro);
        }
        /// <summary>
        /// 邮件操作
        /// </summary>
        public void SeCL_MailAction(UInt64 uMailUID, MailSystemMgr.MailAction eMailAction)
        {
            SeCL_MailAction kPro = new SeCL_MailAction();

            kPro.uMailGUID = uMailUID;
            // The enum's numeric value is sent: Read 1, Get 2, Delete 3.
            kPro.uType = (uint)eMailAction;

            NetWork.Instance.SendProtocol(kPro);

        }
        /// <summary>
        /// 邮件状态改变通知
        /// </summary>
        /// <param name="data"></param>
        public void SeLC_MailStateNtf(SeLC_MailStateNtf data)
        {
            // Notifications that arrive before the first mail list are dropped, and so are those
            // for GUIDs not in the Mail_System bucket.
            if (!MailSystemMgr.Instance.MailDic.ContainsKey(MailSystemMgr.MailType.Mail_System))
            {
                Log.Debug("还未进行初始化邮件的MailDic！就改变邮件状态了");
                return;
            }
            if (MailSystemMgr.Instance.MailDic[MailSystemMgr.MailType.Mail_System].ContainsKey(data.uMailGUID))
            {
                MailSystemMgr.MailState eMailState = GetState(data.iState);
                // The stored state changes before the UI check, so it stays current with the
                // window closed; in that case the lock, handlers, reply count and hint are left
                // untouched.
                MailSystemMgr.Instance.MailDic[MailSystemMgr.MailType.Mail_System][data.uMailGUID].m_eMailState = eMailState;

                if (!UISystem.IsUIExist<MailSystem>())
                {
                    return ;
                }
                //操作标记true 可以操作
                MailSystemMgr.Instance.CanOperater = true;
                ///获取到状态改变
                switch (eMailState)
                {
                    case MailSystemMgr.MailState.Readed:
                        MailSystemMgr.Instance.BeReadedMail(data.uMailGUID, MailSystemMgr.MailType.Mail_System);
                        break;
                    case MailSystemMgr.MailState.Geted:
                        MailSystemMgr.Instance.BeGetedMail(data.uMailGUID, MailSystemMgr.MailType.Mail_System);
                        break;
                    case MailSystemMgr.MailState.Deleted:
                        MailSystemMgr.Instance.BeDeletedMail(data.uMailGUID, MailSystemMgr.MailType.Mail_System);
                        break;
                    // UnRead and None land here and are only logged, but ActionTips and the hint
                    // refresh below still run.
                    default:
                        Log.Debug("邮件状态更改有问题！！");
                        break;
                }
                //发出提示
                MailSystemMgr.Instance.ActionTips(eMailState);
                MailSystemMgr.Instance.SetMailNumHintPic();
            }

        }
        /// <summary>
        /// 邮件通知
        /// </summary>
        /// <param name="data"></param>
        public void SeLC_MailNtf(SeLC_MailNtf data)
        {
            // With an existing bucket, only GUIDs not yet stored are added, so known mails keep
            // their current state. Otherwise the whole dictionary is cleared and a fresh
            // Mail_System bucket is filled.
            if (MailSystemMgr.Instance.MailDic.ContainsKey(MailSystemMgr.MailType.Mail_System))
            {
                // data.kMails must hold at least iMailCount entries.
                for (int i = 0; i < data.iMailCount; i++)
                {
                    if (!MailSystemMgr.Instance.MailDic[MailSystemMgr.MailType.Mail_System].ContainsKey(data.kMails[i].uMailGUID))
                    {
                        MailSystemMgrDicAdd(data, i);
                    }
                }
            }
            else
            {
                MailSystemMgr.Instance.MailDic.Clear();
                MailSystemMgr.Instance.MailDic[MailSystemMgr.MailType.Mail_System] = new Dictionary<ulong, MailInfo>();
                for (int i = 0; i < data.iMailCount; i++)
                {
                    MailSystemMgrDicAdd(data, i);
                }
            }
            // The hint counts mails regardless of order, so running it before the sort gives the
            // same result.
            MailSystemMgr.Instance.SetMailNumHintPic();
            MailSystemMgr.Instance.SortDictionary();
        }
        /// <summary>
        /// 把邮件加进的入MailInfo里进行数据管理
        /// </summary>
        /// <param name="data"></param>
        /// <param name="i"></param>
        private void MailSystemMgrDicAdd(SeLC_MailNtf data, int i)
        {
            //添加的时候就做判断是否已经被取了东西或者是删除了
            if (GetState(data.kMails[i].iState) == MailSystemMgr.MailState.Deleted || GetState(data.kMails[i].iState) == MailSystemMgr.MailState.None)
            {
                return;
            }
            // Deleted mails and unknown states were returned above and never enter the dictionary.
            // The send and expire times are cast to Int32 from the message fields.
            MailInfo info = new MailInfo();
            info.SetMailInfo(data.kMails[i].uMailGUID,
                (Int32)data.kMails[i].uSendTime,
                (Int32)data.kMails[i].uExpireTime,
                GetState(data.kMails[i].iState),
                data.kMails[i].acFromName,
                data.kMails[i].acTitle,
                data.kMails[i].acMsg,
                MailSystemMgr.MailType.Mail_System
            );

            // acAttachment is parsed as JSON into a list of MailItemInfo.
            List<MailItemInfo> kMailItem=JsonMapper.ToObject<List<MailItemInfo>>(data.kMails[i].acAttachment);

            // Items are attached only when the list is non-empty and the mail hasn't been
            // collected; in every other case InitMailItem is not called.
            if(null!=kMailItem && GetState(data.kMails[i].iState)!=MailSystemMgr.MailState.Geted && kMailItem.Count>0)
            {
            info.InitMailItem(kMailItem);
            }
            // The indexer would overwrite an existing GUID, but SeLC_MailNtf calls this only for
            // new GUIDs or a freshly created bucket.
            MailSystemMgr.Instance.MailDic[MailSystemMgr.MailType.Mail_System][data.kMails[i].uMailGUID] = info;

        }

        /// <summary>
        /// 0 means unread. Otherwise the bits are tested from highest to lowest, so Deleted (4)
        /// beats Geted (2), which beats Readed (1). Example: 6 gives Deleted, 3 gives Geted, and 8
        /// has none of these bits, so it is logged and gives None.
        /// </summary>
        private MailSystemMgr.MailState GetState(int i)
        {
            if (i == 0)
            {
                return MailSystemMgr.MailState.UnRead;
            }
            else if ((i & 4) == 4)
            {
                return MailSystemMgr.MailState.Deleted;
            }
            else if ((i & 2) == 2)
            {
                return MailSystemMgr.MailState.Geted;
            }
            else if ((i & 1) == 1)
            {
                return MailSystemMgr.MailState.Readed;
            }
            Log.Debug("State i有问题 i="+i);
            return MailSystemMgr.MailState.None;
        }
    }
}
