namespace Logic
{
    public enum AIType
    {
        AI_PLAYER,
        AI_PC,
    }

    public enum RaceCmdType
    {
        /// <summary>
        /// Implicit values from 0; inserting a command renumbers every later one.
        /// </summary>
        CreateNewUnit,
        AddHero,
        UseMagic,
        PlayerLeave,
        PlayerNetDead,
        PlayerReEnter,
        ChooseUnitScience,
        SetTimeScale,
        UseSuperUnit,
        FriendSupport,
        HeroReborn,
        UseHeroSkill,
        UpgradeGoldLevel,
        /// <summary>
        /// A frame with no command; it only moves the received frame forward.
        /// </summary>
        NONE,
    }

    public enum ResType
    {
        RT_EFFECT,
        RT_CHARACTER,
        RT_AUDIO,
        RT_AUDIO_BK,
    }
}
