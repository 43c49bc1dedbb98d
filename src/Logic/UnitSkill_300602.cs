/*
 * Extends the 300601 skill. On attach it applies the same self buff and subscribes to the global
 * after-damage event, and each hit this unit then deals adds buff 3006021 to the target; Destroy
 * unsubscribes.
 */
namespace Logic
{
    class UnitSkill_300602 : UnitSkill_300601
    {
        private const int KDamageOfTimeBuff = 3006021;
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 300602);
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KAttackDecreaseBuff);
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

            kTarUnit.AddUnitBuff(m_kBaseUnit, KDamageOfTimeBuff);
        }
    }
}
