/*
 * Gives a boss two phases. The first cast plays an entrance animation, and once iSpawnTime of
 * casting has passed, UpdateCasting switches permanently to attack mode and moves to unusable.
 * Later casts happen only while enemies are within the affect radius, and they damage all of them.
 */
using System.Collections.Generic;


namespace Logic
{
   class BossSkill_400102: BeSkill
   {
        /// <summary>
        /// Compared with m_iStateTime during the entrance cast.
        /// </summary>
        private int iSpawnTime = 1551;//Core waves apearing duration
        private bool bSpawnAction = false;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit,81);
        }

        /// <summary>
        /// The entrance is always castable; after it, casting needs at least one enemy in range.
        /// </summary>
        protected override bool ShouldCast()
        {
            if (!bSpawnAction)
                return true;
            else
            {
                List<BeUnit> targets = FindEnemyUnitAtUnit(m_kBaseUnit, m_iAffectRadius, true, true, true);
                return targets.Count > 0;
            }
        }

        protected override void BeginCast()
        {
            if (!bSpawnAction)
                PlaySkillAction(UnitActionType.EnterScene);
            else
            {
                PlaySkillAction(UnitActionType.Attack_A);
                PlaySkillEffect(m_sEffectFrom);
                // Clears the cast flag at the start of each attack cast.
                m_bIsCasted = false;
            }
        }

        protected override bool CastSkill()
        {
            if (!bSpawnAction)//出现
                return true;
            else//攻击
            {
                List<BeUnit> targets = FindEnemyUnitAtUnit(m_kBaseUnit, m_iAffectRadius, true, true, true);
                DamageUnitList(targets, m_kBaseUnit);
                return true;
            }

        }


        protected override void UpdateCasting(int iDeltaTime)
        {
            if (!bSpawnAction)
                if (m_iStateTime >= iSpawnTime)
                {
                    bSpawnAction = true;
                    ChangeToState(SkillState.SS_UNUSABLE);
                }
        }


    }
} 
