/*
 * Pays gold to the owner's player on a timer. Higher levels hook damage and death events: level 2
 * stacks HP-loss buffs on animals and summons hit by the owner. Level 3 also slows the attack of
 * anyone who hits the owner. Level 4 also pays a small bounty for each death outside the owner's
 * camp. Every payout goes through AddMoney, which shows the skill, plays an effect, credits the
 * player and notifies the UI.
 */
using System;
using UnityEngine;

namespace Logic
{
    internal class UnitSkill_302501 : BeSkill
    {
        private const int KGoldInterval = 8000;
        private const int KGoldNumber = 5;
        int _iGoldTime;
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 302501);
        }

        protected override void UpdateOther(int iDeltaTime)
        {
            // The comparison is strict, so the payout comes on the first update after 8000 ms, and
            // the excess carries over to the next cycle.
            _iGoldTime += iDeltaTime;
            if (_iGoldTime > KGoldInterval)
            {
                _iGoldTime -= KGoldInterval;
                AddMoney(m_kBaseUnit, KGoldNumber);
            }
        }

        /// <summary>
        /// The player is credited by the owner's index, while the UI entry uses kUnit's player and
        /// unit ID; every call in these classes passes the owner as kUnit.
        /// </summary>
        protected override void AddMoney(BeUnit kUnit, int iMoney)
        {
            ShowSkillName();
            PlayEffectAtPoint(kUnit.PosX, kUnit.PosZ, m_sEffectFrom, 1500);
            BeMain.KLogicMain.AddPlayerMoney(m_kBaseUnit.KAttr.iPlayerIndex, iMoney);
            BeMain.KIClientUIComponents.AddGoldAction(iMoney, kUnit.KAttr.iPlayerIndex, kUnit.KAttr.iUnitID, null);
        }
    }

    // 二级
    internal class UnitSkill_302502 : UnitSkill_302501
    {
        private const int KHealthDecreaseBuff = 3025021; // 生命减少
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 302502);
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
            // Only targets of race U_Ani or U_Summoned are affected.
            if(kTarUnit.KAttr.uUnitRace != UnitRaceType.U_Ani && kTarUnit.KAttr.uUnitRace != UnitRaceType.U_Summoned)
                return;
            // Both percentages use the target's base max HP, so bonus max HP counts as missing HP.
            // Example: base 1000, MaxHp 1200, CurHp 900 gives 120 − 90 = 30 buffs.
            int iCurHpPercent = 100*kTarUnit.CurHp/kTarUnit.KAttr.iUnitBaseMaxHp;
            int iMaxHpPercent = 100*kTarUnit.MaxHp/kTarUnit.KAttr.iUnitBaseMaxHp;
            // Clamped at 0 so a target above its max adds no buffs; integer division truncates
            // each percentage first.
            int iCount = Math.Max(0, iMaxHpPercent - iCurHpPercent);
            for (int i = 0; i < iCount; i++)
            {
                kTarUnit.AddUnitBuff(m_kBaseUnit, KHealthDecreaseBuff);
            }
        }
    }

    // 三级
    internal class UnitSkill_302503 : UnitSkill_302502
    {
        private const int KAttackSlowBuff = 3025031; // 攻击减速状态
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 302503);
            DelegateMethod.kDelegateOnUnitAfterDamage += OnAfterHit;
        }

        protected override void OnAfterHit(BeUnit kSrcUnit, BeUnit kTarUnit, int iDamage, int iFlag=0)
        {
            // The base call runs first and returns only from itself, so the reflected slow below
            // is still checked on every event.
            base.OnAfterHit(kSrcUnit, kTarUnit, iDamage, iFlag);
            if (kTarUnit != m_kBaseUnit)
                return;
            // Slows whoever hit the owner, when that attacker is known.
            if (kSrcUnit != null)
                kSrcUnit.AddUnitBuff(m_kBaseUnit, KAttackSlowBuff);
        }
    }

    // 四级
    internal class UnitSkill_302504 : UnitSkill_302503
    {
        private const int KDeadGold = 3;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 302504);
            DelegateMethod.kDelegateOnUnitAfterDamage += OnAfterHit;
            // Both handlers are registered here, and the Destroy below removes both.
            DelegateMethod.kDelegateUnitDead += OnUnitDead;
        }

        public override void Destroy()
        {
            DelegateMethod.kDelegateOnUnitAfterDamage -= OnAfterHit;
            DelegateMethod.kDelegateUnitDead -= OnUnitDead;
        }

        protected virtual void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID = -1)
        {
            // Any death whose camp differs from the owner's pays KDeadGold, whoever the killer is.
            if (kDeadUnit.KAttr.ICamp == m_iBaseCamp)
                return;
            AddMoney(m_kBaseUnit, KDeadGold);
        }
    }
}
