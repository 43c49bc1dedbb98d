/*
 * Loads UnitBornfeature rows from an XML table, one per child element of root, keeping them in
 * document order and in a map from uID to the first row with that uID.
 */
namespace Table
{
	using System.Collections.Generic;
	using System.Text;
	using System.Xml;
	using UnityEngine;

	public class UnitBornfeature
	{
		public int uID;
		public string acName;
		public string acDesc;
		public string sFeatureIcon;
	}

	public class UnitBornfeatureConfig
	{
		private List<UnitBornfeature> m_kDatas = new List<UnitBornfeature>();
		private Dictionary<int, UnitBornfeature> m_kMapDatas = new Dictionary<int, UnitBornfeature>();

		public string GetXmlName()
		{
			return "Unit_BornFeature";
		}

		public bool Load(string text)
		{
			XmlDocument doc = new XmlDocument ();
			doc.LoadXml (text);
			XmlNodeList nodes = doc.SelectSingleNode ("root").ChildNodes;
			foreach (XmlElement i in nodes) {
				UnitBornfeature data = new UnitBornfeature();

				// uID is built from exactly four UTF-8 bytes, first byte highest, as in the
				// Superunit table. A missing attribute or any other byte count gives 0, so such
				// rows all share key 0 and only the first of them is reachable through Get.
				byte[] data2 = (i.Attributes["uID"] == null) ? new byte[0] : System.Text.Encoding.UTF8.GetBytes(i.Attributes["uID"].Value);
				if (data2.Length == 4) {
					data.uID = (0 | data2[0] << 24 | data2[1] << 16 | data2[2] << 8 | data2[3]);
				} else {
					data.uID = 0;
				}
				// Missing text fields become string.Empty, never null.
				data.acName = (i.Attributes["acName"] == null) ? string.Empty : i.Attributes["acName"].Value;
				data.acDesc = (i.Attributes["acDesc"] == null) ? string.Empty : i.Attributes["acDesc"].Value;
				data.sFeatureIcon = (i.Attributes["sFeatureIcon"] == null) ? string.Empty : i.Attributes["sFeatureIcon"].Value;
				m_kDatas.Add(data);
				if (!m_kMapDatas.ContainsKey(data.uID)) {
					m_kMapDatas[data.uID] = data;
				}
			}
			return true;
		}

		public UnitBornfeature Get(int uID)
		{
			UnitBornfeature value;
			if (m_kMapDatas.TryGetValue(uID, out value) == false)
			{
				return null;
			}
			return value;
		}

		public UnitBornfeature At(int index)
		{
			return m_kDatas[index];
		}

		public int GetSize()
		{
			return m_kDatas.Count;
		}
	}
}
