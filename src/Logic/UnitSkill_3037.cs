/*
 * Gives the base unit a permanent self buff, KCritHitBuff, at setup and adds hit reactions at
 * higher levels. From level 2, each hit the unit deals is followed by extra damage of one
 * hundredth of the target's missing HP. Level 3 also gives the unit KGainHealthBuff on each of its
 * hits, and level 4 adds or removes KCritBuff before each hit by comparing the pending damage with
 * the unit's attack value.
 */
namespace Logic
{
    class UnitSkill_303701 : BeSkill
    {
        protected const int KCritHitBuff = 3037011;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 303701);
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KCritHitBuff);
        }
    }

    class UnitSkill_303702 : UnitSkill_303701
    {
        private const int KHealthPercent = 1;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 303702);
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KCritHitBuff);
            DelegateMethod.kDelegateOnUnitAfterDamage += OnAfterHit;
        }

        public override void Destroy()
        {
            DelegateMethod.kDelegateOnUnitAfterDamage -= OnAfterHit;
        }

        protected virtual void OnAfterHit(BeUnit kSrcUnit, BeUnit kTarUnit, int iDamage, int iFlag = 0)
        {
            if (kSrcUnit != m_kBaseUnit) return;
                if ((iFlag & 32) > 0) return; //32 is custom flag
                // A target with 5000 max HP and 3000 current HP takes 2000 / 100 = 20 extra
                // damage; a target at full HP takes 0.
                int iDamageNum = (kTarUnit.MaxHp - kTarUnit.CurHp) / 100;
                // The follow-up carries bit 32, so if it raises the after-damage event again the
                // check above returns and the bonus does not chain.
                DamageUnit(kTarUnit, iDamageNum, iFlag | 32); //32 is custom flag
        }
    }

    class UnitSkill_303703 : UnitSkill_303702
    {
        protected const int KGainHealthBuff = 3037031;
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 303703);
            DelegateMethod.kDelegateOnUnitAfterDamage += OnAfterHit;
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KCritHitBuff);
        }

        protected override void OnAfterHit(BeUnit kSrcUnit, BeUnit kTarUnit, int iDamage, int iFlag = 0)
        {
            base.OnAfterHit(kSrcUnit, kTarUnit, iDamage, iFlag);

            if (kSrcUnit != m_kBaseUnit) return;

                m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KGainHealthBuff);            
        }
    }

    class UnitSkill_303704 : UnitSkill_303703
    {
        private const int KCritBuff = 3037041;
        public override void SetBaseUnit(BeUnit kUnit)
        {
            // Uses the level-4 skill ID.
            InitSkill(kUnit, 303704);
            DelegateMethod.kDelegateOnUnitAfterDamage += OnAfterHit;
            DelegateMethod.kDelegateOnUnitPreDamage += OnBeforeHit;
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KCritHitBuff);
        }

        public override void Destroy()
        {
            DelegateMethod.kDelegateOnUnitAfterDamage -= OnAfterHit;
            DelegateMethod.kDelegateOnUnitPreDamage -= OnBeforeHit;
        }

        protected void OnBeforeHit(BeUnit kSrcUnit, BeUnit kTarUnit, int iDamage, int iFlag = 0)
        {
            if (kSrcUnit != m_kBaseUnit) return;
            // With an attack value of 100, a pending hit of 150 removes KCritBuff, and a hit of
            // 100 or less adds it.
            if (iDamage > m_kBaseUnit.KAttr.iUnitAtkNum)
            {
                m_kBaseUnit.DelUnitBuff(KCritBuff, m_kBaseUnit);
            }
            else
            {
                m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KCritBuff);
            }
            
        }
    }
}
