/*
 * Defines binary message records for a game protocol. Each record class writes its fields with
 * ToStream and reads them back with FromStream, in the same fixed order, through ProtocolWriter
 * and ProtocolReader. Composite records call their children's stream methods inline, so a
 * message's layout is its fields laid end to end. Every count that drives a read loop is checked
 * against the preallocated array before any element is read. The two abstract dispatchers read a
 * ProtocolHeader from raw bytes and switch on its ID. The chosen message class then seeks past the
 * header, decodes its payload and is passed to an overridable OnRecvProtocol handler.
 */
using System.IO;
using System.Runtime;
using System.Xml.Serialization;

namespace Protocol
{
	// @brief SeGameAddedInfo
	public class SeGameAddedInfo 
	{
		public int iLevel;
		public int iPvpExp;
		/// <summary>
		/// Number of leading auScienceID entries that go on the wire; FromStream accepts 0 through
		/// 256 and throws on anything else.
		/// </summary>
		public int iScienceCnt;
		public string acPlayerName = string.Empty;
		public uint[] auScienceID;
		/// <summary>
		/// Always exactly 8 values on the wire with no count prefix, unlike the Cnt-driven arrays;
		/// iArmyFeatures and iArmyRank follow the same rule.
		/// </summary>
		public int[] iArmyLevel;
		public int iPropCnt;
		public uint[] auPropID;
		public int[] iArmyFeatures;
		public int iMagicLevel;
		public int iHeroLevel;
		public int iSuperLevel;
		/// <summary>
		/// Declared int despite its prefix, so it is written and read as a signed 32-bit value,
		/// matching ReadInt32 in FromStream.
		/// </summary>
		public int uFriendUnitID;
		public int iFriendUnitLevel;
		public int iFriendUnitFeatures;
		public int iRelationCnt;
		public int[] aiRelationID;
		public int[] iArmyRank;
		/// <summary>
		/// These lengths are the capacities the range checks in FromStream compare against.
		/// FromStream reuses these arrays and fills only the first Cnt entries, so slots past the
		/// count keep whatever an earlier read or the caller left there.
		/// </summary>
		public SeGameAddedInfo()
		{
			auScienceID = new uint[256];
			iArmyLevel = new int[8];
			auPropID = new uint[64];
			iArmyFeatures = new int[8];
			aiRelationID = new int[8];
			iArmyRank = new int[8];
		}
		/// <summary>
		/// Nothing on the wire names a field, so this order must match FromStream exactly. Example:
		/// with iScienceCnt 3 and iPropCnt 0 it writes the name, iLevel, iPvpExp, the count 3,
		/// three science IDs, eight army levels, a zero prop count, no prop IDs, then eight
		/// features and the rest. The caller must keep each Cnt within its array's length because
		/// the loops index the arrays directly.
		/// </summary>
		public void ToStream( ProtocolWriter w )
		{
			w.WriteString(acPlayerName, 32);
			w.Write(iLevel);
			w.Write(iPvpExp);
			w.Write(iScienceCnt);
			for (int i=0;i<iScienceCnt;++i)
			{
				w.Write(auScienceID[i]);
			}
			for (int i=0;i<8;++i)
			{
				w.Write(iArmyLevel[i]);
			}
			w.Write(iPropCnt);
			for (int i=0;i<iPropCnt;++i)
			{
				w.Write(auPropID[i]);
			}
			for (int i=0;i<8;++i)
			{
				w.Write(iArmyFeatures[i]);
			}
			w.Write(iMagicLevel);
			w.Write(iHeroLevel);
			w.Write(iSuperLevel);
			w.Write(uFriendUnitID);
			w.Write(iFriendUnitLevel);
			w.Write(iFriendUnitFeatures);
			w.Write(iRelationCnt);
			for (int i=0;i<iRelationCnt;++i)
			{
				w.Write(aiRelationID[i]);
			}
			for (int i=0;i<8;++i)
			{
				w.Write(iArmyRank[i]);
			}
		}

		/// <summary>
		/// Fields are assigned as they are read, so if a count check throws, the fields before it
		/// already hold the new values and the ones after it keep the old values.
		/// </summary>
		public void FromStream( ProtocolReader r )
		{
			acPlayerName = r.ReadString(32);
			iLevel = r.ReadInt32();
			iPvpExp = r.ReadInt32();
			iScienceCnt = r.ReadInt32();
			// The check runs before any ID is read. A count of 300 throws InvalidDataException
			// with no auScienceID entry changed, and a count of 0 reads nothing.
			if (iScienceCnt < 0 || iScienceCnt > auScienceID.Length)
			{
				throw new InvalidDataException("iScienceCnt out of range: " + iScienceCnt);
			}
			for (int i=0;i<iScienceCnt;++i)
			{
				auScienceID[i] = r.ReadUInt32();
			}
			for (int i=0;i<8;++i)
			{
				iArmyLevel[i] = r.ReadInt32();
			}
			iPropCnt = r.ReadInt32();
			// Same rule for props, with a capacity of 64; a bad count is only found after the
			// science and army sections have been consumed.
			if (iPropCnt < 0 || iPropCnt > auPropID.Length)
			{
				throw new InvalidDataException("iPropCnt out of range: " + iPropCnt);
			}
			for (int i=0;i<iPropCnt;++i)
			{
				auPropID[i] = r.ReadUInt32();
			}
			for (int i=0;i<8;++i)
			{
				iArmyFeatures[i] = r.ReadInt32();
			}
			iMagicLevel = r.ReadInt32();
			iHeroLevel = r.ReadInt32();
			iSuperLevel = r.ReadInt32();
			uFriendUnitID = r.ReadInt32();
			iFriendUnitLevel = r.ReadInt32();
			iFriendUnitFeatures = r.ReadInt32();
			iRelationCnt = r.ReadInt32();
			// Relations have a capacity of 8; this is the last variable section, and the fixed 8
			// ranks follow it.
			if (iRelationCnt < 0 || iRelationCnt > aiRelationID.Length)
			{
				throw new InvalidDataException("iRelationCnt out of range: " + iRelationCnt);
			}
			for (int i=0;i<iRelationCnt;++i)
			{
				aiRelationID[i] = r.ReadInt32();
			}
			for (int i=0;i<8;++i)
			{
				iArmyRank[i] = r.ReadInt32();
			}
		}
	
	}

