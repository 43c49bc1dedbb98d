// Stand-in for the game server's treasure hunt: the opponent is a barrier of the TreasureHunt row up to the player's level; a won hunt pays the guard's reward, and the day's hunts are counted against the account level's allowance.
using Protocol;

partial class PlayerRecord
{
    // The hunts started on TreasureDay (days since 1970).
    public uint TreasureDay;
    public int TreasureTimes;
}

partial class Session
{
    static Table.TreasurehuntConfig s_kTreasureHunts;

    // Set while the battle in play is a treasure hunt against the guard m_uBarrierID.
    bool m_bTreasureHunt;

    int TreasureTimesToday()
    {
        if (m_kPlayer.TreasureDay != Now() / 86400)
        {
            m_kPlayer.TreasureDay = Now() / 86400;
            m_kPlayer.TreasureTimes = 0;
        }
        return m_kPlayer.TreasureTimes;
    }

    void SendTreasureTimes()
    {
        SeLC_TreasureTimesRsp reply = new SeLC_TreasureTimesRsp();
        reply.iTimes = TreasureTimesToday();
        Send(reply);
    }

    public override void OnRecvProtocol(SeCL_QueryTreasureTimes data)
    {
        SendTreasureTimes();
    }

    public override void OnRecvProtocol(SeCL_StartTreasureHunt data)
    {
        Load(ref s_kTreasureHunts);
        Table.Treasurehunt hunt = null;
        for (int i = 0; i < s_kTreasureHunts.GetSize(); i++)
        {
            if (s_kTreasureHunts.At(i).uLevel <= m_kPlayer.Level)
            {
                hunt = s_kTreasureHunts.At(i);
            }
        }
        Table.Accountlevel level = Load(ref s_kAccountLevelTable).Get((uint)m_kPlayer.Level);
        if (hunt == null || hunt.auBarrierID.Count == 0 || level == null || TreasureTimesToday() >= level.iTreasureTimes)
        {
            Send(new SeLC_TreasureHuntFailed());
            return;
        }

        SeLC_TreasureHuntSuccess success = new SeLC_TreasureHuntSuccess();
        success.iRandomSeed = m_kServer.m_kRandom.Next();
        success.iObjType = (int)SeTreasureHuntType.STHT_BARRIER;
        success.iPlayerCnt = 2;
        SeGamePlayerInfo player = new SeGamePlayerInfo();
        player.uPlayerID = m_kPlayer.Id;
        player.iPlayerType = (int)SeGamePlayerType.SGPT_PLAYER;
        player.kInitData = data.kInitData;
        player.kAddedData.acPlayerName = m_kPlayer.Name;
        player.kAddedData.iLevel = m_kPlayer.Level;
        AddedData(player);
        success.kPlayers[0] = player;
        SeGamePlayerInfo barrier = new SeGamePlayerInfo();
        barrier.uPlayerID = hunt.auBarrierID[m_kServer.m_kRandom.Next(hunt.auBarrierID.Count)];
        success.kPlayers[1] = barrier;
        m_uBarrierID = barrier.uPlayerID;
        m_bTreasureHunt = true;
        m_kPlayer.TreasureTimes++;
        m_kServer.Save();
        Send(success);
        SendTreasureTimes();
    }

    // A won hunt pays the guard's reward on top of the battle's own gold; it is no level of the player's.
    void TreasureHuntEnd(SeGameAward award)
    {
        m_bTreasureHunt = false;
        Table.Barrier table = Barrier(m_uBarrierID);
        SeGameEndAward reward = new SeGameEndAward();
        reward.uPlayerID = m_kPlayer.Id;
        reward.iResult = award.iStar;
        if (table != null && award.iStar > 0)
        {
            reward.iGold = award.iGold + table.iFirstRewardGold;
            reward.iExp = table.iFirstRewardExp;
        }
        m_kPlayer.Gold += reward.iGold;
        m_kPlayer.Exp += reward.iExp;
        SeLC_GameEnd end = new SeLC_GameEnd();
        end.iPlayerCnt = 1;
        end.kPlayers[0] = reward;
        Send(end);
        Changed();
    }
}
