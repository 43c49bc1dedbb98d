/*
 * Defines the header-only barrier data query. ToStream writes only the ID and Flag from kHeader.
 * FromStream reads no body and just moves the stream to offset kPackSize.
 */
namespace Protocol
{
    // CLIENT => SERVER 查询关卡数据
    // uint16 # 协议ID
    // uint16 # 保留参数
    public class SeCL_QueryBarrierData : IProtocol
    {
        public SeCL_QueryBarrierData()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kQueryBarrierData);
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
