/*
 * Defines two daily-task messages: a header-only query, and a claim-reward request whose body is a
 * uint16 daily ID and a signed int16 index. Both read their fields back after seeking to
 * kPackSize.
 */
using System;

namespace Protocol
{
    // CLIENT => SERVER 查询每日必做
    // uint16 # 协议ID
    // uint16 # 保留参数
    public class SeCL_QueryDaily : IProtocol
    {
        public SeCL_QueryDaily()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kQueryDaily);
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

    // CLIENT => SERVER 领取每日必做奖励
    // uint16 #协议ID
    // uint16 #保留
    // uint16 #每日必做ID
    // int16  #每日必做项目
    public class SeCL_GetDailyAward : IProtocol
    {
        public UInt16 uDailyID;
        public Int16 iIndex;

        public SeCL_GetDailyAward()
        {
            // Tagged kGetDailyAward, which distinguishes it from the achievement reward request
            // with the same body shape.
            kHeader = new ProtocolHeader((ushort)ProtocolID.kGetDailyAward);
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            // The uint16 ID is written first and the int16 index second, so FromStream must call
            // ReadUInt16 before ReadInt16.
            w.Write(uDailyID);
            w.Write(iIndex);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
            uDailyID = r.ReadUInt16();
            iIndex = r.ReadInt16();
        }
    }
}
