/*
 * Carries a uint match id, an Int32 seed and a counted list of player entries. The list lives in a
 * fixed ten-slot array created by the constructor. FromStream checks the received count against
 * that capacity before reading the entries in order.
 */
using System;
using System.IO;

namespace Protocol
{
    ///<summary>
    /// 匹配成功联网战斗
    ///</summary> 
    public class SeLC_MatchSuccess : IProtocol
    {
        public uint uMatchID;
        public Int32 iRandomSeed;
        public Int32 iPlayerCnt;
        public SeGamePlayerInfo[] kPlayers;
    
        public SeLC_MatchSuccess() : base()
        {
            this.kHeader = new ProtocolHeader((ushort)SeLCCmd.CMD_LC_MATCHSUCCESS);
            this.kPlayers = new SeGamePlayerInfo[10];
        }
    
        public override void ToStream(ProtocolWriter w) 
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);
            w.Write(uMatchID);
            w.Write(iRandomSeed);
            w.Write(iPlayerCnt);
            for (int i = 0; i < iPlayerCnt; i++) {
                kPlayers[i].ToStream(w);
            }
        }
    
        public override void FromStream(ProtocolReader r) 
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);
            uMatchID = r.ReadUInt32();
            iRandomSeed = r.ReadInt32();
            iPlayerCnt = r.ReadInt32();
            // Example: a count of 3 reads three SeGamePlayerInfo blocks into slots 0 to 2, while
            // -1 or 11 throws before any entry is read.
            if (iPlayerCnt < 0 || iPlayerCnt > kPlayers.Length)
            {
                throw new InvalidDataException("Player count out of range: " + iPlayerCnt);
            }
            for (int i = 0; i < iPlayerCnt; i ++)
            {
                // Slots that already hold an object are parsed in place, so only empty slots get a
                // new entry.
                if (kPlayers[i] == null)
                {
                    kPlayers[i] = new SeGamePlayerInfo();
                }
                kPlayers[i].FromStream(r);
            }
        }
    
    }
    
}
