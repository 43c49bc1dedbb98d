/*
 * Unit action states and camp sides; BCT_MAX counts the three camps.
 */
namespace Logic
{
    public enum BeUnitState
    {
        US_Stand, US_Move, US_Attack
    }

    public enum BeCampType
    {
        BCT_LEFT = 0,
        BCT_RIGHT = 1,
        BCT_MIDDLE = 2,
        BCT_MAX = 3,
    }
}
