/*
 * Implements a melee unit's ability set: a stun slam and, at the top tier, a second stun wave over
 * a rectangle, plus a one-time revive from the second tier on. Each ability is a SkillInfo record
 * holding a cooldown and three callbacks, stored in kSkillDect. ShouldCast picks a ready ability
 * and keeps its key in _eCurrentAbility, and BeginCast and CastSkill then dispatch on that key.
 * The check callbacks report back through the shared _bShouldCast flag and also reset
 * _bIsShakeEffect, so UpdateCasting plays the ground effect once per cast. Each tier's SetBaseUnit
 * builds its own table and hooks instead of calling the parent's.
 */
using System;
using System.Collections.Generic;
using LitJson;
namespace Logic
{
    /// <summary>
    /// 黄忠
    /// --震地：冷却24秒，对攻击范围内的敌人施加眩晕。
    /// </summary>
    class UnitSkill_302001 : BeSkill
    {
        protected const int KStunBuff = 3020011;
        /// <summary>
        /// Set by whichever ShouldX callback ran; ShouldCast reads it and clears it on success, so
        /// it does not carry a true into the next check.
        /// </summary>
        protected bool _bShouldCast = false;
        /// <summary>
        /// Latch that lets UpdateCasting fire the ground effect only once per cast; the check
        /// callbacks clear it whenever they find targets.
        /// </summary>
        protected bool _bIsShakeEffect; 


        /// <summary>
        /// Per-ability state: the cooldown and last cast time use the same clock as m_iTotalTime,
        /// and the three callbacks are the ability's check, start and effect.
        /// </summary>
        protected class SkillInfo
        {
            public int CoolDown { get; set; }                   // 冷却时间
            public int LastCastTime { get; set; }                    // 上次攻击时间
            public Action ShouldCast { get; private set; }    // 进入释放状态
            public Action BeginCast { get; private set; }     // 释放开始
            public Action CastSkill { get; private set; }     // 释放
            public SkillInfo(int iCoolDown,
                             Action kShouldCast,
                             Action kBeginCast,
                             Action kCastSkill)
            {
                CoolDown = iCoolDown;
                // With this start value at m_iTotalTime 0, the test 0 < -1000000 + 24000 is false,
                // so the ability is ready from the first check.
                LastCastTime = -1000000;//保持可以技能可施放；
                ShouldCast = kShouldCast;
                BeginCast = kBeginCast;
                CastSkill = kCastSkill;
            }
        }
        protected enum SkillBuffType
        {
            Shake,
            Wave,
        }

        protected SkillBuffType _eCurrentAbility = SkillBuffType.Shake;
        /// <summary>
        /// Filled only in SetBaseUnit; Dictionary.Add throws on a duplicate key, so each ability
        /// type can be registered once.
        /// </summary>
        protected readonly Dictionary<SkillBuffType, SkillInfo> kSkillDect = new Dictionary<SkillBuffType, SkillInfo>();

        protected override bool ShouldCast()
        {
            foreach (var kv in kSkillDect)
            {
                SkillInfo info = kv.Value;
                // 技能在冷却中
                if (m_iTotalTime < info.LastCastTime + info.CoolDown) continue;
                // Must be set before the callback runs, so that when the check passes BeginCast
                // and CastSkill dispatch to that same ability.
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

        /// <summary>
        /// State time into the cast at which the ground effect is played.
        /// </summary>
        int iShakeEffect = 900;
        protected override void UpdateCasting(int iDeltaTime)
        {
            
            // Plays once per cast at the point m_iCastRange ahead in the unit's facing, the same
            // point CastShake targets; a wave cast also reaches this, since ShouldWave resets the
            // latch too.
            if (m_iStateTime >= iShakeEffect && !_bIsShakeEffect)
            {
                _bIsShakeEffect = true;
                int iWPosX = m_kBaseUnit.PosX + GetUnitDirection(m_kBaseUnit) * m_iCastRange;
                int iWPosZ = m_kBaseUnit.PosZ;
                PlayEffectAtPoint(iWPosX, iWPosZ, m_sEffects[0], 1000, 0);//震下去的时候点地面，参数0(比如上坡减免阶段技能伤害的问题)         
            }
        }

        protected override bool CastSkill()
        {
            kSkillDect[_eCurrentAbility].CastSkill();
            // The cooldown restarts from the moment of the cast, not from when the check passed.
            kSkillDect[_eCurrentAbility].LastCastTime = m_iTotalTime;//重置冷却
            return true;
        }

        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 302001);
            // Only the slam is registered at this tier, so ShouldCast has a single entry to try.
            SkillInfo shake = new SkillInfo(24000, new Action(ShouldShake), new Action(BeginShake), new Action(CastShake));
            kSkillDect.Add(SkillBuffType.Shake, shake);           
        }
        protected void ShouldShake()
        {
            // Only a gate: the hits are searched again around a point in CastShake, so units that
            // leave that area between check and cast are not stunned.
            List<BeUnit> kTargetList = FindEnemyUnitAtUnit(m_kBaseUnit, m_iCastRange, false, false, false, true);
            if (kTargetList.Count > 0)
            {
                _bIsShakeEffect = false;//开始播放震动特效
                _bShouldCast = true;
            }
            else _bShouldCast = false;
        }
        protected void BeginShake()
        {
            PlaySkillAction(UnitActionType.Skill_A);
        }
        protected void CastShake()
        {
            // Targets are centred on the point m_iCastRange ahead, not on the unit, and include
            // only units hostile to m_iBaseCamp within m_iAffectRadius of it.
            int iWPosX = m_kBaseUnit.PosX + GetUnitDirection(m_kBaseUnit) * m_iCastRange;
            int iWPosZ = m_kBaseUnit.PosZ;
            List<BeUnit> kTargetList = FindEnemyUnitAtPoint(iWPosX, iWPosZ, m_iAffectRadius, m_iBaseCamp, false, false, false, true);
            for (int i = 0; i < kTargetList.Count; i++)
            {
                kTargetList[i].AddUnitBuff(m_kBaseUnit, KStunBuff);
            }
        }
        
    }

