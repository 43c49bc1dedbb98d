/*
 * Keeps the 300603 setup and extends the on-hit handler with a stun on the target.
 */
namespace Logic
{
    class UnitSkill_300604 : UnitSkill_300603
    {
        const int KStunRate = 26;
        const int KStunBuff = 3006041;
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 300604);
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KAttackDecreaseBuff);
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KAttackFastBuff);
            DelegateMethod.kDelegateOnUnitAfterDamage += OnAfterHit;
        }

        protected override void OnAfterHit(BeUnit kSrcUnit, BeUnit kTarUnit, int iDamage, int iFlag = 0)
        {
            // Runs the inherited target buff first, and that handler does its own source check.
            base.OnAfterHit(kSrcUnit, kTarUnit, iDamage, iFlag);
            if (kSrcUnit != m_kBaseUnit)
                return;
            // The roll happens on every hit by this unit, and only U_Ani or U_Summoned targets
            // then get stun buff 3006041.
            if (BeSkill.IsBingo(KStunRate, 100))
                if (kTarUnit.KAttr.uUnitRace == UnitRaceType.U_Ani
                    || kTarUnit.KAttr.uUnitRace == UnitRaceType.U_Summoned)
                    kTarUnit.AddUnitBuff(m_kBaseUnit, KStunBuff);
        }
    }
}
