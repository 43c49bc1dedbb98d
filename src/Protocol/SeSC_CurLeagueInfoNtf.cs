/*
 * Current league season notification: the league ID, start time and end time follow the header as
 * three unsigned 32-bit values. Reading seeks to offset 4 from the stream start, past the UInt16
 * ID and UInt16 Flag that ToStream writes first, then reads the fields in the order they were
 * written.
 */
using System;
using System.IO;
namespace Protocol
{
	/// <summary>
    /// 联赛当前赛季信息
    /// </summary>
	public class SeSC_CurLeagueInfoNtf : IProtocol
    {
		public UInt32 uLeagueID;
		public UInt32 uLeagueStartTime;
		public UInt32 uLeagueEndTime;

		public SeSC_CurLeagueInfoNtf()
        {
			this.kHeader = new ProtocolHeader((UInt16)EServerProtocol.SC_QUERY_CUR_LEAGUE_INFO);
        }

		public override void ToStream(ProtocolWriter w)
		{
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            w.Write(uLeagueID);
            w.Write(uLeagueStartTime);
            w.Write(uLeagueEndTime);
		}

		public override void FromStream(ProtocolReader r)
		{
			// Offset: Protocol ID and Protocol Flag
			r.BaseStream.Seek(sizeof(UInt16) + sizeof(UInt16), SeekOrigin.Begin);
		  	uLeagueID = r.ReadUInt32();
		  	uLeagueStartTime = r.ReadUInt32();
		  	uLeagueEndTime = r.ReadUInt32();
		}
    }
}
