/*
 * Sends a clear request with the level id and the sweep count. SeCL_ClearBarrier keeps the
 * response for reading through Reward and opens MopUpRewardUI.
 */
namespace Protocol
{
    public class MopUpNetWork : global::Singleton<MopUpNetWork>
    {
        SeLC_ClearBarrier m_Reward;

        public SeLC_ClearBarrier Reward
        {
            get
            {
                return m_Reward;
            }
        }

        public void SendMopUp(uint uLevelID, int MopUpCount)
        {
            Protocol.SeCL_ClearBarrier msg = new Protocol.SeCL_ClearBarrier();
            msg.uBarrierID = uLevelID;
            msg.iClearCnt = MopUpCount;
            global::NetWork.Instance.SendProtocol(msg);
        }

        public void SeCL_ClearBarrier(SeLC_ClearBarrier data)
        {
            // The response is stored before the UI opens, so Reward already holds it by the time
            // MopUpRewardUI is shown.
            m_Reward = data;
            global::UISystem.ShowUI<global::MopUpRewardUI>();
        }
    }
}
