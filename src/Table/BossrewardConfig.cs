/*
 * Loads BossReward rows from XML text into a list in document order and a map keyed by rank, where
 * the first row for each rank wins. Load must run before any lookup and appends on every call.
 */
using System.Xml;
using System.Collections.Generic;
namespace Table
{
public class Bossreward
{
    public int iRank;
    public uint uItemID;
    public string acTitle;
    public string acMsg;
    public string acFrom;

    public Bossreward()
    {
    }
}

public class BossrewardConfig
{
    List<Bossreward> m_kDatas = new List<Bossreward>();
    /// <summary>
    /// Maps iRank to a row; a repeated rank keeps the first row, though At still reaches the later
    /// ones.
    /// </summary>
    Dictionary<int, Bossreward> m_kMapDatas = new Dictionary<int, Bossreward>();

    public BossrewardConfig()
    {
    }

    public string GetXmlName()
    {
        return "BossReward";
    }

    public bool Load(string text)
    {
        XmlDocument xmlDocument = new XmlDocument();
        // Stops LoadXml from fetching external DTDs or entities.
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(text);
        // No root element gives NullReferenceException, and a non-element child of root fails the
        // cast in the loop.
        XmlNodeList xmlNodeList = xmlDocument.SelectSingleNode("root").ChildNodes;
        foreach(XmlElement data in xmlNodeList)
        {
            Bossreward kRecord = new Bossreward();
            // A missing rank becomes 0; a malformed number throws out of Load.
            kRecord.iRank = (data.Attributes["iRank"] == null) ? 0 : int.Parse(data.Attributes["iRank"].Value);
            kRecord.uItemID = (data.Attributes["uItemID"] == null) ? 0u : uint.Parse(data.Attributes["uItemID"].Value);
            kRecord.acTitle = (data.Attributes["acTitle"] == null) ? string.Empty : data.Attributes["acTitle"].Value;
            kRecord.acMsg = (data.Attributes["acMsg"] == null) ? string.Empty : data.Attributes["acMsg"].Value;
            kRecord.acFrom = (data.Attributes["acFrom"] == null) ? string.Empty : data.Attributes["acFrom"].Value;
            m_kDatas.Add(kRecord);
            if(!m_kMapDatas.ContainsKey(kRecord.iRank))
            {
                m_kMapDatas[kRecord.iRank] = kRecord;
            }
        }
        return true;
    }

    /// <summary>
    /// Returns null for a rank with no row.
    /// </summary>
    public Bossreward Get(int iRank)
    {
        Dictionary<int, Bossreward> kMapData = m_kMapDatas;
Bossreward value = null;
        if(!kMapData.TryGetValue(iRank, out value))
        {
            return null;
        }
        return value;
    }

    public Bossreward At(int index)
    {
        return m_kDatas[index];
    }

    public int GetSize()
    {
        return m_kDatas.Count;
    }
}
}
