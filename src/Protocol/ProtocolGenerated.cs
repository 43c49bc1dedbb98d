/*
 * Defines binary messages and flat records for a client-server protocol. Each type writes itself
 * to a ProtocolWriter and rebuilds itself from a ProtocolReader. The IProtocol message classes set
 * a header with a fixed ID in their constructor. They write the header's ID and Flag before their
 * body, and when reading they seek past the header before reading fields. The record classes have
 * no header and write only their fields, so they can be placed one after another inside a larger
 * payload. In every type, FromStream must read fields in exactly the order and widths that
 * ToStream writes them, or every later field is misread.
 */
using System;
using System.IO;
using UnityEngine;
namespace Protocol {
	/// <summary>
	/// Message whose body is one uint selector followed by two signed ints, iStart then iCount, in
	/// declaration order.
	/// </summary>
	public class SeCS_QueryToplistByType : IProtocol {
		public uint uType;
		public int iStart;
		public int iCount;
		public SeCS_QueryToplistByType() {
			// Each message class fixes its own header ID here. ToStream writes this ID first, so
			// both ends must agree on the constant.
			kHeader = new ProtocolHeader((ushort)1349);
		}
		/// <summary>
		/// Writes header ID, then Flag, then the body fields. This order is the wire layout that
		/// FromStream walks in reverse after skipping the header.
		/// </summary>
		public override void ToStream(ProtocolWriter w) {
			w.Write(kHeader.ID);
			w.Write(kHeader.Flag);
			w.Write(uType);
			w.Write(iStart);
			w.Write(iCount);
		}
		public override void FromStream(ProtocolReader r) {
			// Seeks from the start of the underlying stream, not from the current position, so the
			// stream must begin with this message's header at offset 0. The header bytes are
			// skipped and are not read back into kHeader.
			r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);
			uType = r.ReadUInt32();
			iStart = r.ReadInt32();
			iCount = r.ReadInt32();
		}
	}
	/// <summary>
	/// Single-field message: the header followed by one uint, uBossID.
	/// </summary>
	public class SeCS_ChallengeBossInfo : IProtocol {
		public uint uBossID;
		public SeCS_ChallengeBossInfo() {
			kHeader = new ProtocolHeader((ushort)1319);
		}
		public override void ToStream(ProtocolWriter w) {
			w.Write(kHeader.ID);
			w.Write(kHeader.Flag);
			w.Write(uBossID);
		}
		public override void FromStream(ProtocolReader r) {
			// Same header skip as the other messages. Reading from a stream positioned anywhere
			// else still lands just after the header.
			r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);
			uBossID = r.ReadUInt32();
		}
	}
	/// <summary>
	/// Like the toplist query but without iStart and iCount: the header and one uint.
	/// </summary>
	public class SeCS_QuerySelfToplistByType : IProtocol {
		public uint uType;
		public SeCS_QuerySelfToplistByType() {
			kHeader = new ProtocolHeader((ushort)1297);
		}
		public override void ToStream(ProtocolWriter w) {
			w.Write(kHeader.ID);
			w.Write(kHeader.Flag);
			w.Write(uType);
		}
		public override void FromStream(ProtocolReader r) {
			r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);
			uType = r.ReadUInt32();
		}
	}
	/// <summary>
	/// Header-only message with an empty body. ToStream writes only ID and Flag, and FromStream
	/// only moves the stream past the header.
	/// </summary>
	public class SeCS_QueryCurLeagueInfo : IProtocol {
		public SeCS_QueryCurLeagueInfo() {
			kHeader = new ProtocolHeader((ushort)1322);
		}
		public override void ToStream(ProtocolWriter w) {
			w.Write(kHeader.ID);
			w.Write(kHeader.Flag);
		}
		public override void FromStream(ProtocolReader r) {
			r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);
		}
	}
	/// <summary>
	/// Headerless record written as two uints, a name string, then nine ints. It carries no ID, so
	/// whatever code embeds it decides where it sits in the stream.
	/// </summary>
	public class SePlayerBaseData {
		public uint uAccountID;
		public uint uHeadID;
		/// <summary>
		/// Starts as an empty string rather than null, so a freshly built record can be written
		/// without the name being set.
		/// </summary>
		public string acPlayerName = System.String.Empty;
		public int iExp;
		public int iLevel;
		public int iAward;
		public int iGold;
		public int iDiamond;
		public int iBillInDiamond;
		public int iPower;
		public int iCostStar;
		public int iPvpExp;
		public SePlayerBaseData() {
		}
		public void ToStream(ProtocolWriter w) {
			w.Write(uAccountID);
			w.Write(uHeadID);
			// The 64 passed here is matched by the 64 in FromStream. For each string field the
			// write and read limits must stay equal for the fields after it to line up.
			w.WriteString(acPlayerName, (ushort)64);
			w.Write(iExp);
			w.Write(iLevel);
			w.Write(iAward);
			w.Write(iGold);
			w.Write(iDiamond);
			w.Write(iBillInDiamond);
			w.Write(iPower);
			w.Write(iCostStar);
			w.Write(iPvpExp);
		}
		/// <summary>
		/// Has no header seek, unlike the messages: it reads from wherever the reader currently is,
		/// so the caller must position the stream at this record first.
		/// </summary>
		public void FromStream(ProtocolReader r) {
			uAccountID = r.ReadUInt32();
			uHeadID = r.ReadUInt32();
			acPlayerName = r.ReadString((uint)64);
			iExp = r.ReadInt32();
			iLevel = r.ReadInt32();
			iAward = r.ReadInt32();
			iGold = r.ReadInt32();
			iDiamond = r.ReadInt32();
			iBillInDiamond = r.ReadInt32();
			iPower = r.ReadInt32();
			iCostStar = r.ReadInt32();
			iPvpExp = r.ReadInt32();
		}
	}
	/// <summary>
	/// Flat record of five numeric fields with no strings or arrays, so its layout depends only on
	/// field order and types.
	/// </summary>
	public class SePlayerBarrierData {
		public uint uAccountID;
		public uint uBarrierID;
		public int iStar;
		public uint uDay;
		public int iCount;
		public SePlayerBarrierData() {
		}
		public void ToStream(ProtocolWriter w) {
			w.Write(uAccountID);
			w.Write(uBarrierID);
			w.Write(iStar);
			w.Write(uDay);
			w.Write(iCount);
		}
		public void FromStream(ProtocolReader r) {
			uAccountID = r.ReadUInt32();
			uBarrierID = r.ReadUInt32();
			iStar = r.ReadInt32();
			uDay = r.ReadUInt32();
			iCount = r.ReadInt32();
		}
	}
	/// <summary>
	/// Record ending in a fixed run of skill IDs. The count is never sent, so both sides must
	/// assume five entries.
	/// </summary>
	public class SePlayerHeroData {
		public uint uAccountID;
		public uint uHeroID;
		public uint uHeroTypeID;
		public int iLevel;
		public int iRank;
		public int iRankCount;
		public uint uSkillLockFlag;
		public uint[] uSkills;
		public SePlayerHeroData() {
			// Allocated here because FromStream fills the array in place rather than creating one.
			// If the array is replaced with one shorter than five, both loops throw
			// IndexOutOfRangeException at the first missing index.
			uSkills = new uint[5];
		}
		public void ToStream(ProtocolWriter w) {
			w.Write(uAccountID);
			w.Write(uHeroID);
			w.Write(uHeroTypeID);
			w.Write(iLevel);
			w.Write(iRank);
			w.Write(iRankCount);
			w.Write(uSkillLockFlag);
			// Writes exactly five entries whatever the array's length. Together with the seven
			// scalars above, ToStream emits 12 values, and elements past index 4 are not sent.
			for (int i = 0; i < 5; ++i) {
				w.Write(uSkills[i]);
			}
		}
		public void FromStream(ProtocolReader r) {
			uAccountID = r.ReadUInt32();
			uHeroID = r.ReadUInt32();
			uHeroTypeID = r.ReadUInt32();
			iLevel = r.ReadInt32();
			iRank = r.ReadInt32();
			iRankCount = r.ReadInt32();
			uSkillLockFlag = r.ReadUInt32();
			for (int i = 0; i < 5; ++i) {
				uSkills[i] = r.ReadUInt32();
			}
		}
	}
	/// <summary>
	/// Same fixed-array layout as the hero record: six scalar fields followed by five talent IDs,
	/// with the count not on the wire.
	/// </summary>
	public class SePlayerUnitData {
		public uint uAccountID;
		public uint uUnitID;
		public int iLevel;
		public uint uNextLevelBeginTime;
		public int iFeatureIndex;
		public int iRank;
		public uint[] auTalentID;
		public SePlayerUnitData() {
			// Must exist with at least five slots before FromStream runs, since its loop assigns
			// into existing elements.
			auTalentID = new uint[5];
		}
		public void ToStream(ProtocolWriter w) {
			w.Write(uAccountID);
			w.Write(uUnitID);
			w.Write(iLevel);
			w.Write(uNextLevelBeginTime);
			w.Write(iFeatureIndex);
			w.Write(iRank);
			for (int i = 0; i < 5; ++i) {
				w.Write(auTalentID[i]);
			}
		}
		/// <summary>
		/// Reads the five talent IDs last, matching ToStream. Any field added to the record must be
		/// added at the same position in both methods.
		/// </summary>
		public void FromStream(ProtocolReader r) {
			uAccountID = r.ReadUInt32();
			uUnitID = r.ReadUInt32();
			iLevel = r.ReadInt32();
			uNextLevelBeginTime = r.ReadUInt32();
			iFeatureIndex = r.ReadInt32();
			iRank = r.ReadInt32();
			for (int i = 0; i < 5; ++i) {
				auTalentID[i] = r.ReadUInt32();
			}
		}
	}
	/// <summary>
	/// Three-field record: two uints and an int level, with the same shape as the magic record
	/// below.
	/// </summary>
	public class SePlayerScienceData {
		public uint uAccountID;
		public uint uScienceID;
		public int iLevel;
		public SePlayerScienceData() {
		}
		public void ToStream(ProtocolWriter w) {
			w.Write(uAccountID);
			w.Write(uScienceID);
			w.Write(iLevel);
		}
		public void FromStream(ProtocolReader r) {
			uAccountID = r.ReadUInt32();
			uScienceID = r.ReadUInt32();
			iLevel = r.ReadInt32();
		}
	}
	/// <summary>
	/// Three-field record: two uints and an int level.
	/// </summary>
	public class SePlayerMagicData {
		public uint uAccountID;
		public uint uMagicID;
		public int iLevel;
		public SePlayerMagicData() {
		}
		public void ToStream(ProtocolWriter w) {
			w.Write(uAccountID);
			w.Write(uMagicID);
			w.Write(iLevel);
		}
		public void FromStream(ProtocolReader r) {
			uAccountID = r.ReadUInt32();
			uMagicID = r.ReadUInt32();
			iLevel = r.ReadInt32();
		}
	}
	/// <summary>
	/// Eleven numeric fields. The current win and lose counters and the history ones are separate
	/// fields and travel in declaration order.
	/// </summary>
	public class SePlayerLeagueData {
		public uint uAccountID;
		public uint uMatchID;
		public uint uLeagueID;
		public int iWin;
		public int iWinInRow;
		public int iLose;
		public int iLoseInRow;
		public int iExp;
		public int iLevel;
		public int iHistoryWin;
		public int iHistoryLose;
		public SePlayerLeagueData() {
		}
		public void ToStream(ProtocolWriter w) {
			w.Write(uAccountID);
			w.Write(uMatchID);
			w.Write(uLeagueID);
			w.Write(iWin);
			w.Write(iWinInRow);
			w.Write(iLose);
			w.Write(iLoseInRow);
			w.Write(iExp);
			w.Write(iLevel);
			w.Write(iHistoryWin);
			w.Write(iHistoryLose);
		}
		public void FromStream(ProtocolReader r) {
			uAccountID = r.ReadUInt32();
			uMatchID = r.ReadUInt32();
			uLeagueID = r.ReadUInt32();
			iWin = r.ReadInt32();
			iWinInRow = r.ReadInt32();
			iLose = r.ReadInt32();
			iLoseInRow = r.ReadInt32();
			iExp = r.ReadInt32();
			iLevel = r.ReadInt32();
			iHistoryWin = r.ReadInt32();
			iHistoryLose = r.ReadInt32();
		}
	}
	/// <summary>
	/// Mixes 16-bit and 32-bit fields: uGloryID is a ushort and iIndex a short, written between the
	/// 32-bit account ID and iProgress.
	/// </summary>
	public class SePlayerGloryData {
		public uint uAccountID;
		public ushort uGloryID;
		public short iIndex;
		public int iProgress;
		public int iState;
		public SePlayerGloryData() {
		}
		public void ToStream(ProtocolWriter w) {
			w.Write(uAccountID);
			w.Write(uGloryID);
			w.Write(iIndex);
			w.Write(iProgress);
			w.Write(iState);
		}
		public void FromStream(ProtocolReader r) {
			uAccountID = r.ReadUInt32();
			// ReadUInt16 and ReadInt16 pair with the ushort and short Write overloads that
			// ToStream selects. Reading either as 32-bit would consume bytes belonging to
			// iProgress and shift everything after it.
			uGloryID = r.ReadUInt16();
			iIndex = r.ReadInt16();
			iProgress = r.ReadInt32();
			iState = r.ReadInt32();
		}
	}
	/// <summary>
	/// Same layout as the glory record, with an extra iDay int after the 16-bit pair.
	/// </summary>
	public class SePlayerDailyData {
		public uint uAccountID;
		public ushort uDailyID;
		public short iIndex;
		public int iDay;
		public int iProgress;
		public int iState;
		public SePlayerDailyData() {
		}
		public void ToStream(ProtocolWriter w) {
			w.Write(uAccountID);
			// uDailyID and iIndex are 16-bit here as in the glory record. Changing either type
			// changes the Write overload used and every later offset.
			w.Write(uDailyID);
			w.Write(iIndex);
			w.Write(iDay);
			w.Write(iProgress);
			w.Write(iState);
		}
		public void FromStream(ProtocolReader r) {
			uAccountID = r.ReadUInt32();
			uDailyID = r.ReadUInt16();
			iIndex = r.ReadInt16();
			iDay = r.ReadInt32();
			iProgress = r.ReadInt32();
			iState = r.ReadInt32();
		}
	}
	/// <summary>
	/// Two account IDs followed by a name string with a 64 limit.
	/// </summary>
	public class SePlayerFriendData {
		public uint uAccountID;
		public uint uFriendAccountID;
		public string acPlayerName = System.String.Empty;
		public SePlayerFriendData() {
		}
		public void ToStream(ProtocolWriter w) {
			w.Write(uAccountID);
			w.Write(uFriendAccountID);
			w.WriteString(acPlayerName, (ushort)64);
		}
		public void FromStream(ProtocolReader r) {
			uAccountID = r.ReadUInt32();
			uFriendAccountID = r.ReadUInt32();
			acPlayerName = r.ReadString((uint)64);
		}
	}
	/// <summary>
	/// Log record with three strings of different limits, 64, 64 and 512, interleaved with uint
	/// fields.
	/// </summary>
	public class SePlayerLogData {
		public uint uAccountID;
		public string acPlayerName = System.String.Empty;
		public uint uActionType;
		public uint uTime;
		public uint uDescID;
		public string acDesc = System.String.Empty;
		public string acDetail = System.String.Empty;
		public SePlayerLogData() {
		}
		public void ToStream(ProtocolWriter w) {
			w.Write(uAccountID);
			w.WriteString(acPlayerName, (ushort)64);
			w.Write(uActionType);
			w.Write(uTime);
			w.Write(uDescID);
			w.WriteString(acDesc, (ushort)64);
			// acDetail uses a 512 limit, unlike the 64 of the other two strings. FromStream passes
			// the same 512.
			w.WriteString(acDetail, (ushort)512);
		}
		public void FromStream(ProtocolReader r) {
			uAccountID = r.ReadUInt32();
			acPlayerName = r.ReadString((uint)64);
			uActionType = r.ReadUInt32();
			uTime = r.ReadUInt32();
			uDescID = r.ReadUInt32();
			acDesc = r.ReadString((uint)64);
			acDetail = r.ReadString((uint)512);
		}
	}
	/// <summary>
	/// Begins with a 64-bit GUID written through the ulong overload, ahead of the 32-bit fields.
	/// </summary>
	public class SePlayerItemData {
		public ulong uItemGUID;
		public uint uAccountID;
		public uint uItemID;
		public int iCount;
		public SePlayerItemData() {
		}
		public void ToStream(ProtocolWriter w) {
			w.Write(uItemGUID);
			w.Write(uAccountID);
			w.Write(uItemID);
			w.Write(iCount);
		}
		public void FromStream(ProtocolReader r) {
			uItemGUID = r.ReadUInt64();
			uAccountID = r.ReadUInt32();
			uItemID = r.ReadUInt32();
			iCount = r.ReadInt32();
		}
	}
	/// <summary>
	/// Account ID followed by one large string with an 8192 limit.
	/// </summary>
	public class SePlayerExpandData {
		public uint uAccountID;
		public string acExpandData = System.String.Empty;
		public SePlayerExpandData() {
		}
		public void ToStream(ProtocolWriter w) {
			w.Write(uAccountID);
			w.WriteString(acExpandData, (ushort)8192);
		}
		public void FromStream(ProtocolReader r) {
			uAccountID = r.ReadUInt32();
			acExpandData = r.ReadString((uint)8192);
		}
	}
	/// <summary>
	/// Mail record with four strings, limits 64, 64, 1024 and 256, sitting between the leading ID
	/// fields and the trailing time and state fields.
	/// </summary>
	public class SePlayerMailData {
		public ulong uMailGUID;
		public uint uAccountID;
		public uint uFromID;
		public uint uFromHeadID;
		public string acFromName = System.String.Empty;
		public string acTitle = System.String.Empty;
		public string acMsg = System.String.Empty;
		public string acAttachment = System.String.Empty;
		public uint uSendTime;
		public uint uExpireTime;
		public int iState;
		public SePlayerMailData() {
		}
		/// <summary>
		/// The GUID is read back with ReadUInt64, so the first value written must stay a ulong.
		/// </summary>
		public void ToStream(ProtocolWriter w) {
			w.Write(uMailGUID);
			w.Write(uAccountID);
			w.Write(uFromID);
			w.Write(uFromHeadID);
			w.WriteString(acFromName, (ushort)64);
			w.WriteString(acTitle, (ushort)64);
			w.WriteString(acMsg, (ushort)1024);
			w.WriteString(acAttachment, (ushort)256);
			w.Write(uSendTime);
			w.Write(uExpireTime);
			w.Write(iState);
		}
		public void FromStream(ProtocolReader r) {
			uMailGUID = r.ReadUInt64();
			uAccountID = r.ReadUInt32();
			uFromID = r.ReadUInt32();
			uFromHeadID = r.ReadUInt32();
			acFromName = r.ReadString((uint)64);
			acTitle = r.ReadString((uint)64);
			acMsg = r.ReadString((uint)1024);
			acAttachment = r.ReadString((uint)256);
			uSendTime = r.ReadUInt32();
			uExpireTime = r.ReadUInt32();
			iState = r.ReadInt32();
		}
	}
	/// <summary>
	/// Starts with a string rather than a number, so the position of every later field depends on
	/// how WriteString encodes acOrderID.
	/// </summary>
	public class SePlayerBillData {
		public string acOrderID = System.String.Empty;
		public uint uAccountID;
		public string acTime = System.String.Empty;
		public int iMoney;
		public uint uProdID;
		public string acParam = System.String.Empty;
		public int iState;
		public SePlayerBillData() {
		}
		public void ToStream(ProtocolWriter w) {
			w.WriteString(acOrderID, (ushort)64);
			w.Write(uAccountID);
			w.WriteString(acTime, (ushort)64);
			w.Write(iMoney);
			w.Write(uProdID);
			// acParam's limit is 255, not 256. FromStream uses the same 255.
			w.WriteString(acParam, (ushort)255);
			w.Write(iState);
		}
		public void FromStream(ProtocolReader r) {
			acOrderID = r.ReadString((uint)64);
			uAccountID = r.ReadUInt32();
			acTime = r.ReadString((uint)64);
			iMoney = r.ReadInt32();
			uProdID = r.ReadUInt32();
			acParam = r.ReadString((uint)255);
			iState = r.ReadInt32();
		}
	}
	/// <summary>
	/// Three-field record: two uints and an int level.
	/// </summary>
	public class SePlayerSPUnitData {
		public uint uAccountID;
		public uint uUnitID;
		public int iLevel;
		public SePlayerSPUnitData() {
		}
		public void ToStream(ProtocolWriter w) {
			w.Write(uAccountID);
			w.Write(uUnitID);
			w.Write(iLevel);
		}
		public void FromStream(ProtocolReader r) {
			uAccountID = r.ReadUInt32();
			uUnitID = r.ReadUInt32();
			iLevel = r.ReadInt32();
		}
	}
	/// <summary>
	/// Account ID plus a single string with a 10000 limit, the largest limit in these types.
	/// </summary>
	public class SePlayerLuaData {
		public uint uAccountID;
		public string acLuaData = System.String.Empty;
		public SePlayerLuaData() {
		}
		public void ToStream(ProtocolWriter w) {
			w.Write(uAccountID);
			w.WriteString(acLuaData, (ushort)10000);
		}
		public void FromStream(ProtocolReader r) {
			uAccountID = r.ReadUInt32();
			acLuaData = r.ReadString((uint)10000);
		}
	}
	/// <summary>
	/// Wire order differs from declaration order. uVipLevel and uLevel are written before
	/// acExtParam, although acExtParam is declared earlier.
	/// </summary>
	public class SeMonetaryData {
		public uint uAccountID;
		public uint uAmtType;
		public uint uBeforeAmt;
		public int iChangeAmt;
		public uint uReasonType;
		public string acExtParam = System.String.Empty;
		public uint uVipLevel;
		public uint uLevel;
		public string acRecordTime = System.String.Empty;
		public SeMonetaryData() {
		}
		public void ToStream(ProtocolWriter w) {
			w.Write(uAccountID);
			w.Write(uAmtType);
			w.Write(uBeforeAmt);
			w.Write(iChangeAmt);
			w.Write(uReasonType);
			// The two uints follow uReasonType directly on the wire, and both strings come last.
			// FromStream mirrors this, so reordering to match the declarations would misread data
			// in the current layout.
			w.Write(uVipLevel);
			w.Write(uLevel);
			w.WriteString(acExtParam, (ushort)500);
			w.WriteString(acRecordTime, (ushort)20);
		}
		public void FromStream(ProtocolReader r) {
			uAccountID = r.ReadUInt32();
			uAmtType = r.ReadUInt32();
			uBeforeAmt = r.ReadUInt32();
			iChangeAmt = r.ReadInt32();
			uReasonType = r.ReadUInt32();
			uVipLevel = r.ReadUInt32();
			uLevel = r.ReadUInt32();
			acExtParam = r.ReadString((uint)500);
			acRecordTime = r.ReadString((uint)20);
		}
	}
	/// <summary>
	/// All seven numeric fields are written first, then the three strings, regardless of where the
	/// strings are declared.
	/// </summary>
	public class SeItemChangeData {
		public uint uAccountID;
		public uint uItemID;
		public uint uOldValue;
		public int iDeltaValue;
		public string acReason = System.String.Empty;
		public uint uDataType;
		public string acExtParam = System.String.Empty;
		public uint uVipLevel;
		public uint uLevel;
		public string acRecordTime = System.String.Empty;
		public SeItemChangeData() {
		}
		public void ToStream(ProtocolWriter w) {
			w.Write(uAccountID);
			w.Write(uItemID);
			w.Write(uOldValue);
			w.Write(iDeltaValue);
			w.Write(uDataType);
			w.Write(uVipLevel);
			w.Write(uLevel);
			// acReason is declared among the numeric fields but travels in the trailing string
			// block, ahead of acExtParam and acRecordTime.
			w.WriteString(acReason, (ushort)500);
			w.WriteString(acExtParam, (ushort)500);
			w.WriteString(acRecordTime, (ushort)20);
		}
		public void FromStream(ProtocolReader r) {
			uAccountID = r.ReadUInt32();
			uItemID = r.ReadUInt32();
			uOldValue = r.ReadUInt32();
			iDeltaValue = r.ReadInt32();
			uDataType = r.ReadUInt32();
			uVipLevel = r.ReadUInt32();
			uLevel = r.ReadUInt32();
			acReason = r.ReadString((uint)500);
			acExtParam = r.ReadString((uint)500);
			acRecordTime = r.ReadString((uint)20);
		}
	}
	/// <summary>
	/// acHeroID is a string with a 16 limit between numeric fields. The record ends with a 20-limit
	/// acRecordTime, as do the monetary and item-change records.
	/// </summary>
	public class SeSkillData {
		public uint uAccountID;
		public uint uBarrierID;
		public uint uMapType;
		public uint uMapID;
		public string acHeroID = System.String.Empty;
		public uint uSkillID;
		public uint uSkillCnt;
		public string acRecordTime = System.String.Empty;
		public SeSkillData() {
		}
		public void ToStream(ProtocolWriter w) {
			w.Write(uAccountID);
			w.Write(uBarrierID);
			w.Write(uMapType);
			w.Write(uMapID);
			w.WriteString(acHeroID, (ushort)16);
			w.Write(uSkillID);
			w.Write(uSkillCnt);
			w.WriteString(acRecordTime, (ushort)20);
		}
		/// <summary>
		/// Reads the string acHeroID in the middle of the record. The three uints after it are
		/// found correctly only if ReadString consumes exactly what WriteString produced for the
		/// same 16 limit.
		/// </summary>
		public void FromStream(ProtocolReader r) {
			uAccountID = r.ReadUInt32();
			uBarrierID = r.ReadUInt32();
			uMapType = r.ReadUInt32();
			uMapID = r.ReadUInt32();
			acHeroID = r.ReadString((uint)16);
			uSkillID = r.ReadUInt32();
			uSkillCnt = r.ReadUInt32();
			acRecordTime = r.ReadString((uint)20);
		}
	}
}
