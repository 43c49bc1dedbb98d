/*
 * Holds the client's chat state in static fields: four channel message lists (world, union,
 * private, system), a record list that holds those same four lists in that order, a short list of
 * recent private-chat names, the banned-word list, the input text and the barrage switch.
 * InitChatData loads the banned words and rebuilds the record. AddMessageList routes each incoming
 * message to its channel list, trims that list and passes the message to the open chat and marquee
 * UI through SetMessage. AddHistoryChat refills the channel lists from a saved record, and
 * WriteChatData hands saving to the persistence manager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using System.IO;

namespace Client
{

    class ChatData
    {
        private static bool isError = false;

        private static bool isSendOrReceive = false; // 是否是发送还是接收

        private static string m_Input = string.Empty;

        public static bool isBarrageOpen = true;
        /// <summary>
        /// Holds one counter per channel, appended by InitChatData; no other code in this class
        /// reads or changes it.
        /// </summary>
        public static List<int> MessageNum { get; set; } = new List<int>();

        /// <summary>
        /// Returns the live list that SetBannedWords fills with one entry per non-empty line of the
        /// BannedWords resource, so callers see later reloads.
        /// </summary>
        public static List<string> LtBannedWords { get { return ltBannedWords; } }
        private static List<string> ltBannedWords = new List<string>();

        public static bool IsError
        {
            get
            {
                return isError;
            }

            set
            {
                isError = value;
            }
        }

        public static bool IsSendOrReceive
        {
            get
            {
                return isSendOrReceive;
            }

            set
            {
                isSendOrReceive = value;
            }
        }

        /// <summary>
        /// Indexes 0 to 3 are the world, union, private and system lists, and they are the same
        /// objects as the channel fields, so a message added to a channel also shows up here.
        /// </summary>
        public static List<List<ChatMessageInfo>> ChatInfoRecord { get { return m_ChatInfoRecord; } }
        private static List<List<ChatMessageInfo>> m_ChatInfoRecord = new List<List<ChatMessageInfo>>();

        //消息
        public static List<ChatMessageInfo> WorldChat { get { return m_WorldChat; } }//世界
        private static List<ChatMessageInfo> m_WorldChat = new List<ChatMessageInfo>();

        public static List<ChatMessageInfo> UnionChat { get { return m_UnionChat; } }//工会
        private static List<ChatMessageInfo> m_UnionChat = new List<ChatMessageInfo>();

        public static List<ChatMessageInfo> PrivateChat { get { return m_PrivateChat; } }//私聊
        private static List<ChatMessageInfo> m_PrivateChat = new List<ChatMessageInfo>();

        public static List<ChatMessageInfo> SystemNotice { get { return m_SystemNotice; } }//系统公告
        private static List<ChatMessageInfo> m_SystemNotice = new List<ChatMessageInfo>();

        //当前查看的玩家信息
        private static CheckPlayerInfo m_CheckPlayer = new CheckPlayerInfo();

        //记录玩家私聊的人物
        private static List<string> m_PrivateName = new List<string>();

        #region inputLabel

        /// <summary>
        /// Stores the text of the chat input so it can be read back later with GetInputLabel.
        /// </summary>
        public static void SetInputLabel(string str)
        {
            m_Input = str;
        }

        public static string GetInputLabel()
        {
            return m_Input;

        }

        #endregion

        #region 玩家名字储存
        /// <summary>
        /// Keeps the recent private-chat names in order, oldest first, with no duplicates. Example:
        /// with 7 names held, adding a new one drops the oldest and leaves 7; adding a name that is
        /// already held drops the oldest, then removes the old copy and appends the name, leaving
        /// 6.
        /// </summary>
        public static void AddName(string name)
        {
            if (m_PrivateName.Count > 6)
            {
                m_PrivateName.RemoveAt(0);
            }

            if (m_PrivateName.Contains(name))
            {
                m_PrivateName.Remove(name);
            }

            m_PrivateName.Add(name);
        }

        /// <summary>
        /// Returns the live list, so changes made by the caller affect AddName and CheckItem.
        /// </summary>
        public static List<string> GetPaivateName()
        {
            return m_PrivateName;
        }

        public static bool CheckItem(string item)
        {
            return m_PrivateName.Contains(item);
        }

        #endregion

        #region 当前查看玩家信息

        public static void SetCheckPlayerInfo(CheckPlayerInfo temp)
        {
            m_CheckPlayer = temp;
        }

        public static CheckPlayerInfo GetCheckPlayer()
        {
            return m_CheckPlayer;
        }

        #endregion

        /// <summary>
        /// Must run before messages arrive: it clears the four channels and puts them back into the
        /// record in world, union, private, system order, which is the order AddHistoryChat relies
        /// on.
        /// </summary>
        public static void InitChatData()
        {
            SetBannedWords();

            m_WorldChat.Clear();
            m_UnionChat.Clear();
            m_PrivateChat.Clear();
            m_SystemNotice.Clear();

            m_ChatInfoRecord.Clear();

            m_ChatInfoRecord.Add(m_WorldChat);
            m_ChatInfoRecord.Add(m_UnionChat);
            m_ChatInfoRecord.Add(m_PrivateChat);
            m_ChatInfoRecord.Add(m_SystemNotice);

            // Appends one zero counter for each of the four channels.
            for (int i = 0; i < 4; i++)
            {
                MessageNum.Add(0);
            }
        }

        public static void SetBannedWords()
        {
            ltBannedWords.Clear();
            // The list is cleared before loading, so a missing resource leaves no banned words at
            // all.
            TextAsset temp = Resources.Load("BannedWords", typeof(TextAsset)) as TextAsset;
            if (temp == null)
            {
                Log.Error("can't open TextFilter file from resource");
                return;
            }

            StreamReader sr = new StreamReader(new MemoryStream(temp.bytes), Encoding.UTF8);

            string line = null;

            while ((line = sr.ReadLine()) != null)
            {
                // Blank lines are skipped, so the empty string never becomes a banned word.
                if (line.Length == 0)
                {
                    continue;
                }

                ltBannedWords.Add(line);

            }
            sr.Close();

            // The asset is unloaded once its lines are copied, because the list keeps only the
            // strings.
            Resources.UnloadAsset(temp);
        }

        #region Chat_wnd

        public static bool GetBarrageStae()
        {
            return isBarrageOpen;
        }

        public static void ChangeBarrageState(bool bOpen)
        {
            isBarrageOpen = bOpen;
        }


        public static void AddMessageList(ChatMessageInfo temp)
        {
            // A message whose type is not one of the four listed cases is dropped and is not
            // shown.
            switch ((Enum_Chat_Type)temp.uType)
            {
                case Enum_Chat_Type.World:
                    CheckMessageLength(m_WorldChat);
                    m_WorldChat.Add(temp);
                    SetMessage(temp);
                    break;
                case Enum_Chat_Type.Union:
                    CheckMessageLength(m_UnionChat);
                    m_UnionChat.Add(temp);
                    SetMessage(temp);
                    break;
                case Enum_Chat_Type.Private:
                    CheckMessageLength(m_PrivateChat);
                    m_PrivateChat.Add(temp);
                    SetMessage(temp);
                    break;
                // System messages go into both the system list and the world list, and each list
                // is trimmed first.
                case Enum_Chat_Type.System:
                    CheckMessageLength(m_SystemNotice);
                    CheckMessageLength(m_WorldChat);
                    m_WorldChat.Add(temp);
                    m_SystemNotice.Add(temp);
                    SetMessage(temp);
                    break;
            }
        }

        /// <summary>
        /// 设置文字
        /// </summary>
        /// <param name="temp"></param>
        private static void SetMessage(ChatMessageInfo temp)
        {
            //当前信息
            if (UISystem.IsUIExist<UIChat>())
                UISystem.GetUI<UIChat>().SetTextList(temp);
            //副本弹幕
            if (UISystem.IsUIExist<PlayerDateUI>() && temp.uType == (int)Enum_Chat_Type.World)
            {
                // Barrage text is shown only while a PlayerDateUI and the marquee are open, the
                // switch is on and the message is a world message, so system messages stored in
                // the world list are not shown this way. Another player's message is always shown;
                // the local player's own message is shown only above level 6.
                if (UISystem.IsUIExist<UINoticeMarquee>() && isBarrageOpen)
                {
                    if (temp.uAccountID != Singleton<CharacterDataMgr>.Instance.GetAccountID())
                    {
                        UISystem.GetUI<UINoticeMarquee>().SetBarrageMsg(temp.acMsg);
                    }
                    else
                    {
                        if (Singleton<CharacterDataMgr>.Instance.GetLevel() > 6)
                            UISystem.GetUI<UINoticeMarquee>().SetBarrageMsg(temp.acMsg);
                    }
                }
            }
        }

        /// <summary>
        /// 储存上限50条
        /// </summary>
        /// <param name="temp"></param>
        private static void CheckMessageLength(List<ChatMessageInfo> temp)
        {
            // Drops at most one oldest entry, and only when Count is above 50. Callers run it
            // before each Add, so a list at 51 drops to 50 and goes back to 51.
            if (temp.Count > 50)
            {
                temp.RemoveAt(0);
            }
        }

        /// <summary>
        /// 添加历史记录
        /// </summary>
        /// <param name="chatInfoRecord"></param>
        public static void AddHistoryChat(List<List<ChatMessageInfo>> chatInfoRecord)
        {
            // Copies the loaded lists into the channel lists in place, so the record and the
            // channel lists stay the same objects. A null argument is ignored.
            if (chatInfoRecord != null)
            {
                // Fixed channel order that matches the record indexes set up by InitChatData.
                List<ChatMessageInfo>[] channels = { m_WorldChat, m_UnionChat, m_PrivateChat, m_SystemNotice };
                // Copying the argument first keeps it usable even when the caller passes
                // ChatInfoRecord itself, which is cleared on the next line.
                List<List<ChatMessageInfo>> loaded = new List<List<ChatMessageInfo>>(chatInfoRecord);
                m_ChatInfoRecord.Clear();
                for (int i = 0; i < channels.Length; i++)
                {
                    // Each source list is copied before the channel is cleared, so passing a
                    // channel list as its own source does not empty it. A missing or null entry
                    // leaves that channel empty, and entries after the fourth are ignored.
                    List<ChatMessageInfo> src = (i < loaded.Count && loaded[i] != null) ? new List<ChatMessageInfo>(loaded[i]) : null;
                    channels[i].Clear();
                    if (src != null)
                        channels[i].AddRange(src);
                    m_ChatInfoRecord.Add(channels[i]);
                }
            }
        }

        /// <summary>
        /// 储存聊天
        /// </summary>
        public static void WriteChatData()
        {
            // Saving is passed to the persistence manager, which is handed false as its only
            // argument.
            Singleton<PersistenceDataMgr>.Instance.WriteChatMessage(false);
        }
        #endregion
    }
}
