/*
 * Carries one signed 32-bit error code after the header. ToStream writes ID, Flag and then iError.
 * FromStream skips the header from the stream start and reads that same Int32 back, so the two
 * stay symmetric.
 */
using System;
using System.IO;

namespace Protocol
{
    ///<summary>
    /// 登陆失败
    ///</summary> 
    public class SeLC_LoginFailed : IProtocol
    {
        public Int32 iError;
    
        public SeLC_LoginFailed() : base()
        {
            this.kHeader = new ProtocolHeader((ushort)SeLCCmd.CMD_LC_LOGINFAILED);
        }
    
        public override void ToStream(ProtocolWriter w) 
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);
            w.Write(iError);
        }
    
        public override void FromStream(ProtocolReader r) 
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);
            iError = r.ReadInt32();
        }
    
    }
    
}
