/*
 * Defines the header-only hero data query, tagged with the kHeroData ID. ToStream writes just the
 * ID and Flag. FromStream reads nothing and only seeks the stream to offset kPackSize from its
 * start.
 */
namespace Protocol
{
    ///////////////////////////////////////////////////SEND/////////////////////////////////////////////////

    // CLIENT => SERVER 装载英雄
    // uint16 # 协议ID
    // uint16 # 保留参数
    public class SeCL_QueryHeroData : IProtocol
    {
        public SeCL_QueryHeroData()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kHeroData);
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
