/*
 * Heals the owner whenever it is the killer in a unit-death event, playing the skill's effect
 * first. Levels 2 and 3 only change the skill ID passed to InitSkill, and each level subscribes
 * its own handler in SetBaseUnit.
 */
namespace Logic
{
    internal class UnitSkill_302401 : BeSkill
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 302401);
            DelegateMethod.kDelegateUnitDead += OnUnitDead;
        }

        public override void Destroy()
        {
            DelegateMethod.kDelegateUnitDead -= OnUnitDead;
        }

        protected virtual void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID = -1)
        {
            // Only kills credited to the owner count; deaths without this killer are ignored.
            if (m_kBaseUnit == kKillerUnit)
            {
                PlaySkillEffect(m_sEffectFrom);
                HealUnit(m_kBaseUnit, m_kBaseUnit, true);
            }
        }
    }

    // 二级
    internal class UnitSkill_302402 : UnitSkill_302401
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 302402);
            // The base SetBaseUnit is not called, so this is the only subscription made for this
            // instance.
            DelegateMethod.kDelegateUnitDead += OnUnitDead;
        }
    }

    // 三级
    internal class UnitSkill_302403 : UnitSkill_302402
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 302403);
            DelegateMethod.kDelegateUnitDead += OnUnitDead;
        }
    }
}
