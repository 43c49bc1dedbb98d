/*
 * Parses a unit table from XML text into Unit rows and serves them either by position or by a
 * packed integer key. UnitConfig.Load reads each element under root and converts its attributes,
 * one field at a time, into a new Unit. It then appends the row to a list and records it in a
 * dictionary keyed by uID. Both collections hold the same Unit instances and grow with every Load
 * call, and nothing in this class clears them. At and GetSize read the list and Get reads the
 * dictionary, so each of them only sees rows from Load calls made before it.
 */
using UnityEngine;
using System;
using System.Text;
using System.Xml;


namespace Table
{
	/// <summary>
	/// One row of the unit table. Unread attributes default to 0, 0.0f or an empty string, and
	/// uScienceID is never null after Load.
	/// </summary>
	public class Unit
	{
		/// <summary>
		/// Packed key built from the four UTF-8 bytes of the uID attribute. It can be negative when
		/// the first byte is 0x80 or higher.
		/// </summary>
		public int uID;

		/// <summary>
		/// Missing and empty attributes both give an empty string here, so the two cases cannot be
		/// told apart afterwards.
		/// </summary>
		public string sName;

		public string sSearchName;

		public string sDesc;

		public int iAttackDis;

		public int iAttackNum;

		public int iAttackExtraDis;

		public int iAttackCD;

		public int iAttackAnimationPoint;

		public int iAttackAnimationTime;

		public int iStartAttackDuration;

		public int iStopAttackDuration;

		public int iHp;

		public int iMoveSpeed;

		public int iBasicSkillID;

		public int iSkillTypeID;

		public int iNeedMoney;

		public int iSpawnPriority;

		public int iDeathMoney;

		public int iPosX;

		public int iPosY;

		public float fFace;

		public int iCollision;

		public int iUnitRace;

		/// <summary>
		/// Packed from four UTF-8 bytes like uID, not parsed as a decimal number.
		/// </summary>
		public int iBaseUnitTypeID;

		public int iAttackNumUp;

		public int iHpUp;

		public int iMoveSpeedUp;

		public string sUnitMissile;

		public int iMissileSpeed;

		public int iMissileHeight;

		public string sUnitHit;

		public string sUnitDamage;

		public int iAddToAllSeat;

		/// <summary>
		/// Parsed with uint.Parse, so a negative value throws OverflowException rather than
		/// FormatException.
		/// </summary>
		public uint uUnlockItemID;

		/// <summary>
		/// Despite its prefix, this is an int parsed with int.Parse, so a negative value such as
		/// "-1" is accepted, unlike uUnlockItemID.
		/// </summary>
		public int uUnlockItemNum;

		public int iUnitMoveType;

		/// <summary>
		/// Filled from a '|'-separated list of unsigned integers.
		/// </summary>
		public System.Collections.Generic.List<uint> uScienceID;

		public int iUnlockDiamond;

		public uint uBreakItemID;

		public int iBreakItemNum;

		public string sIcon;

		public int iPlayerOwn;

		public int iUnitType;

		public string sUnitLocation;

		public int iIsRange;

		public string sModelFile;

		public int iModelScale;

		public float fMoveStep;

		public int iModelShowHeight;

		public float fCameraMoveY;

		public float fCameraMoveZ;

		public float fModelcamerax;

		public float fModelcameray;

		public float fModelcameraz;

		public float fModelPositionx;

		public float fModelPositiony;

		public float fModelPositionz;

		public string sAtkSound;

		public string sImpSound;

		public string sDeathSound;

		public string sBuildSound;

		public int iUnitSound;

		public string sShowSound;

		public int iShowSound;

		public int iAttSoundTrigger;

		public int iImpSoundTrigger;

		public int iDeathSoundTrigger;

		public int iSoundPlayNum;

		public int iNeedPopulation;

		public string sDeathEffect;

		public int iDeathPower;

		public int iBattlePower;

		public int iReleaseMapID;

		public string sBattleEffect;

		public int iShowSuper;

