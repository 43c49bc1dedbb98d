/*
 * Unit role categories and a [Flags] damage set whose nine members each take their own bit.
 */
using System;

namespace Logic
{
    public enum BeUnitLocation
    {
        /// <summary>
        /// Default must stay last, because the restraint grid in StaticData is sized from it.
        /// </summary>
        Tanker, Shooter, Assistor, Default
    }

    [Flags]
    public enum DamageFlag : int
    {
        Jianshe 		= 0b000000001,
        Fantan          = 0b000000010,
        Zhidanshou      = 0b000000100,
        TuTuBing        = 0b000001000,
        Tanke           = 0b000010000,
        GuiWaWa         = 0b000100000,
        ShanLing        = 0b001000000,
        PangXie         = 0b010000000,
        Tuoluo          = 0b100000000,
    }
}
