/*
 * Defines the compose-hero request, whose body is the single uint32 uHeroID after ID and Flag.
 * FromStream seeks to offset kPackSize and reads the ID back with ReadUInt32, matching the width
 * that was written.
 */
using System;

namespace Protocol
{
    ////SELC_ComposeHero uProc=(uint16)kComposeHeroResult
    //uint16     uProtocolID
    //uint16     保留
    //uint32     hero_id

    
    public class SeCL_ComposeHero : IProtocol
    {
        public UInt32 uHeroID;

        public SeCL_ComposeHero()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kComposeHero);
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
