/*
 * Marks an enemy and, when that marked unit dies, bursts damage around its body. ShouldCast picks
 * the first enemy in cast range that is neither in this instance's ID list nor reported by
 * IsInTargetList, and stores its ID. BeginCast records the ID in both lists and plays a marker
 * effect on the target. OnUnitDead, subscribed to the global death event, reacts only to IDs in
 * the local list. It removes the ID before dealing damage.
 */
using System.Collections.Generic;

namespace Logic
{
    /*
     *      searingtotem.cs
     *      灼烧图腾         
     */
    class UnitSkill_304101 : BeSkill
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 304101);
            DelegateMethod.kDelegateUnitDead += new DelegateMethod.OnUnitDead(OnUnitDead);
        }
        public override void Destroy()
        {
            DelegateMethod.kDelegateUnitDead -= new DelegateMethod.OnUnitDead(OnUnitDead);
        }        

        protected virtual void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID = -1)
        {
            long lTargetID = kDeadUnit.ActGetUnitID();
            // Every death reaches this handler, so the local list filters out units this instance
            // never marked.
            if (m_iTargetIDList.Contains(lTargetID))
            {
                m_iTargetIDList.Remove(lTargetID);
                // The search is centered on the dead unit, not on the totem owner.
                List<BeUnit> kTargets = FindFriendUnitAtUnit(kDeadUnit, m_iAffectRadius);
                PlayEffectAtPoint(kDeadUnit, m_sEffectFrom, m_iCastTime);
                for (int i = 0; i < kTargets.Count; i++)
                {
                    DamageUnit(kTargets[i]);
                }
            }          
        }

        protected override bool ShouldCast()
        {
            List<BeUnit> kTargets = FindEnemyUnitAtUnit(m_kBaseUnit, m_iCastRange);
            BeUnit targetUnit = null;
            for (int i = 0; i < kTargets.Count; i++)
            {
                BeUnit unit = kTargets[i];
                long lTarID = unit.ActGetUnitID();

                if (m_iTargetIDList.Contains(lTarID) == false &&
                    IsInTargetList(lTarID) == false)
                {
                    targetUnit = unit;
                    break;
                }
            }
            if (targetUnit != null)
            {
                m_iSkillTarget = targetUnit.ActGetUnitID();
                return true;
            }
            return false;
        }

        protected override void BeginCast()
        {
            BeUnit kTarUnit = GetUnitByID(m_iSkillTarget);
            // If the chosen unit no longer exists at cast time, m_bCooldown is cleared and nothing
            // is recorded.
            if (kTarUnit == null)
            {
                m_bCooldown = false;
                return;
            }

            m_iTargetIDList.Add(m_iSkillTarget);
            AddToTargetList(m_iSkillTarget);
            PlayEffectAtUnit(kTarUnit, m_sEffectTo, 5000, EffectPosition.EP_HEAD);
        }

        /// <summary>
        /// IDs marked by this instance that have not died yet. Each ID is removed on death, so a
        /// unit triggers the burst at most once.
        /// </summary>
        protected List<long> m_iTargetIDList = new List<long>();
    }
}
