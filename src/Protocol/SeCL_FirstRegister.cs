/*
 * Defines the first-registration message. ToStream writes ID, Flag, the uint32 head ID and then
 * the name with a 64 length. FromStream reads them in the same order after seeking to kPackSize.
 */
using System;

namespace Protocol
{
    // CLIENT => SERVER 第一次向服务器注册头像名称
    // uint16 # 协议ID
    // uint16 # 保留参数
    // uint32 # 玩家选择的初始头像ID
    // char[64]    # 玩家设置的战队名
    public class SeCL_FirstRegister : IProtocol
    {
        public UInt32 uHeadID;
        public string acName = string.Empty;

        public SeCL_FirstRegister()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kFirstRegister);
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            w.Write(uHeadID);
            // The name field uses a length of 64, not the 512 used for chat text, and the
            // ReadString(64) in FromStream must match it.
            w.WriteString(acName, 64);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
            uHeadID = r.ReadUInt32();
            acName = r.ReadString(64);
        }
    }
}
