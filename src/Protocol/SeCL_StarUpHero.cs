/*
 * Defines the hero star-up request, tagged kStarupHero, whose body is a single uint32 hero ID.
 * FromStream seeks to offset kPackSize from the stream start and reads that ID with ReadUInt32.
 */
using System;

namespace Protocol
{
    //CL=>SE
    //uint16    kProtocolID=UPGRADE_HERO
    //uint16    hold
    //uint32    uHeroID;
    public class SeCL_StarUpHero : IProtocol
    {
        public UInt32 uHeroID;

        public SeCL_StarUpHero()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kStarupHero);
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            w.Write(uHeroID);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
            uHeroID = r.ReadUInt32();
        }
    }
}
