/*
 * Implements a ground trap. A random enemy in cast range fixes the trap point, and each tick every
 * enemy within m_iAffectRadius of that point gets a slow buff and a damage-over-time buff.
 * BeginCast resets the timer and applies the first tick at once, and UpdateCasting applies one
 * more each KTrapInterval for as long as the cast lasts. Higher tiers only swap the buff ids after
 * InitSkill.
 */
using System.Collections.Generic;
using LitJson;

namespace Logic
{
    class UnitSkill_302101 : BeSkill
    {
        /// <summary>
        /// These are fields rather than constants, so subclasses can replace the ids in
        /// SetBaseUnit.
        /// </summary>
        protected int KMoveSlowBuff = 3021011;
        protected int KDamageOfTimeBuff = 3021012;

        protected int KTrapInterval = 1000;
        int m_iTrapTime;
        
        int m_iTrapPosX;
        int m_iTrapPosZ;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 302101);
        }        
        protected override bool ShouldCast()
        {
            List<BeUnit> kTargetList = FindEnemyUnitAtUnit(m_kBaseUnit, m_iCastRange, false, false, false);
            if (kTargetList.Count > 0)
            {         
                BeUnit kTarget = GetRandomUnit(kTargetList);
                // The position is copied, so the trap stays where the target stood even if the
                // target moves.
                m_iTrapPosX = kTarget.PosX;
                m_iTrapPosZ = kTarget.PosZ;
                return true;
            }
            return false;
        }

        protected override void BeginCast()
        {
            ShowSkillName();
            PlaySkillAction(UnitActionType.Skill_A);
            PlayEffectAtPoint(m_iTrapPosX, m_iTrapPosZ,m_sEffectFrom,m_iCastTime, 0);
            m_iTrapTime = 0;
            TrapEnemy();            
        }

        protected override void UpdateCasting(int iDeltaTime)
        {
            m_iTrapTime += iDeltaTime;
            // Subtracting keeps the remainder: with deltas of 400 the sums are 400, 800 and 1200,
            // which fires and leaves 200, so ticks do not drift; a sum of exactly 1000 waits for
            // the next update.
            if (m_iTrapTime > KTrapInterval)
            {
                m_iTrapTime -= KTrapInterval;
                TrapEnemy();
            }
        }
        void TrapEnemy()
        {
            List<BeUnit> kTargetList = FindEnemyUnitAtPoint(m_iTrapPosX, m_iTrapPosZ, m_iAffectRadius, m_iBaseCamp, false, false, false);
            for (int i = 0; i < kTargetList.Count; i++)
            {
                kTargetList[i].AddUnitBuff(m_kBaseUnit, KMoveSlowBuff);
                kTargetList[i].AddUnitBuff(m_kBaseUnit, KDamageOfTimeBuff);
            }
        }


    }

    class UnitSkill_302102 : UnitSkill_302101
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 302102);
            KMoveSlowBuff = 3021021;
        }
    }

    class UnitSkill_302103 : UnitSkill_302102
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 302103);
            KDamageOfTimeBuff = 3021031;
            KMoveSlowBuff = 3021021;
        }
    }

    class UnitSkill_302104 : UnitSkill_302103
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 302104);
            KDamageOfTimeBuff = 3021031;
            KMoveSlowBuff = 3021021;
        }
    }
}
