/*
 * Behaves like 304102, except that InitSkill receives skill ID 304103.
 */
namespace Logic
{
    /*
     *      skillsearingtotem.cs
     *      灼烧图腾         
     */
    class UnitSkill_304103 : UnitSkill_304102
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 304103);
            DelegateMethod.kDelegateUnitDead += new DelegateMethod.OnUnitDead(OnUnitDead);
        }
    }
}
