/*
 * Builds four levels of one eat skill, each level's SetBaseUnit calling the level below first and
 * then adding to what it set up. Level 1 registers an active ability that picks one enemy soldier
 * within 150 of the caster. On success it eats that target and scales the caster. Level 2 appends
 * a heal behavior for the caster. Levels 3 and 4 each add a separate ability, triggered on
 * SUCCESS, that buffs units within 500.
 */
using Table;
namespace Logic
{
    /// <summary>
    /// Eats a nearby enemy soldier within 150 and grows the caster by a 0.5 scale.
    /// </summary>
    internal class UnitSkill_300401 : BeAbilityMgr
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            // The first behavior's radius-0 TARGET-centred info aims the eat at the unit already
            // picked by the 150 search. The second behavior's CASTER-centred info aims the scale
            // at the caster itself.
            SetAbilityList(kUnit,
                new BeAbilityActive(300401,
                    new BeTimeInfo(5000, 1287, 429),
                    new BeTriggerInfo(BeTriggerEvent.SUCCESS),
                    new BeTargetInfoSingle(150, BeTargetCenter.CASTER,
                        BeTargetTeam.ENEMY, BeTargetFlag.None, BeTargetRace.SOLDIER),
                    UnitActionType.Skill_A,
                    new BeBehavior(new BeEffectInfo("UB10_hit01", 1000, EffectPosition.EP_CHEST),
                        new BeTargetInfoSingle(0, BeTargetCenter.TARGET,
                            BeTargetTeam.ENEMY, BeTargetFlag.None, BeTargetRace.SOLDIER),
                        new BeResultEat()
                        ),
                    new BeBehavior(new BeEffectInfo("UB10_Skill01", 1000, EffectPosition.EP_ORIGIN),
                        new BeTargetInfoSingle(0, BeTargetCenter.CASTER,
                            BeTargetTeam.FRIENDLY, BeTargetFlag.None, BeTargetRace.SOLDIER),
                        new BeResultScale(0.5f)
                        )
                    ));
        }
    }

    /// <summary>
    /// Level 2 adds to the eat an active heal of 23% of the caster's max health.
    /// </summary>
    internal class UnitSkill_300402 : UnitSkill_300401
    {
        /// <summary>
        /// With the percent style on max health, a caster with 1000 max health would be healed by
        /// 230.
        /// </summary>
        private const int KHealthRecoverPercent = 23;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            // Runs first so the level 1 eat ability exists before this level adds to it.
            base.SetBaseUnit(kUnit);

            // The null effect info means no visual is attached. The radius-0 CASTER-centred target
            // makes the caster the only unit healed.
            AddBehavior(new BeBehavior(null,
                    new BeTargetInfoSingle(0, BeTargetCenter.CASTER,
                        BeTargetTeam.FRIENDLY, BeTargetFlag.None, BeTargetRace.SOLDIER),
                    new BeResultHeal( new BeValue(KHealthRecoverPercent,
                                    BeValueStyle.Percent, BeValueSource.SrcUnit, BeValueAttr.MaxHealth))),
                    AbilityStyle.Active
                   );
        }
    };

    /// <summary>
    /// Level 3 adds an attack-decrease buff on enemies within 500 of the caster after a successful
    /// eat.
    /// </summary>
    internal class UnitSkill_300403 : UnitSkill_300402
    {
        /// <summary>
        /// The buff id is this level's skill id times ten plus one: 300403 gives 3004031.
        /// </summary>
        private const int KAttackDecreaseBuff = 3004031;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            base.SetBaseUnit(kUnit);

            // The ability's own target is only the caster. The behavior's multi-target
            // BeTargetInfo then gathers every enemy soldier within 500 of it.
            AddAbility(new BeAbility(300403,
                    new BeTimeInfo(5000, 0),
                    new BeTriggerInfo(BeTriggerEvent.SUCCESS),
                    new BeTargetInfoSingle(0, BeTargetCenter.CASTER,
                        BeTargetTeam.FRIENDLY, BeTargetFlag.None, BeTargetRace.SOLDIER),
                    new BeBehavior(new BeEffectInfo("UB11_skill02_jian", 1000, EffectPosition.EP_ORIGIN),
                        new BeTargetInfo(500, BeTargetCenter.CASTER,
                            BeTargetTeam.ENEMY, BeTargetFlag.None, BeTargetRace.SOLDIER),
                        new BeResultBuff( KAttackDecreaseBuff))
                        )
                    );
        }
    }

    /// <summary>
    /// Level 4 adds an attack-increase buff on friends within 500 of the caster.
    /// </summary>
    internal class UnitSkill_300404 : UnitSkill_300403
    {
        /// <summary>
        /// Follows the same rule as level 3: 300404 times ten plus one gives 3004041.
        /// </summary>
        private const int KAttackIncreaseBuff = 3004041;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            base.SetBaseUnit(kUnit);

            // Mirrors level 3 with its own ability id 300404, so both abilities fire on SUCCESS
            // side by side. Here the 500 search takes friendly soldiers instead of enemies.
            AddAbility(new BeAbility(300404,
                    new BeTimeInfo(5000, 0),
                    new BeTriggerInfo(BeTriggerEvent.SUCCESS),
                    new BeTargetInfoSingle(0, BeTargetCenter.CASTER,
                        BeTargetTeam.FRIENDLY, BeTargetFlag.None, BeTargetRace.SOLDIER),
                    new BeBehavior(new BeEffectInfo("UB11_skill03_jia", 1000, EffectPosition.EP_ORIGIN),
                        new BeTargetInfo(500, BeTargetCenter.CASTER,
                            BeTargetTeam.FRIENDLY, BeTargetFlag.None, BeTargetRace.SOLDIER),
                        new BeResultBuff(KAttackIncreaseBuff))
                        )
                    );
        }
    }
}
