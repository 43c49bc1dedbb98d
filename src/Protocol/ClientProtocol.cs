/*
 * Defines the request messages a client sends, one class per command in SeCLCmd, each derived from
 * IProtocol. Every constructor stamps kHeader with its command ID, so a caller only needs to fill
 * the body fields. ToStream writes the header ID and Flag, then the body fields in a fixed order.
 * FromStream seeks to the absolute offset HeadSize and reads the same fields in the same order.
 * Because the fields carry no names or lengths, the writer and reader of each class must agree
 * exactly on field order and field types, and on the widths given for strings.
 */
namespace Protocol
{
    /// <summary>
    /// 客户端进入房间
    /// </summary>
    public class SeCL_TeamReady : IProtocol
    {
        /// <summary>
        /// Set by the constructor. If a caller assigns null here, the next ToStream or FromStream
        /// call throws when it dereferences the field.
        /// </summary>
        public SeGameInit                   kInitData;

        /// <summary>
        /// Only the header is fixed here. The body fields keep their defaults until the sender sets
        /// them or FromStream fills them.
        /// </summary>
        public SeCL_TeamReady()
        {
            // Each message's header ID comes from its command enum. ProcessData switches on that
            // ID to pick the class that parses the body.
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_TEAMREADY);
            // FromStream calls into this same instance, so a received message reuses the object
            // the constructor made.
            kInitData = new SeGameInit();
        }

