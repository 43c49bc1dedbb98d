/*
 * Defines the header-only base data query. ToStream writes only the ID and Flag. FromStream reads
 * nothing and seeks the stream to offset kPackSize from its start.
 */
namespace Protocol
{
    // CLIENT => SERVER 查询基础数据
    // uint16 # 协议ID
    // uint16 # 保留
    public class SeCL_QueryBaseData : IProtocol
    {
        public SeCL_QueryBaseData()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kQueryBaseData);
        }

        public override void ToStream( ProtocolWriter w )
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
        }

        public override void FromStream( ProtocolReader r )
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
        }
    }
}
