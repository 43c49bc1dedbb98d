/*
 * Runs a skill as a per-frame state machine: Update adds elapsed time, then dispatches to OnReady,
 * OnCasting or OnUnusable, which move the skill READY -> CASTING -> UNUSABLE -> READY through
 * ChangeToState. Subclasses override the hook methods (ShouldCast, BeginCast, CastSkill, EndCast,
 * UpdateCasting, UpdateOther) to define behaviour, and the table row set by SetRes or looked up in
 * InitSkill supplies the timings, damage and effect names. Static search helpers collect living
 * units around a point or a unit through one shared index buffer. Protected helpers play effects,
 * deal damage, heal, add buffs, create or kill units, and track per-camp targeted units on the
 * map. InitSkill must run before Update does anything.
 */
using System;
using System.Collections.Generic;

namespace Logic
{
    public class BeSkill
    {
        #region data/enum
        /// <summary>
        /// State of the cycle; m_iStateTime counts from the moment the skill entered the current
        /// value.
        /// </summary>
        public enum SkillState
        {
            SS_READY = 0,
            SS_CASTING,
            SS_UNUSABLE
        }

        /// <summary>
        /// Passed as an int to the path finder's searches to pick enemies or friends relative to
        /// the given camp.
        /// </summary>
        [Flags]
        public enum UnitBelong
        {
            UB_ENEMY = 1,
            UB_FRIEND = 2,
        };

        /// <summary>
        /// Bit flags OR-ed together by the FindEnemy and FindFriend helpers; for example hero plus
        /// boss gives 1 | 4 = 5, and all false gives 0.
        /// </summary>
        [Flags]
        public enum UnitInclude
        {
            UI_IncludeHero = 1,
            UI_IncludeBuilding = 2,
            UI_IncludeBoss = 4,
        };

        public enum UnitBelongColor
        {
            /// <summary>
            /// Combines all three include flags into one value.
            /// </summary>
            UC_ALL = UnitInclude.UI_IncludeHero | UnitInclude.UI_IncludeBuilding | UnitInclude.UI_IncludeBoss,
        };

        /// <summary>
        /// Buff ID added to the caster while the skill is in SS_CASTING and removed when it leaves,
        /// see SetUnitCasting.
        /// </summary>
        private const int BUFID_BBS_USE_SKILL = 6;

        //data
        protected Table.Skill kSkillRes = null;
        /// <summary>
        /// Changed only through ChangeToState so that m_iStateTime and the casting buff stay in
        /// step with it.
        /// </summary>
        protected SkillState m_eSkillState = SkillState.SS_READY;
        /// <summary>
        /// Set only at the end of InitSkill; until then Update returns at once and the skill never
        /// advances.
        /// </summary>
        private bool        m_bIsReady;             //是否已经准备施法的标志
        /// <summary>
        /// Reset to 0 on every state change; each of ShouldUnusable, ShouldReady and the cast point
        /// compares against it.
        /// </summary>
        protected int		m_iStateTime;			//抵达当前状态的计时
        public int			m_iTotalTime;			//总共计时
        /// <summary>
        /// Loaded from the table's iSkillEnterCdTime; casting ends once state time exceeds it.
        /// </summary>
        public int			m_iCastTime;			//施法时间,过了此时间后开始施法,等待施法环节.免中间计算
        /// <summary>
        /// When state time in SS_CASTING reaches this value, CastSkill is called once.
        /// </summary>
        protected int		m_iCastPoint;			//施法点时间,只在施法过程中计时.此环节过后真正开始施法,免中间计算
        public int			m_iCooldownTime;		//技能冷却时间
        /// <summary>
        /// Guards CastSkill so it fires at most once per casting phase; cleared whenever casting
        /// ends or fails.
        /// </summary>
        protected bool		m_bIsCasted;			//是否已经施法了的标志
        /// <summary>
        /// Default value is true.
        /// </summary>
        protected bool		m_bCooldown = true;		//技能不使用时是否冷却
        protected BeUnit	m_kBaseUnit;			//施法的BeUnit, 
        protected BeBaseMap m_kSkillMap;
        protected int		m_iBaseCamp;			//施法的阵营
        public int			m_iSkillTypeID;			//技能的类型ID

        protected int       m_iDamageType = 1;      //伤害的类型，物理还是魔法
        /// <summary>
        /// Subclasses store the ID they target here.
        /// </summary>
        protected long		m_iSkillTarget;			//技能的目标ID,当某些技能是加到某个目标上时使用
        protected int		m_iSkillTargetTypeID;	//技能目标类型ID,有些技能的作用目标是有规定的.

        protected int		m_iDamageValue;			//技能的冲击值
        protected int		m_iDamageBase;			//技能的基础伤害值
        protected int		m_iCastRange;			//施法距离范围
        protected int		m_iAffectRadius;		//影响范围半径
        protected int		m_iActionTime;			//动作时间

        protected string m_sName;					//name
        protected string m_sEffectFrom = "";		//施放者特效
        protected string m_sEffectTo = "";			//受击者特效
        protected string m_sEffectHeal = "UB04_hit01";	//治疗特效
        /// <summary>
        /// Holds every comma-separated piece of the table's effect string; the first two also go to
        /// m_sEffectFrom and m_sEffectTo.
        /// </summary>
        protected string[] m_sEffects;

        protected int m_iMissileSpeed;              //投射物速度
        protected int m_iMissileHeight;             //投射物高度
        protected string m_sMissileEffect = "";     //投射物特效
        #endregion data/enum

        #region 属性
        /// <summary>
        /// Read-only view of the current state for outside callers.
        /// </summary>
        public SkillState eSkillState { get { return m_eSkillState; } }
        #endregion

        //技能本身的信息-------------------------------------------------------------
        public virtual bool IsMagicInPersistent()
        {
            // The base skill returns false; subclasses may override it.
            return false;
        }

        public virtual void SetBaseUnit(BeUnit kUnit)
        {
        }

