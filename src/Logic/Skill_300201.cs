/*
 * Passive skills are declared as data, not as cast logic: SetBaseUnit builds BeAbility objects
 * whose trigger, target and behavior parts describe the effect, then hands them to the
 * BeAbilityMgr base. Level 300201 grants money on AFTER_HIT. 300202 keeps that and appends a
 * second ability, and the higher levels only change the money field before reusing the chain.
 */
using Table;

namespace Logic
{
    internal class UnitSkill_300201 : BeAbilityMgr
    {
        /// <summary>
        /// This is read when SetBaseUnit builds BeResultMoney, so a subclass must change it before
        /// it calls base.SetBaseUnit.
        /// </summary>
        protected int _iMoney = 11;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            SetAbilityList(kUnit,
                new BeAbility(300201,
                    new BeTimeInfo(5000, 0),
                    new BeTriggerInfo(BeTriggerEvent.AFTER_HIT),
                    new BeTargetInfoSingle(0, BeTargetCenter.SRCUNIT,
                        BeTargetTeam.FRIENDLY, BeTargetFlag.None, BeTargetRace.SOLDIER),
                    new BeBehavior(null,
                        new BeTargetInfoSingle(0, BeTargetCenter.SRCUNIT,
                            BeTargetTeam.FRIENDLY, BeTargetFlag.None, BeTargetRace.SOLDIER),
                        new BeResultMoney(_iMoney))
                    ));
        }
    };

    internal class UnitSkill_300202 : UnitSkill_300201
    {
        private const int KStunBuff = 3002021;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            // Calling base first keeps the money ability, and AddAbility then appends to the list
            // instead of replacing it.
            base.SetBaseUnit(kUnit);

            // This fires on SUCCESS and selects ranged enemy soldiers within 500 of the target. It
            // applies BeResultTransport(100, 0), then the stun buff.
            AddAbility(new BeAbility(300202,
                    new BeTimeInfo(5000, 0),
                    new BeTriggerInfo(BeTriggerEvent.SUCCESS),
                    new BeTargetInfoSingle(0, BeTargetCenter.CASTER,
                        BeTargetTeam.FRIENDLY, BeTargetFlag.None, BeTargetRace.SOLDIER),
                    new BeBehavior(null,
                        new BeTargetInfoSingle(500, BeTargetCenter.TARGET,
                            BeTargetTeam.ENEMY, BeTargetFlag.Ranged, BeTargetRace.SOLDIER),
                        new BeResultTransport(100, 0), new BeResultBuff(KStunBuff)
                        )));
        }
    };

    internal class UnitSkill_300203 : UnitSkill_300202
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            // This is set before the base chain runs, so the 300201 code builds BeResultMoney(33)
            // instead of the default 11.
            _iMoney = 33;
            base.SetBaseUnit(kUnit);
        }
    }

    internal class UnitSkill_300204 : UnitSkill_300203
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            base.SetBaseUnit(kUnit);
        }
    }
}
