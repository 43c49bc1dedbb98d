/*
 * Parses an XML table into Superunit rows, one per child element of the element named root, and
 * keeps them twice: in document order for At and GetSize, and in a map keyed by uID then iLevel
 * for Get. Load must run before lookups return anything, and calling it again adds to the same
 * list and map instead of replacing them. Every child of root must be an element, since the loop
 * casts each one to XmlElement.
 */
namespace Table
{
	using System.Collections.Generic;
	using System.Text;
	using System.Xml;
	using UnityEngine;

	public class Superunit
	{
		/// <summary>
		/// Packed from exactly four UTF-8 bytes of the uID text, first byte highest; any other byte
		/// count gives 0.
		/// </summary>
		public int uID;
		public int iLevel;
		public int iSpellID1;
		public int iSpellID2;
		public int iCastTimes;
		public int iScriptID;
		public int iUpgradeItemID1;
		public int iUpgradeItemNum1;
		public int iUpgradeItemID2;
		public int iUpgradeItemNum2;
		public int iUpgradeItemID3;
		public int iUpgradeItemNum3;
	}

	public class SuperunitConfig
	{
		private List<Superunit> m_kDatas = new List<Superunit>();
		private Dictionary<int, Dictionary<int, Superunit>> m_kMapDatas = new Dictionary<int, Dictionary<int, Superunit>>();

		public string GetXmlName()
		{
			return "SuperUnit";
		}

		public bool Load(string text)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(text);
			XmlNodeList nodes = doc.SelectSingleNode("root").ChildNodes;
			foreach (XmlElement i in nodes) {
				Superunit data = new Superunit();

				byte[] data2 = (i.Attributes["uID"] == null) ? new byte[0] : System.Text.Encoding.UTF8.GetBytes(i.Attributes["uID"].Value);
				// Example: "ABCD" yields bytes 0x41 0x42 0x43 0x44, so uID = 0x41424344 =
				// 1094861636; a first byte of 0x80 or more makes the result negative.
				if (data2.Length == 4) {
					data.uID = (0 | data2[0] << 24 | data2[1] << 16 | data2[2] << 8 | data2[3]);
				} else {
					data.uID = 0;
				}
				// Missing attributes become 0, but non-integer text makes int.Parse throw, and
				// rows parsed before it stay stored.
				data.iLevel = (i.Attributes["iLevel"] == null) ? 0 : int.Parse(i.Attributes["iLevel"].Value);
				data.iSpellID1 = (i.Attributes["iSpellID1"] == null) ? 0 : int.Parse(i.Attributes["iSpellID1"].Value);
				data.iSpellID2 = (i.Attributes["iSpellID2"] == null) ? 0 : int.Parse(i.Attributes["iSpellID2"].Value);
				data.iCastTimes = (i.Attributes["iCastTimes"] == null) ? 0 : int.Parse(i.Attributes["iCastTimes"].Value);
				data.iScriptID = (i.Attributes["iScriptID"] == null) ? 0 : int.Parse(i.Attributes["iScriptID"].Value);
				data.iUpgradeItemID1 = (i.Attributes["iUpgradeItemID1"] == null) ? 0 : int.Parse(i.Attributes["iUpgradeItemID1"].Value);
				data.iUpgradeItemNum1 = (i.Attributes["iUpgradeItemNum1"] == null) ? 0 : int.Parse(i.Attributes["iUpgradeItemNum1"].Value);
				data.iUpgradeItemID2 = (i.Attributes["iUpgradeItemID2"] == null) ? 0 : int.Parse(i.Attributes["iUpgradeItemID2"].Value);
				data.iUpgradeItemNum2 = (i.Attributes["iUpgradeItemNum2"] == null) ? 0 : int.Parse(i.Attributes["iUpgradeItemNum2"].Value);
				data.iUpgradeItemID3 = (i.Attributes["iUpgradeItemID3"] == null) ? 0 : int.Parse(i.Attributes["iUpgradeItemID3"].Value);
				data.iUpgradeItemNum3 = (i.Attributes["iUpgradeItemNum3"] == null) ? 0 : int.Parse(i.Attributes["iUpgradeItemNum3"].Value);
				m_kDatas.Add(data);
				if (!m_kMapDatas.ContainsKey(data.uID)) {
					m_kMapDatas[data.uID] = new Dictionary<int, Superunit>();
				}
				// For a repeated uID and iLevel pair the first row wins here, while every such row
				// stays in the list.
				if (!m_kMapDatas[data.uID].ContainsKey(data.iLevel)) {
					m_kMapDatas[data.uID][data.iLevel] = data;
				}
			}
			return true;
		}

		/// <summary>
		/// Returns the stored level map itself, or null for an unknown uID.
		/// </summary>
		public Dictionary<int, Superunit> Get(int uID)
		{
			Dictionary<int, Superunit> value;
			if (m_kMapDatas.TryGetValue(uID, out value) == false)
			{
				return null;
			}
			return value;
		}

		/// <summary>
		/// Null when either key is absent.
		/// </summary>
		public Superunit Get(int uID, int iLevel)
		{
			Dictionary<int, Superunit> value;
			if (m_kMapDatas.TryGetValue(uID, out value) == false)
			{
				return null;
			}
			Superunit value2;
			if (value.TryGetValue(iLevel, out value2) == false)
			{
				return null;
			}
			return value2;
		}

		public Superunit At(int index)
		{
			return m_kDatas[index];
		}

		public int GetSize()
		{
			return m_kDatas.Count;
		}
	}
}