        public BeUnit GetBaseUnit()
        {
            return m_kBaseUnit;
        }

        //virtual functions-----------------------------------------------------------
        public virtual void Destroy() { }

        #region 技能的特殊行为定义
        /// <summary>
        /// Copies the table row into the fields, binds the caster and map, and finally marks the
        /// skill ready. A row set by SetRes wins; otherwise the row is looked up by iType. The
        /// caster's camp is read only when kUnit is not null.
        /// </summary>
        protected virtual void InitSkill(BeUnit kUnit, int iType)
        {
            // With a row set, iType is ignored and the row's own type ID is used.
            m_iSkillTypeID = (kSkillRes == null) ? iType : kSkillRes.iSkillTypeID;

            // Uses the row from SetRes if there is one, otherwise the static table entry for the
            // type ID just chosen.
            Table.Skill res = kSkillRes ?? Logic.StaticData.KSkillTableInfo.Get(m_iSkillTypeID);
            m_iCastTime = res.iSkillEnterCdTime;
            m_iCastPoint = res.iCastPoint;
            m_iCooldownTime = res.iSkillCdTime;
            m_iActionTime = res.iSkillActionTime;

            m_iDamageType = res.iSkillDamageType;
            m_iDamageValue = res.iSkillDamageNum;
            m_iDamageBase = res.iSkillDamageComm;
            m_iCastRange = res.iSkillSpellDis;
            m_iAffectRadius = res.iSkillScope;

            // Full-width commas are turned into ASCII commas first, so "a，b" splits into "a" and
            // "b", the same as "a,b".
            res.sSkillEffect = res.sSkillEffect.Replace("，", ",");
            m_sEffects = res.sSkillEffect.Split(',');
            // A string without a comma yields a single piece, leaving the target effect empty.
            m_sEffectFrom = m_sEffects.Length > 0 ? m_sEffects[0] : "";
            m_sEffectTo = m_sEffects.Length > 1 ? m_sEffects[1] : "";
            m_sMissileEffect = res.sSkillMissile;

            m_iMissileSpeed = res.iSkillMissileSpeed;
            m_iMissileHeight = res.iSKillMissileHeight;

            m_sName = res.sSkillName;
            if (kUnit != null)
                m_iBaseCamp = kUnit.ActGetUnitBelong();
            m_kBaseUnit = kUnit;
            // The map is taken from the global logic main and is used by the target-list helpers.
            m_kSkillMap = BeMain.KLogicMain.BaseMap;

            // Set last so that Update stays inert until every field above is loaded.
            m_bIsReady = true;
        }

        /** 公共Update，通过状态机的OnXXX和用户自定义方法执行地图和Buff的判定来判断技能施法流程
         * //注意状态迁移的时候不能直接调用Update或任何流程的方法，不然容易出现递归调用
         * 迁移的时候也不能修改其他对象
         * **/
        /*对外的Update--------------------------------------------------------------------
        * 此方法仅在使用状态机模式的技能中使用，有若干状态，根据状态处理其他流程
        * 基本状态：冷却、施法、进行cd
        * 每个状态中有相应的执行方法，不同的技能不同
        */
        public virtual void Update(int iDeltaTime)
        {
            // InitSkill has not run yet, so no time is added and no state is processed.
            if (!m_bIsReady)
                return;
            // Time is added before the state handler runs, so the handler sees this frame's delta
            // already counted.
            AddSkillTime(iDeltaTime);
            switch (m_eSkillState)
            {
                case SkillState.SS_READY: //准备状态，判断是否能施法,施法时需要的范围和其他判断也在这里进入施法状态
                    OnReady(iDeltaTime);
                    break;
                case SkillState.SS_CASTING://施法状态，处理施法时候的流程
                    OnCasting(iDeltaTime);
                    break;
                case SkillState.SS_UNUSABLE://冷却状态，countdown，计时
                    OnUnusable(iDeltaTime);
                    break;
            }

            // Runs every frame after the state handler, whatever the state.
            UpdateOther(iDeltaTime);
        }

        /** 准备施法，判断是否死亡，跟随等，主要判断是否进入下一个状态**/
        protected virtual void OnReady(int iDeltaTime)
        {
            if (Interrupted())
                return;

            //进入施法状态
            if (ShouldCast())
            {
                // The state change comes before BeginCast, so the casting buff is already on the
                // caster and state time is 0 when BeginCast runs.
                ChangeToState(SkillState.SS_CASTING);
                // With the defaults, ShouldCast always returns true, so an idle skill enters
                // casting on the first non-interrupted frame.
                BeginCast(); //设置正在施法
            }
        }

        /*施法状态，处理施法流程
        */
        protected virtual void OnCasting(int iDeltaTime)
        {
            //被控制，打断施法
            if (Interrupted())
            {
                // An interrupt during casting goes straight to cooldown. EndCast is not called,
                // and m_bIsCasted is reset here.
                m_bIsCasted = false;
                ChangeToState(SkillState.SS_UNUSABLE);
            }
            else
            {
                // Called every casting frame before the cast-point check, whether or not CastSkill
                // has fired.
                UpdateCasting(iDeltaTime);
                //到达施法点，判断是否施法，未施法则进入准备状态
                if (!m_bIsCasted && m_iStateTime >= m_iCastPoint)
                {
                    // Set before CastSkill is called, so CastSkill sees the skill as already cast.
                    // Example with cast point 300 and 100 ms frames: state time is 100, 200, then
                    // 300 on the third casting frame, and the cast fires.
                    m_bIsCasted = true;
                    // A false return makes the whole cast count as not done, and the skill falls
                    // back to READY with state time 0.
                    if (!CastSkill())
                    {
                        // After a failed cast the state time is 0, so the ShouldUnusable check
                        // below is false for any cast time of 0 or more and the skill stays READY.
                        m_bIsCasted = false;
                        ChangeToState(SkillState.SS_READY);
                    }
                }

                // Example with cast time 800 and 100 ms frames: 800 is not > 800, so casting ends
                // on the frame where state time reaches 900.
                if (ShouldUnusable())
                {
                    m_bIsCasted = false;
                    EndCast(); //设置不在施法
                    // Marks the caster as having just used a skill; this is done only on normal
                    // completion, not on interrupt.
                    m_kBaseUnit.JustInSKill = true;
                    ChangeToState(SkillState.SS_UNUSABLE);
                }
            }
        }

