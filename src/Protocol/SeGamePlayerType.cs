/*
 * Player kinds 1 and 2; a zero value matches neither member.
 */
namespace Protocol
{
    public enum SeGamePlayerType
    {
        SGPT_PLAYER = 1,
        SGPT_ROBOT  = 2,
    };
}
