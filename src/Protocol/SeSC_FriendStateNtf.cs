/*
 * Friend state change notification carrying one SeFriendInfo, which that type serializes after the
 * 4-byte header; the record is allocated in the constructor so that FromStream can fill it.
 */
using System;
using System.IO;
namespace Protocol
{
	public class SeSC_FriendStateNtf : IProtocol
    {
		public SeFriendInfo kPlayers;

		public SeSC_FriendStateNtf()
        {
			this.kHeader = new ProtocolHeader((UInt16)EServerProtocol.SC_FRIEND_STATE_NTF);
			kPlayers = new SeFriendInfo();
        }

		public override void ToStream(ProtocolWriter w)
		{
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
			kPlayers.ToStream(w);
		}

		public override void FromStream(ProtocolReader r)
		{
			// Offset: Protocol ID and Protocol Flag
			r.BaseStream.Seek(sizeof(UInt16) + sizeof(UInt16), SeekOrigin.Begin);
			kPlayers.FromStream(r);
		}
    }
}
