/*
 * Reads TreasurehuntRobot rows from an XML table, one per child of root. Each row holds a uLevel
 * and three lists of integers taken from pipe-separated attributes. Rows are kept in document
 * order and in a map from uLevel to the first row with that level, which Get uses.
 */
namespace Table
{
	using System;
	using System.Collections.Generic;
	using System.Xml;
	using UnityEngine;

	public class TreasurehuntRobot
	{
		public uint uLevel;
		/// <summary>
		/// Never null after Load; an absent attribute gives an empty list.
		/// </summary>
		public List<int> aiEasyRobot;
		public List<int> aiNormalRobot;
		public List<int> aiHardRobot;
	}

	public class TreasurehuntRobotConfig
	{
		private List<TreasurehuntRobot> m_kDatas = new List<TreasurehuntRobot>();
		private Dictionary<uint, TreasurehuntRobot> m_kMapDatas = new Dictionary<uint, TreasurehuntRobot>();

		public string GetXmlName()
		{
			return "TreasureHunt_Robot";
		}

		public bool Load(string text)
		{
			XmlDocument doc = new XmlDocument ();
			doc.LoadXml (text);
			XmlNodeList nodes = doc.SelectSingleNode ("root").ChildNodes;
			foreach (XmlElement i in nodes) {
				TreasurehuntRobot data = new TreasurehuntRobot();

				data.uLevel = (i.Attributes["uLevel"] == null) ? 0 : uint.Parse(i.Attributes["uLevel"].Value);
				{
					string tmp = (i.Attributes["aiEasyRobot"] == null) ? string.Empty : i.Attributes["aiEasyRobot"].Value;
					// RemoveEmptyEntries drops blank pieces, so "4||9|" gives [4, 9] and an empty
					// string gives no entries; a piece that is not an integer makes int.Parse
					// throw.
					var contents = tmp.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
					data.aiEasyRobot = new List<int>();
					foreach (string res in contents) {
						data.aiEasyRobot.Add(int.Parse(res));
					}
				}
				{
					string tmp = (i.Attributes["aiNormalRobot"] == null) ? string.Empty : i.Attributes["aiNormalRobot"].Value;
					var contents = tmp.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
					data.aiNormalRobot = new List<int>();
					foreach (string res in contents) {
						data.aiNormalRobot.Add(int.Parse(res));
					}
				}
				{
					string tmp = (i.Attributes["aiHardRobot"] == null) ? string.Empty : i.Attributes["aiHardRobot"].Value;
					var contents = tmp.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
					data.aiHardRobot = new List<int>();
					foreach (string res in contents) {
						data.aiHardRobot.Add(int.Parse(res));
					}
				}
				m_kDatas.Add(data);
				// Later rows with the same uLevel are still in the list, but Get never returns
				// them.
				if (!m_kMapDatas.ContainsKey(data.uLevel)) {
					m_kMapDatas[data.uLevel] = data;
				}
			}
			return true;
		}

		/// <summary>
		/// Null for a uLevel that no row had.
		/// </summary>
		public TreasurehuntRobot Get(uint uLevel)
		{
			TreasurehuntRobot value;
			if (m_kMapDatas.TryGetValue(uLevel, out value) == false)
			{
				return null;
			}
			return value;
		}

		public TreasurehuntRobot At(int index)
		{
			return m_kDatas[index];
		}

		public int GetSize()
		{
			return m_kDatas.Count;
		}
	}
}
