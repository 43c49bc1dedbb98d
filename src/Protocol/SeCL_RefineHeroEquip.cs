/*
 * Defines the refine-equipment request. After ID and Flag it writes the uint32 hero ID, the uint16
 * equipment index and a uint16 diamond flag. FromStream reads them back in that order after
 * seeking to kPackSize.
 */
using System;

namespace Protocol
{
    //CL=>SE
    //uint16    kProtocolID=343
    //uint16    hold
    //uint32    uHeroID; // 武将英雄ID
    //uint16    uEquipIndex; // 装备Index
    //uint16    bUseDiamond; // 是否用钻石

    
    public class SeCL_RefineHeroEquip : IProtocol
    {
        public UInt32 uHeroID;
        public UInt16 uEquipIndex;
        /// <summary>
        /// A yes/no choice sent as UInt16 rather than bool, so it keeps the uint16 width given in
        /// the layout.
        /// </summary>
        public UInt16 bUseDiamond;

        public SeCL_RefineHeroEquip()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kRefineHeroEquip);
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            w.Write(uHeroID);
            w.Write(uEquipIndex);
            w.Write(bUseDiamond);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
            uHeroID = r.ReadUInt32();
            uEquipIndex = r.ReadUInt16();
            bUseDiamond = r.ReadUInt16();
        }
    }
}