        /// <summary>
        /// Hook called once when casting completes normally; the base does nothing.
        /// </summary>
        protected virtual void EndCast()
        {
        }

        /** 开始施法，需要填写，比如播放特效，道具，物理计算，mp消耗，扣mp等...**/
        protected virtual void BeginCast()
        {
        }

        /// <summary>
        /// Hook that performs the skill at the cast point; returning false sends the skill back to
        /// READY without cooldown.
        /// </summary>
        protected virtual bool CastSkill()
        {
            return true;
        }

        /// <summary>
        /// While interrupted, the cooldown timer still advances through AddSkillTime, but no
        /// transition happens that frame.
        /// </summary>
        protected virtual void OnUnusable(int iDeltaTime)
        {
            if (Interrupted())
                return;
            if (ShouldReady())
            {
                ChangeToState(SkillState.SS_READY);
            }
        }

        /** Skill被中断施法的时候执行，比如被击晕**/
        protected virtual bool Interrupted()
        {
            // True while the caster is stunned or has the status that forbids skills; each state
            // handler checks this first.
            return m_kBaseUnit.HasStatus(BeBufferStatus.BBS_STUN)
                || m_kBaseUnit.HasStatus(BeBufferStatus.BBS_CANNOT_SKILL);
        }

        /** 计时，所有技能需执行，放在了Update中，添加技能的所有相关计时 **/
        protected virtual void AddSkillTime(int iDeltaTime)
        {
            // m_iTotalTime is never reset here, so it counts across all states since the skill
            // started updating.
            m_iStateTime += iDeltaTime;
            m_iTotalTime += iDeltaTime;
        }

        /** 判断是否能进入施法状态，有需求，判断规则也需制定 **/
        protected virtual bool ShouldCast()
        {
            // Hook deciding when READY turns into CASTING; the base always allows it.
            return true;
        }

        //判断施法是否结束,决定进入cd
        protected virtual bool ShouldUnusable()
        {
            // Strictly greater, so casting lasts one frame past a state time equal to the cast
            // time.
            return m_iStateTime > m_iCastTime;
        }

        //判断cd是否结束,决定回到统一准备状态
        protected virtual bool ShouldReady()
        {
            // Example with cooldown 2000 and 100 ms frames: the skill returns to READY when state
            // time reaches 2100.
            return m_iStateTime > m_iCooldownTime;
        }

        /// <summary>
        /// Hook run each casting frame before the cast-point check; the base does nothing.
        /// </summary>
        protected virtual void UpdateCasting(int iDeltaTime)
        {
        }

        /** 每帧调用的更新方法，主要执行技能中移动，buff，即时持续判定等**/
        protected virtual void UpdateOther(int iDeltaTime)
        {
        }

        /** 状态迁移方法，所有状态切换通过次方法，方便计时 **/
        protected virtual void ChangeToState(SkillState state)
        {
            // Every transition goes through here, so state, timer and casting buff change
            // together.
            m_eSkillState = state;
            // The new state always starts counting from 0, which every Should... check depends on.
            m_iStateTime = 0;
            // Adds the casting buff only on entering SS_CASTING and removes it on entering any
            // other state.
            SetUnitCasting(state == SkillState.SS_CASTING);
        }

        /// <summary>
        /// Adds or removes BUFID_BBS_USE_SKILL on the caster, with the caster itself as buff
        /// source.
        /// </summary>
        protected void SetUnitCasting(bool bCast)
        {
            //设置正在施法BUFF
            if (bCast)
            {
                m_kBaseUnit.AddUnitBuff(m_kBaseUnit, BUFID_BBS_USE_SKILL);
            }
            else
            {
                m_kBaseUnit.DelUnitBuff(BUFID_BBS_USE_SKILL, null);
            }
        }
        #endregion 技能的特殊行为定义

        //共同的内部类-------------------------------------------------------------------
        #region 一些查找判断的方法
        //找出某区域内的的满足条件的单位
        private static int[] s_kFindUnitArray = new int[1024];
        //中心点，宽，高，所属（友，敌），类型(英雄，建筑...), 包括可以查找无敌单位
        public static List<BeUnit> FindUnitInRect(int iCenterX, int iCenterZ, int iWidth, int iHeight,  
            int iUnitBelong, int iCamp, int iUnitInclude, bool bIsIncInvincible = true)
        {
            // The shared 1024-entry static buffer receives the found unit indices, with its length
            // as the cap; its contents hold only until the next find call, so the results are
            // copied into a new list at once.
            int iFindCount = BeMain.KIPathFinder.FindUnitInRect(
                s_kFindUnitArray, s_kFindUnitArray.Length, iCenterX, 
                iCenterZ, iWidth, iHeight, iUnitBelong, iCamp, iUnitInclude);
            // Turns the indices into unit objects, dropping dead ones and optionally invincible
            // ones.
            return GetFindUnitListFromUnitIdxArray(iFindCount, bIsIncInvincible);
        }

        //中心点圆圈，半径，阵营，类型(包括是否敌，友，类型等)，当前阵营, 包括可以查找无敌单位
        public static List<BeUnit> FindUnitInRange(int iPosX, int iPosZ, int iDis, int iBaseCol, 
            int iUnitBelong, int iCamp, int iUnitInclude, bool bIsIncInvincible = true)
        {
            // Same as FindUnitInRect but with a circle of radius iDis; iBaseCol is passed through
            // as the searcher's own size, 0 for point searches.
            int iFindCount = BeMain.KIPathFinder.FindUnitInRange(
                s_kFindUnitArray, s_kFindUnitArray.Length, iPosX, iPosZ, iDis, iBaseCol, 
                iUnitBelong, iCamp, iUnitInclude);
            return GetFindUnitListFromUnitIdxArray(iFindCount, bIsIncInvincible);
        }

