/*
 * Loads the map army XML table into Maparmy rows, indexed by map ID and then by section. Each
 * row's iCount attribute is split on '|' into a list of integers, and the other fields come
 * straight from attributes. Lookup by one key returns all sections of a map, and lookup by two
 * keys returns a single row. At and GetSize walk the rows in document order.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Table
{
    public class Maparmy
    {
        public Int32 iID; 			//	地图ID		地图ID			地图实例初始化索引
        public Int32 iSec; 	    //小节ID
        public String sUnitLt; 			//敌人队列         与游戏需求出生顺序一致
        /// <summary>
        /// Load gives each row its own new list, which is empty when the attribute is missing or
        /// empty.
        /// </summary>
        public List<Int32> iCount; 			//	数量		敌人包数量  |分割或是#JSON字符串每个元素代表该ID再出现几个	勿填无，因为无会导致解析特殊符号报红		|分隔对应前面队列依次加，000代表无，不加
    }


    public class MaparmyConfig
    {
        List<Maparmy> m_kDatas = new List<Maparmy>();
        Dictionary<Int32, Dictionary<Int32, Maparmy> > m_kMapDatas = new Dictionary<Int32, Dictionary<Int32, Maparmy>>();    

        public MaparmyConfig()
        {
        }

        public string GetXmlName()
        {
           return "MapArmy";
        }

        public Boolean Load(string text)
        {            
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(text); 
            XmlNodeList nodeList = xmlDoc.SelectSingleNode("root").ChildNodes;
            foreach (XmlElement xe in nodeList)
            {
                Maparmy kInfo = new Maparmy();
                kInfo. iID = xe.Attributes["iID"] == null ? 0 :  Int32.Parse(xe.Attributes["iID"].Value);
                kInfo. iSec = xe.Attributes["iSec"] == null ? 0 :  Int32.Parse(xe.Attributes["iSec"].Value);
                kInfo. sUnitLt = xe.Attributes["sUnitLt"] == null ?  string.Empty : xe.Attributes["sUnitLt"].Value;
                string iCountStr = xe.Attributes["iCount"] == null ?  string.Empty : xe.Attributes["iCount"].Value;
                // An empty attribute yields no entries, since splitting "" would give one empty
                // piece that Int32.Parse rejects.
                string[] iCountStrs = iCountStr.Length == 0 ? new string[0] : iCountStr.Split('|');
                kInfo.iCount = new List<int>();
                foreach (string s in iCountStrs)
                {
                    // "3|000|2" becomes [3, 0, 2]; any piece that is empty or not an integer, as
                    // in "3||2", throws FormatException.
                    kInfo.iCount.Add(Int32.Parse(s));
                }

                m_kDatas.Add(kInfo);
                if (!m_kMapDatas.ContainsKey(kInfo.iID))
                {
                    m_kMapDatas[kInfo.iID] = new Dictionary<int, Maparmy>();
                }
                // The first row per (iID, iSec) pair wins; later duplicates stay only in the list.
                if (!m_kMapDatas[kInfo.iID].ContainsKey(kInfo.iSec))
                {
                    m_kMapDatas[kInfo.iID][kInfo.iSec] = kInfo;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the stored section map itself, or null for an unknown iID.
        /// </summary>
        public Dictionary<Int32, Maparmy> Get(Int32 iID)
        { 
            Dictionary<Int32, Maparmy> it = null;
            if (!m_kMapDatas.TryGetValue( iID,out it))
            {
                return null;
            }
            return it;
        }

        /// <summary>
        /// Returns null when either the map ID or the section is absent.
        /// </summary>
        public Maparmy Get(Int32 iID ,Int32 iSec)
        { 
            Dictionary<Int32, Maparmy> it = null;
            if (!m_kMapDatas.TryGetValue( iID,out it))
            {
                return null;
            }
            Maparmy res = null;
            if (!it.TryGetValue(iSec, out res))
            {
                return null;
            }
            return res;
        }

        public Maparmy At(int index)
        {
            return m_kDatas[index];
        }

        public int GetSize()
        {
            return m_kDatas.Count;
        }
    }
}
