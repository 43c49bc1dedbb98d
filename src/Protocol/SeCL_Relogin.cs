/*
 * Defines the reconnect message: two uint32 values, the player ID and then the random verification
 * code, follow ID and Flag. FromStream seeks to offset kPackSize and reads them back in the same
 * order, so swapping the writes would swap the values the reader sees.
 */
using System;

namespace Protocol
{
    // CLIENT => SERVER 玩家重连
    // uint16 # 协议ID
    // uint16 # 保留参数
    // uint32 # 玩家编号，唯一存储档里的ID
    // uint32 # 玩家连接验证码，随机生成, 验证掉线重连操作的时候发送的认证码
    public class SeCL_Relogin : IProtocol
    {
        public UInt32 uPlayerID;
        public UInt32 uRandCode;

        public SeCL_Relogin()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kRelogin);
        }

        public override void ToStream( ProtocolWriter w )
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            w.Write(uPlayerID);
            w.Write(uRandCode);
        }

        public override void FromStream( ProtocolReader r )
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
            uPlayerID = r.ReadUInt32();
            uRandCode = r.ReadUInt32();
        }
    }
}