        /// <summary>
        /// Finds the selected units id, get their bean and add to the list
        /// </summary>
        private static List<BeUnit> GetFindUnitListFromUnitIdxArray(int iFindCount, bool bIsIncInvincible)
        {
            // A new list is built on each call, so callers may keep or change it freely.
            List<BeUnit> kResultList	= new List<BeUnit>();
            for (int iIndex = 0; iIndex < iFindCount; ++iIndex)
            {
                BeUnit pkUnit = BeMain.KLogicMain.ActGetUnitByIdx(s_kFindUnitArray[iIndex]);
                // Indices that no longer resolve to a unit, or resolve to a dead one, are skipped.
                if (pkUnit == null || pkUnit.IsDead())
                    continue;
                // Invincible units are dropped only when the caller asks to exclude them; by
                // default they are kept.
                if(!bIsIncInvincible && pkUnit.HasStatus(BeBufferStatus.BBS_INVINCIBLE))
                    continue;
                kResultList.Add(pkUnit);
            }
            return kResultList;
        }

        /// <summary>
        /// Finds the enemy unit in rect, build, hero, boss type is optional
        /// </summary>
        public static List<BeUnit> FindEnemyInRect(int iCenterX, int iCenterZ, int iWidth, int iHeight, 
            int iCamp, bool bIsIncludeHero = false, bool bIsIncludeBuilding = false, bool bIsIncludeBoss = false, bool bIsIncInvincible = true)
        {
            // Builds the include mask from the three booleans; passing none of them sends a mask
            // of 0.
            UnitInclude kInclude = 0;
            kInclude |= bIsIncludeHero ? UnitInclude.UI_IncludeHero : 0;
            kInclude |= bIsIncludeBuilding ? UnitInclude.UI_IncludeBuilding : 0;
            kInclude |= bIsIncludeBoss ? UnitInclude.UI_IncludeBoss : 0;

            return FindUnitInRect(iCenterX, iCenterZ, iWidth, iHeight, (int)UnitBelong.UB_ENEMY, 
                iCamp, (int)kInclude, bIsIncInvincible);
        }

        /// <summary>
        /// Finds the enemy unit at point, build, hero, boss type is optional
        /// </summary>
        public static List<BeUnit> FindEnemyUnitAtPoint(int iPosX, int iPosZ, int iDis, 
            int iCamp, bool bIsIncludeHero = false, bool bIsIncludeBuilding = false, bool bIsIncludeBoss = false, bool bIsIncInvincible = true)
        {
            // Zero, so the search radius is measured from the bare point.
            int iBaseCxCz = 0; //与自身的占地无关
            UnitInclude kInclude = 0;
            kInclude |= bIsIncludeHero ? UnitInclude.UI_IncludeHero : 0;
            kInclude |= bIsIncludeBuilding ? UnitInclude.UI_IncludeBuilding : 0;
            kInclude |= bIsIncludeBoss ? UnitInclude.UI_IncludeBoss : 0;

            return FindUnitInRange(iPosX, iPosZ, iDis, iBaseCxCz, (int)UnitBelong.UB_ENEMY, iCamp, (int)kInclude, bIsIncInvincible);
        }

        /// <summary>
        /// Searches around a unit, taking its position, its collision size as base size and its own
        /// camp, so enemies are judged relative to that unit.
        /// </summary>
        public static List<BeUnit> FindEnemyUnitAtUnit(BeUnit kSrcUnit, int iDis, 
            bool bIsIncludeHero = false, bool bIsIncludeBuilding = false, bool bIsIncludeBoss = false, bool bIsIncInvincible = true)
        {
            int iPosX = kSrcUnit.PosX;
            int iPosZ = kSrcUnit.PosZ;
            // The unit's collision size is passed as the base size.
            int iBaseCxCz = kSrcUnit.KAttr.kUnitRes.iCollision;
            int iCamp = kSrcUnit.ActGetUnitBelong();
            UnitInclude kInclude = 0;
            kInclude |= bIsIncludeHero ? UnitInclude.UI_IncludeHero : 0;
            kInclude |= bIsIncludeBuilding ? UnitInclude.UI_IncludeBuilding : 0;
            kInclude |= bIsIncludeBoss ? UnitInclude.UI_IncludeBoss : 0;

            return FindUnitInRange(iPosX, iPosZ, iDis, iBaseCxCz, 
                (int)UnitBelong.UB_ENEMY, iCamp, (int)kInclude, bIsIncInvincible);
        }

        /// <summary>
        /// Friend counterpart of FindEnemyUnitAtPoint; only the belong flag differs.
        /// </summary>
        public static List<BeUnit> FindFriendUnitAtPoint(int iPosX, int iPosZ, int iDis, 
            int iCamp, bool bIsIncludeHero = false, bool bIsIncludeBuilding = false, bool bIsIncludeBoss = false, bool bIsIncInvincible = true)
        {
            int iBaseCxCz = 0; //与自身的占地无关
            UnitInclude kInclude = 0;
            kInclude |= bIsIncludeHero ? UnitInclude.UI_IncludeHero : 0;
            kInclude |= bIsIncludeBuilding ? UnitInclude.UI_IncludeBuilding : 0;
            kInclude |= bIsIncludeBoss ? UnitInclude.UI_IncludeBoss : 0;

            return FindUnitInRange(iPosX, iPosZ, iDis, iBaseCxCz, (int)UnitBelong.UB_FRIEND, iCamp, (int)kInclude, bIsIncInvincible);
        }

