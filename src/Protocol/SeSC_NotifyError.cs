/*
 * Error notification whose body is a single Int32 error code after the UInt16 ID and Flag;
 * FromStream seeks to offset 4 and reads it.
 */
using System;
using System.IO;
namespace Protocol
{
	public class SeSC_NotifyError : IProtocol
    {
		public Int32 iError;

		public SeSC_NotifyError()
        {
			this.kHeader = new ProtocolHeader((UInt16)EServerProtocol.SC_NOTIFY_ERROR);
        }

		public override void ToStream(ProtocolWriter w)
		{
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            w.Write(iError);
		}

		public override void FromStream(ProtocolReader r)
		{
			// Offset: Protocol ID and Protocol Flag
			r.BaseStream.Seek(sizeof(UInt16) + sizeof(UInt16), SeekOrigin.Begin);
		  	iError = r.ReadInt32();
		}
    }
}
