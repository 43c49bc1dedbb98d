/*
 * Wraps one SeGameCommand after the ID and Flag header words. The constructor allocates kPackage,
 * so ToStream and FromStream both delegate the body to it. FromStream fills that same instance
 * after seeking to kPackSize.
 */
namespace Protocol
{
    // CLIENT => SERVER 发送一次操作
    // uint16 # 协议ID
    // uint16 # 保留参数，用于存储逻辑帧序号，投降的时候需要记录，发送样子，用这个值来区分逻辑桢
    // SeGameCommand
    public class SeCL_GameCmd : IProtocol
    {
        public SeGameCommand kPackage;

        public SeCL_GameCmd()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kGameCmd);
            kPackage = new SeGameCommand();
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            kPackage.ToStream(w);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
            kPackage.FromStream(r);
        }
    }
}
