/*
 * Defines three unit messages: a header-only unit data query, a level-up request with a uint32
 * unit ID and a uint16 type, and a star-up request with only the unit ID. Each writes ID and Flag
 * first, then reads its fields back in write order after seeking to kPackSize.
 */
using System;

namespace Protocol
{
    // CLIENT => SERVER 玩家查询兵营数据
    // uint16 # 协议ID
    // uint16 # 保留参数
    public class SeCL_QueryUnitData : IProtocol
    {
        public SeCL_QueryUnitData()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kQueryUnitData);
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

    // CLIENT => SERVER 升级单位
    // uint16   # 协议ID
    // uint16   # 升级类型
    // uint32   # 单位ID
    public class SeCL_LevelUpUnit : IProtocol
    {
        public UInt32 uUnitID;
        public UInt16 uType;

        public SeCL_LevelUpUnit()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kLevelUpUnit);
        }

        public override void ToStream( ProtocolWriter w )
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            // uUnitID goes first and uType second; the ReadUInt32 then ReadUInt16 calls in
            // FromStream rely on this order.
            w.Write(uUnitID);
            w.Write(uType);
        }

        public override void FromStream( ProtocolReader r )
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
            uUnitID = r.ReadUInt32();
            uType = r.ReadUInt16();
        }
    }

    // CLIENT => SERVER 单位升星
    // uint16 # 协议ID
    // uint16 # 保留
    // uint32 # 单位ID
    public class SeCL_LevelUpEnd : IProtocol
    {
        public UInt32 uUnitID;

        /// <summary>
        /// Tagged with kStarupUnit, and its body is only the unit ID.
        /// </summary>
        public SeCL_LevelUpEnd()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kStarupUnit);
        }

        public override void ToStream( ProtocolWriter w )
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            w.Write(uUnitID);
        }

        public override void FromStream( ProtocolReader r )
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
            // Only four body bytes are read, one uint32.
            uUnitID = r.ReadUInt32();
        }
    }
}
