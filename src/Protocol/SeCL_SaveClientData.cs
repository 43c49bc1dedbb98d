/*
 * Wraps one SeClientData after the ID and Flag header words. The constructor allocates kSavedData,
 * and ToStream delegates the body to it. FromStream fills that same instance in place after
 * seeking to offset kPackSize.
 */
namespace Protocol
{
    // CLIENT => SERVER 保存本地玩家配置
    // uint16 # 协议ID
    // uint16 # 保留
    // SeClientData
    public class SeCL_SaveClientData : IProtocol
    {
        public SeClientData kSavedData;

        public SeCL_SaveClientData()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kSaveClientData);
            kSavedData = new SeClientData();
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            kSavedData.ToStream(w);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
            kSavedData.FromStream(r);
        }
    }
}
