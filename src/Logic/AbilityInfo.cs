/*
 * Holds one ability's cast duration and cooldown, plus three callbacks that a skill class invokes
 * to check, start and finish that ability.
 */
using System;

namespace Logic
{
    class AbilityInfo
    {
        public int Duration { get; private set; }
        public int CoolDown { get; set; }
        public int LastCastTime { get; set; }
        public Action ShouldCast { get; private set; }
        public Action BeginCast { get; private set; }
        public Action EndCast { get; private set; }

        public AbilityInfo(int iDuration, int iCoolDown, Action kShouldCast, Action kBeginCast, Action kEndCast)
        {
            Duration = iDuration;
            CoolDown = iCoolDown;
            // Set far in the past so the cooldown check passes on the very first test.
            LastCastTime = -1000000;
            ShouldCast = kShouldCast;
            BeginCast = kBeginCast;
            EndCast = kEndCast;
        }
    }
}
