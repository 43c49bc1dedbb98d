// Stand-in for the game's match server: PVP matching pairs the player at once with a robot opponent; the world boss keeps its full HP.
using System.Linq;
using Protocol;

partial class Session
{
    // The robot's row in the Robot table.
    const uint RobotID = 1;

    public override void OnRecvProtocol(SeCL_JoinMatching data)
    {
        SeLC_Matching matching = new SeLC_Matching();
        matching.iPlayerNum = 1;
        Send(matching);

        SeLC_MatchSuccess success = new SeLC_MatchSuccess();
        success.uMatchID = data.uMatchID;
        success.iRandomSeed = m_kServer.m_kRandom.Next();
        success.iPlayerCnt = 2;
        SeGamePlayerInfo player = new SeGamePlayerInfo();
        player.uPlayerID = m_kPlayer.Id;
        player.iPlayerType = (int)SeGamePlayerType.SGPT_PLAYER;
        player.kInitData = data.kInitData;
        player.kAddedData.acPlayerName = m_kPlayer.Name;
        player.kAddedData.iLevel = m_kPlayer.Level;
        player.kAddedData.iPvpExp = m_kPlayer.PvpExp;
        AddedData(player);
        success.kPlayers[0] = player;
        SeGamePlayerInfo robot = new SeGamePlayerInfo();
        robot.uPlayerID = RobotID;
        robot.iPlayerType = (int)SeGamePlayerType.SGPT_ROBOT;
        robot.kAddedData.iLevel = m_kPlayer.Level;
        success.kPlayers[1] = robot;
        Send(success);
    }

    const int BossHP = 100000;

    public override void OnRecvProtocol(SeCL_ChallengeBoss data)
    {
        SeLC_ChallengeBossRet reply = new SeLC_ChallengeBossRet();
        reply.uBossID = data.uBossID;
        reply.iRandomSeed = m_kServer.m_kRandom.Next();
        reply.iPlayerCnt = 1;
        SeGamePlayerInfo player = new SeGamePlayerInfo();
        player.uPlayerID = m_kPlayer.Id;
        player.iPlayerType = (int)SeGamePlayerType.SGPT_PLAYER;
        player.kInitData = data.kInitData;
        player.kAddedData.acPlayerName = m_kPlayer.Name;
        player.kAddedData.iLevel = m_kPlayer.Level;
        AddedData(player);
        reply.kPlayers[0] = player;
        Send(reply);
    }

    // The levels of what the player brings, from the record.
    void AddedData(SeGamePlayerInfo player)
    {
        SeGameAddedInfo added = player.kAddedData;
        for (int i = 0; i < added.iArmyLevel.Length && i < player.kInitData.iArmy.Length; i++)
        {
            UnitRecord unit = m_kPlayer.Units.FirstOrDefault(u => GameServer.Code(u.Id) == (uint)player.kInitData.iArmy[i]);
            if (unit != null)
            {
                added.iArmyLevel[i] = unit.Level;
                added.iArmyRank[i] = unit.Rank;
                added.iArmyFeatures[i] = unit.Feature;
            }
        }
        MagicRecord magic = m_kPlayer.Magics.FirstOrDefault(m => GameServer.Code(m.Id) == player.kInitData.uMagicID);
        added.iMagicLevel = magic != null ? magic.Level : 1;
        HeroRecord hero = m_kPlayer.Heroes.FirstOrDefault(h => GameServer.Code(h.Id) == player.kInitData.kHero.uHeroTypeID);
        added.iHeroLevel = hero != null ? hero.Level : 1;
    }
}
