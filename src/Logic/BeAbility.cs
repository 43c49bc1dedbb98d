/********************************************************************
	purpose:	抽象技能类
                技能分为主动技能和被动技能(BeAbilityActive和BeAbility)
                一个技能是Triggle+TargetCondition+n*Behavior
                更加灵活的机制：1个技能由1个Triggle，1个Target和N个行为组成
                      如：单位进Search范围，触发，选定周围damage半径内所有敌方单位，发射子弹.
*********************************************************************/
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Logic
{
	/// <summary>
	/// Base passive ability: a trigger (time interval or event), a target rule and a list of
	/// behaviors driven through READY, CASTING, COOLDOWN and back to READY. The owner calls
	/// TryToCast each frame, calls ChangeToState(CASTING) when it returns true, and calls Update
	/// every frame.
	/// </summary>
	public class BeAbility
	{
        /*-------------------------------------------------------------------
      	 * protected data
		 --------------------------------------------------------------------*/
        protected int           m_iID;
        protected AbilityStyle  m_eStyle;
        protected BeTimeInfo    m_kTimeInfo;
        /// <summary>
        /// Reset to 0 by every ChangeToState, so it measures time spent in the current state; the
        /// cooldown check relies on this.
        /// </summary>
        protected int           m_iStateTime;           // 时间累计计数
        protected BeTriggerInfo m_kTriggerInfo;         // 触发条件
        /// <summary>
        /// Set only by the event handlers below and cleared by Reset. An Event-style ability casts
        /// only after one of them has fired.
        /// </summary>
        protected bool          m_bIsTriggered;         // 是否触发
        protected BeTargetInfo  m_kTargetInfo;          // 目标选择条件(用来做最后目标确认)
        protected BeUnit        m_kCaster;              // 执行技能单位
        protected BeUnit        m_kTarget;				// 目标
        /// <summary>
        /// Cached once in SetCaster and used for target searches, while the event handlers read the
        /// caster's camp live.
        /// </summary>
        protected int           m_iCasterCamp;
        protected BeBaseMap     m_kMap;
        protected AbilityState m_eCurState = AbilityState.READY;
        protected List<BeBehavior>  m_kBehaviors = new List<BeBehavior>();
        /// <summary>
        /// Units, position, damage and skill id captured from the triggering event. The
        /// event-relative centers in GetCenterTarget and GetTargetList read from here.
        /// </summary>
        protected readonly BeEventInfo m_kEventInfo = new BeEventInfo();
        // for Time Triggle type
        protected int m_iLastSearch;

        /*-------------------------------------------------------------------*/
        public BeAbility(int iID, BeTimeInfo kTimeInfo, BeTriggerInfo kTriggerInfo, BeTargetInfo kTargetInfo, params BeBehavior[] kBehaviors)
        {
            m_eStyle = AbilityStyle.Passive;
            m_iID = iID;
            m_kTimeInfo = kTimeInfo;

            m_kTriggerInfo = kTriggerInfo;
            // Event abilities subscribe to the static delegates here; Destroy unsubscribes them.
            if(m_kTriggerInfo.style == BeTriggerStyle.Event)
                AddEventListener(m_kTriggerInfo.triggerEvent);

            m_kTargetInfo = kTargetInfo;
			
            // Behaviors go through the virtual AddBehavior, so each one gets SetAbility(this) and
            // can reach the caster and target.
            for (int i = 0; i < kBehaviors.Length; i++)
            {
                AddBehavior(kBehaviors[i]);
            }           
        }

        /// <summary>
        /// Fills placeholder time, trigger and target settings. BeAbilityActive's constructor runs
        /// this implicitly and then overwrites the id, style and infos; no event listener is added
        /// here.
        /// </summary>
        public BeAbility()
        {
            m_eStyle = AbilityStyle.Passive;
            m_iID = -2;
            m_kTimeInfo = new BeTimeInfo(10 * 60 * 1000, 0, 0);
            m_kTriggerInfo = new BeTriggerInfo(120);
            m_kTargetInfo = new BeTargetInfo(0, BeTargetCenter.CASTER, BeTargetTeam.ENEMY, BeTargetFlag.None, BeTargetRace.SOLDIER, -1);
        }

        #region public : 技能属性

        public int id
        {
            get { return m_iID; }
        }

        public AbilityStyle style
        {
            get { return m_eStyle; }
        }

        public BeUnit caster
        {
            get { return m_kCaster; }
        }

        public BeUnit target
        {
            get { return m_kTarget; }
        }

        public int camp
        {
            get { return m_iCasterCamp; }
        }
     
        /// <summary>
        /// The camp is copied at this moment; a later camp change on the caster does not update
        /// m_iCasterCamp. A null caster leaves the previous camp in place.
        /// </summary>
        public void SetCaster(BeUnit kCaster)
        { 
            m_kCaster = kCaster;
            if(kCaster != null) m_iCasterCamp = kCaster.KAttr.ICamp;
        }

        #endregion

        /// <summary>
        /// The manager polls this to tell when its current active ability has left CASTING.
        /// </summary>
        public bool IsCasting()
        {
            return m_eCurState == AbilityState.CASTING;
        }

        // use to add both static and dynamic behavior
        public virtual void AddBehavior(BeBehavior kBehavior)
        {
            m_kBehaviors.Add(kBehavior);
            kBehavior.SetAbility(this);
        }

        #region Event Deal

        /// <summary>
        /// Only AFTER_HIT, BEFORE_HIT and UNIT_DEAD subscribe anything. With any other event,
        /// nothing in this class sets m_bIsTriggered.
        /// </summary>
        protected void AddEventListener(BeTriggerEvent kEvent)
        {
            switch (kEvent)
            {
                case BeTriggerEvent.AFTER_HIT:
                    DelegateMethod.kDelegateOnUnitAfterDamage += new DelegateMethod.OnUnitAfterDamage(OnAfterHit);
                    break;
                case BeTriggerEvent.BEFORE_HIT:
                    DelegateMethod.kDelegateOnUnitPreDamage += new DelegateMethod.OnUnitPreDamage(OnBeforeHit);
                    break;
                case BeTriggerEvent.UNIT_DEAD:
                    DelegateMethod.kDelegateUnitDead += new DelegateMethod.OnUnitDead(OnUnitDead);
                    break;
                default:
                    break;
            }
        }

        // Called when the caster's unit is cleared; removing a handler never added does nothing.
        public void Destroy()
        {
            // Delegate removal matches on target object and method, so these new wrapper instances
            // remove the handlers added earlier for this ability.
            DelegateMethod.kDelegateOnUnitAfterDamage -= new DelegateMethod.OnUnitAfterDamage(OnAfterHit);
            DelegateMethod.kDelegateOnUnitPreDamage -= new DelegateMethod.OnUnitPreDamage(OnBeforeHit);
            DelegateMethod.kDelegateUnitDead -= new DelegateMethod.OnUnitDead(OnUnitDead);
        }

        #endregion

        /// <summary>
        /// Returns true only from READY when the trigger fired and a center target exists; it does
        /// not change state itself. Example with a Time trigger of interval 120: last search 0 and
        /// total time 130 triggers and stores 130, so the next chance is at 250. The stored time
        /// advances even when no target is found, so the next try waits a full interval again.
        /// </summary>
        public bool TryToCast(int iTotalTime)
        {
            if (m_eCurState != AbilityState.READY) return false;

            bool bTrigger = false;
            switch (m_kTriggerInfo.style)
            {
                case BeTriggerStyle.Time:
                    if (iTotalTime - m_iLastSearch >= m_kTriggerInfo.triggerInterval)
                    {
                        m_iLastSearch = iTotalTime;
                        bTrigger = true;
                    }
                    break;
                case BeTriggerStyle.Event:
                    if (m_bIsTriggered) bTrigger = true;
                    break;
                default:
                    break;
            }

            // A failed attempt calls Reset, which discards a captured event. An event that arrives
            // while no valid target exists is therefore lost rather than kept for a later frame.
            if (!bTrigger || GetCenterTarget() == null)
            {
                Reset();
                return false;
            }

            return true;
        }

        protected virtual void Reset()
        {
            m_bIsTriggered = false;
        }

        /// <summary>
        /// For a passive ability, CASTING lasts a single Update: each behavior gets one Update with
        /// this delta, its return value is ignored, and the ability goes straight to COOLDOWN.
        /// </summary>
        public virtual void Update(int iDeltaTime)
        {
            m_iStateTime += iDeltaTime;

            // 每帧最多更新在delta时间内完成的behavior，不足一帧的部分不计
            switch (m_eCurState)
            {
                case AbilityState.READY:
                    break;
                case AbilityState.CASTING:
                    for (int i = 0; i < m_kBehaviors.Count; i++)
                    {
                        m_kBehaviors[i].Update(iDeltaTime);
                    }

                    ChangeToState(AbilityState.COOLDOWN);
                    Reset();
                    break;
                case AbilityState.COOLDOWN:
                    // The state time restarts at 0 on entering COOLDOWN. With cooldown 3000 and
                    // 100 ms frames, READY returns on the 30th cooldown update.
                    if (m_iStateTime >= m_kTimeInfo.cooldown)
                    {
                        ChangeToState(AbilityState.READY);
                    }
                    break;
            }
        }

        /// <summary>
        /// Resolves the configured center unit and returns null when it is absent. TARGET and POINT
        /// are rejected with an error, and any center not listed also yields null. Otherwise the
        /// first entry of GetTargetList becomes m_kTarget, which the target property exposes to
        /// behaviors.
        /// </summary>
        protected BeUnit GetCenterTarget()
        {
            BeUnit kSearchCenter = null;
            switch (m_kTargetInfo.center)
            {
                case BeTargetCenter.TARGET:
                    Log.Error("BeSkill:中心目标不能为Target");
                    break;
                case BeTargetCenter.CASTER:
                    kSearchCenter = m_kCaster;
                    break;
                case BeTargetCenter.POINT:
                    Log.Error("BeSkill:中心目标不能为Point");
                    break;
                case BeTargetCenter.SRCUNIT:
                    kSearchCenter = m_kEventInfo.kSrcUnit;
                    break;
                case BeTargetCenter.TARUNIT:
                    kSearchCenter = m_kEventInfo.kTarUnit;
                    break;
                case BeTargetCenter.KILLER:
                    kSearchCenter = m_kEventInfo.kKiller;
                    break;
                case BeTargetCenter.VICTIM:
                    kSearchCenter = m_kEventInfo.kVictim;
                    break;
                default:
                    break;
            }

            if (kSearchCenter == null)
               return null;

            List<BeUnit> kResult = GetTargetList(m_kTargetInfo);
            if(kResult.Count <= 0) return null;
            
            m_kTarget = kResult[0];
            return m_kTarget;
        }
        
        // Get TargetList base on TargetInfo
        public List<BeUnit> GetTargetList(BeTargetInfo kTargetInfo)
        {
            List<BeUnit> kResult = new List<BeUnit>();
            int iBaseCollision = 0;
            int iPosX = 0;
            int iPosZ = 0;
            // 目标中心单位
            BeUnit kCenterUnit = null;
            switch (kTargetInfo.center)
            {
                case BeTargetCenter.TARGET:
                    iBaseCollision = m_kTarget.KAttr.kUnitRes.iCollision;
                    iPosX = m_kTarget.PosX;
                    iPosZ = m_kTarget.PosZ;
                    kCenterUnit = m_kTarget;
                    break;
                case BeTargetCenter.CASTER:
                    iBaseCollision = m_kCaster.KAttr.kUnitRes.iCollision;
                    iPosX = m_kCaster.PosX;
                    iPosZ = m_kCaster.PosZ;
                    kCenterUnit = m_kCaster;
                    break;
                case BeTargetCenter.POINT:
                    iBaseCollision = 0;
                    iPosX = m_kEventInfo.iPosX;
                    iPosZ = m_kEventInfo.iPosZ;
                    break;
                case BeTargetCenter.SRCUNIT:
                    iBaseCollision = m_kEventInfo.kSrcUnit.KAttr.kUnitRes.iCollision;
                    iPosX = m_kEventInfo.kSrcUnit.PosX;
                    iPosZ = m_kEventInfo.kSrcUnit.PosZ;
                    kCenterUnit = m_kEventInfo.kSrcUnit;
                    break;
                case BeTargetCenter.TARUNIT:
                    iBaseCollision = m_kEventInfo.kTarUnit.KAttr.kUnitRes.iCollision;
                    iPosX = m_kEventInfo.kTarUnit.PosX;
                    iPosZ = m_kEventInfo.kTarUnit.PosZ;
                    kCenterUnit = m_kEventInfo.kTarUnit;
                    break;
                case BeTargetCenter.KILLER:
                    iBaseCollision = m_kEventInfo.kKiller.KAttr.kUnitRes.iCollision;
                    iPosX = m_kEventInfo.kKiller.PosX;
                    iPosZ = m_kEventInfo.kKiller.PosZ;
                    kCenterUnit = m_kEventInfo.kKiller;
                    break;
                case BeTargetCenter.VICTIM:
                    iBaseCollision = m_kEventInfo.kVictim.KAttr.kUnitRes.iCollision;
                    iPosX = m_kEventInfo.kVictim.PosX;
                    iPosZ = m_kEventInfo.kVictim.PosZ;
                    kCenterUnit = m_kEventInfo.kVictim;
                    break;
                default:
                    break;
            }

            // 配置为单体目标，只添加中心单位，返回
            if (kTargetInfo.radius == 0 && kTargetInfo.number == 1)
            {
                kResult.Add(kCenterUnit); return kResult;
            }

            // 圆形目标，遍历8个分块
            List<BeUnit> kSearchResult = FindUnitList(iPosX, iPosZ, kTargetInfo.radius, iBaseCollision, ConvertTeamToBelong(kTargetInfo.team), m_iCasterCamp, true);
            int iCount = kSearchResult.Count;
            for (int j = 0; j < iCount; j++)
            {
                // if full, break
                if (kTargetInfo.number > 0 && kResult.Count >= kTargetInfo.number)
                {
                    break;
                }

                BeUnit kUnit = kSearchResult[j];
                // unavailable case
                if (kUnit == null || kUnit.IsDead()) continue;

                // Race is used as a bit mask, so a rule may accept several races at once. A unit
                // whose race maps to no set bit is skipped.
                if ((kTargetInfo.race & ConvertRaceToType(kUnit.KAttr.uUnitRace)) == 0) continue;
                // Damaged keeps only units below full HP; Melee keeps only units whose iIsRange is
                // not 1; Ranged keeps only iIsRange 1. Setting both Melee and Ranged rejects every
                // unit.
                if (((int)kTargetInfo.flag & (int)BeTargetFlag.Damaged) > 0 && kUnit.CurHp == kUnit.MaxHp) continue;
                if (((int)kTargetInfo.flag & (int)BeTargetFlag.Melee) > 0 && kUnit.KAttr.kUnitRes.iIsRange == 1) continue;
                if (((int)kTargetInfo.flag & (int)BeTargetFlag.Ranged) > 0 && kUnit.KAttr.kUnitRes.iIsRange != 1) continue;

                kResult.Add(kUnit);
            }
            return kResult;
        }

        /// <summary>
        /// Thin adapter that converts the enums to the ints FindUnitInRange expects.
        /// </summary>
        private static List<BeUnit> FindUnitList(int iPosX, int iPosZ, int iDistance, int iBaseCol, BeSkill.UnitBelong eBelong, int iCamp, bool bIsIncInvincible = true)
        {
            return BeSkill.FindUnitInRange(iPosX, iPosZ, iDistance, iBaseCol, (int)eBelong, iCamp, (int)BeSkill.UnitBelongColor.UC_ALL, bIsIncInvincible);
        }

        /// <summary>
        /// Any race not listed is treated as SOLDIER, so it passes a SOLDIER-only race mask.
        /// </summary>
        private static BeTargetRace ConvertRaceToType(UnitRaceType race)
        {
            switch (race)
            {
                case UnitRaceType.U_Ani:
                    return BeTargetRace.SOLDIER;
                case UnitRaceType.U_Boss:
                    return BeTargetRace.BOSS;
                case UnitRaceType.U_Building:
                    return BeTargetRace.BUILDING;
                case UnitRaceType.U_Hero:
                    return BeTargetRace.HERO;
                default:
                    return BeTargetRace.SOLDIER;
            }
        }
        
        /// <summary>
        /// Only FRIENDLY maps to friends; every other team value searches enemies.
        /// </summary>
        private static BeSkill.UnitBelong ConvertTeamToBelong(BeTargetTeam team)
        {
            switch (team)
            {
                case BeTargetTeam.ENEMY:
                    return BeSkill.UnitBelong.UB_ENEMY;
                case BeTargetTeam.FRIENDLY:
                    return BeSkill.UnitBelong.UB_FRIEND;
                default:
                    return BeSkill.UnitBelong.UB_ENEMY;
            }
        }

        /// <summary>
        /// Restarting m_iStateTime here is what makes cooldown and cast timing count from the
        /// moment a state is entered.
        /// </summary>
        public virtual void ChangeToState(AbilityState eState)
        {
            m_eCurState = eState;
            m_iStateTime = 0;
        }

        #region Event deal

        /// <summary>
        /// Subscribed to a static delegate, so it runs for every unit's pre-damage event, not just
        /// the caster's. It records only while READY and not already triggered. Centers outside the
        /// four cases below apply no filter, so for example a CASTER-centered ability triggers on
        /// any hit anywhere.
        /// </summary>
        private void OnBeforeHit(BeUnit kSrcUnit, BeUnit kTarUnit, int iDamage, int iFlag = 0)
        {
            // 冷却完毕时才能按条件触发
            if (m_eCurState != AbilityState.READY) return;

            int iMyCamp = m_kCaster.KAttr.ICamp;
            int iSrcCamp = kSrcUnit != null ? kSrcUnit.KAttr.ICamp : -1;
            int iTarCamp = kTarUnit != null ? kTarUnit.KAttr.ICamp : -1;
            switch (m_kTargetInfo.center)
            {
                //加别人的技能
                case BeTargetCenter.SRCUNIT:
                    if (kSrcUnit != m_kCaster) return;
                    break;
                case BeTargetCenter.TARUNIT:
                    if (kTarUnit != m_kCaster) return;
                    break;
                case BeTargetCenter.OTHERSRC:
                    // With FRIENDLY the source must share the caster's camp and not be the caster;
                    // with ENEMY it must be in another camp. A null source is given camp -1 for
                    // this comparison.
                    if (
                        !((m_kTargetInfo.team == BeTargetTeam.FRIENDLY && iSrcCamp == iMyCamp && kSrcUnit != m_kCaster)
                          || (m_kTargetInfo.team == BeTargetTeam.ENEMY && iSrcCamp != iMyCamp && kSrcUnit != m_kCaster)))
                        return;
                    break;
                case BeTargetCenter.OTHERTAR:
                    if (
                        !((m_kTargetInfo.team == BeTargetTeam.FRIENDLY && iTarCamp == iMyCamp && kTarUnit != m_kCaster)
                        || (m_kTargetInfo.team == BeTargetTeam.ENEMY && iTarCamp != iMyCamp && kTarUnit != m_kCaster)))
                        return;
                    break;
            }

            // The first qualifying event wins until Reset clears the flag; later events are only
            // logged.
            if (m_bIsTriggered)
            {
                Log.Debug("BeSkill:已经触发了OnBeforeHit");
            }
            else
            {
                m_kEventInfo.kSrcUnit = kSrcUnit;
                m_kEventInfo.kTarUnit = kTarUnit;
                m_kEventInfo.iDamageValue = iDamage;
                m_kEventInfo.iDamageFlag = iFlag;
                m_bIsTriggered = true;
            }
        }

        /// <summary>
        /// Same filtering and capture as OnBeforeHit, driven by the after-damage delegate.
        /// </summary>
        private void OnAfterHit(BeUnit kSrcUnit, BeUnit kTarUnit, int iDamage, int iFlag = 0)
        {
            // 冷却完毕时才能按条件触发
            if (m_eCurState != AbilityState.READY) return;

            int iMyCamp = m_kCaster.KAttr.ICamp;
            int iSrcCamp = kSrcUnit != null ? kSrcUnit.KAttr.ICamp : -1;
            int iTarCamp = kTarUnit != null ? kTarUnit.KAttr.ICamp : -1;
            switch (m_kTargetInfo.center)
            {
                //加别人的技能
                case BeTargetCenter.SRCUNIT:
                    if (kSrcUnit != m_kCaster) return;
                    break;
                case BeTargetCenter.TARUNIT:
                    if (kTarUnit != m_kCaster) return;
                    break;
                case BeTargetCenter.OTHERSRC:
                    if (
                        !((m_kTargetInfo.team == BeTargetTeam.FRIENDLY && iSrcCamp == iMyCamp && kSrcUnit != m_kCaster)
                          || (m_kTargetInfo.team == BeTargetTeam.ENEMY && iSrcCamp != iMyCamp && kSrcUnit != m_kCaster)))
                        return;
                    break;
                case BeTargetCenter.OTHERTAR:
                    if (
                        !((m_kTargetInfo.team == BeTargetTeam.FRIENDLY && iTarCamp == iMyCamp && kTarUnit != m_kCaster)
                        || (m_kTargetInfo.team == BeTargetTeam.ENEMY && iTarCamp != iMyCamp && kTarUnit != m_kCaster)))
                        return;
                    break;
            }
            
            if (m_bIsTriggered)
            {
                Log.Debug("BeSkill:已经触发了OnAfterHit");
            }
            else
            {
                m_kEventInfo.kSrcUnit = kSrcUnit;
                m_kEventInfo.kTarUnit = kTarUnit;
                m_kEventInfo.iDamageValue = iDamage;
                m_kEventInfo.iDamageFlag = iFlag;
                m_bIsTriggered = true;
            }
        }

        /// <summary>
        /// Checks the triggered flag before filtering, unlike the hit handlers. On a match it
        /// stores killer, victim and skill id but leaves the source and target units from earlier
        /// events untouched.
        /// </summary>
        private void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID = -1)
        {
            // 冷却完毕时才能按条件触发
            if (m_eCurState != AbilityState.READY) return;
            if (m_bIsTriggered)
            {
                Log.Debug("BeSkill:已经触发了OnUnitDead");
                return;
            }

            int iMyCamp = m_kCaster.KAttr.ICamp;
            int iKillCamp = kKillerUnit.KAttr.ICamp;
            int iDeadCamp = kDeadUnit.KAttr.ICamp;
            switch (m_kTargetInfo.center)
            {
                //加别人的技能
                case BeTargetCenter.KILLER:
                    if (kKillerUnit != m_kCaster) return;
                    break;
                case BeTargetCenter.VICTIM:
                    if (kDeadUnit != m_kCaster) return;
                    break;
                case BeTargetCenter.OTHERKIL:
                    if (!(
                        (m_kTargetInfo.team == BeTargetTeam.FRIENDLY && iKillCamp == iMyCamp && kKillerUnit != m_kCaster)
                        || (m_kTargetInfo.team == BeTargetTeam.ENEMY && iKillCamp != iMyCamp && kKillerUnit != m_kCaster)))
                        return;
                    break;
                case BeTargetCenter.OTHERVIC:
                    if (!(
                        (m_kTargetInfo.team == BeTargetTeam.FRIENDLY && iDeadCamp == iMyCamp && kDeadUnit != m_kCaster)
                        || (m_kTargetInfo.team == BeTargetTeam.ENEMY && iDeadCamp != iMyCamp && kDeadUnit != m_kCaster)))
                        return;
                    break;
            }

            m_kEventInfo.kKiller = kKillerUnit;
            m_kEventInfo.kVictim = kDeadUnit;
            m_kEventInfo.iSkillId = iSkillTypeID;
            m_bIsTriggered = true;
        }
        #endregion
	}
}
