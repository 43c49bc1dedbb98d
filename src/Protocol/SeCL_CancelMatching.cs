/*
 * Defines the header-only cancel-matching message. ToStream emits the ID and Flag from kHeader.
 * FromStream reads no body and only seeks to offset kPackSize from the stream start.
 */
namespace Protocol
{
    // CLIENT => SERVER 取消匹配
    // uint16 # 协议ID
    // uint16 # 保留
    public class SeCL_CancelMatching : IProtocol
    {
        public SeCL_CancelMatching()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kCancelMatching);
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
        }
    }
}
