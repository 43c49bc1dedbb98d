/*
 * Lists five magic-use states, with MS_NONE as the default 0.
 */
namespace ClientUI
{
    public enum MagicUseState
    {
        MS_NONE,
        MS_CLICK,
        MS_WAIT,
        MS_WAIT_UP,
        MS_OUT,
    }
}
