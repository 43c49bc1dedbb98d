/*
 * Boss challenge notification: the ID, damage, max HP and current HP follow the two-field header
 * in that order. FromStream seeks past the 4-byte header measured from the stream start, so the
 * message must begin at position 0, and its field order must match ToStream.
 */
using System;
using System.IO;
namespace Protocol
{
	public class SeSC_ChallengeBossInfo : IProtocol
    {
		public UInt32 uBossID;
		public Int32 iBossDamage;
		public Int32 iBossMaxHP;
		public Int32 iBossCurHP;

		public SeSC_ChallengeBossInfo()
        {
			this.kHeader = new ProtocolHeader((UInt16)EServerProtocol.SC_NTF_CHALLENGE_BOSS);
        }

		public override void ToStream(ProtocolWriter w)
		{
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            w.Write(uBossID);
            w.Write(iBossDamage);
            w.Write(iBossMaxHP);
            w.Write(iBossCurHP);
		}

		public override void FromStream(ProtocolReader r)
		{
			// Offset: Protocol ID and Protocol Flag
			r.BaseStream.Seek(sizeof(UInt16) + sizeof(UInt16), SeekOrigin.Begin);
		  	uBossID = r.ReadUInt32();
		  	iBossDamage = r.ReadInt32();
		  	iBossMaxHP = r.ReadInt32();
		  	iBossCurHP = r.ReadInt32();
		}
    }
}
