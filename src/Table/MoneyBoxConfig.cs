/*
 * Holds MoneyBox rows read from XML text and finds them by iNum or by list position; Load has to
 * run before Get, At or GetSize see any rows.
 */
using System.Xml;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Table
{
    /// <summary>
    /// Each public field is set in MoneyBoxConfig.Load from the XML attribute with the same name,
    /// or to 0 when that attribute is missing.
    /// </summary>
    [System.Serializable]
	public class MoneyBox
	{
		/// <summary>
		/// 抽几次
		/// </summary>
		public int iNum;
		
		/// <summary>
		/// 可得的金币
		/// </summary>
		public int iGetGold;
		
		/// <summary>
		/// 需要的美金
		/// </summary>
		public int iNeedDia;
		
		/// <summary>
		/// 想要抽取需要的VIP
		/// </summary>
		public int iNeedVIP;
	}
	
	public class MoneyBoxConfig
	{
		private List<MoneyBox> m_kDatas = new List<MoneyBox>();
		private Dictionary<int, MoneyBox> m_kMapDatas =new Dictionary<int, MoneyBox>();
	

		public string GetXmlName()
		{
			return "Money_Box";
		}

		public bool Load(string text)
		{
			XmlDocument doc = new XmlDocument();
			// With no resolver, the parser does not fetch external DTDs or entities that the text
			// refers to.
			doc.XmlResolver = null;
            doc.LoadXml(text);
			XmlNodeList nodeList = doc.SelectSingleNode("root").ChildNodes;
			foreach (XmlElement xe in nodeList)
			{
				    MoneyBox kTempAttr = new MoneyBox();
				
				kTempAttr.iNum = xe.Attributes["iNum"]==null? 0:int.Parse(xe.Attributes["iNum"].Value);
				kTempAttr.iGetGold = xe.Attributes["iGetGold"]==null? 0:int.Parse(xe.Attributes["iGetGold"].Value);
				kTempAttr.iNeedDia = xe.Attributes["iNeedDia"]==null? 0:int.Parse(xe.Attributes["iNeedDia"].Value);
				kTempAttr.iNeedVIP = xe.Attributes["iNeedVIP"]==null? 0:int.Parse(xe.Attributes["iNeedVIP"].Value);
				m_kDatas.Add(kTempAttr);
				// The key is iNum. When two rows share an iNum, both stay in the list, but only
				// the first can be reached through Get.
				if(!m_kMapDatas.ContainsKey( kTempAttr.iNum))
				{
					m_kMapDatas[kTempAttr.iNum] = kTempAttr;
				}
			}
			return true;
		}
		public MoneyBox Get(int iNum)
		{
			Dictionary<int, MoneyBox> dt = m_kMapDatas;
			MoneyBox ret = null;
			if (!dt.TryGetValue(iNum , out ret))
			{
				return null;
			}
			return ret;
		}

		public MoneyBox At(int index)
		{
			return m_kDatas[index];
		}

		public int GetSize()
		{
			return m_kDatas.Count;
		}
		

	}
}