	// @brief SeGamePlayerInfo
	public class SeGamePlayerInfo 
	{
		public uint uPlayerID;
		public int iPlayerType;
		public uint uSkillUseCnt;
		public SeGameInit kInitData;
		public SeGameAddedInfo kAddedData;
		/// <summary>
		/// Both nested records are created up front, so FromStream can fill them in place without
		/// null checks.
		/// </summary>
		public SeGamePlayerInfo()
		{
			kInitData = new SeGameInit();
			kAddedData = new SeGameAddedInfo();
		}
		/// <summary>
		/// The three scalar fields come first, then the whole kInitData block, then kAddedData. The
		/// added info's position in the stream therefore depends on how much kInitData writes.
		/// </summary>
		public void ToStream( ProtocolWriter w )
		{
			w.Write(uPlayerID);
			w.Write(iPlayerType);
			w.Write(uSkillUseCnt);
			kInitData.ToStream(w);
			kAddedData.ToStream(w);
		}

		public void FromStream( ProtocolReader r )
		{
			uPlayerID = r.ReadUInt32();
			iPlayerType = r.ReadInt32();
			uSkillUseCnt = r.ReadUInt32();
			kInitData.FromStream(r);
			kAddedData.FromStream(r);
		}
	
	}

	// @brief SeGameCommand
	public class SeGameCommand 
	{
		/// <summary>
		/// Written and read but never used as a length: both stream methods always move all 128
		/// bytes of byData.
		/// </summary>
		public short sBytes;
		public byte[] byData;
		public SeGameCommand()
		{
			byData = new byte[128];
		}
		/// <summary>
		/// Example: with sBytes 5 this still writes the short followed by all 128 data bytes, so
		/// every command has the same encoded size.
		/// </summary>
		public void ToStream( ProtocolWriter w )
		{
			w.Write(sBytes);
			for (int i=0;i<128;++i)
			{
				w.Write(byData[i]);
			}
		}

		public void FromStream( ProtocolReader r )
		{
			sBytes = r.ReadInt16();
			for (int i=0;i<128;++i)
			{
				byData[i] = r.ReadByte();
			}
		}
	
	}

	// @brief SeClientData
	public class SeClientData 
	{
		public short sByteCnt;
		public byte[] abyData;
		public SeClientData()
		{
			abyData = new byte[256];
		}
		/// <summary>
		/// Unlike SeGameCommand, the count decides how many bytes are written; the caller must keep
		/// sByteCnt between 0 and 256.
		/// </summary>
		public void ToStream( ProtocolWriter w )
		{
			w.Write(sByteCnt);
			for (int i=0;i<sByteCnt;++i)
			{
				w.Write(abyData[i]);
			}
		}

		/// <summary>
		/// Example: sByteCnt 10 reads exactly ten bytes into abyData[0] through abyData[9]. A value
		/// of -1 or 257 throws before any data byte is consumed.
		/// </summary>
		public void FromStream( ProtocolReader r )
		{
			sByteCnt = r.ReadInt16();
			if (sByteCnt < 0 || sByteCnt > abyData.Length)
			{
				throw new InvalidDataException("sByteCnt out of range: " + sByteCnt);
			}
			for (int i=0;i<sByteCnt;++i)
			{
				abyData[i] = r.ReadByte();
			}
		}
	
	}

	// @brief SeToplistData
	public class SeToplistData 
	{
		public uint uAccountID;
		public uint uHeadID;
		public string acPlayerName = string.Empty;
		public int iLevel;
		public int iPvpExp;
		public int iValue;
		/// <summary>
		/// The name sits between uHeadID and iLevel as a 32-wide string field; the reader must use
		/// the same width or every later field shifts.
		/// </summary>
		public void ToStream( ProtocolWriter w )
		{
			w.Write(uAccountID);
			w.Write(uHeadID);
			w.WriteString(acPlayerName, 32);
			w.Write(iLevel);
			w.Write(iPvpExp);
			w.Write(iValue);
		}

		public void FromStream( ProtocolReader r )
		{
			uAccountID = r.ReadUInt32();
			uHeadID = r.ReadUInt32();
			acPlayerName = r.ReadString(32);
			iLevel = r.ReadInt32();
			iPvpExp = r.ReadInt32();
			iValue = r.ReadInt32();
		}
	
	}

	// @brief SeGamePvpAward
	public class SeGamePvpAward 
	{
		public uint uPlayerID;
		public int iCurExp;
		/// <summary>
		/// Two fixed fields, player ID then experience, read back in the same order.
		/// </summary>
		public void ToStream( ProtocolWriter w )
		{
			w.Write(uPlayerID);
			w.Write(iCurExp);
		}

