/*
 * Defines two header-only messages: one requests the stored client data and the other reports that
 * local loading has finished. Each writes only ID and Flag and reads nothing beyond offset
 * kPackSize.
 */
namespace Protocol
{
    // CLIENT => SERVER 请求加载本地玩家配置
    // uint16 # 协议ID
    // uint16 # 保留
    public class SeCL_LoadClientData : IProtocol
    {
        public SeCL_LoadClientData()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kLoadClientData);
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

    // CLIENT => SERVER 本地加载完成
    // uint16 # 协议ID
    // uint16 # 保留
    public class SeCL_GameLoadOK : IProtocol
    {
        /// <summary>
        /// Identical in shape to SeCL_LoadClientData; only the kGameLoadOK header ID set here
        /// separates the two on the wire.
        /// </summary>
        public SeCL_GameLoadOK()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kGameLoadOK);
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
