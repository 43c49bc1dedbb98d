/*
 * Decodes client-to-server messages and defines the request types they carry. ProcessData reads
 * the command ID from a raw buffer and picks the matching request class. That class fills its
 * fields from a reader positioned past the header, and the result is handed to an OnRecvProtocol
 * overload. The base class's overloads do nothing, so a subclass of SeCSProtocol overrides only
 * the requests it handles. Each request class sets its command ID in its constructor. Its ToStream
 * writes the header ID and Flag, then its fields in the same order FromStream reads them back, so
 * the two methods must change together.
 */
namespace Protocol
{
    //----------------------------------------------------
    public abstract class SeCSProtocol
    {
        //----------------------------------------------------
        protected SeCSProtocol()
        {
        }

        /// <summary>
        /// 查询排行版
        /// </summary> 
        //----------------------------------------------------
        public virtual void OnRecvProtocol(SeCS_QueryToplist data)
        {
        }
        /// <summary>
        /// 查询好友列表
        /// </summary> 
        //----------------------------------------------------
        public virtual void OnRecvProtocol(SeCS_QueryFriendList data)
        {
        }
        /// <summary>
        /// 根据玩家ID添加好友
        /// </summary> 
        //----------------------------------------------------
        public virtual void OnRecvProtocol(SeCS_AddFriendByID data)
        {
        } 
        /// <summary>
        /// 根据玩家昵称添加好友
        /// </summary> 
        //----------------------------------------------------
        public virtual void OnRecvProtocol(SeCS_AddFriendByName data)
        {
        }
        /// <summary>
        /// 添加好友响应
        /// </summary> 
        //----------------------------------------------------
        public virtual void OnRecvProtocol(SeCS_AddFriendResponse data)
        {
        }
        /// <summary>
        /// 删除好友
        /// </summary> 
        //----------------------------------------------------
        public virtual void OnRecvProtocol(SeCS_DeleteFriend data)
        {
        }
        /// <summary>
        /// 查询玩家详细信息
        /// </summary> 
        //----------------------------------------------------
        public virtual void OnRecvProtocol(SeCS_QueryPlayerInfo data)
        {
        }
        /// <summary>
        /// 查询玩家详细信息
        /// </summary> 
        //----------------------------------------------------
        public virtual void OnRecvProtocol(SeCS_QueryPlayerInfoByName data)
        {
        }
        /// <summary>
        /// 查询排行版
        /// </summary> 
        //----------------------------------------------------
        public virtual void OnRecvProtocol(SeCS_QueryToplistByType data)
        {
        }
        /// <summary>
        /// 请求高级Boss的信息
        /// </summary> 
        //----------------------------------------------------
        public virtual void OnRecvProtocol(SeCS_ChallengeBossInfo data)
        {
        }
        /// <summary>
        /// 查询个人排行版
        /// </summary> 
        //----------------------------------------------------
        public virtual void OnRecvProtocol(SeCS_QuerySelfToplistByType data)
        {
        }
        /// <summary>
        /// 请求联盟信息
        /// </summary> 
        //----------------------------------------------------
        public virtual void OnRecvProtocol(SeCS_QueryCurLeagueInfo data)
        {
        }

