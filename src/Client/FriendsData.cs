/*
 * Holds the client's friend state in static members, so every caller shares one copy: the friend
 * list, the sent and received application lists, search results, PVP challenge invitations, two
 * notification flags and an error type. The list properties return the stored lists themselves.
 * The Add methods skip entries that are already present. The Check methods scan by uAccountID.
 * FirendShowErr hides the PVP invite panel if one is open.
 */
namespace Client
{
    using System.Collections.Generic;

    /// <summary>
    /// 好友数据类
    /// </summary>
    internal class FriendsData
    {
        public static int FRIENDUPPERNUM = 50;
        /// <summary>
        /// Written only by AddFriendNum and read only by GetFriendNum; nothing here ties it to
        /// m_FriendList.Count, so the two values can differ.
        /// </summary>
        private static int m_FriendNum = 0;
        private static List<FriendInfo> m_FriendList = new List<FriendInfo>();
        private static List<FriendInfo> m_SendApplyList = new List<FriendInfo>();
        private static List<FriendInfo> m_ReceiveApplyList = new List<FriendInfo>();
        private static List<FriendInfo> m_SearchList = new List<FriendInfo>();

        /// <summary>
        /// Pending PVP challenge invitations. The ChallengeInfo setter can swap in another list,
        /// and any reference taken earlier from the getter then still points at the old list.
        /// </summary>
        private static List<PVPInviteInfo> m_ChallengeInfo = new List<PVPInviteInfo>();

        private static PVPInviteInfo challenge = new PVPInviteInfo();
        private static uint sendChallengePlayerID = 0;

        /// <summary>
        /// Both flags are read and written by callers. Within this class only RemoveSendApplyList
        /// changes one of them (it clears hasNewSend), and ClearAllList leaves both untouched.
        /// </summary>
        private static bool hasNewReceive = false;
        private static bool hasNewSend = false;

        private static Enum_Error_Type errorType = Enum_Error_Type.Normal;

        public static bool HasNewReceive
        {
            get
            {
                return hasNewReceive;
            }
            set
            {
                hasNewReceive = value;
            }

        }

        public static bool HasNewSend
        {
            get
            {
                return hasNewSend;
            }
            set
            {
                hasNewSend = value;
            }
        }

        public static Enum_Error_Type ErrorType
        {
            get
            {
                return errorType;
            }
            set
            {
                errorType = value;
            }
        }

        public static uint SendChallengePlayerID
        {
            get
            {
                return sendChallengePlayerID;
            }
            set
            {
                sendChallengePlayerID = value;
            }
        }

        public static PVPInviteInfo Challenge
        {
            get
            {
                return challenge;
            }
            set
            {
                challenge = value;
            }
        }

        public static List<PVPInviteInfo> ChallengeInfo
        {
            get
            {
                return m_ChallengeInfo;
            }

            set
            {
                m_ChallengeInfo = value;
                
            }
        }

        /// <summary>
        /// These getters hand out the stored list itself, so a caller that adds or removes items
        /// changes the shared state directly.
        /// </summary>
        public static List<FriendInfo> SearchList
        {
            get
            {
                return m_SearchList;
            }
        }

        /// <summary>
        /// 好友列表
        /// </summary>
        public static List<FriendInfo> FriendList
        {
            get
            {
                return m_FriendList;
            }           
        }

        /// <summary>
        /// 已发送申请列表
        /// </summary>
        public static List<FriendInfo> SendApplyList
        {
            get
            {
                return m_SendApplyList;
            }
        }

        /// <summary>
        ///  已接收申请列表
        /// </summary>
        public static List<FriendInfo> ReceiveApplyList
        {
            get
            {
                return m_ReceiveApplyList;
            }
        }


        /// <summary>
        /// 清除一切List列表数据
        /// </summary>
        public static void ClearAllList()
        {
            // Leaves m_SearchList, m_FriendNum, both flags, Challenge and SendChallengePlayerID
            // unchanged; search results are cleared separately by ClearSearchList.
            m_SendApplyList.Clear();
            m_ReceiveApplyList.Clear();
            m_FriendList.Clear();
            m_ChallengeInfo.Clear();
        }

        /// <summary>
        /// 添加好友列表
        /// </summary>
        /// <param name="temp"></param>
        public static void AddFriendList(FriendInfo temp)
        {
            // Contains compares with FriendInfo's own equality, so a second entry with the same
            // uAccountID is still added unless that equality treats the two as equal.
            if (!m_FriendList.Contains(temp))
            {
                m_FriendList.Add(temp);
            }
        }

