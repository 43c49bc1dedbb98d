/*
 * Parses an XML text into Frame rows, one per child element of the element named root. It keeps
 * them in a list in document order and in a dictionary keyed by iID, which holds the first row for
 * each iID.
 */
using System.Collections.Generic;
using System.Xml;

namespace Table
{
    public class Frame
    {
        public int iID;
        public int iFrameID;
        public string sFuncName;
        public int iType;
    };

    public class FrameConfig
    {
        private List<Frame> m_kDatas = new List<Frame>();//全部数据
        private Dictionary<int, Frame> m_kMapDatas = new Dictionary<int, Frame>();


        public string GetXmlName()
        {
            return "Frame";
        }

        public bool Load(string text )
        {
            var doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(text);

            // SelectSingleNode returns null when there is no root element named root, and then
            // this line throws; every child must also be an element for the cast in the foreach.
            var nodeList = doc.SelectSingleNode("root").ChildNodes;			//xml中所有的节点
            foreach (XmlElement node in nodeList)
            {
		Frame data = new Frame();
		data.iID = (node.Attributes["iID"] == null ? 0:int.Parse(node.Attributes["iID"].Value));
		data.iFrameID = (node.Attributes["iFrameID"] == null ? 0:int.Parse(node.Attributes["iFrameID"].Value));
		data.sFuncName = (node.Attributes["sFuncName"]  == null ? string.Empty : node.Attributes["sFuncName"].Value);
		data.iType = (node.Attributes["iType"] == null ? 0:int.Parse(node.Attributes["iType"].Value));

  		m_kDatas.Add(data);

		if (!m_kMapDatas.ContainsKey(data.iID)) { 
		    m_kMapDatas[data.iID] =  data ; 
		}
            }
            return true;
        }

	
	public Frame Get(int iID)
	{
			Frame retValue;
			if (!m_kMapDatas.TryGetValue(iID, out retValue))
			{
				return null;
			}
			return retValue;
	}

	//得到某个配置
        public Frame At(int index)
        {
            // Throws ArgumentOutOfRangeException when index is outside 0 to GetSize() - 1, unlike
            // Get, which returns null.
            return m_kDatas[index];
        }

        //配置数量
        public int GetSize()
        {
            return m_kDatas.Count;
        }
    }
}
