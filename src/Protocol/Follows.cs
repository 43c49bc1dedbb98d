/*
 * Binary message types, each writing a header (ID then Flag) followed by a payload, plus three
 * headerless record types that are nested inside other payloads. Each message constructor stamps
 * its header with a numeric ID. ToStream writes the header and then the fields in a fixed order,
 * and FromStream seeks past the header from the start of the stream and reads the fields back in
 * that same order. List messages write a count and then that many records. On reading, the count
 * is checked against a preallocated array, and slots are created on first use and reused on later
 * decodes. The headerless records read and write at the current stream position, so they can be
 * embedded anywhere in a payload.
 */
using System;
using UnityEngine;
using System.IO;

namespace Protocol
{
    // 4178 SeLC_TeamUnReadyNtf
    public class SeLC_TeamUnReadyNtf : IProtocol
    {
        /// <summary>
        /// The only payload field, an unsigned 32-bit value written straight after the header.
        /// </summary>
        public uint uAccountID;

        /// <summary>
        /// The constructor only stamps the header. uAccountID stays 0 until the caller sets it or
        /// FromStream fills it, so a message built and sent without setting it carries zero.
        /// </summary>
        public SeLC_TeamUnReadyNtf()
        {
            this.kHeader = new ProtocolHeader(4178);
        }

        /// <summary>
        /// Writes the two header fields one at a time, in the order FromStream's seek skips, and
        /// then the payload. The message ID in kHeader, not the payload shape, is what tells this
        /// type apart from other single-value messages.
        /// </summary>
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            w.Write(this.uAccountID);
        }

        public override void FromStream(ProtocolReader r)
        {
            // Skips the 4-byte header (ID then Flag) that ToStream writes first; both readers and
            // writers must agree on this fixed offset, so any change to the header size moves
            // every payload in this file.
            r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);