		public void FromStream( ProtocolReader r )
		{
			uPlayerID = r.ReadUInt32();
			iCurExp = r.ReadInt32();
		}
	
	}

	// @brief SeItemView
	public class SeItemView 
	{
		public uint uItemID;
		public int iCount;
		/// <summary>
		/// Fixed pair of item ID and count; SeGameEndAward embeds these back to back after its
		/// count.
		/// </summary>
		public void ToStream( ProtocolWriter w )
		{
			w.Write(uItemID);
			w.Write(iCount);
		}

		public void FromStream( ProtocolReader r )
		{
			uItemID = r.ReadUInt32();
			iCount = r.ReadInt32();
		}
	
	}

	// @brief SeGameEndAward
	public class SeGameEndAward 
	{
		public uint uPlayerID;
		public int iResult;
		public int iPvpExp;
		public int iExp;
		public int iGold;
		public int iDiamond;
		public int iItemCnt;
		public SeItemView[] kItems;
		/// <summary>
		/// Slots start out null. ToStream needs the first iItemCnt slots filled by the caller,
		/// while FromStream creates any missing ones itself.
		/// </summary>
		public SeGameEndAward()
		{
			kItems = new SeItemView[32];
		}
		public void ToStream( ProtocolWriter w )
		{
			w.Write(uPlayerID);
			w.Write(iResult);
			w.Write(iPvpExp);
			w.Write(iExp);
			w.Write(iGold);
			w.Write(iDiamond);
			// iItemCnt is written before the items, so a reader can size its loop; it must not
			// exceed 32, the length of kItems.
			w.Write(iItemCnt);
			for (int i=0;i<iItemCnt;++i)
			{
				kItems[i].ToStream(w);
			}
		}

		public void FromStream( ProtocolReader r )
		{
			uPlayerID = r.ReadUInt32();
			iResult = r.ReadInt32();
			iPvpExp = r.ReadInt32();
			iExp = r.ReadInt32();
			iGold = r.ReadInt32();
			iDiamond = r.ReadInt32();
			iItemCnt = r.ReadInt32();
			if (iItemCnt < 0 || iItemCnt > kItems.Length)
			{
				throw new InvalidDataException("iItemCnt out of range: " + iItemCnt);
			}
			for (int i=0;i<iItemCnt;++i)
			{
				// Slots are created on first use and reused afterwards, so reading into the same
				// award object again overwrites the existing SeItemView instances.
				if( kItems[i] == null )
				{
					kItems[i] = new SeItemView();
				}
				kItems[i].FromStream(r);
			}
		}
	
	}

	// @brief SeFriendInfo
	public class SeFriendInfo 
	{
		public uint uAccountID;
		public string acPlayerName = string.Empty;
		public int iState;
		/// <summary>
		/// Account ID, 32-wide name, then state; the name width must match FromStream.
		/// </summary>
		public void ToStream( ProtocolWriter w )
		{
			w.Write(uAccountID);
			w.WriteString(acPlayerName, 32);
			w.Write(iState);
		}

		public void FromStream( ProtocolReader r )
		{
			uAccountID = r.ReadUInt32();
			acPlayerName = r.ReadString(32);
			iState = r.ReadInt32();
		}
	
	}

	// @brief SeTeamMemberInfo
	public class SeTeamMemberInfo 
	{
		public uint uDymcID;
		public uint uAccountID;
		public uint uHeadID;
		public string acPlayerName = string.Empty;
		public int iState;
		/// <summary>
		/// Three IDs, a 32-wide name, then state, in this order for both directions.
		/// </summary>
		public void ToStream( ProtocolWriter w )
		{
			w.Write(uDymcID);
			w.Write(uAccountID);
			w.Write(uHeadID);
			w.WriteString(acPlayerName, 32);
			w.Write(iState);
		}

		public void FromStream( ProtocolReader r )
		{
			uDymcID = r.ReadUInt32();
			uAccountID = r.ReadUInt32();
			uHeadID = r.ReadUInt32();
			acPlayerName = r.ReadString(32);
			iState = r.ReadInt32();
		}
	
	}

	// @brief SeTeamMemberDetail
	public class SeTeamMemberDetail 
	{
		public uint uDymcID;
		public int iPvpExp;
		public int iLevel;
		/// <summary>
		/// Three fixed fields; together with SeTeamMemberInfo, this is keyed by uDymcID.
		/// </summary>
		public void ToStream( ProtocolWriter w )
		{
			w.Write(uDymcID);
			w.Write(iPvpExp);
			w.Write(iLevel);
		}

		public void FromStream( ProtocolReader r )
		{
			uDymcID = r.ReadUInt32();
			iPvpExp = r.ReadInt32();
			iLevel = r.ReadInt32();
		}
	
	}

	// @brief SePvpRaceInfo
	public class SePvpRaceInfo 
	{
		public uint uPvpTime;
		public uint uDuration;
		public int iPlayerCnt;
		public int iSelfIndex;
		public SeGamePlayerInfo[] kPlayers;
		public SeGameEndAward[] kPlayerAwards;
		/// <summary>
		/// Both arrays hold 10 slots that start null, and one count, iPlayerCnt, governs both.
		/// </summary>
		public SePvpRaceInfo()
		{
			kPlayers = new SeGamePlayerInfo[10];
			kPlayerAwards = new SeGameEndAward[10];
		}
		/// <summary>
		/// All players are written first and then all awards, not interleaved. Example: iPlayerCnt
		/// 2 gives the four header fields, player 0, player 1, award 0, award 1. The first
		/// iPlayerCnt slots of both arrays must be filled.
		/// </summary>
		public void ToStream( ProtocolWriter w )
		{
			w.Write(uPvpTime);
			w.Write(uDuration);
			w.Write(iPlayerCnt);
			w.Write(iSelfIndex);
			for (int i=0;i<iPlayerCnt;++i)
			{
				kPlayers[i].ToStream(w);
			}
			for (int i=0;i<iPlayerCnt;++i)
			{
				kPlayerAwards[i].ToStream(w);
			}
		}