        /// <summary>
        /// Friend counterpart of FindEnemyUnitAtUnit, using the source unit's own camp and
        /// collision size.
        /// </summary>
        public static List<BeUnit> FindFriendUnitAtUnit(BeUnit kSrcUnit, int iDis, 
            bool bIsIncludeHero = false, bool bIsIncludeBuilding = false, bool bIsIncludeBoss = false, bool bIsIncInvincible = true)
        {
            int iPosX = kSrcUnit.PosX;
            int iPosZ = kSrcUnit.PosZ;
            int iBaseCxCz = kSrcUnit.KAttr.kUnitRes.iCollision;
            int iCamp = kSrcUnit.ActGetUnitBelong();
            UnitInclude kInclude = 0;
            kInclude |= bIsIncludeHero ? UnitInclude.UI_IncludeHero : 0;
            kInclude |= bIsIncludeBuilding ? UnitInclude.UI_IncludeBuilding : 0;
            kInclude |= bIsIncludeBoss ? UnitInclude.UI_IncludeBoss : 0;

            return FindUnitInRange(iPosX, iPosZ, iDis, iBaseCxCz, (int)UnitBelong.UB_FRIEND, iCamp, (int)kInclude, bIsIncInvincible);
        }

        /// <summary>
        /// Returns null both when no unit has that ID and when the unit is not alive.
        /// </summary>
        public static BeUnit GetUnitByID(long iUnitID)
        {
            BeUnit kUnit = BeMain.KLogicMain.ActGetUnitByID(iUnitID);
            if (null != kUnit && IsUnitAlive(kUnit))
                return kUnit;

            return null;
        }

        /// <summary>
        /// Returns 1 when the unit faces toward larger X and -1 otherwise, using the attack target
        /// if there is one, else the unit's final position.
        /// </summary>
        protected int GetUnitDirection(BeUnit kUnit)
        {
            int iDirection;
            BeUnit kAtkTarUnit = kUnit.AtkTarUnit;
            if (null == kAtkTarUnit)
            {
                // Example: PosX 100 and FinalPosX 300 give 1; equal X values give -1.
                if (kUnit.PosX < kUnit.FinalPosX)
                    iDirection = 1;
                else
                    iDirection = -1;
            }
            else
            {
                // Equal X with the target also gives -1.
                if (kUnit.PosX < kAtkTarUnit.PosX)
                    iDirection = 1;
                else
                    iDirection = -1;
            }

            return iDirection;
        }

        protected static bool IsUnitAlive(BeUnit kUnit)
        {
            return kUnit.IsAlive();
        }

        /// <summary>
        /// True only when the unit resource's move type is 1.
        /// </summary>
        protected static bool IsUnitFly(BeUnit kUnit)
        {
            return kUnit.KAttr.kUnitRes.iUnitMoveType == 1;
        }

        /// <summary>
        /// True when the target lies strictly ahead of the source along X in the direction
        /// GetUnitDirection returns; a target at the same X is never in front.
        /// </summary>
        protected bool IsUnitInFront(BeUnit kTarUnit, BeUnit kSrcUnit)
        {
            int iDirection = GetUnitDirection(kSrcUnit);
            bool bIsInFront = false;
            switch (iDirection)
            {
                case 1:
                    if (kTarUnit.PosX > kSrcUnit.PosX)
                        bIsInFront = true;
                    break;
                case -1:
                    if (kTarUnit.PosX < kSrcUnit.PosX)
                        bIsInFront = true;
                    break;
            }

            return bIsInFront;
        }

        /// <summary>
        /// True for a unit that has lost HP but is still above 0, so full-health and dead units are
        /// excluded.
        /// </summary>
        protected static bool IsUnitDamaged(BeUnit kUnit)
        {
            return (kUnit.CurHp < kUnit.MaxHp && kUnit.CurHp > 0);
        }

        /// <summary>
        /// True only when the unit resource's range flag is 1.
        /// </summary>
        protected static bool IsUnitRanged(BeUnit kUnit)
        {
            return kUnit.KAttr.kUnitRes.iIsRange == 1;
        }

        /// <summary>
        /// Returns null for an empty list, otherwise the element at a random index drawn with 0 and
        /// Count as bounds.
        /// </summary>
        protected static BeUnit GetRandomUnit(List<BeUnit> kUnitList)
        {
            if (!(kUnitList.Count > 0))
                return null;

            int iIndex = BeMain.KLogicMain.ActGetRandNum(0, kUnitList.Count);
            return kUnitList[iIndex];
        }

        /// <summary>
        /// A hit is a draw from 0..iMaxRate below iRate; with the default 100, iRate 30 counts
        /// draws under 30 as hits.
        /// </summary>
        protected static bool IsBingo(int iRate, int iMaxRate = 100)
        {
            // A rate above the maximum is logged as an error and counts as a miss.
            if (iMaxRate < iRate)
            {
                Log.Error("IsBingo：超出随机范围！");
                return false;
            }

            int iCurRate = BeMain.KLogicMain.ActGetRandNum(0, iMaxRate);
            return iCurRate < iRate;
        }
        #endregion 一些查找判断的方法

        #region 提供给子类使用的方法Play部分
        /// <summary>
        /// - 播放更多的可复用的特效
        /// </summary>
        protected void PlayEffectAtPoint(int iPosX, int iPosZ, string sEffectName, int iDuration, double dFace=0.0f)
        {
            // The effect is created at a fixed height with the caster as its owner.
            BeMain.KLogicMain.KEffectMgr.AddEffect(iPosX, iPosZ, 80, m_kBaseUnit, sEffectName, iDuration, dFace, false, "");
        }

        /// <summary>
        /// Plays the effect at the unit's current position; it does not follow the unit afterwards.
        /// </summary>
        protected void PlayEffectAtPoint(BeUnit kUnit, string sEffectName, int iDuration, double dFace=0.0f)
        {
            int iPosX = kUnit.PosX;
            int iPosZ = kUnit.PosZ;
            PlayEffectAtPoint(iPosX, iPosZ, sEffectName, iDuration, dFace);
        }

