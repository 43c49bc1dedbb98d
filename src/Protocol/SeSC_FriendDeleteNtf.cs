/*
 * Friend removal notice: the account ID and the active flag, both UInt32, follow the header.
 * FromStream seeks past the two UInt16 header fields and reads both values in the order ToStream
 * writes them.
 */
using System;
using System.IO;
namespace Protocol
{
	public class SeSC_FriendDeleteNtf : IProtocol
    {
		public UInt32 uAccountID;
		public UInt32 uIsActive;//0 被动；1主动

		public SeSC_FriendDeleteNtf()
        {
			this.kHeader = new ProtocolHeader((UInt16)EServerProtocol.SC_FRIEND_DELETE_NTF);
        }

		public override void ToStream(ProtocolWriter w)
		{
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            w.Write(uAccountID);
            w.Write(uIsActive);
		}

		public override void FromStream(ProtocolReader r)
		{
			// Offset: Protocol ID and Protocol Flag
			r.BaseStream.Seek(sizeof(UInt16) + sizeof(UInt16), SeekOrigin.Begin);
		  	uAccountID = r.ReadUInt32();
		  	uIsActive = r.ReadUInt32();
		}
    }
}