		public void FromStream( ProtocolReader r )
		{
			uPvpTime = r.ReadUInt32();
			uDuration = r.ReadUInt32();
			iPlayerCnt = r.ReadInt32();
			iSelfIndex = r.ReadInt32();
			// Both array lengths are checked because the single count drives both read loops.
			if (iPlayerCnt < 0 || iPlayerCnt > kPlayers.Length || iPlayerCnt > kPlayerAwards.Length)
			{
				throw new InvalidDataException("iPlayerCnt out of range: " + iPlayerCnt);
			}
			for (int i=0;i<iPlayerCnt;++i)
			{
				// Missing entries are created before reading, so the arrays can start empty;
				// existing objects are filled in place.
				if( kPlayers[i] == null )
				{
					kPlayers[i] = new SeGamePlayerInfo();
				}
				kPlayers[i].FromStream(r);
			}
			for (int i=0;i<iPlayerCnt;++i)
			{
				if( kPlayerAwards[i] == null )
				{
					kPlayerAwards[i] = new SeGameEndAward();
				}
				kPlayerAwards[i].FromStream(r);
			}
		}
	
	}

	// @brief SeBossDamageInfo
	public class SeBossDamageInfo 
	{
		public uint uAccountID;
		public uint uHeadID;
		public string acPlayerName = string.Empty;
		public int iDamage;
		public void ToStream( ProtocolWriter w )
		{
			w.Write(uAccountID);
			w.Write(uHeadID);
			w.WriteString(acPlayerName, 32);
			w.Write(iDamage);
		}

		public void FromStream( ProtocolReader r )
		{
			uAccountID = r.ReadUInt32();
			uHeadID = r.ReadUInt32();
			acPlayerName = r.ReadString(32);
			iDamage = r.ReadInt32();
		}
	
	}

	// @brief SeObjectInfo
	public class SeObjectInfo 
	{
		public uint uType;
		public uint uObjectID;
		public int iNum;
		public void ToStream( ProtocolWriter w )
		{
			w.Write(uType);
			w.Write(uObjectID);
			w.Write(iNum);
		}

		public void FromStream( ProtocolReader r )
		{
			uType = r.ReadUInt32();
			uObjectID = r.ReadUInt32();
			iNum = r.ReadInt32();
		}
	
	}

	// @brief SeVipGiftInfo
	public class SeVipGiftInfo 
	{
		public int iVipLevel;
		public int iState;
		public void ToStream( ProtocolWriter w )
		{
			w.Write(iVipLevel);
			w.Write(iState);
		}

		public void FromStream( ProtocolReader r )
		{
			iVipLevel = r.ReadInt32();
			iState = r.ReadInt32();
		}
	
	}

	// @brief SePlayerTempData
	public class SePlayerTempData 
	{
		public int iNum;
		public void ToStream( ProtocolWriter w )
		{
			// A single int is the whole record.
			w.Write(iNum);
		}

		public void FromStream( ProtocolReader r )
		{
			iNum = r.ReadInt32();
		}
	
	}

	// @brief SePlayerBriefInfo
	public class SePlayerBriefInfo 
	{
		public uint uAccountID;
		public uint uHeadID;
		public string acPlayerName = string.Empty;
		public int iExp;
		public int iLevel;
		/// <summary>
		/// The name is a 64-wide field here, unlike the 32-wide names in the other records, and
		/// FromStream must use the same width.
		/// </summary>
		public void ToStream( ProtocolWriter w )
		{
			w.Write(uAccountID);
			w.Write(uHeadID);
			w.WriteString(acPlayerName, 64);
			w.Write(iExp);
			w.Write(iLevel);
		}

		public void FromStream( ProtocolReader r )
		{
			uAccountID = r.ReadUInt32();
			uHeadID = r.ReadUInt32();
			acPlayerName = r.ReadString(64);
			iExp = r.ReadInt32();
			iLevel = r.ReadInt32();
		}
	
	}
	// @brief SeGameCmdRecord
	public class SeGameCmdRecord 
	{
		public uint dwPlayerID;
		public int iFrame;
		public SeGameCommand kPackage;
		public SeGameCmdRecord()
		{
			kPackage = new SeGameCommand();
		}
		/// <summary>
		/// SeGameCommand always writes its full 128-byte block, so the record's encoded size does
		/// not vary with the command's sBytes.
		/// </summary>
		public void ToStream( ProtocolWriter w )
		{
			w.Write(dwPlayerID);
			w.Write(iFrame);
			kPackage.ToStream(w);
		}

