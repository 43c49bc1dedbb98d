/*
 * Carries a single Int32, iPlayerNum, after the header. ToStream writes ID, Flag and that value,
 * and FromStream jumps past the header measured from the stream start and reads the Int32 back.
 */
using System;
using System.IO;

namespace Protocol
{
    ///<summary>
    /// 匹配中
    ///</summary> 
    public class SeLC_Matching : IProtocol
    {
        public Int32 iPlayerNum;
    
        public SeLC_Matching() : base()
        {
            this.kHeader = new ProtocolHeader((ushort)SeLCCmd.CMD_LC_MATCHING);
        }
    
        public override void ToStream(ProtocolWriter w) 
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);
            w.Write(iPlayerNum);
        }
    
        public override void FromStream(ProtocolReader r) 
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);
            iPlayerNum = r.ReadInt32();
        }
    
    }
    
}
