/*
 * Parses XML text into Gameassist rows, one per child element of root, keeping them in a list in
 * document order and in a dictionary keyed by uID. Load has to run before Get, At or GetSize
 * return data; it only appends, and an exception partway through leaves the rows already parsed in
 * both collections.
 */
using System.Collections.Generic;
using System.Xml;

namespace Table
{
    /// <summary>
    /// Hint row; strings default to string.Empty and numbers to 0 when absent.
    /// </summary>
    public class Gameassist
    {
        public uint uID;
        public int iWeight;
        public int iWarnType;
        public int iWarnInterval;
        public string sSoundName;
        public int iShowType;
        public string sLabelDes;
        public string sText;
        public int iParam1;
        public int iParam2;
        public int iParam3;
    };

    /// <summary>
    /// Note the XML name below is "GameAssist" while the type is Gameassist.
    /// </summary>
    public class GameassistConfig
    {
        /// <summary>
        /// Every parsed row in document order, duplicates included; At and GetSize read it
        /// directly.
        /// </summary>
        private List<Gameassist> m_kDatas = new List<Gameassist>();//全部数据
        /// <summary>
        /// Maps uID to the first row that carries it; a row without a uID attribute is stored under
        /// key 0.
        /// </summary>
        private Dictionary<uint, Gameassist> m_kMapDatas = new Dictionary<uint, Gameassist>();


        public string GetXmlName()
        {
            return "GameAssist";
        }

        public bool Load(string text )
        {
            var doc = new XmlDocument();
            doc.XmlResolver = null;
            // LoadXml throws XmlException on malformed text before any row of this call is added.
            doc.LoadXml(text);

            var nodeList = doc.SelectSingleNode("root").ChildNodes;			//xml中所有的节点
            // The cast to XmlElement throws InvalidCastException if root holds a comment or text
            // node.
            foreach (XmlElement node in nodeList)
            {
		Gameassist data = new Gameassist();
		// A negative or non-numeric uID makes uint.Parse throw.
		data.uID = (node.Attributes["uID"] == null ? (uint)0:uint.Parse(node.Attributes["uID"].Value));
		// int.Parse throws FormatException on an empty or non-numeric value such as iWeight="",
		// which stops the load.
		data.iWeight = (node.Attributes["iWeight"] == null ? 0:int.Parse(node.Attributes["iWeight"].Value));
		data.iWarnType = (node.Attributes["iWarnType"] == null ? 0:int.Parse(node.Attributes["iWarnType"].Value));
		data.iWarnInterval = (node.Attributes["iWarnInterval"] == null ? 0:int.Parse(node.Attributes["iWarnInterval"].Value));
		data.sSoundName = (node.Attributes["sSoundName"]  == null ? string.Empty : node.Attributes["sSoundName"].Value);
		data.iShowType = (node.Attributes["iShowType"] == null ? 0:int.Parse(node.Attributes["iShowType"].Value));
		data.sLabelDes = (node.Attributes["sLabelDes"]  == null ? string.Empty : node.Attributes["sLabelDes"].Value);
		data.sText = (node.Attributes["sText"]  == null ? string.Empty : node.Attributes["sText"].Value);
		data.iParam1 = (node.Attributes["iParam1"] == null ? 0:int.Parse(node.Attributes["iParam1"].Value));
		data.iParam2 = (node.Attributes["iParam2"] == null ? 0:int.Parse(node.Attributes["iParam2"].Value));
		data.iParam3 = (node.Attributes["iParam3"] == null ? 0:int.Parse(node.Attributes["iParam3"].Value));

  		m_kDatas.Add(data);

		// First row per uID wins the lookup.
		if (!m_kMapDatas.ContainsKey(data.uID)) { 
		    m_kMapDatas[data.uID] =  data ; 
		}
            }
            return true;
        }

	
	/// <summary>
	/// Null for an unknown uID.
	/// </summary>
	public Gameassist Get(uint uID)
	{
			Gameassist retValue;
			if (!m_kMapDatas.TryGetValue(uID, out retValue))
			{
				return null;
			}
			return retValue;
	}

	//得到某个配置
        public Gameassist At(int index)
        {
            // Throws ArgumentOutOfRangeException for an index outside 0 to GetSize() - 1.
            return m_kDatas[index];
        }

        //配置数量
        public int GetSize()
        {
            return m_kDatas.Count;
        }
    }
}
