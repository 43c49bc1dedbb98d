/// <summary>
/// Starts at 1, so 0 is no race.
/// </summary>
public enum ENUM_GENERAL_RACE
{
    HUMAN = 1,     // 战士
    ANIMAL = 2,    // 战魂
    MONATER = 3,   // 主宰
}
