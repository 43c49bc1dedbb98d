/*
 * Gives one friendly unit near the caster a buff, choosing among cooldown-bound entries held in a
 * table keyed by SkillBuffType. Each level's SetBaseUnit fills its own table with SkillInfo
 * entries, each carrying a cooldown, a target check, a start action and a cast action. ShouldCast
 * runs the checks, which report through _bShouldCast and store the chosen ally's id in
 * m_iSkillTarget, while _eCurrentAbility remembers the winning entry. BeginCast and CastSkill then
 * dispatch to that entry, so they rely on ShouldCast having run first, and CastSkill restarts that
 * entry's cooldown.
 */
using System;
using System.Collections.Generic;
using LitJson;
namespace Logic
{
    /// <summary>
    /// 隐刺
    /// --回弹：冷却8秒，为周围一个友军单位施加增益；
    /// </summary>
    class UnitSkill_303001 : BeSkill
    {
        protected bool _bShouldCast = false;
        /// <summary>
        /// One castable entry. CoolDown and LastCastTime use the same clock as m_iTotalTime, so
        /// with 8000 and a cast at 3000 the entry is ready again from 11000.
        /// </summary>
        protected class SkillInfo
        {
            public int CoolDown { get; set; }                   // 冷却时间
            public int LastCastTime { get; set; }                    // 上次攻击时间
            public Action ShouldCast { get; private set; }    // 进入释放状态
            public Action BeginCast { get; private set; }     // 释放开始
            public Action CastSkill { get; private set; }     // 释放
            public SkillInfo(   int iCoolDown,
                                Action kShouldCast,
                                Action kBeginCast,
                                Action kCastSkill)
            {
                CoolDown = iCoolDown;
                // Starting far in the past makes every entry castable at once.
                LastCastTime = -1000000;//保持可以技能可施放；
                ShouldCast = kShouldCast;
                BeginCast = kBeginCast;
                CastSkill = kCastSkill;
            }
        }
        protected enum SkillBuffType
        {
            BOUNCE,
            ATTACKSPEED,
            DODGE,
            EXILE,
        }

        /// <summary>
        /// Written by ShouldCast and read by BeginCast and CastSkill. The key must be in
        /// kSkillDect, since indexing with a missing key throws.
        /// </summary>
        protected SkillBuffType _eCurrentAbility = SkillBuffType.BOUNCE;
        protected readonly Dictionary<SkillBuffType, SkillInfo> kSkillDect = new Dictionary<SkillBuffType, SkillInfo>();
        /// <summary>
        /// A field rather than a const, holding the buff id that CastAttackBuff applies.
        /// </summary>
        protected int iBounceBuff = 3030011;
        protected override bool ShouldCast()
        {
            // Entries are tried in enumeration order. All entries share _bShouldCast and
            // m_iSkillTarget, so only the check that just ran decides the outcome.
            foreach(var kv in kSkillDect)
            {
                SkillInfo info = kv.Value;
                // 技能在冷却中
                if (m_iTotalTime < info.LastCastTime + info.CoolDown) continue;
                _eCurrentAbility = kv.Key;               
                kv.Value.ShouldCast();
                if (_bShouldCast)
                {
                    _bShouldCast = false;
                    return true;
                }
            }
            return false;
        }

        protected override void BeginCast()
        {
            kSkillDect[_eCurrentAbility].BeginCast();
        }

