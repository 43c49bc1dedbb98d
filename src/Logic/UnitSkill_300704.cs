/*
 * Extends the 300703 reflection with a stun on attackers.
 */
namespace Logic
{
    class UnitSkill_300704 : UnitSkill_300703
    {
        const int KStunRate = 9;
        const int KStunBuff = 3007041;
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 300704);
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KIgnoreMinDamageBuff);
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KMaxHealthBuff);
            DelegateMethod.kDelegateOnUnitAfterDamage += OnAfterHit;
        }
        protected override void OnAfterHit(BeUnit kSrcUnit, BeUnit kTarUnit, int iDamage, int iFlag = 0)
        {
            // Reflection runs first. The stun roll below ignores the Fantan flag, so reflected
            // hits this unit takes can also trigger it.
            base.OnAfterHit(kSrcUnit, kTarUnit, iDamage, iFlag);
            if (kTarUnit != m_kBaseUnit)
                return;
            if (BeSkill.IsBingo(KStunRate, 100))
            {
                // The skill name shows on every successful roll, even when there is no source unit
                // to stun.
                ShowSkillName();
                if (kSrcUnit != null)
                {
                    kSrcUnit.AddUnitBuff(m_kBaseUnit, KStunBuff);
                }
            }
        }
    }
}
