/*
 * Declares the Vip and Vipspecial row types and parses an XML text into Vipspecial rows. In a
 * Vipspecial, most setting fields are followed by two text fields with the suffixes T1 and T2, and
 * every field is read from the attribute of the same name. VipspecialConfig keeps every row in a
 * list in load order and the first row for each uID in a map. Load must be called before Get, At
 * or GetSize return anything.
 */
using UnityEngine;
using System.Xml;


namespace Table
{
	public class Vip
	{
		public int uID;//VIP id
		
		public int iPayValue;
		
		public int iAwardItem1;

		public int iAwardNum1;
		
		public int iAwardItem2;
		
		public int iAwardNum2;
		
		public int iAwardItem3;
		
		public int iAwardNum3;
		
		public int iAwardItem4;
		
		public int iAwardNum4;
	}

	/// <summary>
	/// Every T1 and T2 field, and sChatColor, holds the raw attribute text, or an empty string when
	/// the attribute is missing. The i prefix on the T1 and T2 names does not make them integers.
	/// </summary>
	public class Vipspecial
	{
		public int uID;
		public int iBuyPowerTimes;
		public string iBuyPowerTimesT1;
		public string iBuyPowerTimesT2;
		public int iSavingPotTimes;
		public string iSavingPotTimesT1;
		public string iSavingPotTimesT2;
		public int iPowerLimit;
		public string iPowerLimitT1;
		public string iPowerLimitT2;
		public int iResetDaily;
		public string iResetDailyT1;
		public string iResetDailyT2;
		public string sChatColor;
		public string sChatColorT1;
		public string sChatColorT2;
		public int iShopDiscount;
		public string iShopDiscountT1;
		public string iShopDiscountT2;
		public int iOnlineBroadcast;
		public string iOnlineBroadcastT1;
		public string iOnlineBroadcastT2;
		public int iIOU;
		public string iIOUT1;
		public string iIOUT2;
	}
	public class VipspecialConfig
	{
		private System.Collections.Generic.List<Vipspecial> m_kDatas = new System.Collections.Generic.List<Vipspecial>();
		/// <summary>
		/// Maps each uID to the first row with that id; later duplicates can be reached only
		/// through At.
		/// </summary>
		private System.Collections.Generic.Dictionary<int, Vipspecial> m_kMapDatas = new System.Collections.Generic.Dictionary<int, Vipspecial>();
		#region IConfig implementation
		
		public string GetXmlName()
		{
			return "VIPSpecial";
		}
		
		public bool Load(string text)
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			
			xmlDoc.LoadXml(text);
			
			// Throws NullReferenceException when there is no root element. A root with no children
			// leaves both collections empty, and Load still returns true.
			XmlNodeList nodeList = xmlDoc.SelectSingleNode("root").ChildNodes;
			