		public void FromStream( ProtocolReader r )
		{
			dwPlayerID = r.ReadUInt32();
			iFrame = r.ReadInt32();
			kPackage.FromStream(r);
		}
	
	}
	// @brief SeDeviceInfo
	public class SeDeviceInfo 
	{
		public string acMachineType = string.Empty;
		public string acMachineID = string.Empty;
		public string acSysVersion = string.Empty;
		public string acNetOperator = string.Empty;
		public string acNetEnvironment = string.Empty;
		public string acPackageOrigin = string.Empty;
		public string acAccountOrigin = string.Empty;
		/// <summary>
		/// The field widths are 32, 16, 16, 16, 16, 32 and 32 in this order. Changing one width
		/// moves every later field, so the reader must be changed to match.
		/// </summary>
		public void ToStream( ProtocolWriter w )
		{
			w.WriteString(acMachineType, 32);
			w.WriteString(acMachineID, 16);
			w.WriteString(acSysVersion, 16);
			w.WriteString(acNetOperator, 16);
			w.WriteString(acNetEnvironment, 16);
			w.WriteString(acPackageOrigin, 32);
			w.WriteString(acAccountOrigin, 32);
		}

		public void FromStream( ProtocolReader r )
		{
			acMachineType = r.ReadString(32);
			acMachineID = r.ReadString(16);
			acSysVersion = r.ReadString(16);
			acNetOperator = r.ReadString(16);
			acNetEnvironment = r.ReadString(16);
			acPackageOrigin = r.ReadString(32);
			acAccountOrigin = r.ReadString(32);
		}
	
	}

	/// <summary>
	/// Subclasses override only the OnRecvProtocol overloads they need. The defaults are empty, so
	/// any other message that arrives is decoded and then dropped.
	/// </summary>
	public abstract class SeRAProtocol
	{
		/// <summary>
		/// The header is parsed from the raw array only to choose the message type. Decoding uses a
		/// separate reader over a new MemoryStream on the same bytes, and each message's FromStream
		/// seeks to ProtocolHeader.HeadSize, so the reader's starting position does not matter.
		/// Unknown IDs return false without decoding. Known ones return true after the handler
		/// returns, and any exception from decoding propagates to the caller before the handler
		/// runs.
		/// </summary>
		public bool ProcessData(byte[] bytes)
		{
			ProtocolHeader kHeader = new ProtocolHeader(bytes);
			ProtocolReader r = new ProtocolReader(new MemoryStream(bytes));
			// A new message type needs a case here, its class and an OnRecvProtocol overload, or
			// its ID falls to the default and yields false.
			switch ((SeRACmd)kHeader.ID)
			{
				case SeRACmd.CMD_RA_USECARD:
					SeRA_UseCard kNtfUseCard = new SeRA_UseCard();
					kNtfUseCard.FromStream(r);
					OnRecvProtocol(kNtfUseCard);
					break;
				case SeRACmd.CMD_RA_LEVELUPCARD:
					SeRA_LevelUpCard kNtfLevelUpCard = new SeRA_LevelUpCard();
					kNtfLevelUpCard.FromStream(r);
					OnRecvProtocol(kNtfLevelUpCard);
					break;
				case SeRACmd.CMD_RA_USEMAGICPOS:
					SeRA_UseMagicPos kNtfUseMagicPos = new SeRA_UseMagicPos();
					kNtfUseMagicPos.FromStream(r);
					OnRecvProtocol(kNtfUseMagicPos);
					break;
				case SeRACmd.CMD_RA_USEMAGICTARGET:
					SeRA_UseMagicTarget kNtfUseMagicTarget = new SeRA_UseMagicTarget();
					kNtfUseMagicTarget.FromStream(r);
					OnRecvProtocol(kNtfUseMagicTarget);
					break;
				case SeRACmd.CMD_RA_USEHERO:
					SeRA_UseHero kNtfUseHero = new SeRA_UseHero();
					kNtfUseHero.FromStream(r);
					OnRecvProtocol(kNtfUseHero);
					break;
				case SeRACmd.CMD_RA_CANCELMAGIC:
					SeRA_CancelMagic kNtfCancelMagic = new SeRA_CancelMagic();
					kNtfCancelMagic.FromStream(r);
					OnRecvProtocol(kNtfCancelMagic);
					break;
				case SeRACmd.CMD_RA_SHOPPING:
					SeRA_Shopping kNtfShopping = new SeRA_Shopping();
					kNtfShopping.FromStream(r);
					OnRecvProtocol(kNtfShopping);
					break;
				case SeRACmd.CMD_RA_USESUPERUNIT:
					SeRA_UseSuperUnit kNtfUseSuperUnit = new SeRA_UseSuperUnit();
					kNtfUseSuperUnit.FromStream(r);
					OnRecvProtocol(kNtfUseSuperUnit);
					break;
				case SeRACmd.CMD_RA_USEFRIENDHELP:
					SeRA_UseFriendHelp kNtfUseFriendHelp = new SeRA_UseFriendHelp();
					kNtfUseFriendHelp.FromStream(r);
					OnRecvProtocol(kNtfUseFriendHelp);
					break;
				case SeRACmd.CMD_RA_HEROREBORN:
					SeRA_HeroReborn kNtfHeroReborn = new SeRA_HeroReborn();
					kNtfHeroReborn.FromStream(r);
					OnRecvProtocol(kNtfHeroReborn);
					break;
				case SeRACmd.CMD_RA_USEHEROSKILL:
					SeRA_UseHeroSkill kNtfUseHeroSkill = new SeRA_UseHeroSkill();
					kNtfUseHeroSkill.FromStream(r);
					OnRecvProtocol(kNtfUseHeroSkill);
					break;
				case SeRACmd.CMD_RA_UPGRADEGOLDLEVEL:
					SeRA_UpgradeGoldLevel kNtfUpgradeGoldLevel = new SeRA_UpgradeGoldLevel();
					kNtfUpgradeGoldLevel.FromStream(r);
					OnRecvProtocol(kNtfUpgradeGoldLevel);
					break;
				default:
					return false;
			}
			return true;
		}
		/// <summary>
		/// Overload resolution uses the static type of the decoded message, so each case calls the
		/// matching handler.
		/// </summary>
		public virtual void OnRecvProtocol(SeRA_UseCard data) { } 
		public virtual void OnRecvProtocol(SeRA_LevelUpCard data) { } 
		public virtual void OnRecvProtocol(SeRA_UseMagicPos data) { } 
		public virtual void OnRecvProtocol(SeRA_UseMagicTarget data) { } 
		public virtual void OnRecvProtocol(SeRA_UseHero data) { } 
		public virtual void OnRecvProtocol(SeRA_CancelMagic data) { } 
		public virtual void OnRecvProtocol(SeRA_Shopping data) { } 
		public virtual void OnRecvProtocol(SeRA_UseSuperUnit data) { } 
		public virtual void OnRecvProtocol(SeRA_UseFriendHelp data) { } 
		public virtual void OnRecvProtocol(SeRA_HeroReborn data) { } 
		public virtual void OnRecvProtocol(SeRA_UseHeroSkill data) { } 
		public virtual void OnRecvProtocol(SeRA_UpgradeGoldLevel data) { } 
	}

