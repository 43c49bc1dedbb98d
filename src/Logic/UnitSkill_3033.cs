/*
 * Turns a lethal hit on the base unit into a delayed explosion. The after-damage handler keeps the
 * unit at 1 HP, adds m_iGodBuffID to it once and sets m_bShouldExplode, which ShouldCast reports.
 * EndCast then damages the enemies found within m_iAffectRadius and kills the unit. Level 3 also
 * deals a half-value blast at BeginCast, so enemies near it are hit twice.
 */
using System.Collections.Generic;

namespace Logic
{
    class UnitSkill_303301 : BeSkill
    {
        protected int m_iBuffID = 73;
        protected bool m_bShouldExplode = false;
        protected int m_iGodBuffID = 8;
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 303301);
            DelegateMethod.kDelegateOnUnitAfterDamage += OnUnitAfterHit;
        }

        public override void Destroy()
        {
            DelegateMethod.kDelegateOnUnitAfterDamage -= OnUnitAfterHit;
        }

        protected virtual void OnUnitAfterHit(BeUnit kSrcUnit, BeUnit kTarUnit, int iDamage, int iFlag = 0)
        {
            if (kTarUnit != m_kBaseUnit)
            {
                return;
            }
            // Damage below current HP is not lethal and is left alone; a hit equal to or above it
            // starts the explosion.
            if (iDamage < m_kBaseUnit.CurHp)
            {
                return;
            }
            // The flag keeps further lethal hits before the cast from adding the buff again, but
            // HP is still reset to 1 on each of them.
            if (!m_bShouldExplode)
            {
                m_bShouldExplode = true;
                AddUnitBuff(m_kBaseUnit, m_kBaseUnit, m_iGodBuffID);
            }
            if(m_bShouldExplode)
            {
                m_kBaseUnit.KAttr.IUnitHp = 1;
            }
        }

        protected override bool ShouldCast()
        {
            return m_bShouldExplode;
        }

        protected override void EndCast()
        {
            m_bShouldExplode = false;

            PlayEffectAtPoint(m_kBaseUnit, m_sEffectFrom, m_iCastTime);
            List<BeUnit> lUnit = FindEnemyUnitAtUnit(m_kBaseUnit, m_iAffectRadius);
            for (int i = 0; i < lUnit.Count; i++)
            {
                DamageUnit(lUnit[i]);
            }

            // The unit kills itself after the blast and credits itself as the killer.
            KillUnit(m_kBaseUnit, m_kBaseUnit, false);
        }
    }

    class UnitSkill_303302 : UnitSkill_303301
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 303302);
            DelegateMethod.kDelegateOnUnitAfterDamage += OnUnitAfterHit;
        }
    }

    class UnitSkill_303303 : UnitSkill_303302
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 303303);
            DelegateMethod.kDelegateOnUnitAfterDamage += OnUnitAfterHit;
        }

        protected override void BeginCast()
        {
            base.BeginCast();

            PlayEffectAtPoint(m_kBaseUnit, m_sEffectFrom, m_iCastTime);
            List<BeUnit> lUnit = FindEnemyUnitAtUnit(m_kBaseUnit, m_iAffectRadius);
            if (lUnit.Count > 0)
            {
                // Integer division halves the skill value, so a value of 301 deals 150 to each
                // enemy.
                int iDamage = GetSkillValue(m_kBaseUnit, m_kBaseUnit) / 2;
                for (int i = 0; i < lUnit.Count; i++)
                {
                    DamageUnit(lUnit[i], iDamage, 0);
                }
            }
        }
    }
}
