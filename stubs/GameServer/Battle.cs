// Stand-in for the game server's level answers: the start of a level, which takes its stamina from the record, a won level's reward (and the magics its first win unlocks), the mop-up of a cleared level (SeCL_ClearBarrier), and the player's level-up from the exp these give.
using System;
using System.Collections.Generic;
using System.Linq;
using Protocol;

class ClearRecord
{
    public uint Id;
    public uint Day;
    public int Count;
}

partial class PlayerRecord
{
    public int Power;
    // Mop-ups done per level on its day.
    public List<ClearRecord> Clears = new List<ClearRecord>();
}

partial class Session
{
    const uint MopUpItemID = 301;

    static Table.BarrierConfig s_kBarriers;

    // The game's own level table, as the server shares it with the client.
    static Table.Barrier Barrier(uint id)
    {
        return Load(ref s_kBarriers).Get(id);
    }

    // The level being played: SeCL_StartBarrier's, or the guard a treasure hunt picked (m_bTreasureHunt).
    uint m_uBarrierID;

    // A level starts when the player has its stamina, which it takes (refused with SEC_NO_POWER when short).
    public override void OnRecvProtocol(SeCL_StartBarrier data)
    {
        Table.Barrier table = Barrier(data.uBarrierID);
        SeLC_StartBarrierRet reply = new SeLC_StartBarrierRet();
        reply.uBarrierID = data.uBarrierID;
        if (table != null && m_kPlayer.Power < table.iPower)
        {
            reply.iResult = (int)SeErrorCode.SEC_NO_POWER;
            Send(reply);
            return;
        }
        m_uBarrierID = data.uBarrierID;
        m_bTreasureHunt = false;
        m_kStartArmy = data.kInitData.iArmy.Where(u => u != 0).Select(u => (uint)u).ToList();
        Send(reply);
        if (table != null && table.iPower > 0)
        {
            m_kPlayer.Power -= table.iPower;
            Changed();
        }
    }

    // The player's level rises while its exp reaches its level's AccountLevel iNeedExp (what is left over carries on), up to
    // the table's last level; each level adds the stamina Global iPowerlevelup gives (PlayerLevelUp shows both). Run before
    // each base data update (Changed), which every exp the server gives (a level's end, a mop-up, an item) is sent with.
    void LevelUpFromExp()
    {
        Table.AccountlevelConfig levels = Load(ref s_kAccountLevelTable);
        for (Table.Accountlevel level = levels.Get((uint)m_kPlayer.Level);
            level != null && levels.Get((uint)m_kPlayer.Level + 1) != null && m_kPlayer.Exp >= level.iNeedExp;
            level = levels.Get((uint)m_kPlayer.Level))
        {
            m_kPlayer.Exp -= level.iNeedExp;
            m_kPlayer.Level++;
            m_kPlayer.Power += Globals().iPowerlevelup;
        }
    }

    // A won level pays its first-clear reward once, then its repeat reward, on top of the battle's own gold.
    SeGameEndAward LevelReward(BarrierRecord barrier, SeGameAward award)
    {
        SeGameEndAward reward = new SeGameEndAward();
        reward.uPlayerID = m_kPlayer.Id;
        reward.iResult = award.iStar;
        reward.iGold = award.iGold;
        Table.Barrier table = Barrier(barrier.Id);
        if (table != null && award.iStar > 0)
        {
            bool first = (barrier.Star & 1) == 0;
            reward.iGold += first ? table.iFirstRewardGold : table.iBonusRewardGold;
            reward.iExp = first ? table.iFirstRewardExp : table.iBonusRewardExp;
            if (first)
            {
                UnlockMagics(table);
            }
        }
        return reward;
    }

    // A level's first win unlocks the magics its row names (uUnlockMagicID), each sent as a magic update, which the client
    // shows as a new magic (CharacterMagicMgr.NewUnlockMagic, RewardUI) before the guide's magic level (step 24).
    void UnlockMagics(Table.Barrier table)
    {
        foreach (uint id in table.uUnlockMagicID.Where(id => Magic(id) == null))
        {
            MagicRecord magic = new MagicRecord();
            magic.Id = id.ToString();
            m_kPlayer.Magics.Add(magic);
            MagicChanged(magic);
        }
    }

    // Each mop-up of a level cleared with three stars takes a mop-up card and the level's stamina and gives its repeat reward.
    public override void OnRecvProtocol(SeCL_ClearBarrier data)
    {
        Table.Barrier table = Barrier(data.uBarrierID);
        BarrierRecord barrier = m_kPlayer.Barriers.FirstOrDefault(b => b.Id == data.uBarrierID);
        ItemRecord cards = m_kPlayer.Items.FirstOrDefault(i => i.Id == MopUpItemID);
        uint day = Now() / 86400;
        ClearRecord clear = m_kPlayer.Clears.FirstOrDefault(c => c.Id == data.uBarrierID);
        if (clear == null)
        {
            clear = new ClearRecord();
            clear.Id = data.uBarrierID;
            m_kPlayer.Clears.Add(clear);
        }
        if (clear.Day != day)
        {
            clear.Day = day;
            clear.Count = 0;
        }
        int error = table == null || barrier == null || barrier.Star != 7 ? (int)SeErrorCode.SEC_NO_STAR
            : data.iClearCnt <= 0 || cards == null || cards.Count < data.iClearCnt ? (int)SeErrorCode.SEC_NOT_ENOUGH_ITEM
            : m_kPlayer.Power < table.iPower * data.iClearCnt ? (int)SeErrorCode.SEC_NO_POWER
            : clear.Count + data.iClearCnt > table.iTimeMax ? (int)SeErrorCode.SEC_BARRIER_LIMIT
            : 0;
        if (error != 0)
        {
            SeLC_NotifyError failed = new SeLC_NotifyError();
            failed.iError = error;
            Send(failed);
            return;
        }

        TakeItem(cards.Guid, data.iClearCnt);
        m_kPlayer.Power -= table.iPower * data.iClearCnt;
        clear.Count += data.iClearCnt;
        SeLC_ClearBarrier reply = new SeLC_ClearBarrier();
        reply.uBarrierID = data.uBarrierID;
        for (int i = 0; i < data.iClearCnt; i++)
        {
            SeGameEndAward award = new SeGameEndAward();
            award.uPlayerID = m_kPlayer.Id;
            award.iResult = barrier.Star;
            award.iGold = table.iBonusRewardGold;
            award.iExp = table.iBonusRewardExp;
            m_kPlayer.Gold += award.iGold;
            m_kPlayer.Exp += award.iExp;
            reply.kAwards[reply.iAwardCnt++] = award;
        }

        SeLC_BarrierDataUpdate update = new SeLC_BarrierDataUpdate();
        update.kData.uAccountID = m_kPlayer.Id;
        update.kData.uBarrierID = barrier.Id;
        update.kData.iStar = barrier.Star;
        update.kData.uDay = clear.Day;
        update.kData.iCount = clear.Count;
        Send(update);
        Send(reply);
        Changed();
    }
}
