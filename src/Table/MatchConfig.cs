/*
 * Parses a Match table from XML text into Match rows and serves them by uID or by list position.
 * Load walks each child element of the root, fills a new Match from its attributes, appends it to
 * m_kDatas in document order, and registers it in m_kMapDatas only when its uID is not yet there.
 * Get, At and GetSize only read those two collections, so they find nothing until Load has run. A
 * second Load appends to what the first one stored rather than replacing it.
 */
using System.Xml;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Table
{
	public class MatchConfig
	{
		/// <summary>
		/// Every parsed row in document order, rows with a repeated uID included; At indexes into
		/// it and GetSize counts it.
		/// </summary>
		private List<Match> m_kDatas = new List<Match>();
		/// <summary>
		/// Holds the first row seen for each uID; later rows with the same uID live only in
		/// m_kDatas, and rows with no uID attribute all share key 0.
		/// </summary>
		private Dictionary<uint, Match> m_kMapDatas =new Dictionary<uint, Match>();
	

		public string GetXmlName()
		{
			return "Match";
		}

		public bool Load(string text)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
            doc.LoadXml(text);
			XmlNodeList nodeList = doc.SelectSingleNode("root").ChildNodes;
			foreach (XmlElement xe in nodeList)
			{
				    Match kTempAttr = new Match();
				
				// Each scalar field follows one rule: a missing attribute gives 0 or an empty
				// string, a present but non-numeric value makes Parse throw FormatException, and a
				// negative value for a uint field throws OverflowException.
				kTempAttr.uID = xe.Attributes["uID"]==null? 0:uint.Parse(xe.Attributes["uID"].Value);
				kTempAttr.uMapID = xe.Attributes["uMapID"]==null? 0:uint.Parse(xe.Attributes["uMapID"].Value);
				kTempAttr.iPlayerNum = xe.Attributes["iPlayerNum"]==null? 0:int.Parse(xe.Attributes["iPlayerNum"].Value);
				kTempAttr.acName = xe.Attributes["acName"]==null?  string.Empty :xe.Attributes["acName"].Value;
				kTempAttr.acDesc = xe.Attributes["acDesc"]==null?  string.Empty :xe.Attributes["acDesc"].Value;
				kTempAttr.acEndScript = xe.Attributes["acEndScript"]==null?  string.Empty :xe.Attributes["acEndScript"].Value;
				kTempAttr.acLeaveScript = xe.Attributes["acLeaveScript"]==null?  string.Empty :xe.Attributes["acLeaveScript"].Value;
				kTempAttr.acLevelScript = xe.Attributes["acLevelScript"]==null?  string.Empty :xe.Attributes["acLevelScript"].Value;
				kTempAttr.acAwardScript = xe.Attributes["acAwardScript"]==null?  string.Empty :xe.Attributes["acAwardScript"].Value;
				kTempAttr.sExtraLoad = xe.Attributes["sExtraLoad"]==null?  string.Empty :xe.Attributes["sExtraLoad"].Value;
		string acampplayersnums =xe.Attributes["aiCampPlayersNum"]==null? string.Empty :xe.Attributes["aiCampPlayersNum"].Value;
		// A missing attribute becomes an empty string, and splitting that yields one empty field,
		// so the list ends up empty rather than null.
		string[] aCampPlayersNum = acampplayersnums.Split('|');
		kTempAttr.aiCampPlayersNum = new List<int>();
		foreach (string field in aCampPlayersNum)
		{
			// Empty fields from doubled or trailing separators are skipped, so "2|3|" gives [2,
			// 3].
			if(field==string.Empty)
				continue;
			kTempAttr.aiCampPlayersNum.Add(int.Parse(field));
		}

				// The (ushort)0 cast gives both branches the same type; any value from 0 to 65535
				// is accepted, not only 0 or 1.
				kTempAttr.bEnableRobot = xe.Attributes["bEnableRobot"]==null? (ushort)0:ushort.Parse(xe.Attributes["bEnableRobot"].Value);
				kTempAttr.iWaitForRobot = xe.Attributes["iWaitForRobot"]==null? 0:int.Parse(xe.Attributes["iWaitForRobot"].Value);
				kTempAttr.iRobotRandomUp = xe.Attributes["iRobotRandomUp"]==null? 0:int.Parse(xe.Attributes["iRobotRandomUp"].Value);
				kTempAttr.iRobotTimes = xe.Attributes["iRobotTimes"]==null? 0:int.Parse(xe.Attributes["iRobotTimes"].Value);
				kTempAttr.iHeroStar = xe.Attributes["iHeroStar"]==null? 0:int.Parse(xe.Attributes["iHeroStar"].Value);
				kTempAttr.iHeroEquipLevel = xe.Attributes["iHeroEquipLevel"]==null? 0:int.Parse(xe.Attributes["iHeroEquipLevel"].Value);
				kTempAttr.iUnitLevel = xe.Attributes["iUnitLevel"]==null? 0:int.Parse(xe.Attributes["iUnitLevel"].Value);
				kTempAttr.iUnitRank = xe.Attributes["iUnitRank"]==null? 0:int.Parse(xe.Attributes["iUnitRank"].Value);
				kTempAttr.iHeroLevel = xe.Attributes["iHeroLevel"]==null? 0:int.Parse(xe.Attributes["iHeroLevel"].Value);
				kTempAttr.uAwardRanlibID = xe.Attributes["uAwardRanlibID"]==null? 0:uint.Parse(xe.Attributes["uAwardRanlibID"].Value);
				kTempAttr.uLostRanlibID = xe.Attributes["uLostRanlibID"]==null? 0:uint.Parse(xe.Attributes["uLostRanlibID"].Value);
				kTempAttr.uDrawRanlibID = xe.Attributes["uDrawRanlibID"]==null? 0:uint.Parse(xe.Attributes["uDrawRanlibID"].Value);
		string aweekfreeheroS =xe.Attributes["auWeekFreeHero"]==null? string.Empty :xe.Attributes["auWeekFreeHero"].Value;
		string[] aWeekFreeHero = aweekfreeheroS.Split('|');
		kTempAttr.auWeekFreeHero = new List<int>();
		foreach (string field in aWeekFreeHero)
		{
			if(field==string.Empty)
				continue;
			// The field is packed from its UTF-8 bytes, first byte highest: "AB12" gives 0x41 0x42
			// 0x31 0x32 and the int 0x41423132. The length test counts bytes, not characters, so a
			// field with non-ASCII characters can pass with fewer than four characters, and a
			// first byte of 0x80 or more gives a negative int.
			byte[] buf = System.Text.Encoding.UTF8.GetBytes(field);
			if(buf.Length==4)
				kTempAttr.auWeekFreeHero.Add((int)((int)buf[3] | (buf[2] << 8) | (buf[1] << 16) | (buf[0] << 24)));
			else
				kTempAttr.auWeekFreeHero.Add(0);
		}
		string aweekfreeunit1S =xe.Attributes["auWeekFreeUnit1"]==null? string.Empty :xe.Attributes["auWeekFreeUnit1"].Value;
		string[] aWeekFreeUnit1 = aweekfreeunit1S.Split('|');
		kTempAttr.auWeekFreeUnit1 = new List<int>();
		foreach (string field in aWeekFreeUnit1)
		{
			if(field==string.Empty)
				continue;
			byte[] buf = System.Text.Encoding.UTF8.GetBytes(field);
			if(buf.Length==4)
				kTempAttr.auWeekFreeUnit1.Add((int)((int)buf[3] | (buf[2] << 8) | (buf[1] << 16) | (buf[0] << 24)));
			else
				kTempAttr.auWeekFreeUnit1.Add(0);
		}
		string aweekfreeunit2S =xe.Attributes["auWeekFreeUnit2"]==null? string.Empty :xe.Attributes["auWeekFreeUnit2"].Value;
		string[] aWeekFreeUnit2 = aweekfreeunit2S.Split('|');
		kTempAttr.auWeekFreeUnit2 = new List<int>();
		foreach (string field in aWeekFreeUnit2)
		{
			if(field==string.Empty)
				continue;
			byte[] buf = System.Text.Encoding.UTF8.GetBytes(field);
			if(buf.Length==4)
				kTempAttr.auWeekFreeUnit2.Add((int)((int)buf[3] | (buf[2] << 8) | (buf[1] << 16) | (buf[0] << 24)));
			else
				kTempAttr.auWeekFreeUnit2.Add(0);
		}
		string aweekfreeunit3S =xe.Attributes["auWeekFreeUnit3"]==null? string.Empty :xe.Attributes["auWeekFreeUnit3"].Value;
		string[] aWeekFreeUnit3 = aweekfreeunit3S.Split('|');
		kTempAttr.auWeekFreeUnit3 = new List<int>();
		foreach (string field in aWeekFreeUnit3)
		{
			if(field==string.Empty)
				continue;
			byte[] buf = System.Text.Encoding.UTF8.GetBytes(field);
			if(buf.Length==4)
				kTempAttr.auWeekFreeUnit3.Add((int)((int)buf[3] | (buf[2] << 8) | (buf[1] << 16) | (buf[0] << 24)));
			else
				kTempAttr.auWeekFreeUnit3.Add(0);
		}
				m_kDatas.Add(kTempAttr);
				// This check makes the first row win for a repeated uID; the indexer alone would
				// let the last one overwrite it.
				if(!m_kMapDatas.ContainsKey( kTempAttr.uID))
				{
					m_kMapDatas[kTempAttr.uID] = kTempAttr;
				}
			}
			return true;
		}
		public Match Get(uint uID)
		{
			Dictionary<uint, Match> dt = m_kMapDatas;
			Match ret = null;
			if (!dt.TryGetValue(uID , out ret))
			{
				return null;
			}
			return ret;
		}

		/// <summary>
		/// The index is the row's position in the XML, from 0 to GetSize() - 1; outside that range
		/// List throws ArgumentOutOfRangeException.
		/// </summary>
		public Match At(int index)
		{
			return m_kDatas[index];
		}

		public int GetSize()
		{
			return m_kDatas.Count;
		}
		

	}
}
