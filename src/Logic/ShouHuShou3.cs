/*
 * Gives a guardian skill an entrance phase followed by an attack phase. The first cast plays the
 * entrance animation until iSpawnTime of state time has passed, then switches for good and becomes
 * unusable. Later casts need enemies in the affect radius and damage all of them.
 */
using System.Collections.Generic;

namespace Logic
{
    class ShouHuShou3 : BeSkill
    {
        private int iSpawnTime = 1551;
        private bool bSpawnAction = false;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 80);
        }

        /// <summary>
        /// The entrance is always allowed; afterwards, casting needs at least one enemy in range.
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
            // A one-time switch. Moving to unusable ends the entrance, so the next cast is an
            // attack.
            if (!bSpawnAction && m_iStateTime >= iSpawnTime)
            {
                bSpawnAction = true;
                ChangeToState(SkillState.SS_UNUSABLE);
            }
        }
    }
}