	public class SeRA_UseCard: IProtocol
	{
		public int iCmd;
		public SeRA_UseCard()
		{
			kHeader = new ProtocolHeader((ushort)SeRACmd.CMD_RA_USECARD);
		}
		/// <summary>
		/// The header is written as ID then Flag, followed by the payload. FromStream skips
		/// HeadSize bytes instead of reading these back, so the two values must span exactly
		/// HeadSize for the payload to line up.
		/// </summary>
		public override void ToStream(ProtocolWriter w)
		{
			w.Write(kHeader.ID);
			w.Write(kHeader.Flag);
			w.Write(iCmd);
		}
		public override void FromStream(ProtocolReader r)
		{
			// The seek is from the beginning of the stream, so it needs a seekable stream that
			// starts at the message's header, as the MemoryStream built in ProcessData does.
			r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
			iCmd = r.ReadInt32();
		}
	}
	public class SeRA_LevelUpCard: IProtocol
	{
		public int iCardIndex;
		public int iLevel;
		public SeRA_LevelUpCard()
		{
			kHeader = new ProtocolHeader((ushort)SeRACmd.CMD_RA_LEVELUPCARD);
		}
		public override void ToStream(ProtocolWriter w)
		{
			w.Write(kHeader.ID);
			w.Write(kHeader.Flag);
			w.Write(iCardIndex);
			w.Write(iLevel);
		}
		public override void FromStream(ProtocolReader r)
		{
			r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
			// The payload order is card index then level, matching ToStream.
			iCardIndex = r.ReadInt32();
			iLevel = r.ReadInt32();
		}
	}
	public class SeRA_UseMagicPos: IProtocol
	{
		public int iX;
		public int iY;
		public SeRA_UseMagicPos()
		{
			kHeader = new ProtocolHeader((ushort)SeRACmd.CMD_RA_USEMAGICPOS);
		}
		public override void ToStream(ProtocolWriter w)
		{
			w.Write(kHeader.ID);
			w.Write(kHeader.Flag);
			w.Write(iX);
			w.Write(iY);
		}
		public override void FromStream(ProtocolReader r)
		{
			// The payload is two ints, x then y; SeRA_UseHero uses the same layout under a
			// different command ID.
			r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
			iX = r.ReadInt32();
			iY = r.ReadInt32();
		}
	}
	public class SeRA_UseMagicTarget: IProtocol
	{
		/// <summary>
		/// The unit ID is 64 bits, so it is written as a long and read with ReadInt64.
		/// </summary>
		public long iUnitID;
		public SeRA_UseMagicTarget()
		{
			kHeader = new ProtocolHeader((ushort)SeRACmd.CMD_RA_USEMAGICTARGET);
		}
		public override void ToStream(ProtocolWriter w)
		{
			w.Write(kHeader.ID);
			w.Write(kHeader.Flag);
			w.Write(iUnitID);
		}
		public override void FromStream(ProtocolReader r)
		{
			r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
			iUnitID = r.ReadInt64();
		}
	}
	public class SeRA_UseHero: IProtocol
	{
		public int iX;
		public int iY;
		public SeRA_UseHero()
		{
			kHeader = new ProtocolHeader((ushort)SeRACmd.CMD_RA_USEHERO);
		}
		public override void ToStream(ProtocolWriter w)
		{
			w.Write(kHeader.ID);
			w.Write(kHeader.Flag);
			w.Write(iX);
			w.Write(iY);
		}
		public override void FromStream(ProtocolReader r)
		{
			r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
			iX = r.ReadInt32();
			iY = r.ReadInt32();
		}
	}
	public class SeRA_CancelMagic: IProtocol
	{
		/// <summary>
		/// Header-only message: ToStream writes just ID and Flag, and FromStream only seeks past
		/// them.
		/// </summary>
		public SeRA_CancelMagic()
		{
			kHeader = new ProtocolHeader((ushort)SeRACmd.CMD_RA_CANCELMAGIC);
		}
		public override void ToStream(ProtocolWriter w)
		{
			w.Write(kHeader.ID);
			w.Write(kHeader.Flag);
		}
		public override void FromStream(ProtocolReader r)
		{
			r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
		}
	}
	public class SeRA_Shopping: IProtocol
	{
		public int uScienceID;
		public SeRA_Shopping()
		{
			kHeader = new ProtocolHeader((ushort)SeRACmd.CMD_RA_SHOPPING);
		}
		public override void ToStream(ProtocolWriter w)
		{
			w.Write(kHeader.ID);
			w.Write(kHeader.Flag);
			w.Write(uScienceID);
		}
		public override void FromStream(ProtocolReader r)
		{
			r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
			// The field is declared int despite its prefix, so it is read with ReadInt32.
			uScienceID = r.ReadInt32();
		}
	}
	public class SeRA_UseSuperUnit: IProtocol
	{
		/// <summary>
		/// Header-only, like SeRA_CancelMagic; the command ID alone is the whole message, and the
		/// same holds for the four classes below.
		/// </summary>
		public SeRA_UseSuperUnit()
		{
			kHeader = new ProtocolHeader((ushort)SeRACmd.CMD_RA_USESUPERUNIT);
		}
		public override void ToStream(ProtocolWriter w)
		{
			w.Write(kHeader.ID);
			w.Write(kHeader.Flag);
		}
		public override void FromStream(ProtocolReader r)
		{
			r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
		}
	}
	public class SeRA_UseFriendHelp: IProtocol
	{
		public SeRA_UseFriendHelp()
		{
			kHeader = new ProtocolHeader((ushort)SeRACmd.CMD_RA_USEFRIENDHELP);
		}
		public override void ToStream(ProtocolWriter w)
		{
			w.Write(kHeader.ID);
			w.Write(kHeader.Flag);
		}
		public override void FromStream(ProtocolReader r)
		{
			r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
		}
	}
	public class SeRA_HeroReborn: IProtocol
	{
		public SeRA_HeroReborn()
		{
			kHeader = new ProtocolHeader((ushort)SeRACmd.CMD_RA_HEROREBORN);
		}
		public override void ToStream(ProtocolWriter w)
		{
			w.Write(kHeader.ID);
			w.Write(kHeader.Flag);
		}
		public override void FromStream(ProtocolReader r)
		{
			r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
		}
	}
	public class SeRA_UseHeroSkill: IProtocol
	{
		public SeRA_UseHeroSkill()
		{
			kHeader = new ProtocolHeader((ushort)SeRACmd.CMD_RA_USEHEROSKILL);
		}
		public override void ToStream(ProtocolWriter w)
		{
			w.Write(kHeader.ID);
			w.Write(kHeader.Flag);
		}
		public override void FromStream(ProtocolReader r)
		{
			r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
		}
	}
	public class SeRA_UpgradeGoldLevel: IProtocol
	{
		public SeRA_UpgradeGoldLevel()
		{
			kHeader = new ProtocolHeader((ushort)SeRACmd.CMD_RA_UPGRADEGOLDLEVEL);
		}
		public override void ToStream(ProtocolWriter w)
		{
			w.Write(kHeader.ID);
			w.Write(kHeader.Flag);
		}
		public override void FromStream(ProtocolReader r)
		{
			r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
		}
	}

