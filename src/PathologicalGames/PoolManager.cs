using UnityEngine;

namespace PathologicalGames
{
    /// <summary>
    /// One global registry, with pools looked up by name through Pools.
    /// </summary>
    public static class PoolManager
    {
        /// <summary>
        /// Contains all pools read-only. Access specific pools by name.
        /// </summary>
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    /// <summary>
    /// Thin wrappers over GameObject active state. A null obj throws NullReferenceException.
    /// </summary>
    public static class PoolManagerUtils
    {
        internal static void SetActive(GameObject obj, bool state)
        {
            obj.SetActive(state);
        }

        internal static bool activeInHierarchy(GameObject obj)
        {
            return obj.activeInHierarchy;
        }
    }
}
