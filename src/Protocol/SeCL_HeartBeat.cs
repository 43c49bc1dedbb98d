/*
 * Defines the header-only heartbeat message. ToStream writes only the ID and Flag. FromStream
 * reads nothing and only moves the stream to offset kPackSize from its start.
 */
namespace Protocol
{
    // CLIENT <=> SERVER 玩家心跳
    // uint16 # 协议ID
    // uint16 # 保留
    public class SeCL_HeartBeat : IProtocol
    {
        public SeCL_HeartBeat()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kHeartBeat);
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
