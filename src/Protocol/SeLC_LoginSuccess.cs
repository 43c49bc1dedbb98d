using System;
using System.IO;

namespace Protocol
{
    /// <summary>
    /// Shared player summary. It has no header of its own and is only ever embedded inside other
    /// messages, so it neither writes nor skips a command number.
    /// </summary>
    public class SeGamePlayerBaseData : IProtocol
    {
        public uint uPlayerID;
        public string strName;
        public string strActionName;
        public uint uActionID;
        public byte byActionSlot;
        public byte byLevel;
        public uint uLastUpdate;
        public byte byVipLevel;
        public byte headPhotoIndex;
    
        /// <summary>
        /// Strings start empty so that ToStream on a freshly built instance never hands the writer
        /// a null name.
        /// </summary>
        public SeGamePlayerBaseData() : base()
        {
            strName = (String.Empty);
            strActionName = (String.Empty);
        }
    
        public override void ToStream(ProtocolWriter w) 
        {
            // The field order here is the wire layout. FromStream must read the same types in the
            // same order, or every later field shifts.
            w.Write(uPlayerID);
            w.Write(strName);
            w.Write(strActionName);
            w.Write(uActionID);
            w.Write(byActionSlot);
            w.Write(byLevel);
            w.Write(uLastUpdate);
            w.Write(byVipLevel);
            w.Write(headPhotoIndex);
        }
    
        public override void FromStream(ProtocolReader r) 
        {
            // Reads from the current stream position with no seek, so the enclosing message must
            // already have moved past its header.
            uPlayerID = r.ReadUInt32();
            strName = r.ReadString();
            strActionName = r.ReadString();
            uActionID = r.ReadUInt32();
            byActionSlot = r.ReadByte();
            byLevel = r.ReadByte();
            uLastUpdate = r.ReadUInt32();
            byVipLevel = r.ReadByte();
            headPhotoIndex = r.ReadByte();
        }
    
    }
    
    // repeats SePlayerBaseData of ProtocolGenerated.cs (the flat one the callers read)
#if false
    ///<summary>
    /// 玩家数据
    ///</summary> 
    public class SePlayerBaseData : IProtocol
    {
        public SeGamePlayerBaseData kGamePlayerBaseData;
        public string strSignature;
    
        /// <summary>
        /// The nested base data is created up front so FromStream can fill it in place without a
        /// null check.
        /// </summary>
        public SePlayerBaseData() : base()
        {
            kGamePlayerBaseData = new SeGamePlayerBaseData();
            strSignature = (String.Empty);
        }
    
        public override void ToStream(ProtocolWriter w) 
        {
            // The nested block comes first and the signature string follows it, matching the read
            // order below.
            kGamePlayerBaseData.ToStream(w);
            w.Write(strSignature);
        }
    
        public override void FromStream(ProtocolReader r) 
        {
            kGamePlayerBaseData.FromStream(r);
            strSignature = r.ReadString();
        }
    
    }
#endif
    
    /// <summary>
    /// Sent after a successful login. The payload is three uints followed by the full player block.
    /// </summary>
    public class SeLC_LoginSuccess : IProtocol
    {
        public uint uPlayerID;
        public uint uCurTime;
        public uint uRandCode;
        public SePlayerBaseData kPlayer;
    
        public SeLC_LoginSuccess() : base()
        {
            // The command number stored in the header is what ProcessData switches on to pick this
            // class.
            this.kHeader = new ProtocolHeader((ushort)SeLCCmd.CMD_LC_LOGINSUCCESS);
            kPlayer = new SePlayerBaseData();
        }
    
        public override void ToStream(ProtocolWriter w) 
        {
            // The header is written as ID then Flag. Every FromStream in these messages skips
            // exactly 4 bytes, so the two together must take 4 bytes.
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);
            w.Write(uPlayerID);
            w.Write(uCurTime);
            w.Write(uRandCode);
            kPlayer.ToStream(w);
        }
    
        public override void FromStream(ProtocolReader r) 
        {
            // The seek is absolute from the start of the stream, so this only works when the
            // message begins at offset 0, as it does in ProcessData. The header is skipped, not
            // read back into kHeader.
            r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);
            uPlayerID = r.ReadUInt32();
            uCurTime = r.ReadUInt32();
            uRandCode = r.ReadUInt32();
            // The player block is parsed last, after the three uints. Reordering the reads would
            // misalign it.
            kPlayer.FromStream(r);
        }
    
    }
    
}