	/// <summary>
	/// Same dispatch pattern as SeRAProtocol, keyed by SeSCCmd. Handlers that are not overridden
	/// leave decoded messages unused.
	/// </summary>
	public abstract class SeSCProtocol
	{
		/// <summary>
		/// Works like SeRAProtocol.ProcessData. It returns false only for IDs with no case, and
		/// decoding errors such as an out-of-range count propagate as exceptions before any handler
		/// runs.
		/// </summary>
		public bool ProcessData(byte[] bytes)
		{
			ProtocolHeader kHeader = new ProtocolHeader(bytes);
			ProtocolReader r = new ProtocolReader(new MemoryStream(bytes));
			switch ((SeSCCmd)kHeader.ID)
			{
				case SeSCCmd.CMD_SC_TOPLIST:
					SeSC_Toplist kNtfToplist = new SeSC_Toplist();
					kNtfToplist.FromStream(r);
					OnRecvProtocol(kNtfToplist);
					break;
				case SeSCCmd.CMD_SC_FRIENDLIST:
					SeSC_FriendList kNtfFriendList = new SeSC_FriendList();
					kNtfFriendList.FromStream(r);
					OnRecvProtocol(kNtfFriendList);
					break;
				case SeSCCmd.CMD_SC_ADDFRIENDREQUEST:
					SeSC_AddFriendRequest kNtfAddFriendRequest = new SeSC_AddFriendRequest();
					kNtfAddFriendRequest.FromStream(r);
					OnRecvProtocol(kNtfAddFriendRequest);
					break;
				case SeSCCmd.CMD_SC_FRIENDADDNTF:
					SeSC_FriendAddNtf kNtfFriendAddNtf = new SeSC_FriendAddNtf();
					kNtfFriendAddNtf.FromStream(r);
					OnRecvProtocol(kNtfFriendAddNtf);
					break;
				case SeSCCmd.CMD_SC_FRIENDADDREJECTNTF:
					SeSC_FriendAddRejectNtf kNtfFriendAddRejectNtf = new SeSC_FriendAddRejectNtf();
					kNtfFriendAddRejectNtf.FromStream(r);
					OnRecvProtocol(kNtfFriendAddRejectNtf);
					break;
				case SeSCCmd.CMD_SC_FRIENDDELETENTF:
					SeSC_FriendDeleteNtf kNtfFriendDeleteNtf = new SeSC_FriendDeleteNtf();
					kNtfFriendDeleteNtf.FromStream(r);
					OnRecvProtocol(kNtfFriendDeleteNtf);
					break;
				case SeSCCmd.CMD_SC_FRIENDSTATENTF:
					SeSC_FriendStateNtf kNtfFriendStateNtf = new SeSC_FriendStateNtf();
					kNtfFriendStateNtf.FromStream(r);
					OnRecvProtocol(kNtfFriendStateNtf);
					break;
				case SeSCCmd.CMD_SC_NOTIFYERROR:
					SeSC_NotifyError kNtfNotifyError = new SeSC_NotifyError();
					kNtfNotifyError.FromStream(r);
					OnRecvProtocol(kNtfNotifyError);
					break;
				case SeSCCmd.CMD_SC_QUERYPLAYERINFO:
					SeSC_QueryPlayerInfo kNtfQueryPlayerInfo = new SeSC_QueryPlayerInfo();
					kNtfQueryPlayerInfo.FromStream(r);
					OnRecvProtocol(kNtfQueryPlayerInfo);
					break;
				case SeSCCmd.CMD_SC_TYPETOPLIST:
					SeSC_TypeToplist kNtfTypeToplist = new SeSC_TypeToplist();
					kNtfTypeToplist.FromStream(r);
					OnRecvProtocol(kNtfTypeToplist);
					break;
				case SeSCCmd.CMD_SC_CHALLENGEBOSSINFO:
					SeSC_ChallengeBossInfo kNtfChallengeBossInfo = new SeSC_ChallengeBossInfo();
					kNtfChallengeBossInfo.FromStream(r);
					OnRecvProtocol(kNtfChallengeBossInfo);
					break;
				case SeSCCmd.CMD_SC_QUERYSELFTOPLISTBYTYPE:
					SeSC_QuerySelfToplistByType kNtfQuerySelfToplistByType = new SeSC_QuerySelfToplistByType();
					kNtfQuerySelfToplistByType.FromStream(r);
					OnRecvProtocol(kNtfQuerySelfToplistByType);
					break;
				case SeSCCmd.CMD_SC_CURLEAGUEINFONTF:
					SeSC_CurLeagueInfoNtf kNtfCurLeagueInfoNtf = new SeSC_CurLeagueInfoNtf();
					kNtfCurLeagueInfoNtf.FromStream(r);
					OnRecvProtocol(kNtfCurLeagueInfoNtf);
					break;
				// Unrecognised IDs are reported through the return value rather than an exception,
				// and nothing is read from the stream.
				default:
					return false;
			}
			return true;
		}
		public virtual void OnRecvProtocol(SeSC_Toplist data) { } 
		public virtual void OnRecvProtocol(SeSC_FriendList data) { } 
		public virtual void OnRecvProtocol(SeSC_AddFriendRequest data) { } 
		public virtual void OnRecvProtocol(SeSC_FriendAddNtf data) { } 
		public virtual void OnRecvProtocol(SeSC_FriendAddRejectNtf data) { } 
		public virtual void OnRecvProtocol(SeSC_FriendDeleteNtf data) { } 
		public virtual void OnRecvProtocol(SeSC_FriendStateNtf data) { } 
		public virtual void OnRecvProtocol(SeSC_NotifyError data) { } 
		public virtual void OnRecvProtocol(SeSC_QueryPlayerInfo data) { } 
		public virtual void OnRecvProtocol(SeSC_TypeToplist data) { } 
		public virtual void OnRecvProtocol(SeSC_ChallengeBossInfo data) { } 
		public virtual void OnRecvProtocol(SeSC_QuerySelfToplistByType data) { } 
		public virtual void OnRecvProtocol(SeSC_CurLeagueInfoNtf data) { } 
	}

