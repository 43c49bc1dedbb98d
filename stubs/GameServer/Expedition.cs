// Stand-in for the game server's expedition: its progress is the record's won expedition levels (Barrier rows of type Map_Expedition) and the units lost in it, kept until the player resets it (a reset a day, two from level 30).
using System.Collections.Generic;
using System.Linq;
using Protocol;

partial class PlayerRecord
{
    // The units of lost expedition battles, and the resets done on ExpeditionDay.
    public List<uint> ExpeditionDeadUnits = new List<uint>();
    public uint ExpeditionDay;
    public int ExpeditionResets;
}

partial class Session
{
    // The units the player brought to the level SeCL_StartBarrier started.
    List<uint> m_kStartArmy = new List<uint>();

    static bool IsExpedition(uint uBarrierID)
    {
        Table.Barrier table = Barrier(uBarrierID);
        return table != null && table.iBarrierType == (int)EnumMapType.Map_Expedition;
    }

    int ExpeditionResetsToday()
    {
        if (m_kPlayer.ExpeditionDay != Now() / 86400)
        {
            m_kPlayer.ExpeditionDay = Now() / 86400;
            m_kPlayer.ExpeditionResets = 0;
        }
        return m_kPlayer.ExpeditionResets;
    }

    SeLC_ExpeditionInfo ExpeditionInfo()
    {
        SeLC_ExpeditionInfo info = new SeLC_ExpeditionInfo();
        info.iTodayCount = ExpeditionResetsToday();
        foreach (BarrierRecord barrier in m_kPlayer.Barriers.Where(b => b.Star != 0 && IsExpedition(b.Id)))
        {
            SePlayerBarrierData item = new SePlayerBarrierData();
            item.uAccountID = m_kPlayer.Id;
            item.uBarrierID = barrier.Id;
            item.iStar = barrier.Star;
            info.kBarriers[info.iBarrierCnt++] = item;
        }
        foreach (uint unit in m_kPlayer.ExpeditionDeadUnits)
        {
            info.auUnitID[info.iUnitCnt++] = unit;
        }
        return info;
    }

    public override void OnRecvProtocol(SeCL_QueryExpeditionInfo data)
    {
        Send(ExpeditionInfo());
    }

    // A reset starts the expedition again from its first level with every unit.
    public override void OnRecvProtocol(SeCL_RefreshExpeditionInfo data)
    {
        if (ExpeditionResetsToday() < (m_kPlayer.Level >= 30 ? 2 : 1))
        {
            m_kPlayer.ExpeditionResets++;
            m_kPlayer.Barriers.RemoveAll(b => IsExpedition(b.Id));
            m_kPlayer.ExpeditionDeadUnits.Clear();
            m_kServer.Save();
        }
        Send(ExpeditionInfo());
    }

    // The units of a lost expedition level are lost to the expedition.
    void ExpeditionEnd(SeGameAward award)
    {
        if (IsExpedition(m_uBarrierID) && award.iStar <= 0)
        {
            m_kPlayer.ExpeditionDeadUnits.AddRange(m_kStartArmy.Where(u => !m_kPlayer.ExpeditionDeadUnits.Contains(u)));
        }
    }
}
