/*
 * Makes up four levels of survival skills. Level 1 heals 1% of max HP each second while the owner
 * is at or below 40% HP. Level 2 adds a max-HP buff and an attack-lowering buff once at setup.
 * Level 3 adds an 18% chance that a hit dealt by the owner triggers a second skill hit, tagged
 * with flag 128 so it cannot chain. Level 4 adds a 40% chance on the owner's hits to blind a
 * random nearby enemy together with its allies around it. Each level inherits the earlier
 * behaviour.
 */
using System;
using System.Collections.Generic;

namespace Logic
{
    /// <summary>
    /// 一级生命
    /// </summary>
    internal class UnitSkill_304401 : BeSkill
    {
        private const int KRecoverInterval = 1000; // 自动回血间隔
        private const int KStartPercent = 40; // 自动回血的起始血量百分比
        private const int KRecoverPercent = 1; // 自动回血百分比

        private int m_iRecoverTime;
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 304401);
        }

        protected override void UpdateOther(int iDeltaTime)
        {
            m_iRecoverTime += iDeltaTime;
            // The check is strict, so a tick fires on the first update past 1000 ms and the excess
            // time is kept.
            if (m_iRecoverTime <= KRecoverInterval)
            {
                return;
            }
            m_iRecoverTime -= KRecoverInterval;
            // Example: MaxHp 2000 and CurHp 700 give 35%, which is at or below 40, so the owner is
            // healed by 20.
            int iPercent = 100*m_kBaseUnit.CurHp/m_kBaseUnit.MaxHp;
            if (iPercent <= KStartPercent)
            {
                // Integer division, so a unit with under 100 max HP is healed by 0.
                int iHealValue = m_kBaseUnit.MaxHp / 100;
                HealUnit(m_kBaseUnit, m_kBaseUnit, iHealValue, true);
            }
        }
    }

    /// <summary>
    /// 二级生命
    /// </summary>
    internal class UnitSkill_304402 : UnitSkill_304401
    {
        protected const int KHealthIncreaseBuff = 3044021; // 生命增加
        protected const int KAttackDecreaseBuff = 3044022; // 攻击值降低

        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 304402);
            // Both buffs are applied once, when the skill is attached.
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KHealthIncreaseBuff);
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KAttackDecreaseBuff);
        }
    }

    /// <summary>
    /// 三级生命
    /// </summary>
    internal class UnitSkill_304403 : UnitSkill_304402
    {
        private const int KHitRate = 18; // 击中概率

        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 304403);
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KHealthIncreaseBuff );
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KAttackDecreaseBuff );
            DelegateMethod.kDelegateOnUnitAfterDamage += OnAfterHit;
        }

        public override void Destroy()
        {
            DelegateMethod.kDelegateOnUnitAfterDamage -= OnAfterHit;
        }

        protected virtual void OnAfterHit(BeUnit kSrcUnit, BeUnit kTarUnit, int iDamage, int iFlag = 0)
        {
            if (kSrcUnit != m_kBaseUnit)
                return;
            // Bit 128 marks the extra hit this skill makes, so that hit cannot roll for another
            // one.
            if ((iFlag & 128) > 0)
                return;
            if (BeSkill.IsBingo(KHitRate, 100))
            {
                ShowSkillName();
                // The bonus damage comes from GetSkillValue for this target and the owner, and
                // goes to the same target that was just hit.
                int iSkillValue = GetSkillValue(kTarUnit, m_kBaseUnit);
                DamageUnit(kTarUnit, iSkillValue, iFlag | 128);
            }
        }
    }

    /// <summary>
    /// 四级生命
    /// </summary>
    internal class UnitSkill_304404 : UnitSkill_304403
    {
        private const int KBlindRate = 40; // 致盲概率;
        private const int KBlindBuff = 3044041; // 致盲Buff;
        private const int KBlindRadius = 600; // 致盲半径

        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 304404);
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KHealthIncreaseBuff);
            m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KAttackDecreaseBuff);
            DelegateMethod.kDelegateOnUnitAfterDamage += OnAfterHit;
        }

        public override void Destroy()
        {
            DelegateMethod.kDelegateOnUnitAfterDamage -= OnAfterHit;
        }

        protected override void OnAfterHit(BeUnit kSrcUnit, BeUnit kTarUnit, int iDamage, int iFlag = 0)
        {
            // The level-3 bonus roll runs first; the blind roll below ignores the 128 tag, so a
            // bonus hit can also roll for blind.
            base.OnAfterHit(kSrcUnit, kTarUnit, iDamage, iFlag);
            if (kSrcUnit != m_kBaseUnit)
                return;
            if (!BeSkill.IsBingo(KBlindRate, 100))
                return;
            List<BeUnit> kEnemyUnitList = FindEnemyUnitAtUnit(m_kBaseUnit, KBlindRadius, false, false, false, true);
            if (kEnemyUnitList.Count <= 0)
                return;
            ShowSkillName();
            // A random enemy within 600 is the center; units friendly to it within
            // m_iAffectRadius, the center included, get blinded.
            BeUnit kEnemy = GetRandomUnit(kEnemyUnitList);
            List<BeUnit> kAffectList = FindFriendUnitAtUnit(kEnemy, m_iAffectRadius, false, false, false, true); // 获取敌方
            for (int i = 0; i < kAffectList.Count; i++)
            {
                kAffectList[i].AddUnitBuff(m_kBaseUnit, KBlindBuff);
            }
        }
    }
}
