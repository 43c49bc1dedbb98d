/*
 * Defines the header-only achievement data query. ToStream writes only ID and Flag. FromStream
 * reads no body and just seeks the stream to offset kPackSize.
 */
namespace Protocol
{
    // CLIENT => SERVER 查询成就数据
    // uint16 # 协议ID
    // uint16 # 保留参数
    public class SeCL_QueryGloryData : IProtocol
    {
        public SeCL_QueryGloryData()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kQueryGloryData);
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
