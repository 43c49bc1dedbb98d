/*
 * Defines the unlock-magic request, whose body is a uint32 magic ID followed by a uint16 unlock
 * type. FromStream skips to offset kPackSize and reads the two fields back in the order ToStream
 * wrote them.
 */
using System;

namespace Protocol
{
    //CL=>SE 解锁法术
    //uint16 uProtocolID
    //uint16    hold    // 保留
    //uint32 法术ID
    //uint16  解锁方式
    public class SeCL_UnlockMagic : IProtocol
    {
        public UInt32 uMagicID;
        public UInt16 uUnlockType;

        public SeCL_UnlockMagic()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kUnlockMagic);
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            w.Write(uMagicID);
            w.Write(uUnlockType);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
            uMagicID = r.ReadUInt32();
            uUnlockType = r.ReadUInt16();
        }
    }
}
