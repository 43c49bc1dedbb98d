/*
 * Plain container for one account's base values: ID, name, currencies, level, old level,
 * experience, VIP level, power, card hole count, science records, and hero and spell lists.
 * Properties pass values through without checks. The hero and spell lists have getter-only
 * properties, so callers change their contents but cannot replace them.
 */
using System.Collections.Generic;

public class PlayerBaseData
{
    public uint uAccountID;
    public string acPlayerName = string.Empty;
    public List<PlayerScienceData> ltScienceData = new List<PlayerScienceData>();
    private List<PlayerUnitData> ltUnitData = new List<PlayerUnitData>();
    private List<PlayerHeroData> ltHeroPro = new List<PlayerHeroData>();
    private List<PlayerMagicData> ltMagicData = new List<PlayerMagicData>();
    private int iExp = 0;
    private int iLevel = 0;
    private int iOldLevel = 0;
    private int iVIPLevel = 0;
    public int iAward;
    private int iGold = 0;
    public int iDiamond = 0;
    public int iBillInDiamond = 0;
    public int iDragonCoin = 0;
    private int iPower = 0;
    public int iCostStar = 0;

    /// <summary>
    /// Read and written through UPlayerID, not under its own name.
    /// </summary>
    private uint uPlayerRanID = 0;
    private uint uRandCode = 0;
    private int iCardHole = 0;

    public PlayerBaseData()
    { }

    public int ICardHole
    {
        get { return iCardHole; }
        set { iCardHole = value; }
    }

    public List<PlayerHeroData> LtHeroPro
    {
        get { return ltHeroPro; }
    }

    public int IPower
    {
        get { return iPower; }
        set { iPower = value; }
    }

    public List<PlayerMagicData> LtMagicData {
        get {
            return ltMagicData;
        }
    }

    public uint UPlayerID
    {
        get
        {
            return uPlayerRanID;
        }
        set
        {
            uPlayerRanID = value;
        }
    }
    
    public uint URandCode
    {
        get { return uRandCode; }
        set { uRandCode = value; }
    }

    public int IGold
    {
        get { return iGold; }
        set { iGold = value; }
    }

    public int IDragonCoin
    {
        get { return iDragonCoin; }
        set { iDragonCoin = value; }
    }


    /// <summary>
    /// Total diamonds are the two counters added together. Example: 100 plus 20 gives 120.
    /// </summary>
    public int GetDiamond() {
        return iDiamond + iBillInDiamond;
    }

    public int ILevel
    {
        get { return iLevel; }
        set { iLevel = value; }
    }

    public int IOldLevel
    {
        get { return iOldLevel; }
        set { iOldLevel = value; }
    }


    public int IVIPLevel {
        get { return iVIPLevel; }
        set { iVIPLevel = value; }
    }

    public int IExp {
        get
        {
            return iExp;
        }
        set { iExp = value; }
    }
}
