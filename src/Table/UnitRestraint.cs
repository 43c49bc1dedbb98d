/*
 * Parses an XML text into UnitRestraint rows, one per child element of the root element. Every row
 * goes into a list in document order, and the first row for each uId also goes into a map. Load
 * must run before Get, At or GetSize return anything, and repeated Load calls keep adding to both
 * collections.
 */
using UnityEngine;
using System.Xml;


namespace Table
{
	public class UnitRestraint
	{
		public uint uId;
		public string sType;
		public uint Tanker;
		public uint Shooter;

		public uint Assistor;
		public uint Default;
	}
	public class UnitRestraintConfig
	{
		private System.Collections.Generic.List<UnitRestraint> m_kDatas = new System.Collections.Generic.List<UnitRestraint>();
		/// <summary>
		/// Holds only the first row seen for each uId; later rows with the same id can be reached
		/// only through At.
		/// </summary>
		private System.Collections.Generic.Dictionary<uint, UnitRestraint> m_kMapDatas = new System.Collections.Generic.Dictionary<uint, UnitRestraint>();
		#region IConfig implementation
		
		public string GetXmlName()
		{
			return "Unit_restraint";
		}
		
		public bool Load(string text)
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			
			xmlDoc.LoadXml(text);
			
			XmlNodeList nodeList = xmlDoc.SelectSingleNode("root").ChildNodes;
			
			// Every child of root must be an element, since the foreach casts each node to
			// XmlElement.
			foreach (XmlElement xmlNode in nodeList)
			{
				UnitRestraint cell = new UnitRestraint();
				{
								
					// A missing attribute gives 0, while a present but negative or non-numeric
					// value makes uint.Parse throw and stops the load.
					cell.uId = xmlNode.Attributes ["uId"] == null ? 0U : uint.Parse(xmlNode.Attributes ["uId"].Value);
					
				}
				cell.sType = xmlNode.Attributes ["sType"] == null ? string.Empty : xmlNode.Attributes ["sType"].Value ; 
				cell.Tanker = xmlNode.Attributes ["Tanker"] == null ? 0U : uint.Parse(xmlNode.Attributes ["Tanker"].Value);
				cell.Shooter = xmlNode.Attributes ["Shooter"] == null ? 0U : uint.Parse(xmlNode.Attributes ["Shooter"].Value);
				cell.Assistor = xmlNode.Attributes ["Assistor"] == null ? 0U : uint.Parse(xmlNode.Attributes ["Assistor"].Value);
				cell.Default = xmlNode.Attributes ["Default"] == null ? 0U : uint.Parse(xmlNode.Attributes ["Default"].Value);
				m_kDatas.Add(cell);
				
				
				
				if (!m_kMapDatas.ContainsKey(cell.uId))
				{
					m_kMapDatas[cell.uId] = cell;
				}
				
				
			}
			return true;
		}
		/// <summary>
		/// Returns null when no row has this uId.
		/// </summary>
		public UnitRestraint Get(uint uId)
		{
			UnitRestraint result = null;
			if (!m_kMapDatas.TryGetValue(uId, out result))
			{
				return null;
			}
			return result;
		}
		
		public UnitRestraint At(int index)
		{
			return m_kDatas[index];
		}
		
		public int GetSize ()
		{
			return m_kDatas.Count;
		}
		
		#endregion
	}
}
