/*
 * Builds level 4 on the level-3 skill by filling kSkillDect with four timed buff entries keyed by
 * SkillBuffType. Each entry pairs a check, a begin and a cast callback. This level adds the exile
 * entry: a check that picks a random enemy within cast range and a cast that puts two exile buffs
 * on it.
 */
using System.Collections.Generic;

namespace Logic
{
    internal class UnitSkill_303004 : UnitSkill_303003
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 303004);
            // Each entry is built with 8000 as its first argument, followed by its check, begin
            // and cast callbacks.
            UnitSkill_303001.SkillInfo kBounceSkill = new UnitSkill_303001.SkillInfo(8000, ShouldAttackBuff, BeginAttackBuff, CastAttackBuff);
            kSkillDect.Add(UnitSkill_303001.SkillBuffType.BOUNCE, kBounceSkill);
            UnitSkill_303001.SkillInfo kAttackSpeedSkill = new UnitSkill_303001.SkillInfo(8000, ShouldAttackSpeedBuff, BeginAttackBuff, CastAttackSpeedBuff);
            kSkillDect.Add(UnitSkill_303001.SkillBuffType.ATTACKSPEED, kAttackSpeedSkill);
            UnitSkill_303001.SkillInfo kDodgeSkill = new UnitSkill_303001.SkillInfo(8000, ShouldAttackBuff, BeginAttackBuff, CastDodgeBuff);
            kSkillDect.Add(UnitSkill_303001.SkillBuffType.DODGE, kDodgeSkill);
            UnitSkill_303001.SkillInfo kExileSkill = new UnitSkill_303001.SkillInfo(8000, ShouldExileBuff, BeginAttackBuff, CastExileBuff);
            kSkillDect.Add(UnitSkill_303001.SkillBuffType.EXILE, kExileSkill);
        }

        protected int iExileBuff1 = 3030041;
        protected int iExileBuff2 = 3030042;
        /// <summary>
        /// Reports its result through _bShouldCast instead of a return value, and stores the chosen
        /// target's ID for CastExileBuff.
        /// </summary>
        protected void ShouldExileBuff()
        {
            List<BeUnit> kEnemyUnitList = FindEnemyUnitAtUnit(m_kBaseUnit, m_iCastRange, false, false, false, true);
            if (kEnemyUnitList.Count > 0)
            {
                BeUnit kEnemy = GetRandomUnit(kEnemyUnitList);
                m_iSkillTarget = kEnemy.ActGetUnitID();
                _bShouldCast = true;
            }
            else
            {
                _bShouldCast = false;
            }
        }
        protected void CastExileBuff()
        {
            // The target is looked up again by ID because it may have died or left between the
            // check and the cast.
            BeUnit kEnemy = GetUnitByID(m_iSkillTarget);
            if (kEnemy == null)
                return;
            // Both exile buffs go on the same target with the owner as source.
            kEnemy.AddUnitBuff(m_kBaseUnit, iExileBuff1);
            kEnemy.AddUnitBuff(m_kBaseUnit, iExileBuff2);
        }
    }
}
