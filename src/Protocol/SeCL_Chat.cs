/*
 * Defines two chat messages. SeCL_Chat carries a uint16 channel and SeCL_PrivateChat a uint32
 * target account ID, and each is followed by the text written through WriteString with a 512
 * length. FromStream reads the same fields back in the same order after seeking to offset
 * kPackSize.
 */
using System;

namespace Protocol
{
    // CLIENT => SERVER 聊天
    // uint16 # 协议ID
    // uint16 # 保留参数, 跨国家聊天的时候用来保存国家编号  
    // uint16 # 聊天频道
    // char[512] # 聊天内容
    public class SeCL_Chat : IProtocol
    {
        public UInt16 uType;
        /// <summary>
        /// Starts as an empty string, so a message sent without setting the text passes an empty
        /// value, not null, to WriteString.
        /// </summary>
        public string acMsg = string.Empty;

        public SeCL_Chat()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kChat);
        }

        public override void ToStream( ProtocolWriter w )
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            w.Write(uType);
            w.WriteString(acMsg, 512);
        }

        public override void FromStream( ProtocolReader r )
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
            uType = r.ReadUInt16();
            // The 512 passed to ReadString must equal the one given to WriteString, or the text
            // would be read with a different width than it was written.
            acMsg = r.ReadString(512);
        }
    }

    // CLIENT => SERVER 聊天(账户ID)
    // uint16   # 协议ID
    // uint16   # 保留
    // uint32   # 玩家账户ID
    // char[512]    # 聊天内容
    public class SeCL_PrivateChat : IProtocol
    {
        public UInt32 uAccountID;
        public string acMsg = string.Empty;

        public SeCL_PrivateChat()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kPrivateChat);
        }

        public override void ToStream( ProtocolWriter w )
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            w.Write(uAccountID);
            w.WriteString(acMsg, 512);
        }

        public override void FromStream( ProtocolReader r )
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
            // The account ID comes before the text here, matching the write order in ToStream.
            uAccountID = r.ReadUInt32();
            acMsg = r.ReadString(512);
        }
    }
}
