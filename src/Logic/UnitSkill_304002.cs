/*
 * Extends the claw totem. When the owner is hit, it plays an effect and heals the owner back by
 * the damage amount. It then heals the first damaged ally by the heal rate and splits the damage
 * evenly, as ShanLing-flagged damage, across every unit the friend search returns. The owner is
 * included in that split if the search returns it.
 */
using System.Collections.Generic;

namespace Logic
{
    /*
     *      skillgreatclawtotem.cs
     *      伟大的爪击图腾         
     */
    class UnitSkill_304002 : UnitSkill_304001
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 304002);
            DelegateMethod.kDelegateOnUnitAfterDamage +=
                new DelegateMethod.OnUnitAfterDamage(OnUnitAfterHit);
        }
        protected override void OnUnitAfterHit(BeUnit kSrcUnit, BeUnit kTarUnit, int iDamage, int iFlag = 0)
        {
            // The split damage carries ShanLing, so returning here stops those hits from
            // triggering another split when they land on the owner.
            if ((iFlag & (int)DamageFlag.ShanLing) > 0)
            {
                return;
            }
            else if (kTarUnit == m_kBaseUnit)
            {
                PlayEffectAtUnit(m_kBaseUnit, m_sEffectFrom, m_iActionTime);
                HealUnit(kTarUnit, kTarUnit, iDamage, false);

                // bFind lets only the first damaged ally be healed while the loop still damages
                // every target.
                bool bFind = false;
                List<BeUnit> kTargets = FindFriendUnitAtUnit(m_kBaseUnit, m_iAffectRadius);
                if (kTargets.Count > 0)
                {
                    // Example: 90 damage with 4 units found deals 22 to each, and the remainder of
                    // 2 is dropped.
                    int iLightDamage = iDamage / kTargets.Count;
                    for (int i = 0; i < kTargets.Count; i++)
                    {
                        BeUnit unit = kTargets[i];

                        if (!bFind && unit != m_kBaseUnit && IsUnitDamaged(unit))
                        {
                            int iHealHp = iDamage * m_iHealRate / 100;
                            HealUnit(unit, m_kBaseUnit, iHealHp);
                            bFind = true;
                        }

                        DamageUnit(unit, iLightDamage, iFlag | (int)DamageFlag.ShanLing);
                    }
                }
            }
        }
    }
}
