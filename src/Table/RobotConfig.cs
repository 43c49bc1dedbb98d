/*
 * Parses the Robot XML table into Robot rows kept in a document-order list and an iUnitLibID map.
 * Load parses most attributes as decimal numbers. The three army-type slots and uHeroID are
 * instead packed from the UTF-8 bytes of their text. Get, At and GetSize read the two collections
 * Load fills, so Load must run first.
 */
using System.Xml;
using System.Collections.Generic;
using System.Text;

namespace Table
{
    /// <summary>
    /// 解析占位
    /// 对应Table/Robot.xml
    /// </summary>
    public class Robot
    {
        public int iUnitLibID;
        /// <summary>
        /// Kept as raw text; Load does not interpret it.
        /// </summary>
        public string sLibPower;
        /// <summary>
        /// Packed from four UTF-8 bytes, not parsed; 0 when the text is not exactly four bytes
        /// long.
        /// </summary>
        public int uArmyType1;
        public int iArmyNum1;
        public int uArmyType2;
        public int iArmyNum2;
        public int uArmyType3;
        public int iArmyNum3;
        public int uHeroID;
        /// <summary>
        /// Parsed as uint, so a negative value throws OverflowException.
        /// </summary>
        public uint uMagiceID;
        public int iGoldPerSec;
        public int iProbability;
    }

    public class RobotConfig
    {
        List<Robot> m_kDatas = new List<Robot>();
        /// <summary>
        /// Holds the first row per iUnitLibID only; later rows with the same ID are reachable only
        /// through At.
        /// </summary>
        Dictionary<int, Robot> m_kMapDatas = new Dictionary<int, Robot>();

        public RobotConfig() { }
        public string GetXmlName()
        {
            return "Robot";
        }

        /// <summary>
        /// Appends on each call and returns true. Bad XML, a missing root element, a non-element
        /// child, or an unparsable decimal field throws.
        /// </summary>
        public bool Load(string text)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(text);

            XmlNodeList root = doc.SelectSingleNode("root").ChildNodes;
            foreach (XmlElement element in root)
            {
                Robot data = new Robot();
                data.iUnitLibID = element.Attributes["iUnitLibID"] == null ? 0 : int.Parse(element.Attributes["iUnitLibID"].Value);
                data.sLibPower = element.Attributes["sLibPower"] == null ? string.Empty : element.Attributes["sLibPower"].Value;
                // Packing example: "ABCD" has the four bytes 0x41 0x42 0x43 0x44 and becomes
                // 0x41424344 = 1094861636. "12" or "12345" has the wrong byte count and becomes 0,
                // as does a missing attribute.
                byte[] uArmyType1bytes = element.Attributes["uArmyType1"] == null ? new byte[0] : Encoding.UTF8.GetBytes(element.Attributes["uArmyType1"].Value);
                if (uArmyType1bytes.Length == 4)
                {
                    data.uArmyType1 = ((((0|(int)uArmyType1bytes[0])<<24)|(((int)uArmyType1bytes[1])<<16)|(((int)uArmyType1bytes[2])<<8)|((int)uArmyType1bytes[3])));
                }
                else
                {
                    data.uArmyType1 = 0;
                }
                data.iArmyNum1 = element.Attributes["iArmyNum1"] == null ? 0 : int.Parse(element.Attributes["iArmyNum1"].Value);
                // A first byte of 0x80 or above, as with four bytes of non-ASCII text such as
                // "éé", sets the sign bit and gives a negative value.
                byte[] uArmyType2bytes = element.Attributes["uArmyType2"] == null ? new byte[0] : Encoding.UTF8.GetBytes(element.Attributes["uArmyType2"].Value);
                if (uArmyType2bytes.Length == 4)
                {
                    data.uArmyType2 = ((((0|(int)uArmyType2bytes[0])<<24)|(((int)uArmyType2bytes[1])<<16)|(((int)uArmyType2bytes[2])<<8)|((int)uArmyType2bytes[3])));
                }
                else
                {
                    data.uArmyType2 = 0;
                }
                data.iArmyNum2 = element.Attributes["iArmyNum2"] == null ? 0 : int.Parse(element.Attributes["iArmyNum2"].Value);
                byte[] uArmyType3bytes = element.Attributes["uArmyType3"] == null ? new byte[0] : Encoding.UTF8.GetBytes(element.Attributes["uArmyType3"].Value);
                if (uArmyType3bytes.Length == 4)
                {
                    data.uArmyType3 = ((((0|(int)uArmyType3bytes[0])<<24)|(((int)uArmyType3bytes[1])<<16)|(((int)uArmyType3bytes[2])<<8)|((int)uArmyType3bytes[3])));
                }
                else
                {
                    data.uArmyType3 = 0;
                }
                data.iArmyNum3 = element.Attributes["iArmyNum3"] == null ? 0 : int.Parse(element.Attributes["iArmyNum3"].Value);
                // Same packing as the army types, so uHeroID holds byte-packed text rather than a
                // decimal number.
                byte[] uHeroIDbytes = element.Attributes["uHeroID"] == null ? new byte[0] : Encoding.UTF8.GetBytes(element.Attributes["uHeroID"].Value);
                if (uHeroIDbytes.Length == 4)
                {
                    data.uHeroID = ((((0|(int)uHeroIDbytes[0])<<24)|(((int)uHeroIDbytes[1])<<16)|(((int)uHeroIDbytes[2])<<8)|((int)uHeroIDbytes[3])));
                }
                else
                {
                    data.uHeroID = 0;
                }
                data.uMagiceID = element.Attributes["uMagiceID"] == null ? (uint)0 : uint.Parse(element.Attributes["uMagiceID"].Value);
                data.iGoldPerSec = element.Attributes["iGoldPerSec"] == null ? 0 : int.Parse(element.Attributes["iGoldPerSec"].Value);
                data.iProbability = element.Attributes["iProbability"] == null ? 0 : int.Parse(element.Attributes["iProbability"].Value);

                m_kDatas.Add(data);
                if (!m_kMapDatas.ContainsKey(data.iUnitLibID))
                {
                    m_kMapDatas[data.iUnitLibID] = data;
                }
            }

            return true;
        }

        /// <summary>
        /// Null when iUnitLibID is absent.
        /// </summary>
        public Robot Get(int iUnitLibID)
        {
            Dictionary<int, Robot> kMap = m_kMapDatas;
            Robot retValue = null;
            if (!kMap.TryGetValue(iUnitLibID , out retValue))
            {
                return null;
            }
            return retValue;
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException outside 0..GetSize()-1.
        /// </summary>
        public Robot At(int index)
        {
            return m_kDatas[index];
        }

        public int GetSize()
        {
            return m_kDatas.Count;
        }
    }

}