    class UnitSkill_302002 : UnitSkill_302001
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 302002);
            SkillInfo shake = new SkillInfo(24000, new Action(ShouldShake), new Action(BeginShake), new Action(CastShake));
            kSkillDect.Add(SkillBuffType.Shake, shake);
            // Paired with the removals in Destroy, which detach the handlers when the skill is
            // torn down.
            DelegateMethod.kDelegateUnitDead += OnUnitDead;
            DelegateMethod.kDelegateUnitReborn += OnUnitReborn;
            m_kBaseUnit.KAttr.bCanReborn = true;
        }


        public override void Destroy()
        {
            DelegateMethod.kDelegateUnitDead -= OnUnitDead;
            DelegateMethod.kDelegateUnitReborn -= OnUnitReborn;
        }

        /// <summary>
        /// Share of max HP restored on revive, as an integer percent.
        /// </summary>
        protected int m_iHealthPercent = 10;
        /// <summary>
        /// Set by OnUnitReborn, so only the first death triggers a revive.
        /// </summary>
        protected bool m_bHasReborned = false;

        protected virtual void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID = -1)
        {
            if (kDeadUnit == m_kBaseUnit && !m_bHasReborned)
            {
                // Revives at the place of death; HP is MaxHp * percent / 100 with integer
                // truncation, so MaxHp 2050 at 10 gives 205.
                m_kBaseUnit.SetReborn(3000, m_kBaseUnit.MaxHp * m_iHealthPercent / 100, m_kBaseUnit.PosX, m_kBaseUnit.PosZ, false);
            }
        }

        protected void OnUnitReborn(BeUnit kRebornUnit)
        {
            if(m_kBaseUnit == kRebornUnit) m_bHasReborned = true;
        }
    }

    class UnitSkill_302003 : UnitSkill_302002
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 302003);
            SkillInfo shake = new SkillInfo(24000, new Action(ShouldShake), new Action(BeginShake), new Action(CastShake));
            kSkillDect.Add(SkillBuffType.Shake, shake);
            DelegateMethod.kDelegateUnitDead += OnUnitDead;
            DelegateMethod.kDelegateUnitReborn += OnUnitReborn;
            // Raises the revive share, so MaxHp 2000 now comes back with 460.
            m_iHealthPercent = 23;
            m_kBaseUnit.KAttr.bCanReborn = true;
        }
    }

    class UnitSkill_302004 : UnitSkill_302003
    {
        const int KWaveWidth = 600;
        const int KWaveHeight = 300;
        const int KWaveStunBuff = 3020041;
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 302004);
            SkillInfo shake = new SkillInfo(24000, new Action(ShouldShake), new Action(BeginShake), new Action(CastShake));
            kSkillDect.Add(SkillBuffType.Shake, shake);
            // The wave reuses BeginShake for its animation but has its own check and cast, and a
            // shorter cooldown of 15000.
            SkillInfo wave = new SkillInfo(15000, new Action(ShouldWave), new Action(BeginShake),new Action(CastWave));
            kSkillDect.Add(SkillBuffType.Wave, wave);
            DelegateMethod.kDelegateUnitDead += OnUnitDead;
            DelegateMethod.kDelegateUnitReborn += OnUnitReborn;
            m_iHealthPercent = 23;
            m_kBaseUnit.KAttr.bCanReborn = true;
        }

        void ShouldWave()
        {
            // The rectangle's X is half its width ahead; the expression evaluates as (direction *
            // 600) / 2, so a direction of 1 gives PosX + 300.
            int iWPosX = m_kBaseUnit.PosX + GetUnitDirection(m_kBaseUnit) * KWaveWidth/2;
            int iWPosZ = m_kBaseUnit.PosZ;
            List<BeUnit> kTargetList = FindEnemyInRect(iWPosX, iWPosZ, KWaveWidth, KWaveHeight, m_iBaseCamp, false, false, false, true);
            if (kTargetList.Count > 0)
            {
                _bIsShakeEffect = false;//开始播放震动特效
                _bShouldCast = true;
            }
            else
                _bShouldCast = false;
        }

        void CastWave()
        {
            // Same rectangle as ShouldWave, recomputed from the unit's position at cast time.
            int iWPosX = m_kBaseUnit.PosX + GetUnitDirection(m_kBaseUnit) * KWaveWidth/2;
            int iWPosZ = m_kBaseUnit.PosZ;
            List<BeUnit> kTargetList = FindEnemyInRect(iWPosX, iWPosZ, KWaveWidth,KWaveHeight,m_iBaseCamp, false, false, false, true);
            for(int i= 0; i<kTargetList.Count;i++)
            {
                kTargetList[i].AddUnitBuff(m_kBaseUnit,KWaveStunBuff);
            }
        }
    }
}
