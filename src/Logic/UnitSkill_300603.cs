/*
 * Attaches with the 300601 self buff plus buff 3006031 and the inherited on-hit target buff;
 * unsubscribing comes from the inherited Destroy.
 */
namespace Logic
{
    class UnitSkill_300603 : UnitSkill_300602
    {
        protected const int KAttackFastBuff = 3006031;
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 300603);
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KAttackDecreaseBuff);
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KAttackFastBuff);
            DelegateMethod.kDelegateOnUnitAfterDamage += OnAfterHit;
        }
    }
}
