/*
 * Friend-request notification message: ToStream writes the header ID and Flag, then the account
 * ID, then the player name at a fixed width of 64. FromStream skips the 4 header bytes and reads
 * the same fields in the same order.
 */
using System;
using System.IO;
namespace Protocol
{
	public class SeSC_AddFriendRequest : IProtocol
    {
		public UInt32 uAccountID;
		public String acPlayerName = String.Empty;

		public SeSC_AddFriendRequest()
        {
			this.kHeader = new ProtocolHeader((UInt16)EServerProtocol.NOTIFY_ADD_FRIEND_REQUEST);
        }

		public override void ToStream(ProtocolWriter w)
		{
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            w.Write(uAccountID);
            w.WriteString(acPlayerName, 64);
		}

		public override void FromStream(ProtocolReader r)
		{
			// Offset: Protocol ID and Protocol Flag
			r.BaseStream.Seek(sizeof(UInt16) + sizeof(UInt16), SeekOrigin.Begin);
		  	uAccountID = r.ReadUInt32();
		  	acPlayerName = r.ReadString(64);
		}
    }
}
