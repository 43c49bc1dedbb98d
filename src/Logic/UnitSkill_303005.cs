/*
 * Defines the skill as data rather than as overridden cast steps. It builds one active ability
 * with fixed timing and trigger values that targets friendly soldiers within 400 of the caster and
 * applies the iBounceBuff buff to them, then hands it to SetAbilityList for the unit.
 */
namespace Logic
{
    class UnitSkill_303005 : BeAbilityMgr
    {
        protected int iBounceBuff = 3030011;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            BeUnit pUnit = kUnit;

            BeAbility[] aryAbility = new BeAbility[1];

            aryAbility[0] = new BeAbilityActive(301001, new BeTimeInfo(7000, 2000, 666), new BeTriggerInfo(120),
                new BeTargetInfoSingle(400, BeTargetCenter.CASTER, BeTargetTeam.FRIENDLY, BeTargetFlag.Ranged, BeTargetRace.SOLDIER),
                UnitActionType.Skill_A,
                new BeBehavior[]
                {
                    new BeBehavior(null,                       // effect info
                        new BeTargetInfo(400, BeTargetCenter.CASTER, BeTargetTeam.FRIENDLY, BeTargetFlag.Ranged, BeTargetRace.SOLDIER),     // target info
                        new BeResult[] { new BeResultBuff(iBounceBuff) })
                });

            SetAbilityList(pUnit, aryAbility);
        }
    }
}
