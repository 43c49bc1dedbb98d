/*
 * Lets a unit spawn copies of its own unit type after it kills something. A kill by the base unit
 * while the skill is ready sets m_bBirth, which ShouldCast reports. EndCast clears the flag and
 * queues a spawn one second ahead at the unit's position, and UpdateOther creates the unit once
 * that time has passed. The queue is two parallel lists that must always be added to and removed
 * from together. Level 2 can spawn a second copy for each due entry, and level 3 raises that
 * chance from 30 to 60 percent.
 */
using System.Collections.Generic;

namespace Logic
{
    class UnitSkill_303101 : BeSkill
    {
        protected bool m_bBirth = false;
        protected string m_sChildID = "";
        protected List<int> m_iBirthTime = new List<int>();
        protected List<BePoint> m_kBirthPos = new List<BePoint>();

        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 303101);
            // The child ID is the base unit's own type ID turned into a string, so each spawn is
            // the same kind of unit as the caster.
            m_sChildID = BeSupport.IDIntToStr(m_kBaseUnit.ActGetUnitTypeID());

            DelegateMethod.kDelegateUnitDead += OnUnitDead;
        }

        public override void Destroy()
        {
            DelegateMethod.kDelegateUnitDead -= OnUnitDead;
        }

        protected virtual void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID = -1)
        {
            if (kKillerUnit != m_kBaseUnit)
            {
                return;
            }

            // Kills made while the skill is in any state other than SS_READY do not arm it.
            if (eSkillState == SkillState.SS_READY)
            {
                m_bBirth = true;
            }
        }

        protected override bool ShouldCast()
        {
            return m_bBirth;
        }

        protected override void BeginCast()
        {
            PlayEffectAtPoint(m_kBaseUnit, m_sEffectTo, 1000);
        }

        protected override void UpdateOther(int iDeltaTime)
        {
            // Only the head entry is checked, and at most one entry is handled per update. For
            // example, an EndCast at m_iTotalTime 5000 queues 6000, and the spawn happens on the
            // first update where the total exceeds 6000.
            if (m_iBirthTime.Count > 0 && m_iTotalTime > m_iBirthTime[0])
            {
                BePoint p = m_kBirthPos[0];
                int iPosX = p.GetPosX;
                int iPosZ = p.GetPosY;

                PlayEffectAtPoint(m_kBaseUnit, m_sEffectTo, 1000);
                BeSkill.CreateUnit(m_sChildID, iPosX, iPosZ, m_kBaseUnit);
                m_iBirthTime.RemoveAt(0);
                m_kBirthPos.RemoveAt(0);
            }
        }

        protected override void EndCast()
        {
            m_bBirth = false;

            int iPosX = m_kBaseUnit.PosX;
            int iPosZ = m_kBaseUnit.PosZ;

            // The position is taken at EndCast, not at the kill, so the spawn appears where the
            // caster stands when the cast ends.
            m_iBirthTime.Add(m_iTotalTime + 1000);
            m_kBirthPos.Add(new BePoint(iPosX, iPosZ));

            PlayEffectAtPoint(m_kBaseUnit, m_sEffectFrom, 1000);
        }
    }

    /// <summary>
    /// On each due spawn this level adds a second copy with m_iDoubleRate percent chance and plays
    /// no spawn effect.
    /// </summary>
    class UnitSkill_303102 : UnitSkill_303101
    {
        protected int m_iDoubleRate = 30;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 303102);
            m_sChildID = BeSupport.IDIntToStr(m_kBaseUnit.ActGetUnitTypeID());
            DelegateMethod.kDelegateUnitDead += OnUnitDead;
        }

        protected override void UpdateOther(int iDeltaTime)
        {
            if (m_iBirthTime.Count > 0 && m_iTotalTime > m_iBirthTime[0])
            {
                BePoint p = m_kBirthPos[0];
                int iPosX = p.GetPosX;
                int iPosZ = p.GetPosY;

                BeSkill.CreateUnit(m_sChildID, iPosX, iPosZ, m_kBaseUnit);
                if (BeSkill.IsBingo(m_iDoubleRate))
                {
                    BeSkill.CreateUnit(m_sChildID, iPosX, iPosZ, m_kBaseUnit);
                }
                m_iBirthTime.RemoveAt(0);
                m_kBirthPos.RemoveAt(0);
            }
        }
    }

    class UnitSkill_303103 : UnitSkill_303102
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 303103);
            m_sChildID = BeSupport.IDIntToStr(m_kBaseUnit.ActGetUnitTypeID());
            m_iDoubleRate = 60;
            DelegateMethod.kDelegateUnitDead += OnUnitDead;
        }
    }
}