        protected override bool CastSkill()
        {
            kSkillDect[_eCurrentAbility].CastSkill();
            // The cooldown resets even if the cast found its target gone and applied nothing.
            kSkillDect[_eCurrentAbility].LastCastTime = m_iTotalTime;//重置冷却
            return true;
        }

        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 303001);
            // Level one holds only the bounce entry, so ShouldCast can only pick BOUNCE here.
            SkillInfo bounce = new SkillInfo(8000, new Action(ShouldAttackBuff), new Action(BeginAttackBuff), new Action(CastAttackBuff));
            kSkillDect.Add(SkillBuffType.BOUNCE, bounce);
        }

        protected void ShouldAttackBuff()
        {
            // Example: ally A is melee of another type, B is ranged and C is the caster's own
            // type. This check keeps only A, while ShouldAttackSpeedBuff keeps A and B.
            List<BeUnit> kTargetList = FindFriendUnitAtUnit(m_kBaseUnit, m_iCastRange, false, false, false);
            // Iterates backwards so RemoveAt does not shift an element past the loop.
            for (int i = kTargetList.Count-1; i >=0; i--)
            {
                BeUnit target = kTargetList[i];
                // Drops ranged units and units of the caster's own type, leaving only other melee
                // allies.
                if (IsUnitRanged(target) || target.ActGetUnitTypeID() == m_kBaseUnit.ActGetUnitTypeID())
                {
                    kTargetList.RemoveAt(i);
                }
            }
            // Both branches set _bShouldCast, so a stale value from an earlier check cannot decide
            // this one.
            if (kTargetList.Count > 0)
            {
                BeUnit kTarget = GetRandomUnit(kTargetList);
                // Stored by id. The cast looks the unit up again and does nothing if it no longer
                // exists.
                m_iSkillTarget = kTarget.ActGetUnitID();
                _bShouldCast = true;
            }
            else
            {
                _bShouldCast = false;
            }
        }

        protected void BeginAttackBuff()
        {
            // Start action shared by every entry at every level. Only the Attack_A animation plays
            // here, and the buff waits for CastSkill.
            PlaySkillAction(UnitActionType.Attack_A);
        }

        protected void CastAttackBuff()
        {
            // Looked up again by id because the ally may have gone between the check and the cast.
            // If so, nothing is applied.
            BeUnit kTarget = BeSkill.GetUnitByID(m_iSkillTarget);
            if (kTarget == null)
                return;
            kTarget.AddUnitBuff(m_kBaseUnit, iBounceBuff);
        }

    }

    class UnitSkill_303002 : UnitSkill_303001
    {
        protected int KAttackSpeedBuff = 3030021;
        public override void SetBaseUnit(BeUnit kUnit)
        {
            // Builds its own table without calling the base SetBaseUnit. Adding BOUNCE twice to
            // the same dictionary would throw.
            InitSkill(kUnit, 303002);
            SkillInfo bounce = new SkillInfo(8000, new Action(ShouldAttackBuff), new Action(BeginAttackBuff), new Action(CastAttackBuff));
            kSkillDect.Add(SkillBuffType.BOUNCE, bounce);
            // Same 8000 cooldown as bounce but a separate LastCastTime, so casting one does not
            // delay the other.
            SkillInfo attackboost = new SkillInfo(8000, new Action(ShouldAttackSpeedBuff), new Action(BeginAttackBuff), new Action(CastAttackSpeedBuff));
            kSkillDect.Add(SkillBuffType.ATTACKSPEED, attackboost);
        }

        protected void ShouldAttackSpeedBuff()
        {
            List<BeUnit> kTargetList = FindFriendUnitAtUnit(m_kBaseUnit, m_iCastRange, false, false, false);
            for (int i = kTargetList.Count - 1; i >= 0; i--)
            {
                BeUnit target = kTargetList[i];
                // Unlike the bounce check, ranged allies stay eligible; only the caster's own type
                // is dropped.
                if (target.ActGetUnitTypeID() == m_kBaseUnit.ActGetUnitTypeID())
                {
                    kTargetList.RemoveAt(i);
                }
            }
            if (kTargetList.Count > 0)
            {
                // Overwrites m_iSkillTarget. Since ShouldCast stops at the first passing check,
                // the stored id belongs to the entry that wins.
                BeUnit kTarget = GetRandomUnit(kTargetList);
                m_iSkillTarget = kTarget.ActGetUnitID();
                _bShouldCast = true;
            }
            else
            {
                _bShouldCast = false;
            }
        }

        /// <summary>
        /// Mirrors CastAttackBuff with KAttackSpeedBuff, returning early when the stored id no
        /// longer resolves to a unit.
        /// </summary>
        protected void CastAttackSpeedBuff()
        {
            BeUnit kTarget = BeSkill.GetUnitByID(m_iSkillTarget);
            if (kTarget == null)
                return;
            kTarget.AddUnitBuff(m_kBaseUnit, KAttackSpeedBuff);
        }

    }

    class UnitSkill_303003 : UnitSkill_303002
    {
        /// <summary>
        /// Buff id applied by CastDodgeBuff, kept as a field like iBounceBuff.
        /// </summary>
        protected int iDodgeBuff = 3030031;
        public override void SetBaseUnit(BeUnit kUnit)
        {
            // The third level keeps the first two entries and adds DODGE, so up to three entries
            // with separate clocks compete in ShouldCast.
            InitSkill(kUnit, 303003);
            SkillInfo bounce = new SkillInfo(8000, new Action(ShouldAttackBuff), new Action(BeginAttackBuff), new Action(CastAttackBuff));
            kSkillDect.Add(SkillBuffType.BOUNCE, bounce);
            SkillInfo attackboost = new SkillInfo(8000, new Action(ShouldAttackSpeedBuff), new Action(BeginAttackBuff), new Action(CastAttackSpeedBuff));
            kSkillDect.Add(SkillBuffType.ATTACKSPEED, attackboost);
            // Dodge reuses the bounce target rules (no ranged, no own type), with its own 8000
            // cooldown.
            SkillInfo dodge = new SkillInfo(8000, new Action(ShouldAttackBuff), new Action(BeginAttackBuff), new Action(CastDodgeBuff));
            kSkillDect.Add(SkillBuffType.DODGE, dodge);
        }

        protected void CastDodgeBuff()
        {
           BeUnit kTarget = BeSkill.GetUnitByID(m_iSkillTarget);
            if (kTarget == null)
                return;
            kTarget.AddUnitBuff(m_kBaseUnit, iDodgeBuff);
        }

    }
}
