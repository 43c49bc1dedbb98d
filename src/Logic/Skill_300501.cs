/*
 * Ranged attack skills driven by global delegates. OnMissileHit reacts only to this unit's
 * missiles and splashes skill-value damage onto units on the hit target's side within the affect
 * radius, leaving out the target itself. Level 300502 adds a self buff at setup. 300503 also
 * applies a blind buff to the same area, gated by IsBingo. 300504 also listens to damage events so
 * it can deal an extra hit. Each SetBaseUnit subscribes handlers that Destroy unsubscribes.
 */
using Table;
using System.Collections.Generic;

namespace Logic
{

    internal class UnitSkill_300501 : BeSkill
    {
        protected const int KExplodeRate = 100;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 300501);
            DelegateMethod.kDelegateOnMissileHitTarget += OnMissileHit;
        }

        public override void Destroy()
        {
            DelegateMethod.kDelegateOnMissileHitTarget -= OnMissileHit;
        }

        protected virtual void OnMissileHit(BeUnit kSrcUnit, BeUnit kTarUnit)
        {
            // Every instance receives every missile hit, so hits from other units are ignored.
            if (kSrcUnit != m_kBaseUnit) return;

            if (IsBingo(KExplodeRate, KExplodeRate))
            {
                List<BeUnit> lsUnits = FindFriendUnitAtUnit(kTarUnit, m_iAffectRadius, false, false, false, true);

                // This is computed once and reused for every splash victim.
                int iSkillValue = GetSkillValue(m_kBaseUnit, m_kBaseUnit);

                for (int i = 0; i < lsUnits.Count; i++)
                {
                    // The directly hit unit is skipped, so only the units around it take splash
                    // damage.
                    if (lsUnits[i] == kTarUnit)
                        continue;

                    DamageUnit(lsUnits[i], iSkillValue, 0);
                }
            }
        }
    }

    internal class UnitSkill_300502 : UnitSkill_300501
    {
        protected const int KAttackFarBuff = 3005021;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 300502);
            DelegateMethod.kDelegateOnMissileHitTarget += OnMissileHit;
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KAttackFarBuff);
        }
    }

    internal class UnitSkill_300503 : UnitSkill_300502
    {
        private const int KBlindBuff = 3005031;
        private const int KBlindRate = 40;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 300503);
            DelegateMethod.kDelegateOnMissileHitTarget += OnMissileHit;
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KAttackFarBuff);
        }

        protected override void OnMissileHit(BeUnit kSrcUnit, BeUnit kTarUnit)
        {
            // The base splash runs first. Both parts check the source unit themselves.
            base.OnMissileHit(kSrcUnit, kTarUnit);

            if (kSrcUnit != m_kBaseUnit) return;

            if (IsBingo(KBlindRate, 100))
            {
                List<BeUnit> lsUnits = FindFriendUnitAtUnit(kTarUnit, m_iAffectRadius, false, false, false, true);
                for (int i = 0; i < lsUnits.Count; i++)
                {
                    lsUnits[i].AddUnitBuff(m_kBaseUnit, KBlindBuff);
                }
            }
        }
    }

    internal class UnitSkill_300504 : UnitSkill_300503
    {
        private const int KDoubleAttackRate = 30;
        private const int KDoubleAttackFlag = 4;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 300504);
            DelegateMethod.kDelegateOnMissileHitTarget += OnMissileHit;
            DelegateMethod.kDelegateOnUnitAfterDamage += OnAfterHit;
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KAttackFarBuff);
        }

        public override void Destroy()
        {
            DelegateMethod.kDelegateOnMissileHitTarget -= OnMissileHit;
            DelegateMethod.kDelegateOnUnitAfterDamage -= OnAfterHit;
        }

        /// <summary>
        /// The extra hit is marked with KDoubleAttackFlag. For example, an incoming flag of 1
        /// becomes 1 | 4 = 5. If that hit reaches this handler, 5 &amp; 4 is nonzero, so it returns
        /// early and the extra attack cannot chain.
        /// </summary>
        private void OnAfterHit(BeUnit kSrcUnit, BeUnit kTarUnit, int iDamage, int iFlag = 0)
        {
            if (kSrcUnit != m_kBaseUnit) return;
            if ((iFlag & KDoubleAttackFlag) > 0) return;

            if (IsBingo(KDoubleAttackRate, 100))
            {
                DamageUnit(kTarUnit, iDamage, iFlag | KDoubleAttackFlag);
            }
        }
    }
}
