/*
 * Defines a good's purchase state and a per-good record, filled from the PvP shop static table,
 * that holds the dragon-coin price and the granted item.
 */
using Table;
using Logic;


public enum PvpGoodState
{
    Buys = 0,
    NoBuys = 1,
}
public class PvpGoodInfo
{
    public PvpGoodState m_ePvpGoodState;
    public uint m_uPvpGoodID;
    public int m_iDragonCoin;
    public uint m_uItemID;
    public void InitInfo(PvpGoodState ePvpGoodState, uint uPvpGoodID)
    {
        // For an unknown ID, this logs and returns, leaving every field at its default value.
        Pvpshop kPvpshop = StaticData.KPvpshopInfo.Get(uPvpGoodID);
        if (kPvpshop == null)
        {
            Log.Debug("uPvpGoodID有问题");
            return;
        }

        m_ePvpGoodState = ePvpGoodState;
        m_uPvpGoodID = uPvpGoodID;
        m_iDragonCoin = kPvpshop.iDragonCoin;
        m_uItemID = kPvpshop.uItemId;
    }
}
