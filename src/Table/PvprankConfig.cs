/*
 * Turns XML text into Pvprank rows kept in file order and in a map keyed by iRankID. Load reads
 * every root child in one pass and returns true once done; errors in the text surface as
 * exceptions from the XML parser or from int.Parse. Get looks a rank up by ID, and At and GetSize
 * iterate the rows in the order they appear.
 */
using System.Xml;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Table
{
    [System.Serializable]
	public class Pvprank
	{
		/// <summary>
		/// 段位ID
		/// </summary>
		public int iRankID;
		
		/// <summary>
		/// 段位积分底线
		/// </summary>
		public int iScoreBottom;
		
		/// <summary>
		/// 段位可以获得的将
		/// </summary>
		public int iRankNum;
		
		/// <summary>
		/// 段位可以获得的星
		/// </summary>
		public int iRankLevel;
		
		/// <summary>
		/// 赛季金币奖励
		/// </summary>
		public int iSeasonGoldBonus;
		
		/// <summary>
		/// 战场金币奖励
		/// </summary>
		public int iBattleGoldBonus;
		
		/// <summary>
		/// 将杯子图片
		/// </summary>
		public string sRankNumIcon;
		
		/// <summary>
		/// 星星图片
		/// </summary>
		public string sRankLevelIcon;
		
		/// <summary>
		/// 段位图片
		/// </summary>
		public string sRankName;
		
		/// <summary>
		/// 添加AI的最小数量
		/// </summary>
		public int iAiNumMin;
		
		/// <summary>
		/// 添加AI的最大数量
		/// </summary>
		public int iAiNumMax;
	}
	
	public class PvprankConfig
	{
		private List<Pvprank> m_kDatas = new List<Pvprank>();
		private Dictionary<int, Pvprank> m_kMapDatas =new Dictionary<int, Pvprank>();
	

		public string GetXmlName()
		{
			return "PVPRank";
		}

		public bool Load(string text)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
            doc.LoadXml(text);
			// The root element is required: without it this line throws NullReferenceException
			// before any row is read.
			XmlNodeList nodeList = doc.SelectSingleNode("root").ChildNodes;
			foreach (XmlElement xe in nodeList)
			{
				    Pvprank kTempAttr = new Pvprank();
				
				kTempAttr.iRankID = xe.Attributes["iRankID"]==null? 0:int.Parse(xe.Attributes["iRankID"].Value);
				// Stored per row exactly as written; Load keeps rows in file order and does not
				// sort them by this score.
				kTempAttr.iScoreBottom = xe.Attributes["iScoreBottom"]==null? 0:int.Parse(xe.Attributes["iScoreBottom"].Value);
				kTempAttr.iRankNum = xe.Attributes["iRankNum"]==null? 0:int.Parse(xe.Attributes["iRankNum"].Value);
				kTempAttr.iRankLevel = xe.Attributes["iRankLevel"]==null? 0:int.Parse(xe.Attributes["iRankLevel"].Value);
				kTempAttr.iSeasonGoldBonus = xe.Attributes["iSeasonGoldBonus"]==null? 0:int.Parse(xe.Attributes["iSeasonGoldBonus"].Value);
				kTempAttr.iBattleGoldBonus = xe.Attributes["iBattleGoldBonus"]==null? 0:int.Parse(xe.Attributes["iBattleGoldBonus"].Value);
				kTempAttr.sRankNumIcon = xe.Attributes["sRankNumIcon"]==null?  string.Empty :xe.Attributes["sRankNumIcon"].Value;
				kTempAttr.sRankLevelIcon = xe.Attributes["sRankLevelIcon"]==null?  string.Empty :xe.Attributes["sRankLevelIcon"].Value;
				kTempAttr.sRankName = xe.Attributes["sRankName"]==null?  string.Empty :xe.Attributes["sRankName"].Value;
				// Minimum and maximum are read separately and not compared; when both attributes
				// are missing, both are 0.
				kTempAttr.iAiNumMin = xe.Attributes["iAiNumMin"]==null? 0:int.Parse(xe.Attributes["iAiNumMin"].Value);
				kTempAttr.iAiNumMax = xe.Attributes["iAiNumMax"]==null? 0:int.Parse(xe.Attributes["iAiNumMax"].Value);
				m_kDatas.Add(kTempAttr);
				// The key is iRankID. If a rank ID repeats, Get returns the first such row, while
				// At and GetSize still include every copy.
				if(!m_kMapDatas.ContainsKey( kTempAttr.iRankID))
				{
					m_kMapDatas[kTempAttr.iRankID] = kTempAttr;
				}
			}
			return true;
		}
		public Pvprank Get(int iRankID)
		{
			Dictionary<int, Pvprank> dt = m_kMapDatas;
			Pvprank ret = null;
			// An unknown rank ID gives null, not an exception.
			if (!dt.TryGetValue(iRankID , out ret))
			{
				return null;
			}
			return ret;
		}

		public Pvprank At(int index)
		{
			// List position, starting at 0, in the order rows appear in the XML.
			return m_kDatas[index];
		}

		public int GetSize()
		{
			return m_kDatas.Count;
		}
		

	}
}
