/*
 * Reflects damage: when this skill's unit is hit, it deals a skill value back to the attacker
 * through the global after-damage event, which is subscribed on attach and removed in Destroy.
 */
namespace Logic
{
    class UnitSkill_300701 : BeSkill
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 300701);
            DelegateMethod.kDelegateOnUnitAfterDamage += OnAfterHit;
        }
        public override void Destroy()
        {
            DelegateMethod.kDelegateOnUnitAfterDamage -= OnAfterHit;
        }
        protected virtual void OnAfterHit(BeUnit kSrcUnit, BeUnit kTarUnit, int iDamage, int iFlag = 0)
        {
            if (kTarUnit != m_kBaseUnit || kSrcUnit == null)
                return;
            // The Fantan flag stops two reflecting units from bouncing damage back and forth
            // forever.
            if ((iFlag & (int)DamageFlag.Fantan) > 0)
                return;
            // The reflected amount comes from the skill value, not from iDamage.
            int iDamageIncrease = GetSkillValue(m_kBaseUnit, m_kBaseUnit);
            DamageUnit(kSrcUnit, iDamageIncrease, iFlag | (int)DamageFlag.Fantan);
        }
    }
}
