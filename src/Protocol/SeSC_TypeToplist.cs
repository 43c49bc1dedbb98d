/*
 * One page of a leaderboard: the type, total, start, a count, that many SeToplistData records, and
 * finally a trailing time value.
 */
using System;
using System.IO;
namespace Protocol
{
	public class SeSC_TypeToplist : IProtocol
    {
		public UInt32 uType;
		public Int32 iTotal;
		public Int32 iStart;
		public Int32 iPlayerCnt;
		public SeToplistData[] kPlayers;
		public UInt32 uTime;

		public SeSC_TypeToplist()
        {
			this.kHeader = new ProtocolHeader((UInt16)EServerProtocol.SC_TABS_TPLIST);
			// At most 100 records per message; FromStream throws InvalidDataException for a count
			// below 0 or above 100.
			kPlayers = new SeToplistData[100];
        }

		public override void ToStream(ProtocolWriter w)
		{
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            w.Write(uType);
            w.Write(iTotal);
            w.Write(iStart);
            w.Write(iPlayerCnt);
			for (Int32 kIdx = 0; kIdx < iPlayerCnt; kIdx++)
			{
				kPlayers[kIdx].ToStream(w);
			}
            // uTime comes after the variable-length list, so it can be read only once every record
            // has been read; reader and writer must agree on the record count.
            w.Write(uTime);
		}

		public override void FromStream(ProtocolReader r)
		{
			// Offset: Protocol ID and Protocol Flag
			r.BaseStream.Seek(sizeof(UInt16) + sizeof(UInt16), SeekOrigin.Begin);
		  	uType = r.ReadUInt32();
		  	iTotal = r.ReadInt32();
		  	iStart = r.ReadInt32();
		  	iPlayerCnt = r.ReadInt32();
			if (iPlayerCnt < 0 || iPlayerCnt > kPlayers.Length)
			{
				throw new InvalidDataException("Invalid player count: " + iPlayerCnt);
			}
			for (Int32 kIdx = 0; kIdx < iPlayerCnt; kIdx++)
			{
				if (kPlayers[kIdx] == null)
				{
					// Records are created only when missing and are reused otherwise, so slots
					// beyond iPlayerCnt may still hold data from earlier reads.
					kPlayers[kIdx] = new SeToplistData();
				}
			  	kPlayers[kIdx].FromStream(r);
			}
		  	uTime = r.ReadUInt32();
		}
    }
}
