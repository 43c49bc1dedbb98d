/*
 * Defines the private chat addressed by team name. Two strings follow ID and Flag: the name with a
 * 64 length, then the text with 512. FromStream reads them back in that order.
 */
namespace Protocol
{
    // CLIENT => SERVER 聊天(战队名称)
    // uint16 # 协议ID
    // uint16 # 保留
    // char[64] # 战队名
    // char[512] # 聊天内容
    public class SeCL_PrivateChatByName : IProtocol
    {
        public string acName = string.Empty;
        public string acMsg = string.Empty;

        public SeCL_PrivateChatByName()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kPrivateChatByName);
        }

        public override void ToStream( ProtocolWriter w )
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            w.WriteString(acName, 64);
            w.WriteString(acMsg, 512);
        }

        public override void FromStream( ProtocolReader r )
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
            // Both widths must match those used in ToStream, and the name is read first because it
            // was written first.
            acName = r.ReadString(64);
            acMsg = r.ReadString(512);
        }
    }
}
