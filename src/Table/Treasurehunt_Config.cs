/*
 * Loads Treasurehunt rows from an XML table, one per child element of root, parsing uLevel, a
 * pipe-separated list of barrier IDs and four integer fields. Rows are held in document order for
 * At and GetSize, and in a map from uLevel to the first matching row for Get.
 */
namespace Table
{
	using System;
	using System.Collections.Generic;
	using System.Xml;
	using UnityEngine;

	public class Treasurehunt
	{
		public uint uLevel;
		/// <summary>
		/// Never null after Load; empty when the attribute is absent or blank.
		/// </summary>
		public List<uint> auBarrierID;
		public int iBarrierPro;
		public int iPlayerPro;
		public int iRobotPro;
		public int iPlayers3v3Pro;
	}

	public class TreasurehuntConfig
	{
		private List<Treasurehunt> m_kDatas = new List<Treasurehunt>();
		private Dictionary<uint, Treasurehunt> m_kMapDatas = new Dictionary<uint, Treasurehunt>();

		public string GetXmlName()
		{
			return "TreasureHunt";
		}

		public bool Load(string text)
		{
			XmlDocument doc = new XmlDocument ();
			doc.LoadXml (text);
			XmlNodeList nodes = doc.SelectSingleNode ("root").ChildNodes;
			foreach (XmlElement i in nodes) {
				Treasurehunt data = new Treasurehunt();

				data.uLevel = (i.Attributes["uLevel"] == null) ? 0 : uint.Parse(i.Attributes["uLevel"].Value);
				{
					string tmp = (i.Attributes["auBarrierID"] == null) ? string.Empty : i.Attributes["auBarrierID"].Value;
					// Example: "1001|1002" gives [1001, 1002]; empty pieces are skipped, and a
					// negative or non-numeric piece makes uint.Parse throw.
					var contents = tmp.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
					data.auBarrierID = new List<uint>();
					foreach (string res in contents) {
						data.auBarrierID.Add(uint.Parse(res));
					}
				}
				// Each of these four falls back to 0 when its attribute is absent.
				data.iBarrierPro = (i.Attributes["iBarrierPro"] == null) ? 0 : int.Parse(i.Attributes["iBarrierPro"].Value);
				data.iPlayerPro = (i.Attributes["iPlayerPro"] == null) ? 0 : int.Parse(i.Attributes["iPlayerPro"].Value);
				data.iRobotPro = (i.Attributes["iRobotPro"] == null) ? 0 : int.Parse(i.Attributes["iRobotPro"].Value);
				data.iPlayers3v3Pro = (i.Attributes["iPlayers3v3Pro"] == null) ? 0 : int.Parse(i.Attributes["iPlayers3v3Pro"].Value);
				m_kDatas.Add(data);
				if (!m_kMapDatas.ContainsKey(data.uLevel)) {
					m_kMapDatas[data.uLevel] = data;
				}
			}
			return true;
		}

		/// <summary>
		/// Null when no row has this uLevel.
		/// </summary>
		public Treasurehunt Get(uint uLevel)
		{
			Treasurehunt value;
			if (m_kMapDatas.TryGetValue(uLevel, out value) == false)
			{
				return null;
			}
			return value;
		}

		public Treasurehunt At(int index)
		{
			return m_kDatas[index];
		}

		public int GetSize()
		{
			return m_kDatas.Count;
		}
	}
}