            // The seek above is absolute, so the reader's stream must begin with this message's
            // header at position 0. Leading bytes or a reused stream positioned elsewhere would
            // make this read the wrong four bytes.
            this.uAccountID = r.ReadUInt32();
        }
    }
    // 4110 SeLC_TeamLeaderNtf
    public class SeLC_TeamLeaderNtf : IProtocol
    {
        /// <summary>
        /// The only payload field. Both sides treat it as unsigned 32-bit, so any value round-trips
        /// unchanged.
        /// </summary>
        public uint uDynmcID;

        public SeLC_TeamLeaderNtf()
        {
            this.kHeader = new ProtocolHeader(4110);
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            // The payload is this single 4-byte value, with no count or padding after it.
            w.Write(this.uDynmcID);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);

            this.uDynmcID = r.ReadUInt32();
        }
    }
    // 4106 SeLC_TreasureHuntSuccess
    public class SeLC_TreasureHuntSuccess : IProtocol
    {
        /// <summary>
        /// Seed, iObjType and iPlayerCnt form a 12-byte fixed prefix ahead of the player records,
        /// in this order on both sides.
        /// </summary>
        public int iRandomSeed;
        public int iObjType;
        public int iPlayerCnt;
        /// <summary>
        /// Allocated once with 10 null slots and not replaced by FromStream, so its Length is the
        /// capacity the read check uses.
        /// </summary>
        public SeGamePlayerInfo[] kPlayers;

        public SeLC_TreasureHuntSuccess()
        {
            this.kHeader = new ProtocolHeader(4106);
            kPlayers = new SeGamePlayerInfo[10];
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            // Writes the fixed prefix before the count, so the count sits at payload offset 8 and
            // the first player record at offset 12.
            w.Write(this.iRandomSeed);
            w.Write(this.iObjType);
            w.Write(this.iPlayerCnt);

            // Only the first iPlayerCnt entries are written and each must already be non-null; the
            // count written must match the number of records that follow or the reader will
            // misalign.
            for (int i = 0; i < this.iPlayerCnt; ++i)
            {
                this.kPlayers[i].ToStream(w);
            }
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);

            // Must follow ToStream exactly. Reading the count first would take the seed bytes as
            // the count and shift every player record.
            this.iRandomSeed = r.ReadInt32();
            this.iObjType = r.ReadInt32();
            this.iPlayerCnt = r.ReadInt32();
            // The count comes straight from the stream, so it is checked against the fixed array
            // of 10 before any element is touched; a larger count throws instead of indexing past
            // the end. A negative count passes this check and simply reads no players.
            if (this.iPlayerCnt > this.kPlayers.Length)
            {
                throw new InvalidDataException("Player count exceeds capacity");
            }

            for (int i = 0; i < this.iPlayerCnt; ++i)
            {
                // Slots are created lazily and reused on later reads, so one instance can decode
                // many messages without reallocating; stale players beyond the new count are left
                // in place and must be ignored by going through iPlayerCnt.
                if (this.kPlayers[i] == null)
                {
                    this.kPlayers[i] = new SeGamePlayerInfo();
                }
                // Records carry no length prefix and each one consumes its own bytes from the
                // current position. A record type whose reader and writer disagree in size shifts
                // all later records in this message.
                this.kPlayers[i].FromStream(r);
            }
        }
    }
    // 4154 SeLC_TreasureHuntFailed
    public class SeLC_TreasureHuntFailed : IProtocol
    {
        /// <summary>
        /// A single signed 32-bit payload value, copied to and from the stream without any range
        /// check.
        /// </summary>
        public int iFailedType;
        public SeLC_TreasureHuntFailed()
        {
            this.kHeader = new ProtocolHeader(4154);
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            // The payload is just these 4 bytes after the header.
            w.Write(this.iFailedType);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);

            // Reads the same 4 bytes back, so any int value, negative included, round-trips.
            this.iFailedType = r.ReadInt32();
        }
    }
    // 4160 SeLC_TeamMemberDetail
    public class SeLC_TeamMemberDetail : IProtocol
    {
        /// <summary>
        /// Sizes kPlayers in the constructor and so, through kPlayers.Length, sets the largest
        /// count FromStream accepts.
        /// </summary>
        public const int MAX_TEAM_PLAYER_CNT = 16;

        /// <summary>
        /// Declared short, so values up to 32767 fit the type, but FromStream rejects anything
        /// above 16 before touching the array.
        /// </summary>
        public short iPlayerCnt;
        public SeTeamMemberDetail[] kPlayers;

        public SeLC_TeamMemberDetail()
        {
            this.kHeader = new ProtocolHeader(4160);
            // Capacity is MAX_TEAM_PLAYER_CNT (16); an incoming count above that throws in
            // FromStream.
            kPlayers = new SeTeamMemberDetail[MAX_TEAM_PLAYER_CNT];
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            // Writes two bytes because iPlayerCnt is a short; widening the field would silently
            // widen the wire format.
            w.Write(this.iPlayerCnt);
            // Nothing here checks iPlayerCnt against the array. The caller must fill slots 0
            // through iPlayerCnt-1 with non-null records, because the constructor leaves all 16
            // slots null.
            for (int i = 0; i < this.iPlayerCnt; ++i)
            {
                this.kPlayers[i].ToStream(w);
            }
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);

            // The count is a 16-bit value on the wire here, unlike the 32-bit counts elsewhere, so
            // the field type and the ReadInt16 call must change together.
            this.iPlayerCnt = r.ReadInt16();
            if (this.iPlayerCnt > this.kPlayers.Length)
            {
                throw new InvalidDataException("Player count exceeds capacity");
            }
            for (int i = 0; i < this.iPlayerCnt; ++i)
            {
                if (this.kPlayers[i] == null)
                {
                    this.kPlayers[i] = new SeTeamMemberDetail();
                }
                // Example: with a count of 3 on a fresh instance, slots 0–2 are created and
                // decoded and slots 3–15 stay null. A later message with count 2 reuses slots 0
                // and 1 and leaves slot 2 holding the earlier record.
                this.kPlayers[i].FromStream(r);
            }
        }
    }
    // 4104 SeLC_MailNtf
    public class SeLC_MailNtf : IProtocol
    {
        /// <summary>
        /// Sizes kMails and, through kMails.Length, is the limit FromStream enforces on the
        /// incoming count.
        /// </summary>
        public const int MAX_MAIL_COUNT = 100;

        public int iMailCount;
        public SePlayerMailData[] kMails;
        public SeLC_MailNtf()
        {
            this.kHeader = new ProtocolHeader(4104);
            // All 100 slots start null. ToStream needs the first iMailCount filled by the caller,
            // while FromStream fills them itself.
            kMails = new SePlayerMailData[MAX_MAIL_COUNT];
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            // The count goes first as a signed 32-bit value, followed by exactly that many
            // records. A count of 0 yields a 4-byte payload.
            w.Write(this.iMailCount);
            for (int i = 0; i < this.iMailCount; ++i)
            {
                this.kMails[i].ToStream(w);
            }
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);

            this.iMailCount = r.ReadInt32();
            // Bounds the untrusted count by MAX_MAIL_COUNT (100) before filling slots; the same
            // lazy-create-and-reuse pattern as the other lists applies.
            if (this.iMailCount > this.kMails.Length)
            {
                throw new InvalidDataException("Mail count exceeds capacity");
            }
            for (int i = 0; i < this.iMailCount; ++i)
            {
                if (this.kMails[i] == null)
                {
                    this.kMails[i] = new SePlayerMailData();
                }
                // Each mail record reads directly after the previous one, so the list ends
                // wherever the last record's own reader stops.
                this.kMails[i].FromStream(r);
            }
        }
    }
    // 4146 SeLC_MailStateNtf
    public class SeLC_MailStateNtf : IProtocol
    {
        /// <summary>
        /// The payload is 12 bytes: the 8-byte uMailGUID followed by the 4-byte iState, in that
        /// order on both sides.
        /// </summary>
        public ulong uMailGUID;
        public int iState;

        public SeLC_MailStateNtf()
        {
            this.kHeader = new ProtocolHeader(4146);
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);
            // The unsigned 64-bit value is written before the int, so iState sits at payload
            // offset 8.
            w.Write(this.uMailGUID);
            w.Write(this.iState);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);

            this.uMailGUID = r.ReadUInt64();
            // Read immediately after the 8-byte value, matching the write order.
            this.iState = r.ReadInt32();
        }
    }
    // 4180 SeLC_MagicDataUpdate
    public class SeLC_MagicDataUpdate : IProtocol
    {
        /// <summary>
        /// Created in the constructor and never set to null here, so both ToStream and FromStream
        /// call into it without a check. FromStream overwrites this same instance.
        /// </summary>
        public SePlayerMagicData kData;

        public SeLC_MagicDataUpdate()
        {
            this.kHeader = new ProtocolHeader(4180);
            kData = new SePlayerMagicData();
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            // The payload is exactly one record, with no count or length prefix. Its size is
            // whatever SePlayerMagicData writes.
            this.kData.ToStream(w);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);

            // Decodes into the existing kData, so a caller holding a reference to kData sees it
            // change after each decode.
            this.kData.FromStream(r);
        }
    }
    // 4176 SeLC_AllMagicData
    public class SeLC_AllMagicData : IProtocol
    {
        /// <summary>
        /// Must not exceed kMagics.Length (100) when writing. FromStream enforces the same bound
        /// when reading.
        /// </summary>
        public int iMagicCnt;
        public SePlayerMagicData[] kMagics;

        public SeLC_AllMagicData()
        {
            this.kHeader = new ProtocolHeader(4176);
            // Fixed capacity of 100 magic records; FromStream rejects a larger count.
            kMagics = new SePlayerMagicData[100];
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            // The count is written as a signed 32-bit value ahead of the records it governs.
            w.Write(this.iMagicCnt);
            for (int i = 0; i < this.iMagicCnt; ++i)
            {
                // Slots are non-null only after FromStream or explicit assignment by the caller,
                // so a freshly built message needs its first iMagicCnt slots filled before
                // writing.
                this.kMagics[i].ToStream(w);
            }
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);

            this.iMagicCnt = r.ReadInt32();
            if (this.iMagicCnt > this.kMagics.Length)
            {
                throw new InvalidDataException("Magic count exceeds capacity");
            }
            for (int i = 0; i < this.iMagicCnt; ++i)
            {
                if (this.kMagics[i] == null)
                {
                    this.kMagics[i] = new SePlayerMagicData();
                }
                // Records are decoded in order into slots 0 through iMagicCnt-1, reusing any
                // instance already present from an earlier decode.
                this.kMagics[i].FromStream(r);
            }
        }
    }
    // 4187 SeLC_PvpShopInfoRsp
    public class SeLC_PvpShopInfoRsp : IProtocol
    {
        /// <summary>
        /// A single count shared by kPvpIDs and kIsBuys. Entry i of one array is paired with entry
        /// i of the other by index alone.
        /// </summary>
        public int iPvpIDCnt;
        public uint[] kPvpIDs;
        public int[] kIsBuys;
        /// <summary>
        /// Written last, after both arrays, so its offset depends on the count: for 3 items it
        /// starts 28 bytes into the payload (4 for the count plus 12 plus 12).
        /// </summary>
        public int iRefleshCnt;

        public SeLC_PvpShopInfoRsp()
        {
            // Both arrays hold 10 entries, and the FromStream check tests each one separately, so
            // the effective limit is the smaller of the two.
            this.kHeader = new ProtocolHeader(4187);
            kPvpIDs = new uint[10];
            kIsBuys = new int[10];
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            // One count governs two parallel arrays written back to back: all IDs first, then all
            // buy flags, then the refresh count. For 3 items that is 4 + 3*4 + 3*4 + 4 = 32
            // payload bytes.
            w.Write(this.iPvpIDCnt);
            for (int i = 0; i < this.iPvpIDCnt; ++i)
            {
                w.Write(this.kPvpIDs[i]);
            }
            for (int i = 0; i < this.iPvpIDCnt; ++i)
            {
                w.Write(this.kIsBuys[i]);
            }
            w.Write(this.iRefleshCnt);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);

            this.iPvpIDCnt = r.ReadInt32();
            // Both parallel arrays are checked because the single count indexes each of them; both
            // hold 10 here.
            if (this.iPvpIDCnt > this.kPvpIDs.Length || this.iPvpIDCnt > this.kIsBuys.Length)
            {
                throw new InvalidDataException("Pvp item count exceeds capacity");
            }
            // Order must mirror ToStream exactly: every ID, then every flag, then iRefleshCnt;
            // interleaving them would misread the stream.
            for (int i = 0; i < this.iPvpIDCnt; ++i)
            {
                this.kPvpIDs[i] = r.ReadUInt32();
            }
            for (int i = 0; i < this.iPvpIDCnt; ++i)
            {
                this.kIsBuys[i] = r.ReadInt32();
            }
            this.iRefleshCnt = r.ReadInt32();
        }
    }
    // 4122 SeLC_BuyPvpItemSuccess
    public class SeLC_BuyPvpItemSuccess : IProtocol
    {
        /// <summary>
        /// The only payload field, one unsigned 32-bit value.
        /// </summary>
        public uint uID;

        public SeLC_BuyPvpItemSuccess()
        {
            this.kHeader = new ProtocolHeader(4122);
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            // Payload of 4 bytes following the header.
            w.Write(this.uID);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);

            this.uID = r.ReadUInt32();
        }
    }
    // 4172 SeLC_TreasureTimesRsp
    public class SeLC_TreasureTimesRsp : IProtocol
    {
        /// <summary>
        /// A single signed 32-bit value with no range check on either side.
        /// </summary>
        public int iTimes;

        public SeLC_TreasureTimesRsp()
        {
            this.kHeader = new ProtocolHeader(4172);
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            // Written as the whole payload right after the header.
            w.Write(this.iTimes);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);

            // Reads the same 4 bytes back. Nothing follows it in the payload.
            this.iTimes = r.ReadInt32();
        }
    }
    // 4105 SeLC_ChallengeBossRet
    public class SeLC_ChallengeBossRet : IProtocol
    {
        /// <summary>
        /// uBossID, iRandomSeed and iPlayerCnt form a 12-byte prefix before the player records.
        /// Compared with SeLC_TreasureHuntSuccess, this type leads with the boss ID and has no
        /// iObjType.
        /// </summary>
        public uint uBossID;
        public int iRandomSeed;
        public int iPlayerCnt;
        public SeGamePlayerInfo[] kPlayers;

        public SeLC_ChallengeBossRet()
        {
            this.kHeader = new ProtocolHeader(4105);
            // Same 10-player capacity as the treasure hunt result; FromStream throws on a larger
            // count.
            kPlayers = new SeGamePlayerInfo[10];
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            // The order uBossID, seed, count must match FromStream exactly, so the count lands at
            // payload offset 8.
            w.Write(this.uBossID);
            w.Write(this.iRandomSeed);
            w.Write(this.iPlayerCnt);
            for (int i = 0; i < this.iPlayerCnt; ++i)
            {
                // Records are written back to back with no separator. The reader finds the end
                // only through the count and each record's own layout.
                this.kPlayers[i].ToStream(w);
            }
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);

            this.uBossID = r.ReadUInt32();
            this.iRandomSeed = r.ReadInt32();
            this.iPlayerCnt = r.ReadInt32();
            if (this.iPlayerCnt > this.kPlayers.Length)
            {
                throw new InvalidDataException("Player count exceeds capacity");
            }
            for (int i = 0; i < this.iPlayerCnt; ++i)
            {
                if (this.kPlayers[i] == null)
                {
                    this.kPlayers[i] = new SeGamePlayerInfo();
                }
                // Reuses an existing SeGamePlayerInfo if a previous decode left one in this slot,
                // so callers keeping references to array elements see them overwritten.
                this.kPlayers[i].FromStream(r);
            }
        }
    }
    // 4175 SeLC_ChallengeBossInfo
    public class SeLC_ChallengeBossInfo : IProtocol
    {
        /// <summary>
        /// Four consecutive 4-byte fields make a 16-byte payload. The order uBossID, iCD,
        /// iChallengeCount, iBossHP is shared by both methods.
        /// </summary>
        public uint uBossID;
        public int iCD;
        public int iChallengeCount;
        public int iBossHP;

        public SeLC_ChallengeBossInfo()
        {
            this.kHeader = new ProtocolHeader(4175);
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            // Writes in declaration order. Reordering these calls without changing FromStream
            // would swap values between fields on the other side.
            w.Write(this.uBossID);
            w.Write(this.iCD);
            w.Write(this.iChallengeCount);
            w.Write(this.iBossHP);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);

            // Reads back in the same order as ToStream, with no validation of any of the four
            // values.
            this.uBossID = r.ReadUInt32();
            this.iCD = r.ReadInt32();
            this.iChallengeCount = r.ReadInt32();
            this.iBossHP = r.ReadInt32();
        }
    }
    // 4156 SeLC_BossInfoUpdate
    public class SeLC_BossInfoUpdate : IProtocol
    {
        /// <summary>
        /// The payload is 8 bytes: uBossID followed by iBossHP.
        /// </summary>
        public uint uBossID;
        public int iBossHP;

        public SeLC_BossInfoUpdate()
        {
            this.kHeader = new ProtocolHeader(4156);
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            // The boss ID goes first so the HP value sits at payload offset 4.
            w.Write(this.uBossID);
            w.Write(this.iBossHP);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);

            // Mirrors the write order: unsigned ID, then signed HP.
            this.uBossID = r.ReadUInt32();
            this.iBossHP = r.ReadInt32();
        }
    }
    // 4124 SeLC_ExpeditionInfo
    public class SeLC_ExpeditionInfo : IProtocol
    {
        /// <summary>
        /// Written before either list, so these two ints sit at payload offsets 0 and 4 regardless
        /// of the list sizes.
        /// </summary>
        public int iUnitCamp;
        public int iTodayCount;

        public int iBarrierCnt;
        public SePlayerBarrierData[] kBarriers;

        /// <summary>
        /// Counts entries of auUnitID, which are raw unsigned 32-bit values rather than records, so
        /// each one adds exactly 4 bytes.
        /// </summary>
        public int iUnitCnt;
        public UInt32[] auUnitID;

        public SeLC_ExpeditionInfo()
        {
            this.kHeader = new ProtocolHeader(4124);
            // Barriers and unit IDs have separate capacities (256 and 100), each checked against
            // its own count during reading.
            kBarriers = new SePlayerBarrierData[256];
            auUnitID = new uint[100];
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            // Example: with 2 barriers and 3 units the payload is 8 bytes of leading ints, 4 for
            // iBarrierCnt, both barrier records, 4 for iUnitCnt and 12 for the three IDs.
            w.Write(iUnitCamp);
            w.Write(iTodayCount);
            // Two counted lists follow each other; the unit count is only found after all barrier
            // records, so a barrier record whose size disagrees between writer and reader shifts
            // the unit section too.
            w.Write(this.iBarrierCnt);
            for (int i = 0; i < this.iBarrierCnt; ++i)
            {
                this.kBarriers[i].ToStream(w);
            }
            w.Write(iUnitCnt);
            for (int i = 0; i < this.iUnitCnt; ++i)
            {
                w.Write(this.auUnitID[i]);
            }
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);

            // The two leading ints are read first, in the same order they were written.
            this.iUnitCamp = r.ReadInt32();
            this.iTodayCount = r.ReadInt32();

            this.iBarrierCnt = r.ReadInt32();
            if (this.iBarrierCnt > this.kBarriers.Length)
            {
                throw new InvalidDataException("Barrier count exceeds capacity");
            }
            for (int i = 0; i < this.iBarrierCnt; ++i)
            {
                if (this.kBarriers[i] == null)
                {
                    this.kBarriers[i] = new SePlayerBarrierData();
                }
                // Every barrier must be fully consumed before the unit count can be read, since
                // the unit count's position is known only after the last barrier ends.
                this.kBarriers[i].FromStream(r);
            }

            this.iUnitCnt = r.ReadInt32();
            // The second count is validated independently after the barrier list has been
            // consumed.
            if (this.iUnitCnt > this.auUnitID.Length)
            {
                throw new InvalidDataException("Unit count exceeds capacity");
            }
            for (int i = 0; i < this.iUnitCnt; ++i)
            {
                // Unit IDs are plain values and need no lazy allocation. Entries past iUnitCnt
                // keep values from any earlier decode.
                this.auUnitID[i] = r.ReadUInt32();
            }
        }
    }
    // 4133 SeLC_PvpRaceHistory
    public class SeLC_PvpRaceHistory : IProtocol
    {
        /// <summary>
        /// Declared uint but used only to size kRaces. FromStream compares against kRaces.Length,
        /// so the effective limit is 3.
        /// </summary>
        public const uint MAX_PVP_RACE_TIMES = 3;

        public uint uMatchID;
        public int iRaceCnt;
        public SePvpRaceInfo[] kRaces;

        public SeLC_PvpRaceHistory()
        {
            this.kHeader = new ProtocolHeader(4133);
            // Capacity is MAX_PVP_RACE_TIMES (3); more races than that throws.
            kRaces = new SePvpRaceInfo[MAX_PVP_RACE_TIMES];
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            // uMatchID precedes the count, placing the count at payload offset 4 and the first
            // race record at offset 8.
            w.Write(this.uMatchID);
            w.Write(this.iRaceCnt);
            for (int i = 0; i < this.iRaceCnt; ++i)
            {
                // The caller must have filled slots 0 through iRaceCnt-1, since the constructor
                // leaves all three null.
                this.kRaces[i].ToStream(w);
            }
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);

            this.uMatchID = r.ReadUInt32();
            this.iRaceCnt = r.ReadInt32();
            if (this.iRaceCnt > this.kRaces.Length)
            {
                throw new InvalidDataException("Race count exceeds capacity");
            }
            for (int i = 0; i < this.iRaceCnt; ++i)
            {
                if (this.kRaces[i] == null)
                {
                    this.kRaces[i] = new SePvpRaceInfo();
                }
                // At most three records are decoded here. Any slot past iRaceCnt keeps whatever an
                // earlier decode put there.
                this.kRaces[i].FromStream(r);
            }
        }
    }
    // 4151 SeLC_MoneyBoxTimesRsp
    public class SeLC_MoneyBoxTimesRsp : IProtocol
    {
        /// <summary>
        /// Same one-int payload shape as SeLC_TreasureTimesRsp. Only the header ID set in the
        /// constructor tells the two apart on the wire.
        /// </summary>
        public int iTimes;

        public SeLC_MoneyBoxTimesRsp()
        {
            this.kHeader = new ProtocolHeader(4151);
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            // The payload is this single 4-byte value.
            w.Write(this.iTimes);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);

            this.iTimes = r.ReadInt32();
        }
    }
    // 4173 SeLC_EatLaunchInfoRsp
    public class SeLC_EatLaunchInfoRsp : IProtocol
    {
        /// <summary>
        /// A single signed 32-bit payload value, copied through unchanged.
        /// </summary>
        public int iInfo;

        public SeLC_EatLaunchInfoRsp()
        {
            this.kHeader = new ProtocolHeader(4173);
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            // Written as the whole payload right after the header.
            w.Write(this.iInfo);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);

            this.iInfo = r.ReadInt32();
        }
    }
    // 4120 SeLC_ClearBarrier
    public class SeLC_ClearBarrier : IProtocol
    {
        /// <summary>
        /// uBarrierID precedes iAwardCnt, so the count is at payload offset 4 and the first award
        /// at offset 8.
        /// </summary>
        public uint uBarrierID;
        public int iAwardCnt;
        public SeGameEndAward[] kAwards;

        public SeLC_ClearBarrier()
        {
            this.kHeader = new ProtocolHeader(4120);
            // Up to 10 awards; the count read from the stream is checked before any award is
            // decoded.
            kAwards = new SeGameEndAward[10];
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            // This write order must match FromStream: barrier ID, count, then awards.
            w.Write(this.uBarrierID);
            w.Write(this.iAwardCnt);
            for (int i = 0; i < this.iAwardCnt; ++i)
            {
                this.kAwards[i].ToStream(w);
            }
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);

            this.uBarrierID = r.ReadUInt32();
            this.iAwardCnt = r.ReadInt32();
            if (this.iAwardCnt > this.kAwards.Length)
            {
                throw new InvalidDataException("Award count exceeds capacity");
            }
            for (int i = 0; i < this.iAwardCnt; ++i)
            {
                if (this.kAwards[i] == null)
                {
                    this.kAwards[i] = new SeGameEndAward();
                }
                // Award records are read back to back from the current position, each starting
                // where the previous one stopped.
                this.kAwards[i].FromStream(r);
            }
        }
    }
    // 4152 SeLC_VipGiftInfoRsp
    public class SeLC_VipGiftInfoRsp : IProtocol
    {
        /// <summary>
        /// Bounded by kVipGiftAry.Length (20) on read. On write, the caller keeps it within that
        /// bound and fills the slots.
        /// </summary>
        public int iVipCnt;
        public SeVipGiftInfo[] kVipGiftAry;

        public SeLC_VipGiftInfoRsp()
        {
            this.kHeader = new ProtocolHeader(4152);
            // Up to 20 VIP gift entries.
            kVipGiftAry = new SeVipGiftInfo[20];
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            // The count goes first, followed by exactly that many gift records.
            w.Write(this.iVipCnt);
            for (int i = 0; i < this.iVipCnt; ++i)
            {
                this.kVipGiftAry[i].ToStream(w);
            }
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);

            this.iVipCnt = r.ReadInt32();
            if (this.iVipCnt > this.kVipGiftAry.Length)
            {
                throw new InvalidDataException("Vip gift count exceeds capacity");
            }
            for (int i = 0; i < this.iVipCnt; ++i)
            {
                if (this.kVipGiftAry[i] == null)
                {
                    this.kVipGiftAry[i] = new SeVipGiftInfo();
                }
                // Each slot is filled in order. After a shorter message, slots beyond iVipCnt
                // still hold earlier entries.
                this.kVipGiftAry[i].FromStream(r);
            }
        }
    }
    // 4193 SeLC_QueryPVPWeekFree
    public class SeLC_QueryPVPWeekFree : IProtocol
    {
        /// <summary>
        /// uMatchID and uHeroID are the fixed 8-byte prefix, followed by three unit IDs, for a
        /// 20-byte payload.
        /// </summary>
        public uint uMatchID;
        public uint uHeroID;
        public uint[] auUnitID;

        public SeLC_QueryPVPWeekFree()
        {
            this.kHeader = new ProtocolHeader(4193);
            // Exactly 3 slots, matching the fixed loop bound in both methods. Replacing this
            // public array with a shorter one would make either method throw
            // IndexOutOfRangeException.
            auUnitID = new uint[3];
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            // No count is written for this message. Every field position is fixed, so each one
            // sits at a constant payload offset.
            w.Write(this.uMatchID);
            w.Write(this.uHeroID);
            // Exactly three unit IDs, with no count on the wire; writer and reader both assume the
            // array has at least three elements.
            for (int i = 0; i < 3; ++i)
            {
                w.Write(this.auUnitID[i]);
            }
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);

            this.uMatchID = r.ReadUInt32();
            this.uHeroID = r.ReadUInt32();
            // Fixed-length read of three IDs, matching the fixed-length write.
            for (int i = 0; i < 3; ++i)
            {
                this.auUnitID[i] = r.ReadUInt32();
            }
        }
    }
    // 4171 SeLC_AllBarrierData
    public class SeLC_AllBarrierData : IProtocol
    {
        /// <summary>
        /// Same shape as the barrier section of SeLC_ExpeditionInfo, but without the leading ints
        /// or the unit list.
        /// </summary>
        public int iBarrierCnt;
        public SePlayerBarrierData[] kBarriers;

        public SeLC_AllBarrierData()
        {
            this.kHeader = new ProtocolHeader(4171);
            // Same 256-barrier capacity as in SeLC_ExpeditionInfo.
            kBarriers = new SePlayerBarrierData[256];
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            // The count is followed by exactly iBarrierCnt records, which the caller must have
            // filled as non-null.
            w.Write(this.iBarrierCnt);
            for (int i = 0; i < this.iBarrierCnt; ++i)
            {
                this.kBarriers[i].ToStream(w);
            }
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);

            this.iBarrierCnt = r.ReadInt32();
            if (this.iBarrierCnt > this.kBarriers.Length)
            {
                throw new InvalidDataException("Barrier count exceeds capacity");
            }
            for (int i = 0; i < this.iBarrierCnt; ++i)
            {
                if (this.kBarriers[i] == null)
                {
                    this.kBarriers[i] = new SePlayerBarrierData();
                }
                // Decodes into existing instances when present, so stale barriers past the new
                // count remain in the array.
                this.kBarriers[i].FromStream(r);
            }
        }
    }
    // 4134 SeLC_AllHeroData
    public class SeLC_AllHeroData : IProtocol
    {
        /// <summary>
        /// The number of hero records, which must stay within 256 when writing and is checked
        /// against that bound when reading.
        /// </summary>
        public int iHeroCnt;
        public SePlayerHeroData[] kHeros;

        public SeLC_AllHeroData()
        {
            this.kHeader = new ProtocolHeader(4134);
            // Up to 256 hero records.
            kHeros = new SePlayerHeroData[256];
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            // Each hero record is written inline after the count, with nothing marking where one
            // ends and the next begins.
            w.Write(this.iHeroCnt);
            for (int i = 0; i < this.iHeroCnt; ++i)
            {
                this.kHeros[i].ToStream(w);
            }
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);

            this.iHeroCnt = r.ReadInt32();
            if (this.iHeroCnt > this.kHeros.Length)
            {
                throw new InvalidDataException("Hero count exceeds capacity");
            }
            for (int i = 0; i < this.iHeroCnt; ++i)
            {
                if (this.kHeros[i] == null)
                {
                    this.kHeros[i] = new SePlayerHeroData();
                }
                // Records fill slots 0 through iHeroCnt-1 in order, creating an instance only when
                // the slot is still null.
                this.kHeros[i].FromStream(r);
            }
        }
    }
    // 4158 SeLC_AllLeagueData
    public class SeLC_AllLeagueData : IProtocol
    {
        /// <summary>
        /// The number of league records. Capacity is 16 here, which is the same limit as the team
        /// member list.
        /// </summary>
        public int iLeagueCnt;
        public SePlayerLeagueData[] kLeagues;

        public SeLC_AllLeagueData()
        {
            this.kHeader = new ProtocolHeader(4158);
            // Up to 16 league records.
            kLeagues = new SePlayerLeagueData[16];
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            // The count is written first, then each league record in index order.
            w.Write(this.iLeagueCnt);
            for (int i = 0; i < this.iLeagueCnt; ++i)
            {
                this.kLeagues[i].ToStream(w);
            }
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);

            this.iLeagueCnt = r.ReadInt32();
            if (this.iLeagueCnt > this.kLeagues.Length)
            {
                throw new InvalidDataException("League count exceeds capacity");
            }
            for (int i = 0; i < this.iLeagueCnt; ++i)
            {
                if (this.kLeagues[i] == null)
                {
                    this.kLeagues[i] = new SePlayerLeagueData();
                }
                // Reuses or creates each slot in turn. Only the first iLeagueCnt entries belong to
                // the latest message.
                this.kLeagues[i].FromStream(r);
            }
        }
    }
    // 4098 SeLC_ReEnterRace
    public class SeLC_ReEnterRace : IProtocol
    {
        /// <summary>
        /// A count of 0 is valid and yields an empty log with a 4-byte payload. With 1024 slots,
        /// this array is the largest allocation in these messages.
        /// </summary>
        public int iCmdCnt;
        public SeGameCmdRecord[] kCmds;

        public SeLC_ReEnterRace()
        {
            this.kHeader = new ProtocolHeader(4098);
            // The command log is the largest list here at 1024 records; a count above that throws
            // rather than growing the array.
            kCmds = new SeGameCmdRecord[1024];
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            // Writes the count and then each command record in order. The receiver gets them in
            // the same sequence.
            w.Write(this.iCmdCnt);
            for (int i = 0; i < this.iCmdCnt; ++i)
            {
                this.kCmds[i].ToStream(w);
            }
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);

            this.iCmdCnt = r.ReadInt32();
            if (this.iCmdCnt > this.kCmds.Length)
            {
                throw new InvalidDataException("Command count exceeds capacity");
            }
            for (int i = 0; i < this.iCmdCnt; ++i)
            {
                if (this.kCmds[i] == null)
                {
                    kCmds[i] = new SeGameCmdRecord();
                }
                // Records are filled in order from 0 to iCmdCnt-1, so after a decode only that
                // prefix reflects the current message.
                this.kCmds[i].FromStream(r);
            }
        }
    }
    // 4186 SeLC_RaceStateNotify
    public class SeLC_RaceStateNotify : IProtocol
    {
        /// <summary>
        /// A single signed 32-bit payload value with no range check.
        /// </summary>
        public int iState;

        public SeLC_RaceStateNotify()
        {
            this.kHeader = new ProtocolHeader(4186);
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            // The payload is this one 4-byte value.
            w.Write(this.iState);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);

            this.iState = r.ReadInt32();
        }
    }
    // 4118 SeLC_AllSuperUnitData
    public class SeLC_AllSuperUnitData : IProtocol
    {
        /// <summary>
        /// Number of entries in kUnits, which FromStream checks against the 64-slot capacity.
        /// </summary>
        public int iSPUCnt;
        public SePlayerSPUnitData[] kUnits;

        public SeLC_AllSuperUnitData()
        {
            this.kHeader = new ProtocolHeader(4118);
            // Up to 64 super unit records.
            kUnits = new SePlayerSPUnitData[64];
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            w.Write(this.iSPUCnt);
            for (int i = 0; i < this.iSPUCnt; ++i)
            {
                // Slots 0 through iSPUCnt-1 must already be filled, since the constructor leaves
                // all 64 null.
                this.kUnits[i].ToStream(w);
            }
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);

            this.iSPUCnt = r.ReadInt32();
            if (this.iSPUCnt > this.kUnits.Length)
            {
                throw new InvalidDataException("Super unit count exceeds capacity");
            }
            for (int i = 0; i < this.iSPUCnt; ++i)
            {
                if (this.kUnits[i] == null)
                {
                    this.kUnits[i] = new SePlayerSPUnitData();
                }
                // Each record reads from where the previous one ended. Instances left by an
                // earlier decode are reused.
                this.kUnits[i].FromStream(r);
            }
        }
    }
    // 4181 SeLC_SPUnitDataUpdate
    public class SeLC_SPUnitDataUpdate : IProtocol
    {
        /// <summary>
        /// A single record, allocated once in the constructor and overwritten in place by each
        /// FromStream call.
        /// </summary>
        public SePlayerSPUnitData kData;

        public SeLC_SPUnitDataUpdate()
        {
            this.kHeader = new ProtocolHeader(4181);
            // Allocated here because FromStream decodes into it without creating one.
            kData = new SePlayerSPUnitData();
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            // The payload is exactly one record, with no count or length prefix.
            this.kData.ToStream(w);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);

            this.kData.FromStream(r);
        }
    }
    // 4169 SeLC_GamePlayerNetDead
    public class SeLC_GamePlayerNetDead : IProtocol
    {
        /// <summary>
        /// The payload is 8 bytes: uPlayerID then iFrame. SeLC_GamePlayerReEnter uses the identical
        /// layout.
        /// </summary>
        public UInt32 uPlayerID;
        public int iFrame;

        public SeLC_GamePlayerNetDead()
        {
            this.kHeader = new ProtocolHeader(4169);
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            // The player ID is written before the frame, so iFrame sits at payload offset 4.
            w.Write(this.uPlayerID);
            w.Write(this.iFrame);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);

            // Reads back in write order, with no check on either value.
            this.uPlayerID = r.ReadUInt32();
            this.iFrame = r.ReadInt32();
        }
    }
    // 4149 SeLC_GamePlayerReEnter
    public class SeLC_GamePlayerReEnter : IProtocol
    {
        /// <summary>
        /// Same layout as SeLC_GamePlayerNetDead. The header ID from the constructor is what
        /// separates the two on the wire.
        /// </summary>
        public UInt32 uPlayerID;
        public int iFrame;

        public SeLC_GamePlayerReEnter()
        {
            this.kHeader = new ProtocolHeader(4149);
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            w.Write(this.uPlayerID);
            w.Write(this.iFrame);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);

            // Mirrors ToStream: unsigned player ID, then signed frame.
            this.uPlayerID = r.ReadUInt32();
            this.iFrame = r.ReadInt32();
        }
    }
    // 4127 SeLC_LuaScriptCmd
    public class SeLC_LuaScriptCmd : IProtocol
    {
        /// <summary>
        /// Width passed to both WriteString and ReadString for acCmdFuction. Changing it alters the
        /// payload size and the offset of acParam.
        /// </summary>
        public const int FUNC_LEN = 64;
        /// <summary>
        /// Initialized to String.Empty so the field is never null before it is set or decoded.
        /// </summary>
        public String acCmdFuction = String.Empty;
        /// <summary>
        /// Width of acParam, the last field in the payload, so changing it affects only the total
        /// size and not any later offset.
        /// </summary>
        public const int PARM_LEN = 4096;
        public String acParam = String.Empty;

        public SeLC_LuaScriptCmd()
        {
            kHeader = new ProtocolHeader(4127);
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            // Strings occupy fixed-width fields (64 and 4096), so the payload size does not depend
            // on the text length; the reader must use the same widths or the following field
            // shifts.
            w.WriteString(acCmdFuction, FUNC_LEN);
            w.WriteString(acParam, PARM_LEN);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);
            // Widths must match WriteString exactly: FUNC_LEN then PARM_LEN.
            acCmdFuction = r.ReadString(FUNC_LEN);
            acParam = r.ReadString(PARM_LEN);
        }
    }
    // 4121 SeLC_ChangeNameNtf
    public class SeLC_ChangeNameNtf : IProtocol
    {
        /// <summary>
        /// Defaults to String.Empty. FromStream replaces it with whatever ReadString returns for
        /// the 64-width slot.
        /// </summary>
        public String acName = String.Empty;
        /// <summary>
        /// Follows the fixed name slot, so its position depends only on that width and not on the
        /// length of the name.
        /// </summary>
        public UInt32 uHeadID;

        public SeLC_ChangeNameNtf()
        {
            kHeader = new ProtocolHeader(4121);
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
            // The name field is a fixed 64-width slot, followed by the head ID, and the same 64 is
            // used by ReadString.
            w.WriteString(acName, 64);
            w.Write(uHeadID);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);
            // Reads the same 64-width name slot before the 4-byte head ID.
            acName = r.ReadString(64);
            // The last 4 bytes of the payload, read only after the full name slot has been
            // consumed.
            uHeadID = r.ReadUInt32();
        }
    }
    // 4189 SeLC_ChangeNameError
    public class SeLC_ChangeNameError : IProtocol
    {
        /// <summary>
        /// A single signed 32-bit value carried as the whole payload.
        /// </summary>
        public Int32 iResult;

        public SeLC_ChangeNameError()
        {
            this.kHeader = new ProtocolHeader(4189);
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            // Written directly after the header with nothing following it.
            w.Write(this.iResult);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);

            this.iResult = r.ReadInt32();
        }
    }
    // 4107 SeLC_RandomNameNtf
    public class SeLC_RandomNameNtf : IProtocol
    {
        /// <summary>
        /// Defaults to String.Empty and is replaced on each decode.
        /// </summary>
        public String acName = String.Empty;

        public SeLC_RandomNameNtf()
        {
            kHeader = new ProtocolHeader(4107);
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);

            // Same fixed 64-width name slot as SeLC_ChangeNameNtf.
            w.WriteString(acName, 64);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);
            // Uses the same 64 width as the writer. The name slot is the entire payload.
            acName = r.ReadString(64);
        }
    }
    // 4117 SeLC_RecoverPowerTime
    public class SeLC_RecoverPowerTime : IProtocol
    {
        /// <summary>
        /// Explicitly set to 0, the same value the field would take by default. The payload is this
        /// single unsigned 4-byte value.
        /// </summary>
        public UInt32 uTime = 0;

        public SeLC_RecoverPowerTime()
        {
            kHeader = new ProtocolHeader(4117);
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);

            // Written as the whole payload after the header.
            w.Write(uTime);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);

            // Reads the same unsigned value back. Nothing follows it.
            uTime = r.ReadUInt32();
        }
    }
    // SeGameAward
    public class SeGameAward
    {
        /// <summary>
        /// A headerless record: it has no kHeader and does no seek, so it reads and writes at the
        /// current stream position and can sit inside another payload. Its layout is uPlayerID,
        /// iStar, iGold, 12 bytes in total.
        /// </summary>
        public UInt32 uPlayerID;

        public int iStar;
        public int iGold;

        public SeGameAward()
        {
        }

        /// <summary>
        /// Writes in the same order FromStream reads. A mismatch would appear only as shifted
        /// values in this record and anything after it.
        /// </summary>
        public void ToStream(ProtocolWriter w)
        {
            w.Write(uPlayerID);

            w.Write(iStar);
            w.Write(iGold);
        }

        public void FromStream(ProtocolReader r)
        {
            // Reads from wherever the enclosing message left the stream, so it must be called at
            // exactly the record's start.
            uPlayerID = r.ReadUInt32();

            iStar = r.ReadInt32();
            iGold = r.ReadInt32();
        }
    }
    // SeHeroData
    public class SeHeroData
    {
        /// <summary>
        /// The whole record is this one unsigned 32-bit value, 4 bytes, read at the current
        /// position.
        /// </summary>
        public UInt32 uHeroTypeID;
        public SeHeroData()
        {
        }

        /// <summary>
        /// Called inline by SeGameInit.ToStream, so the size of this record directly sets the
        /// offsets of the fields after it there.
        /// </summary>
        public void ToStream(ProtocolWriter w)
        {
            w.Write(uHeroTypeID);
        }

        public void FromStream(ProtocolReader r)
        {
            // Reads 4 bytes with no seek, continuing from the enclosing record's position.
            uHeroTypeID = r.ReadUInt32();
        }
    }
    // SeGameInit
    public class SeGameInit
    {
        /// <summary>
        /// Holds 8 ints serialized with no count. The constructor's allocation and both loops must
        /// agree on 8.
        /// </summary>
        public int[] iArmy;
        public uint uMagicID;
        public SeHeroData kHero;

        /// <summary>
        /// These two trail the hero record. With SeHeroData at 4 bytes, the full layout is 32 bytes
        /// of army, 4 for uMagicID, 4 for the hero, then 4 each for uSuperID and uFriendID, 48
        /// bytes in all.
        /// </summary>
        public uint uSuperID;
        public uint uFriendID;

        public SeGameInit()
        {
            // Eight slots to match the fixed 8-entry loop in both directions; kHero is created
            // here because FromStream fills it in place.
            iArmy = new int[8];
            this.kHero = new SeHeroData();
        }

        public void ToStream(ProtocolWriter w)
        {
            // Exactly 8 army entries are written with no length prefix; iArmy must hold at least 8
            // elements.
            for (int i = 0; i < 8; ++i)
            {
                // Every one of the 8 entries is written, including unused ones, so the record size
                // never changes.
                w.Write(iArmy[i]);
            }
            // uMagicID comes right after the army block, at record offset 32.
            w.Write(uMagicID);
            // The hero record is inlined between uMagicID and uSuperID, so changing SeHeroData's
            // layout shifts the last two fields.
            kHero.ToStream(w);

            w.Write(uSuperID);
            w.Write(uFriendID);
        }

        /// <summary>
        /// Reads in the writer's order: 8 army ints, uMagicID, the hero record, then uSuperID and
        /// uFriendID. Every element of iArmy is overwritten, so no values survive from a previous
        /// read.
        /// </summary>
        public void FromStream(ProtocolReader r)
        {
            for (int i = 0; i < 8; ++i)
            {
                iArmy[i] = r.ReadInt32();
            }
            uMagicID = r.ReadUInt32();
            // kHero is not re-created here, so this relies on the constructor having allocated it.
            // If the public field were set to null, this call would throw NullReferenceException.
            kHero.FromStream(r);

            // These last two values are read only after the hero record has consumed its bytes.
            uSuperID = r.ReadUInt32();
            uFriendID = r.ReadUInt32();
        }
    }
}
