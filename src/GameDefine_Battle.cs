public enum Enum_CardState
{
    Enum_CardUnEnable,
    Enum_CardEnable,
}

/// <summary>
/// Reversed from Enum_CardState: here the enabled member is 0 and the disabled one 1.
/// </summary>
public enum Enum_HeroHitState
{
    Enum_HeroEnable,
    Enum_HeroUnEnable,
}

public enum Enum_MagicState
{
    Enum_Normal,
    Enum_Disable,
    Enum_InCD,
    Enum_Useing,
    Enum_Calculate,
    Enum_InUsed,
}

public enum Enum_PVPTYPE
{
    _TPYE_PK,
    _TPYE_3V3,
}

/// <summary>
/// Declared out of numeric order: Left 0, Middle 1, Right 2.
/// </summary>
public enum Enum_UnitPos
{
    Enum_Middle = 1,
    Enum_Left = 0,
    Enum_Right = 2,
}

/// <summary>
/// GameNone is 0, so an unset result reads as none.
/// </summary>
public enum GAMERESULT
{
    GameNone,
    GameFailed,
    GameWin,
    GameSurrender,
    GameDogfall,
}

public enum KillSpriteNum
{
    SHOUHUSHOU,
    COOL,
    GOOD,
    TEN,
}

public enum PVPBattleType
{
    BalanceBattle,
    NoBalanceBattle,
}

public struct PlayerScienceData
{
    public uint uScienceID;
    public int iLevel;
}

public enum PlayerState
{
    PS_NONE,
    PS_CURRENT,
    PS_NEXT,
}

#if GAMEDEFINE_OWN_PVPGOODSTATE // repeats PvpGoodState of PvpShopData.cs, the one built
public enum PvpGoodState
{
    NoBuys,
    Buys,
}
#endif

public enum RewardType
{
    RewardGold,
    RewardDiamond,
    RewardExp,
    RewardPower,
    RewardProp,
}

public enum SoundType
{
    Skill,
    Attack,
    Hurt,
    Death,
    Build,
    SkillVoice,
}

public enum UnitSkillState
{
    Unit_Unlock,
    Unit_LearnSkill,
    Unit_UnLearn,
}
