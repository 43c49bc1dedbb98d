/*
 * Defines the start-barrier message. ToStream writes ID, Flag, the uint32 barrier ID and then the
 * SeGameInit. FromStream reads the ID and fills the constructor-made kInitData in that order after
 * seeking to kPackSize.
 */
using System;

namespace Protocol
{
    // CLIENT => SERVER 开始过关
    // uint16 # 协议ID
    // uint16 # 保留参数
    // uint32 #
    // SeGameInit 玩家的参数
    public class SeCL_StartBarrier : IProtocol
    {
        /// <summary>
        /// Written before kInitData, so it sits at a fixed position right after the header.
        /// </summary>
        public UInt32 uBarrierID;
        public SeGameInit kInitData;

        public SeCL_StartBarrier()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kStartBarrier);
            kInitData = new SeGameInit();
        }

        public override void ToStream( ProtocolWriter w )
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            w.Write(uBarrierID);
            kInitData.ToStream(w);
        }

        public override void FromStream( ProtocolReader r )
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
            uBarrierID = r.ReadUInt32();
            kInitData.FromStream(r);
        }
    }
}
