/*
 * Holds one owned hero's account, hero and type IDs, level, rank, rank-up count, skill lock flags
 * and skills. The default constructor gives level 1, rank 1 and five empty skill slots, and the
 * copy constructor copies each field.
 */
using UnityEngine;
using Logic;

public class PlayerHeroData
{
    private uint uAccountID;
    private uint uHeroID;
    private uint uHeroTypeID;
    private int iRankCount;//升阶次数
    private uint uSkillLockFlag;
    private uint[] uSkills;

    private int iLevel = 1;
    private int iRank = 1;

    /// <summary>
    /// The copy shares the source's skill array rather than cloning it, so setting an element
    /// through one object's Skills changes the other too.
    /// </summary>
    public PlayerHeroData(PlayerHeroData heroData) {
        uAccountID = heroData.uAccountID;
        uHeroID = heroData.uHeroID;
        uHeroTypeID = heroData.uHeroTypeID;
        iLevel = heroData.iLevel;
        iRank = heroData.iRank;
        iRankCount = heroData.iRankCount;
        uSkillLockFlag = heroData.uSkillLockFlag;
        uSkills = heroData.uSkills;
    }

	public PlayerHeroData()
    {
        uSkills = new uint[5];
    }

    public uint HeroID
    {
        get { return uHeroID; }
        set { uHeroID = value; }
    }

    public int Rank
    {
        get { return iRank; }
        set { iRank = value; }
    }

    public int RankCount
    {
        get { return iRankCount; }
        set { iRankCount = value; }
    }

    public uint SkillLockFlag
    {
        get { return uSkillLockFlag; }
        set { uSkillLockFlag = value; }
    }

    public uint[] Skills
    {
        get { return uSkills; }
        set { uSkills = value; }
    }

    public uint HeroTypeID
    {
        get { return uHeroTypeID; }
        set { uHeroTypeID = value; }
    }

    public uint AccountID {
        get { return uAccountID; }
        set { uAccountID = value; }
    }

    public int Level {
        get { return iLevel; }
        set { iLevel = value; }
    }

}
