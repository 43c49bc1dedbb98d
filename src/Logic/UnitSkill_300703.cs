/*
 * Adds self buff 3007031 on top of the 300702 setup; reflection and unsubscribing in Destroy are
 * inherited from 300701.
 */
namespace Logic
{
    class UnitSkill_300703 : UnitSkill_300702
    {
        protected const int KMaxHealthBuff = 3007031;
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 300703);
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KIgnoreMinDamageBuff);
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KMaxHealthBuff);
            DelegateMethod.kDelegateOnUnitAfterDamage += OnAfterHit;
        }
    }
}
