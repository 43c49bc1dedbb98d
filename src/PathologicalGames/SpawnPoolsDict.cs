using System.Collections.Generic;

namespace PathologicalGames
{
    /// <summary>
    /// PoolManager's registry of spawn pools by pool name.
    /// </summary>
    public class SpawnPoolsDict : Dictionary<string, SpawnPool>
    {
    }
}
