/*
 * Defines one message class per header ID. Each constructor builds the header and any nested
 * record, ToStream writes the header's ID and Flag and then the payload, and FromStream seeks past
 * the header and reads the same fields in the same order. Nested records serialize themselves
 * through their own ToStream and FromStream. A message's layout is therefore its own fields with
 * theirs placed where the call sits. List messages write a count and then that many entries from a
 * fixed-size array. FromStream checks the count against the array length before reading, and it
 * creates missing slots as it goes.
 */
namespace Protocol
{
    /// <summary>
    /// This notice carries no fields beyond the header, so the payload is empty.
    /// </summary>
    public class SeLC_MatchAbort : IProtocol
    {
        /// <summary>
        /// Only the header ID is set. With no payload fields, the other message classes that also
        /// write just ID and Flag differ from this one only by that ID.
        /// </summary>
        public SeLC_MatchAbort()
        {
            kHeader = new ProtocolHeader(4166);
        }
        public override void ToStream(ProtocolWriter w)
        {
            // ID is written before Flag in every class in this namespace. The HeadSize seek in
            // each FromStream depends on these two writes being the whole header.
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

        }
        public override void FromStream(ProtocolReader r)
        {
            // Every FromStream seeks to absolute offset 4, skipping the 16-bit ID and 16-bit Flag
            // that ToStream writes first. This assumes the reader's stream starts at this
            // message's header. If the stream held several messages back to back, the seek would
            // land inside the first one.
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
        }
    }

    /// <summary>
    /// This class carries a game command tagged with the sender's player ID and the frame it
    /// applies to. The field order is player ID, then frame, then the nested command, and both
    /// sides must keep it.
    /// </summary>
    public class SeLC_GameCmd : IProtocol
    {
        public SeLC_GameCmd()
        {
            // The header ID is fixed per class and never read back in FromStream, so the receiver
            // has to pick this class from the ID before calling FromStream.
            kHeader = new ProtocolHeader(4097);
            // The nested command is allocated here so that FromStream can fill it without creating
            // one. A sender sets its fields, or assigns a filled command, before calling ToStream.
            kPackage = new SeGameCommand();
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            // The unsigned player ID and the signed frame go out as two 32-bit values. FromStream
            // reads them back with ReadUInt32 and ReadInt32, so a negative frame survives the
            // round trip.
            w.Write(this.dwPlayerID);
            w.Write(this.iFrame);
            // The nested command is written last. Any change to SeGameCommand's own layout only
            // moves bytes after iFrame, not the two fields before it.
            kPackage.ToStream(w);

        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);

            this.dwPlayerID = r.ReadUInt32();
            this.iFrame = r.ReadInt32();
            // kPackage is created in the constructor and refilled in place. If it is replaced with
            // null, this line throws NullReferenceException.
            kPackage.FromStream(r);
        }

