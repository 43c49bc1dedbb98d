/*
 * Parses an XML text into Function rows, one per child element of the element named root, reading
 * uID, iIndex, uItemID and iItemNum from each. It indexes the rows by uID and then by iIndex,
 * keeping the first row for each pair. Both Get overloads turn a failed lookup into null by
 * catching the exception it throws.
 */
using System.Collections.Generic;
using System.Xml;

namespace Table
{
    public class FunctionConfig
    {
        private List<Function> m_kDatas = new List<Function>();//全部数据
        /// <summary>
        /// Each inner dictionary is created when the first row of its uID arrives and is filled at
        /// once, so none is ever empty.
        /// </summary>
        private Dictionary<uint, Dictionary<int, Function>> m_kMapDatas = new Dictionary<uint, Dictionary<int, Function>>();


        public string GetXmlName()
        {
            return "Function";
        }

        public bool Load(string text )
        {
            var doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(text);

            var nodeList = doc.SelectSingleNode("root").ChildNodes;			//xml中所有的节点
            foreach (XmlElement node in nodeList)
            {
		Function data = new Function();
		data.uID = (node.Attributes["uID"] == null ? (uint)0:uint.Parse(node.Attributes["uID"].Value));
		data.iIndex = (node.Attributes["iIndex"] == null ? 0:int.Parse(node.Attributes["iIndex"].Value));
		data.uItemID = (node.Attributes["uItemID"] == null ? (uint)0:uint.Parse(node.Attributes["uItemID"].Value));
		data.iItemNum = (node.Attributes["iItemNum"] == null ? 0:int.Parse(node.Attributes["iItemNum"].Value));

  		m_kDatas.Add(data);

		if (!m_kMapDatas.ContainsKey(data.uID)) { 
		    m_kMapDatas[data.uID] =  new Dictionary<int, Function>() ; 
		}

		if (!m_kMapDatas[data.uID].ContainsKey(data.iIndex)) { 
		    m_kMapDatas[data.uID][data.iIndex] =  data ; 
		}
            }
            return true;
        }

	
	/// <summary>
	/// Indexing with a missing uID throws KeyNotFoundException, and the catch turns it into null; a
	/// dictionary that is found is returned as stored.
	/// </summary>
	public Dictionary<int,Function> Get(uint uID)
        {
			try
			{
				return m_kMapDatas[uID];
			}
			catch (System.Exception)
			{
				return null;
			}
	}

	
	/// <summary>
	/// A missing uID and a missing iIndex both throw inside the chained indexers, and both end in
	/// null.
	/// </summary>
	public Function? Get(uint uID, int iIndex)
        {
			try
			{
				return m_kMapDatas[uID][iIndex];
			}
			catch (System.Exception)
			{
				return null;
			}
	}

	//得到某个配置
        public Function At(int index)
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
