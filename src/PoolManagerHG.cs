using PathologicalGames;

/// <summary>
/// Project-side helpers over PoolManager's global pool registry.
/// </summary>
public static class PoolManagerHG
{
    /// <summary>
    /// Despawns every instance of every registered pool; the pools and their prefabs stay.
    /// </summary>
    public static void RemoveAllObj()
    {
        foreach (SpawnPool kPool in PoolManager.Pools.Values)
        {
            kPool.DespawnAll();
        }
    }
}
