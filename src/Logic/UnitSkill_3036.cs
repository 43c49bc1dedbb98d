/*
 * Holds one enemy at a time for the length of a cast. ShouldCast picks the first enemy in cast
 * range that is not in the target list and stores its ID in m_iSkillTarget. BeginCast adds it to
 * the list and puts the m_iStunID and m_iDotID buffs on it. ReleaseEnemy undoes both when the cast
 * ends or is interrupted, or when the target or the mid-cast caster dies. Levels 2 and 3 use 81 as
 * m_iDotID.
 */
using System.Collections.Generic;

namespace Logic
{
    class UnitSkill_303601 : BeSkill
    {
        protected int m_iStunID = 74;
        protected int m_iDotID = 79;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 303601);
            DelegateMethod.kDelegateUnitDead += OnUnitDead;
        }

        public override void Destroy()
        {
            DelegateMethod.kDelegateUnitDead -= OnUnitDead;
        }

        protected virtual void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID = -1)
        {
            // If the held target dies, or the caster dies mid-cast, the target is released.
            if (kDeadUnit.ActGetUnitID() == m_iSkillTarget || (kDeadUnit == m_kBaseUnit && m_eSkillState == SkillState.SS_CASTING))
            {
                ReleaseEnemy();
            }
        }

        protected override bool ShouldCast()
        {
            List<BeUnit> lUnit = FindEnemyUnitAtUnit(m_kBaseUnit, m_iCastRange, false, false, false);
            for (int i = 0; i < lUnit.Count; i++)
            {
                long iUnitID = lUnit[i].ActGetUnitID();
                if (!IsInTargetList(iUnitID))
                {
                    m_iSkillTarget = iUnitID;
                    return true;
                }
            }
            return false;
        }

        protected override void BeginCast()
        {
            BeUnit kTarUnit = GetUnitByID(m_iSkillTarget);
            // The target can vanish between ShouldCast and BeginCast; in that case no buffs are
            // applied and m_bCooldown is cleared instead.
            if (kTarUnit == null)
            {
                m_bCooldown = false;
            }
            else
            {
                // Adding the ID to the target list keeps ShouldCast from picking the same enemy
                // again while it is held.
                AddToTargetList(m_iSkillTarget);
                AddUnitBuff(m_kBaseUnit, kTarUnit, m_iStunID);
                AddUnitBuff(m_kBaseUnit, kTarUnit, m_iDotID);
            }
        }

        protected override void OnCasting(int iDeltaTime)
        {
            // A stunned caster loses the cast, so the held enemy is released here.
            if (Interrupted())
                EndCast();
            base.OnCasting(iDeltaTime);
        }

        protected override void EndCast()
        {
            ReleaseEnemy();
        }

        protected virtual void ReleaseEnemy()
        {
            // Removes the ID from the list even when the unit no longer exists, so a dead target
            // does not stay blocked.
            RemoveFromTargetList(m_iSkillTarget);
            BeUnit kTarUnit = GetUnitByID(m_iSkillTarget);
            if (kTarUnit != null)
            {
                RemoveUnitBuff(kTarUnit, m_iStunID);
                RemoveUnitBuff(kTarUnit, m_iDotID);
            }
        }
    }

    class UnitSkill_303602 : UnitSkill_303601
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 303602);
            m_iDotID = 81;
            DelegateMethod.kDelegateUnitDead += OnUnitDead;
        }
    }

    class UnitSkill_303603 : UnitSkill_303602
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 303603);
            m_iDotID = 81;
            DelegateMethod.kDelegateUnitDead += OnUnitDead;
        }
    }
}
