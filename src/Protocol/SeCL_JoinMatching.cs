/*
 * Defines the join-matching message, whose body is a SeGameInit followed by a uint32 match ID.
 * Both are written after ID and Flag and read back after seeking to kPackSize.
 */
using System;

namespace Protocol
{
    // CLIENT => SERVER 参加匹配
    // uint16 # 协议ID
    // uint16 # 保留
    // SeGameInit 玩家的参数
    // uint32 # 匹配模式, 之前调试服务器的时候用的，现在无意义
    public class SeCL_JoinMatching : IProtocol
    {
        public SeGameInit kInitData;
        public UInt32 uMatchID;

        public SeCL_JoinMatching()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kJoinMatching);
            kInitData = new SeGameInit();
        }

        public override void ToStream( ProtocolWriter w )
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            // Here the init data comes before the uint32, the reverse of the challenge messages,
            // and FromStream mirrors this order.
            kInitData.ToStream(w);
            w.Write(uMatchID);
        }

        public override void FromStream( ProtocolReader r )
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
            kInitData.FromStream(r);
            uMatchID = r.ReadUInt32();
        }
    }
}
