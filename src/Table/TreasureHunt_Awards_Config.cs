/*
 * Loads treasure hunt award rows from an XML table and indexes them in three levels: uLevel, then
 * iTreasureHuntType, then iWinOrLost. The three Get overloads walk that tree to the depth of the
 * keys given. They return a whole level subtree, one type's iWinOrLost map, or a single row, and
 * they return null as soon as a key is missing. At and GetSize see every row in document order,
 * duplicates included. Load must run first, and a second call appends to what is already held.
 */
namespace Table
{
	using System.Collections.Generic;
	using System.Xml;
	using UnityEngine;

	public class TreasurehuntAwards
	{
		/// <summary>
		/// Parsed with uint.Parse, so uLevel text holding a negative number throws instead of
		/// loading.
		/// </summary>
		public uint uLevel;
		public int iTreasureHuntType;
		public int iWinOrLost;
		public int iAwardGold;
		public int iAwardDiamond;
		public int iAwardExp;
		public uint uDropRandlib;
	}

	public class TreasurehuntAwardsConfig
	{
		private List<TreasurehuntAwards> m_kDatas = new List<TreasurehuntAwards>();
		/// <summary>
		/// Outer key uLevel, middle iTreasureHuntType, inner iWinOrLost; each inner slot keeps the
		/// first row loaded for that triple.
		/// </summary>
		private Dictionary<uint, Dictionary<int, Dictionary<int,TreasurehuntAwards>>> m_kMapDatas = new Dictionary<uint, Dictionary<int, Dictionary<int,TreasurehuntAwards>>>();

		public string GetXmlName()
		{
			return "TreasureHunt_Awards";
		}

		public bool Load(string text)
		{
			XmlDocument doc = new XmlDocument ();
			doc.LoadXml (text);
			XmlNodeList nodes = doc.SelectSingleNode ("root").ChildNodes;
			foreach (XmlElement i in nodes) {
				TreasurehuntAwards data = new TreasurehuntAwards();

				data.uLevel = (i.Attributes["uLevel"] == null) ? 0 : uint.Parse(i.Attributes["uLevel"].Value);
				data.iTreasureHuntType = (i.Attributes["iTreasureHuntType"] == null) ? 0 : int.Parse(i.Attributes["iTreasureHuntType"].Value);
				data.iWinOrLost = (i.Attributes["iWinOrLost"] == null) ? 0 : int.Parse(i.Attributes["iWinOrLost"].Value);
				data.iAwardGold = (i.Attributes["iAwardGold"] == null) ? 0 : int.Parse(i.Attributes["iAwardGold"].Value);
				data.iAwardDiamond = (i.Attributes["iAwardDiamond"] == null) ? 0 : int.Parse(i.Attributes["iAwardDiamond"].Value);
				data.iAwardExp = (i.Attributes["iAwardExp"] == null) ? 0 : int.Parse(i.Attributes["iAwardExp"].Value);
				data.uDropRandlib = (i.Attributes["uDropRandlib"] == null) ? 0 : uint.Parse(i.Attributes["uDropRandlib"].Value);
				m_kDatas.Add(data);
				// Each level is created on first use, so a new uLevel or type gets its own
				// dictionary before the row is placed.
				if (!m_kMapDatas.ContainsKey(data.uLevel)) {
					m_kMapDatas[data.uLevel] = new Dictionary<int, Dictionary<int,TreasurehuntAwards>> ();
				}
				if (!m_kMapDatas[data.uLevel].ContainsKey(data.iTreasureHuntType)) {
					m_kMapDatas[data.uLevel][data.iTreasureHuntType] = new Dictionary<int, TreasurehuntAwards>();
				}
				if (!m_kMapDatas[data.uLevel][data.iTreasureHuntType].ContainsKey(data.iWinOrLost)) {
					m_kMapDatas[data.uLevel][data.iTreasureHuntType][data.iWinOrLost] = data;
				}
			}
			return true;
		}

		/// <summary>
		/// Returns the stored nested dictionaries themselves, so edits made by the caller affect
		/// later lookups.
		/// </summary>
		public Dictionary<int,Dictionary<int,TreasurehuntAwards>> Get(uint uLevel)
		{
			Dictionary<int, Dictionary<int,TreasurehuntAwards>> value;
			if(m_kMapDatas.TryGetValue(uLevel, out value) == false)
			{
				return null;
			}
			return value;
		}

		public Dictionary<int,TreasurehuntAwards> Get(uint uLevel, int iTreasureHuntType)
		{
			Dictionary<int, Dictionary<int,TreasurehuntAwards>> value;
			if(m_kMapDatas.TryGetValue(uLevel, out value) == false)
			{
				return null;
			}
			Dictionary<int,TreasurehuntAwards> value2;
			if(value.TryGetValue(iTreasureHuntType, out value2) == false)
			{
				return null;
			}
			return value2;
		}

		/// <summary>
		/// Example: after loading a row with uLevel 2, type 1 and iWinOrLost 0, Get(2, 1, 0)
		/// returns it, while Get(2, 1, 1) returns null unless such a row was loaded.
		/// </summary>
		public TreasurehuntAwards Get(uint uLevel, int iTreasureHuntType, int iWinOrLost)
		{
			Dictionary<int, Dictionary<int,TreasurehuntAwards>> value;
			if(m_kMapDatas.TryGetValue(uLevel, out value) == false)
			{
				return null;
			}
			Dictionary<int,TreasurehuntAwards> value2;
			if(value.TryGetValue(iTreasureHuntType, out value2) == false)
			{
				return null;
			}
			TreasurehuntAwards value3;
			if(value2.TryGetValue(iWinOrLost, out value3) == false)
			{
				return null;
			}
			return value3;
		}

		public TreasurehuntAwards At(int index)
		{
			return m_kDatas[index];
		}

		public int GetSize()
		{
			return m_kDatas.Count;
		}
	}
}
