/*
 * Parses an XML text into UnitStar rows. Each row is kept in a flat list in load order and in a
 * two-level map from a packed uID to iLevel to row. The uID attribute becomes an int by packing
 * its UTF-8 bytes. Get with one argument returns every level stored for an id, and Get with two
 * returns one row. Load must run first, and neither collection is ever cleared.
 */
using UnityEngine;
using System.Text;
using System.Xml;


namespace Table
{
	public class UnitStarConfig
	{
		private System.Collections.Generic.List<UnitStar> m_kDatas = new System.Collections.Generic.List<UnitStar>();

		/// <summary>
		/// The outer key is the packed uID and the inner key is iLevel; for a repeated (uID,
		/// iLevel) pair only the first row is kept here.
		/// </summary>
		private System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, UnitStar> > m_kMapDatas = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, UnitStar> >();


		#region IConfig implementation

		public string GetXmlName()
		{
			return "Unit_Star";
		}

		public bool Load(string text)
		{
			XmlDocument xmlDoc = new XmlDocument();
			// A null resolver stops LoadXml from fetching external DTDs or entities.
			xmlDoc.XmlResolver = null;
			
			xmlDoc.LoadXml(text);

			XmlNodeList nodeList = xmlDoc.SelectSingleNode("root").ChildNodes;

			foreach (XmlElement xmlNode in nodeList)
			{
				UnitStar cell = new UnitStar();
				{
					// A missing uID attribute becomes an empty byte array, so it falls through to
					// the else branch and gives 0.
					byte[] by = System.Text.Encoding.UTF8.GetBytes (xmlNode.Attributes ["uID"] == null ? "" : xmlNode.Attributes ["uID"].Value);
					// Only an exactly four-byte value is packed, first byte highest: bytes 0x01
					// 0x02 0x03 0x04 give 0x01020304. Any other length gives 0, including four
					// characters when one of them takes several UTF-8 bytes. A first byte of 0x80
					// or more gives a negative id.
					if (by.Length == 4)
					{
						cell.uID = (int)(0
                            | (((int)by[0]) << 24)
							| (((int)by[1]) << 16)
							| (((int)by[2]) << 8)
							| (((int)by[3]) << 0)
						);
					}
					else
					{
						cell.uID = 0;
					}
				}
				cell.iLevel = xmlNode.Attributes ["iLevel"] == null ? 0 : int.Parse(xmlNode.Attributes ["iLevel"].Value);
				cell.iColor = xmlNode.Attributes ["iColor"] == null ? 0 : int.Parse(xmlNode.Attributes ["iColor"].Value);
				cell.iColorLevel = xmlNode.Attributes ["iColorLevel"] == null ? 0 : int.Parse(xmlNode.Attributes ["iColorLevel"].Value);
				cell.iNeedLevel = xmlNode.Attributes ["iNeedLevel"] == null ? 0 : int.Parse(xmlNode.Attributes ["iNeedLevel"].Value);
				cell.iNeedGold = xmlNode.Attributes ["iNeedGold"] == null ? 0 : int.Parse(xmlNode.Attributes ["iNeedGold"].Value);
				// Unsigned fields default to 0 when absent, and a negative or non-numeric value
				// makes uint.Parse throw.
				cell.uBuffID1 = xmlNode.Attributes ["uBuffID1"] == null ? (uint)0 : uint.Parse(xmlNode.Attributes ["uBuffID1"].Value);
				cell.uBuffID2 = xmlNode.Attributes ["uBuffID2"] == null ? (uint)0 : uint.Parse(xmlNode.Attributes ["uBuffID2"].Value);
				cell.iSkillID = xmlNode.Attributes ["iSkillID"] == null ? 0 : int.Parse(xmlNode.Attributes ["iSkillID"].Value);
				cell.sEffectDescribe = xmlNode.Attributes ["sEffectDescribe"] == null ? string.Empty : xmlNode.Attributes ["sEffectDescribe"].Value ; 
				cell.uUnlockItemID = xmlNode.Attributes ["uUnlockItemID"] == null ? (uint)0 : uint.Parse(xmlNode.Attributes ["uUnlockItemID"].Value);
				cell.iUnlockItemNum = xmlNode.Attributes ["iUnlockItemNum"] == null ? 0 : int.Parse(xmlNode.Attributes ["iUnlockItemNum"].Value);
				cell.uUnlockItemID1 = xmlNode.Attributes ["uUnlockItemID1"] == null ? (uint)0 : uint.Parse(xmlNode.Attributes ["uUnlockItemID1"].Value);
				cell.iUnlockItemNum1 = xmlNode.Attributes ["iUnlockItemNum1"] == null ? 0 : int.Parse(xmlNode.Attributes ["iUnlockItemNum1"].Value);
				cell.uUnlockItemID2 = xmlNode.Attributes ["uUnlockItemID2"] == null ? (uint)0 : uint.Parse(xmlNode.Attributes ["uUnlockItemID2"].Value);
				cell.iUnlockItemNum2 = xmlNode.Attributes ["iUnlockItemNum2"] == null ? 0 : int.Parse(xmlNode.Attributes ["iUnlockItemNum2"].Value);
				cell.uUnlockItemID3 = xmlNode.Attributes ["uUnlockItemID3"] == null ? (uint)0 : uint.Parse(xmlNode.Attributes ["uUnlockItemID3"].Value);
				cell.iUnlockItemNum3 = xmlNode.Attributes ["iUnlockItemNum3"] == null ? 0 : int.Parse(xmlNode.Attributes ["iUnlockItemNum3"].Value);
				m_kDatas.Add(cell);
				
				// The inner map is created for the first row with a uID, so the id gets an entry
				// even when a later row's level is a duplicate.
				if (!m_kMapDatas.ContainsKey(cell.uID))
				{
					m_kMapDatas[cell.uID] = new System.Collections.Generic.Dictionary<int, UnitStar>();
				}
				
				
				if (!m_kMapDatas[cell.uID].ContainsKey(cell.iLevel))
				{
					m_kMapDatas[cell.uID][cell.iLevel] = cell;
				}
			}
			return true;
		}
		/// <summary>
		/// Returns the inner map object itself, so changes a caller makes to it show up in later
		/// lookups; returns null if no row had this id.
		/// </summary>
		public System.Collections.Generic.Dictionary<int, UnitStar> Get(int uID)
		{
			System.Collections.Generic.Dictionary<int, UnitStar> result = null;
			if (!m_kMapDatas.TryGetValue(uID, out result))
			{
				return null;
			}
			return result;
		}
		/// <summary>
		/// Returns null when either the id or the level is absent.
		/// </summary>
		public UnitStar Get(int uID, int iLevel)
		{
			System.Collections.Generic.Dictionary<int, UnitStar> v1 = null;
			if (!m_kMapDatas.TryGetValue(uID, out v1))
			{
				return null;
			}
			UnitStar result = null;
			if (!v1.TryGetValue(iLevel, out result))
			{
				return null;
			}
			return result;
		}

		/// <summary>
		/// Indexes the flat list, duplicates included; an index out of range throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public UnitStar At(int index)
		{
			return m_kDatas[index];
		}

		/// <summary>
		/// Counts every loaded row, so it can exceed the number of distinct (uID, iLevel) pairs.
		/// </summary>
		public int GetSize ()
		{
			return m_kDatas.Count;
		}

		#endregion
	}
}
