/*
 * Two enums: ability style (active or passive) and its cast phase.
 */
namespace Logic
{
    public enum AbilityStyle
    {
        Active,
        Passive,
    }

    public enum AbilityState
    {
        READY,
        CASTING,
        COOLDOWN,
    }
}
