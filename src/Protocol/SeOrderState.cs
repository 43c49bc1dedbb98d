/*
 * Order states numbered explicitly 0 to 4; SOS_UNPROC, at 0, is the default value.
 */
namespace Protocol
{
    public enum SeOrderState
    {
        SOS_UNPROC = 0,
        SOS_OK = 1,
        SOS_UNKNOWN_SHOP = 2,
        SOS_REPEAT = 3,
        SOS_FAIL = 4,

    }
}
