/*
 * Turns each hit dealt by the owner into splash damage on the other enemies around the owner.
 * Secondary hits are tagged with flag 256 so they do not splash again. Level 2 gives the owner an
 * attack-speed buff when it is hit. Level 3 adds an active cast that lowers the attack of every
 * enemy in cast range. Level 4 adds a 13% chance per hit to strike a random enemy within 1000.
 */
using System.Collections.Generic;

namespace Logic
{
    internal class UnitSkill_303401 : BeSkill
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 303401);
            DelegateMethod.kDelegateOnUnitAfterDamage += OnAfterHit;
        }

        public override void Destroy()
        {
            DelegateMethod.kDelegateOnUnitAfterDamage -= OnAfterHit;
        }

        protected virtual void OnAfterHit(BeUnit kSrcUnit, BeUnit kTarUnit, int iDamage, int iFlag = 0)
        {
            if (kSrcUnit != m_kBaseUnit)
                return;
            // Bit 256 marks damage made by this skill. The DamageUnit calls below raise
            // after-damage events again, and without this check each splash would splash again.
            if ((iFlag & 256) > 0)
                return;
            List<BeUnit> kEnemyList = FindEnemyUnitAtUnit(m_kBaseUnit, m_iAffectRadius, false, false, false, true);
            for (int i = 0; i < kEnemyList.Count; ++i )
            {
                // The original target is skipped because it already took the primary hit.
                if (kEnemyList[i] == kTarUnit)
                    continue;
                DamageUnit(kEnemyList[i], iFlag | 256);
            }
        }
    }

    // 影响
    internal class UnitSkill_303402 : UnitSkill_303401
    {
        private const int KAttackFastBuff = 3034021;
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 303402);
            DelegateMethod.kDelegateOnUnitAfterDamage += OnAfterHit;
        }

        protected override void OnAfterHit(BeUnit kSrcUnit, BeUnit kTarUnit, int iDamage, int iFlag = 0)
        {
            // The splash logic runs first; the self-buff below reacts to hits on the owner, not
            // hits from it.
            base.OnAfterHit(kSrcUnit, kTarUnit, iDamage, iFlag);
            if (kTarUnit != m_kBaseUnit)
                return;
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KAttackFastBuff);
        }
    }
    
    // 计划
    internal class UnitSkill_303403 : UnitSkill_303402
    {
        private const int KAttackDecreaseBuff = 3034031;
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 303403);
            DelegateMethod.kDelegateOnUnitAfterDamage += OnAfterHit;
        }

        protected override bool ShouldCast()
        {
            // The cast is allowed whenever at least one enemy is in cast range.
            List<BeUnit> kEnemyUnitList = FindEnemyUnitAtUnit(m_kBaseUnit, m_iCastRange, false, false, false, true);
            return kEnemyUnitList.Count > 0;
        }

        protected override bool CastSkill()
        {
            ShowSkillName();
            PlayEffectAtPoint(m_kBaseUnit, m_sEffects[0], 2000, 0);
            // Enemies are looked up again at cast time, since the set may have changed since
            // ShouldCast.
            List<BeUnit> kEnemyUnitList = FindEnemyUnitAtUnit(m_kBaseUnit, m_iCastRange, false, false, false, true);
            for (int i = 0; i < kEnemyUnitList.Count; i++)
            {
                kEnemyUnitList[i].AddUnitBuff(m_kBaseUnit, KAttackDecreaseBuff);
            }
            return true;
        }
    }

    // 过程
    internal class UnitSkill_303404 : UnitSkill_303403
    {
        private const int KButterflyRange = 1000;
        private const int KButterflyRate = 13;
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 303404);
            DelegateMethod.kDelegateOnUnitAfterDamage += OnAfterHit;
        }

        protected override void OnAfterHit(BeUnit kSrcUnit, BeUnit kTarUnit, int iDamage, int iFlag = 0)
        {
            // The base handlers for splash and the level-2 self-buff run before the extra strike
            // roll.
            base.OnAfterHit(kSrcUnit, kTarUnit, iDamage, iFlag);
            if (kSrcUnit != m_kBaseUnit)
                return;
            if ((iFlag & 256) > 0)
                return;
            // A 13-in-100 roll, made only for untagged hits dealt by the owner.
            if (BeSkill.IsBingo(KButterflyRate, 100))
            {
                ShowSkillName();
                List<BeUnit> kEnemyList = FindEnemyUnitAtUnit(m_kBaseUnit, KButterflyRange, false, false, false, true);
                if (kEnemyList.Count > 0)
                {
                    BeUnit kEnemy = BeSkill.GetRandomUnit(kEnemyList);
                    // The random pick can be the original target, and the 256 tag keeps this
                    // strike from triggering splash or another roll.
                    DamageUnit(kEnemy, iFlag | 256);
                }
            }
        }
    }
}