        //---------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            // Writes the ID first and the Flag second. FromStream skips this pair with a single
            // seek to HeadSize.
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            // The whole game-init payload follows the header directly. FromStream reads it back at
            // the same point, so nothing may be inserted between them on one side only.
            kInitData.ToStream(w);
        }

        /// <summary>
        /// Used on the receiving side: construct the object, then call this with a reader over the
        /// bytes of one message.
        /// </summary>
        public override void FromStream(ProtocolReader r)
        {
            // Seeks to absolute offset 4, past the two header fields that ToStream writes first,
            // so the body is read the same way wherever the stream was left. The message must
            // start at offset 0 of the stream.
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
            // The payload runs from HeadSize to wherever SeGameInit's own reader stops. No length
            // prefix marks its end.
            kInitData.FromStream(r);
        }
    }

    /// <summary>
    /// 客户端取消
    /// </summary>
    public class SeCL_TeamReadyCancel : IProtocol
    {
        /// <summary>
        /// Header-only message. The command ID alone tells the receiver what was asked.
        /// </summary>
        public SeCL_TeamReadyCancel()
        {
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_TEAMREADYCANCEL);
        }

        //---------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            // Nothing follows the header, so the encoded message is just ID plus Flag.
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
        }

        public override void FromStream(ProtocolReader r)
        {
            // There is no body, so FromStream only moves past the header. The message is
            // identified by its header alone.
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
        }
    }    
    /// <summary>
    /// 开始寻宝 压力库
    /// </summary>
    public class SeCL_StartTreasureHunt : IProtocol
    {
        /// <summary>
        /// Created in the constructor like the one in SeCL_TeamReady. This message sends the same
        /// SeGameInit payload.
        /// </summary>
        public SeGameInit                   kInitData;
        public SeCL_StartTreasureHunt()
        {
            // Only this command ID separates this message from SeCL_TeamReady on the wire.
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_STARTTREASUREHUNT);
            kInitData = new SeGameInit();
        }

        //---------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            // The header goes out first, matching the HeadSize seek in FromStream.
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            // The payload is written straight after the header, with no extra field in between.
            kInitData.ToStream(w);
        }

        public override void FromStream(ProtocolReader r)
        {
            // Same layout as SeCL_TeamReady, a header then SeGameInit, with a different command
            // ID.
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
            kInitData.FromStream(r);
        }
    }
    /// <summary>
    /// 取消寻宝
    /// </summary>
    public class SeCL_CancelTreasureHunt : IProtocol
    {
        /// <summary>
        /// Header-only. It carries no ID of the hunt being cancelled.
        /// </summary>
        public SeCL_CancelTreasureHunt()
        {
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_CANCELTREASUREHUNT);
        }

        //---------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            // Writes only the header, so the receiver can act on the ID alone.
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
        }

        /// <summary>
        /// This read leaves nothing to fill. It only positions the stream after the header.
        /// </summary>
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
        }
    }
    /// <summary>
    /// 布阵窗口， 查询好友的详细信息， 等级， 阵型， 英雄
    /// </summary>
    public class SeCL_TeamMemberDetailQuery : IProtocol
    {
        /// <summary>
        /// Takes no member ID. Whatever is queried has to be settled by the receiver from the
        /// command alone.
        /// </summary>
        public SeCL_TeamMemberDetailQuery()
        {
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_TEAMMEMBERDETAILQUERY);
        }

        //---------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            // Header only. No query parameters are sent.
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
        }
    }
    //////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// 请求邮件
    /// </summary>
    public class SeCL_MailQuery : IProtocol
    {
        /// <summary>
        /// Starts at 0. If the sender never sets it, 0 is what goes out and what the receiver reads
        /// back.
        /// </summary>
        public uint                     uTime;
        public SeCL_MailQuery()
        {
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_MAILQUERY);
        }

        //---------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            // Header first. uTime is the only body field.
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            // uTime is written as a 4-byte unsigned value right after the header. Both sides must
            // keep it uint, or every later offset shifts.
            w.Write(uTime);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
            // A uint read to match the uint written.
            uTime = r.ReadUInt32();
        }
    }
    /// <summary>
    /// Body is a mail GUID followed by an action type, both unsigned.
    /// </summary>
    public class SeCL_MailAction : IProtocol
    {
        /// <summary>
        /// Needs the full 64 bits. ToStream and FromStream both use the ulong width.
        /// </summary>
        public ulong uMailGUID;
        /// <summary>
        /// Neither side checks the value. Any uint is sent and read back unchanged.
        /// </summary>
        public uint uType;  //0已读， 1领取
        //--------------------------------------------------------------------
        public SeCL_MailAction()
        {
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_MAILACTION);
        }


        //--------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            // The body is the 8-byte GUID and then the 4-byte type, 16 bytes in all with the
            // header. The read order in FromStream must stay GUID then type.
            w.Write(uMailGUID);
            // Written after the GUID. Moving it ahead would swap where the two values land.
            w.Write(uType);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
            // ReadUInt64 must match the ulong written. Reading it as 32 bits would make uType take
            // the GUID's upper half.
            uMailGUID = r.ReadUInt64();
            // Read last, once the 8-byte GUID has been consumed.
            uType = r.ReadUInt32();
        }
    }
    //7.8魔法
    public class SeCL_QueryMagicData : IProtocol
    {
        /// <summary>
        /// Header-only query.
        /// </summary>
        public SeCL_QueryMagicData()
        {
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_QUERYMAGICDATA);
        }

        //---------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            // No body follows.
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
        }
    }
    //魔法升级
    public class SeCL_MagicLevelUp : IProtocol
    {
        /// <summary>
        /// The only body field, a uint read back with ReadUInt32.
        /// </summary>
        public uint                         uMagicID;

        public SeCL_MagicLevelUp()
        {
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_MAGICLEVELUP);
        }

        //---------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            // Goes right after the header.
            w.Write(uMagicID);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
            // Reads from HeadSize, the first byte after the header.
            uMagicID = r.ReadUInt32();
        }
    }
    /////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// 请求Pvp商店的信息
    /// </summary>
    public class SeCL_QueryPvpShopInfo : IProtocol
    {
        /// <summary>
        /// Header-only query.
        /// </summary>
        public SeCL_QueryPvpShopInfo()
        {
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_QUERYPVPSHOPINFO);
        }

        //---------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            // No body follows the header.
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
        }
    }
    /// <summary>
    /// 强制刷新商店
    /// </summary>
    public class SeCL_RefreshPvpShop : IProtocol
    {
        /// <summary>
        /// Header-only. It carries no shop or item ID.
        /// </summary>
        public SeCL_RefreshPvpShop()
        {
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_REFRESHPVPSHOP);
        }

        //---------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            // Writes only the header.
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
        }
    }
    /// <summary>
    /// 购买Pvp物品
    /// </summary>
    public class SeCL_BuyPvpItem : IProtocol
    {
        /// <summary>
        /// The single body field. It is sent and read as a uint.
        /// </summary>
        public uint         uID;
        public SeCL_BuyPvpItem()
        {
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_BUYPVPITEM);
        }

        //---------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            // Written right after the header.
            w.Write(uID);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
            // Read back as an unsigned 32-bit value.
            uID = r.ReadUInt32();
        }
    }
    /////////////////////////////////////////////////////////////////////////////
    //首次寻宝后， 请求 寻宝的剩余次数
    public class SeCL_QueryTreasureTimes : IProtocol
    {
        /// <summary>
        /// Header-only query.
        /// </summary>
        public SeCL_QueryTreasureTimes()
        {
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_QUERYTREASURETIMES);
        }

        //---------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            // No body follows.
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
        }
    }
    /// <summary>
    /// The body is a boss ID followed by the same SeGameInit payload that SeCL_TeamReady sends.
    /// </summary>
    public class SeCL_ChallengeBoss : IProtocol
    {
        /// <summary>
        /// Precedes the game-init payload on the wire.
        /// </summary>
        public uint                 uBossID;
        /// <summary>
        /// Created in the constructor, so a new instance can be serialized without setting it
        /// first.
        /// </summary>
        public SeGameInit           kInitData;
        public SeCL_ChallengeBoss()
        {
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_CHALLENGEBOSS);
            kInitData = new SeGameInit();
        }

        //---------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            // The boss ID comes first at offset 4, and SeGameInit starts at offset 8. FromStream
            // reads them in the same order.
            w.Write(uBossID);
            // SeGameInit writes itself after the ID, and its own ToStream decides its length.
            kInitData.ToStream(w);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
            // Reversing these two reads would make SeGameInit start 4 bytes early and misread
            // everything after it.
            uBossID = r.ReadUInt32();
            kInitData.FromStream(r);
        }
    }

    /// <summary>
    /// The body is just the boss ID. It has no game-init payload, unlike SeCL_ChallengeBoss.
    /// </summary>
    public class SeCL_ChallengeBossInfo : IProtocol
    {
        public uint         uBossID;
        public SeCL_ChallengeBossInfo()
        {
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_CHALLENGEBOSSINFO);
        }

        //---------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            // The only body field.
            w.Write(uBossID);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
            // Read as unsigned, matching the uint written.
            uBossID = r.ReadUInt32();
        }
    }

    /////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// 查询远征信息
    /// </summary>
    public class SeCL_QueryExpeditionInfo : IProtocol
    {
        /// <summary>
        /// Header-only query.
        /// </summary>
        public SeCL_QueryExpeditionInfo()
        {
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_QUERYEXPEDITIONINFO);
        }

        //---------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
        }
    }

    /// <summary>
    /// Header-only. Nothing identifies what is refreshed beyond the command.
    /// </summary>
    public class SeCL_RefreshExpeditionInfo : IProtocol
    {
        public SeCL_RefreshExpeditionInfo()
        {
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_REFRESHEXPEDITIONINFO);
        }

        //---------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            // No body follows.
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
        }
    }
    //////////////////////////////////////////////////////////////////////////
    public class SeCL_PvpRaceHistory            : IProtocol
    {
        /// <summary>
        /// The only body field. SeCL_QueryPVPWeekFree uses the same single-uint layout under
        /// another command ID.
        /// </summary>
        public uint uMatchID;
        public SeCL_PvpRaceHistory()
        {
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_PVPRACEHISTORY);
        }

        //--------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            // Written after the header.
            w.Write(uMatchID);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
            // Read as unsigned 32-bit.
            uMatchID = r.ReadUInt32();
        }
    }

    //////////////////////////////////////////////////////////////////////////
    public class SeCL_QueryMoneyBoxTimes        : IProtocol
    {
        /// <summary>
        /// Header-only query.
        /// </summary>
        public SeCL_QueryMoneyBoxTimes()
        {
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_QUERYMONEYBOXTIMES);
        }

        //--------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
        }
    }
    /// <summary>
    /// Header-only. No box ID or count is sent.
    /// </summary>
    public class SeCL_UseMoneyBox               : IProtocol
    {
        public SeCL_UseMoneyBox()
        {
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_USEMONEYBOX);
        }

        //--------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            // No body follows.
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
        }
    }
    //////////////////////////////////////////////////////////////////////////
    public class SeCL_QueryEatLaunchInfo : IProtocol
    {
        /// <summary>
        /// Header-only query.
        /// </summary>
        public SeCL_QueryEatLaunchInfo()
        {
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_QUERYEATLAUNCHINFO);
        }

        //--------------------------------------------------------------------
        public override void  ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
        }
    }
    /// <summary>
    /// Header-only. The command ID alone carries the request.
    /// </summary>
    public class SeCL_EatLaunch : IProtocol
    {
        public SeCL_EatLaunch()
        {
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_EATLAUNCH);
        }

        //--------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
        }
    }
     ///////////////////////////////////////////////////////////
    public class SeCL_ClearBarrier              : IProtocol
    {
        /// <summary>
        /// Written first in the body and read first in FromStream.
        /// </summary>
        public uint                 uBarrierID;
        /// <summary>
        /// Signed, so a value such as -1 goes out as -1 and ReadInt32 returns -1. Reading it as
        /// unsigned would give a large positive number instead.
        /// </summary>
        public int                  iClearCnt;

        public SeCL_ClearBarrier()
        {
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_CLEARBARRIER);
        }

        //--------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            // Writes the barrier ID, then the count, and FromStream reads them in that order.
            w.Write(uBarrierID);
            // iClearCnt is signed. The value goes over the wire unchanged, and any range check
            // happens elsewhere.
            w.Write(iClearCnt);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
            uBarrierID = r.ReadUInt32();
            // The count is read as signed to match the int field.
            iClearCnt = r.ReadInt32();
        }
    }
    /////////////////////////////////////////////////////////// 
    /// <summary>
    /// Vip礼品信息查询
    /// </summary>
    public class SeCL_QueryVipGiftInfo          : IProtocol
    {
        /// <summary>
        /// Header-only query.
        /// </summary>
        public SeCL_QueryVipGiftInfo()
        {
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_QUERYVIPGIFTINFO);
        }

        //--------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            // No body follows.
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
        }
    }
    /// <summary>
    /// 领取对应Vip的礼品
    /// </summary>
    public class SeCL_GetVipGift                : IProtocol
    {
        /// <summary>
        /// Signed 32-bit. No range check is applied when it is sent or read.
        /// </summary>
        public int          iVipLevel;
        public SeCL_GetVipGift()
        {
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_GETVIPGIFT);
        }

        //--------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            // The VIP level is sent as a signed 32-bit value, matching ReadInt32 in FromStream.
            w.Write(iVipLevel);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
            // Read with ReadInt32 to match the int written.
            iVipLevel = r.ReadInt32();
        }
    }
    /// <summary>
    /// Same layout as SeCL_PvpRaceHistory, a header then one uint match ID, under a different
    /// command ID.
    /// </summary>
    public class SeCL_QueryPVPWeekFree          : IProtocol
    {
        public uint uMatchID;
        public SeCL_QueryPVPWeekFree()
        {
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_QUERYPVPWEEKFREE);
        }

        //--------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            // The only body field.
            w.Write(uMatchID);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
            // Read as unsigned 32-bit.
            uMatchID = r.ReadUInt32();
        }
    }
    //请求角色英雄的信息
    public class SeCL_QueryAllHero              : IProtocol
    {
        /// <summary>
        /// Header-only query.
        /// </summary>
        public SeCL_QueryAllHero()
        {
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_QUERYALLHERO);
        }

        //--------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            // No body follows.
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
        }
    }
    /////////////////////////////////////////////////////
    public class SeCL_QueryAllBarrier           : IProtocol
    {
        /// <summary>
        /// Header-only query.
        /// </summary>
        public SeCL_QueryAllBarrier()
        {
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_QUERYALLBARRIER);
        }

        //--------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
        }
    }
    /// <summary>
    /// Header-only query.
    /// </summary>
    public class SeCL_QueryAllLeague            : IProtocol
    {
        public SeCL_QueryAllLeague()
        {
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_QUERYALLLEAGUE);
        }

        //--------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            // No body follows.
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
        }
    }
    /// <summary>
    /// The body is a single signed index.
    /// </summary>
    public class SeCL_ReEnterRace : IProtocol
    {
        /// <summary>
        /// Read back as a signed 32-bit index. What index to resume from is decided by the
        /// receiver.
        /// </summary>
        public int iStartCmdIndex;
        public SeCL_ReEnterRace()
        {
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_REENTERRACE);
        }

        //--------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            // Written as the only body field after the header.
            w.Write(iStartCmdIndex);
        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
            // Signed read. Negative values come back unchanged.
            iStartCmdIndex = r.ReadInt32();
        }
    }

    //////////////////////////////////////////////////////////
    /// 请求所有的巨神兵信息
    public class SeCL_QueryAllSuperUnit         : IProtocol
    {
        /// <summary>
        /// Header-only query.
        /// </summary>
        public SeCL_QueryAllSuperUnit()
        {
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_QUERYALLSUPERUNIT);
        }

        //--------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            // No body follows.
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
        }
    }


    //////////////////////////////////////////////////////////
    //(局内)
    //巨神兵升级
    public class SeCL_LevelUpSPUnit             : IProtocol
    {
        /// <summary>
        /// The only body field, written and read as a uint.
        /// </summary>
        public uint                 uUnitID;

        public SeCL_LevelUpSPUnit()
        {
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_LEVELUPSPUNIT);
        }

        //--------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            // Goes directly after the header.
            w.Write(uUnitID);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
            // Read as unsigned 32-bit.
            uUnitID = r.ReadUInt32();
        }
    }
    //(局内)
    //解锁巨神兵
    public class SeCL_UnlockSPUnit              : IProtocol
    {
        /// <summary>
        /// Written before the ushort type. The full body is a uint then a ushort.
        /// </summary>
        public uint             uUnitID;
        /// <summary>
        /// The type is 2 bytes wide, so the body is 4 + 4 + 2 = 10 bytes with the header. Changing
        /// it to uint on one side only breaks the read.
        /// </summary>
        public ushort           uType;//{1钻石2货币}

        /// <summary>
        /// Only the header is set. Both body fields default to 0 until the caller fills them.
        /// </summary>
        public SeCL_UnlockSPUnit()
        {
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_UNLOCKSPUNIT);
        }

        //--------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            // The unit ID first, then the type, in the order FromStream reads them.
            w.Write(uUnitID);
            w.Write(uType);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
            uUnitID = r.ReadUInt32();
            // ReadUInt16 matches the ushort field. Both sides must agree on its width.
            uType = r.ReadUInt16();
        }
    }
    //(局内) 装备快速精炼
    public class SeCL_RefineHeroEquipSpeed      : IProtocol
    {
        /// <summary>
        /// First body field, read first.
        /// </summary>
        public uint                 uHeroID;
        /// <summary>
        /// Two bytes wide, so indexes above 65535 cannot be carried.
        /// </summary>
        public ushort               uEquipIndex;
        /// <summary>
        /// The flag is carried as a 2-byte ushort, not a bool, so the body is uint + ushort +
        /// ushort = 8 bytes after the header.
        /// </summary>
        public ushort               bUseDiamond;

        /// <summary>
        /// Body fields start at 0. Nothing is checked when they are sent.
        /// </summary>
        public SeCL_RefineHeroEquipSpeed()
        {
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_REFINEHEROEQUIPSPEED);
        }

        //--------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            // With uHeroID 7, uEquipIndex 2 and bUseDiamond 1, the body is 7, 2, 1 in that order,
            // and FromStream recovers them the same way.
            w.Write(uHeroID);
            // The field order hero, equip index, flag must match FromStream exactly, because the
            // fields carry no tags.
            w.Write(uEquipIndex);
            w.Write(bUseDiamond);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
            // Read first, as a uint.
            uHeroID = r.ReadUInt32();
            // Read second, as a ushort.
            uEquipIndex = r.ReadUInt16();
            // Read last. Any non-zero ushort comes back unchanged, because nothing turns it into a
            // bool.
            bUseDiamond = r.ReadUInt16();
        }
    }
    //(局内)巨神兵升星
    public class SeCL_StarUpUnit                : IProtocol
    {
        /// <summary>
        /// The only body field.
        /// </summary>
        public uint                 uUnitID;

        public SeCL_StarUpUnit()
        {
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_STARUPUNIT);
        }

        //--------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            // Written right after the header.
            w.Write(uUnitID);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
            // Read as unsigned 32-bit.
            uUnitID = r.ReadUInt32();
        }
    }
    //(局内)英雄加速升级
    public class SeCL_LevelUpHeroSpeed          : IProtocol
    {
        /// <summary>
        /// Written and read before the 2-byte type.
        /// </summary>
        public uint         uHeroID;
        /// <summary>
        /// Same layout as SeCL_UnlockSPUnit: a 4-byte ID, then a 2-byte type.
        /// </summary>
        public ushort       uType;//{1钻石2货币}

        public SeCL_LevelUpHeroSpeed()
        {
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_LEVELUPHEROSPEED);
        }

        //--------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            // ID first, then type.
            w.Write(uHeroID);
            w.Write(uType);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
            uHeroID = r.ReadUInt32();
            // ReadUInt16 to match the ushort width of uType.
            uType = r.ReadUInt16();
        }
    }
    // 局外英雄升级加速
    public class SeCL_LevelUpUnitSpeed          : IProtocol
    {
        /// <summary>
        /// Written and read before the 2-byte type.
        /// </summary>
        public uint         uUnitID;
        /// <summary>
        /// Same 4-byte ID plus 2-byte type layout as the in-match hero speed-up, under its own
        /// command ID.
        /// </summary>
        public ushort       uType;//{1钻石2货币}

        public SeCL_LevelUpUnitSpeed()
        {
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_LEVELUPUNITSPEED);
        }

        //--------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            // ID first, then type, the same order as in SeCL_LevelUpHeroSpeed.
            w.Write(uUnitID);
            w.Write(uType);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
            uUnitID = r.ReadUInt32();
            // Read as a ushort, the last field in the body.
            uType = r.ReadUInt16();
        }
    }
    
    //执行Lua脚本命令
    public class SeCL_LuaScriptCmd : IProtocol
    {
        /// <summary>
        /// Starts as string.Empty, so ToStream has a non-null value even if the caller sets only
        /// acParam.
        /// </summary>
        public string acCmdFuction = string.Empty;
        /// <summary>
        /// Starts as string.Empty. It is written in the wider of the two fixed fields, after
        /// acCmdFuction.
        /// </summary>
        public string acParam = string.Empty;

        /// <summary>
        /// Only the header is set. Both strings stay empty until the caller fills them.
        /// </summary>
        public SeCL_LuaScriptCmd()
        {
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_LUASCRIPTCMD);
        }

        //--------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            // Both strings are written with fixed widths, 64 for the function and 4096 for the
            // parameter. FromStream must pass the same widths, or the second string starts at the
            // wrong position.
            w.WriteString(acCmdFuction, 64);
            // The parameter field starts right after the 64-wide function field, so its position
            // depends on that width.
            w.WriteString(acParam, 4096);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
            // The widths here must equal the ones in ToStream.
            acCmdFuction = r.ReadString(64);
            // Read only after the full 64-wide function field has been consumed.
            acParam = r.ReadString(4096);
        }
    }
    ////////////////////////////
    //新手引导通知
    public class SeCL_NoviceGuide : IProtocol
    {
        /// <summary>
        /// Signed node number, the only body field.
        /// </summary>
        public int iNode;
        public SeCL_NoviceGuide()
        {
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_NOVICEGUIDE);
        }

        //--------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            // Written right after the header.
            w.Write(iNode);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
            // Read with ReadInt32 to match the int written.
            iNode = r.ReadInt32();
        }
    }
    /////////////////////////////////

    /// 局外英雄升星
    public class SeCL_RankUpUnitSpeed : IProtocol
    {
        /// <summary>
        /// The only body field.
        /// </summary>
        public uint                 uUnitID;

        public SeCL_RankUpUnitSpeed()
        {
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_RANKUPUNITSPEED);
        }

        //--------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            // Written right after the header.
            w.Write(uUnitID);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
            // Read as unsigned 32-bit.
            uUnitID = r.ReadUInt32();
        }
    }
    ////////////////////////创建角色；改名
    public class SeCL_ChangeName                : IProtocol
    {
        /// <summary>
        /// Starts as string.Empty, so an unset name is still written in its full 64-wide slot.
        /// </summary>
        public string           acName = string.Empty;
        /// <summary>
        /// Written and read after the name field.
        /// </summary>
        public uint             uHeadID;

        public SeCL_ChangeName()
        {
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_CHANGENAME);
        }

        //--------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            // The name uses a fixed width of 64, and the head ID follows it. If the reader used a
            // different width, uHeadID would be read from inside the name field.
            w.WriteString(acName, 64);
            // Written after the fixed-width name, so its position does not depend on how long the
            // name is.
            w.Write(uHeadID);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
            // The head ID is read only after the full 64-wide name, matching ToStream.
            acName = r.ReadString(64);
            // Read last, after the name.
            uHeadID = r.ReadUInt32();
        }
    }
    ////////////////////////创建角色；改名
    public class SeCL_RandomName                : IProtocol
    {
        /// <summary>
        /// Header-only. The request takes no parameters.
        /// </summary>
        public SeCL_RandomName()
        {
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_RANDOMNAME);
        }

        //--------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            // No body follows.
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
        }

        /// <summary>
        /// Leaves the stream after the header. There are no fields to fill.
        /// </summary>
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
        }
    }
    //////////////////////////////////////////////////////////////////////////
    //同步本地英雄技能使用记录
    public class SeCL_GameLog : IProtocol
    {
        /// <summary>
        /// Signed count, the only body field.
        /// </summary>
        public int iHeroSkillUseCnt;
        /// <summary>
        /// Only the header is set. The count stays 0 unless the caller sets it.
        /// </summary>
        public SeCL_GameLog()
        {
            kHeader = new ProtocolHeader((ushort)SeCLCmd.CMD_CL_GAMELOG);
        }

        //--------------------------------------------------------------------
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            // Only the count is sent, as a signed 32-bit value.
            w.Write(iHeroSkillUseCnt);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
            // Read back as a signed 32-bit value.
            iHeroSkillUseCnt = r.ReadInt32();
        }
    }
}