        //----------------------------------------------------
        public bool ProcessData(byte[] bytes)
        {
            // The header is built from the whole buffer, and only its ID is used here, to choose
            // the request type.
            ProtocolHeader header = new ProtocolHeader(bytes);
            // The reader wraps the same buffer from offset zero, header included. Each FromStream
            // seeks past the header itself, so nothing is skipped here.
            ProtocolReader r = new ProtocolReader(new System.IO.MemoryStream(bytes));
            // Overload resolution on the declared type of each local picks the matching
            // OnRecvProtocol. A new command therefore needs a case here, a request class and a
            // virtual overload.
            switch ((SeCSCmd)header.ID)
            {
                // A query with no payload: FromStream only seeks past the header, and the handler
                // still runs.
                case SeCSCmd.CMD_CS_QUERYTOPLIST:
                    {
                        SeCS_QueryToplist data = new SeCS_QueryToplist();
                        data.FromStream(r);
                        // Called only after FromStream returns, so the handler sees the decoded
                        // fields.
                        OnRecvProtocol(data);
                    }
                    break;
                case SeCSCmd.CMD_CS_QUERYFRIENDLIST:
                    {
                        // Same shape as the toplist case: the request has no fields, so the
                        // command ID alone carries the meaning.
                        SeCS_QueryFriendList data = new SeCS_QueryFriendList();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeCSCmd.CMD_CS_ADDFRIENDBYID:
                    {
                        SeCS_AddFriendByID data = new SeCS_AddFriendByID();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeCSCmd.CMD_CS_ADDFRIENDBYNAME:
                    {
                        SeCS_AddFriendByName data = new SeCS_AddFriendByName();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeCSCmd.CMD_CS_ADDFRIENDRESPONSE:
                    {
                        SeCS_AddFriendResponse data = new SeCS_AddFriendResponse();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeCSCmd.CMD_CS_DELETEFRIEND:
                    {
                        SeCS_DeleteFriend data = new SeCS_DeleteFriend();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeCSCmd.CMD_CS_QUERYPLAYERINFO:
                    {
                        SeCS_QueryPlayerInfo data = new SeCS_QueryPlayerInfo();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeCSCmd.CMD_CS_QUERYPLAYERINFOBYNAME:
                    {
                        SeCS_QueryPlayerInfoByName data = new SeCS_QueryPlayerInfoByName();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeCSCmd.CMD_CS_QUERYTOPLISTBYTYPE:
                    {
                        SeCS_QueryToplistByType data = new SeCS_QueryToplistByType();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeCSCmd.CMD_CS_CHALLENGEBOSSINFO:
                    {
                        SeCS_ChallengeBossInfo data = new SeCS_ChallengeBossInfo();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeCSCmd.CMD_CS_QUERYSELFTOPLISTBYTYPE:
                    {
                        SeCS_QuerySelfToplistByType data = new SeCS_QuerySelfToplistByType();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeCSCmd.CMD_CS_QUERYCURLEAGUEINFO:
                    {
                        SeCS_QueryCurLeagueInfo data = new SeCS_QueryCurLeagueInfo();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                // Any ID without a case here returns false, including a SeCSCmd value that is
                // simply not listed. No payload is read and no handler is called, so the caller
                // can tell unhandled messages apart.
                default:
                    return false;
            }
            // True means a handler was called, not that it accepted the request, since the
            // overloads return nothing.
            return true;
        }
    }

    /// <summary>
    /// 查询排行版
    /// </summary>
    //----------------------------------------------------
    public class SeCS_QueryToplist : IProtocol
    {
        //----------------------------------------------------
        public SeCS_QueryToplist()
        {
            // The command ID is fixed at construction. ToStream writes it first so the receiver's
            // switch routes the message to this class.
            kHeader = new ProtocolHeader((ushort)SeCSCmd.CMD_CS_QUERYTOPLIST);
        }

        //---------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            // Only the header's ID and Flag are written, in that order. These bytes must take up
            // HeadSize so that FromStream's seek lands on the payload.
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
        }

        public override void FromStream(ProtocolReader r)
        {
            // Seeking from Begin makes the read independent of where the stream was left. It does
            // assume the stream starts at the header, as the reader built in ProcessData does.
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
        }
    }
    /// <summary>
    /// Like SeCS_QueryToplist, a request with no fields: the header alone is the whole message.
    /// </summary>
    public class SeCS_QueryFriendList : IProtocol
    {
        //----------------------------------------------------
        public SeCS_QueryFriendList()
        {
            kHeader = new ProtocolHeader((ushort)SeCSCmd.CMD_CS_QUERYFRIENDLIST);
        }

        //---------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
        }

        public override void FromStream(ProtocolReader r)
        {
            // With no fields to read, the seek is the only effect, leaving the reader at the end
            // of the header.
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
        }
    }
    /// <summary>
    /// 根据玩家ID添加好友
    /// </summary>
    public class SeCS_AddFriendByID : IProtocol
    {
        /// <summary>
        /// Account ID of the player to add, the only payload field, read right after the header.
        /// </summary>
        public uint                     uAccountID;

        //----------------------------------------------------
        public SeCS_AddFriendByID()
        {
            kHeader = new ProtocolHeader((ushort)SeCSCmd.CMD_CS_ADDFRIENDBYID);
        }

        //---------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            w.Write(uAccountID);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
            // The one read after the seek, so the buffer must hold at least the header plus this
            // uint.
            uAccountID = r.ReadUInt32();
        }
    }

    /// <summary>
    /// 根据玩家昵称添加好友
    /// </summary>
    public class SeCS_AddFriendByName : IProtocol
    {
        /// <summary>
        /// Player nickname to add. It is sent in a slot of width 32, so WriteString and ReadString
        /// use the same width.
        /// </summary>
        public string                   acPlayerName = string.Empty;

        //----------------------------------------------------
        public SeCS_AddFriendByName()
        {
            kHeader = new ProtocolHeader((ushort)SeCSCmd.CMD_CS_ADDFRIENDBYNAME);
        }

        //---------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            // The width 32 must match ReadString(32) in FromStream, or any field after it would be
            // read from the wrong place. Here it is the last field.
            w.WriteString(acPlayerName, 32);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
            // Replaces the empty default with whatever ReadString returns for the 32-wide slot.
            acPlayerName = r.ReadString(32);
        }
    }

    /// <summary>
    /// 添加好友响应（同意或者拒绝）
    /// </summary>
    public class SeCS_AddFriendResponse        : IProtocol
    {
        public uint                     uAccountID;
        /// <summary>
        /// Agree-or-refuse flag, sent as a ushort rather than a bool. FromStream reads it back with
        /// ReadUInt16, so both sides must keep the 16-bit type.
        /// </summary>
        public ushort                   bAgree;

        //----------------------------------------------------
        public SeCS_AddFriendResponse()
        {
            kHeader = new ProtocolHeader((ushort)SeCSCmd.CMD_CS_ADDFRIENDRESPONSE);
        }

        //---------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            w.Write(uAccountID);
            // Written after uAccountID. With uAccountID 1001 and bAgree 1, the payload after the
            // header is 1001 then 1, and FromStream reads them in that order.
            w.Write(bAgree);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
            uAccountID = r.ReadUInt32();
            // Read second, after the account ID. Swapping these two reads would mix the bytes of
            // both fields.
            bAgree = r.ReadUInt16();
        }
    }

    /// <summary>
    /// 删除好友
    /// </summary>
    public class SeCS_DeleteFriend : IProtocol
    {
        /// <summary>
        /// Account ID of the friend to remove, the only payload field.
        /// </summary>
        public uint                     uAccountID;

        //----------------------------------------------------
        public SeCS_DeleteFriend()
        {
            kHeader = new ProtocolHeader((ushort)SeCSCmd.CMD_CS_DELETEFRIEND);
        }

        //---------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            // Payload layout is the same as SeCS_AddFriendByID; only the command ID in the header
            // tells the two apart.
            w.Write(uAccountID);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
            uAccountID = r.ReadUInt32();
        }
    }

    /// <summary>
    /// 查询玩家详细信息
    /// </summary>
    public class SeCS_QueryPlayerInfo : IProtocol
    {
        /// <summary>
        /// Account ID whose details are requested.
        /// </summary>
        public uint                     uAccountID;

        //----------------------------------------------------
        public SeCS_QueryPlayerInfo()
        {
            kHeader = new ProtocolHeader((ushort)SeCSCmd.CMD_CS_QUERYPLAYERINFO);
        }

        //---------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            w.Write(uAccountID);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
            // Reads the single uint that ToStream wrote after the header.
            uAccountID = r.ReadUInt32();
        }
    }
    /// <summary>
    /// 查询玩家详细信息
    /// </summary>
    public class SeCS_QueryPlayerInfoByName : IProtocol
    {
        /// <summary>
        /// Nickname used to look up the player instead of an account ID. It uses the same 32-wide
        /// string slot as SeCS_AddFriendByName.
        /// </summary>
        public string                   acPlayerName = string.Empty;

        //----------------------------------------------------
        public SeCS_QueryPlayerInfoByName()
        {
            kHeader = new ProtocolHeader((ushort)SeCSCmd.CMD_CS_QUERYPLAYERINFOBYNAME);
        }

        //---------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            // Must keep width 32 to match ReadString(32) below.
            w.WriteString(acPlayerName, 32);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
            // Reads exactly the width-32 slot written by ToStream. Any bytes after it in the
            // buffer are left unread and ignored by ProcessData.
            acPlayerName = r.ReadString(32);
        }
    }
}
