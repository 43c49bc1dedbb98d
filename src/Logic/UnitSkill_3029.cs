/*
 * Heals friendly units around the caster. ShouldCast lets a cast start only while at least one
 * friend within m_iAffectRadius is damaged, BeginCast plays the Skill_A action, and CastSkill
 * heals each friend returned by its own search. Levels 2 and 3 change only the skill ID given to
 * InitSkill, and level 4 also puts a buff on each healed unit.
 */
using System.Collections.Generic;

namespace Logic
{
    class UnitSkill_302901 : BeSkill
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 302901);
        }
        protected override bool ShouldCast()
        {
            // Scans from the end of the list and stops at the first damaged unit, so an empty list
            // or a fully healthy group returns false and the skill is not cast.
            List<BeUnit> lUnit = FindFriendUnitAtUnit(m_kBaseUnit, m_iAffectRadius);
            int i = lUnit.Count - 1;
            while (i >= 0)
            {
                if (IsUnitDamaged(lUnit[i]))
                {
                    return true;
                }
                i--;
            }
            return false;
        }

        protected override void BeginCast()
        {
            PlaySkillAction(UnitActionType.Skill_A);
        }

        protected override bool CastSkill()
        {
            ShowSkillName();
            PlayEffectAtPoint(m_kBaseUnit, m_sEffects[0], 2000);
            List<BeUnit> lUnit = FindFriendUnitAtUnit(m_kBaseUnit, m_iAffectRadius, false, false);
            int i = lUnit.Count - 1;
            while (i >= 0)
            {
                HealUnit(lUnit[i], m_kBaseUnit);
                i--;
            }
            return true;
        }
    }

    class UnitSkill_302902 : UnitSkill_302901
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 302902);
        }
    }

    class UnitSkill_302903 : UnitSkill_302902
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 302903);
        }
    }

    class UnitSkill_302904 : UnitSkill_302903
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 302904);
        }

        const int KDamageDecreaseBuff = 3029041;
        /// <summary>
        /// Replaces the level 1 cast: no area effect is played, and each healed friend also
        /// receives KDamageDecreaseBuff from the caster.
        /// </summary>
        protected override bool CastSkill()
        {
            ShowSkillName();
            List<BeUnit> lUnit = FindFriendUnitAtUnit(m_kBaseUnit, m_iAffectRadius, false, false);
            int i = lUnit.Count - 1;
            while (i >= 0)
            {
                HealUnit(lUnit[i], m_kBaseUnit);
                lUnit[i].AddUnitBuff(m_kBaseUnit, KDamageDecreaseBuff);
                i--;
            }
            return true;
        }
    }
}
