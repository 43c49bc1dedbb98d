/*
 * Describes skill triggers and their data; the code itself does no triggering. BeTriggerInfo says
 * when something fires: either on a time interval or on a BeTriggerEvent. BeTargetInfo says which
 * units are picked: a radius around a BeTargetCenter, filtered by team, flag and race bit masks,
 * up to a count. BeEventInfo carries the units, damage, skill id and position of one event.
 * BeValue names an amount together with the unit and attribute it is tied to.
 */
using System;

namespace Logic
{
    public enum BeTargetCenter
    {
        /// <summary>
        /// Only TARGET has an explicit value; the rest count up from it, so OTHERVIC is 10.
        /// </summary>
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
        SUCCESS = 4,// 目标条件满足即触发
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
        /// <summary>
        /// Each race is its own power of two, so masks combine; SOLDIER | HERO is 3 and selects
        /// both races.
        /// </summary>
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

    public class BeTriggerInfo
    {
        public BeTriggerStyle style;
        public BeTriggerEvent triggerEvent;
        /// <summary>
        /// Only the interval constructor can set this to a nonzero value; the event constructor
        /// always leaves it 0.
        /// </summary>
        public int triggerInterval;

        public BeTriggerInfo(int iInterval)
        {
            // An interval trigger waits for no event, so the event is pinned to NONE.
            style = BeTriggerStyle.Time;
            triggerEvent = BeTriggerEvent.NONE;
            triggerInterval = iInterval;
        }

        /// <summary>
        /// SUCCESS waits for no event: it is checked like a timer with no interval, so only the
        /// target condition decides.
        /// </summary>
        public BeTriggerInfo(BeTriggerEvent eEvent)
        {
            style = eEvent == BeTriggerEvent.SUCCESS ? BeTriggerStyle.Time : BeTriggerStyle.Event;
            triggerEvent = eEvent;
            triggerInterval = 0;
        }
    }

    public class BeTargetInfo
    {
        public int radius;
        public BeTargetCenter center;
        public BeTargetTeam team;
        public BeTargetFlag flag;
        public BeTargetRace race;
        public int number;          // -1 不限数量

        /// <summary>
        /// Leaving iNumber out gives -1.
        /// </summary>
        public BeTargetInfo(int iRadius, BeTargetCenter eCenter, BeTargetTeam eTeam, BeTargetFlag eFlag, BeTargetRace eRace, int iNumber = -1)
        {
            radius = iRadius;
            center = eCenter;
            team = eTeam;
            flag = eFlag;
            race = eRace;
            number = iNumber;
        }
    }

    public class BeTargetInfoSingle : BeTargetInfo
    {
        /// <summary>
        /// Forces the count to 1, so only the radius, center and filters are left to the caller.
        /// </summary>
        public BeTargetInfoSingle(int iRadius, BeTargetCenter eCenter, BeTargetTeam eTeam, BeTargetFlag eFlag, BeTargetRace eRace)
            : base(iRadius, eCenter, eTeam, eFlag, eRace, 1)
        {
        }
    }

    public class BeEventInfo
    {
        public BeUnit kSrcUnit;
        public BeUnit kTarUnit;
        public BeUnit kKiller;
        public BeUnit kVictim;
        public int iDamageValue;
        public int iDamageFlag;
        public int iSkillId;
        public int iPosX;
        public int iPosZ;
    }

    public class BeValue
    {
        /// <summary>
        /// Whether this is a plain amount or a percentage is decided by style. Source and attr name
        /// the unit and the attribute that the amount is tied to.
        /// </summary>
        public int number;
        public BeValueStyle style;
        public BeValueSource source;
        public BeValueAttr attr;

        public BeValue(int iNumber, BeValueStyle eStyle, BeValueSource eSource, BeValueAttr eAttr)
        {
            number = iNumber;
            style = eStyle;
            source = eSource;
            attr = eAttr;
        }
    }
}
