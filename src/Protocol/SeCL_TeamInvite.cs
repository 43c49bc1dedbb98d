/*
 * Defines four team messages. The invite and the kick each carry a uint32 account ID, the reply
 * carries a uint32 team ID and a uint16 agree value, and the cancel has no body. Each writes ID
 * and Flag first and reads its body back in write order after seeking to offset kPackSize.
 */
using System;

namespace Protocol
{
    // CLIENT => SERVER 队长邀请玩家入队
    // uint16   # 协议ID
    // uint16   # 保留参数
    // uint32   # 玩家的账户id
    public class SeCL_TeamInvite : IProtocol
    {
        public UInt32 uAccountID;

        public SeCL_TeamInvite()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kTeamInvite);
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            w.Write(uAccountID);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
            uAccountID = r.ReadUInt32();
        }
    }

    // CLIENT => SERVER 玩家组队邀请响应
    // uint16 # 协议ID
    // uint16 # 是否同意
    // uint32 # 队伍ID, 邀请中带有
    public class SeCL_TeamInviteAgree : IProtocol
    {
        public UInt32 uTeamID;
        /// <summary>
        /// Sent as UInt16, not bool, and read back with ReadUInt16; it follows the team ID in both
        /// methods.
        /// </summary>
        public UInt16 bAgree;

        public SeCL_TeamInviteAgree()
        {
            // Tagged kTeamReply, and this ID is what identifies the response on the wire.
            kHeader = new ProtocolHeader((ushort)ProtocolID.kTeamReply);
        }

        public override void ToStream( ProtocolWriter w )
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            w.Write(uTeamID);
            w.Write(bAgree);
        }

        public override void FromStream( ProtocolReader r )
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
            uTeamID = r.ReadUInt32();
            bAgree = r.ReadUInt16();
        }
    }

    // CLIENT => SERVER 队员取消组队邀请
    // uint16 # 协议ID
    // uint16 # 保留
    public class SeCL_TeamCancel : IProtocol
    {
        /// <summary>
        /// No body: the cancel is identified only by its kTeamCancel header ID.
        /// </summary>
        public SeCL_TeamCancel()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kTeamCancel);
        }

        public override void ToStream( ProtocolWriter w )
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
        }

        public override void FromStream( ProtocolReader r )
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
        }
    }

    // CLIENT => SERVER 队长踢出玩家
    // uint16 # 协议ID
    // uint16 # 保留
    // uint32 # 队员ID
    public class SeCL_TeamKick : IProtocol
    {
        public UInt32 uAccountID;

        public SeCL_TeamKick()
        {
            // The body matches SeCL_TeamInvite, and the kTeamKick ID is what marks this message as
            // a kick.
            kHeader = new ProtocolHeader((ushort)ProtocolID.kTeamKick);
        }

        public override void ToStream( ProtocolWriter w )
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            w.Write(uAccountID);
        }

        public override void FromStream( ProtocolReader r )
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
            uAccountID = r.ReadUInt32();
        }
    }
}
