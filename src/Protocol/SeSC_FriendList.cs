/*
 * Friend list message: a count followed by that many SeFriendInfo records. The array holds at most
 * 100 entries. FromStream rejects counts outside 0 to 100, creates missing entries as needed and
 * reuses existing ones, so slots past the count keep data from earlier reads.
 */
using System;
using System.IO;
namespace Protocol
{
	public class SeSC_FriendList : IProtocol
    {
		public Int32 iPlayerCnt;
		public SeFriendInfo[] kPlayers;

		public SeSC_FriendList()
        {
			this.kHeader = new ProtocolHeader((UInt16)EServerProtocol.SC_FRIEND_LIST);
			kPlayers = new SeFriendInfo[100];
        }

		public override void ToStream(ProtocolWriter w)
		{
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            w.Write(iPlayerCnt);
			// Only the first iPlayerCnt slots are written, and each of them must be non-null.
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
				if (kPlayers[kIdx] == null)
				{
					kPlayers[kIdx] = new SeFriendInfo();
				}
			  	kPlayers[kIdx].FromStream(r);
			}
		}
    }
}
