/*
 * Self-destruct skill. ShouldCast allows a cast whenever an enemy is within cast range, and
 * CastSkill kills the skill's own unit. The explosion runs from the global unit-death delegate,
 * and only when the dead unit is this skill's unit. Boom damages enemies within the affect radius,
 * and level 300304 overrides it to add a damage-increase buff. SetBaseUnit subscribes the handler
 * and Destroy removes it.
 */
using System.Collections.Generic;
using Table;

namespace Logic
{

    internal class UnitSkill_300301 : BeSkill
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 300301);
            // The handler stays on the shared static delegate until Destroy runs.
            DelegateMethod.kDelegateUnitDead += OnUnitDead;
        }

        public override void Destroy()
        {
            DelegateMethod.kDelegateUnitDead -= OnUnitDead;
        }

        protected override bool ShouldCast()
        {
            List<BeUnit> kNearEnemyUnits = FindEnemyUnitAtUnit(m_kBaseUnit, m_iCastRange,
                    true, true, true, true);

            return kNearEnemyUnits.Count > 0 ? true : false;
        }

        // 技能
        protected override bool CastSkill()
        {
            KillUnit(m_kBaseUnit, m_kBaseUnit);
            return true;
        }

        protected void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUni, int iSkillTypeID)
        {
            // Every subscribed instance sees every death, so deaths of other units are ignored.
            if (kDeadUnit != m_kBaseUnit) return;

            Boom(m_kBaseUnit.PosX, m_kBaseUnit.PosZ);
        }

        protected virtual void Boom(int iPosX, int iPosZ)
        {
            ShowSkillName();
            PlayEffectAtPoint(iPosX, iPosZ, m_sEffects[0], 1000, 0);

            List<BeUnit> lsUnit = FindEnemyUnitAtUnit(m_kBaseUnit, m_iAffectRadius, true, true, true, true);
            for (int i = 0; i < lsUnit.Count; i++)
            {
                // Damage is credited to the Summoner, because the exploding unit is already dead
                // here.
                DamageUnit(lsUnit[i], 0, m_kBaseUnit.Summoner);
            }
        }
    }

    internal class UnitSkill_300302 : UnitSkill_300301
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 300302);
            DelegateMethod.kDelegateUnitDead += OnUnitDead;
        }
    }

    internal class UnitSkill_300303 : UnitSkill_300302
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 300303);
            DelegateMethod.kDelegateUnitDead += OnUnitDead;
        }
    }

    internal class UnitSkill_300304 : UnitSkill_300303
    {
        private const int KDamageIncreaseBuff = 3003041;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 300304);
            DelegateMethod.kDelegateUnitDead += OnUnitDead;
        }

        // 技能
        protected override void Boom(int iPosX, int iPosZ)
        {
            // Unlike the base Boom, this shows no skill name and takes its effect from
            // m_sEffectFrom.
            PlayEffectAtPoint(iPosX, iPosZ, m_sEffectFrom, 1000, 0);

            List<BeUnit> lsUnit = FindEnemyUnitAtUnit(m_kBaseUnit, m_iAffectRadius, true, true, true, true);
            for (int i = 0; i < lsUnit.Count; i++)
            {
                DamageUnit(lsUnit[i], 0, null);
                lsUnit[i].AddUnitBuff(m_kBaseUnit, KDamageIncreaseBuff);
            }
        }
    }
}
