/*
 * Bundles the map id, random seed, player infos, player rank and a string-keyed bag of extra
 * arguments.
 */
using System.Collections.Generic;
using Protocol;

namespace Logic
{
    public class BeInitLogicParam
    {
        public int iMap;
        public int iSeed;
        public SeGamePlayerInfo[] akPlayer;

        public uint uBID = 0;
        public int iPlayerRank;

        public Dictionary<string, object> kArgs = new Dictionary<string, object>();
       
    }
}
