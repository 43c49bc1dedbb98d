/*
 * Builds TaskTasks rows from an XML table whose root element holds one child element per row. It
 * stores them in document order and in a map keyed by iID then iIndexId, where the first row for
 * each pair wins. Every attribute must be present, since a missing one leaves Attributes[...] null
 * and reading .Value throws.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace Table
{
	class TaskTasksConfig
	{
		private List<TaskTasks> m_kDatas = new List<TaskTasks>();
		private Dictionary<int, Dictionary<int, TaskTasks> > m_kMapDatas = new Dictionary<int, Dictionary<int, TaskTasks> >();

		public string GetXmlName()
		{
			return "Task_Tasks";
		}

		public bool Load(string text){
			XmlDocument doc = new XmlDocument ();
			doc.LoadXml (text);
			XmlNodeList nodes = doc.SelectSingleNode ("root").ChildNodes;
			foreach (XmlElement i in nodes) {
				TaskTasks data = default(TaskTasks);

				data.iID = int.Parse ((i.Attributes ["iID"].Value));
				data.iIndexId = int.Parse ((i.Attributes ["iIndexId"].Value));
				data.sTaskIcon = (i.Attributes ["sTaskIcon"].Value);
				data.iGold = int.Parse ((i.Attributes ["iGold"].Value));
				data.iExp = int.Parse ((i.Attributes ["iExp"].Value));
				data.iDiamond = int.Parse ((i.Attributes ["iDiamond"].Value));
				data.iPhysical = int.Parse ((i.Attributes ["iPhysical"].Value));
				data.sTaskType = (i.Attributes ["sTaskType"].Value);
				data.sTaskText = (i.Attributes ["sTaskText"].Value);
				data.sLink = (i.Attributes ["sLink"].Value);

				m_kDatas.Add (data);
				if (!m_kMapDatas.ContainsKey (data.iID)) {
					m_kMapDatas [data.iID] = new Dictionary<int, TaskTasks> ();
				}
				if (!m_kMapDatas [data.iID].ContainsKey (data.iIndexId)) {
					m_kMapDatas [data.iID] [data.iIndexId] = data;
				}
			}
			return true;
		}

		/// <summary>
		/// The indexer throws on an unknown iID; the catch turns that, or any other exception, into
		/// null.
		/// </summary>
		public Dictionary<int ,TaskTasks> Get(int iID)
		{
			Dictionary<int, TaskTasks> v = null;
			try{
				v = m_kMapDatas[iID];
			}catch
			{
				v = null;
			}
			return  v;
		}

		/// <summary>
		/// Null when either iID or iIndexId is not in the map.
		/// </summary>
		public TaskTasks? Get(int iID, int iIndexId)
		{
			TaskTasks? v = null;
			try{
				v = m_kMapDatas[iID][iIndexId];
			}catch
			{
				v = null;
			}
			return v;
		}

		/// <summary>
		/// Indexes rows in document order; throws when index is outside 0 to GetSize() - 1.
		/// </summary>
		public TaskTasks At(int index)
		{
			return m_kDatas[index];
		}
	
		public int GetSize()
		{
			return m_kDatas.Count;
		}
	}
}
