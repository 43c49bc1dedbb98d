/*
 * Defines four challenge messages that share one pattern. The constructor fixes the header ID, and
 * ToStream writes ID, Flag and a uint32 account ID, with the request and join messages appending a
 * SeGameInit after it. FromStream seeks to offset kPackSize from the start of the stream and reads
 * the body fields back in the same order. The body carries no field lengths or tags, so the write
 * order and the read order must stay identical.
 */
using System;

namespace Protocol
{
    // CLIENT => SERVER 挑战玩家
    // uint16 # 协议ID
    // uint16 # 保留
    // uint32 # 对手的账户ID
    // SeGameInit # 发起挑战的玩家配置
    public class SeCL_ChallengeRequest : IProtocol
    {
        public UInt32 uAccountID;
        /// <summary>
        /// Created in the constructor so FromStream can fill it in place. It must not be null when
        /// ToStream runs, because its own ToStream is called on it without a check.
        /// </summary>
        public SeGameInit kInitData;

        public SeCL_ChallengeRequest()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kChallengeRequest);
            kInitData = new SeGameInit();
        }

        public override void ToStream( ProtocolWriter w )
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            w.Write(uAccountID);
            // The init data goes after the account ID, so the uint32 always sits at a fixed
            // position right after the header.
            kInitData.ToStream(w);
        }

        public override void FromStream( ProtocolReader r )
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
            uAccountID = r.ReadUInt32();
            kInitData.FromStream(r);
        }
    }

    // CLIENT => SERVER 取消挑战玩家
    // uint16 # 协议ID
    // uint16 # 保留
    // uint32 # 对手的账户ID
    public class SeCL_ChallengeCancel : IProtocol
    {
        public UInt32 uAccountID;

        public SeCL_ChallengeCancel()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kChallengeCancel);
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
            // The cancel body is only the opponent's account ID, four bytes read with ReadUInt32.
            uAccountID = r.ReadUInt32();

        }
    }

    // CLIENT => SERVER 加入挑战战斗
    // uint16   # 协议ID
    // uint16   # 保留
    // uint32   # 发起挑战的账户ID
    // SeGameInit   # 玩家配置
    public class SeCL_ChallengeJoin : IProtocol
    {
        public UInt32 uChallengeID;
        public SeGameInit kInitData;

        public SeCL_ChallengeJoin()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kChallengeJoin);
            kInitData = new SeGameInit();
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            w.Write(uChallengeID);
            kInitData.ToStream(w);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
            // The challenger ID is read before the init data because ToStream wrote it first.
            // Swapping the two reads would make SeGameInit consume the ID's bytes.
            uChallengeID = r.ReadUInt32();
            kInitData.FromStream(r);
        }
    }

    // CLIENT => SERVER 拒绝挑战
    // uint16 # 协议ID
    // uint16 # 保留
    // uint32 # 发起挑战的账户ID
    public class SeCL_ChallengeReject : IProtocol
    {
        public UInt32 uChallengeID;

        public SeCL_ChallengeReject()
        {
            // This has the same body as SeCL_ChallengeCancel, and only the kChallengeReject header
            // ID set here tells the two apart on the wire.
            kHeader = new ProtocolHeader((ushort)ProtocolID.kChallengeReject);
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            w.Write(uChallengeID);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
            uChallengeID = r.ReadUInt32();
        }
    }
}
