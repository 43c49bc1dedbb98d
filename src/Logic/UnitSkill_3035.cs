/*
 * Lets the base unit recover damage from hits based on how far away the attacker is. On each hit
 * to the base unit, GetHitRate turns the distance into a percentage that falls linearly from 100
 * at m_iMinDistance to 100 minus m_iMaxMissRate at m_iMaxDistance, and IsBingo rolls against it.
 * Level 1 heals the damage back when the roll fails. Levels 2 and 3 heal the damage plus a fixed
 * part of max HP when the roll succeeds, and level 3 widens the miss range to 80.
 */
namespace Logic
{
    class UnitSkill_303501 : BeSkill
    {
        protected int m_iMinDistance = 100;
        protected int m_iMaxDistance = 1500;
        protected int m_iMaxMissRate = 50;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 303501);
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
            if (kSrcUnit == null || kTarUnit == null)
            {
                return;
            }
            
            int iDistance = kSrcUnit.GetUnitDistance(kTarUnit);
            int iHitRate = GetHitRate(iDistance);

            if (!IsBingo(iHitRate))
            {
                PlaySkillEffect(m_sEffectFrom);
                HealUnit(m_kBaseUnit, m_kBaseUnit, iDamage, false);
            }
        }

        /// <summary>
        /// With the defaults, a distance of 800 gives a diff of 700 over 1400, a miss of 50 * 700 /
        /// 1400 = 25 and a hit rate of 75. Distances of 1500 and beyond are clamped to a hit rate
        /// of 50, and 100 or less gives 100.
        /// </summary>
        protected virtual int GetHitRate(int iDistance)
        {
            int iHitRate = 100;
            if (iDistance > m_iMinDistance)
            {
                int iDisDiff = iDistance - m_iMinDistance;
                int iDisMaxDiff = m_iMaxDistance - m_iMinDistance;
                if (iDisDiff > iDisMaxDiff)
                {
                    iDisDiff = iDisMaxDiff;
                }
                int iMissRate = m_iMaxMissRate * iDisDiff / iDisMaxDiff;
                iHitRate = 100 - iMissRate;
            }
            return iHitRate;
        }
    }

    class UnitSkill_303502 : UnitSkill_303501
    {
        protected int m_iHealRate = 5;
        protected int m_iHealNum = -1;
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 303502);
            // Computed once from MaxHp at setup, so later changes to max HP do not change it; a
            // 2000 max HP at 5 percent gives 100.
            m_iHealNum = m_kBaseUnit.MaxHp * m_iHealRate / 100;
            DelegateMethod.kDelegateOnUnitAfterDamage += OnUnitAfterHit;
        }

        protected override void OnUnitAfterHit(BeUnit kSrcUnit, BeUnit kTarUnit, int iDamage, int iFlag = 0)
        {
            if (kTarUnit != m_kBaseUnit)
            {
                return;
            }
            if (kSrcUnit == null)
            {
                return;
            }

            int iDistance = kSrcUnit.GetUnitDistance(kTarUnit);
            int iHitRate = GetHitRate(iDistance);

            if (IsBingo(iHitRate))
            {
                PlaySkillEffect(m_sEffectFrom);
                HealUnit(m_kBaseUnit, m_kBaseUnit, iDamage + m_iHealNum);
            }
        }
    }

    class UnitSkill_303503 : UnitSkill_303502
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 303503);
            m_iMaxMissRate = 80;
            DelegateMethod.kDelegateOnUnitAfterDamage += OnUnitAfterHit;
        }
    }
}
