/*
 * Player lookup reply: a count followed by up to five SePlayerBriefInfo records.
 */
using System;
using System.IO;
namespace Protocol
{
	public class SeSC_QueryPlayerInfo : IProtocol
    {
		public Int32 iPlayerCnt;
		public SePlayerBriefInfo[] kPlayers;

		public SeSC_QueryPlayerInfo()
        {
			this.kHeader = new ProtocolHeader((UInt16)EServerProtocol.SC_QUERY_PLAYER_INFO);
			// The capacity of 5 limits the count FromStream accepts: a count of 6, or a negative
			// one, throws InvalidDataException before any record is read.
			kPlayers = new SePlayerBriefInfo[5];
        }

		public override void ToStream(ProtocolWriter w)
		{
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            w.Write(iPlayerCnt);
			// Only the first iPlayerCnt entries are written, and each must already exist.
			for (Int32 kIdx = 0; kIdx < iPlayerCnt; kIdx++)
			{
				kPlayers[kIdx].ToStream(w);
			}
		}

		public override void FromStream(ProtocolReader r)
		{
			// Offset: Protocol ID and Protocol Flag
			r.BaseStream.Seek(sizeof(UInt16) + sizeof(UInt16), SeekOrigin.Begin);
		  	iPlayerCnt = r.ReadInt32();
			if (iPlayerCnt < 0 || iPlayerCnt > kPlayers.Length)
			{
				throw new InvalidDataException("Invalid player count: " + iPlayerCnt);
			}
			for (Int32 kIdx = 0; kIdx < iPlayerCnt; kIdx++)
			{
				// Existing objects are refilled in place, so entries beyond the new count keep
				// older data.
				if (kPlayers[kIdx] == null)
				{
					kPlayers[kIdx] = new SePlayerBriefInfo();
				}
			  	kPlayers[kIdx].FromStream(r);
			}
		}
    }
}
