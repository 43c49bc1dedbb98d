/*
 * Parses an XML text into Economic rows, one per child element of the element named root. It lists
 * them in document order and indexes them by iID, where the first row for each iID wins.
 */
using System.Collections.Generic;
using System.Xml;

namespace Table
{
    public class Economic
    {
        public int iID;
        public int iGoldMax;
        public int iGoldUp;
        public int iLevelGold;
        public int iLevelTime;
    };

    public class EconomicConfig
    {
        private List<Economic> m_kDatas = new List<Economic>();//全部数据
        /// <summary>
        /// Only the first row for each iID is stored here; rows without an iID attribute all share
        /// key 0.
        /// </summary>
        private Dictionary<int, Economic> m_kMapDatas = new Dictionary<int, Economic>();


        public string GetXmlName()
        {
            return "Economic";
        }

        /// <summary>
        /// Adds to the existing rows on each call. A numeric attribute that is present but not a
        /// valid int throws, and the method never returns false.
        /// </summary>
        public bool Load(string text )
        {
            var doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(text);

            var nodeList = doc.SelectSingleNode("root").ChildNodes;			//xml中所有的节点
            foreach (XmlElement node in nodeList)
            {
		Economic data = new Economic();
		data.iID = (node.Attributes["iID"] == null ? 0:int.Parse(node.Attributes["iID"].Value));
		data.iGoldMax = (node.Attributes["iGoldMax"] == null ? 0:int.Parse(node.Attributes["iGoldMax"].Value));
		data.iGoldUp = (node.Attributes["iGoldUp"] == null ? 0:int.Parse(node.Attributes["iGoldUp"].Value));
		data.iLevelGold = (node.Attributes["iLevelGold"] == null ? 0:int.Parse(node.Attributes["iLevelGold"].Value));
		data.iLevelTime = (node.Attributes["iLevelTime"] == null ? 0:int.Parse(node.Attributes["iLevelTime"].Value));

  		m_kDatas.Add(data);

		if (!m_kMapDatas.ContainsKey(data.iID)) { 
		    m_kMapDatas[data.iID] =  data ; 
		}
            }
            return true;
        }

	
	/// <summary>
	/// Null means that no loaded row carries this iID.
	/// </summary>
	public Economic Get(int iID)
	{
			Economic retValue;
			if (!m_kMapDatas.TryGetValue(iID, out retValue))
			{
				return null;
			}
			return retValue;
	}

	//得到某个配置
        public Economic At(int index)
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
