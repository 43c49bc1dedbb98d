/*
 * Builds the three treasure-hunt requests and sends each through NetWork.SendProtocol, so a
 * request made while offline is handed to NetControl instead. The two Recv methods take the
 * server's replies: one stores the count of hunts, the other passes a failure code to the treasure
 * screen when it is open.
 */
namespace Protocol
{
    /// <summary>
    /// Sends the treasure-hunt requests and keeps the number of hunts already used today.
    /// </summary>
    public class TreasureNetWork : global::Singleton<TreasureNetWork>
    {
        /// <summary>
        /// Static, so it can be read without the singleton instance; it stays 0 until the first
        /// SeLC_TreasureTimesRsp arrives.
        /// </summary>
        public static int m_TreasureTimes = 0;

        public void SendQueryTreasureTimes()
        {
            SeCL_QueryTreasureTimes msg = new SeCL_QueryTreasureTimes();
            global::NetWork.Instance.SendProtocol(msg);
        }

        public void StartTreasureHunt(SeGameInit kInitData)
        {
            SeCL_StartTreasureHunt msg = new SeCL_StartTreasureHunt();
            msg.kInitData = kInitData;
            global::NetWork.Instance.SendProtocol(msg);
        }

        public void CancelTreasureHunt()
        {
            SeCL_CancelTreasureHunt msg = new SeCL_CancelTreasureHunt();
            global::NetWork.Instance.SendProtocol(msg);
        }

        public void RecvTreasureTimes(SeLC_TreasureTimesRsp data)
        {
            m_TreasureTimes = data.iTimes;
        }

        public void RecvTreasureHuntFailed(SeLC_TreasureHuntFailed data)
        {
            // With no TreasureUI open, the failure code is dropped, not kept for later.
            if (global::UISystem.IsUIExist<global::TreasureUI>())
            {
                global::UISystem.GetUI<global::TreasureUI>().TreasureHuntFailed(data.iFailedType);
            }
        }
    }
}