			foreach (XmlElement xmlNode in nodeList)
			{
				Vipspecial cell = new Vipspecial();
				{
								
					// A missing uID gives 0, so rows without one all share map key 0 and Get(0)
					// returns only the first of them.
					cell.uID = xmlNode.Attributes ["uID"] == null ? 0 : int.Parse(xmlNode.Attributes ["uID"].Value);
					
				}
				// Integer settings default to 0 when absent, and non-numeric text makes int.Parse
				// throw, ending the load partway with earlier rows already added.
				cell.iBuyPowerTimes = xmlNode.Attributes ["iBuyPowerTimes"] == null ? 0 : int.Parse(xmlNode.Attributes ["iBuyPowerTimes"].Value);

				cell.iBuyPowerTimesT1 = xmlNode.Attributes ["iBuyPowerTimesT1"] == null ? string.Empty : xmlNode.Attributes ["iBuyPowerTimesT1"].Value ; 

				cell.iBuyPowerTimesT2 = xmlNode.Attributes ["iBuyPowerTimesT2"] == null ? string.Empty : xmlNode.Attributes ["iBuyPowerTimesT2"].Value ; 

				cell.iSavingPotTimes = xmlNode.Attributes ["iSavingPotTimes"] == null ? 0 : int.Parse(xmlNode.Attributes ["iSavingPotTimes"].Value);
				
				cell.iSavingPotTimesT1 = xmlNode.Attributes ["iSavingPotTimesT1"] == null ? string.Empty : xmlNode.Attributes ["iSavingPotTimesT1"].Value ; 

				cell.iSavingPotTimesT2 = xmlNode.Attributes ["iSavingPotTimesT2"] == null ? string.Empty : xmlNode.Attributes ["iSavingPotTimesT2"].Value ; 

				cell.iPowerLimit = xmlNode.Attributes ["iPowerLimit"] == null ? 0 : int.Parse(xmlNode.Attributes ["iPowerLimit"].Value);
				
				cell.iPowerLimitT1 = xmlNode.Attributes ["iPowerLimitT1"] == null ? string.Empty : xmlNode.Attributes ["iPowerLimitT1"].Value ; 

				cell.iPowerLimitT2 = xmlNode.Attributes ["iPowerLimitT2"] == null ? string.Empty : xmlNode.Attributes ["iPowerLimitT2"].Value ; 

				cell.iResetDaily = xmlNode.Attributes ["iResetDaily"] == null ? 0 : int.Parse(xmlNode.Attributes ["iResetDaily"].Value);
				
				cell.iResetDailyT1 = xmlNode.Attributes ["iResetDailyT1"] == null ? string.Empty : xmlNode.Attributes ["iResetDailyT1"].Value ; 

				cell.iResetDailyT2 = xmlNode.Attributes ["iResetDailyT2"] == null ? string.Empty : xmlNode.Attributes ["iResetDailyT2"].Value ; 

				// sChatColor is stored as text, unlike the integer settings around it.
				cell.sChatColor = xmlNode.Attributes ["sChatColor"] == null ? string.Empty : xmlNode.Attributes ["sChatColor"].Value ; 

				cell.sChatColorT1 = xmlNode.Attributes ["sChatColorT1"] == null ? string.Empty : xmlNode.Attributes ["sChatColorT1"].Value ; 

				cell.sChatColorT2 = xmlNode.Attributes ["sChatColorT2"] == null ? string.Empty : xmlNode.Attributes ["sChatColorT2"].Value ; 

				cell.iShopDiscount = xmlNode.Attributes ["iShopDiscount"] == null ? 0 : int.Parse(xmlNode.Attributes ["iShopDiscount"].Value);
				
				cell.iShopDiscountT1 = xmlNode.Attributes ["iShopDiscountT1"] == null ? string.Empty : xmlNode.Attributes ["iShopDiscountT1"].Value ; 

				cell.iShopDiscountT2 = xmlNode.Attributes ["iShopDiscountT2"] == null ? string.Empty : xmlNode.Attributes ["iShopDiscountT2"].Value ; 

				cell.iOnlineBroadcast = xmlNode.Attributes ["iOnlineBroadcast"] == null ? 0 : int.Parse(xmlNode.Attributes ["iOnlineBroadcast"].Value);
				
				cell.iOnlineBroadcastT1 = xmlNode.Attributes ["iOnlineBroadcastT1"] == null ? string.Empty : xmlNode.Attributes ["iOnlineBroadcastT1"].Value ; 

				cell.iOnlineBroadcastT2 = xmlNode.Attributes ["iOnlineBroadcastT2"] == null ? string.Empty : xmlNode.Attributes ["iOnlineBroadcastT2"].Value ; 

				cell.iIOU = xmlNode.Attributes ["iIOU"] == null ? 0 : int.Parse(xmlNode.Attributes ["iIOU"].Value);
				
				cell.iIOUT1 = xmlNode.Attributes ["iIOUT1"] == null ? string.Empty : xmlNode.Attributes ["iIOUT1"].Value ; 

				cell.iIOUT2 = xmlNode.Attributes ["iIOUT2"] == null ? string.Empty : xmlNode.Attributes ["iIOUT2"].Value ; 

				m_kDatas.Add(cell);
				
				
				
				// The ContainsKey check keeps the first row for a repeated uID instead of letting
				// the indexer overwrite it with a later one.
				if (!m_kMapDatas.ContainsKey(cell.uID))
				{
					m_kMapDatas[cell.uID] = cell;
				}
				
				
			}
			// Returns true whenever parsing finishes; failures come out as exceptions from LoadXml
			// or int.Parse, never as false.
			return true;
		}
		/// <summary>
		/// Returns null when no row has this uID.
		/// </summary>
		public Vipspecial Get(int uID)
		{
			Vipspecial result = null;
			if (!m_kMapDatas.TryGetValue(uID, out result))
			{
				return null;
			}
			return result;
		}
		
		/// <summary>
		/// Uses load order, duplicates included; an index out of range throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public Vipspecial At(int index)
		{
			return m_kDatas[index];
		}
		
		/// <summary>
		/// Counts all rows, duplicates included, so it can exceed the number of distinct uIDs.
		/// </summary>
		public int GetSize ()
		{
			return m_kDatas.Count;
		}
		
		#endregion
	}
}
