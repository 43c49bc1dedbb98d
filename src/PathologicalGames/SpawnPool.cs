using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    /// <summary>
    /// A named pool of spawned instances; DespawnAll deactivates every one of them.
    /// </summary>
    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";

        private List<Transform> m_Spawned = new List<Transform>();

        public void DespawnAll()
        {
            for (int i = 0; i < m_Spawned.Count; i++)
            {
                if (m_Spawned[i] != null)
                {
                    PoolManagerUtils.SetActive(m_Spawned[i].gameObject, false);
                }
            }
            m_Spawned.Clear();
        }
    }
}
