/*
 * Control skill that also gives the controlled unit buff 65 when control begins; apart from that,
 * BeginCast repeats the base steps in the same order.
 */
using UnityEngine;


namespace Logic
{
    /// <summary>
    /// 蛊惑4级技能
    /// 受控对象的伤害加成提高15%
    /// </summary>
    internal class UnitSkill_301703 : UnitSkill_301702
    {
        protected int m_iDamageValueBuff = 65;
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 301703);
            DelegateMethod.kDelegateUnitDead += new DelegateMethod.OnUnitDead(OnUnitDead);
        }

        protected override void BeginCast()
        {
            BeUnit kUnit = GetUnitByID(m_iSkillTarget);

            if (kUnit == null)
            {
                m_bCooldown = false;
                return;
            }

            ControlUnit(kUnit);

            // Added after ControlUnit, so the unit is already on the caster's side; ReleaseUnit
            // does not remove this buff.
            AddUnitBuff(m_kBaseUnit, kUnit, m_iDamageValueBuff);

            PlaySkillAction(UnitActionType.Skill_A);

            PlayEffectAtMissile(kUnit, m_kBaseUnit, 0, BeEffect.BeEffectAttackType.BET_SKILL, true);
        }
    }
}
