/*
 * Maps player head icon IDs to icon strings read from XML text; Load fills a list and an iID map
 * that Get, At and GetSize then read.
 */
using System.Xml;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Table
{
    [System.Serializable]
	public class Playerheadicon
	{
		/// <summary>
		/// 玩家头像ID
		/// </summary>
		public int iID;
		
		/// <summary>
		/// 玩家头像icon
		/// </summary>
		public string sIcon;
	}
	
	public class PlayerheadiconConfig
	{
		private List<Playerheadicon> m_kDatas = new List<Playerheadicon>();
		private Dictionary<int, Playerheadicon> m_kMapDatas =new Dictionary<int, Playerheadicon>();
	

		public string GetXmlName()
		{
			return "PlayerHeadIcon";
		}

		public bool Load(string text)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
            doc.LoadXml(text);
			XmlNodeList nodeList = doc.SelectSingleNode("root").ChildNodes;
			foreach (XmlElement xe in nodeList)
			{
				    Playerheadicon kTempAttr = new Playerheadicon();
				
				// A row without iID is keyed as 0; if several rows lack it, only the first of them
				// is reachable through Get.
				kTempAttr.iID = xe.Attributes["iID"]==null? 0:int.Parse(xe.Attributes["iID"].Value);
				kTempAttr.sIcon = xe.Attributes["sIcon"]==null?  string.Empty :xe.Attributes["sIcon"].Value;
				m_kDatas.Add(kTempAttr);
				if(!m_kMapDatas.ContainsKey( kTempAttr.iID))
				{
					m_kMapDatas[kTempAttr.iID] = kTempAttr;
				}
			}
			return true;
		}
		public Playerheadicon Get(int iID)
		{
			Dictionary<int, Playerheadicon> dt = m_kMapDatas;
			Playerheadicon ret = null;
			if (!dt.TryGetValue(iID , out ret))
			{
				// A missing ID returns null instead of throwing.
				return null;
			}
			return ret;
		}

		public Playerheadicon At(int index)
		{
			return m_kDatas[index];
		}

		public int GetSize()
		{
			// Counts every loaded row, including those whose iID repeats an earlier one.
			return m_kDatas.Count;
		}
		

	}
}
