/*
 * Behaves like 304002 under skill ID 304003, except that the chosen ally is healed for 50% of the
 * damage instead of 20%.
 */
namespace Logic
{
    /*
     *      greatclawtotem.cs
     *      伟大的爪击图腾         
     */
    class UnitSkill_304003 : UnitSkill_304002
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 304003);
            m_iHealRate = 50;
            DelegateMethod.kDelegateOnUnitAfterDamage +=
                new DelegateMethod.OnUnitAfterDamage(OnUnitAfterHit);
        }              
    }
}
