/*
 * Loads Promot rows from XML text so they can be fetched by iID or by position. Load reads each
 * root child into a new Promot, appends it to the list and adds it to the map unless its iID is
 * already present. The accessors only read what Load stored.
 */
using System.Xml;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Table
{
    [System.Serializable]
	public class Promot
	{
		/// <summary>
		/// 提示ID
		/// </summary>
		public int iID;
		
		/// <summary>
		/// 提示描述
		/// </summary>
		public string sDescribe;
		
		/// <summary>
		/// 几个按钮
		/// </summary>
		public int iButtonCnt;
		
		/// <summary>
		/// 左按钮名字
		/// </summary>
		public string sButtonLeftName;
		
		/// <summary>
		/// 右按钮名字
		/// </summary>
		public string sButtonRightName;
	}
	
	public class PromotConfig
	{
		private List<Promot> m_kDatas = new List<Promot>();
		private Dictionary<int, Promot> m_kMapDatas =new Dictionary<int, Promot>();
	

		public string GetXmlName()
		{
			return "Promot";
		}

		public bool Load(string text)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
            doc.LoadXml(text);
			XmlNodeList nodeList = doc.SelectSingleNode("root").ChildNodes;
			foreach (XmlElement xe in nodeList)
			{
				    Promot kTempAttr = new Promot();
				
				kTempAttr.iID = xe.Attributes["iID"]==null? 0:int.Parse(xe.Attributes["iID"].Value);
				kTempAttr.sDescribe = xe.Attributes["sDescribe"]==null?  string.Empty :xe.Attributes["sDescribe"].Value;
				// iButtonCnt is read on its own; both button names are loaded whatever its value,
				// and an absent name becomes an empty string.
				kTempAttr.iButtonCnt = xe.Attributes["iButtonCnt"]==null? 0:int.Parse(xe.Attributes["iButtonCnt"].Value);
				kTempAttr.sButtonLeftName = xe.Attributes["sButtonLeftName"]==null?  string.Empty :xe.Attributes["sButtonLeftName"].Value;
				kTempAttr.sButtonRightName = xe.Attributes["sButtonRightName"]==null?  string.Empty :xe.Attributes["sButtonRightName"].Value;
				m_kDatas.Add(kTempAttr);
				// Rows with a repeated iID stay in the list, but Get returns only the first one.
				if(!m_kMapDatas.ContainsKey( kTempAttr.iID))
				{
					m_kMapDatas[kTempAttr.iID] = kTempAttr;
				}
			}
			// Returns true whenever it finishes; malformed XML or a non-numeric value ends Load
			// with an exception instead, and rows read before that point stay stored.
			return true;
		}
		public Promot Get(int iID)
		{
			Dictionary<int, Promot> dt = m_kMapDatas;
			Promot ret = null;
			if (!dt.TryGetValue(iID , out ret))
			{
				return null;
			}
			return ret;
		}

		public Promot At(int index)
		{
			// Out-of-range indexes throw ArgumentOutOfRangeException from the list.
			return m_kDatas[index];
		}

		public int GetSize()
		{
			return m_kDatas.Count;
		}
		

	}
}
