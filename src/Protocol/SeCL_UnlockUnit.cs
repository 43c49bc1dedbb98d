/*
 * Defines two unit unlock requests: one carries a uint32 unit ID and a uint16 type, the other a
 * uint32 unit ID and a uint32 feature index. Both write ID and Flag first and read their fields
 * back in write order after seeking to offset kPackSize.
 */
using System;

namespace Protocol
{
    //CL=>SE
    //uint16    kProtocolID
    //uint16    hold
    //uint32   uUnitID
    //uint16    uType
    public class SeCL_UnlockUnit : IProtocol
    {
        public UInt32 uUnitID;
        public UInt16 uType;

        public SeCL_UnlockUnit()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kUnlockUnit);
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            w.Write(uUnitID);
            w.Write(uType);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
            uUnitID = r.ReadUInt32();
            uType = r.ReadUInt16();
        }
    }

    public class SeCL_UnlockUnitFeature : IProtocol
    {
        public UInt32 uUnitID;
        /// <summary>
        /// An unsigned 32-bit index, written with Write(UInt32) and read with ReadUInt32, so the
        /// body holds two uint32 fields.
        /// </summary>
        public UInt32 iFeatureIndex;

        public SeCL_UnlockUnitFeature()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kUnlockUnitFeature);
        }

        public override void ToStream( ProtocolWriter w )
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            w.Write(uUnitID);
            w.Write(iFeatureIndex);
        }

        public override void FromStream( ProtocolReader r )
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
            uUnitID = r.ReadUInt32();
            iFeatureIndex = r.ReadUInt32();
        }
    }
}
