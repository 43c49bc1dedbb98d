/*
 * Lets a unit survive one lethal hit as a "ghost" and then blow itself up once a timer runs out.
 * OnAfterHit watches every damage event for a lethal hit on the owner. On the first one it calls
 * Dying, which sets the ghost flags, and UpdateOther then counts ghost time until it kills the
 * unit. Level 2 extends Dying to put a damage-over-time buff on nearby enemies. Levels 3 and 4
 * only lengthen the ghost window.
 */
using System.Collections.Generic;

namespace Logic
{
    internal class UnitSkill_302201 : BeSkill
    {
        /// <summary>
        /// True while the unit is in its ghost window; OnAfterHit pins HP at 1 while it is set.
        /// </summary>
        protected bool _bGhost;
        /// <summary>
        /// Milliseconds spent as a ghost, built up by UpdateOther.
        /// </summary>
        protected int _iGhostTime;
        /// <summary>
        /// Ghost window length in milliseconds; levels 3 and 4 overwrite it in SetBaseUnit.
        /// </summary>
        protected int _iGhostDuration = 1000;
        /// <summary>
        /// Set on the first ghost and never cleared, so a unit can become a ghost only once.
        /// </summary>
        protected bool _bHasBeenGhost;
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 302201);
            // Destroy removes this handler, so the two calls must stay paired.
            DelegateMethod.kDelegateOnUnitAfterDamage += OnAfterHit;
        }

        public override void Destroy()
        {
            DelegateMethod.kDelegateOnUnitAfterDamage -= OnAfterHit;
        }

        protected override void UpdateOther(int iDeltaTime)
        {
            // Nothing runs until Dying has set _bGhost.
            if (_bGhost)
            {
                _iGhostTime += iDeltaTime;
                if (_iGhostTime < _iGhostDuration)
                    return;
                _bGhost = false;
                // The unit is passed as its own killer. With the default 1000 ms window this
                // happens on the first update where the total reaches 1000.
                KillUnit(m_kBaseUnit, m_kBaseUnit);
            }
        }

        protected void OnAfterHit(BeUnit kSrcUnit, BeUnit kTarUnit, int iDamage, int iFlag = 0)
        {
            if (kTarUnit != m_kBaseUnit)
                return;
            // The hit goes on only when it is lethal: CurHp 50 against 80 damage goes on, and
            // CurHp 120 against 80 returns.
            if (m_kBaseUnit.CurHp > iDamage)
                return;
            // 仅在第一次时会给0的生命值，后面。。。
            if (!_bGhost && !_bHasBeenGhost)
                Dying();
            // Dying has just set _bGhost, so the triggering hit also leaves the unit at 1 HP, as
            // does any hit taken during the window.
            if (_bGhost)
                m_kBaseUnit.KAttr.IUnitHp = 1;
        }

        /// <summary>
        /// Virtual so that higher levels can add effects on top of the ghost state; overrides must
        /// call base to set the flags.
        /// </summary>
        protected virtual void Dying()
        {
            // 1. 播放技能特效
            ShowSkillName();
            PlayEffectAtUnit(m_kBaseUnit, m_sEffects[0], 1000, EffectPosition.EP_ORIGIN);
            // 2. 一定时间后自爆
            _bGhost = true;
            _bHasBeenGhost = true;
        }
    }

    // 二级
    internal class UnitSkill_302202 : UnitSkill_302201
    {
        /// <summary>
        /// Buff ID given to each enemy caught by the level-2 death.
        /// </summary>
        protected const int KDamageOfTimeBuff = 3022021;    // 持续伤害
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 302202);
            DelegateMethod.kDelegateOnUnitAfterDamage += OnAfterHit;
        }

        protected override void Dying()
        {
            // The base call goes first so the ghost flags are set before the area effect runs.
            base.Dying();
            ShowSkillName();
            PlayEffectAtPoint(m_kBaseUnit, m_sEffects[1], 3000);
            // 3. 伤害周围敌军
            List<BeUnit> kEnemyList = FindEnemyUnitAtUnit(m_kBaseUnit, m_iAffectRadius, false, false, false, true); // 获取敌方
            // Targets the enemies inside m_iAffectRadius around the owner at the moment it turns
            // ghost.
            for (int i = 0; i < kEnemyList.Count; i++)
            {
                kEnemyList[i].AddUnitBuff(m_kBaseUnit, KDamageOfTimeBuff); // 创建事件
            }
        }
    }

    // 三级
    internal class UnitSkill_302203 : UnitSkill_302202
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 302203);
            DelegateMethod.kDelegateOnUnitAfterDamage += OnAfterHit;
            // Set after InitSkill, so the longer 3000 ms window replaces the 1000 ms default.
            _iGhostDuration = 3000;
        }
    }
    // 四级
    internal class UnitSkill_302204 : UnitSkill_302203
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 302204);
            DelegateMethod.kDelegateOnUnitAfterDamage += OnAfterHit;
            // Level 4 stretches the ghost window to 5000 ms.
            _iGhostDuration = 5000;
        }
    }
}
