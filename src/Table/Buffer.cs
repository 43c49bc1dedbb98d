/*
 * Parses an XML text into Buffer rows, one per child element of the element named root, and serves
 * them by iBufferTypeID or by position. A missing numeric attribute becomes 0 and a missing text
 * attribute becomes the empty string. The lookup dictionary keeps the first row for each key.
 */
using System.Collections.Generic;
using System.Xml;

namespace Table
{
    public class Buffer
    {
        public int iBufferTypeID;
        public int iBufferTime;
        public int iBuffType;
        public string sBufferComm;
        public int iBufferNumType;
        public int iBufferDamage;
        public int iMaxAddNum;
        public string sBufferEffect;
        public string sBufferEP;
        public string sBufferIcon;
        public string sBufferDesc;
    };

    public class BufferConfig
    {
        private List<Buffer> m_kDatas = new List<Buffer>();//全部数据
        /// <summary>
        /// Holds only the first row for each iBufferTypeID; later rows with the same key stay in
        /// m_kDatas and can be reached only through At.
        /// </summary>
        private Dictionary<int, Buffer> m_kMapDatas = new Dictionary<int, Buffer>();


        public string GetXmlName()
        {
            return "Buffer";
        }

        /// <summary>
        /// Keeps earlier rows, so repeated calls accumulate. A numeric attribute that fails to
        /// parse throws and stops the load, and the rows added before it stay stored.
        /// </summary>
        public bool Load(string text )
        {
            var doc = new XmlDocument();
            // With no resolver, external entities and DTDs that the text refers to are not
            // fetched.
            doc.XmlResolver = null;
            doc.LoadXml(text);

            var nodeList = doc.SelectSingleNode("root").ChildNodes;			//xml中所有的节点
            foreach (XmlElement node in nodeList)
            {
		Buffer data = new Buffer();
		data.iBufferTypeID = (node.Attributes["iBufferTypeID"] == null ? 0:int.Parse(node.Attributes["iBufferTypeID"].Value));
		data.iBufferTime = (node.Attributes["iBufferTime"] == null ? 0:int.Parse(node.Attributes["iBufferTime"].Value));
		data.iBuffType = (node.Attributes["iBuffType"] == null ? 0:int.Parse(node.Attributes["iBuffType"].Value));
		// Text attributes are copied as given; only a missing attribute is mapped to the empty
		// string.
		data.sBufferComm = (node.Attributes["sBufferComm"]  == null ? string.Empty : node.Attributes["sBufferComm"].Value);
		data.iBufferNumType = (node.Attributes["iBufferNumType"] == null ? 0:int.Parse(node.Attributes["iBufferNumType"].Value));
		data.iBufferDamage = (node.Attributes["iBufferDamage"] == null ? 0:int.Parse(node.Attributes["iBufferDamage"].Value));
		data.iMaxAddNum = (node.Attributes["iMaxAddNum"] == null ? 0:int.Parse(node.Attributes["iMaxAddNum"].Value));
		data.sBufferEffect = (node.Attributes["sBufferEffect"]  == null ? string.Empty : node.Attributes["sBufferEffect"].Value);
		data.sBufferEP = (node.Attributes["sBufferEP"]  == null ? string.Empty : node.Attributes["sBufferEP"].Value);
		data.sBufferIcon = (node.Attributes["sBufferIcon"]  == null ? string.Empty : node.Attributes["sBufferIcon"].Value);
		data.sBufferDesc = (node.Attributes["sBufferDesc"]  == null ? string.Empty : node.Attributes["sBufferDesc"].Value);

  		m_kDatas.Add(data);

		if (!m_kMapDatas.ContainsKey(data.iBufferTypeID)) { 
		    m_kMapDatas[data.iBufferTypeID] =  data ; 
		}
            }
            return true;
        }

	
	/// <summary>
	/// Returns null when no loaded row has this key; rows without an iBufferTypeID attribute are
	/// keyed under 0.
	/// </summary>
	public Buffer Get(int iBufferTypeID)
	{
			Buffer retValue;
			if (!m_kMapDatas.TryGetValue(iBufferTypeID, out retValue))
			{
				return null;
			}
			return retValue;
	}

	//得到某个配置
        public Buffer At(int index)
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
