/*
 * Parses game data tables from XML text into typed row objects. Each row shape has its own plain
 * class, paired with a Config class that holds the rows. A Config's Load reads every child element
 * of the root element and converts named attributes to fields. It then appends each row to a list
 * and also indexes the row by its ID in a dictionary. Get looks rows up by ID, while At and
 * GetSize walk them in document order. Load must run before Get, At or GetSize return anything,
 * and nothing clears the collections, so a second Load appends to the first.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using System.Security.Cryptography;

namespace Table
{
    /// <summary>
    /// One row of the AccountLevel table. Each field stays at 0 or null until Load fills it, and
    /// uID is the key used by AccountlevelConfig.Get.
    /// </summary>
    public class Accountlevel
    {
		public uint uID; //[ID]
		public int iLevel; //[账户等级]
		public int iNeedExp; //[升级需要经验值]
		public int iCardHoleAdd; //[开启第几个卡槽的数量]
		public ushort uType; //[开启功能类型]
		public string sLink; //[功能链接]
		public string sIcon; //[功能icon]
		public string sSystemName; //[系统名字]
		public string sSystemDescribe; //[功能描述]
		public int iTreasureTimes; //[探宝-...
		public int iScienceCD; //[科技-作战
		public int iMaxPower; //[作战-最大
    };

    public class AccountlevelConfig
    {
	    /// <summary>
	    /// All rows in document order, duplicates included; At and GetSize read this list.
	    /// </summary>
	    private List<Accountlevel> m_kDatas = new List<Accountlevel>();
	    /// <summary>
	    /// Holds the first row seen for each uID. Later rows with the same uID exist only in
	    /// m_kDatas.
	    /// </summary>
	    private Dictionary<uint, Accountlevel> m_kMapDatas = new Dictionary<uint, Accountlevel>();
 
	    /// <summary>
	    /// Returns a fixed table name, which Load itself does not use.
	    /// </summary>
	    public string GetXmlName()
	    {
		    return "AccountLevel";
	    }
 
	    public bool Load(string text)
	    {
		    XmlDocument xmlDoc = new XmlDocument();
		    // Clearing the resolver stops the parser from fetching external DTDs or entities, so
		    // the text is parsed on its own.
		    xmlDoc.XmlResolver = null;
		    xmlDoc.LoadXml(text);
		    // Needs a top-level element named root. If it is absent, SelectSingleNode returns null
		    // and this line throws NullReferenceException.
		    XmlNodeList nl	= xmlDoc.SelectSingleNode("root").ChildNodes;
		
		    // The foreach casts each child to XmlElement, so a comment or processing instruction
		    // directly under root throws InvalidCastException. Insignificant whitespace is not
		    // kept by default and causes no trouble.
		    foreach (XmlElement node in nl)
		    {
			    Accountlevel kData = new Accountlevel();
			    // A missing attribute yields 0 or String.Empty. A present attribute that is not a
			    // valid number throws FormatException, and a value out of range, such as a
			    // negative uID, throws OverflowException. Rows read before the bad one stay in
			    // both collections.
			    kData.uID = node.Attributes["uID"] == null ? (uint)0 : uint.Parse(node.Attributes["uID"].Value);
			    kData.iLevel = node.Attributes["iLevel"] == null ? 0 : int.Parse(node.Attributes["iLevel"].Value);
			    kData.iNeedExp = node.Attributes["iNeedExp"] == null ? 0 : int.Parse(node.Attributes["iNeedExp"].Value);
			    kData.iCardHoleAdd = node.Attributes["iCardHoleAdd"] == null ? 0 : int.Parse(node.Attributes["iCardHoleAdd"].Value);
			    // uType is parsed as a ushort, so any value above 65535 throws OverflowException.
			    kData.uType = node.Attributes["uType"] == null ? (ushort)0 : ushort.Parse(node.Attributes["uType"].Value);
			    kData.sLink = node.Attributes["sLink"] == null ? String.Empty : node.Attributes["sLink"].Value;
			    kData.sIcon = node.Attributes["sIcon"] == null ? String.Empty : node.Attributes["sIcon"].Value;
			    kData.sSystemName = node.Attributes["sSystemName"] == null ? String.Empty : node.Attributes["sSystemName"].Value;
			    kData.sSystemDescribe = node.Attributes["sSystemDescribe"] == null ? String.Empty : node.Attributes["sSystemDescribe"].Value;
			    kData.iTreasureTimes = node.Attributes["iTreasureTimes"] == null ? 0 : int.Parse(node.Attributes["iTreasureTimes"].Value);
			    kData.iScienceCD = node.Attributes["iScienceCD"] == null ? 0 : int.Parse(node.Attributes["iScienceCD"].Value);
			    kData.iMaxPower = node.Attributes["iMaxPower"] == null ? 0 : int.Parse(node.Attributes["iMaxPower"].Value);
 
			    m_kDatas.Add(kData);
			    // Keeps the first row for each uID. For example, rows with uID 5, 5 and 7 give
			    // GetSize 3, while Get(5) returns the first of the two.
			    if ( !m_kMapDatas.ContainsKey(kData.uID) )
				    m_kMapDatas[kData.uID] = kData;
 
		    }
		
		    // Returns true whenever it returns at all; any failure surfaces as an exception
		    // instead.
		    return true;
	    }
 
	    /// <summary>
	    /// Returns null when uID is not indexed, including before Load has run.
	    /// </summary>
	    public Accountlevel Get(uint uID)
	    {
		    Dictionary<uint, Accountlevel> map = m_kMapDatas;
		    Accountlevel kData = null;
		    if( !map.TryGetValue(uID, out kData) )
			    return null;
		    return kData;
	    }
 
	    /// <summary>
	    /// index counts rows in document order from 0. An index below 0, or at or above GetSize,
	    /// throws ArgumentOutOfRangeException.
	    /// </summary>
	    public Accountlevel At(int index)
	    {
		    return m_kDatas[index];
	    }
 
	    public int GetSize()
	    {
		    // Counts every loaded row, duplicate IDs included, so it can exceed the number of
		    // distinct IDs reachable through Get.
		    return m_kDatas.Count;
	    }
    }

    /// <summary>
    /// One row of the ActivityCDKey table, holding up to five pairs of item ID and count. A pair
    /// whose attributes are missing reads as item 0 with count 0.
    /// </summary>
    public class Activitycdkey
    {
		public int iID; //[ID]
		public uint uItemID1; //[物品   ID1]
		public int iNum1; //[物品数量1]
		public uint uItemID2; //[物品   ID2]
		public int iNum2; //[物品数量2]
		public uint uItemID3; //[物品   ID3]
		public int iNum3; //[物品数量3]
		public uint uItemID4; //[物品   ID4]
		public int iNum4; //[物品数量4]
		public uint uItemID5; //[物品   ID5]
		public int iNum5; //[物品数量5]
		public int iGiftbagNum; //[物品包编号]
		public string acDesc; //[描述]
    };

    public class ActivitycdkeyConfig
    {
	    /// <summary>
	    /// Uses the same list and first-wins index as AccountlevelConfig, keyed here by the signed
	    /// iID.
	    /// </summary>
	    private List<Activitycdkey> m_kDatas = new List<Activitycdkey>();
	    private Dictionary<int, Activitycdkey> m_kMapDatas = new Dictionary<int, Activitycdkey>();
 
	    public string GetXmlName()
	    {
		    return "ActivityCDKey";
	    }
 
	    /// <summary>
	    /// Follows the same steps and failure cases as AccountlevelConfig.Load: a root element is
	    /// required, children must be elements, missing attributes take defaults and malformed
	    /// numbers throw.
	    /// </summary>
	    public bool Load(string text)
	    {
		    XmlDocument xmlDoc = new XmlDocument();
		    xmlDoc.XmlResolver = null;
		    xmlDoc.LoadXml(text);
		    XmlNodeList nl	= xmlDoc.SelectSingleNode("root").ChildNodes;
		
		    foreach (XmlElement node in nl)
		    {
			    Activitycdkey kData = new Activitycdkey();
			    // A missing iID defaults to 0. Several rows without one therefore share key 0, and
			    // only the first of them is reachable through Get.
			    kData.iID = node.Attributes["iID"] == null ? 0 : int.Parse(node.Attributes["iID"].Value);
			    kData.uItemID1 = node.Attributes["uItemID1"] == null ? (uint)0 : uint.Parse(node.Attributes["uItemID1"].Value);
			    kData.iNum1 = node.Attributes["iNum1"] == null ? 0 : int.Parse(node.Attributes["iNum1"].Value);
			    kData.uItemID2 = node.Attributes["uItemID2"] == null ? (uint)0 : uint.Parse(node.Attributes["uItemID2"].Value);
			    kData.iNum2 = node.Attributes["iNum2"] == null ? 0 : int.Parse(node.Attributes["iNum2"].Value);
			    kData.uItemID3 = node.Attributes["uItemID3"] == null ? (uint)0 : uint.Parse(node.Attributes["uItemID3"].Value);
			    kData.iNum3 = node.Attributes["iNum3"] == null ? 0 : int.Parse(node.Attributes["iNum3"].Value);
			    kData.uItemID4 = node.Attributes["uItemID4"] == null ? (uint)0 : uint.Parse(node.Attributes["uItemID4"].Value);
			    kData.iNum4 = node.Attributes["iNum4"] == null ? 0 : int.Parse(node.Attributes["iNum4"].Value);
			    kData.uItemID5 = node.Attributes["uItemID5"] == null ? (uint)0 : uint.Parse(node.Attributes["uItemID5"].Value);
			    kData.iNum5 = node.Attributes["iNum5"] == null ? 0 : int.Parse(node.Attributes["iNum5"].Value);
			    kData.iGiftbagNum = node.Attributes["iGiftbagNum"] == null ? 0 : int.Parse(node.Attributes["iGiftbagNum"].Value);
			    // Stores the attribute text exactly as written, with no trimming.
			    kData.acDesc = node.Attributes["acDesc"] == null ? String.Empty : node.Attributes["acDesc"].Value;
 
			    m_kDatas.Add(kData);
			    if ( !m_kMapDatas.ContainsKey(kData.iID) )
				    m_kMapDatas[kData.iID] = kData;
 
		    }
		
		    return true;
	    }
 
	    public Activitycdkey Get(int iID)
	    {
		    Dictionary<int, Activitycdkey> map = m_kMapDatas;
		    Activitycdkey kData = null;
		    if( !map.TryGetValue(iID, out kData) )
			    return null;
		    return kData;
	    }
 
	    public Activitycdkey At(int index)
	    {
		    return m_kDatas[index];
	    }
 
	    public int GetSize()
	    {
		    return m_kDatas.Count;
	    }
    }

    /// <summary>
    /// One row of the ActivityMain table.
    /// </summary>
    public class Activitymain
    {
		public int iID; //[ID]
		public int iTextCant; //[页签数量]
		public int iTurn; //[届]
		public string sName; //[活动名称]
		public int iOrder; //[排序]
		public string acTitle; //[搜索值名                
		public string acTipFirst; //[提示         
		public string acTipSecond; //[提示         
		public int iSecondCondition; //[向导第二个检查...
		/// <summary>
		/// Despite the i prefix, iTimeBegin and iTimeOver hold raw attribute text, which Load
		/// stores without any date parsing.
		/// </summary>
		public string iTimeBegin; //[开始时间]
		public string iTimeOver; //[结束时间]
		public int iSchedule; //[流程]
    };

    public class ActivitymainConfig
    {
	    private List<Activitymain> m_kDatas = new List<Activitymain>();
	    private Dictionary<int, Activitymain> m_kMapDatas = new Dictionary<int, Activitymain>();
 
	    public string GetXmlName()
	    {
		    return "ActivityMain";
	    }
 
	    /// <summary>
	    /// Uses the same parse and index steps as the other Load methods, reading twelve attributes
	    /// per row.
	    /// </summary>
	    public bool Load(string text)
	    {
		    XmlDocument xmlDoc = new XmlDocument();
		    xmlDoc.XmlResolver = null;
		    xmlDoc.LoadXml(text);
		    XmlNodeList nl	= xmlDoc.SelectSingleNode("root").ChildNodes;
		
		    foreach (XmlElement node in nl)
		    {
			    Activitymain kData = new Activitymain();
			    kData.iID = node.Attributes["iID"] == null ? 0 : int.Parse(node.Attributes["iID"].Value);
			    kData.iTextCant = node.Attributes["iTextCant"] == null ? 0 : int.Parse(node.Attributes["iTextCant"].Value);
			    kData.iTurn = node.Attributes["iTurn"] == null ? 0 : int.Parse(node.Attributes["iTurn"].Value);
			    kData.sName = node.Attributes["sName"] == null ? String.Empty : node.Attributes["sName"].Value;
			    kData.iOrder = node.Attributes["iOrder"] == null ? 0 : int.Parse(node.Attributes["iOrder"].Value);
			    kData.acTitle = node.Attributes["acTitle"] == null ? String.Empty : node.Attributes["acTitle"].Value;
			    kData.acTipFirst = node.Attributes["acTipFirst"] == null ? String.Empty : node.Attributes["acTipFirst"].Value;
			    kData.acTipSecond = node.Attributes["acTipSecond"] == null ? String.Empty : node.Attributes["acTipSecond"].Value;
			    kData.iSecondCondition = node.Attributes["iSecondCondition"] == null ? 0 : int.Parse(node.Attributes["iSecondCondition"].Value);
			    // A missing attribute yields String.Empty rather than null, so a length check is
			    // enough to detect it.
			    kData.iTimeBegin = node.Attributes["iTimeBegin"] == null ? String.Empty : node.Attributes["iTimeBegin"].Value;
			    kData.iTimeOver = node.Attributes["iTimeOver"] == null ? String.Empty : node.Attributes["iTimeOver"].Value;
			    kData.iSchedule = node.Attributes["iSchedule"] == null ? 0 : int.Parse(node.Attributes["iSchedule"].Value);
 
			    m_kDatas.Add(kData);
			    if ( !m_kMapDatas.ContainsKey(kData.iID) )
				    m_kMapDatas[kData.iID] = kData;
 
		    }
		
		    return true;
	    }
 
	    public Activitymain Get(int iID)
	    {
		    Dictionary<int, Activitymain> map = m_kMapDatas;
		    Activitymain kData = null;
		    if( !map.TryGetValue(iID, out kData) )
			    return null;
		    return kData;
	    }
 
	    public Activitymain At(int index)
	    {
		    return m_kDatas[index];
	    }
 
	    public int GetSize()
	    {
		    return m_kDatas.Count;
	    }
    }

    /// <summary>
    /// One row of the ActivityPVP table, with the start date split across iTimeYear, iTimeMouth and
    /// iTimeDay as separate integers.
    /// </summary>
    public class Activitypvp
    {
		public int iID; //[ID]
		public string acTitle; //[标题]
		public int iLevel; //[等级需求]
		public int iTimeYear; //[开启时间-.]
		public int iTimeMouth; //[开启时间-...
		public int iTimeDay; //[开启时间-日]
		public int iTime; //[开启时长]
		public uint uItemID1; //[物品   ID1]
		public int iNum1; //[物品数量1]
    };

    /// <summary>
    /// Has the same list and first-wins index shape as the other Config classes, keyed by iID.
    /// </summary>
    public class ActivitypvpConfig
    {
	    private List<Activitypvp> m_kDatas = new List<Activitypvp>();
	    private Dictionary<int, Activitypvp> m_kMapDatas = new Dictionary<int, Activitypvp>();
 
	    public string GetXmlName()
	    {
		    return "ActivityPVP";
	    }
 
	    public bool Load(string text)
	    {
		    XmlDocument xmlDoc = new XmlDocument();
		    xmlDoc.XmlResolver = null;
		    xmlDoc.LoadXml(text);
		    XmlNodeList nl	= xmlDoc.SelectSingleNode("root").ChildNodes;
		
		    foreach (XmlElement node in nl)
		    {
			    Activitypvp kData = new Activitypvp();
			    kData.iID = node.Attributes["iID"] == null ? 0 : int.Parse(node.Attributes["iID"].Value);
			    kData.acTitle = node.Attributes["acTitle"] == null ? String.Empty : node.Attributes["acTitle"].Value;
			    kData.iLevel = node.Attributes["iLevel"] == null ? 0 : int.Parse(node.Attributes["iLevel"].Value);
			    kData.iTimeYear = node.Attributes["iTimeYear"] == null ? 0 : int.Parse(node.Attributes["iTimeYear"].Value);
			    kData.iTimeMouth = node.Attributes["iTimeMouth"] == null ? 0 : int.Parse(node.Attributes["iTimeMouth"].Value);
			    kData.iTimeDay = node.Attributes["iTimeDay"] == null ? 0 : int.Parse(node.Attributes["iTimeDay"].Value);
			    // iTime and the date parts are plain ints with no range check, so a day of 0 or 40
			    // loads without error.
			    kData.iTime = node.Attributes["iTime"] == null ? 0 : int.Parse(node.Attributes["iTime"].Value);
			    kData.uItemID1 = node.Attributes["uItemID1"] == null ? (uint)0 : uint.Parse(node.Attributes["uItemID1"].Value);
			    kData.iNum1 = node.Attributes["iNum1"] == null ? 0 : int.Parse(node.Attributes["iNum1"].Value);
 
			    m_kDatas.Add(kData);
			    if ( !m_kMapDatas.ContainsKey(kData.iID) )
				    m_kMapDatas[kData.iID] = kData;
 
		    }
		
		    return true;
	    }
 
	    /// <summary>
	    /// Returns null for an unknown iID.
	    /// </summary>
	    public Activitypvp Get(int iID)
	    {
		    Dictionary<int, Activitypvp> map = m_kMapDatas;
		    Activitypvp kData = null;
		    if( !map.TryGetValue(iID, out kData) )
			    return null;
		    return kData;
	    }
 
	    /// <summary>
	    /// Throws ArgumentOutOfRangeException for an index outside 0 to GetSize() - 1.
	    /// </summary>
	    public Activitypvp At(int index)
	    {
		    return m_kDatas[index];
	    }
 
	    public int GetSize()
	    {
		    return m_kDatas.Count;
	    }
    }

    /// <summary>
    /// One row of the ActivityReward table, with up to five pairs of item ID and count. acTurn is
    /// held as a string, whereas Activitymain.iTurn is an int.
    /// </summary>
    public class Activityreward
    {
		public int iID; //[ID]
		public int iIndex; //[序号]
		public string acTurn; //[届]
		public string acTitle; //[搜索值名                
		public int iLevel; //[等级要求]
		public uint uItemID1; //[物品   ID1]
		public int iNum1; //[物品数量1]
		public uint uItemID2; //[物品   ID2]
		public int iNum2; //[物品数量2]
		public uint uItemID3; //[物品   ID3]
		public int iNum3; //[物品数量3]
		public uint uItemID4; //[物品   ID4]
		public int iNum4; //[物品数量4]
		public uint uItemID5; //[物品   ID5]
		public int iNum5; //[物品数量5]
    };
}
