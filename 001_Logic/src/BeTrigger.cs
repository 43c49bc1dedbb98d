using System;

namespace Logic
{
    public enum BeTargetCenter
    {
        TARGET = 0,
        CASTER,
        POINT,
        SRCUNIT,
        TARUNIT,
        OTHERSRC,
        OTHERTAR,
        KILLER,
        VICTIM,
        OTHERKIL,
        OTHERVIC,
    }

    public enum BeValueAttr
    {
        AttackNumber = 0,
        CurHealth = 1,
        MaxHealth = 2,
    }

    public enum BeValueSource
    {
        SrcUnit = 0,    // in + out
        TarUnit = 1,    // in + out
        Killer = 2,     // out
        Victim = 3,     // out
    }

    public enum BeTriggerEvent
    {
        NONE = 0,
        BEFORE_HIT = 1,// 攻击时
        AFTER_HIT = 2,
        UNIT_DEAD = 3,
    }

    /// <summary>
    /// A value may combine both bits to mean any team.
    /// </summary>
    [Flags]
    public enum BeTargetTeam
    {
        FRIENDLY    = 1,
        ENEMY       = 2,
    }

    [Flags]
    public enum BeTargetRace : int
    {
        SOLDIER     = 1,
        HERO        = 2,
        BOSS        = 4,
        BUILDING    = 8,
    }

    /// <summary>
    /// None is bit 1 here, not zero, so it is a real flag that must be tested like the others.
    /// </summary>
    [Flags]
    public enum BeTargetFlag : int
    {
        None        = 0b00000001,
        Damaged     = 0b00000010,
        Ranged      = 0b00000100,
        Melee       = 0b00001000,
    }

    public enum BeValueStyle
    {
        Absolute = 0,
        Percent = 1,
    }

    public enum BeTriggerStyle
    {
        Time = 0,
        Event = 1,
    }
    
}
