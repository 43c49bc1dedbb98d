namespace Logic
{
    internal enum AttackState
    {
        Move,
        Start,            // Work wind up
        Attack,           // Aiming and delivering attack
        Stop            // Work wind down
    };

    /// <summary>
    /// NONE is 0, so a zero value means not a building.
    /// </summary>
    public enum BUILDTYPE
    {
        NONE=0,
        /// <summary>
        /// 普通塔台
        /// </summary>
        NORMAL_BUILD,
        /// <summary>
        /// 基地
        /// </summary>
        BASE_BUILD,
        /// <summary>
        /// 大本营
        /// </summary>
        HEADMOST_BUILD,
        /// <summary>
        /// 守护兽
        /// </summary>
        SHOUHUSHOU_BUILD,
    }
}
