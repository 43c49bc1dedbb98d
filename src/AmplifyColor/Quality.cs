/*
 * Names two quality levels: Mobile is 0 and Standard is 1.
 */
namespace AmplifyColor
{
    public enum Quality
    {
        Mobile,
        Standard,
    }
}
