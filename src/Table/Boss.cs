/*
 * Parses an XML text into Boss rows, one per child element of the element named root, and serves
 * them two ways. Load fills each row from attributes, appends it to an ordered list and indexes it
 * by uID, keeping the first row per uID. Get looks rows up by uID, while At and GetSize walk the
 * list in document order; before Load runs they find nothing.
 */
using System.Collections.Generic;
using System.Xml;

namespace Table
{
    public class Boss
    {
        public uint uID;
        public uint uMapID;
        public int iPlayerNum;
        public int iTimes;
        public int iCD;
        public int iAddedCD;
        public List<uint> auAwardRanlibIDs;
        public int iStartWeekDay;
        public int iStartHour;
        public int iDuration;
        public int iBossPerHp;
        public int iBossHP;
        public int iCostDiamond;
        public int iAddCostDiamond;
    };

    public class BossConfig
    {
        private List<Boss> m_kDatas = new List<Boss>();//全部数据
        private Dictionary<uint, Boss> m_kMapDatas = new Dictionary<uint, Boss>();


        public string GetXmlName()
        {
            return "Boss";
        }

        /// <summary>
        /// Adds to both collections without clearing them, so calling it twice doubles the rows. A
        /// missing attribute gives 0, but a value that is not a number or is out of range makes
        /// Parse throw; the method never returns false.
        /// </summary>
        public bool Load(string text )
        {
            var doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(text);

            // The root element must be named root or this line throws, and every child must be an
            // element because the foreach casts each one to XmlElement.
            var nodeList = doc.SelectSingleNode("root").ChildNodes;			//xml中所有的节点
            foreach (XmlElement node in nodeList)
            {
		Boss data = new Boss();
		data.uID = (node.Attributes["uID"] == null ? (uint)0:uint.Parse(node.Attributes["uID"].Value));
		data.uMapID = (node.Attributes["uMapID"] == null ? (uint)0:uint.Parse(node.Attributes["uMapID"].Value));
		data.iPlayerNum = (node.Attributes["iPlayerNum"] == null ? 0:int.Parse(node.Attributes["iPlayerNum"].Value));
		data.iTimes = (node.Attributes["iTimes"] == null ? 0:int.Parse(node.Attributes["iTimes"].Value));
		data.iCD = (node.Attributes["iCD"] == null ? 0:int.Parse(node.Attributes["iCD"].Value));
		data.iAddedCD = (node.Attributes["iAddedCD"] == null ? 0:int.Parse(node.Attributes["iAddedCD"].Value));
		// A missing or empty attribute splits into one empty piece and yields an empty list;
		// "3|5||7" yields [3, 5, 7] because empty pieces are skipped.
		string listStackawardCgn = node.Attributes["auAwardRanlibIDs"] ==null ?string.Empty : node.Attributes["auAwardRanlibIDs"].Value; 
		string[] strListStackawardCgn = listStackawardCgn.Split('|');
		data.auAwardRanlibIDs = new  List<uint>();
		foreach (string listValue in strListStackawardCgn)
		{
		    if(listValue==string.Empty){
			continue;
		    }
		    data.auAwardRanlibIDs.Add(uint.Parse(listValue));
            }
		data.iStartWeekDay = (node.Attributes["iStartWeekDay"] == null ? 0:int.Parse(node.Attributes["iStartWeekDay"].Value));
		data.iStartHour = (node.Attributes["iStartHour"] == null ? 0:int.Parse(node.Attributes["iStartHour"].Value));
		data.iDuration = (node.Attributes["iDuration"] == null ? 0:int.Parse(node.Attributes["iDuration"].Value));
		data.iBossPerHp = (node.Attributes["iBossPerHp"] == null ? 0:int.Parse(node.Attributes["iBossPerHp"].Value));
		data.iBossHP = (node.Attributes["iBossHP"] == null ? 0:int.Parse(node.Attributes["iBossHP"].Value));
		data.iCostDiamond = (node.Attributes["iCostDiamond"] == null ? 0:int.Parse(node.Attributes["iCostDiamond"].Value));
		data.iAddCostDiamond = (node.Attributes["iAddCostDiamond"] == null ? 0:int.Parse(node.Attributes["iAddCostDiamond"].Value));

  		m_kDatas.Add(data);

		// Two rows with uID 7 both count in GetSize, but Get(7) returns the first one.
		if (!m_kMapDatas.ContainsKey(data.uID)) { 
		    m_kMapDatas[data.uID] =  data ; 
		}
            }
            return true;
        }

	
	public Boss Get(uint uID)
	{
			Boss retValue;
			if (!m_kMapDatas.TryGetValue(uID, out retValue))
			{
				return null;
			}
			return retValue;
	}

	//得到某个配置
        public Boss At(int index)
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
