/*
 * Plain data holders for a PvP match. PVPData keeps the random seed, treasure hunt type, a player
 * count and a fixed array of ten player records. PVPBattleInfo keeps a count and ten per-player
 * experience records. PVPPlayerInfo describes one side's player, with science and army arrays of
 * eleven slots each. The properties only read or replace the backing fields.
 */
using Logic;
using Protocol;


public class PVPData
{
    int iRandomSeed;//随机种子
    int iPlayerCnt;
    SeTreasureHuntType iTreasureType;
    PVPPlayerInfo[] kPlayers;
    public PVPData()
    {
        // Ten records are created up front so callers can write fields straight away. PlayerCnt is
        // stored on its own and is not tied to the array length.
        kPlayers = new PVPPlayerInfo[10];
        for (int i = 0; i < kPlayers.Length; i++)
        {
            kPlayers[i] = new PVPPlayerInfo();
        }
    }
    public int RandomSeed
    {
        get { return iRandomSeed; }
        set { iRandomSeed = value; }
    }

    public SeTreasureHuntType TreasureType
    {
        get { return iTreasureType; }
        set { iTreasureType = value; }
    }

    public int PlayerCnt
    {
        get { return iPlayerCnt; }
        set { iPlayerCnt = value; }
    }

    public PVPPlayerInfo[] Players
    {
        get { return kPlayers; }
        set { kPlayers = value; }
    }
}

//对战情况数据
public class PVPBattleInfo
{
    int iPlayerCnt;
    PVPPlayersBattle[] kPlayersBattle;

    public PVPBattleInfo()
    {
        // Ten battle records are pre-filled, as in PVPData. IPlayerCnt is stored separately from
        // the array length.
        kPlayersBattle = new PVPPlayersBattle[10];
        for (int i = 0; i < kPlayersBattle.Length; i++)
        {
            kPlayersBattle[i] = new PVPPlayersBattle();
        }
    }

    public int IPlayerCnt
    {
        get { return iPlayerCnt; }
        set { iPlayerCnt = value; }
    }

    public PVPPlayersBattle[] KPlayersBattle
    {
        get { return kPlayersBattle; }
        set { kPlayersBattle = value; }
    }
};

public class PVPPlayersBattle
{
    public int uPlayerID;				//玩家ID
    public int iCurExp;			        //经验（修行值）
};

//双方玩家信息
public class PVPPlayerInfo
{
    public string acPlayerName = string.Empty;
    public int	uPlayerID;				//玩家ID
    public int iScienceCnt;			    //科技个数
    public int[] auScienceID;			//科技ID
    int[] iArmy;				//军队类型
    public int uMagicID;			//魔法类型
    public int iMagicLevel;			//魔法等级
    int uHeroTypeID;//英雄类型
    public int iLevel;
    public int iStar;
    public int iPlayerIndex;
    public int iRank;

    public PVPPlayerInfo()
    {
        // Both arrays start as eleven -1 slots. iArmy is private and reached only through the
        // IArmy property, which can replace the whole array.
        iArmy = new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
        auScienceID = new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
    }

    public int UHeroTypeID
    {
        get { return uHeroTypeID; }
        set { uHeroTypeID = value; }
    }

    public int UMagicID
    {
        get { return uMagicID; }
        set { uMagicID = value; }
    }

    /// <summary>
    /// Private property over the public iMagicLevel field, so outside code reads and writes the
    /// field directly.
    /// </summary>
    int IMagicLevel
    {
        get { return iMagicLevel; }
        set { iMagicLevel = value; }
    }

    public int[] IArmy
    {
        get { return iArmy; }
        set { iArmy = value; }
    }
};