	public class SeSC_Toplist: IProtocol
	{
		public int iPlayerCnt;
		public SeToplistData[] kPlayers;
		/// <summary>
		/// Capacity is 100 entries, all null until a read fills them or the caller assigns them.
		/// </summary>
		public SeSC_Toplist()
		{
			kHeader = new ProtocolHeader((ushort)SeSCCmd.CMD_SC_TOPLIST);
			kPlayers = new SeToplistData[100];
		}
		/// <summary>
		/// The caller must keep iPlayerCnt between 0 and 100 and fill that many leading slots,
		/// since the loop calls ToStream on each one.
		/// </summary>
		public override void ToStream(ProtocolWriter w)
		{
			w.Write(kHeader.ID);
			w.Write(kHeader.Flag);
			w.Write(iPlayerCnt);
			for (int i=0;i<iPlayerCnt;++i)
			{
				kPlayers[i].ToStream(w);
			}
		}
		public override void FromStream(ProtocolReader r)
		{
			r.BaseStream.Seek(ProtocolHeader.HeadSize, System.IO.SeekOrigin.Begin);
			iPlayerCnt = r.ReadInt32();
			// Example: a count of 101 throws before any entry is read, and a count of 0 leaves
			// kPlayers untouched.
			if (iPlayerCnt < 0 || iPlayerCnt > kPlayers.Length)
			{
				throw new InvalidDataException("iPlayerCnt out of range: " + iPlayerCnt);
			}
			for (int i=0;i<iPlayerCnt;++i)
			{
				// Entries are created only as needed and reused on later reads, so decoding into
				// the same message again overwrites the existing objects.
				if( kPlayers[i] == null )
				{
					kPlayers[i] = new SeToplistData();
				}
				kPlayers[i].FromStream(r);
			}
		}
	}
}
