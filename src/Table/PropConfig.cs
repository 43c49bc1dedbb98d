/*
 * Loads Prop rows from XML text and indexes them by uID and by document position. Load turns each
 * root child into a Prop, with a 0 or empty default for every missing attribute, appends it to
 * m_kDatas and adds it to m_kMapDatas unless the uID is already there. Get, At and GetSize only
 * read these collections, so Load must come first.
 */
using System.Xml;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Table
{
    /// <summary>
    /// Every public field is filled in PropConfig.Load from the XML attribute of the same name.
    /// </summary>
    [System.Serializable]
	public class Prop
	{
		/// <summary>
		/// 地图道具ID
		/// </summary>
		public uint uID;
		
		/// <summary>
		/// 攻击次数改变
		/// </summary>
		public int iAttackNum;
		
		/// <summary>
		/// 按照百分比还是数值改变攻击次数
		/// </summary>
		public int iIsAtkNumPer;
		
		/// <summary>
		/// 攻击冷却时间改变
		/// </summary>
		public int iAttackCD;
		
		/// <summary>
		/// 按照百分比还是数值改变攻击力
		/// </summary>
		public int iIsAtkCDPer;
		
		/// <summary>
		/// 血量改变
		/// </summary>
		public int iHp;
		
		/// <summary>
		/// 按照百分比还是数值改变血量
		/// </summary>
		public int iIsHPPer;
		
		/// <summary>
		/// 复活时间改变(-1则不提供复活效果)
		/// </summary>
		public int iReliveTime;
		
		/// <summary>
		/// 药剂师技能延长时间值
		/// </summary>
		public int iAddToBase;
		
		/// <summary>
		/// 地图道具名字
		/// </summary>
		public string sDesc;
		
		/// <summary>
		/// 地图道具数值变化
		/// </summary>
		public int sDescValue;
		
		/// <summary>
		/// 地图道具种类（添加%或者-%）
		/// </summary>
		public int iIsDescPer;
	}
	
	public class PropConfig
	{
		private List<Prop> m_kDatas = new List<Prop>();
		private Dictionary<uint, Prop> m_kMapDatas =new Dictionary<uint, Prop>();
	

		public string GetXmlName()
		{
			return "Prop";
		}

		public bool Load(string text)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
            doc.LoadXml(text);
			XmlNodeList nodeList = doc.SelectSingleNode("root").ChildNodes;
			foreach (XmlElement xe in nodeList)
			{
				    Prop kTempAttr = new Prop();
				
				kTempAttr.uID = xe.Attributes["uID"]==null? 0:uint.Parse(xe.Attributes["uID"].Value);
				kTempAttr.iAttackNum = xe.Attributes["iAttackNum"]==null? 0:int.Parse(xe.Attributes["iAttackNum"].Value);
				// The iIs...Per values are stored as read, with no check that they are 0 or 1.
				kTempAttr.iIsAtkNumPer = xe.Attributes["iIsAtkNumPer"]==null? 0:int.Parse(xe.Attributes["iIsAtkNumPer"].Value);
				kTempAttr.iAttackCD = xe.Attributes["iAttackCD"]==null? 0:int.Parse(xe.Attributes["iAttackCD"].Value);
				kTempAttr.iIsAtkCDPer = xe.Attributes["iIsAtkCDPer"]==null? 0:int.Parse(xe.Attributes["iIsAtkCDPer"].Value);
				kTempAttr.iHp = xe.Attributes["iHp"]==null? 0:int.Parse(xe.Attributes["iHp"].Value);
				kTempAttr.iIsHPPer = xe.Attributes["iIsHPPer"]==null? 0:int.Parse(xe.Attributes["iIsHPPer"].Value);
				// A missing attribute gives 0, not -1, so only an explicit -1 in the XML carries
				// the no-relive value that the field's comment describes.
				kTempAttr.iReliveTime = xe.Attributes["iReliveTime"]==null? 0:int.Parse(xe.Attributes["iReliveTime"].Value);
				kTempAttr.iAddToBase = xe.Attributes["iAddToBase"]==null? 0:int.Parse(xe.Attributes["iAddToBase"].Value);
				kTempAttr.sDesc = xe.Attributes["sDesc"]==null?  string.Empty :xe.Attributes["sDesc"].Value;
				// sDescValue is parsed with int.Parse, so a value that is not an integer throws
				// FormatException.
				kTempAttr.sDescValue = xe.Attributes["sDescValue"]==null? 0:int.Parse(xe.Attributes["sDescValue"].Value);
				kTempAttr.iIsDescPer = xe.Attributes["iIsDescPer"]==null? 0:int.Parse(xe.Attributes["iIsDescPer"].Value);
				m_kDatas.Add(kTempAttr);
				// The first row for a uID wins in the map; a later row with the same uID is
				// reachable only by position.
				if(!m_kMapDatas.ContainsKey( kTempAttr.uID))
				{
					m_kMapDatas[kTempAttr.uID] = kTempAttr;
				}
			}
			return true;
		}
		public Prop Get(uint uID)
		{
			Dictionary<uint, Prop> dt = m_kMapDatas;
			Prop ret = null;
			if (!dt.TryGetValue(uID , out ret))
			{
				return null;
			}
			return ret;
		}

		public Prop At(int index)
		{
			// The index is the row's place in the XML, from 0 up to GetSize() - 1.
			return m_kDatas[index];
		}

		public int GetSize()
		{
			return m_kDatas.Count;
		}
		

	}
}
