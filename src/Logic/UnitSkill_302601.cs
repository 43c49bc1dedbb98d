/*
 * Passive dodge abilities applied at setup. Each tier puts a buff on its own unit, and the third
 * tier also heals the unit whenever it dodges. The fourth tier arms a stun on each dodge, which
 * lands on the unit's next damaging hit against a qualifying target. Handlers are attached to
 * global delegates in SetBaseUnit and removed in Destroy.
 */
using LitJson;
namespace Logic
{
    class UnitSkill_302601 : BeSkill
    {
        const int KLowDodgeBuff = 3026011;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 302601);
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KLowDodgeBuff);
        }
    }

    class UnitSkill_302602 : UnitSkill_302601
    {
        protected const int KHighDodgeBuff = 3026021;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 302602);
            // There is no base call, so this tier carries only the higher buff and not
            // KLowDodgeBuff as well.
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KHighDodgeBuff);
        }
    }

    class UnitSkill_302603 : UnitSkill_302602
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 302603);
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KHighDodgeBuff);
            DelegateMethod.kDelegateOnUnitDodge += OnUnitDodge;
        }

        public override void Destroy()
        {
            DelegateMethod.kDelegateOnUnitDodge -= OnUnitDodge;
        }
        protected virtual void OnUnitDodge(BeUnit kAttackUnit, BeUnit kDodgeUnit, int iDamage, int iSKillID = -1)
        {
            if (kDodgeUnit != m_kBaseUnit)
                return;
            HealUnit(m_kBaseUnit, m_kBaseUnit, true);
        }
    }

    class UnitSkill_302604 : UnitSkill_302603
    {
        const int KStunBuff = 3026041;   
        /// <summary>
        /// Armed by each dodge and kept until a hit on a U_Ani or U_Summoned target uses it up;
        /// several dodges in a row still yield only one stun.
        /// </summary>
        bool _bShouldStun;
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 302604);
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KHighDodgeBuff);
            DelegateMethod.kDelegateOnUnitDodge += OnUnitDodge;
            DelegateMethod.kDelegateOnUnitAfterDamage += OnAfterHit;
        }

        public override void Destroy()
        {
            DelegateMethod.kDelegateOnUnitDodge -= OnUnitDodge;
            DelegateMethod.kDelegateOnUnitAfterDamage -= OnAfterHit;
        }

        protected override void OnUnitDodge(BeUnit kAttackUnit, BeUnit kDodgeUnit, int iDamage, int iSKillID = -1)
        {
            // The base call keeps the previous tier's heal before the stun is armed.
            base.OnUnitDodge(kAttackUnit, kDodgeUnit, iDamage, iSKillID);
            if (kDodgeUnit != m_kBaseUnit)
                return;
            _bShouldStun = true;
        }

        void OnAfterHit(BeUnit kSrcUnit, BeUnit kTarUnit, int iDamage, int iFlag = 0)
        {
            if (kSrcUnit != m_kBaseUnit)
                return;
            if (!_bShouldStun)
                return;
            // Hits on other races return here without clearing the flag, so the stun carries over
            // to a later hit.
            if (kTarUnit.KAttr.uUnitRace != UnitRaceType.U_Ani && kTarUnit.KAttr.uUnitRace != UnitRaceType.U_Summoned)
                return;
            kTarUnit.AddUnitBuff(m_kBaseUnit, KStunBuff);
            _bShouldStun = false;
        }
    }
}