        /// <summary>
        /// Attaches the effect to the unit at the named point given by ePos, so it moves with the
        /// unit.
        /// </summary>
        protected void PlayEffectAtUnit(BeUnit kUnit, string sEffectName, int iDuration,
            EffectPosition ePos = EffectPosition.EP_ORIGIN)
        {
            string sHangPoint = BeEffectMgr.EffectPositionToName(ePos);
            BeMain.KLogicMain.ActAddUnitAttach(kUnit.ActGetUnitID(), sHangPoint, sEffectName, iDuration, true);
        }

        /// <summary>
        /// Launches the skill's missile effect from the source position toward the target, using
        /// the missile speed, height and effect read from the table.
        /// </summary>
        protected void PlayEffectAtMissile(BeUnit kTarUnit, BeUnit kSrcUnit, int iSkillDamage = 0,
            BeEffect.BeEffectAttackType eType = BeEffect.BeEffectAttackType.BET_SKILL, bool bShouldCallDelegate = true)
        {
            int iPosX = kSrcUnit.PosX;
            int iPosZ = kSrcUnit.PosZ;
            // Current distance between the two units, passed to the effect manager with the
            // missile data.
            int iDistance = kTarUnit.GetUnitDistance(kSrcUnit);
            BeMain.KLogicMain.KEffectMgr.AddEffect(kTarUnit, kSrcUnit, iPosX, iPosZ, iSkillDamage,
                m_iMissileSpeed, m_iMissileHeight, iDistance, m_sMissileEffect, eType);
            // Listeners are told of the new missile unless the caller turns it off.
            if (bShouldCallDelegate)
                DelegateMethod.kDelegateOnMissileCreate.Invoke(kSrcUnit, kTarUnit);
        }

        /// <summary>
        /// Like PlayEffectAtMissile but through AddPositionEffect with a damage value of 0.
        /// </summary>
        protected void PlayEffectToPosition(BeUnit kTarUnit, BeUnit kSrcUnit,
            BeEffect.BeEffectAttackType eType = BeEffect.BeEffectAttackType.BET_SKILL)
        {
            int iPosX = kSrcUnit.PosX;
            int iPosZ = kSrcUnit.PosZ;
            int iDistance = kTarUnit.GetUnitDistance(kSrcUnit);
            BeMain.KLogicMain.KEffectMgr.AddPositionEffect(kTarUnit, kSrcUnit, iPosX, iPosZ, 0, m_iMissileSpeed,
                m_iMissileHeight, iDistance, m_sMissileEffect, eType);
            // Unlike PlayEffectAtMissile, the missile-created delegate is always invoked here.
            DelegateMethod.kDelegateOnMissileCreate.Invoke(kSrcUnit, kTarUnit);
        }

        /// <summary>
        /// Plays the skill's missile effect as a laser between the two units for iPersistentTime.
        /// </summary>
        protected void PlayEffectLaser(BeUnit kTarUnit, BeUnit kSrcUnit, int iPersistentTime = 0)
        {
            BeMain.KLogicMain.KEffectMgr.AddLaserEffect(kTarUnit, kSrcUnit,
                m_sMissileEffect, iPersistentTime, BeEffect.BeEffectAttackType.BET_SKILL);
        }

        /// <summary>
        /// Roots the caster and plays the skill action for the table's action time, then plays the
        /// named effect on the caster.
        /// </summary>
        protected void PlaySkillActionEffect(
            UnitActionType eAction = UnitActionType.Skill_A, string sEffectName = "")
        {
            // The caster cannot move for the same span as the action plays.
            m_kBaseUnit.ActAddBufferStatus(BeBufferStatus.BBS_CANNOT_MOVE, m_iActionTime);
            m_kBaseUnit.ActSetUnitAction(eAction, m_iActionTime);

            // Skipped when no effect name is given, because PlaySkillEffect ignores an empty name.
            PlaySkillEffect(sEffectName);
        }

        /// <summary>
        /// A count of -1 means use the table's action time.
        /// </summary>
        public void PlaySkillAction(UnitActionType eAction = UnitActionType.Skill_A, int iTimeCount = -1)
        {
            if (iTimeCount == -1)
            {
                iTimeCount = m_iActionTime;
            }
            m_kBaseUnit.ActSetUnitAction(eAction, iTimeCount);
        }

        /// <summary>
        /// An empty name plays nothing; otherwise the effect is attached to the caster for the
        /// action time.
        /// </summary>
        protected void PlaySkillEffect(string sEffectName)
        {
            if (sEffectName != "")
                PlayEffectAtUnit(m_kBaseUnit, sEffectName, m_iActionTime);
        }
        #endregion 提供给子类使用的方法Play部分

        #region 提供给子类使用的方法Do部分
        #region unit action
        /// <summary>
        /// Gives the invincible status a fixed long duration when enabling.
        /// </summary>
        protected static void SetUnitInvincible(BeUnit kUnit, bool bIsInvncible=true)
        {
            int iStatusInvincible = 999999;
            // Disabling passes a duration of 0 for the same status.
            if(!bIsInvncible)
            {
                iStatusInvincible = 0;
            }
            kUnit.ActAddBufferStatus(BeBufferStatus.BBS_INVINCIBLE, iStatusInvincible);
        }
        #endregion unit action
        #region commnon
        /// <summary>
        /// Creates a unit through the logic main and then sets its final position.
        /// </summary>
        protected static BeUnit CreateUnit(string sUnitTypeID, int iPosX, int iPosZ, int iCamp, int iLevel, int iPlayerIndex, int iFinnalX, int iFinnalZ, double fFace=0.0f)
        {
            BeUnit pkUnit = BeMain.KLogicMain.ActCreateUnit(sUnitTypeID, iPosX, iPosZ, fFace, iCamp, iLevel, iPlayerIndex, 1);
            // The final position is set right after creation.
            pkUnit.ActSetFinalPos(iFinnalX, iFinnalZ);
            return pkUnit;
        }

