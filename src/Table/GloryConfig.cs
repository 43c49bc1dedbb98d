/*
 * Turns XML text into Glory rows and indexes them twice: a list in document order behind At and
 * GetSize, and a nested dictionary keyed by uGloryID then iIndex behind both Get overloads. Load
 * maps each attribute of every child of root onto a field, so a missing attribute becomes zero, an
 * empty string or an empty list. Load must run before any lookup, and a second Load appends to
 * both collections instead of replacing them.
 */
using System;
using System.Xml;
using System.Text;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace Table
{
    public class GloryConfig
    {
        #region Auto Generate
        

        /// <summary>
        /// Every parsed row, duplicates included, so GetSize counts rows rather than distinct keys.
        /// </summary>
        private List<Glory> m_kDatas = new List<Glory>();
        /// <summary>
        /// Only the first row for a given uGloryID and iIndex pair is stored here; a later
        /// duplicate is reachable through At but not Get.
        /// </summary>
        private Dictionary<ushort, Dictionary<short, Glory>> m_kMapDatas = new Dictionary<ushort, Dictionary<short, Glory>>();

        public GloryConfig()
        {
        }

        /// <summary>
        /// Constant table name; Load never reads it and takes its XML text as given.
        /// </summary>
        public string GetXmlName()
        {
            return "Glory";
        }

        public bool Load(string text)
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(text);

            // 返回特定节点中的所有子节点的XmlNodeList
            XmlNodeList list = xmlDocument.SelectSingleNode("root").ChildNodes;

            // Each child of root must be an element, since the typed loop casts it; an XML comment
            // there throws InvalidCastException.
            foreach (XmlElement xmlElement in list)
            {
                Glory data = new Glory();
                // A present but empty or non-numeric value makes Parse throw, and rows added
                // earlier in the same call stay in both collections.
                data.uGloryID = xmlElement.Attributes["uGloryID"] == null ? (ushort)0 : ushort.Parse(xmlElement.Attributes["uGloryID"].Value);
                data.iIndex = xmlElement.Attributes["iIndex"] == null ? (short)0 : short.Parse(xmlElement.Attributes["iIndex"].Value);
                data.acName = xmlElement.Attributes["acName"] == null ? string.Empty : (xmlElement.Attributes["acName"].Value);
                data.sTaskIcon = xmlElement.Attributes["sTaskIcon"] == null ? string.Empty : (xmlElement.Attributes["sTaskIcon"].Value);
                data.uType = xmlElement.Attributes["uType"] == null ? (ushort)0 : ushort.Parse(xmlElement.Attributes["uType"].Value);
                data.acDesc = xmlElement.Attributes["acDesc"] == null ? string.Empty : (xmlElement.Attributes["acDesc"].Value);
                data.iNeedLevel = xmlElement.Attributes["iNeedLevel"] == null ? 0 : int.Parse(xmlElement.Attributes["iNeedLevel"].Value);
                data.iTriggerLevel = xmlElement.Attributes["iTriggerLevel"] == null ? 0 : int.Parse(xmlElement.Attributes["iTriggerLevel"].Value);
                data.iTriggerCnt = xmlElement.Attributes["iTriggerCnt"] == null ? 0 : int.Parse(xmlElement.Attributes["iTriggerCnt"].Value);
                data.uBarrierID = xmlElement.Attributes["uBarrierID"] == null ? 0 : uint.Parse(xmlElement.Attributes["uBarrierID"].Value);
                data.iAwardExp = xmlElement.Attributes["iAwardExp"] == null ? 0 : int.Parse(xmlElement.Attributes["iAwardExp"].Value);
                data.iAwardGold = xmlElement.Attributes["iAwardGold"] == null ? 0 : int.Parse(xmlElement.Attributes["iAwardGold"].Value);
                data.iDiamond = xmlElement.Attributes["iDiamond"] == null ? 0 : int.Parse(xmlElement.Attributes["iDiamond"].Value);
                data.iPhysical = xmlElement.Attributes["iPhysical"] == null ? 0 : int.Parse(xmlElement.Attributes["iPhysical"].Value);
                data.acScript = xmlElement.Attributes["acScript"] == null ? string.Empty : (xmlElement.Attributes["acScript"].Value);
                data.acCheckScript = xmlElement.Attributes["acCheckScript"] == null ? string.Empty : (xmlElement.Attributes["acCheckScript"].Value);
                // '|'-separated ids: "3|5||7" yields [3, 5, 7], empty pieces are skipped, and a
                // missing attribute gives an empty list, never null.
                string uTriggersV = xmlElement.Attributes["uTriggers"] == null ? string.Empty : (xmlElement.Attributes["uTriggers"].Value);
                string[] uTriggersSplit = uTriggersV.Split('|');
                data.uTriggers = new List<uint>();
                foreach (string uTriggersV_ in uTriggersSplit)
                {
                    if (uTriggersV_ == string.Empty) continue;
                    data.uTriggers.Add(uint.Parse(uTriggersV_));
                }
                data.sLink = xmlElement.Attributes["sLink"] == null ? string.Empty : (xmlElement.Attributes["sLink"].Value);
                data.bContainLowCnt = xmlElement.Attributes["bContainLowCnt"] == null ? (short)0 : short.Parse(xmlElement.Attributes["bContainLowCnt"].Value);
{
// The text is UTF-8 encoded, not parsed: exactly 4 bytes are packed big-endian, so "ABCD" gives
// 0x41424344 and "1001" gives 0x31303031; any other length, or no attribute, gives 0.
byte[] arr_uHeroID = xmlElement.Attributes["uHeroID"] == null ? new byte[0] : Encoding.UTF8.GetBytes(xmlElement.Attributes["uHeroID"].Value);
if(arr_uHeroID.Length == 4)
{
    data.uHeroID = (int)(0 | (uint)arr_uHeroID[0] << 24 | (uint)arr_uHeroID[1] << 16 | (uint)arr_uHeroID[2] << 8 | (uint)arr_uHeroID[3] << 0);
}
else
{
    data.uHeroID = 0;
}
}
                data.uHeroPropID = xmlElement.Attributes["uHeroPropID"] == null ? 0 : uint.Parse(xmlElement.Attributes["uHeroPropID"].Value);
                data.acBigDesc = xmlElement.Attributes["acBigDesc"] == null ? string.Empty : (xmlElement.Attributes["acBigDesc"].Value);

                m_kDatas.Add(data);

                // The inner map is created when a uGloryID first appears, grouping its rows by
                // iIndex.
                if (!m_kMapDatas.ContainsKey(data.uGloryID))
                {
                    m_kMapDatas[data.uGloryID] = new Dictionary<short, Glory>();
                }

                if (!m_kMapDatas[data.uGloryID].ContainsKey(data.iIndex))
                {
                    m_kMapDatas[data.uGloryID][data.iIndex] = data;
                }

            }
            return true;
        }
        /// <summary>
        /// Hands back the stored inner map itself, so caller edits affect later lookups; null for
        /// an unknown id.
        /// </summary>
        public Dictionary<short, Glory> Get(ushort uGloryID)
        {
            Dictionary<ushort, Dictionary<short, Glory>> retDic = m_kMapDatas;
            Dictionary<short, Glory> retObj = null;
            if (!retDic.TryGetValue(uGloryID, out retObj))
            {
                return null;
            }
            return retObj;
        }
        /// <summary>
        /// Null if either key misses, so the caller cannot tell which one was absent.
        /// </summary>
        public Glory Get(ushort uGloryID, short iIndex)
        {
            Dictionary<ushort, Dictionary<short, Glory>> retDic = m_kMapDatas;
            Dictionary<short, Glory> retObj = null;
            if (!retDic.TryGetValue(uGloryID, out retObj))
            {
                return null;
            }
            Glory retObj2 = null;
            if (!retObj.TryGetValue(iIndex, out retObj2))
            {
                return null;
            }
            return retObj2;
        }

        /// <summary>
        /// Indexes document order; outside 0 to GetSize() - 1 it throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public Glory At(int index)
        {
            return m_kDatas[index];
        }
        public int GetSize()
        {
            return m_kDatas.Count;
        }
        
        #endregion
    }
}
