/*
 * Builds UnitDefine rows from an XML table, one per child element of root, and keeps them in
 * document order and in a map from uID to the first row with that uID. Every attribute is required
 * here: a missing one makes reading .Value throw and stops the load partway, with earlier rows
 * already stored.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;
using UnityEngine;

namespace Table
{
	public class UnitDefineConfig
	{
		private List<UnitDefine> m_kDatas = new List<UnitDefine>();
		private Dictionary<int, UnitDefine> m_kMapDatas = new Dictionary<int, UnitDefine>();

		public string GetXmlName()
		{
			return "Unit_Define";
		}

		public bool Load(string text){
			XmlDocument doc = new XmlDocument ();
			doc.LoadXml (text);
			XmlNodeList nodes = doc.SelectSingleNode ("root").ChildNodes;
			foreach (XmlElement i in nodes) {
				UnitDefine data = default(UnitDefine);

				// Packs the first four UTF-8 bytes of uID, first byte highest, with no length
				// check: fewer than four bytes throws IndexOutOfRangeException, and bytes past the
				// fourth are ignored. Example: "WXYZ" gives 0x5758595A.
				byte[] data2 = (System.Text.Encoding.UTF8.GetBytes (i.Attributes ["uID"].Value));
				data.uID = (0 | data2 [0] << 24 | data2 [1] << 16 | data2 [2] << 8 | data2 [3]);
				data.uUnlockBarrierID = uint.Parse ((i.Attributes ["uUnlockBarrierID"].Value));
				data.sName1 = (i.Attributes ["sName1"].Value);
				data.sDesc1 = (i.Attributes ["sDesc1"].Value);
				data.sName2 = (i.Attributes ["sName2"].Value);
				data.sDesc2 = (i.Attributes ["sDesc2"].Value);
				data.sName3 = (i.Attributes ["sName3"].Value);
				data.sDesc3 = (i.Attributes ["sDesc3"].Value);
				data.sName4 = (i.Attributes ["sName4"].Value);
				data.sDesc4 = (i.Attributes ["sDesc4"].Value);
				// The iUnitID fields take the raw attribute text with no parsing, unlike the
				// parsed fields around them.
				data.iUnitID1 = (i.Attributes ["iUnitID1"].Value);
				data.iNeedUnitLv1 = int.Parse ((i.Attributes ["iNeedUnitLv1"].Value));
				data.iUnitID2 = (i.Attributes ["iUnitID2"].Value);
				data.iNeedUnitLv2 = int.Parse ((i.Attributes ["iNeedUnitLv2"].Value));
				data.iUnitID3 = (i.Attributes ["iUnitID3"].Value);
				data.iNeedUnitLv3 = int.Parse ((i.Attributes ["iNeedUnitLv3"].Value));
				data.iUnitID4 = (i.Attributes ["iUnitID4"].Value);
				data.iNeedUnitLv4 = int.Parse ((i.Attributes ["iNeedUnitLv4"].Value));
				data.iHPLevelAdd = int.Parse ((i.Attributes ["iHPLevelAdd"].Value));
				data.iAtkLevelAdd = int.Parse ((i.Attributes ["iAtkLevelAdd"].Value));
				data.iSpeedLevelAdd = int.Parse ((i.Attributes ["iSpeedLevelAdd"].Value));
				data.iAtkFreAdd = int.Parse ((i.Attributes ["iAtkFreAdd"].Value));
				data.igoldUnit1 = int.Parse ((i.Attributes ["igoldUnit1"].Value));
				data.igoldUnit2 = int.Parse ((i.Attributes ["igoldUnit2"].Value));
				data.igoldUnit3 = int.Parse ((i.Attributes ["igoldUnit3"].Value));
				data.igoldUnit4 = int.Parse ((i.Attributes ["igoldUnit4"].Value));

				m_kDatas.Add (data);
				if (!m_kMapDatas.ContainsKey (data.uID)) {
					m_kMapDatas [data.uID] = data;
				}
			}
			return true;
		}

		/// <summary>
		/// An unknown uID makes the indexer throw; the catch returns null instead, as it does for
		/// any other exception.
		/// </summary>
		public UnitDefine? Get(int uID)
		{
			UnitDefine? v = null;
			try{
				v = m_kMapDatas[uID];
			}catch
			{
				v = null;
			}
			return v;
		}

		/// <summary>
		/// Throws when index is outside 0 to GetSize() - 1.
		/// </summary>
		public UnitDefine At(int index)
		{
			return m_kDatas[index];
		}

		public int GetSize()
		{
			return m_kDatas.Count;
		}
	}
}
