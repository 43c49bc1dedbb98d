/*
 * Reads Barrier_Turn rows from XML text into BarrierTurn records, kept in document order and in a
 * three-level map from barrier uID to turn to unit. Before the row is stored, the unit attribute
 * is packed from its four UTF-8 bytes into an int. That int is the innermost key, so callers look
 * a unit up by its packed value. Load fills both stores and must precede any lookup; each call
 * appends.
 */
using System.Xml;
using System.Collections.Generic;
using System.Text;
namespace Table
{
/// <summary>
/// One Barrier_Turn row: the level and count of one unit in one turn of one barrier.
/// </summary>
public class BarrierTurn
{
    public uint uID;
    public int iTurn;
    /// <summary>
    /// Packed big-endian from the attribute's four UTF-8 bytes, or 0 when the attribute is missing
    /// or has another byte length.
    /// </summary>
    public int uUnitID;
    public int iUnitLevel;
    public int iUnitNum;

    public BarrierTurn()
    {
    }
}

public class BarrierTurnConfig
{
    List<BarrierTurn> m_kDatas = new List<BarrierTurn>();
    /// <summary>
    /// Maps uID to iTurn to uUnitID to row; the first row for each triple wins, and later
    /// duplicates stay only in m_kDatas.
    /// </summary>
    Dictionary<uint, Dictionary<int, Dictionary<int, BarrierTurn>>> m_kMapDatas = new Dictionary<uint, Dictionary<int, Dictionary<int, BarrierTurn>>>();

    public BarrierTurnConfig()
    {
    }

    public string GetXmlName()
    {
        return "Barrier_Turn";
    }

    public bool Load(string text)
    {
        XmlDocument xmlDocument = new XmlDocument();
        // Prevents LoadXml from fetching external DTDs or entities.
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(text);
        // Throws NullReferenceException if no root element exists; a non-element child of root
        // fails the XmlElement cast below.
        XmlNodeList xmlNodeList = xmlDocument.SelectSingleNode("root").ChildNodes;
        foreach(XmlElement data in xmlNodeList)
        {
            BarrierTurn kRecord = new BarrierTurn();
            kRecord.uID = (data.Attributes["uID"] == null) ? 0u : uint.Parse(data.Attributes["uID"].Value);
            kRecord.iTurn = (data.Attributes["iTurn"] == null) ? 0 : int.Parse(data.Attributes["iTurn"].Value);
            {
                // Example: "ABCD" gives bytes 41 42 43 44 and the key 0x41424344; "AB" gives 0, so
                // all units with wrong-length codes in one turn share key 0 and only the first is
                // mapped.
                byte[] bytes = (data.Attributes["uUnitID"] == null) ? new byte[0] : Encoding.UTF8.GetBytes(data.Attributes["uUnitID"].Value);
                if(bytes.Length == 4)
                {
                    kRecord.uUnitID = 0 | bytes[0] << 24 | bytes[1] << 16 | bytes[2] << 8 | bytes[3];
                }
                else
                {
                    kRecord.uUnitID = 0;
                }
            }
            // A missing attribute gives 0; a malformed number throws out of Load.
            kRecord.iUnitLevel = (data.Attributes["iUnitLevel"] == null) ? 0 : int.Parse(data.Attributes["iUnitLevel"].Value);
            kRecord.iUnitNum = (data.Attributes["iUnitNum"] == null) ? 0 : int.Parse(data.Attributes["iUnitNum"].Value);
            m_kDatas.Add(kRecord);
            if(!m_kMapDatas.ContainsKey(kRecord.uID))
            {
                m_kMapDatas[kRecord.uID] = new Dictionary<int, Dictionary<int, BarrierTurn>>();
            }
            if(!m_kMapDatas[kRecord.uID].ContainsKey(kRecord.iTurn))
            {
                m_kMapDatas[kRecord.uID][kRecord.iTurn] = new Dictionary<int, BarrierTurn>();
            }
            if(!m_kMapDatas[kRecord.uID][kRecord.iTurn].ContainsKey(kRecord.uUnitID))
            {
                m_kMapDatas[kRecord.uID][kRecord.iTurn][kRecord.uUnitID] = kRecord;
            }
        }
        return true;
    }

    /// <summary>
    /// Returns the live turn map for the barrier, or null when the uID is unknown.
    /// </summary>
    public Dictionary<int, Dictionary<int, BarrierTurn>> Get(uint uID)
    {
        Dictionary<uint, Dictionary<int, Dictionary<int, BarrierTurn>>> kMapData = m_kMapDatas;
Dictionary<int, Dictionary<int, BarrierTurn>> value = null;
        if(!kMapData.TryGetValue(uID, out value))
        {
            return null;
        }
        return value;
    }

    public Dictionary<int, BarrierTurn> Get(uint uID, int iTurn)
    {
        Dictionary<uint, Dictionary<int, Dictionary<int, BarrierTurn>>> kMapData = m_kMapDatas;
Dictionary<int, Dictionary<int, BarrierTurn>> value = null;
        if(!kMapData.TryGetValue(uID, out value))
        {
            return null;
        }
        Dictionary<int, BarrierTurn> value2 = null;
        if(!value.TryGetValue(iTurn, out value2))
        {
            return null;
        }
        return value2;
    }

    /// <summary>
    /// uUnitID must be the packed int, not the original string; a null at any of the three levels
    /// returns null.
    /// </summary>
    public BarrierTurn Get(uint uID, int iTurn, int uUnitID)
    {
        Dictionary<uint, Dictionary<int, Dictionary<int, BarrierTurn>>> kMapData = m_kMapDatas;
Dictionary<int, Dictionary<int, BarrierTurn>> value = null;
        if(!kMapData.TryGetValue(uID, out value))
        {
            return null;
        }
        Dictionary<int, BarrierTurn> value2 = null;
        if(!value.TryGetValue(iTurn, out value2))
        {
            return null;
        }
        BarrierTurn value3 = null;
        if(!value2.TryGetValue(uUnitID, out value3))
        {
            return null;
        }
        return value3;
    }

    /// <summary>
    /// Throws ArgumentOutOfRangeException for an index outside the list.
    /// </summary>
    public BarrierTurn At(int index)
    {
        return m_kDatas[index];
    }

    public int GetSize()
    {
        return m_kDatas.Count;
    }
}
}
