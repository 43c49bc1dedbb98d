/*
 * Reads Occupyschedule rows from XML text into a document-order list and a map keyed on uID. Get
 * looks a row up by uID, and At and GetSize walk the list; all three depend on Load having filled
 * the collections first.
 */
using System.Xml;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Table
{
    [System.Serializable]
	public class Occupyschedule
	{
		/// <summary>
		/// 据点刷新编号
		/// </summary>
		public uint uID;
		
		/// <summary>
		/// 据点开启实践
		/// </summary>
		public int iStartWeekDay;
		
		/// <summary>
		/// 时刻
		/// </summary>
		public int iStartHour;
		
		/// <summary>
		/// 持续时间
		/// </summary>
		public int iDuration;
	}
	
	public class OccupyscheduleConfig
	{
		private List<Occupyschedule> m_kDatas = new List<Occupyschedule>();
		private Dictionary<uint, Occupyschedule> m_kMapDatas =new Dictionary<uint, Occupyschedule>();
	

		public string GetXmlName()
		{
			return "OccupySchedule";
		}

		public bool Load(string text)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
            doc.LoadXml(text);
			XmlNodeList nodeList = doc.SelectSingleNode("root").ChildNodes;
			foreach (XmlElement xe in nodeList)
			{
				    Occupyschedule kTempAttr = new Occupyschedule();
				
				kTempAttr.uID = xe.Attributes["uID"]==null? 0:uint.Parse(xe.Attributes["uID"].Value);
				// Day and hour are stored as written, with no range check, so any int value is
				// accepted, and a missing attribute gives 0.
				kTempAttr.iStartWeekDay = xe.Attributes["iStartWeekDay"]==null? 0:int.Parse(xe.Attributes["iStartWeekDay"].Value);
				kTempAttr.iStartHour = xe.Attributes["iStartHour"]==null? 0:int.Parse(xe.Attributes["iStartHour"].Value);
				kTempAttr.iDuration = xe.Attributes["iDuration"]==null? 0:int.Parse(xe.Attributes["iDuration"].Value);
				m_kDatas.Add(kTempAttr);
				// Only the first row for a given uID goes into the map; later duplicates can be
				// reached only through At.
				if(!m_kMapDatas.ContainsKey( kTempAttr.uID))
				{
					m_kMapDatas[kTempAttr.uID] = kTempAttr;
				}
			}
			return true;
		}
		public Occupyschedule Get(uint uID)
		{
			Dictionary<uint, Occupyschedule> dt = m_kMapDatas;
			Occupyschedule ret = null;
			if (!dt.TryGetValue(uID , out ret))
			{
				// An unknown uID gives null rather than an exception, so callers must test the
				// result.
				return null;
			}
			return ret;
		}

		public Occupyschedule At(int index)
		{
			// Position follows document order, starting at 0.
			return m_kDatas[index];
		}

		public int GetSize()
		{
			return m_kDatas.Count;
		}
		

	}
}
