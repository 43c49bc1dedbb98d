/*
 * Parses an XML text into Daily rows, one per child element of the element named root, and indexes
 * them on two levels: first by uID, then by iIndex within that uID. Load appends every row to an
 * ordered list and keeps the first row for each uID and iIndex pair in the nested map. The two Get
 * overloads read that map and return null on any missing key, while At and GetSize walk the list
 * in document order.
 */
using System.Collections.Generic;
using System.Xml;

namespace Table
{
    public class Daily
    {
        public ushort uID;
        public ushort iIndex;
        public string acName;
        public ushort uType;
        public string acDesc;
        public int iNeedMinLevel;
        public int iNeedMaxLevel;
        public int iTriggerCount;
        public int iAwardExp;
        public int iAwardGold;
        public int iDiamond;
        public int iPhysical;
        public string acScript;
        public string acCheckScript;
        public List<uint> uTriggers;
        public string sLink;
        public string sIcon;
    };

    public class DailyConfig
    {
        private List<Daily> m_kDatas = new List<Daily>();//全部数据
        /// <summary>
        /// The outer key is uID and the inner key is iIndex. An inner dictionary is created the
        /// first time a uID appears and gets that row at once, so no inner dictionary is ever
        /// empty.
        /// </summary>
        private Dictionary<ushort, Dictionary<ushort, Daily>> m_kMapDatas = new Dictionary<ushort, Dictionary<ushort, Daily>>();


        public string GetXmlName()
        {
            return "Daily";
        }

        /// <summary>
        /// Appends without clearing. Because uID and iIndex are parsed as ushort, a value such as
        /// 70000 or -1 throws OverflowException instead of wrapping.
        /// </summary>
        public bool Load(string text )
        {
            var doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(text);

            var nodeList = doc.SelectSingleNode("root").ChildNodes;			//xml中所有的节点
            foreach (XmlElement node in nodeList)
            {
		Daily data = new Daily();
		data.uID = (node.Attributes["uID"] == null ? (ushort)0:ushort.Parse(node.Attributes["uID"].Value));
		data.iIndex = (node.Attributes["iIndex"] == null ? (ushort)0:ushort.Parse(node.Attributes["iIndex"].Value));
		data.acName = (node.Attributes["acName"]  == null ? string.Empty : node.Attributes["acName"].Value);
		data.uType = (node.Attributes["uType"] == null ? (ushort)0:ushort.Parse(node.Attributes["uType"].Value));
		data.acDesc = (node.Attributes["acDesc"]  == null ? string.Empty : node.Attributes["acDesc"].Value);
		data.iNeedMinLevel = (node.Attributes["iNeedMinLevel"] == null ? 0:int.Parse(node.Attributes["iNeedMinLevel"].Value));
		data.iNeedMaxLevel = (node.Attributes["iNeedMaxLevel"] == null ? 0:int.Parse(node.Attributes["iNeedMaxLevel"].Value));
		data.iTriggerCount = (node.Attributes["iTriggerCount"] == null ? 0:int.Parse(node.Attributes["iTriggerCount"].Value));
		data.iAwardExp = (node.Attributes["iAwardExp"] == null ? 0:int.Parse(node.Attributes["iAwardExp"].Value));
		data.iAwardGold = (node.Attributes["iAwardGold"] == null ? 0:int.Parse(node.Attributes["iAwardGold"].Value));
		data.iDiamond = (node.Attributes["iDiamond"] == null ? 0:int.Parse(node.Attributes["iDiamond"].Value));
		data.iPhysical = (node.Attributes["iPhysical"] == null ? 0:int.Parse(node.Attributes["iPhysical"].Value));
		data.acScript = (node.Attributes["acScript"]  == null ? string.Empty : node.Attributes["acScript"].Value);
		data.acCheckScript = (node.Attributes["acCheckScript"]  == null ? string.Empty : node.Attributes["acCheckScript"].Value);
		// This is a pipe-separated uint list: a missing or empty attribute gives an empty list,
		// and "4||9" gives [4, 9] because empty pieces are skipped.
		string listStackuTriggers = node.Attributes["uTriggers"] ==null ?string.Empty : node.Attributes["uTriggers"].Value; 
		string[] strListStackuTriggers = listStackuTriggers.Split('|');
		data.uTriggers = new  List<uint>();
		foreach (string listValue in strListStackuTriggers)
		{
		    if(listValue==string.Empty){
			continue;
		    }
		    data.uTriggers.Add(uint.Parse(listValue));
            }
		data.sLink = (node.Attributes["sLink"]  == null ? string.Empty : node.Attributes["sLink"].Value);
		data.sIcon = (node.Attributes["sIcon"]  == null ? string.Empty : node.Attributes["sIcon"].Value);

  		m_kDatas.Add(data);

		// Creates the inner dictionary only once per uID, so later rows with that uID are added to
		// the same dictionary.
		if (!m_kMapDatas.ContainsKey(data.uID)) { 
		    m_kMapDatas[data.uID] =  new Dictionary<ushort, Daily>() ; 
		}

		// A repeated pair keeps the first row: two rows with uID 1 and iIndex 2 both count in
		// GetSize, but Get(1, 2) returns the first one.
		if (!m_kMapDatas[data.uID].ContainsKey(data.iIndex)) { 
		    m_kMapDatas[data.uID][data.iIndex] =  data ; 
		}
            }
            return true;
        }

	
	/// <summary>
	/// Returns the stored inner dictionary itself, keyed by iIndex, so any change a caller makes to
	/// it shows up in later lookups.
	/// </summary>
	public Dictionary<ushort, Daily> Get(ushort uID)
	{
			Dictionary<ushort, Daily> retValue;
			if (!m_kMapDatas.TryGetValue(uID, out retValue))
			{
				return null;
			}
			return retValue;
	}

	/// <summary>
	/// Returns null both when the uID is unknown and when the uID exists but has no row with this
	/// iIndex.
	/// </summary>
	public Daily Get(ushort uID, ushort iIndex)
	{
			Dictionary<ushort, Daily> retValue;
			if (!m_kMapDatas.TryGetValue(uID, out retValue))
			{
				return null;
			}
			Daily retValue2;
			if (!retValue.TryGetValue(iIndex, out retValue2))
			{
				return null;
			}
			return retValue2;
	}

	//得到某个配置
        public Daily At(int index)
        {
            return m_kDatas[index];
        }

        //配置数量
        public int GetSize()
        {
            return m_kDatas.Count;
        }
    }
}
