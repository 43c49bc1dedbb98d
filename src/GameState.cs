/// <summary>
/// Top-level game states, from GS_CHOOSE at 0 up to GS_WORLDBOSS at 7.
/// </summary>
public enum GameState
{
    GS_CHOOSE = 0,
    GS_TOWN,
    GS_TREASURE_BARRIER,
    GS_TREASURE_PLAYER,
    GS_PVE,
    GS_PVP,
    GS_EXPEDION,
    GS_WORLDBOSS

}


/// <summary>
/// TS_NONE is 0, so a default TownState reads as none.
/// </summary>
public enum TownState
{
    TS_NONE = 0,
    TS_TREASURE_CHOOSE,
    TS_PVE_CHOOSE,
    TS_PVP_CHOOSE,
    TS_PVP_WAITING,
    TS_PVP_TEAM,
    TS_FRIENDCHALLENGE,
    TS_EXPEDION_CHOOSE,
    TS_WORLDBOSS_CHOOSE
}
