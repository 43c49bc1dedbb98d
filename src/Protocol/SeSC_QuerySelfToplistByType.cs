/*
 * Reply with the local player's own ranking on one leaderboard type: the type, index and value
 * follow the header in that order. FromStream seeks past the 4 header bytes before reading them
 * back in the same order.
 */
using System;
using System.IO;
namespace Protocol
{
	public class SeSC_QuerySelfToplistByType : IProtocol
    {
		public UInt32 uType;
		public Int32 iIndex;
		public Int32 iValue;

		public SeSC_QuerySelfToplistByType()
        {
			this.kHeader = new ProtocolHeader((UInt16)EServerProtocol.SC_TABS_TPLIST_BY_TYPE);
        }

		public override void ToStream(ProtocolWriter w)
		{
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            w.Write(uType);
            w.Write(iIndex);
            w.Write(iValue);
		}

		public override void FromStream(ProtocolReader r)
		{
			// Offset: Protocol ID and Protocol Flag
			r.BaseStream.Seek(sizeof(UInt16) + sizeof(UInt16), SeekOrigin.Begin);
		  	uType = r.ReadUInt32();
		  	iIndex = r.ReadInt32();
		  	iValue = r.ReadInt32();
		}
    }
}
