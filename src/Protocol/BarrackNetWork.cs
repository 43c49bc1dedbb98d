/*
 * Sends barrack unit requests through the shared NetWork instance: SendUnitRankUp sends
 * SeCL_StarUpUnit and SendUintRankUpSpeed sends SeCL_RankUpUnitSpeed, each carrying only the unit
 * id.
 */
using UnityEngine;

namespace Protocol
{
    public class BarrackNetWork : Singleton<BarrackNetWork>
    {
        public void SendUnitRankUp(uint uUnitID)
        {
            SeCL_StarUpUnit so = new SeCL_StarUpUnit();
            so.uUnitID = uUnitID;
            NetWork.Instance.SendProtocol(so);
        }

        public void SendUintRankUpSpeed(uint uUnitID)
        {
            SeCL_RankUpUnitSpeed so = new SeCL_RankUpUnitSpeed();
            so.uUnitID = uUnitID;
            NetWork.Instance.SendProtocol(so);
        }
    }
}
