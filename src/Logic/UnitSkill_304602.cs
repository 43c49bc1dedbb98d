/*
 * Chain of sea-fury skills built on the stun buff. 304602 accumulates delta time in UpdateOther.
 * Every KBuffInterval, if the owner has BBS_USE_ATTACK, it loses 3% of its current HP and gains an
 * attack-speed buff. 304603 hooks the after-damage event so each of the owner's hits is followed
 * by extra damage worth 5% of the owner's current HP. That extra hit is tagged with flag 8 so it
 * does not trigger itself. 304604 also grants KTrueDamageBuff at setup.
 */
namespace Logic
{  
    /*
     *    skillselgansfury.cs
     *    塞尔根之怒     
     */
    class UnitSkill_304602 : UnitSkill_304601
    {
        //攻速增加
        private const int KHealthPercent = 3;
        private const int KAttackSpeedBuff = 3046021;

        private const int KBuffInterval = 1 * 1000;

        private int m_iBuffTime;
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 304602);
            //单位有攻击增加一次眩晕
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KAttackNumberBuff);
        }

        protected override void UpdateOther(int iDeltaTime)
        {
            m_iBuffTime += iDeltaTime;
            if (m_iBuffTime >= KBuffInterval)
            {
                // Subtracting instead of resetting keeps leftover time. Deltas of 600 and 600 fire
                // at 1200 and carry 200 forward.
                m_iBuffTime -= KBuffInterval;
                if (m_kBaseUnit.HasStatus(BeBufferStatus.BBS_USE_ATTACK))
                {
                    // Example: 800 current HP loses 24. Below 34 HP, the loss truncates to 0.
                    m_kBaseUnit.KAttr.IUnitHp -= m_kBaseUnit.CurHp * KHealthPercent / 100;
                    m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KAttackSpeedBuff);
                }
            }
        }
    }

    /*
     *    skillfuryofthesevenseas.cs
     *    七海之怒     
     */
    class UnitSkill_304603 : UnitSkill_304602
    {
        //攻击附带伤害
        private const int KDamagePercent = 5;
        private const int KExtraDamageFlag = 8;
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 304603);
            //单位有攻击增加一次眩晕
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KAttackNumberBuff);
            DelegateMethod.kDelegateOnUnitAfterDamage +=
                new DelegateMethod.OnUnitAfterDamage(OnAfterHit);
        }
        public override void Destroy()
        {
            DelegateMethod.kDelegateOnUnitAfterDamage -=
                new DelegateMethod.OnUnitAfterDamage(OnAfterHit);
        }

        protected void OnAfterHit(BeUnit kSrcUnit, BeUnit kTarUnit,
                    int iDamage, int iFlag = 0)
        {
            if (kSrcUnit != m_kBaseUnit)
            {
                return;
            }

            // The extra hit has the owner as its source again. Without this flag check it would
            // re-enter this handler without end.
            if ((iFlag & KExtraDamageFlag) > 0)
            {
                return;
            }

            // Example: 2000 current HP adds 100 damage.
            int iNewDamage = m_kBaseUnit.CurHp * KDamagePercent / 100;

            DamageUnit(kTarUnit, iNewDamage, iFlag | KExtraDamageFlag);
        }

    }


    /*
     *    ultimatefuryoftheseas.cs
     *    终极海之怒     
     */
    class UnitSkill_304604 : UnitSkill_304603
    {
        private const int KTrueDamageBuff = 3046041;
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 304604);
            //单位有攻击增加一次眩晕
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KAttackNumberBuff);
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KTrueDamageBuff);
            // Destroy is inherited from 304603 and removes this same handler.
            DelegateMethod.kDelegateOnUnitAfterDamage +=
                new DelegateMethod.OnUnitAfterDamage(OnAfterHit);
        }
    }
}
