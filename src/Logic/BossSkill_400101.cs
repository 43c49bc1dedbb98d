/*
 * Gives a boss unit three active abilities, each built from timing, trigger, target and behavior
 * descriptions, and registers them with the ability manager in one call. The first two are paired:
 * the KStunBuff ability applies KInvincibleBuff to its caster, while the KInvincibleBuff ability
 * applies KStunBuff to enemies within the skill scope. The third plays an effect on the caster,
 * then after the cast point damages enemy soldiers, heroes, bosses and buildings within the scope.
 */
namespace Logic
{
    /// <summary>
    /// Boss ability set: a stun buff, an invincibility buff and a delayed area damage ability.
    /// </summary>
    class BossSkill_400101 : BeAbilityMgr
    {
        /// <summary>
        /// These ids are both the ability ids and the buff ids the results apply, so the two buff
        /// abilities reference each other.
        /// </summary>
        const int KStunBuff = 4001011;
        const int KInvincibleBuff = 4001012;

        /// <summary>
        /// Scope, spell distance, cooldown entry time, cast point and damage are read from
        /// kSkillRes while the array is built, so those values must already be loaded when this
        /// runs.
        /// </summary>
        public override void SetBaseUnit(BeUnit kUnit)
        {
            // The same unit is handed to SetAbilityList together with the whole array.
            BeUnit pBeInterAI = kUnit;
            // Each ability's first target description picks where it is aimed. The two buff
            // abilities aim only at the caster with range 0, and the damage ability aims at an
            // enemy up to iSkillSpellDis away. Area results use BeTargetInfo with iSkillScope
            // instead.
            BeAbility[] globalBaseAbilityArr = new BeAbility[]
            {
                new BeAbilityActive(
                       KStunBuff,
                       new BeTimeInfo(600 * 1000, 1551, 0),
                       new BeTriggerInfo(30),
                       new BeTargetInfoSingle(0, BeTargetCenter.CASTER, BeTargetTeam.FRIENDLY, BeTargetFlag.None, BeTargetRace.SOLDIER),
                       UnitActionType.Attack_B,
                       new BeBehavior(null,
                                    new BeTargetInfoSingle(0, BeTargetCenter.CASTER, BeTargetTeam.FRIENDLY, BeTargetFlag.None,  BeTargetRace.SOLDIER),
                                    new BeResultBuff(KInvincibleBuff)
                            )
                ),
                new BeAbilityActive(
                       KInvincibleBuff,
                       new BeTimeInfo(600 * 1000, 0, 0),
                       new BeTriggerInfo(30),
                       new BeTargetInfoSingle(0, BeTargetCenter.CASTER, BeTargetTeam.FRIENDLY, BeTargetFlag.None, BeTargetRace.SOLDIER),
                       UnitActionType.Skill_C,
                       new BeBehavior(null,
                                    new BeTargetInfo(kSkillRes.iSkillScope, BeTargetCenter.CASTER, BeTargetTeam.ENEMY, BeTargetFlag.None,  BeTargetRace.SOLDIER|BeTargetRace.HERO|BeTargetRace.BOSS|BeTargetRace.BUILDING),
                                    new BeResultBuff(KStunBuff)
                            )
                ),
                new BeAbilityActive(
                       4001013,
                       new BeTimeInfo(0, kSkillRes.iSkillEnterCdTime, 0),
                       new BeTriggerInfo(30),
                       new BeTargetInfoSingle(kSkillRes.iSkillSpellDis, BeTargetCenter.CASTER, BeTargetTeam.ENEMY, BeTargetFlag.None
                        , BeTargetRace.SOLDIER | BeTargetRace.HERO | BeTargetRace.BOSS | BeTargetRace.BUILDING),
                       UnitActionType.Skill_C,
                       new BeBehavior(
                           new BeEffectInfo("UE03_skill04", 1000, EffectPosition.EP_ORIGIN),
                           new BeTargetInfoSingle(0, BeTargetCenter.CASTER, BeTargetTeam.FRIENDLY, BeTargetFlag.None,  BeTargetRace.SOLDIER),
                        new BeResult[] { }),
                       new BeBehaviorContinuous(kSkillRes.iCastPoint,
                                         null,
                                        new BeTargetInfo(kSkillRes.iSkillScope,BeTargetCenter.CASTER, BeTargetTeam.ENEMY, BeTargetFlag.None, BeTargetRace.SOLDIER|BeTargetRace.HERO|BeTargetRace.BOSS|BeTargetRace.BUILDING),
                                        new BeResultDamage(new BeValue(kSkillRes.iSkillDamageNum, BeValueStyle.Percent, BeValueSource.SrcUnit, BeValueAttr.AttackNumber)))
                   )
            };
            // The array order is the ability list order given to the ability manager.
            SetAbilityList(pBeInterAI, globalBaseAbilityArr);
        }
    }
}