		public int iInitRank;
	}
	/// <summary>
	/// Loads the unit table, read by position or looked up by the packed uID.
	/// </summary>
	public class UnitConfig
	{
		/// <summary>
		/// Every parsed row in document order, appended across all Load calls, including rows whose
		/// uID repeats an earlier one.
		/// </summary>
		private System.Collections.Generic.List<Unit> m_kDatas = new System.Collections.Generic.List<Unit>();
		/// <summary>
		/// Holds only the first row seen for each packed uID, and shares its instances with
		/// m_kDatas.
		/// </summary>
		private System.Collections.Generic.Dictionary<int, Unit> m_kMapDatas = new System.Collections.Generic.Dictionary<int, Unit>();
		#region IConfig implementation
		
		/// <summary>
		/// A fixed name that does not depend on what has been loaded.
		/// </summary>
		public string GetXmlName()
		{
			return "Unit";
		}
		
		/// <summary>
		/// Appends to any earlier load and always returns true. The first bad numeric value throws,
		/// and rows already parsed stay added. A non-element child of root throws
		/// InvalidCastException.
		/// </summary>
		public bool Load(string text)
		{
			// A fresh document on each call, so only the parsed rows outlive the call, not the XML
			// itself.
			XmlDocument xmlDoc = new XmlDocument();
			// External entities and DTD references in the text are not resolved.
			xmlDoc.XmlResolver = null;
			
			// Malformed text throws XmlException here, before any row is added, so such a call
			// leaves both collections unchanged.
			xmlDoc.LoadXml(text);
			
			// The text must have a "root" element, or a null result is dereferenced here.
			XmlNodeList nodeList = xmlDoc.SelectSingleNode("root").ChildNodes;
			
			// The element names are not checked, so any element directly under root becomes a row.
			foreach (XmlElement xmlNode in nodeList)
			{
				// The row is built in full before it is stored, so if an attribute throws partway
				// through, this row is never added.
				Unit cell = new Unit();
				{
					// uID must be exactly four UTF-8 bytes, packed big-endian. For example, "ABCD"
					// becomes 0x41424344. Other lengths, including an empty or missing value, give
					// 0, so all such units collide on key 0.
					byte[] by = System.Text.Encoding.UTF8.GetBytes (xmlNode.Attributes ["uID"] == null ? "" : xmlNode.Attributes ["uID"].Value);
					// The check counts bytes, not characters. "éé" is two characters but four
					// bytes and is accepted, while "ABCDE" is five bytes and falls back to 0.
					if (by.Length == 4)
					{
						// Each byte is widened to int before shifting, so by[0] lands in the sign
						// bit. For example, "éAB" gives the bytes C3 A9 41 42, which pack to
						// 0xC3A94142, a negative int.
						cell.uID = (int)(0
                            | (((int)by[0]) << 24)
							| (((int)by[1]) << 16)
							| (((int)by[2]) << 8)
							| (((int)by[3]) << 0)
						);
					}
					else
					{
						// Matches the field's default, and Get(0) then finds the first such row.
						cell.uID = 0;
					}
				}
				cell.sName = xmlNode.Attributes ["sName"] == null ? string.Empty : xmlNode.Attributes ["sName"].Value ; 
				cell.sSearchName = xmlNode.Attributes ["sSearchName"] == null ? string.Empty : xmlNode.Attributes ["sSearchName"].Value ; 
				cell.sDesc = xmlNode.Attributes ["sDesc"] == null ? string.Empty : xmlNode.Attributes ["sDesc"].Value ; 
				// Integer fields: a missing attribute gives 0, and a present but non-numeric value
				// throws FormatException.
				cell.iAttackDis = xmlNode.Attributes ["iAttackDis"] == null ? 0 : int.Parse(xmlNode.Attributes ["iAttackDis"].Value);
				// These fields use int.Parse with the current culture, unlike the float fields.
				// Leading or trailing whitespace and a leading sign are accepted, and a value
				// beyond the int range throws OverflowException.
				cell.iAttackNum = xmlNode.Attributes ["iAttackNum"] == null ? 0 : int.Parse(xmlNode.Attributes ["iAttackNum"].Value);
				cell.iAttackExtraDis = xmlNode.Attributes ["iAttackExtraDis"] == null ? 0 : int.Parse(xmlNode.Attributes ["iAttackExtraDis"].Value);
				cell.iAttackCD = xmlNode.Attributes ["iAttackCD"] == null ? 0 : int.Parse(xmlNode.Attributes ["iAttackCD"].Value);
				cell.iAttackAnimationPoint = xmlNode.Attributes ["iAttackAnimationPoint"] == null ? 0 : int.Parse(xmlNode.Attributes ["iAttackAnimationPoint"].Value);
				cell.iAttackAnimationTime = xmlNode.Attributes ["iAttackAnimationTime"] == null ? 0 : int.Parse(xmlNode.Attributes ["iAttackAnimationTime"].Value);
				cell.iStartAttackDuration = xmlNode.Attributes ["iStartAttackDuration"] == null ? 0 : int.Parse(xmlNode.Attributes ["iStartAttackDuration"].Value);
				cell.iStopAttackDuration = xmlNode.Attributes ["iStopAttackDuration"] == null ? 0 : int.Parse(xmlNode.Attributes ["iStopAttackDuration"].Value);
				// A present but empty value such as iHp="" throws FormatException, unlike a
				// missing attribute, which gives 0.
				cell.iHp = xmlNode.Attributes ["iHp"] == null ? 0 : int.Parse(xmlNode.Attributes ["iHp"].Value);
				cell.iMoveSpeed = xmlNode.Attributes ["iMoveSpeed"] == null ? 0 : int.Parse(xmlNode.Attributes ["iMoveSpeed"].Value);
				cell.iBasicSkillID = xmlNode.Attributes ["iBasicSkillID"] == null ? 0 : int.Parse(xmlNode.Attributes ["iBasicSkillID"].Value);
				cell.iSkillTypeID = xmlNode.Attributes ["iSkillTypeID"] == null ? 0 : int.Parse(xmlNode.Attributes ["iSkillTypeID"].Value);
				cell.iNeedMoney = xmlNode.Attributes ["iNeedMoney"] == null ? 0 : int.Parse(xmlNode.Attributes ["iNeedMoney"].Value);
				cell.iSpawnPriority = xmlNode.Attributes ["iSpawnPriority"] == null ? 0 : int.Parse(xmlNode.Attributes ["iSpawnPriority"].Value);
				cell.iDeathMoney = xmlNode.Attributes ["iDeathMoney"] == null ? 0 : int.Parse(xmlNode.Attributes ["iDeathMoney"].Value);
				cell.iPosX = xmlNode.Attributes ["iPosX"] == null ? 0 : int.Parse(xmlNode.Attributes ["iPosX"].Value);
				cell.iPosY = xmlNode.Attributes ["iPosY"] == null ? 0 : int.Parse(xmlNode.Attributes ["iPosY"].Value);
				// Float fields are parsed with the invariant culture, so a dot is always the
				// decimal separator.
				cell.fFace = xmlNode.Attributes ["fFace"] == null ? 0.0f : float.Parse(xmlNode.Attributes ["fFace"].Value, System.Globalization.CultureInfo.InvariantCulture);
				cell.iCollision = xmlNode.Attributes ["iCollision"] == null ? 0 : int.Parse(xmlNode.Attributes ["iCollision"].Value);
				cell.iUnitRace = xmlNode.Attributes ["iUnitRace"] == null ? 0 : int.Parse(xmlNode.Attributes ["iUnitRace"].Value);
				{
					// Packed the same way as uID. Anything but exactly four bytes becomes 0.
					byte[] by = System.Text.Encoding.UTF8.GetBytes (xmlNode.Attributes ["iBaseUnitTypeID"] == null ? "" : xmlNode.Attributes ["iBaseUnitTypeID"].Value);
					if (by.Length == 4)
					{
						// Because this packing matches uID's, passing this value to Get finds the
						// row whose uID attribute has the same four bytes. A value of any other
						// length becomes 0 and instead reaches whichever row was stored first
						// under key 0, if there is one.
						cell.iBaseUnitTypeID = (int)(0
                            | (((int)by[0]) << 24)
							| (((int)by[1]) << 16)
							| (((int)by[2]) << 8)
							| (((int)by[3]) << 0)
						);
					}
					else
					{
						cell.iBaseUnitTypeID = 0;
					}
				}
				cell.iAttackNumUp = xmlNode.Attributes ["iAttackNumUp"] == null ? 0 : int.Parse(xmlNode.Attributes ["iAttackNumUp"].Value);
				cell.iHpUp = xmlNode.Attributes ["iHpUp"] == null ? 0 : int.Parse(xmlNode.Attributes ["iHpUp"].Value);
				cell.iMoveSpeedUp = xmlNode.Attributes ["iMoveSpeedUp"] == null ? 0 : int.Parse(xmlNode.Attributes ["iMoveSpeedUp"].Value);
				cell.sUnitMissile = xmlNode.Attributes ["sUnitMissile"] == null ? string.Empty : xmlNode.Attributes ["sUnitMissile"].Value ; 
				cell.iMissileSpeed = xmlNode.Attributes ["iMissileSpeed"] == null ? 0 : int.Parse(xmlNode.Attributes ["iMissileSpeed"].Value);
				cell.iMissileHeight = xmlNode.Attributes ["iMissileHeight"] == null ? 0 : int.Parse(xmlNode.Attributes ["iMissileHeight"].Value);
				cell.sUnitHit = xmlNode.Attributes ["sUnitHit"] == null ? string.Empty : xmlNode.Attributes ["sUnitHit"].Value ; 
				cell.sUnitDamage = xmlNode.Attributes ["sUnitDamage"] == null ? string.Empty : xmlNode.Attributes ["sUnitDamage"].Value ; 
				cell.iAddToAllSeat = xmlNode.Attributes ["iAddToAllSeat"] == null ? 0 : int.Parse(xmlNode.Attributes ["iAddToAllSeat"].Value);
				// A missing attribute gives 0. A negative value throws OverflowException.
				cell.uUnlockItemID = xmlNode.Attributes ["uUnlockItemID"] == null ? (uint)0 : uint.Parse(xmlNode.Attributes ["uUnlockItemID"].Value);
				cell.uUnlockItemNum = xmlNode.Attributes ["uUnlockItemNum"] == null ? 0 : int.Parse(xmlNode.Attributes ["uUnlockItemNum"].Value);
				cell.iUnitMoveType = xmlNode.Attributes ["iUnitMoveType"] == null ? 0 : int.Parse(xmlNode.Attributes ["iUnitMoveType"].Value);
				// For example, "3||7|" gives [3, 7]: empty pieces are skipped, so a missing
				// attribute gives an empty list. A negative or non-numeric piece throws.
				string uScienceIDString = xmlNode.Attributes ["uScienceID"] == null ? string.Empty : xmlNode.Attributes ["uScienceID"].Value;
				// The split uses no options, so "3||7|" yields the pieces "3", "", "7" and "". The
				// length check below then drops the empty ones.
				string[] uScienceIDArray = uScienceIDString.Split (new char[1]{ '|' });
				// A new list for every row, so rows never share one and changing one unit's list
				// leaves the others untouched.
				cell.uScienceID = new System.Collections.Generic.List<uint> ();
				foreach (string s in uScienceIDArray) {
				 // Only zero-length pieces are skipped. A space-only piece, as in "3| |7", reaches
				 // uint.Parse and throws FormatException.
				 if (s.Length > 0) {
				  // A piece above 4294967295 throws OverflowException. Pieces parsed before it are
				  // lost with the row, since the row is never added.
				  cell.uScienceID.Add (uint.Parse (s));
				 }
				 }
				 cell.iUnlockDiamond = xmlNode.Attributes ["iUnlockDiamond"] == null ? 0 : int.Parse(xmlNode.Attributes ["iUnlockDiamond"].Value);
				 // Like uUnlockItemID, this is unsigned, so a negative value throws
				 // OverflowException.
				 cell.uBreakItemID = xmlNode.Attributes ["uBreakItemID"] == null ? (uint)0 : uint.Parse(xmlNode.Attributes ["uBreakItemID"].Value);
				 cell.iBreakItemNum = xmlNode.Attributes ["iBreakItemNum"] == null ? 0 : int.Parse(xmlNode.Attributes ["iBreakItemNum"].Value);
				 cell.sIcon = xmlNode.Attributes ["sIcon"] == null ? string.Empty : xmlNode.Attributes ["sIcon"].Value ; 
				 cell.iPlayerOwn = xmlNode.Attributes ["iPlayerOwn"] == null ? 0 : int.Parse(xmlNode.Attributes ["iPlayerOwn"].Value);
				 cell.iUnitType = xmlNode.Attributes ["iUnitType"] == null ? 0 : int.Parse(xmlNode.Attributes ["iUnitType"].Value);
				 cell.sUnitLocation = xmlNode.Attributes ["sUnitLocation"] == null ? string.Empty : xmlNode.Attributes ["sUnitLocation"].Value ; 
				 cell.iIsRange = xmlNode.Attributes ["iIsRange"] == null ? 0 : int.Parse(xmlNode.Attributes ["iIsRange"].Value);
				 cell.sModelFile = xmlNode.Attributes ["sModelFile"] == null ? string.Empty : xmlNode.Attributes ["sModelFile"].Value ; 
				 // As with every integer field here, a decimal value such as "1.5" throws
				 // FormatException rather than being rounded.
				 cell.iModelScale = xmlNode.Attributes ["iModelScale"] == null ? 0 : int.Parse(xmlNode.Attributes ["iModelScale"].Value);
				 // Parsed with the invariant culture, like every other float field here.
				 cell.fMoveStep = xmlNode.Attributes ["fMoveStep"] == null ? 0.0f : float.Parse(xmlNode.Attributes ["fMoveStep"].Value, System.Globalization.CultureInfo.InvariantCulture);
				 cell.iModelShowHeight = xmlNode.Attributes ["iModelShowHeight"] == null ? 0 : int.Parse(xmlNode.Attributes ["iModelShowHeight"].Value);
				 cell.fCameraMoveY = xmlNode.Attributes ["fCameraMoveY"] == null ? 0.0f : float.Parse(xmlNode.Attributes ["fCameraMoveY"].Value, System.Globalization.CultureInfo.InvariantCulture);
				 cell.fCameraMoveZ = xmlNode.Attributes ["fCameraMoveZ"] == null ? 0.0f : float.Parse(xmlNode.Attributes ["fCameraMoveZ"].Value, System.Globalization.CultureInfo.InvariantCulture);
				 cell.fModelcamerax = xmlNode.Attributes ["fModelcamerax"] == null ? 0.0f : float.Parse(xmlNode.Attributes ["fModelcamerax"].Value, System.Globalization.CultureInfo.InvariantCulture);
				 cell.fModelcameray = xmlNode.Attributes ["fModelcameray"] == null ? 0.0f : float.Parse(xmlNode.Attributes ["fModelcameray"].Value, System.Globalization.CultureInfo.InvariantCulture);
				 cell.fModelcameraz = xmlNode.Attributes ["fModelcameraz"] == null ? 0.0f : float.Parse(xmlNode.Attributes ["fModelcameraz"].Value, System.Globalization.CultureInfo.InvariantCulture);
				 cell.fModelPositionx = xmlNode.Attributes ["fModelPositionx"] == null ? 0.0f : float.Parse(xmlNode.Attributes ["fModelPositionx"].Value, System.Globalization.CultureInfo.InvariantCulture);
				 cell.fModelPositiony = xmlNode.Attributes ["fModelPositiony"] == null ? 0.0f : float.Parse(xmlNode.Attributes ["fModelPositiony"].Value, System.Globalization.CultureInfo.InvariantCulture);
				 cell.fModelPositionz = xmlNode.Attributes ["fModelPositionz"] == null ? 0.0f : float.Parse(xmlNode.Attributes ["fModelPositionz"].Value, System.Globalization.CultureInfo.InvariantCulture);
				 cell.sAtkSound = xmlNode.Attributes ["sAtkSound"] == null ? string.Empty : xmlNode.Attributes ["sAtkSound"].Value ; 
				 cell.sImpSound = xmlNode.Attributes ["sImpSound"] == null ? string.Empty : xmlNode.Attributes ["sImpSound"].Value ; 
				 cell.sDeathSound = xmlNode.Attributes ["sDeathSound"] == null ? string.Empty : xmlNode.Attributes ["sDeathSound"].Value ; 
				 cell.sBuildSound = xmlNode.Attributes ["sBuildSound"] == null ? string.Empty : xmlNode.Attributes ["sBuildSound"].Value ; 
				 cell.iUnitSound = xmlNode.Attributes ["iUnitSound"] == null ? 0 : int.Parse(xmlNode.Attributes ["iUnitSound"].Value);
				 cell.sShowSound = xmlNode.Attributes ["sShowSound"] == null ? string.Empty : xmlNode.Attributes ["sShowSound"].Value ; 
				 cell.iShowSound = xmlNode.Attributes ["iShowSound"] == null ? 0 : int.Parse(xmlNode.Attributes ["iShowSound"].Value);
				 cell.iAttSoundTrigger = xmlNode.Attributes ["iAttSoundTrigger"] == null ? 0 : int.Parse(xmlNode.Attributes ["iAttSoundTrigger"].Value);
				 cell.iImpSoundTrigger = xmlNode.Attributes ["iImpSoundTrigger"] == null ? 0 : int.Parse(xmlNode.Attributes ["iImpSoundTrigger"].Value);
				 cell.iDeathSoundTrigger = xmlNode.Attributes ["iDeathSoundTrigger"] == null ? 0 : int.Parse(xmlNode.Attributes ["iDeathSoundTrigger"].Value);
				 cell.iSoundPlayNum = xmlNode.Attributes ["iSoundPlayNum"] == null ? 0 : int.Parse(xmlNode.Attributes ["iSoundPlayNum"].Value);
				 cell.iNeedPopulation = xmlNode.Attributes ["iNeedPopulation"] == null ? 0 : int.Parse(xmlNode.Attributes ["iNeedPopulation"].Value);
				 cell.sDeathEffect = xmlNode.Attributes ["sDeathEffect"] == null ? string.Empty : xmlNode.Attributes ["sDeathEffect"].Value ; 
				 cell.iDeathPower = xmlNode.Attributes ["iDeathPower"] == null ? 0 : int.Parse(xmlNode.Attributes ["iDeathPower"].Value);
				 cell.iBattlePower = xmlNode.Attributes ["iBattlePower"] == null ? 0 : int.Parse(xmlNode.Attributes ["iBattlePower"].Value);
				 cell.iReleaseMapID = xmlNode.Attributes ["iReleaseMapID"] == null ? 0 : int.Parse(xmlNode.Attributes ["iReleaseMapID"].Value);
				 cell.sBattleEffect = xmlNode.Attributes ["sBattleEffect"] == null ? string.Empty : xmlNode.Attributes ["sBattleEffect"].Value ; 
				 cell.iShowSuper = xmlNode.Attributes ["iShowSuper"] == null ? 0 : int.Parse(xmlNode.Attributes ["iShowSuper"].Value);
				 cell.iInitRank = xmlNode.Attributes ["iInitRank"] == null ? 0 : int.Parse(xmlNode.Attributes ["iInitRank"].Value);
				// Only reached once every attribute has parsed, so the list holds only complete
				// rows.
				m_kDatas.Add(cell);
				
				
				
				// The first row with a given uID is mapped, and later duplicates are kept only in
				// the list.
				if (!m_kMapDatas.ContainsKey(cell.uID))
				{
					// The map outlives each call, so a row from an earlier Load keeps its key even
					// when a later Load repeats that uID.
					m_kMapDatas[cell.uID] = cell;
				}
				
				
			}
			return true;
		}
		/// <summary>
		/// Returns null for an unknown uID. Callers must pass the packed integer, not the attribute
		/// text.
		/// </summary>
		public Unit Get(int uID)
		{
			Unit result = null;
			// On a miss, TryGetValue already sets result to null, and this branch returns that
			// same null.
			if (!m_kMapDatas.TryGetValue(uID, out result))
			{
				return null;
			}
			return result;
		}
		
		/// <summary>
		/// Throws ArgumentOutOfRangeException outside 0 to GetSize() - 1.
		/// </summary>
		public Unit At(int index)
		{
			// The index follows load order across all calls. It can therefore reach duplicate rows
			// that Get never returns.
			return m_kDatas[index];
		}
		
		public int GetSize ()
		{
			// Counts every stored row, including duplicates and rows packed to 0, so it can exceed
			// the number of distinct keys in the map.
			return m_kDatas.Count;
		}
		
		#endregion
	}
}
