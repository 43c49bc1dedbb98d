/*
 * Defines the header-only abandon-battle message. ToStream writes just the kHeader ID and Flag.
 * FromStream reads no fields and only moves the stream to absolute offset
 * ProtocolHeader.kPackSize.
 */
namespace Protocol
{
    // CLIENT => SERVER 游戏内放弃战斗
    // uint16 # 协议ID
    // uint16 # 保留
    public class SeCL_AbandonGame : IProtocol
    {
        public SeCL_AbandonGame()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kAbandonGame);
        }

        public override void ToStream( ProtocolWriter w )
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
        }


        public override void FromStream( ProtocolReader r )
        {
            // The seek counts from Begin, not from the current position, so the reader's stream
            // must hold this message starting at offset zero.
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
        }
    }
}
