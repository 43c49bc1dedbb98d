/*
 * Builds Occupybase rows from XML text and keeps them in two collections: a list in document order
 * for At and GetSize, and a map on uID for Get. Load fills both in one pass, so the accessors
 * return nothing useful before it runs, and calling it again adds rows on top of the earlier ones.
 */
using System.Xml;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Table
{
    [System.Serializable]
	public class Occupybase
	{
		/// <summary>
		/// 占领据点编号
		/// </summary>
		public uint uID;
		
		/// <summary>
		/// 获得的buff列表
		/// </summary>
		public List<int> auBuffLt;
		
		/// <summary>
		/// 金币增益
		/// </summary>
		public int iGoldIncrease;
		
		/// <summary>
		/// 据点存留时间
		/// </summary>
		public int iLimitTime;
		
		/// <summary>
		/// 召唤兵种ID
		/// </summary>
		public string sSummonUnit;
		
		/// <summary>
		/// 冷却时间
		/// </summary>
		public int iCD;
		
		/// <summary>
		/// 召唤次数
		/// </summary>
		public int iSummonNumber;
		
		/// <summary>
		/// 据点名称
		/// </summary>
		public string acName;
	}
	
	public class OccupybaseConfig
	{
		/// <summary>
		/// All rows in the order Load met them, rows with a repeated uID included.
		/// </summary>
		private List<Occupybase> m_kDatas = new List<Occupybase>();
		/// <summary>
		/// Holds the first row for each uID only; rows with no uID attribute are stored under key
		/// 0.
		/// </summary>
		private Dictionary<uint, Occupybase> m_kMapDatas =new Dictionary<uint, Occupybase>();
	

		public string GetXmlName()
		{
			return "OccupyBase";
		}

		public bool Load(string text)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
            doc.LoadXml(text);
			// If the text has no root element, SelectSingleNode returns null and this line throws
			// NullReferenceException.
			XmlNodeList nodeList = doc.SelectSingleNode("root").ChildNodes;
			// Every child is cast to XmlElement, so a non-element child such as an XML comment
			// makes the loop throw InvalidCastException.
			foreach (XmlElement xe in nodeList)
			{
				    Occupybase kTempAttr = new Occupybase();
				
				kTempAttr.uID = xe.Attributes["uID"]==null? 0:uint.Parse(xe.Attributes["uID"].Value);
		string abufflts =xe.Attributes["auBuffLt"]==null? string.Empty :xe.Attributes["auBuffLt"].Value;
		// "5|7" gives [5, 7]; a missing attribute gives an empty list; a field that is not an
		// integer makes int.Parse throw FormatException.
		string[] aBuffLt = abufflts.Split('|');
		kTempAttr.auBuffLt = new List<int>();
		foreach (string field in aBuffLt)
		{
			if(field==string.Empty)
				continue;
			kTempAttr.auBuffLt.Add(int.Parse(field));
		}

				kTempAttr.iGoldIncrease = xe.Attributes["iGoldIncrease"]==null? 0:int.Parse(xe.Attributes["iGoldIncrease"].Value);
				kTempAttr.iLimitTime = xe.Attributes["iLimitTime"]==null? 0:int.Parse(xe.Attributes["iLimitTime"].Value);
				kTempAttr.sSummonUnit = xe.Attributes["sSummonUnit"]==null?  string.Empty :xe.Attributes["sSummonUnit"].Value;
				kTempAttr.iCD = xe.Attributes["iCD"]==null? 0:int.Parse(xe.Attributes["iCD"].Value);
				kTempAttr.iSummonNumber = xe.Attributes["iSummonNumber"]==null? 0:int.Parse(xe.Attributes["iSummonNumber"].Value);
				kTempAttr.acName = xe.Attributes["acName"]==null?  string.Empty :xe.Attributes["acName"].Value;
				m_kDatas.Add(kTempAttr);
				if(!m_kMapDatas.ContainsKey( kTempAttr.uID))
				{
					m_kMapDatas[kTempAttr.uID] = kTempAttr;
				}
			}
			return true;
		}
		public Occupybase Get(uint uID)
		{
			Dictionary<uint, Occupybase> dt = m_kMapDatas;
			Occupybase ret = null;
			if (!dt.TryGetValue(uID , out ret))
			{
				return null;
			}
			return ret;
		}

		public Occupybase At(int index)
		{
			return m_kDatas[index];
		}

		public int GetSize()
		{
			return m_kDatas.Count;
		}
		

	}
}
