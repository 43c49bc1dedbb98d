/*
 * Heals one damaged ally each time the skill's owner takes damage. SetBaseUnit initializes the
 * skill and subscribes OnUnitAfterHit to the global after-damage event, and Destroy removes it
 * again. The handler scans friends within the affect radius and heals the first damaged one other
 * than the owner, by a percentage of the damage taken.
 */
using System.Collections.Generic;

namespace Logic
{
    /*
     *      greatclawtotem.cs
     *      伟大的爪击图腾         
     */
    class UnitSkill_304001:BeSkill
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 304001);
            DelegateMethod.kDelegateOnUnitAfterDamage +=
                new DelegateMethod.OnUnitAfterDamage(OnUnitAfterHit);           
        }
        public override void Destroy()
        {
            // Removing a new delegate instance works because delegate equality compares the target
            // object and method, not the instance.
            DelegateMethod.kDelegateOnUnitAfterDamage -=
                new DelegateMethod.OnUnitAfterDamage(OnUnitAfterHit);            
        }
        protected virtual void OnUnitAfterHit(BeUnit kSrcUnit, BeUnit kTarUnit, int iDamage, int iFlag = 0)
        {
            if (kTarUnit == m_kBaseUnit)
            {
                List<BeUnit> kTargets = FindFriendUnitAtUnit(m_kBaseUnit, m_iAffectRadius);
                for (int i = 0; i < kTargets.Count; i++)
                {
                    BeUnit unit = kTargets[i];

                    if (unit != m_kBaseUnit && IsUnitDamaged(unit))
                    {
                        // With the default rate of 20, a 150-damage hit heals 150 * 20 / 100 = 30.
                        // Integer division truncates, so hits under 5 damage heal 0.
                        int iHealHp = iDamage * m_iHealRate / 100;
                        HealUnit(unit, m_kBaseUnit, iHealHp);
                        break;
                    }
                }
            }
        }
        protected int m_iHealRate = 20;
    }
}
