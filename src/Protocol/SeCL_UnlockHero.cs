/*
 * Defines the unlock-hero request. After ID and Flag it writes a uint32 hero ID and then a uint16
 * type. FromStream seeks to offset kPackSize and reads them with ReadUInt32 then ReadUInt16, in
 * that same order.
 */
using System;

namespace Protocol
{
    ///////////////////////////////////////////////////ACTION/////////////////////////////////////////
    // CLIENT => SERVER 解锁英雄
    // uint16 # 协议ID
    // uint16 # 保留参数
    // uint32 # 英雄解锁时候要消耗的单位
    // uint16 # 解锁类型
    public class SeCL_UnlockHero : IProtocol
    {
        public UInt32 uHeroID;
        public UInt16 uType;

        public SeCL_UnlockHero()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kUnlockHero);
        }

        public override void ToStream( ProtocolWriter w )
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            w.Write(uHeroID);
            w.Write(uType);
        }

        public override void FromStream( ProtocolReader r )
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
            uHeroID = r.ReadUInt32();
            uType = r.ReadUInt16();
        }
    }
}