        /// <summary>
        /// Creates a unit that takes camp, owner index, level, facing and final position from the
        /// source unit.
        /// </summary>
        protected static BeUnit CreateUnit(string sUnitTypeID, int iPosX, int iPosZ, BeUnit kSrcUnit)
        {
            int iFinnalX = kSrcUnit.FinalPosX;
            // The source's FinalPosY is used as the new unit's final Z.
            int iFinnalZ = kSrcUnit.FinalPosY;
            int iCamp = kSrcUnit.ActGetUnitBelong();
            int iPlayerIndex = kSrcUnit.KAttr.iPlayerIndex;
            int iLevel = kSrcUnit.KAttr.iLevel;
            double fFace = kSrcUnit.KAttr.fFace;
            return CreateUnit(sUnitTypeID, iPosX, iPosZ, iCamp, iLevel, iPlayerIndex,
                iFinnalX, iFinnalZ, fFace);
        }

        //加钱，有表现.
        protected virtual void AddMoney(BeUnit kUnit, int iMoney)
        {
            // Money goes to the player that owns the unit, and the UI gold action is shown at that
            // unit.
            int iPlayerIndex = kUnit.KAttr.iPlayerIndex;
            long iUnitID = kUnit.ActGetUnitID();
            // The true argument is passed through to AddPlayerMoney.
            BeMain.KLogicMain.AddPlayerMoney(iPlayerIndex, iMoney, true);
            BeMain.KIClientUIComponents.AddGoldAction(iMoney, iPlayerIndex, iUnitID, null, null);
        }
        #endregion commnon

        /// <summary>
        /// Damage or heal amount from the table's damage type, value and base, worked out for this
        /// pair of units.
        /// </summary>
        protected int GetSkillValue(BeUnit kTarUnit, BeUnit kSrcUnit)
        {
            return skillMethod.GetAttackValue(kSrcUnit, kTarUnit, m_iDamageType, m_iDamageValue, m_iDamageBase);
        }

        private int GetAreaSkillValue(BeUnit kSrcUnit, int iCount)
        {
            if (iCount < 1)
            {
                Log.Error("无法在" + iCount.ToString() + "个单位上使用AOE伤害。");
                return 0;
            }

            int iSkillValue = skillMethod.GetAttackValue(kSrcUnit, kSrcUnit, m_iDamageType, m_iDamageValue, m_iDamageBase);
            int iDamage = iSkillValue / iCount;
            int iScale = 30;
            int iMinDamage = iSkillValue * iScale / 100;
            if (iDamage > iMinDamage)
                iDamage = iMinDamage;
            return iDamage;
        }
        #region Unit Hurt
        /// <summary>
        /// Computes the amount with GetSkillValue and applies it through the four-argument
        /// overload; a null source falls back to the caster.
        /// </summary>
        protected void DamageUnit( BeUnit kTarUnit, int iFlag = 0, BeUnit kSrcUnit = null)
        {
            if (kSrcUnit == null)
            {
                kSrcUnit = m_kBaseUnit;
            }
            int iSkillValue = GetSkillValue(kTarUnit, kSrcUnit);
            DamageUnit(kTarUnit, m_kBaseUnit, iSkillValue, iFlag);
        }

        /// <summary>
        /// Applies a given amount with the caster as the damage source.
        /// </summary>
        protected void DamageUnit(BeUnit kTarUnit, int iDamage, int iFlag)
        {
            DamageUnit(kTarUnit, m_kBaseUnit, iDamage, iFlag);
        }

        /// <summary>
        /// 施加伤害
        /// </summary>
        /// <param name="kSrcUnit">伤害者</param>
        /// <param name="kTarUnit">受伤者</param>
        /// <param name="iDamage">伤害量</param>
        /// <param name="iFlag">暂时传0</param>
        protected void DamageUnit(BeUnit kTarUnit, BeUnit kSrcUnit, int iDamage, int iFlag)
        {
            // Damage is reported with this skill's type ID, so the target knows which skill hit
            // it.
            kTarUnit.OnBeDamaged(iDamage, kSrcUnit, m_iSkillTypeID, iFlag);
        }

        /// <summary>
        /// 遍历单位列表，加Buff
        /// </summary>
        protected void DamageUnitList(List<BeUnit> kUnitList, BeUnit kSrcUnit, int iBuffID = -1, int iDamage = -1)
        {
            // An empty list does nothing.
            if (!(kUnitList.Count > 0))
                return;

            int iSkillValue = iDamage;
            // -1 means compute the amount once, with the caster as both source and target; that
            // same amount is then dealt to each unit in the list.
            if (iDamage == -1)
                iSkillValue = GetSkillValue(m_kBaseUnit, m_kBaseUnit);
            // When a buff ID above 0 is given, each unit takes the damage first and then the buff
            // from kSrcUnit.
            if (iBuffID > 0)
            {	// 包含BuffID
                for (int i = 0; i < kUnitList.Count; ++i)
                {
                    DamageUnit(kUnitList[i], kSrcUnit, iSkillValue, 0);
                    kUnitList[i].AddUnitBuff(kSrcUnit, iBuffID);
                }
            }
            else
            {	// 不包含BuffID
                for (int i = 0; i < kUnitList.Count; ++i)
                {
                    DamageUnit(kUnitList[i], kSrcUnit, iSkillValue, 0);
                }
            }
        }
        #endregion Unit Hurt

        #region Unit Heal
        /// <summary>
        /// Heals by the value computed for this pair of units and, by default, plays the heal
        /// effect on the target.
        /// </summary>
        protected void HealUnit(BeUnit kTarUnit, BeUnit kSrcUnit, bool bNeedEffect = true)
        {
            int iSkillValue = GetSkillValue(kTarUnit, kSrcUnit);
            HealUnit(kTarUnit, kSrcUnit, iSkillValue, bNeedEffect);
        }