        public uint dwPlayerID;
        public int iFrame;
        public SeGameCommand kPackage;
    };

    /// <summary>
    /// Reply with a barrier ID and a signed result code. The payload is two 32-bit values after the
    /// header, in that order.
    /// </summary>
    public class SeLC_StartBarrierRet : IProtocol
    {
        public SeLC_StartBarrierRet()
        {
            kHeader = new ProtocolHeader(4165);
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            // The barrier ID is unsigned and the result is signed. FromStream pairs ReadUInt32
            // with ReadInt32 in the same order, so swapping either pair on one side would
            // reinterpret both values.
            w.Write(this.uBarrierID);
            w.Write(this.iResult);

        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);

            this.uBarrierID = r.ReadUInt32();
            this.iResult = r.ReadInt32();
        }
        public uint uBarrierID;
        public int iResult;
    };

    /// <summary>
    /// The award list holds up to 10 entries. Only the first iPlayerCnt slots are sent or filled.
    /// </summary>
    public class SeLC_GameEnd : IProtocol
    {
        public SeLC_GameEnd()
        {
            // The array starts as 10 null slots. A sender has to place an award object in each
            // slot below iPlayerCnt before ToStream, while FromStream creates them on demand.
            kHeader = new ProtocolHeader(4135);
            kPlayers = new SeGameEndAward[10];
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            // The count goes out first so the reader knows how many award records follow. For
            // example, iPlayerCnt = 3 writes the count and then slots 0, 1 and 2, and slots 3 to 9
            // are never touched.
            w.Write(this.iPlayerCnt);

            // ToStream trusts iPlayerCnt and does not bounds-check it. The slots 0..iPlayerCnt-1
            // must be non-null and the count must be at most 10, or the write throws partway
            // through.
            for (int i = 0; i < this.iPlayerCnt; ++i)
            {
                kPlayers[i].ToStream(w);
            }
        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);

            // The count is read as a signed 32-bit value, so a corrupt value can be negative. The
            // range check below covers that as well as counts above the array length.
            this.iPlayerCnt = r.ReadInt32();
            // This check runs before the loop, so a bad count throws InvalidDataException with
            // nothing read past the count. The message still keeps the count it was given.
            if (iPlayerCnt < 0 || iPlayerCnt > kPlayers.Length)
                throw new System.IO.InvalidDataException("Player count out of range: " + iPlayerCnt);

            // Each award record consumes exactly the bytes its ToStream wrote, so the records are
            // read back to back with no separators or lengths between them.
            for (int i = 0; i < iPlayerCnt; ++i)
            {
                // Slots are created lazily and reused when an instance is read again. Entries
                // beyond the new count keep their data from an earlier read.
                if (kPlayers[i] == null)
                    kPlayers[i] = new SeGameEndAward();
                kPlayers[i].FromStream(r);
            }
        }
        /// <summary>
        /// Number of valid leading slots in kPlayers, not the array's length. Code that walks the
        /// awards should stop at this count.
        /// </summary>
        public int iPlayerCnt;
        public SeGameEndAward[] kPlayers;
    };

    public class SeLC_GamePlayerLeave : IProtocol
    {
        public SeLC_GamePlayerLeave()
        {
            // Same player-ID-then-frame payload as SeLC_GameCmd, but with no nested command after
            // it, so the message ends after the frame.
            kHeader = new ProtocolHeader(4113);
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            // Player ID as unsigned 32-bit, then frame as signed 32-bit. FromStream reads them in
            // this order with the matching signedness.
            w.Write(this.uPlayerID);
            w.Write(this.iFrame);

        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);

            this.uPlayerID = r.ReadUInt32();
            this.iFrame = r.ReadInt32();
        }
        public uint uPlayerID;
        public int iFrame;
    };

    /// <summary>
    /// This message updates the player's base data. The whole payload is one nested record, so its
    /// layout is set by SePlayerBaseData.
    /// </summary>
    public class SeLC_BaseDataUpdate : IProtocol
    {
        public SeLC_BaseDataUpdate()
        {
            kHeader = new ProtocolHeader(4138);
            // kData is created once and refilled in place by every FromStream. A caller keeping a
            // reference to it sees the new values after the next read instead of getting a fresh
            // object.
            kData = new SePlayerBaseData();
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);
            // No field follows kData, so the message ends exactly where SePlayerBaseData's
            // ToStream stops writing.
            kData.ToStream(w);

        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);

            kData.FromStream(r);
        }
        public SePlayerBaseData kData;
    };

    /// <summary>
    /// Same shape as SeLC_BaseDataUpdate. The only differences are the header ID and
    /// SePlayerBarrierData as the single nested record.
    /// </summary>
    public class SeLC_BarrierDataUpdate : IProtocol
    {
        public SeLC_BarrierDataUpdate()
        {
            kHeader = new ProtocolHeader(4108);
            // Allocated here so FromStream can refill the same object. Replacing kData with null
            // would make both ToStream and FromStream fail on the nested call.
            kData = new SePlayerBarrierData();
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);
            kData.ToStream(w);

        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);

            kData.FromStream(r);
        }
        public SePlayerBarrierData kData;
    };

    /// <summary>
    /// Single-record update like SeLC_BaseDataUpdate, with the hero record's own layout making up
    /// the whole payload.
    /// </summary>
    public class SeLC_HeroDataUpdate : IProtocol
    {
        public SeLC_HeroDataUpdate()
        {
            kHeader = new ProtocolHeader(4185);
            kData = new SePlayerHeroData();
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);
            kData.ToStream(w);

        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);

            kData.FromStream(r);
        }
        public SePlayerHeroData kData;
    };

    /// <summary>
    /// Delete notice whose whole payload is one unsigned 32-bit hero ID.
    /// </summary>
    public class SeLC_HeroDelete : IProtocol
    {
        public SeLC_HeroDelete()
        {
            kHeader = new ProtocolHeader(4150);
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);
            w.Write(this.uHeroID);

        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);

            // After the header only this 32-bit ID is read. Any bytes after it in the stream are
            // left unread by this class.
            this.uHeroID = r.ReadUInt32();
        }
        public uint uHeroID;
    };

    /// <summary>
    /// In this message the unit record comes first and uCurTime follows it. Reordering the two on
    /// one side only would misread the time.
    /// </summary>
    public class SeLC_UnitDataUpdate : IProtocol
    {
        public SeLC_UnitDataUpdate()
        {
            kHeader = new ProtocolHeader(4161);
            kData = new SePlayerUnitData();
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);
            kData.ToStream(w);
            // uCurTime trails the record. The reader can only find it after
            // SePlayerUnitData.FromStream has consumed exactly the bytes its ToStream wrote.
            w.Write(this.uCurTime);

        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);

            kData.FromStream(r);
            this.uCurTime = r.ReadUInt32();
        }
        public SePlayerUnitData kData;
        public uint uCurTime;
    };

    /// <summary>
    /// Single-record update carrying one SePlayerScienceData, refilled in place on each read.
    /// </summary>
    public class SeLC_ScienceDataUpdate : IProtocol
    {
        public SeLC_ScienceDataUpdate()
        {
            kHeader = new ProtocolHeader(4177);
            kData = new SePlayerScienceData();
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);
            kData.ToStream(w);

        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);

            kData.FromStream(r);
        }
        public SePlayerScienceData kData;
    };

    /// <summary>
    /// Delete notice with one unsigned 32-bit science ID as the payload, the same shape as
    /// SeLC_HeroDelete and SeLC_UnitUnlockNtf.
    /// </summary>
    public class SeLC_ScienceDelete : IProtocol
    {
        public SeLC_ScienceDelete()
        {
            kHeader = new ProtocolHeader(4112);
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);
            w.Write(this.uScienceID);

        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);

            this.uScienceID = r.ReadUInt32();
        }
        public uint uScienceID;
    };

    /// <summary>
    /// On the wire the order is player ID, then random code, then base data.
    /// </summary>
    public class SeLC_ReLoginSuccess : IProtocol
    {
        public SeLC_ReLoginSuccess()
        {
            kHeader = new ProtocolHeader(4159);
            // kPlayer is created here and reused, which lets FromStream fill it in place after the
            // two fixed fields.
            kPlayer = new SePlayerBaseData();
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            w.Write(this.uPlayerID);
            // The random code is an unsigned 32-bit value that this class only carries. Both sides
            // write and read it between the player ID and the base-data record.
            w.Write(this.uRandCode);
            kPlayer.ToStream(w);

        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
            this.uPlayerID = r.ReadUInt32();
            this.uRandCode = r.ReadUInt32();
            // The base-data record comes last, so its length alone decides where this message
            // ends.
            kPlayer.FromStream(r);
        }
        public uint uPlayerID;
        public uint uRandCode;
        public SePlayerBaseData kPlayer;
    };

    /// <summary>
    /// Same layout as SeLC_NotifyError: one signed 32-bit error code after the header. Only the
    /// header ID tells the two apart.
    /// </summary>
    public class SeLC_ReLoginFailed : IProtocol
    {
        public SeLC_ReLoginFailed()
        {
            kHeader = new ProtocolHeader(4167);
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);
            w.Write(this.iError);

        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
            // The error code is read as signed, so negative codes round-trip unchanged.
            this.iError = r.ReadInt32();
        }
        public int iError;
    };

    /// <summary>
    /// Carries only a signed 32-bit error code, written and read in the same single step.
    /// </summary>
    public class SeLC_NotifyError : IProtocol
    {
        public SeLC_NotifyError()
        {
            kHeader = new ProtocolHeader(4182);
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);
            w.Write(this.iError);

        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
            this.iError = r.ReadInt32();
        }
        public int iError;
    };

    /// <summary>
    /// Wraps one SeClientData record, held in kSavedData, as the whole payload.
    /// </summary>
    public class SeLC_ClientData : IProtocol
    {
        public SeLC_ClientData()
        {
            kHeader = new ProtocolHeader(4102);
            kSavedData = new SeClientData();
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);
            kSavedData.ToStream(w);

        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
            kSavedData.FromStream(r);
        }
        public SeClientData kSavedData;
    };

    /// <summary>
    /// Notice whose payload is one unsigned 32-bit unit ID.
    /// </summary>
    public class SeLC_UnitUnlockNtf : IProtocol
    {
        public SeLC_UnitUnlockNtf()
        {
            kHeader = new ProtocolHeader(4123);
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);
            w.Write(this.uUnitID);

        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
            this.uUnitID = r.ReadUInt32();
        }
        public uint uUnitID;
    };

    /// <summary>
    /// Single-record update carrying one SePlayerLeagueData, created in the constructor and
    /// refilled in place.
    /// </summary>
    public class SeLC_LeagueDataUpdate : IProtocol
    {
        public SeLC_LeagueDataUpdate()
        {
            kHeader = new ProtocolHeader(4130);
            kLeague = new SePlayerLeagueData();
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);
            kLeague.ToStream(w);

        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
            kLeague.FromStream(r);
        }
        public SePlayerLeagueData kLeague;
    };

    /// <summary>
    /// Fixed-width strings are used here: the name is 64 and the message is 512, sized as the
    /// writer and reader take them. The two sizes must match between WriteString and ReadString, or
    /// every field after them shifts.
    /// </summary>
    public class SeLC_Chat : IProtocol
    {
        public SeLC_Chat()
        {
            kHeader = new ProtocolHeader(4099);

        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            w.Write(this.uAccountID);
            // The width is passed as a ushort here and as a plain int to ReadString. Both sides
            // must use the same number, 64 for the name and 512 for the message, or the fields
            // after them are misread.
            w.WriteString(this.acPlayerName, (ushort)64);
            // uType is a 16-bit value that sits between the two strings, so the message text
            // starts 2 bytes after the name block.
            w.Write(this.uType);
            w.WriteString(this.acMsg, (ushort)512);
        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);

            this.uAccountID = r.ReadUInt32();
            // Each string field is replaced by what ReadString returns. The string.Empty initial
            // values only matter for messages that are written without the caller setting them.
            this.acPlayerName = r.ReadString(64);
            this.uType = r.ReadUInt16();
            this.acMsg = r.ReadString(512);
        }

        public uint uAccountID;
        /// <summary>
        /// Starts as empty so that ToStream has a non-null string to pass unless a caller assigns
        /// null.
        /// </summary>
        public string acPlayerName = string.Empty;
        public ushort uType;
        public string acMsg = string.Empty;
    };

    /// <summary>
    /// Same as SeLC_Chat without uType, so here the message block starts directly after the 64-wide
    /// name block.
    /// </summary>
    public class SeLC_PrivateChat : IProtocol
    {
        public SeLC_PrivateChat()
        {
            kHeader = new ProtocolHeader(4116);
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            w.Write(this.uAccountID);
            w.WriteString(this.acPlayerName, (ushort)64);
            w.WriteString(this.acMsg, (ushort)512);
        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);

            this.uAccountID = r.ReadUInt32();
            this.acPlayerName = r.ReadString(64);
            this.acMsg = r.ReadString(512);
        }

        public uint uAccountID;
        public string acPlayerName = string.Empty;
        public string acMsg = string.Empty;
    };

    /// <summary>
    /// The list holds up to 100 entries, and the cap is enforced on read only.
    /// </summary>
    public class SeLC_GloryData : IProtocol
    {
        public SeLC_GloryData()
        {
            kHeader = new ProtocolHeader(4131);
            // Holds 100 null slots at first. ToStream needs the slots below iGloryCnt filled by
            // the sender, while FromStream fills them itself.
            kGlories = new SePlayerGloryData[100];
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);
            // A signed 32-bit count precedes the entries. A count of 0 writes just the count and
            // no records.
            w.Write(this.iGloryCnt);

            for (int i = 0; i < iGloryCnt; ++i)
            {
                kGlories[i].ToStream(w);
            }
        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);

            // For example, a count of 101 fails the check below before any record is read, and 100
            // fills every slot.
            this.iGloryCnt = r.ReadInt32();
            if (iGloryCnt < 0 || iGloryCnt > kGlories.Length)
                throw new System.IO.InvalidDataException("Glory count out of range: " + iGloryCnt);

            for (int i = 0; i < iGloryCnt; ++i)
            {
                // A slot is only created when empty, so repeated reads into one instance reuse the
                // same record objects.
                if (kGlories[i] == null)
                    kGlories[i] = new SePlayerGloryData();
                kGlories[i].FromStream(r);
            }
        }
        /// <summary>
        /// Number of valid leading entries in kGlories, and the bound for both the write loop and
        /// the read loop.
        /// </summary>
        public int iGloryCnt;
        public SePlayerGloryData[] kGlories;
    };

    /// <summary>
    /// Single glory record update, the one-entry counterpart of SeLC_GloryData's list.
    /// </summary>
    public class SeLC_GloryDataUpdate : IProtocol
    {
        public SeLC_GloryDataUpdate()
        {
            kHeader = new ProtocolHeader(4111);
            kGlory = new SePlayerGloryData();
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);
            kGlory.ToStream(w);

        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);

            kGlory.FromStream(r);
        }
        public SePlayerGloryData kGlory;
    };

    public class SeLC_QueryPlayerInfo : IProtocol
    {
        public SeLC_QueryPlayerInfo()
        {
            kHeader = new ProtocolHeader(4140);
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);
            // Account ID, head ID and the 64-wide name open this payload in the same order as
            // SeLC_ChallengeRequest, SeLC_ChallengeReject and SeLC_TeamInviteNtf. Experience and
            // level then follow as signed 32-bit values.
            w.Write(this.uAccountID);
            w.Write(this.uHeadID);
            w.WriteString(this.acPlayerName, (ushort)64);
            w.Write(this.iExp);
            w.Write(this.iLevel);
        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);

            this.uAccountID = r.ReadUInt32();
            this.uHeadID = r.ReadUInt32();
            this.acPlayerName = r.ReadString(64);
            this.iExp = r.ReadInt32();
            this.iLevel = r.ReadInt32();
        }
        public uint uAccountID;
        public uint uHeadID;
        public string acPlayerName = string.Empty;
        public int iExp;
        public int iLevel;
    };

    public class SeLC_DailyData : IProtocol
    {
        public SeLC_DailyData()
        {
            kHeader = new ProtocolHeader(4142);
            // The list is capped at 100 by this array's length, which is what the FromStream range
            // check compares against.
            kDailies = new SePlayerDailyData[100];
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);
            // Count first, then one record per entry. With iDailyCnt = 2, slots 0 and 1 are
            // written and the rest are ignored.
            w.Write(this.iDailyCnt);

            for (int i = 0; i < iDailyCnt; ++i)
            {
                kDailies[i].ToStream(w);
            }
        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);

            // Signed 32-bit count. The check below rejects negatives and anything above 100 before
            // any entry is read.
            this.iDailyCnt = r.ReadInt32();
            if (iDailyCnt < 0 || iDailyCnt > kDailies.Length)
                throw new System.IO.InvalidDataException("Daily count out of range: " + iDailyCnt);

            for (int i = 0; i < iDailyCnt; ++i)
            {
                // Empty slots get a new record. Filled ones are overwritten in place by the
                // entry's own FromStream.
                if (kDailies[i] == null)
                    kDailies[i] = new SePlayerDailyData();
                kDailies[i].FromStream(r);
            }
        }
        public int iDailyCnt;
        public SePlayerDailyData[] kDailies;
    };

    /// <summary>
    /// The field is named kGlory but holds daily data, not glory data.
    /// </summary>
    public class SeLC_DailyDataUpdate : IProtocol
    {
        public SeLC_DailyDataUpdate()
        {
            kHeader = new ProtocolHeader(4129);
            // One daily record with no count, unlike SeLC_DailyData, which carries a counted list
            // of the same type.
            kGlory = new SePlayerDailyData();
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);
            kGlory.ToStream(w);

        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);

            kGlory.FromStream(r);
        }
        public SePlayerDailyData kGlory;
    };

    public class SeLC_ChallengeRequest : IProtocol
    {
        public SeLC_ChallengeRequest()
        {
            kHeader = new ProtocolHeader(4126);
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);
            w.Write(this.uAccountID);
            w.Write(this.uHeadID);
            w.WriteString(this.acPlayerName, (ushort)64);
            // The challenge ID follows the fixed-width name, so its offset depends on the 64
            // passed to WriteString matching the 64 passed to ReadString.
            w.Write(this.uChallengeID);
        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);

            this.uAccountID = r.ReadUInt32();
            this.uHeadID = r.ReadUInt32();
            this.acPlayerName = r.ReadString(64);
            this.uChallengeID = r.ReadUInt32();
        }
        public uint uAccountID;
        public uint uHeadID;
        public string acPlayerName = string.Empty;
        public uint uChallengeID;
    };

    /// <summary>
    /// Payload is only the unsigned 32-bit challenge ID.
    /// </summary>
    public class SeLC_ChallengeResponse : IProtocol
    {
        public SeLC_ChallengeResponse()
        {
            kHeader = new ProtocolHeader(4170);
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);
            w.Write(this.uChallengeID);
        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);

            this.uChallengeID = r.ReadUInt32();
        }
        public uint uChallengeID;
    };

    /// <summary>
    /// Same layout as SeLC_ChallengeRequest, field for field. Only the header ID separates a
    /// rejection from a request.
    /// </summary>
    public class SeLC_ChallengeReject : IProtocol
    {
        public SeLC_ChallengeReject()
        {
            kHeader = new ProtocolHeader(4184);
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);
            w.Write(this.uAccountID);
            w.Write(this.uHeadID);
            w.WriteString(this.acPlayerName, (ushort)64);
            w.Write(this.uChallengeID);
        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);

            this.uAccountID = r.ReadUInt32();
            this.uHeadID = r.ReadUInt32();
            this.acPlayerName = r.ReadString(64);
            this.uChallengeID = r.ReadUInt32();
        }
        public uint uAccountID;
        public uint uHeadID;
        public string acPlayerName = string.Empty;
        public uint uChallengeID;
    };

    /// <summary>
    /// Header-only message like SeLC_MatchAbort. FromStream seeks past the header and reads
    /// nothing.
    /// </summary>
    public class SeLC_CheckUpdateNtf : IProtocol
    {
        public SeLC_CheckUpdateNtf()
        {
            kHeader = new ProtocolHeader(4194);
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);
        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);

        }
    };

    /// <summary>
    /// The list holds up to 100 units. A count of 0 is valid and reads no entries.
    /// </summary>
    public class SeLC_AllUnitData : IProtocol
    {
        public SeLC_AllUnitData()
        {
            kHeader = new ProtocolHeader(4143);
            // Units arrive as a counted list capped at 100 by this array. The single-unit update
            // message carries one record of the same type.
            kUnits = new SePlayerUnitData[100];
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);
            // The count is written as a signed 32-bit value, followed by exactly that many unit
            // records from the front of kUnits.
            w.Write(this.iUnitCnt);

            for (int i = 0; i < iUnitCnt; ++i)
            {
                kUnits[i].ToStream(w);
            }
        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);

            // A count of 100 passes and fills every slot, while 101 or -1 throws before the loop.
            this.iUnitCnt = r.ReadInt32();
            if (iUnitCnt < 0 || iUnitCnt > kUnits.Length)
                throw new System.IO.InvalidDataException("Unit count out of range: " + iUnitCnt);

            for (int i = 0; i < iUnitCnt; ++i)
            {
                // Reuses any record already in the slot, so reading the same instance twice does
                // not allocate again for slots already filled.
                if (kUnits[i] == null)
                    kUnits[i] = new SePlayerUnitData();
                kUnits[i].FromStream(r);
            }
        }
        public int iUnitCnt;
        public SePlayerUnitData[] kUnits;
    };

    public class SeLC_ProtocolConfirm : IProtocol
    {
        public SeLC_ProtocolConfirm()
        {
            kHeader = new ProtocolHeader(4191);
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);
            // Both fields are unsigned 16-bit, 4 bytes of payload in all. They are written after
            // this message's own header and read back with two ReadUInt16 calls in the same order.
            w.Write(this.wCmd);
            w.Write(this.wFlag);

        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);

            this.wCmd = r.ReadUInt16();
            this.wFlag = r.ReadUInt16();
        }
        public ushort wCmd;
        public ushort wFlag;
    };


    /// <summary>
    /// Same payload as SeLC_ItemUpdate, one SePlayerItemData. The header ID alone tells an addition
    /// from an update.
    /// </summary>
    public class SeLC_ItemAddNtf : IProtocol
    {
        public SeLC_ItemAddNtf()
        {
            kHeader = new ProtocolHeader(4196);
            kItem = new SePlayerItemData();
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);
            kItem.ToStream(w);

        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);

            kItem.FromStream(r);
        }
        public SePlayerItemData kItem;
    };

    public class SeLC_ItemRemoveNtf : IProtocol
    {
        public SeLC_ItemRemoveNtf()
        {
            kHeader = new ProtocolHeader(4179);
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);
            // The GUID is written from a ulong. The reader must match it with ReadUInt64, or the 8
            // bytes would be split between fields.
            w.Write(this.uItemGUID);

        }
        /// <summary>
        /// The item GUID is 64-bit, unlike the 32-bit IDs in the other delete notices.
        /// </summary>
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);

            this.uItemGUID = r.ReadUInt64();
        }
        public ulong uItemGUID;
    };

    /// <summary>
    /// Single item record as the whole payload, created once and refilled in place.
    /// </summary>
    public class SeLC_ItemUpdate : IProtocol
    {
        public SeLC_ItemUpdate()
        {
            kHeader = new ProtocolHeader(4147);
            kItem = new SePlayerItemData();
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);
            kItem.ToStream(w);

        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);

            kItem.FromStream(r);
        }
        public SePlayerItemData kItem;
    };

    /// <summary>
    /// This is the largest item list at 512 entries. The cap comes only from the array created in
    /// the constructor.
    /// </summary>
    public class SeLC_AllItemData : IProtocol
    {
        public SeLC_AllItemData()
        {
            kHeader = new ProtocolHeader(4128);
            kItems = new SePlayerItemData[512];
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);
            // Signed 32-bit count, then that many item records. For example, iItemCnt = 512 writes
            // every slot, and 0 writes the count alone.
            w.Write(this.iItemCnt);

            for (int i = 0; i < iItemCnt; ++i)
            {
                kItems[i].ToStream(w);
            }
        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);

            // The check below uses kItems.Length, so the allowed range is 0 to 512. A count
            // outside it throws before any record is read.
            this.iItemCnt = r.ReadInt32();
            if (iItemCnt < 0 || iItemCnt > kItems.Length)
                throw new System.IO.InvalidDataException("Item count out of range: " + iItemCnt);

            for (int i = 0; i < iItemCnt; ++i)
            {
                // Empty slots get a new record. Existing records are refilled in place by
                // SePlayerItemData.FromStream.
                if (kItems[i] == null)
                    kItems[i] = new SePlayerItemData();
                kItems[i].FromStream(r);
            }
        }
        public int iItemCnt;
        public SePlayerItemData[] kItems;
    };
    /// <summary>
    /// Despite the item naming, the entries here are SeObjectInfo records, capped at 100.
    /// </summary>
    public class SeLC_SlotRsp : IProtocol
    {
        public SeLC_SlotRsp()
        {
            kHeader = new ProtocolHeader(4174);
            // Capped at 100 by this array. The FromStream check below compares against its length.
            kItems = new SeObjectInfo[100];
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);
            w.Write(this.iItemCnt);

            for (int i = 0; i < iItemCnt; ++i)
            {
                kItems[i].ToStream(w);
            }
        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);

            this.iItemCnt = r.ReadInt32();
            // Counts from 0 to 100 pass. Anything else throws InvalidDataException with only the
            // count consumed.
            if (iItemCnt < 0 || iItemCnt > kItems.Length)
                throw new System.IO.InvalidDataException("Item count out of range: " + iItemCnt);

            for (int i = 0; i < iItemCnt; ++i)
            {
                // Creates each SeObjectInfo the first time its slot is needed and reuses it on
                // later reads.
                if (kItems[i] == null)
                    kItems[i] = new SeObjectInfo();
                kItems[i].FromStream(r);
            }
        }
        public int iItemCnt;
        public SeObjectInfo[] kItems;
    };

    /// <summary>
    /// Field widths are 16-bit type, 32-bit time and 32-bit count, which makes 10 bytes after the
    /// header.
    /// </summary>
    public class SeLC_FreeSlotQueryResult : IProtocol
    {
        public SeLC_FreeSlotQueryResult()
        {
            kHeader = new ProtocolHeader(4115);
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            // uType is 16-bit and the two fields after it are 32-bit, so uTime starts 2 bytes into
            // the payload with no padding between them.
            w.Write(this.uType);
            w.Write(this.uTime);
            w.Write(this.iTimes);

        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);

            this.uType = r.ReadUInt16();
            this.uTime = r.ReadUInt32();
            // Read as signed, while uTime is unsigned. The two 32-bit fields must stay in this
            // order on both sides.
            this.iTimes = r.ReadInt32();

        }
        public ushort uType;

        public uint uTime;
        public int iTimes;
    };

    /// <summary>
    /// The four totals come first, then a counted list of up to 800 item views.
    /// </summary>
    public class SeLC_ItemUseResult : IProtocol
    {
        public SeLC_ItemUseResult()
        {
            kHeader = new ProtocolHeader(4148);
            kItems = new SeItemView[800];
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            // The four totals are fixed signed 32-bit values, so the item count sits 16 bytes into
            // the payload.
            w.Write(this.iExp);
            w.Write(this.iGold);
            w.Write(this.iDiamond);
            w.Write(this.iPower);

            // The count is written as a 32-bit int with no check against kItems.Length.
            w.Write(iItemCnt);
            for (int i = 0; i < iItemCnt; ++i)
            {
                kItems[i].ToStream(w);
            }

        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);

            this.iExp = r.ReadInt32();
            this.iGold = r.ReadInt32();
            this.iDiamond = r.ReadInt32();
            this.iPower = r.ReadInt32();

            this.iItemCnt = r.ReadInt32();
            // Allowed range is 0 to 800, the length of kItems. A count outside it throws before
            // any item view is read.
            if (iItemCnt < 0 || iItemCnt > kItems.Length)
                throw new System.IO.InvalidDataException("Item count out of range: " + iItemCnt);
            for (int i = 0; i < iItemCnt; ++i)
            {
                // Item views are created lazily. A slot filled by an earlier read is overwritten
                // in place.
                if (kItems[i] == null)
                    kItems[i] = new SeItemView();

                kItems[i].FromStream(r);
            }
        }
        public int iExp;
        public int iGold;
        public int iDiamond;
        public int iPower;

        /// <summary>
        /// Number of valid leading entries in kItems. It is the bound of both the write loop and
        /// the read loop.
        /// </summary>
        public int iItemCnt;
        public SeItemView[] kItems;
    };

    public class SeLC_QueryTime : IProtocol
    {
        public SeLC_QueryTime()
        {
            kHeader = new ProtocolHeader(4163);
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);
            // The time is the only payload, written and read as an unsigned 32-bit value.
            w.Write(this.uTime);

        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
            this.uTime = r.ReadUInt32();
        }
        public uint uTime;
    };

    public class SeLC_TeamInviteNtf : IProtocol
    {
        public SeLC_TeamInviteNtf()
        {
            kHeader = new ProtocolHeader(4109);
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            w.Write(this.uAccountID);
            w.Write(this.uHeadID);
            w.WriteString(this.acPlayerName, (ushort)64);
            // The team ID follows the 64-wide name, in the same place SeLC_ChallengeRequest puts
            // its challenge ID.
            w.Write(this.uTeamID);
        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);

            this.uAccountID = r.ReadUInt32();
            this.uHeadID = r.ReadUInt32();
            this.acPlayerName = r.ReadString(64);
            this.uTeamID = r.ReadUInt32();

        }
        public uint uAccountID;
        public uint uHeadID;
        public string acPlayerName = string.Empty;

        public uint uTeamID;
    };

    public class SeLC_TeamInviteRejectNtf : IProtocol
    {
        public SeLC_TeamInviteRejectNtf()
        {
            kHeader = new ProtocolHeader(4195);
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            // Same fields as SeLC_TeamInviteNtf without the trailing team ID, so the message ends
            // after the name block.
            w.Write(this.uAccountID);
            w.Write(this.uHeadID);
            w.WriteString(this.acPlayerName, (ushort)64);

        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);

            this.uAccountID = r.ReadUInt32();
            this.uHeadID = r.ReadUInt32();
            this.acPlayerName = r.ReadString(64);

        }
        public uint uAccountID;
        public uint uHeadID;
        public string acPlayerName = string.Empty;

    };

    public class SeLC_TeamPlayerInNtf : IProtocol
    {
        public SeLC_TeamPlayerInNtf()
        {
            kHeader = new ProtocolHeader(4100);
            // The member record is created once and refilled in place. It is the only payload, so
            // its own layout sets the message length.
            kPlayer = new SeTeamMemberInfo();
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            kPlayer.ToStream(w);

        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);

            kPlayer.FromStream(r);

        }
        public SeTeamMemberInfo kPlayer;

    };

    /// <summary>
    /// The team roster holds up to 16 members, and it follows the team ID.
    /// </summary>
    public class SeLC_TeamEnterNtf : IProtocol
    {
        public SeLC_TeamEnterNtf()
        {
            kHeader = new ProtocolHeader(4183);
            // Sixteen null slots to start. The sender fills the first iPlayerCnt before ToStream,
            // and FromStream fills them on demand.
            kPlayers = new SeTeamMemberInfo[16];
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);
            w.Write(this.uTeamID);
            // The team ID is written before the count, so the reader gets the team ID first and
            // then the roster size.
            w.Write(this.iPlayerCnt);

            for (int i = 0; i < iPlayerCnt; ++i)
            {
                kPlayers[i].ToStream(w);
            }


        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);

            this.uTeamID = r.ReadUInt32();
            // The count is read as a 16-bit value here, while every other list message reads a
            // 32-bit count. ToStream writes iPlayerCnt as a short, so the write and the read stay
            // in step. Widening the field on one side only would shift every byte after the team
            // ID.
            this.iPlayerCnt = r.ReadInt16();
            // A count that is negative or above 16 is rejected before any slot is touched. Without
            // this check a bad count would index past kPlayers and throw IndexOutOfRangeException
            // partway through the read.
            if (iPlayerCnt < 0 || iPlayerCnt > kPlayers.Length)
                throw new System.IO.InvalidDataException("Player count out of range: " + iPlayerCnt);
            for (int i = 0; i < iPlayerCnt; ++i)
            {

                // Slots past the incoming count keep any member data from a previous read into
                // this instance.
                if (kPlayers[i] == null)
                    kPlayers[i] = new SeTeamMemberInfo();

                kPlayers[i].FromStream(r);
            }
        }
        public uint uTeamID;
        /// <summary>
        /// Declared short to match the 16-bit read in FromStream. The range check there still
        /// limits it to 0 through 16.
        /// </summary>
        public short iPlayerCnt;
        public SeTeamMemberInfo[] kPlayers;
    };

    public class SeLC_TeamPlayerOutNtf : IProtocol
    {
        public SeLC_TeamPlayerOutNtf()
        {
            kHeader = new ProtocolHeader(4157);
        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            w.Write(this.uAccountID);
            // bKick goes out as an unsigned 16-bit value after the 32-bit account ID, 6 bytes of
            // payload in all.
            w.Write(this.bKick);

        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);

            this.uAccountID = r.ReadUInt32();
            // bKick is read as a 16-bit value, not a byte or a bool, so it takes 2 bytes on the
            // wire.
            this.bKick = r.ReadUInt16();

        }
        public uint uAccountID;
        /// <summary>
        /// Declared ushort rather than bool, matching the 16-bit read. Code that tests it has to
        /// compare against a number.
        /// </summary>
        public ushort bKick;

    };

    /// <summary>
    /// The account ID comes before the game-init record. The init record is reused across reads.
    /// </summary>
    public class SeLC_TeamReadyNtf : IProtocol
    {
        public SeLC_TeamReadyNtf()
        {
            kHeader = new ProtocolHeader(4119);
            kInitData = new SeGameInit();

        }
        public override void ToStream(ProtocolWriter w)
        {
            w.Write(this.kHeader.ID);
            w.Write(this.kHeader.Flag);

            // The account ID is written before the game-init record, and FromStream reads them in
            // the same order.
            w.Write(this.uAccountID);
            kInitData.ToStream(w);
        }
        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);

            this.uAccountID = r.ReadUInt32();
            // kInitData comes from the constructor and is refilled in place. Its own FromStream
            // decides how many bytes the rest of the message takes.
            kInitData.FromStream(r);
        }
        public uint uAccountID;
        public SeGameInit kInitData;
    };
}
