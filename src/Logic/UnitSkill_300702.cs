/*
 * Keeps the 300701 reflection and adds self buff 3007021 on attach, subscribing once without
 * calling the base SetBaseUnit.
 */
namespace Logic
{
    class UnitSkill_300702 : UnitSkill_300701
    {
        protected const int KIgnoreMinDamageBuff = 3007021;
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 300702);
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KIgnoreMinDamageBuff);
            DelegateMethod.kDelegateOnUnitAfterDamage += OnAfterHit;
        }
    }
}