        /// <summary>
        /// The heal effect is played before the HP is added and lasts for the table's action time.
        /// </summary>
        protected void HealUnit(BeUnit kTarUnit, BeUnit kSrcUnit, int iHeal, bool bNeedEffect = true)
        {
            if (bNeedEffect)
            {
                PlayEffectAtUnit(kTarUnit, m_sEffectHeal, m_iActionTime);
            }
            kTarUnit.ActAddUnitHp(iHeal);
        }

        /// <summary>
        /// 添加一群单位回血
        /// </summary>
        protected void HealUnitList(List<BeUnit> kUnitList, BeUnit kSrcUnit, int iHeal = -1)
        {
            // An empty list does nothing.
            if (!(kUnitList.Count > 0))
                return;

            int iSkillValue = iHeal;
            // -1 means compute the heal once, with the caster as both source and target, and give
            // every unit that amount with the heal effect.
            if (iHeal == -1)
                iSkillValue = GetSkillValue(m_kBaseUnit, m_kBaseUnit);

            for (int i = 0; i < kUnitList.Count; ++i)
            {
                HealUnit(kUnitList[i], kSrcUnit, iSkillValue, true);
            }
        }

        #endregion Unit Heal

        #region Buff
        /// <summary>
        /// Adds the buff to the target with kSrcUnit recorded as its source.
        /// </summary>
        protected void AddUnitBuff(BeUnit kSrcUnit, BeUnit kTarUnit, int iBuffID)
        {
            kTarUnit.AddUnitBuff(kSrcUnit, iBuffID);
        }

        protected void RemoveUnitBuff(BeUnit kTarUnit, int iBuffID)
        {
            kTarUnit.DelUnitBuff(iBuffID, null);
        }
        #endregion Bufff

        #region advance
        /// <summary>
        /// Shows a laser from source to target and adds a damage buffer on the target for the same
        /// time, scaled by the source's attack number.
        /// </summary>
        protected void DamageUnitAllThrough(BeUnit kTarUnit, BeUnit kScrUnit, int iSkillTime)
        {
            PlayEffectLaser(kTarUnit, kScrUnit, iSkillTime);
            kTarUnit.ActAddBufferAppend(BeBufferPropType.BBA_BEDAMEGE, iSkillTime, kScrUnit.KAttr.iUnitAtkNum, true);
        }

        /// <summary>
        /// Kills the target outright; without a killer the target is counted as killing itself.
        /// </summary>
        protected void KillUnit(BeUnit kTarUnit, BeUnit kKillerUnit = null, bool bSetLastTarget = true, bool bDeathAction = true)
        {
            if (null == kKillerUnit)
                kKillerUnit = kTarUnit;

            if (bSetLastTarget)
            {
                // The kill is credited to the killer together with this skill's type ID before the
                // unit is set dead.
                kTarUnit.SetLastDamageFrom(kKillerUnit, m_iSkillTypeID);
            }
            kTarUnit.SetDead(bDeathAction);
        }
        #endregion Effect_Buff_Advance
        #endregion 提供给子类使用的方法Do部分

        #region Method for Skill Target List
        /// <summary>
        /// Logs and returns false when no map was bound in InitSkill, so the target-list helpers
        /// then do nothing.
        /// </summary>
        private bool TestBaseMap()
        {
            if (m_kSkillMap == null)
            {
                Log.Debug(m_kBaseUnit.KAttr.kUnitRes.sName + "("+m_kBaseUnit.ActGetUnitTypeID()+"):" + "AddToTargetList->m_kBaseMap为空");
                return false;
            }
            return true ;
        }

        /// <summary>
        /// Marks a unit as targeted by this skill type for the caster's camp.
        /// </summary>
        protected void AddToTargetList(long iTargetID)
        {
            if (TestBaseMap())
            {
                m_kSkillMap.AddTargetedUnit(iTargetID, m_iSkillTypeID, m_iBaseCamp);
            }
        }

        /// <summary>
        /// Removes the mark added by AddToTargetList with the same skill type and camp.
        /// </summary>
        protected void RemoveFromTargetList(long iTargetID)
        {
            if (TestBaseMap())
            {
                m_kSkillMap.RemoveTargetedUnit(iTargetID, m_iSkillTypeID, m_iBaseCamp);
            }
        }

        /// <summary>
        /// False whenever there is no map, as well as when the unit is not marked.
        /// </summary>
        protected bool IsInTargetList(long iTargetID)
        {
            if (TestBaseMap())
            {
                return m_kSkillMap.IsUnitTargeted(iTargetID, m_iSkillTypeID, m_iBaseCamp);
            }
            return false;
        }
        #endregion Method for Skill Target List

        #region obsoleted
        /// <summary>
        /// Overload with a player index; the base does nothing.
        /// </summary>
        public virtual void Update(int iDeltaTime, int iPlayerIndex) { }

        /// <summary>
        /// 用于需要一步点跳转的技能,通过移动物体或技能自身的方法实现
        /// </summary>
        public virtual bool DoSomeThing(int iPosX, int iPosY, long iHitUnitID, int iCamp)
        {
            // The base returns true without doing anything.
            return true;
        }

        /// <summary>
        /// The base does nothing.
        /// </summary>
        public virtual void Abort(int iPlayerIndex) { }


        public virtual void ShowSkillName()
        {
            // Shows the skill name over the caster; the 0.2f is passed through to the client.
            BeMain.KIClientMain.SkillNameShow(m_kBaseUnit, m_sName, 0.2f);
        }
        #endregion obsoleted

        /**设置Unit 的SkillResInfo**/
        public void SetRes(Table.Skill kRes)
        {
            // Must be called before InitSkill for this row to be used instead of the table lookup.
            kSkillRes = kRes;
        }

        /***获技能Res, 用以调取技能cd, 施法距离等***/
        public Table.Skill GetSkillRes()
        {
            // Returns only what SetRes stored, so it is null if the row came from the table
            // lookup.
            return kSkillRes;
        }
    }
}