        /// <summary>
        /// 添加发送申请好友列表
        /// </summary>
        /// <param name="temp"></param>
        public static void AddSendApplyList(FriendInfo temp)
        {
            if (!m_SendApplyList.Contains(temp))
            {
                m_SendApplyList.Add(temp);
            }
        }

        /// <summary>
        ///  移除发送申请好友列表
        /// </summary>
        public static void RemoveSendApplyList()
        {
            // Removes only the last entry, the one appended most recently by AddSendApplyList. On
            // an empty list nothing happens and hasNewSend keeps its value.
            if (m_SendApplyList.Count != 0)
            {
                m_SendApplyList.RemoveAt(m_SendApplyList.Count - 1);
                hasNewSend = false;
            }
        }

        /// <summary>
        /// 去除已添加过的好友-发送申请
        /// </summary>
        /// <param name="id"></param>
        public static void RemoveHasAdd(uint id)
        {
            for (int i = 0; i < m_SendApplyList.Count; i++) 
            {
                if (m_SendApplyList[i].uAccountID == id)
                {
                    m_SendApplyList.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// 添加接收申请好友列表
        /// </summary>
        /// <param name="temp"></param>
        public static void AddReceiveApplyList(FriendInfo temp)
        {
            if (!m_ReceiveApplyList.Contains(temp))
            {
                m_ReceiveApplyList.Add(temp);
            }
        }

        /// <summary>
        /// 添加搜索到的好友信息
        /// </summary>
        /// <param name="temp"></param>
        public static void AddSearchList(FriendInfo temp)
        {
            // Unlike the other Add methods, duplicates here are judged by acPlayerName: a result
            // whose name is already listed is dropped, even if its other fields differ.
            foreach (FriendInfo friend in m_SearchList)
            {
                if (friend.acPlayerName == temp.acPlayerName)
                {
                    return;
                }
            }

            m_SearchList.Add(temp);
        }

        /// <summary>
        /// 清除搜索数据
        /// </summary>
        public static void ClearSearchList()
        {
            m_SearchList.Clear();
        }

        /// <summary>
        /// 设置好友数量
        /// </summary>
        /// <param name="num"></param>
        public static void AddFriendNum(int num)
        {
            // Overwrites the stored count rather than adding to it; for example, AddFriendNum(3)
            // followed by AddFriendNum(5) leaves 5.
            m_FriendNum = num;
        }

        /// <summary>
        /// 获取好友数量
        /// </summary>
        /// <returns></returns>
        public static int GetFriendNum()
        {
            return m_FriendNum;
        }

        /// <summary>
        /// 查找发送申请列表中该id的位置，没有时返回1000
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static int CheckSendApplyList(uint id)
        {
            // A match at index 0 returns 0, so absence must be tested as equal to 1000, not as
            // zero or a negative value.
            for (int i = 0; i < m_SendApplyList.Count; i++)
            {
                if (m_SendApplyList[i].uAccountID == id)
                {
                    return i;
                }
            }

            return 1000;
        }

        /// <summary>
        /// 检查发送列表中是否有该id的好友
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool CheckSendList(uint id)
        {
            // Same scan as CheckSendApplyList, but it reports only whether a match exists.
            for (int i = 0;i<m_SendApplyList.Count;++i)
            {
                if(m_SendApplyList[i].uAccountID == id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 检查好友列表中是否有该id的好友
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool CheckExistList(uint id)
        {
            for (int i = 0; i < m_FriendList.Count; ++i)
            {
                if (m_FriendList[i].uAccountID == id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 检查给列表中已有的好友并且移除
        /// </summary>
        /// <param name="list"></param>
        /// <param name="id"></param>
        public static void ClearHasAddList(List<FriendInfo> list, uint id)
        {
            // Edits the list passed in, in place, so it works on any FriendInfo list, such as the
            // ones returned by SearchList or ReceiveApplyList.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].uAccountID == id)
                {
                    list.RemoveAt(i);
                }
            }
        }

        #region onError函数

        public static void FirendShowErr()
        {
            // The existence check comes first so that GetUI is called only when the invite panel
            // has been created; otherwise the method does nothing.
            if (UISystem.IsUIExist<PVPChallgeInviteUI>())
            {
                UISystem.GetUI<PVPChallgeInviteUI>().Hide();
            }
        }
        #endregion

    }
}
