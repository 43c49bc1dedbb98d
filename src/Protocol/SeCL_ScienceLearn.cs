/*
 * Defines three science messages. Learn and reset each carry one uint32 science ID after ID and
 * Flag, and the data query has no body. FromStream in each seeks to offset kPackSize and reads
 * back whatever ToStream wrote.
 */
using System;

namespace Protocol
{
    //CL=>SE
    //uint16    kProtocolID
    //uint16    hold
    //uint32    科技项ID 
    
    public class SeCL_ScienceLearn :IProtocol
    {
        public UInt32 uScienceID;

        public SeCL_ScienceLearn()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kScienceLearn);
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            w.Write(uScienceID);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
            uScienceID = r.ReadUInt32();
        }
    }

    /// <summary>
    /// Same body as SeCL_ScienceLearn; only the kScienceReset header ID set in the constructor
    /// distinguishes a reset from a learn.
    /// </summary>
    public class SeCL_ScienceReset : IProtocol
    {
        public UInt32 uScienceID;
        public SeCL_ScienceReset()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kScienceReset);
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            w.Write(uScienceID);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
            uScienceID = r.ReadUInt32();
        }
    }

    /// <summary>
    /// Header-only query tagged kScienceData; FromStream has no fields to read, so it only seeks.
    /// </summary>
    public class SeCL_QueryScienceData : IProtocol
    {
        public SeCL_QueryScienceData()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kScienceData);
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
        }
    }

   
}
