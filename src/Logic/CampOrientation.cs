/*
 * Two camp sides; MaxCount equals the number of sides.
 */
namespace Logic
{
    public enum CampOrientation
    {
        CampLeft = 0,
        CampRight = 1,
        MaxCount = 2,
    }
}
