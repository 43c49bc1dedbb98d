/*
 * A heal skill. ShouldCast picks the nearby friendly unit missing the most HP and stores its ID.
 * BeginCast plays the cast animation and chest effect. CastSkill looks the target up again and
 * heals it.
 */
using System.Collections.Generic;

namespace Logic
{
    internal class UnitSkill_300101 : BeSkill
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 300101);
        }

        // cast选择
        protected override bool ShouldCast()
        {
            List<BeUnit> kNearFriendUnits = FindFriendUnitAtUnit(m_kBaseUnit, m_iCastRange,
                    true, false, false, true);

            BeUnit kSkillTarget = null;
            int iLostHealth = 0;

            for (int i = 0; i < kNearFriendUnits.Count; i++)
            {
                BeUnit nearfriend = kNearFriendUnits[i];
                // The comparison is strict and starts from 0, so full-health units are never
                // chosen. On ties the earlier unit wins: of two allies each missing 30 HP, the
                // first is picked.
                if (nearfriend.MaxHp - nearfriend.CurHp > iLostHealth)
                {
                    kSkillTarget = nearfriend;
                    iLostHealth = nearfriend.MaxHp - nearfriend.CurHp;
                }
            }

            if (kSkillTarget != null)
            {
                // The target is stored by ID, not by reference, so CastSkill can detect a target
                // that no longer exists.
                m_iSkillTarget = kSkillTarget.ActGetUnitID();
                return true;
            }

            return false;
        }

        // 吟唱阶段
        protected override void BeginCast()
        {
            PlaySkillAction(UnitActionType.Skill_A);
            PlayEffectAtUnit(m_kBaseUnit, m_sEffects[0], m_iCastTime, EffectPosition.EP_CHEST);
        }

        // 技能
        protected override bool CastSkill()
        {
            ShowSkillName();
            BeUnit kSkillTarget = GetUnitByID(m_iSkillTarget);
            if (kSkillTarget == null) return false;

            HealUnit(kSkillTarget, m_kBaseUnit);

            return true;
        }
    }
}
