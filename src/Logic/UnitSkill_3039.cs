/*
 * Throws a child unit at a random point near an enemy and damages enemies where the missile lands.
 * SelectTarget, run from ShouldCast, picks a random enemy in cast range and stores an offset
 * point. EndCast creates the child there, plays an effect between the child and the caster, and
 * kills the child at once. The damage comes from the missile-hit event, filtered to the base unit,
 * which damages enemies within m_iAffectRadius of the hit point. Level 3 also throws one extra
 * child whenever the base unit kills a unit.
 */
using System.Collections.Generic;

namespace Logic
{
    class UnitSkill_303901 : BeSkill
    {
        protected string m_iChildID = "";
        protected int m_iThrowRange = 300;
        protected int m_iPositionX = 0;
        protected int m_iPositionZ = 0;
        protected int m_iThrowInterval = 2500;
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 303901);
            DelegateMethod.kDelegateOnMissileHitPosition += OnHitPosition;
        }

        public override void Destroy()
        {
            DelegateMethod.kDelegateOnMissileHitPosition -= OnHitPosition;
        }

        protected virtual void OnHitPosition(BeUnit kSrcUnit, int iPosX, int iPosZ)
        {
            if (kSrcUnit != m_kBaseUnit)
            {
                return;
            }

            List<BeUnit> lUnit = FindEnemyUnitAtPoint(iPosX, iPosZ, m_iAffectRadius, m_iBaseCamp);
            for (int i = 0; i < lUnit.Count; i++)
            {
                DamageUnit(lUnit[i]);
            }
        }

        protected override bool ShouldCast()
        {
            return SelectTarget();
        }

        protected override void BeginCast()
        {
            PlaySkillAction(UnitActionType.Skill_A);
        }

        protected override bool ShouldUnusable()
        {
            // The skill becomes unusable once its current state has lasted more than
            // m_iThrowInterval, which is 2500 by default.
            return m_iStateTime > m_iThrowInterval;
        }

        protected override void EndCast()
        {
            BeUnit kChildUnit = BeSkill.CreateUnit(m_iChildID, m_iPositionX, m_iPositionZ, m_kBaseUnit);
            PlayEffectToPosition(kChildUnit, m_kBaseUnit);
            KillUnit(kChildUnit, kChildUnit);
        }

        protected virtual bool SelectTarget()
        {
            List<BeUnit> lUnit = FindEnemyUnitAtUnit(m_kBaseUnit, m_iCastRange);
            if (lUnit.Count > 0)
            {
                BeUnit kUnit = GetRandomUnit(lUnit);
                // Each axis gets its own random offset within plus or minus m_iThrowRange. With an
                // enemy at (1000, 500) and the default 300, the point lies around the square from
                // (700, 200) to (1300, 800).
                m_iPositionX = kUnit.PosX + BeMain.KLogicMain.ActGetRandNum(-m_iThrowRange, m_iThrowRange);
                m_iPositionZ = kUnit.PosZ + BeMain.KLogicMain.ActGetRandNum(-m_iThrowRange, m_iThrowRange);
                return true;
            }

            return false;
        }
    }

    class UnitSkill_303902 : UnitSkill_303901
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 303902);
            DelegateMethod.kDelegateOnMissileHitPosition += OnHitPosition;
        }
    }

    class UnitSkill_303903 : UnitSkill_303902
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 303903);
            DelegateMethod.kDelegateOnMissileHitPosition += OnHitPosition;
            DelegateMethod.kDelegateUnitDead += OnUnitDead;
        }

        public override void Destroy()
        {
            DelegateMethod.kDelegateOnMissileHitPosition -= OnHitPosition;
            DelegateMethod.kDelegateUnitDead -= OnUnitDead;
        }

        void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID = -1)
        {
            if (kKillerUnit != m_kBaseUnit)
            {
                return;
            }

            List<BeUnit> lUnit = FindEnemyUnitAtUnit(m_kBaseUnit, m_iCastRange);
            if (lUnit.Count > 0)
            {
                BeUnit kUnit = GetRandomUnit(lUnit);
                int iPosX = kUnit.PosX;
                // Unlike SelectTarget, this throw is offset only along Z, and it uses local
                // coordinates without touching the stored m_iPositionX and m_iPositionZ.
                int iPosZ = kUnit.PosZ + BeMain.KLogicMain.ActGetRandNum(-m_iThrowRange, m_iThrowRange);
                BeUnit kChildUnit = BeSkill.CreateUnit(m_iChildID, iPosX, iPosZ, m_kBaseUnit);
                PlayEffectToPosition(kChildUnit, m_kBaseUnit);
                KillUnit(kChildUnit, kChildUnit);
            }
        }
    }
}
