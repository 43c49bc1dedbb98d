/*
 * Defines the claim-achievement-reward message: ID, Flag, a uint16 achievement ID and a signed
 * int16 index. FromStream reads them back in that order after seeking to offset kPackSize.
 */
using System;

namespace Protocol
{
    // CLIENT => SERVER 领取成就奖励
    // uint16 # 协议ID
    // uint16 # 保留
    // uint16 # 成就ID
    // int16 # 成就项目, 等级成就的时候记录具体是从几级开始的
    public class SeCL_GloryAwardGet : IProtocol
    {
        public UInt16 uGloryID;
        public Int16 iIndex;

        public SeCL_GloryAwardGet()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kGetGloryAward);
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            w.Write(uGloryID);
            // Written as Int16, so the index is signed and limited to -32768 through 32767.
            w.Write(iIndex);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
            uGloryID = r.ReadUInt16();
            iIndex = r.ReadInt16();
        }
    }
}
