/*
 * A message with no payload, where the header alone carries the meaning. ToStream writes only the
 * header's ID and Flag, and FromStream only moves the stream past the header.
 */
using System.IO;

namespace Protocol
{
    ///<summary>
    /// 第一次角色注册失败
    ///</summary> 
    public class SeLC_FirstRegisterFail : IProtocol
    {
    
        public SeLC_FirstRegisterFail() : base()
        {
            this.kHeader = new ProtocolHeader((ushort)SeLCCmd.CMD_LC_FIRSTREGISTERFAIL);
        }
    
        public override void ToStream(ProtocolWriter w) 
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);
        }
    
        public override void FromStream(ProtocolReader r) 
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);
        }
    
    }
    
}
