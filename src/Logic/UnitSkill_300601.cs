/*
 * Adds buff 3006011 to the unit itself once, when the skill is attached to it.
 */
namespace Logic
{
    class UnitSkill_300601 : BeSkill
    {
        protected const int KAttackDecreaseBuff = 3006011;
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 300601);
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KAttackDecreaseBuff);
        }
    }
}
