/*
 * Holds Pvpshop rows parsed from XML text, reachable by uID through Get or by position through At;
 * Load must run first, and repeated calls add more rows.
 */
using System.Xml;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Table
{
    [System.Serializable]
	public class Pvpshop
	{
		/// <summary>
		/// 道具编号
		/// </summary>
		public uint uID;
		
		/// <summary>
		/// 兑换的物品ID
		/// </summary>
		public uint uItemId;
		
		/// <summary>
		/// 兑换的物品数量
		/// </summary>
		public int iNum;
		
		/// <summary>
		/// 兑换需要的龙币
		/// </summary>
		public int iDragonCoin;
		
		/// <summary>
		/// 道具出现的概率
		/// </summary>
		public int iProbability;
	}
	
	public class PvpshopConfig
	{
		private List<Pvpshop> m_kDatas = new List<Pvpshop>();
		private Dictionary<uint, Pvpshop> m_kMapDatas =new Dictionary<uint, Pvpshop>();
	

		public string GetXmlName()
		{
			return "PVPShop";
		}

		public bool Load(string text)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
            doc.LoadXml(text);
			XmlNodeList nodeList = doc.SelectSingleNode("root").ChildNodes;
			foreach (XmlElement xe in nodeList)
			{
				    Pvpshop kTempAttr = new Pvpshop();
				
				kTempAttr.uID = xe.Attributes["uID"]==null? 0:uint.Parse(xe.Attributes["uID"].Value);
				// uItemId is parsed as uint, so a negative value throws OverflowException and a
				// missing one gives 0.
				kTempAttr.uItemId = xe.Attributes["uItemId"]==null? 0:uint.Parse(xe.Attributes["uItemId"].Value);
				kTempAttr.iNum = xe.Attributes["iNum"]==null? 0:int.Parse(xe.Attributes["iNum"].Value);
				kTempAttr.iDragonCoin = xe.Attributes["iDragonCoin"]==null? 0:int.Parse(xe.Attributes["iDragonCoin"].Value);
				// Each weight is stored as read; Load does not sum or scale the weights across
				// rows.
				kTempAttr.iProbability = xe.Attributes["iProbability"]==null? 0:int.Parse(xe.Attributes["iProbability"].Value);
				m_kDatas.Add(kTempAttr);
				// Only the first row for a uID is put in the map; any later row with that uID
				// stays in the list.
				if(!m_kMapDatas.ContainsKey( kTempAttr.uID))
				{
					m_kMapDatas[kTempAttr.uID] = kTempAttr;
				}
			}
			return true;
		}
		public Pvpshop Get(uint uID)
		{
			Dictionary<uint, Pvpshop> dt = m_kMapDatas;
			Pvpshop ret = null;
			if (!dt.TryGetValue(uID , out ret))
			{
				return null;
			}
			return ret;
		}

		public Pvpshop At(int index)
		{
			// An index outside 0 to GetSize() - 1 throws ArgumentOutOfRangeException.
			return m_kDatas[index];
		}

		public int GetSize()
		{
			return m_kDatas.Count;
		}
		

	}
}
