// Stand-in for the game server's treasure hunt: the opponent is a barrier of the TreasureHunt row up to the player's level.
using System.IO;
using Protocol;

partial class Session
{
    static Table.TreasurehuntConfig s_kTreasureHunts;

    public override void OnRecvProtocol(SeCL_StartTreasureHunt data)
    {
        if (s_kTreasureHunts == null)
        {
            Table.TreasurehuntConfig hunts = new Table.TreasurehuntConfig();
            hunts.Load(File.ReadAllText(Path.Combine(UnityEngine.Application.dataPath, "Data", "text", "TreasureHunt.xml")));
            s_kTreasureHunts = hunts;
        }
        Table.Treasurehunt hunt = null;
        for (int i = 0; i < s_kTreasureHunts.GetSize(); i++)
        {
            if (s_kTreasureHunts.At(i).uLevel <= m_kPlayer.Level)
            {
                hunt = s_kTreasureHunts.At(i);
            }
        }
        if (hunt == null || hunt.auBarrierID.Count == 0)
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
        Send(success);
    }
}
