/*
 * Defines six hero messages that all follow one pattern: the constructor sets the header ID,
 * ToStream writes ID and Flag and then fixed-width body fields, and FromStream seeks to offset
 * kPackSize and reads them in write order. Widths vary, from the int16 summon count to the int32
 * skill indices, so each Read call must match the type of its paired Write.
 */
using System;

namespace Protocol
{
    // CLIENT => SERVER 召唤英雄
    // uint16 # 协议ID
    // uint16 # 保留参数，用于存储召唤类型
    // int16 # 召唤的时候用的十日游戏币个数
    public class SeCL_SummonHero : IProtocol
    {
        public UInt16 uType;
        /// <summary>
        /// A signed Int16, read back with ReadInt16, so the count can range from -32768 to 32767 on
        /// the wire.
        /// </summary>
        public Int16 iCount;

        public SeCL_SummonHero()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kSummonHero);
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            // uType travels as its own body field after Flag, followed by the int16 count, giving
            // two 16-bit fields in all.
            w.Write(uType);
            w.Write(iCount);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
            uType = r.ReadUInt16();
            iCount = r.ReadInt16();
        }
    }

    // CLIENT => SERVER 升级英雄
    // uint16 # 协议ID
    // uint16 # 英雄升级类型，用于区分套餐类型
    // uint32 # 消耗的英雄英雄ID
    public class SeCL_LevelUpHero : IProtocol
    {
        public UInt32 uHeroID;
        /// <summary>
        /// Written after uHeroID, so the uint32 hero ID comes first and the uint16 type last.
        /// </summary>
        public UInt16 uType;

        public SeCL_LevelUpHero()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kLevelUpHero);
        }

        public override void ToStream( ProtocolWriter w )
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            w.Write(uHeroID);
            w.Write(uType);
        }

        public override void FromStream( ProtocolReader r )
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
            uHeroID = r.ReadUInt32();
            uType = r.ReadUInt16();
        }
    }

    // CLIENT => SERVER 英雄升阶
    // uint16 # 协议ID
    // uint16 # 保留
    // uint32 # 英雄ID
    // uint32 # 消耗的ID列表
    public class SeCL_RankUpHero : IProtocol
    {
        public UInt32 uHeroID;
        /// <summary>
        /// A single uint32, so one rank-up request carries exactly one consumed hero ID.
        /// </summary>
        public UInt32 uCostHeroID;

        public SeCL_RankUpHero()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kRankUpHero);
        }

        public override void ToStream( ProtocolWriter w )
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            w.Write(uHeroID);
            w.Write(uCostHeroID);
        }

        public override void FromStream( ProtocolReader r )
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
            uHeroID = r.ReadUInt32();
            uCostHeroID = r.ReadUInt32();
        }
    }

    // CLIENT => SERVER 英雄学习技能
    // uint16   # 协议ID
    // uint16   # 保留
    // uint32 HeroID
    // int32    # 学习的技能的索引
    public class SeCL_HeroLearnSkill : IProtocol
    {
        public UInt32 uHeroID;
        /// <summary>
        /// A signed int32 index, written through Write(int) and read with ReadInt32 right after the
        /// hero ID.
        /// </summary>
        public int iSkillIndex;

        public SeCL_HeroLearnSkill()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kHeroLearnSkill);
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            w.Write(uHeroID);
            w.Write(iSkillIndex);
        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
            uHeroID = r.ReadUInt32();
            iSkillIndex = r.ReadInt32();
        }
    }

    // CLIENT => SERVER 英雄锁定技能
    // uint16 # 协议ID
    // uint16 # 保留
    // uint32 英雄ID
    // int32 # 要锁的技能的索引
    public class SeCL_HeroLockSkill : IProtocol
    {
        public UInt32 uHeroID;
        /// <summary>
        /// Same layout as SeCL_HeroLearnSkill; only the kHeroLockSkill header ID separates a lock
        /// from a learn.
        /// </summary>
        public int iSkillIndex;

        public SeCL_HeroLockSkill()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kHeroLockSkill);
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            w.Write(uHeroID);
            w.Write(iSkillIndex);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
            uHeroID = r.ReadUInt32();
            iSkillIndex = r.ReadInt32();
        }
    }

    // CLIENT => SERVER 重置技能书
    // uint16   # 协议ID
    // uint16   # 保留
    // uint32 HeroID
    public class SeCL_HeroResetSkill : IProtocol
    {
        public UInt32 uHeroID;

        public SeCL_HeroResetSkill()
        {
            // Tagged kHeroReset, with a body of only the hero ID, so FromStream reads one uint32.
            kHeader = new ProtocolHeader((ushort)ProtocolID.kHeroReset);
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            w.Write(uHeroID);
        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
            uHeroID = r.ReadUInt32();
        }
    }
}
