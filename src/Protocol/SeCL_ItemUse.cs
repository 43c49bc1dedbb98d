/*
 * Defines five item and slot requests. Each writes ID and Flag followed by fixed-width fields, and
 * reads those fields back in the same order after seeking to offset kPackSize. The use and sell
 * messages share the same body, a uint64 GUID plus an int32 count, so only the header ID
 * distinguishes them on the wire.
 */
using System;

namespace Protocol
{
    //CL=>SE
    //uint16    kProtocolID=275;
    //uint16    hold
    //uint64  itemGUID
    //uint32  使用数量
    public class SeCL_ItemUse : IProtocol
    {
        /// <summary>
        /// The GUID goes through Write(UInt64), the widest field in this file, and must be read
        /// back with ReadUInt64.
        /// </summary>
        public UInt64 uItemGUID;
        /// <summary>
        /// A signed count, read back with ReadInt32 so the sign is kept.
        /// </summary>
        public Int32 iCount;

        public SeCL_ItemUse()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kItemUse);
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            w.Write(uItemGUID);
            w.Write(iCount);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
            uItemGUID = r.ReadUInt64();
            iCount = r.ReadInt32();
        }
    }
    //CL=>SE
    //uint16    kProtocolID= 308
    //uint16     hold
    public class SeCL_QueryAllItem : IProtocol
    {
        /// <summary>
        /// Header-only: the query for all items carries no body, so FromStream only seeks.
        /// </summary>
        public SeCL_QueryAllItem()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kQueryAllItem);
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

    //CL=>SE
    //uint16    kProtocolID= 323
    //uint16     hold
    //Int32     iCount; // 请求个数
    //uint16     usType; // 槽类型
    public class SeCL_SlotReq : IProtocol
    {
        public Int32 iCount;
        public UInt16 uType;

        public SeCL_SlotReq()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kSlotReq);
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            // iCount is written before uType, and FromStream reads them in that order, so the
            // int32 count always precedes the uint16 type.
            w.Write(iCount);
            w.Write(uType);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
            iCount = r.ReadInt32();
            uType = r.ReadUInt16();
        }
    }

    //CL=>SE
    //uint16    kProtocolID = 269;
    //uint16     hold
    //uint16      usType;
    public class SeCL_FreeSlotQuery : IProtocol
    {
        public UInt16 uType;

        public SeCL_FreeSlotQuery()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kFreeSlotQuery);
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            // The whole body is this single uint16 slot type.
            w.Write(uType);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
            uType = r.ReadUInt16();
        }
    }


    //CL=>SE
    //uint16    kProtocolID=355
    //uint16     hold
    //uint64  itemGUID
    //Uint32  
    public class SeCL_ItemSell :IProtocol
    {
        /// <summary>
        /// Same body as SeCL_ItemUse; only the kSellItem header ID set in the constructor marks
        /// this as a sale.
        /// </summary>
        public UInt64 uItemGUID;
        public Int32 iCount;

        public SeCL_ItemSell()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kSellItem);
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            w.Write(uItemGUID);
            w.Write(iCount);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
            uItemGUID = r.ReadUInt64();
            iCount = r.ReadInt32();
        }
    }
}
