/*
 * Defines the end-of-battle message: a header plus a counted list of SeGameAward entries. ToStream
 * writes iCnt and then that many awards. FromStream checks the count before reading each award.
 */
namespace Protocol
{
    // CLIENT => SERVER 结束战斗/过关
    // uint16 # 协议ID
    // uint16 # 保留
    // int32  # 战斗获得的人数，用来遍历SeGameAward
    // SeGameAward
    public class SeCL_GameEnd : IProtocol
    {
        public int iCnt;
        public SeGameAward[] kAwards;

        public SeCL_GameEnd()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kGameEnd);
            // All six slots start null, so ToStream needs kAwards[0] through kAwards[iCnt-1]
            // filled and iCnt no greater than 6.
            kAwards = new SeGameAward[6];
        }

        public override void ToStream( ProtocolWriter w )
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            w.Write(iCnt);
            for (int i = 0; i < iCnt; ++i)
            {
                kAwards[i].ToStream(w);
            }
        }

        public override void FromStream( ProtocolReader r )
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
            iCnt = r.ReadInt32();
            // Rejects a count the array cannot hold. A received 7 or -1 throws
            // InvalidDataException, while any value from 0 to 6 is read.
            if (iCnt < 0 || iCnt > kAwards.Length)
            {
                throw new System.IO.InvalidDataException("SeCL_GameEnd award count out of range: " + iCnt);
            }
            for (int i = 0; i < iCnt; ++i)
            {
                // Empty slots get a new award, and slots already filled are overwritten in place.
                if (kAwards[i] == null)
                {
                    kAwards[i] = new SeGameAward();
                }
                kAwards[i].FromStream(r);
            }
        }
    }
}
