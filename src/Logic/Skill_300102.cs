/*
 * Three levels of a healing skill built on UnitSkill_300101. Each level loads its own table row
 * through InitSkill, and 300103 also overrides CastSkill so the healed ally gets an attack-damage
 * buff. 300104 inherits that cast. Target choice comes from the inherited ShouldCast.
 */
namespace Logic
{
    internal class UnitSkill_300102 : UnitSkill_300101
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 300102);
        }
    };

    internal class UnitSkill_300103 : UnitSkill_300102
    {
        private const int KAttackDamageBuff = 3001031;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 300103);
        }

        // 技能
        protected override bool CastSkill()
        {
            ShowSkillName();
            BeUnit kSkillTarget = GetUnitByID(m_iSkillTarget);
            // ShouldCast stored the target by ID, and the unit may be gone by now, in which case
            // the cast reports failure.
            if (kSkillTarget == null)
            {
                return false;
            }

            HealUnit(kSkillTarget, m_kBaseUnit);
            kSkillTarget.AddUnitBuff(m_kBaseUnit, KAttackDamageBuff);

            return true;
        }
    };

    internal class UnitSkill_300104 : UnitSkill_300103
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 300104);
        }
    };
}
