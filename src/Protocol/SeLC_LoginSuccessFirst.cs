/*
 * Header-only message. ToStream writes just the header's ID and Flag, and FromStream moves past
 * the header without reading anything, so its arrival is the whole signal.
 */
using System.IO;

namespace Protocol
{
    ///<summary>
    /// 新玩家登陆成功
    ///</summary> 
    public class SeLC_LoginSuccessFirst : IProtocol
    {
    
        public SeLC_LoginSuccessFirst() : base()
        {
            this.kHeader = new ProtocolHeader((ushort)SeLCCmd.CMD_LC_LOGINSUCCESSFIRST);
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
