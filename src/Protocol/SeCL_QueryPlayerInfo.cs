/*
 * Defines the player info query, whose body is one uint32 account ID after ID and Flag. FromStream
 * seeks to offset kPackSize and reads that ID back, and it does not read the Flag back into
 * kHeader.
 */
using System;

namespace Protocol
{
    //CL=>SE
    //uint16    # kProtocolID = 354
    //uint16    # usUsage;
    //uint32    # dwPlayerID; // 玩家账户Id(查找详细信息时候）
    public class SeCL_QueryPlayerInfo : IProtocol
    {
        public UInt32 uAccountID;

        public SeCL_QueryPlayerInfo()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kQueryPlayerInfo);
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
}
