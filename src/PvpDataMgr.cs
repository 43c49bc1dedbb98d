/*
 * Keeps the PVP match setup in one PVPData object. It holds per-player slots for ID, name, level,
 * rank, science list, army, hero and magic, plus the player count, treasure hunt type and random
 * seed. The setters copy values from protocol player info into the slot at a given index, and the
 * getters read them back. Setting the seed also re-seeds the single random generator exposed as
 * PvpRandom.
 */
using Protocol;

public class PvpDataMgr : Singleton<PvpDataMgr>
{
    private PVPData m_PvpData = new PVPData();

    Logic.BeRandNumber m_kRand = new Logic.BeRandNumber();
    public Logic.BeRandNumber PvpRandom
    {
        get
        {
            return m_kRand;
        }
    }

    public PVPPlayerInfo[] GetPvpPlayers()
    {
        return m_PvpData.Players;
    }

    public void SetMagicIDByIndex(int index, int magicID)
    {
        // An index at or past the array length is ignored, and the write is skipped.
        if (index < m_PvpData.Players.Length)
        {
            m_PvpData.Players[index].UMagicID = magicID;
        }
    }

    public void SetMagicLevelByIndex(int index, int magicLevel)
    {
        if (index < m_PvpData.Players.Length)
        {
            m_PvpData.Players[index].iMagicLevel = magicLevel;
        }
    }

    public SeTreasureHuntType GetTreasureHuntType()
    {
        return m_PvpData.TreasureType;
    }

    public void SetTreasureHuntType(SeTreasureHuntType type)
    {
        m_PvpData.TreasureType = type;
    }

    public int GetPlayerCount()
    {
        return m_PvpData.PlayerCnt;
    }

	// 获取玩家ID
	public int GetPlayerID(int index)
	{
		if (index < m_PvpData.Players.Length)
		{
			return m_PvpData.Players[index].uPlayerID;
		}
		// -1 marks an index beyond the player array.
		return -1;
	}

    public string GetPlayerNameByID(int iID)
    {
        // Searches only the first PlayerCnt slots, so the count must be set before names can be
        // found by ID. An unmatched ID yields an empty string.
        for (int i = 0; i < m_PvpData.PlayerCnt; i++)
        {
            if (m_PvpData.Players[i].uPlayerID == iID)
            {
                return m_PvpData.Players[i].acPlayerName;
            }
        }

        return string.Empty;
    }

    public int GetPlayerLevelByIndex(int index)
    {
        if (index < m_PvpData.Players.Length)
        {
            return m_PvpData.Players[index].iLevel;
        }
        return -1;
    }

    public string GetPlayerNameByIndex(int index)
    {
        // Unlike the other accessors, this one also tolerates a null slot.
        if (index < m_PvpData.Players.Length && m_PvpData.Players[index] != null)
        {
            return m_PvpData.Players[index].acPlayerName;
        }
        return string.Empty;
    }

    public void SetPlayerNameByIndex(int index, string name)
    {
        if (index < m_PvpData.Players.Length)
        {
            m_PvpData.Players[index].acPlayerName = name;
        }
    }

    public void SetPlayerLevelByIndex(int index, int iLevel)
    {
        if (index < m_PvpData.Players.Length)
        {
            m_PvpData.Players[index].iLevel = iLevel;
        }
    }

    public void SetPvpPlayerCnt(int iPlayerCnt)
    {
        m_PvpData.PlayerCnt = iPlayerCnt;
    }

    public void SetPVPRandomSeed(int iRanddomSeed)
    {
        m_PvpData.RandomSeed = iRanddomSeed;
        // Storing the seed and re-initializing the generator together keeps GetPVPRandomSeed
        // consistent with the sequence PvpRandom produces.
        m_kRand.Init(iRanddomSeed);
    }

    public int GetPVPRandomSeed()
    {
        return m_PvpData.RandomSeed;
    }

    public void SetPvpPlayerInfoByIndex(int index, SeGamePlayerInfo info)
    {
        if (index < m_PvpData.Players.Length)
        {
            m_PvpData.Players[index].UHeroTypeID = (int)info.kInitData.kHero.uHeroTypeID;
            m_PvpData.Players[index].UMagicID = (int)info.kInitData.uMagicID;
            m_PvpData.Players[index].iMagicLevel = info.kAddedData.iMagicLevel;
            m_PvpData.Players[index].IArmy = info.kInitData.iArmy;
        }
    }

    public void SetPlayerID(int index,uint uPlayerID)
    {
        // No bounds check is made here or in SetPvpPlayerInfo, so the index must already be within
        // the array.
        m_PvpData.Players[index].uPlayerID = (int)uPlayerID;  
    }

    public void SetPvpPlayerInfo(int index, SeGamePlayerInfo info)
    {
        m_PvpData.Players[index].uPlayerID = (int)info.uPlayerID;
        m_PvpData.Players[index].acPlayerName = info.kAddedData.acPlayerName;
        m_PvpData.Players[index].iPlayerIndex = index;
        m_PvpData.Players[index].iScienceCnt = info.kAddedData.iScienceCnt;
        m_PvpData.Players[index].iRank = info.kAddedData.iPvpExp;
        m_PvpData.Players[index].iLevel = info.kAddedData.iLevel;
        for (int i = 0; i < info.kAddedData.iScienceCnt; i++)
        {
            // Copies iScienceCnt entries, so the slot's auScienceID array must be at least that
            // long.
            m_PvpData.Players[index].auScienceID[i] = (int)info.kAddedData.auScienceID[i];
        }

        var initData = info.kInitData;
        for (int i = 0; i < initData.iArmy.Length; i++)
        {
            // The army is copied element by element into the slot's existing IArmy array, so that
            // array must be at least as long as the source.
            m_PvpData.Players[index].IArmy[i] = initData.iArmy[i];
        }        

        m_PvpData.Players[index].uMagicID = (int)initData.uMagicID;
        m_PvpData.Players[index].iMagicLevel = info.kAddedData.iMagicLevel;

        // 英雄ID
        m_PvpData.Players[index].UHeroTypeID = (int)initData.kHero.uHeroTypeID;
    }
}
