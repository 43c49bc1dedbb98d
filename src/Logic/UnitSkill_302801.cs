/*
 * Gives the owner a damage-reduction buff each time it is hit, using buff 91, 92 or 93 by skill
 * level. Each level sets the ID after InitSkill and then subscribes the same handler.
 */
namespace Logic
{
    internal class UnitSkill_302801 : BeSkill
    {
        /// <summary>
        /// Buff ID used by the hit handler; subclasses overwrite it in SetBaseUnit before
        /// subscribing.
        /// </summary>
        protected int m_iDamageReduceBuff = 91;
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 302801);
            DelegateMethod.kDelegateOnUnitAfterDamage += OnUnitAfterHit;
        }

        public override void Destroy()
        {
            DelegateMethod.kDelegateOnUnitAfterDamage -= OnUnitAfterHit;
        }

        protected virtual void OnUnitAfterHit(BeUnit kSrcUnit, BeUnit kTarUnit, int iDamage, int iFlag = 0)
        {
            // Only hits on the owner count, whoever the attacker is.
            if (kTarUnit != m_kBaseUnit)
                return;
            // Added again on every hit, with the owner as both source and target.
            AddUnitBuff(m_kBaseUnit, m_kBaseUnit, m_iDamageReduceBuff);
        }
    }

    // 二级
    internal class UnitSkill_302802 : UnitSkill_302801
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 302802);
            m_iDamageReduceBuff = 92;
            DelegateMethod.kDelegateOnUnitAfterDamage += OnUnitAfterHit;
        }
    }

    // 三级
    internal class UnitSkill_302803 : UnitSkill_302802
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 302803);
            m_iDamageReduceBuff = 93;
            DelegateMethod.kDelegateOnUnitAfterDamage += OnUnitAfterHit;
        }
    }
}
