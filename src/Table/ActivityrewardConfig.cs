/*
 * Reads reward rows from XML text into Activityreward records and stores them twice: in a flat
 * list in document order, and in a map from iID to iIndex. Load must run before any lookup, and
 * each call adds to what earlier calls stored. Get finds a record or a whole iID group by key,
 * while At and GetSize walk the flat list.
 */
using System.Xml;
using System.Collections.Generic;
namespace Table
{
public class ActivityrewardConfig
{
    /// <summary>
    /// Every parsed row in document order, duplicates included, so GetSize counts rows rather than
    /// distinct keys.
    /// </summary>
    List<Activityreward> m_kDatas = new List<Activityreward>();
    /// <summary>
    /// Maps iID to iIndex to record; when an (iID, iIndex) pair repeats, the first row read stays
    /// here and later ones are reachable only through At.
    /// </summary>
    Dictionary<int, Dictionary<int, Activityreward>> m_kMapDatas = new Dictionary<int, Dictionary<int, Activityreward>>();

    public ActivityrewardConfig()
    {
    }

    public string GetXmlName()
    {
        return "ActivityReward";
    }

    public bool Load(string text)
    {
        XmlDocument xmlDocument = new XmlDocument();
        // With no resolver, LoadXml does not fetch external DTDs or entities that the text refers
        // to.
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(text);
        // A document without a root element gives null here, and the access to ChildNodes then
        // throws NullReferenceException.
        XmlNodeList xmlNodeList = xmlDocument.SelectSingleNode("root").ChildNodes;
        // Each child of root is cast to XmlElement, so a comment node among the rows throws
        // InvalidCastException.
        foreach(XmlElement data in xmlNodeList)
        {
            Activityreward kRecord = new Activityreward();
            // A missing attribute becomes 0 or an empty string; a non-numeric one makes Parse
            // throw, which ends Load with the earlier rows already stored.
            kRecord.iID = (data.Attributes["iID"] == null) ? 0 : int.Parse(data.Attributes["iID"].Value);
            kRecord.iIndex = (data.Attributes["iIndex"] == null) ? 0 : int.Parse(data.Attributes["iIndex"].Value);
            kRecord.acTurn = (data.Attributes["acTurn"] == null) ? string.Empty : data.Attributes["acTurn"].Value;
            kRecord.acTitle = (data.Attributes["acTitle"] == null) ? string.Empty : data.Attributes["acTitle"].Value;
            kRecord.iLevel = (data.Attributes["iLevel"] == null) ? 0 : int.Parse(data.Attributes["iLevel"].Value);
            kRecord.uItemID1 = (data.Attributes["uItemID1"] == null) ? 0u : uint.Parse(data.Attributes["uItemID1"].Value);
            kRecord.iNum1 = (data.Attributes["iNum1"] == null) ? 0 : int.Parse(data.Attributes["iNum1"].Value);
            kRecord.uItemID2 = (data.Attributes["uItemID2"] == null) ? 0u : uint.Parse(data.Attributes["uItemID2"].Value);
            kRecord.iNum2 = (data.Attributes["iNum2"] == null) ? 0 : int.Parse(data.Attributes["iNum2"].Value);
            kRecord.uItemID3 = (data.Attributes["uItemID3"] == null) ? 0u : uint.Parse(data.Attributes["uItemID3"].Value);
            kRecord.iNum3 = (data.Attributes["iNum3"] == null) ? 0 : int.Parse(data.Attributes["iNum3"].Value);
            kRecord.uItemID4 = (data.Attributes["uItemID4"] == null) ? 0u : uint.Parse(data.Attributes["uItemID4"].Value);
            kRecord.iNum4 = (data.Attributes["iNum4"] == null) ? 0 : int.Parse(data.Attributes["iNum4"].Value);
            kRecord.uItemID5 = (data.Attributes["uItemID5"] == null) ? 0u : uint.Parse(data.Attributes["uItemID5"].Value);
            kRecord.iNum5 = (data.Attributes["iNum5"] == null) ? 0 : int.Parse(data.Attributes["iNum5"].Value);
            m_kDatas.Add(kRecord);
            if(!m_kMapDatas.ContainsKey(kRecord.iID))
            {
                m_kMapDatas[kRecord.iID] = new Dictionary<int, Activityreward>();
            }
            if(!m_kMapDatas[kRecord.iID].ContainsKey(kRecord.iIndex))
            {
                m_kMapDatas[kRecord.iID][kRecord.iIndex] = kRecord;
            }
        }
        return true;
    }

    /// <summary>
    /// Returns the stored inner map itself, so a caller that edits it changes later lookups;
    /// returns null for an unknown iID.
    /// </summary>
    public Dictionary<int, Activityreward> Get(int iID)
    {
        Dictionary<int, Dictionary<int, Activityreward>> kMapData = m_kMapDatas;
Dictionary<int, Activityreward> value = null;
        if(!kMapData.TryGetValue(iID, out value))
        {
            return null;
        }
        return value;
    }

    public Activityreward Get(int iID, int iIndex)
    {
        Dictionary<int, Dictionary<int, Activityreward>> kMapData = m_kMapDatas;
Dictionary<int, Activityreward> value = null;
        if(!kMapData.TryGetValue(iID, out value))
        {
            return null;
        }
        Activityreward value2 = null;
        if(!value.TryGetValue(iIndex, out value2))
        {
            return null;
        }
        return value2;
    }

    /// <summary>
    /// Throws ArgumentOutOfRangeException when index is negative or not below GetSize().
    /// </summary>
    public Activityreward At(int index)
    {
        return m_kDatas[index];
    }

    public int GetSize()
    {
        return m_kDatas.Count;
    }
}
}
