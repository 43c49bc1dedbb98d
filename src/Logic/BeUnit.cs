/*
 * Simulates one battle unit: its attributes, buffs, skills, damage intake, death and reborn, and a
 * two-state stand/move controller driven once per logic tick. Update advances skills, ticks the
 * buffer manager, applies periodic buff damage each BufferCDUpdateTime ms, refolds derived
 * attributes when m_bRecalcUnitAttrNow is set, then either stops the path-finder agent or runs
 * UnitStand/UnitMove, which pick waypoints, chase targets and issue move orders. Incoming damage
 * goes through OnBeDamaged, which scales, filters and appends before subtracting HP. Init must
 * follow attribute setup to build skills, equipment and rank buffs; Clear discards skills and
 * buffs, and WaitReborn runs Clear then Init.
 */
namespace Logic
{
    using System;
    using System.Collections.Generic;

    public class BeUnit
    {
        /// <summary>
        /// Period in ms of the periodic buff-damage tick; the same value also caps how long a chase
        /// may last in CheckFollowWantAtkUnit and sets the lifetime of hit attach effects.
        /// </summary>
        public const int BufferCDUpdateTime = 1000;//ms

        /// <summary>
        /// Buff ids the logic adds itself; each equals the status its buff row sets.
        /// </summary>
        public static class BuildInBuff
        {
            public const int BIB_ATTACKING = (int)BeBufferStatus.BBS_USE_ATTACK;
        }

        /// <summary>
        /// Created once and never replaced, so references obtained through KAttr stay valid across
        /// Clear and reborn; Init, InitEquip and OnRecalcUnitAttr all write into it.
        /// </summary>
        private BeUnitAttr m_kAttr = new BeUnitAttr();
        /// <summary>
        /// Only Stand and Move run logic in Update; Attack is turned back into Stand on the next
        /// tick with the attack target cleared.
        /// </summary>
        private BeUnitState m_eUnitState = BeUnitState.US_Stand;
        /// <summary>
        /// While true, UnitStand does nothing but compare the game time against m_iIdleTime to end
        /// the idle.
        /// </summary>
        private bool m_bIdle = false;//单位是否发呆状态 强制待机
        /// <summary>
        /// Created in the constructor and replaced in Clear, so it is non-null from construction
        /// on; every status and property query of this class goes through it.
        /// </summary>
        private BeBufferMgr m_kBufferMgr = null;
        public BeSkill m_kUnitSkill = null;//技能
        /// <summary>
        /// Filled through an "as" cast in AttachNormalSkill, so a skill that is not an AttackSkill
        /// leaves this null and FindCanAttackUnit falls back to its own scan.
        /// </summary>
        private AttackSkill m_kUnitNormalSkill = null;//近攻技能
        /// <summary>
        /// One-shot flag: the next Update stops the agent for that tick and clears it.
        /// </summary>
        private bool m_bJustInSkill = false;//刚刚施法

        /// <summary>
        /// Written by SetLastDamageFrom on every hit and by UnitDamageBounce, then reported with
        /// m_iLastDamageSkill to the dead delegate in OnDead.
        /// </summary>
        private BeUnit m_kLastDamageSrc = null; //被谁攻击
        private int m_iLastDamageSkill = 0;//被哪个技能攻击

        /// <summary>
        /// FindCanAttackUnit refuses to search, returning null, while IGameTime minus this value is
        /// below LOGIC_FINDUNIT_INTERVAL.
        /// </summary>
        private int m_iLastFindUnitTime = -60;//最后一次查找目标的逻辑时间，避免频繁搜索目标
        private BeUnit m_kSummoner = null;//unit召唤者，用于在召唤者死亡的时候，删除被召唤者

        /// <summary>
        /// Target within reach; UnitMove sets it when the chased unit comes within attack distance
        /// and then switches to US_Attack.
        /// </summary>
        private BeUnit m_kAtkTarUnit = null; //攻击目标
        /// <summary>
        /// Unit being chased; promoted to m_kAtkTarUnit once in range, dropped when it dies or the
        /// chase times out.
        /// </summary>
        private BeUnit m_kWantAtkUnit = null; //跟随目标
        /// <summary>
        /// Milliseconds spent chasing m_kWantAtkUnit; reset whenever there is no chase target.
        /// </summary>
        private int m_iFollowTargetTime = 0;

        /// <summary>
        /// Countdown to the next periodic tick, starting at a full period.
        /// </summary>
        private int m_iBufferUpdateTime = BufferCDUpdateTime;

        /// <summary>
        /// Dirty flag: set by buff additions, LevelUp and buffer-list changes, consumed and cleared
        /// by OnRecalcUnitAttr.
        /// </summary>
        private bool m_bRecalcUnitAttrNow = false;//策划配置问题

        /// <summary>
        /// Waypoints walked in order before heading to the final position; m_iRoadMoveIndex only
        /// increases, advancing whenever the unit comes within 300 of the current point.
        /// </summary>
        private List<BePoint> m_kRoadPoint = null;
        private int m_iRoadMoveIndex = 0;

        /// <summary>
        /// Absolute game time after which idle ends; set in ActSetUnitIdle as now plus the
        /// requested duration.
        /// </summary>
        private int m_iIdleTime = 0;

        /// <summary>
        /// Values are distinct powers of two so SetUserData(BeUserData) can OR several into one
        /// field.
        /// </summary>
        public enum BeUserData
        {
            UB10_skill1 = 2,    //UB10技能戳
            UB10_attackspeed_true  = 4, //UB10 获得移速增加的情况
            UB10_attackspeed_false = 8, //UB10 没有获得移速增加的情况
            UG17_meihuo_true = 16,
            UG17_meihuo_false = 32,
            UG17_skill1 = 64,
        }
        /// <summary>
        /// Accumulated flags; no shown method clears them.
        /// </summary>
        BeUserData kUserData = 0;

        /// <summary>
        /// Plain integer slot, overwritten by SetUserData(int).
        /// </summary>
        int iUserData = 0;


        public BeUnitAttr KAttr
        {
            get { return m_kAttr; }
        }

        public BeUnitState CurUnitState
        {
            get
            {
                return m_eUnitState;
            }
        }

        public bool JustInSKill
        {
            get { return m_bJustInSkill; }
            set { m_bJustInSkill = value; }
        }
        public BeUnit Summoner
        {
            get { return m_kSummoner; }
            set { m_kSummoner = value; }
        }

        public BeUnit AtkTarUnit
        {
            get { return m_kAtkTarUnit; }
        }

        public BeUnit WantAtkUnit
        {
            get { return m_kWantAtkUnit; }
        }

        /// <summary>
        /// Sets the final destination that UnitStand uses once road points are exhausted or absent.
        /// </summary>
        public void SetUnitMoveTargetPos(int iX, int iY)
        {
            m_iFinalPosX = iX;
            m_iFinalPosY = iY;
        }

        public void SetUnitRoadPoint(List<BePoint> kList)
        {
            m_kRoadPoint = kList;
        }

        private int m_iFinalPosX;
        private int m_iFinalPosY;

        /// <summary>
        /// Target of the current leg: the current road point or the final position, copied in by
        /// UnitStand and consumed by UnitMove.
        /// </summary>
        private int m_iMoveTarPosX;
        private int m_iMoveTarPosY;

        public int FinalPosX { get { return m_iFinalPosX; } }
        public int FinalPosY { get { return m_iFinalPosY; } }

        public int MoveTarPosX { get { return m_iMoveTarPosX; } }
        public int MoveTarPosY { get { return m_iMoveTarPosY; } }

        public int CurHp { get { return m_kAttr.IUnitHp; } }
        public int MaxHp { get { return m_kAttr.iUnitMaxHp; } }

        public int PosX { get { return m_kAttr.iPosX; } }
        /// <summary>
        /// Ground plane uses iPosX and iPosY; iPosZ holds height, which is why PosZ reads iPosY.
        /// </summary>
        public int PosZ { get { return m_kAttr.iPosY; } }

        /// <summary>
        /// HP above zero is alive; SetDead writes -1 and OnBeDamaged clamps at 0, both counting as
        /// dead.
        /// </summary>
        public bool IsAlive() { return m_kAttr.IUnitHp > 0; }
        public bool IsDead() { return m_kAttr.IUnitHp <= 0; }

        public bool IsCanReborn() { return m_kAttr.bCanReborn; }
        public void ActSetFinalPos(int iX, int iY)
        {
            SetUnitMoveTargetPos(iX, iY);
        }

        public void AttachSkill(BeSkill kSkill)
        {
            m_kUnitSkill = kSkill;
        }

        public void AttachNormalSkill(BeSkill kNormal)
        {
            // A BeSkill of another type is silently stored as null.
            m_kUnitNormalSkill = kNormal as AttackSkill;
        }

        public void AddBufferStatus(BeBufferStatus kStatus, int iPersistentTime)
        {
            // Status-only change: unlike AddBufferPropAdd it does not set the recalc flag.
            m_kBufferMgr.SetBufferStatus(kStatus, iPersistentTime);
        }

        /// <summary>
        /// 添加一种buff
        /// 【玩家技能添加buffer这是个入口】
        /// </summary>
        /// <param name="kPropAdd">类型</param>
        /// <param name="iPersistentTime">持续时间</param>
        /// <param name="iEffectNum">百分比</param>
        /// <param name="bReset">重置定时次数</param>
        public void AddBufferPropAdd(BeBufferPropType kPropAdd, int iPersistentTime, int iEffectNum, bool bReset = true)
        {
            // Marked dirty before the add so the next Update's OnRecalcUnitAttr folds the new
            // value into the derived attributes.
            m_bRecalcUnitAttrNow = true;
            m_kBufferMgr.SetBufferAppend(kPropAdd, iPersistentTime, iEffectNum, bReset);
        }

        /// <summary>
        /// 注意新的逻辑【战力计算方式影响】
        /// 根据给定的参数添加一种单位buff 
        /// 不会重置buff的持续时间
        /// </summary>
        /// <param name="kAddFromUnit">buff从哪个unit上来的</param>
        /// <param name="iBuffTypeId">buff类型</param>
        public void AddUnitBuff(BeUnit kAddFromUnit, int iBuffTypeId)
        {
            m_bRecalcUnitAttrNow = true;
            m_kBufferMgr.AddUnitBuff(kAddFromUnit, iBuffTypeId);
        }

        /// <summary>
        /// 删除给定类型的buff 
        /// 如果给了施放者那 就删除 施放者给的
        /// 否则 不分是谁的 全部删除
        /// </summary>
        /// <param name="iBuffTypeId">buff类型</param>
        /// <param name="kAddFromUnit">施放者</param>
        public void DelUnitBuff(int iBuffTypeId, BeUnit kAddFromUnit = null)
        {
            // Does not set m_bRecalcUnitAttrNow itself.
            m_kBufferMgr.DelUnitBuff(iBuffTypeId, kAddFromUnit);
        }

        public int GetUnitBufferPropAdd(BeBufferPropType kPropAdd)
        {
            return m_kBufferMgr.GetPropAdd(kPropAdd);
        }

        public bool HasStatus(BeBufferStatus kStatus)
        {
            return m_kBufferMgr.HasStatus(kStatus);
        }

        public void NeedRecalcUnitAttr()
        {
            m_bRecalcUnitAttrNow = true;
        }

        /// <summary>
        /// Subtracting, then adding one period back keeps the overshoot: with 1000 ms period and a
        /// 1200 ms step the counter goes to -200, then 800, so the next tick comes 800 ms later. At
        /// most one tick fires per call even for long steps.
        /// </summary>
        private void OnBufferCDUpdate(int iDealTime)
        {
            m_iBufferUpdateTime -= iDealTime;
            if (m_iBufferUpdateTime > 0)
                return;

            m_iBufferUpdateTime += BufferCDUpdateTime;

            // The summed BBA_BEDAMEGE value is applied as damage with this unit as its own source
            // and skill id -1, so it passes through restraint, ignore-damage and append rules like
            // a normal attack.
            int iBufferTempValue = GetUnitBufferPropAdd(BeBufferPropType.BBA_BEDAMEGE);

            if (iBufferTempValue != 0)
            {
                this.OnBeDamaged(iBufferTempValue, this, -1, 0);
            }
        }

        /// <summary>
        /// 根据战斗逻辑配置 重新计算unit的属性
        /// 这个地方会约定好各属性的影响以及受各属性影响的规则
        /// 比如 移动速率的计算方式
        /// </summary>
        /// <param name="bForce">强行刷新</param>
        private void OnRecalcUnitAttr(bool bForce = false)
        {
            // Nothing is recomputed unless dirty or forced; the flag is cleared before the work,
            // so a buff added during recalculation still triggers another pass.
            if (!m_bRecalcUnitAttrNow && !bForce)
                return;
            m_bRecalcUnitAttrNow = false;

            {//move speed
                // Speed is the resource base plus buff add; the path finder is only told when the
                // value changes.
                long iSpeed = m_kAttr.kUnitRes.iMoveSpeed + GetUnitBufferPropAdd(BeBufferPropType.BBA_MOVE_SPEED);

                int iValue = (int)iSpeed;
                if (iValue != m_kAttr.iUnitMoveSpeed)
                {
                    m_kAttr.iUnitMoveSpeed = iValue;
                    BeMain.KIPathFinder.SetUnitMoveSpeed(m_kAttr.iIdx, m_kAttr.pkAgent, iValue);
                }
            }
            {//max num
                long iValue = m_kAttr.iUnitBaseAttackNum + GetUnitBufferPropAdd(BeBufferPropType.BBA_ATTACK_NUM);
                // Percent fields are in ten-thousandths: base 100, buff 20, flat 30, percent 500
                // gives 150 * 10500 / 10000 = 157, the fraction truncated. Long math avoids
                // overflow before the division.
                iValue = (iValue + m_kAttr.iUnitPropAddAttackNum) * (10000 + m_kAttr.iUnitPropAddAttackNumPer) / (10000);

                int iTemp = (int)iValue;
                if (iTemp != m_kAttr.iUnitAtkNum)
                {
                    m_kAttr.iUnitAtkNum = iTemp;
                }
            }

            {//max hp
                // Same formula as attack number, using the max-HP buff and equipment fields.
                long iValue = m_kAttr.iUnitBaseMaxHp + GetUnitBufferPropAdd(BeBufferPropType.BBA_UPPER_HP);
                iValue = (iValue + m_kAttr.iUnitPropAddMaxHp) * (10000 + m_kAttr.iUnitPropAddMaxHpPer) / (10000);
                int iTemp = (int)iValue;

                if (iTemp != m_kAttr.iUnitMaxHp)
                {
                    // A rise in max HP raises current HP by the same amount; a drop only clamps:
                    // max 1000 at 600 HP rising to 1200 gives 800, while falling to 700 from 800
                    // HP leaves 700.
                    int iTempMaxHp = iTemp - m_kAttr.iUnitMaxHp;
                    m_kAttr.iUnitMaxHp = iTemp;
                    if (iTempMaxHp > 0)
                    {
                        m_kAttr.IUnitHp += iTempMaxHp;
                    }
                    else
                    {
                        m_kAttr.IUnitHp = Math.Min(m_kAttr.iUnitMaxHp, m_kAttr.IUnitHp);
                    }
                }
            }

            //攻击时间
            {
                // Buff and equipment attack-speed percentages are summed and turned into an attack
                // interval by CalcAttackSpeed.
                int iAddAttackSpeedPer = GetUnitBufferPropAdd(BeBufferPropType.BBA_ATTACK_SPEED) + m_kAttr.iUnitPropAddAttackSpeedPer;
                int iTempCalc = CalcAttackSpeed(iAddAttackSpeedPer);
                if (iTempCalc != m_kAttr.iUnitAtkTime)
                {
                    m_kAttr.iUnitAtkTime = iTempCalc;
                }
            }

            //攻击距离
            {
                // Attack distance is the resource value plus buff add, without equipment terms.
                int iValue = m_kAttr.kUnitRes.iAttackDis + GetUnitBufferPropAdd(BeBufferPropType.BBA_ATTACK_RANGE);

                if (iValue != m_kAttr.iUnitAtkDis)
                {
                    m_kAttr.iUnitAtkDis = iValue;
                }
            }
        }

        /// <summary>
        /// Returns an attack interval: (base minus flat reduction, floored at 0) * 100 / (100 +
        /// bonus percent). Base 1000, flat 200, bonus 60 gives 800 * 100 / 160 = 500. Negative
        /// bonuses are ignored because the divisor only grows for positive values.
        /// </summary>
        private int CalcAttackSpeed(int iAddAttackSpeedPer)
        {
            int iBaseAtkSpeed = m_kAttr.iUnitBaseAttackSpeed - m_kAttr.iUnitPropAddAttackSpeed;
            iBaseAtkSpeed = Math.Max(0, iBaseAtkSpeed);
            int iDen = 100;
            if (iAddAttackSpeedPer > 0) iDen += iAddAttackSpeedPer;
            if (iDen <= 0)
            {
                iBaseAtkSpeed *= 100000;
            }
            else
            {

                iBaseAtkSpeed = iBaseAtkSpeed * 100 / iDen;
            }

            return iBaseAtkSpeed;
        }

        /// <summary>
        /// 每帧更新
        /// </summary>
        /// <param name="iDealTime"></param>
        public void Update(int iDealTime)
        {
            // Once either game-over flag is set, units freeze entirely, including buffs and
            // timers.
            if (BeMain.KLogicMain.BGameOver || BeMain.KLogicMain.BaseMap.BMapGameOver)
                return;

            // Non-building units with BBS_FLY skip both skill updates; buffs and movement below
            // still run.
            if (m_kAttr.uUnitRace != UnitRaceType.U_Building && HasStatus(BeBufferStatus.BBS_FLY))
                //因为死了换成飞的情况下逻辑层一次update直接不死了
            {
            }
            else
            {
                if (m_kUnitSkill != null)//更新技能
                {
                    m_kUnitSkill.Update(iDealTime);
                }

                // The normal attack skill is paused while BBS_USE_SKILL is active, so casting and
                // basic attacks do not overlap.
                if (!HasStatus(BeBufferStatus.BBS_USE_SKILL))//使用技能的时候不进行近攻击
                {
                    if (m_kUnitNormalSkill != null)
                    {
                        m_kUnitNormalSkill.Update(iDealTime);
                    }
                }
            }

            // A change in the buffer list marks attributes dirty so expired or new buffs take
            // effect in this same tick's recalculation.
            if (m_kBufferMgr.UpdateBufferList(iDealTime))
            {
                //状态发生改变
                m_bRecalcUnitAttrNow = true;
            }
            m_kBufferMgr.UpdateBuffer(iDealTime);

            // Periodic damage runs before recalculation, so it uses the buff value from before
            // this tick's refold.
            OnBufferCDUpdate(iDealTime);
            OnRecalcUnitAttr(false);

            // Priority order: casting, attacking or having just cast stops the agent and skips the
            // state machine; stun stops and forces Stand; otherwise the state machine runs.
            // m_bJustInSkill is consumed here.
            if (HasStatus(BeBufferStatus.BBS_USE_SKILL) || HasStatus(BeBufferStatus.BBS_USE_ATTACK) || m_bJustInSkill)
            {
                m_bJustInSkill = false;
                BeMain.KIPathFinder.StopUnit(m_kAttr.iIdx, m_kAttr.pkAgent);
            }
            else if (HasStatus(BeBufferStatus.BBS_STUN))
            {
                BeMain.KIPathFinder.StopUnit(m_kAttr.iIdx, m_kAttr.pkAgent);
                ActSetUnitAction(UnitActionType.Stand);
                m_eUnitState = BeUnitState.US_Stand;
            }
            else
            {
                // Cannot-move stops the agent but still lets the state machine run, where
                // UnitStand searches targets in place for immobile units; other non-building units
                // are resumed every tick.
                if (HasStatus(BeBufferStatus.BBS_CANNOT_MOVE))
                {
                    BeMain.KIPathFinder.StopUnit(m_kAttr.iIdx, m_kAttr.pkAgent);
                    ActSetUnitAction(UnitActionType.Stand);
                    m_eUnitState = BeUnitState.US_Stand;
                }
                else if (!(m_kAttr.uUnitRace == UnitRaceType.U_Building))
                {
                    BeMain.KIPathFinder.ResumeUnit(m_kAttr.iIdx, m_kAttr.pkAgent);
                }
                switch (m_eUnitState)
                {
                    case BeUnitState.US_Stand:
                        UnitStand(iDealTime);
                        break;
                    case BeUnitState.US_Move:
                        UnitMove(iDealTime);
                        break;
                    case BeUnitState.US_Attack:
                        // A unit put into Attack by UnitStand or UnitMove returns here to Stand
                        // with its attack target cleared.
                        m_eUnitState = BeUnitState.US_Stand;//不会进入这个状态
                        m_kAtkTarUnit = null;//不会进入这个状态
                        break;
                }
            }

        }

        /// <summary>
        /// While reborn is armed, each call counts the delay down and returns true; when it reaches
        /// zero, Clear and Init rebuild skills and buffs. bWaitReborn is still true during Init, so
        /// InitEquip does not add equipment a second time to base values it already changed. HP
        /// becomes full max when iRebornHp is 0 or less, else min(max, iRebornHp). Returns false
        /// once reborn is not armed.
        /// </summary>
        public bool WaitReborn(int iDeltaTime)
        {
            if (m_kAttr.bCanReborn)
            {
                m_kAttr.bWaitReborn = true;
                m_kAttr.iRebornDelayTime -= iDeltaTime;
                if (m_kAttr.iRebornDelayTime <= 0)
                {
                    Clear();
                    Init();
                    m_kAttr.iRebornDelayTime = 0;
                    m_kAttr.bCanReborn = false;
                    m_kAttr.bWaitReborn = false;
                    m_kAttr.bShowBlood = true;
                    if (m_kAttr.iRebornHp <= 0)
                    {
                        m_kAttr.IUnitHp = m_kAttr.iUnitMaxHp;
                    }
                    else
                    {
                        m_kAttr.IUnitHp = Math.Min(m_kAttr.iUnitMaxHp, m_kAttr.iRebornHp);
                    }

                    // Moves to the reborn spot while keeping the current height.
                    ActSetUnitPosition(m_kAttr.iRebornPosX, m_kAttr.iRebornPosZ, m_kAttr.iPosZ);

                    DelegateMethod.kDelegateUnitReborn(this);
                }
                return true;
            }
            return false;
        }

        private void LevelUp()
        {
            // Level stops at 99; any increase marks attributes dirty.
            if (m_kAttr.iLevel >= 99)//上限打死了
                return;

            m_kAttr.iLevel++;
            m_bRecalcUnitAttrNow = true;
        }

        private void UnitStand(int iDealTime)
        {
            // The current animation is saved before forcing Stand so it can be restored when the
            // unit switches to Move.
            UnitActionType eAnim = m_kAttr.uUnitAction;

            ActSetUnitAction(UnitActionType.Stand);

            if (m_bIdle)
            {
                if (BeMain.KLogicMain.IGameTime > m_iIdleTime)//下次移动时间时才会到达这里
                {
                    m_bIdle = false;
                }
            }
            else
            {
                // Units with zero attack distance stay standing and neither move nor search.
                if (m_kAttr.iUnitAtkDis == 0)//投掷等不会盘旋的技能
                {
                    return;
                }

                // Flying non-buildings hover at height 300 and turn one full circle per 1000 ms;
                // facing is kept in (-π, π]. Face 3.0 after a 100 ms step becomes 3.628, wrapped
                // to -2.655.
                if (m_kAttr.uUnitRace != UnitRaceType.U_Building && HasStatus(BeBufferStatus.BBS_FLY))
                {
                    //只对单位有效
                    ActSetUnitPosition(m_kAttr.iPosX, m_kAttr.iPosY, 300);
                    //盘旋
                    double fPI = Math.PI * 2;
                    m_kAttr.fFace += (fPI * iDealTime / 1000.0);
                    while (m_kAttr.fFace > Math.PI)
                        m_kAttr.fFace -= fPI;
                    BeMain.KIPathFinder.SetUnitFace(m_kAttr.iIdx, m_kAttr.pkAgent, m_kAttr.fFace);
                }
                else if (m_kAttr.iUnitMoveSpeed == 0 || HasStatus(BeBufferStatus.BBS_CANNOT_MOVE))//impossible to move
                {
                    if (m_kAtkTarUnit == null)//如果当前攻击目标已经空，继续查找目标
                    {
                        m_kAtkTarUnit = FindCanAttackUnit(m_kAttr.iUnitAtkDis, false);
                        if (m_kAtkTarUnit != null)
                        {
                            m_eUnitState = BeUnitState.US_Attack;
                        }
                    }
                    else if (m_kAtkTarUnit.IsDead())//如果当前攻击目标已经死亡了，就重新搜索目标
                    {
                        m_kAtkTarUnit = FindCanAttackUnit(m_kAttr.iUnitAtkDis, false);
                        if(m_kAtkTarUnit != null)
                        {
                            m_eUnitState = BeUnitState.US_Attack;
                        }
                    }
                }
                else
                {
                    // Within 300 of the current road point the index advances and the tick ends,
                    // so the next waypoint is picked on the following tick; otherwise that point
                    // becomes the leg target.
                    if (m_kRoadPoint != null && m_iRoadMoveIndex < m_kRoadPoint.Count)
                    {
                        int iPosX = m_kRoadPoint[m_iRoadMoveIndex].GetPosX;
                        int iPosZ = m_kRoadPoint[m_iRoadMoveIndex].GetPosY;
                        if (BeSupport.GetDis(m_kAttr.iPosX, m_kAttr.iPosY, iPosX, iPosZ) < 300)
                        {
                            m_iRoadMoveIndex++;
                            return;
                        }
                        m_iMoveTarPosX = iPosX;
                        m_iMoveTarPosY = iPosZ;

                    }
                    else
                    {
                        // With no road points left, the leg target is the final position.
                        m_iMoveTarPosX = m_iFinalPosX;
                        m_iMoveTarPosY = m_iFinalPosY;
                    }
                    // Every remaining path through this block switches to Move and restores the
                    // animation saved on entry.
                    m_eUnitState = BeUnitState.US_Move;
                    ActSetUnitAction(eAnim);
                }
            }
        }

        private void UnitMove(int iDealTime)
        {
            // Logic position is first synced from the path-finder agent at the current height.
            UnitAgentUpdatePos(m_kAttr.iPosZ);
            if (m_kRoadPoint != null && m_iRoadMoveIndex < m_kRoadPoint.Count)
            {
                int iPosX = m_kRoadPoint[m_iRoadMoveIndex].GetPosX;
                int iPosZ = m_kRoadPoint[m_iRoadMoveIndex].GetPosY;
                // Reaching a road point drops back to Stand so UnitStand picks the next leg.
                if (BeSupport.GetDis(m_kAttr.iPosX, m_kAttr.iPosY, iPosX, iPosZ) < 300)
                {
                    m_iRoadMoveIndex++;
                    m_eUnitState = BeUnitState.US_Stand;
                    return;
                }
            }
            
            // A chase that ran out of time has already set Stand; the rest of the tick is skipped.
            if (!CheckFollowWantAtkUnit(iDealTime))
            {
                return;
            }
            // Cannot-attack drops both targets, so the unit only walks its leg.
            if (HasStatus(BeBufferStatus.BBS_CANNOT_ATTACK))//不允许攻击 
            {
                m_kWantAtkUnit = null;
                m_kAtkTarUnit = null;
            }
            else
            {
                // Searches only when there is neither a chase nor an attack target, using the
                // widened range.
                if (m_kAtkTarUnit == null && m_kWantAtkUnit == null)//寻找可攻击的目标
                {
                    m_kWantAtkUnit = FindCanAttackUnit(m_kAttr.iUnitAtkDis);
                }
            }

            //指定目标 下达原地待命 或者 到达指定位置
            if (m_kWantAtkUnit != null)//移动 并跟随指定目标
            {
                if (m_kWantAtkUnit.IsDead())
                {
                    m_eUnitState = BeUnitState.US_Stand;
                    m_kWantAtkUnit = null;
                    return;
                }

                // Distance is edge to edge; once inside attack range the chased unit becomes the
                // attack target and the next tick enters the m_kAtkTarUnit branch below.
                if (GetUnitDistance(m_kWantAtkUnit) < m_kAttr.iUnitAtkDis)
                {
                    m_kAtkTarUnit = m_kWantAtkUnit;
                    m_kWantAtkUnit = null;
                    return;
                }
                else
                {
                     // Buildings return before any move order is issued.
                     if(m_kAttr.uUnitRace == UnitRaceType.U_Building)
                        return;

                    // Follow mode: the target unit's index is given and the coordinates are 0.
                    BeMain.KIPathFinder.SetMoveTarget(m_kAttr.iIdx, m_kAttr.pkAgent, m_kWantAtkUnit.KAttr.iIdx, 0, 0);
                }
            }
            else//移动
            {
                if (m_kAtkTarUnit != null)
                {
                    m_eUnitState = BeUnitState.US_Attack;
                    if(m_kAttr.uUnitRace != UnitRaceType.U_Building)
                        BeMain.KIPathFinder.StopUnit(m_kAttr.iIdx, m_kAttr.pkAgent);
                    return;
                }
                else
                {
                    if (m_kAttr.uUnitRace == UnitRaceType.U_Building)
                        return;

                    // Target index -1 means move to the leg coordinates.
                    BeMain.KIPathFinder.SetMoveTarget(m_kAttr.iIdx, m_kAttr.pkAgent, -1, m_iMoveTarPosX, m_iMoveTarPosY);
                }
            }
            // Reached only after a move order was issued this tick.
            ActSetUnitAction(UnitActionType.Walk);
        }

        /// <summary>
        /// Returns false when a chase exceeds BufferCDUpdateTime total: at 16 ms per tick, the 63rd
        /// tick reaches 1008 and the chase ends with the state set to Stand. With no chase target
        /// the timer resets to 0.
        /// </summary>
        private bool CheckFollowWantAtkUnit(int iDealTime)
        {
            bool bBreakFollow = false;
            if (m_kWantAtkUnit != null)//是否应继续追击
            {
                m_iFollowTargetTime += iDealTime;
                if (m_iFollowTargetTime > BeUnit.BufferCDUpdateTime)
                {
                    m_eUnitState = BeUnitState.US_Stand;
                    m_iFollowTargetTime = 0;
                    m_kWantAtkUnit = null;
                    bBreakFollow = true;
                }
            }
            else
            {
                m_iFollowTargetTime = 0;
            }
            return !bBreakFollow;
        }

        /// <summary>
        /// The current logic position is the starting value of the ref arguments that GetUnitPos
        /// fills.
        /// </summary>
        private void UnitAgentUpdatePos(int iHeight)
        {
            int iPosX = m_kAttr.iPosX;
            int iPosY = m_kAttr.iPosY;
            BeMain.KIPathFinder.GetUnitPos(m_kAttr.iIdx, m_kAttr.pkAgent, ref iPosX, ref iPosY);
            UpdateUnitPos(iPosX, iPosY, iHeight);
        }

        /// <summary>
        /// Throttled by LOGIC_FINDUNIT_INTERVAL. With bCheck the radius grows by 600 for bosses or
        /// 300 for others and is raised to at least the map's FindUnitRange: attack distance 200
        /// becomes 500, or 800 if FindUnitRange is 800.
        /// </summary>
        private BeUnit FindCanAttackUnit(int iDis, bool bCheck = true)
        {
            if (BeMain.KLogicMain.BGameOver || BeMain.KLogicMain.BaseMap.BMapGameOver)//结算后就
                return null;

            if (BeMain.KLogicMain.IGameTime - m_iLastFindUnitTime < BeDefine.LOGIC_FINDUNIT_INTERVAL) //查找频率每0.06秒一次
                return null;
            m_iLastFindUnitTime = BeMain.KLogicMain.IGameTime;

            if (bCheck)
            {
                //判定距离 为了处理一些在边缘的unit的寻找到目标的问题
                if (m_kAttr.uUnitRace == UnitRaceType.U_Boss)
                {
                    iDis += 600;
                }
                else
                {
                    iDis += 300;
                }

                if (iDis < BeMain.KLogicMain.BaseMap.FindUnitRange)
                    iDis = BeMain.KLogicMain.BaseMap.FindUnitRange;
            }

            BeUnit kNeed = null;

            // With a normal attack skill, target choice is delegated to it using the computed
            // radius.
            if (m_kUnitNormalSkill != null)
            {
                kNeed = m_kUnitNormalSkill.SelectTarget(iDis);
            }
            else
            {
                // Fallback scan over every unit: skips null, same camp, invincible and dead ones,
                // and compares squared centre distances with iDis squared, ignoring collision
                // sizes.
                int iMinDis = 9999999;
                //找到可攻击的最近unit
                FreeList kUnitList = BeMain.KLogicMain.GetAllUnitList();
                int iLen = kUnitList.Count;
                for (int i = 0; i < iLen; ++i)
                {
                    var kTarUnit = (BeUnit)kUnitList[i].v;
                    if (kTarUnit == null)
                        continue;

                    if (m_kAttr.ICamp == kTarUnit.KAttr.ICamp)
                        continue;

                    if (kTarUnit.HasStatus(BeBufferStatus.BBS_INVINCIBLE))//无敌
                        continue;

                    if (kTarUnit.IsDead())
                        continue;

                    int iX = kTarUnit.KAttr.iPosX - m_kAttr.iPosX;
                    int iY = kTarUnit.KAttr.iPosY - m_kAttr.iPosY;
                    int iSrcDis = iX * iX + iY * iY;
                    if (iSrcDis < iDis * iDis)
                    {
                        // A non-building in range replaces a building pick regardless of distance;
                        // otherwise the nearest candidate wins.
                        if (kNeed != null && kTarUnit.KAttr.uUnitRace != UnitRaceType.U_Building && kNeed.KAttr.uUnitRace == UnitRaceType.U_Building)
                        {
                            kNeed = kTarUnit;
                        }
                        else
                        {
                            if (iSrcDis < iMinDis)
                            {
                                iMinDis = iSrcDis;
                                kNeed = kTarUnit;
                            }
                        }

                    }

                }

            }
            return kNeed;
        }

        //unit死亡逻辑
        public void OnDead()
        {
            // Non-building units were counted in Init, so their death lowers the owner's unit
            // count.
            var player = BeMain.KLogicMain.GetPlayerData(m_kAttr.iPlayerIndex);
            if(player != null && m_kAttr.uUnitRace != UnitRaceType.U_Building)
            {
                player.iUnitCount--;
            }
            if(HasStatus(BeBufferStatus.BBS_FLY))//防止 诺克之影 队列地面物体产生问题 体现在收回以后的队列位置不正确 这边逻辑上没有问题
            {
                // Flying units are set down to height 0 before the death effect.
                ActSetUnitPosition(m_kAttr.iPosX, m_kAttr.iPosY, 0);
            }
            // Death effect lasts 3000 ms at the ground position.
            BeMain.KLogicMain.KEffectMgr.AddEffect(PosX, PosZ, 0, null, m_kAttr.kUnitRes.sDeathEffect, 3000);
            DelegateMethod.kDelegateUnitDead(this,m_kLastDamageSrc,m_iLastDamageSkill);

            // In the final battle, each death checks whether this unit's camp has lost.
            if (BeMain.KLogicMain.IsFinalBattle)
            {
                UnitOnfinalTurn(m_kAttr.ICamp);
            }
        }

        /// <summary>
        /// Adds one assist count for a hero of a camp other than the main player's, or for the main
        /// player's own hero.
        /// </summary>
        private void GameAssistHeroDead()
        {
            int usercamp = BeMain.KLogicMain.GetPlayerCamp(BeMain.KLogicMain.MainPlayer);
            if (m_kAttr.ICamp != usercamp && m_kAttr.uUnitRace == UnitRaceType.U_Hero)
            {
                BeMain.KIClientMain.AddGameAssist(1);
                return;
            }
            if (m_kAttr.iPlayerIndex == BeMain.KLogicMain.MainPlayer && m_kAttr.uUnitRace == UnitRaceType.U_Hero)
            {
                BeMain.KIClientMain.AddGameAssist(1);
                return;
            }
        }


        /// <summary>
        /// Calls FinalTurnGameover for the camp when none of its non-building units is alive;
        /// buildings do not keep a camp in play.
        /// </summary>
        private void UnitOnfinalTurn(int iCamp)
        {
            bool bNeed = true;
            FreeList kUnitList = BeMain.KLogicMain.GetAllUnitList();
            int iLen = kUnitList.Count;
            for (int i = 0; i < iLen; ++i)
            {
                var kTarUnit = (BeUnit)kUnitList[i].v;
                if (kTarUnit == null)
                    continue;

                if (kTarUnit.KAttr.ICamp == iCamp && kTarUnit.IsAlive() && (kTarUnit.KAttr.uUnitRace != UnitRaceType.U_Building))
                {
                    bNeed = false;
                    break;
                }
            }
            if(bNeed)
            {
                BeMain.KLogicMain.BaseMap.FinalTurnGameover(iCamp);
            }
        }


        /// <summary>
        /// Destroys both skills and replaces the buffer manager, dropping all buffs; attribute
        /// values are left as they are.
        /// </summary>
        public void Clear()
        {
            if (m_kUnitSkill != null)
            {
                m_kUnitSkill.Destroy();
            }

            if (m_kUnitNormalSkill != null)
            {
                m_kUnitNormalSkill.Destroy();
            }

            m_kBufferMgr = new BeBufferMgr(this);
        }

        public void SetUserData(BeUserData iValue)
        {
            // Flags accumulate by OR.
            kUserData |= iValue;
        }

        public BeUserData GetUserDatak()
        {
            return kUserData;
        }

        public void SetUserData(int iValue)
        {
            iUserData = iValue;
        }

        public int GetUserData()
        {
            return iUserData;
        }

        #region 给回放系统用
        /// <summary>
        /// 获取unit的唯一标识
        /// </summary>
        /// <returns></returns>
        public long ActGetUnitID()
        {
            return m_kAttr.iUnitID;
        }

        /// <summary>
        /// 获取unit type
        /// 由策划管理
        /// </summary>
		/// <returns></returns>
		public int ActGetUnitTypeID()
		{
			return m_kAttr.iUnitTypeID;
		}

        /// <summary>
        /// 获取unit level
        /// </summary>
        /// <returns></returns>
        public int ActGetUnitLevel()
        {
            return m_kAttr.iLevel;
        }

        /// <summary>
        /// 获取unit阵营
        /// </summary>
        /// <returns></returns>
        public int ActGetUnitBelong()
        {
            return m_kAttr.ICamp;
        }

        /// <summary>
        /// 命令单位移动
        /// </summary>
        /// <param name="iPosX"></param>
        public void ActMovePosition(int iPosX, int iPosZ)
        {
            // Sets only the current leg target and not the state; if the unit is in Stand,
            // UnitStand overwrites it before moving.
            m_iMoveTarPosX = iPosX;
            m_iMoveTarPosY = iPosZ;
        }

        /// <summary>
        /// 命令单位进攻指定地点
        /// </summary>
        /// <param name="iPosX"></param>
        /// <param name="iPosZ"></param>
        public void ActAttackPosition(int iPosX, int iPosZ)
        {
            // Forces Stand and drops the road list, so the next UnitStand heads straight for the
            // new final position.
            m_iFinalPosX = iPosX;
            m_iFinalPosY = iPosZ;
            m_eUnitState = BeUnitState.US_Stand;
            m_kRoadPoint = null;
        }

        #endregion

        private bool IsNormalAttack(int iSkillID)
        {
            // Skill id -1, the default and the one used by periodic buff damage, counts as a
            // normal attack here.
            return iSkillID == AttackSkill.KTargetAttackID || iSkillID == -1 || iSkillID == AttackSkill.KPositionAttackID;
        }

        //添加了iFlag 1 为非强制准确处理 2 为强制准确
        public void OnBeDamaged(int iDamage, BeUnit kSrcUnit,int iSkillTypeID = -1, int iFlag = 0)
        {
            // Invincibility returns before any delegate, effect or record of the hit.
            if (HasStatus(BeBufferStatus.BBS_INVINCIBLE))
                return;

            //种族伤害加成
            if (kSrcUnit != null)
            {
                // Restraint rate is a percentage by the two units' locations: 200 damage at rate
                // 150 becomes 300.
                iDamage = iDamage * StaticData.GetUnitRestraintRate(kSrcUnit.KAttr.eUnitLocation, this.KAttr.eUnitLocation) / 100;
            }

            //迎接挑战
            {
                int ignoreMinDamage = GetUnitBufferPropAdd(BeBufferPropType.BBA_IGNORE_MIN_DAMAGE);
                if (ignoreMinDamage > 0 && IsNormalAttack(iSkillTypeID)) 
                {
                    // Thresholds are percentages of this unit's base attack number. With value 50
                    // and base 400 the threshold is 200, so a 180 normal hit drops to 54. The max
                    // check that follows sees the already reduced value.
                    int ignoreMinDamageValue = ignoreMinDamage * KAttr.iUnitBaseAttackNum / 100;
                    if (iDamage <= ignoreMinDamageValue)
                    {
                        iDamage = iDamage * 30 / 100;
                    }
                }

                int ignoreMaxDamage = GetUnitBufferPropAdd(BeBufferPropType.BBA_IGNORE_MAX_DAMAGE);
                if (ignoreMaxDamage > 0 && IsNormalAttack(iSkillTypeID))
                {
                    int ignoreMaxDamageValue = ignoreMaxDamage * KAttr.iUnitBaseAttackNum / 100;
                    if (iDamage >= ignoreMaxDamageValue)
                    {
                        iDamage = iDamage * 30 / 100;
                    }
                }
            }

            // 无敌格挡
            if (HasStatus(BeBufferStatus.BBS_BLOCK))
            {
                iDamage = 0;
            }

            // 免疫魔法
            if(HasStatus(BeBufferStatus.BBS_MAGIC_IMMUNE) && (iSkillTypeID != AttackSkill.KPositionAttackID && iSkillTypeID != AttackSkill.KTargetAttackID))
                iDamage = 0;

            // The pre-damage delegate sees damage before the append step; the after-damage
            // delegate sees the final amount actually subtracted.
            DelegateMethod.kDelegateOnUnitPreDamage(null == kSrcUnit ? null : kSrcUnit, this, iDamage, iFlag);
            int iResultDamage = OnUnitDamageAppend(iDamage,kSrcUnit);
            m_kAttr.IUnitHp -= iResultDamage;
            // HP is clamped to [0, max], so negative damage heals up to max at most.
            KAttr.IUnitHp = Math.Min(Math.Max(KAttr.IUnitHp, 0), KAttr.iUnitMaxHp);
            SetLastDamageFrom(kSrcUnit,iSkillTypeID);
            DelegateMethod.kDelegateOnUnitAfterDamage(null == kSrcUnit ? null : kSrcUnit, this, iResultDamage, iFlag);

            if (kSrcUnit != null)
            {
                // One damage resource name takes the overload with 2 as last argument; all others
                // take false.
                if (KAttr.kUnitRes.sUnitDamage == "jianz_hit01")
                    BeMain.KLogicMain.ActAddUnitAttach(this, "Chest Ref", KAttr.kUnitRes.sUnitDamage, BufferCDUpdateTime, 2);
                else
                    BeMain.KLogicMain.ActAddUnitAttach(this, "Chest Ref", KAttr.kUnitRes.sUnitDamage, BufferCDUpdateTime, false);
            }

            BeMain.KIClientMain.ToHitBloodShow(this, -iResultDamage);

            if (kSrcUnit != null)
            {
                // The client is given the damage before the append step, not the amount
                // subtracted.
                BeMain.KIClientMain.OnUnitBeDamaged(this, kSrcUnit, iDamage, iSkillTypeID);
            }
        }

        /// <summary>
        /// Reflects a percentage of the attacker's current attack number straight into its HP:
        /// attack 300 with bounce 20 takes 60. HP is changed directly, without OnBeDamaged's
        /// invincibility check or clamp. Attacking buildings are exempt.
        /// </summary>
        public static void UnitDamageBounce(BeUnit kSrcUnit, BeUnit kTarUnit)
        {
            int iValue = kTarUnit.GetUnitBufferPropAdd(BeBufferPropType.BBA_DAMAGE_BOUNCE);
            if (kSrcUnit.KAttr.uUnitRace == UnitRaceType.U_Building)
                return;

            if (iValue > 0)
            {
                int iTemp = kSrcUnit.KAttr.iUnitAtkNum * iValue / 100;
                kSrcUnit.KAttr.IUnitHp -= iTemp;
                BeMain.KLogicMain.KEffectMgr.AddHangingEffect(kSrcUnit, "UB03_hit02", "Chest Ref", BufferCDUpdateTime);
                kSrcUnit.SetLastDamageFrom(kTarUnit);
            }
        }


        //受到伤害的同时修改额外伤害增量 后期和处理评分的时候做一定的耦合
        public int OnUnitDamageAppend(int iBaseDamage, BeUnit kSrcUnit)
        {
            bool bIgnoreDamageAppend = false;
            if (kSrcUnit != null)
            {
                bIgnoreDamageAppend = kSrcUnit.HasStatus(BeBufferStatus.BBS_TRUE_DAMAGE);
            }
            if (bIgnoreDamageAppend)
            {
                return iBaseDamage;
            }

            //判断是否有操作添加额外伤害的影响
            int iTemp = GetUnitBufferPropAdd(BeBufferPropType.BBA_DAMAGE_APPEND);
            iTemp = Math.Max(iTemp, -100);
            if (iTemp != 0)
            {
                iBaseDamage = iBaseDamage * (100 + iTemp) / 100;
            }
            return iBaseDamage;
        }

        /// <summary>
        /// Ignored for dead units and non-positive values; HP is not clamped to max here.
        /// </summary>
        public void ActAddUnitHp(int iValue)
        {
            if (IsDead())
                return;

            if (iValue <= 0)
                return;
            m_kAttr.IUnitHp += iValue;
            BeMain.KIClientMain.ToHitBloodShow(this, iValue);
        }

        //统一的给单位添加附加状态start 参数为 附加状态 和 附加状态时间
        public void ActAddBufferStatus(BeBufferStatus kStatus, int iPersistentTime)
        {
            AddBufferStatus(kStatus, iPersistentTime);

            // After the status is added, a non-building that is now immobile or flying is stopped
            // and forced to Stand.
            if (m_kAttr.uUnitRace != UnitRaceType.U_Building)
            {
                if (HasStatus(BeBufferStatus.BBS_CANNOT_MOVE) || HasStatus(BeBufferStatus.BBS_FLY))
                {
                    BeMain.KIPathFinder.StopUnit(m_kAttr.iIdx, m_kAttr.pkAgent);
                    m_eUnitState = BeUnitState.US_Stand;
                }
            }
        }
        //统一的给单位添加附加状态start

        //统一的给单位添加附加属性start 参数为属性 和属性持续时间  属性改变值
        public void ActAddBufferAppend(BeBufferPropType kAppend, int iPersistentTime, int iEffectNum, bool bReset = true)
        {
            AddBufferPropAdd(kAppend, iPersistentTime, iEffectNum, bReset);
        }

        public void ActSetUnitInSkill(int iTime)
        {
            ActAddBufferStatus(BeBufferStatus.BBS_USE_SKILL, iTime);
        }

        /// <summary>
        /// 设置攻击目标
        /// </summary>
        /// <param name="kTarget"></param>
        public void ActSetAttackTarget(BeUnit kTarget)
        {
            // Sets the chase target and forces Stand; UnitStand then switches to Move, where the
            // chase is run.
            m_kWantAtkUnit = kTarget;
            m_eUnitState = BeUnitState.US_Stand;
            m_kAtkTarUnit = null;
        }

        /// <summary>
        /// 设置单位的动作
        /// </summary>
        /// <param name="kAction"></param>
        /// <param name="iActionTime"></param>
        public void ActSetUnitAction(UnitActionType kAction, int iActionTime = 500)
        {
            m_kAttr.uUnitAction = kAction;
            // Skill animations also set BBS_USE_SKILL for the action time, which makes Update stop
            // the agent and pause normal attacks.
            if (kAction == UnitActionType.Skill_A || kAction == UnitActionType.Skill_B)
            {
                ActAddBufferStatus(BeBufferStatus.BBS_USE_SKILL, iActionTime);
            }
        }

        /// <summary>
        /// 设置发呆状态
        /// </summary>
        /// <param name="bValue"></param>
        public void ActSetUnitIdle(bool bValue, int iIdleTimeValue = 99999999)
        {
            // Idle ends when the game time passes start plus duration, 99999999 ms by default.
            // Passing false clears idle and forces Stand; the agent is resumed by a later Update.
            m_bIdle = bValue;
            m_eUnitState = BeUnitState.US_Stand;
            if (bValue)
            {
                BeMain.KIPathFinder.StopUnit(m_kAttr.iIdx, m_kAttr.pkAgent);
                m_iIdleTime = iIdleTimeValue + BeMain.KLogicMain.IGameTime;
            }
        }

        public void ActSetUnitCanNotMove(bool bValue)
        {
            if (bValue)
            {
                // Enabling uses a very long duration and stops at once; disabling re-adds the
                // status with duration 0.
                ActAddBufferStatus(BeBufferStatus.BBS_CANNOT_MOVE, 99999999);
                BeMain.KIPathFinder.StopUnit(m_kAttr.iIdx, m_kAttr.pkAgent);
                m_eUnitState = BeUnitState.US_Stand;
            }
            else
            {
                ActAddBufferStatus(BeBufferStatus.BBS_CANNOT_MOVE, 0);
            }
        }

        public void ActSetUnitStunIdle(bool bValue)
        {
            if (bValue)
            {
                // Same on/off pattern as ActSetUnitCanNotMove, for stun.
                ActAddBufferStatus(BeBufferStatus.BBS_STUN, 99999999);
                BeMain.KIPathFinder.StopUnit(m_kAttr.iIdx, m_kAttr.pkAgent);
                m_eUnitState = BeUnitState.US_Stand;
            }
            else
            {
                ActAddBufferStatus(BeBufferStatus.BBS_STUN, 0);
            }
        }

        public void ActSetUnitCanNotAttack(bool bValue)
        {
            if (bValue)
            {
                // On/off through durations 999999999 and 0.
                ActAddBufferStatus(BeBufferStatus.BBS_CANNOT_ATTACK, 999999999);
            }
            else
            {
                ActAddBufferStatus(BeBufferStatus.BBS_CANNOT_ATTACK, 0);
            }
        }

        public void ActSetUnitInvincible(bool bValue)
        {
            if (bValue)
            {
                // On/off through durations 999999999 and 0; while on, OnBeDamaged ignores hits and
                // FindCanAttackUnit's scan skips the unit.
                ActAddBufferStatus(BeBufferStatus.BBS_INVINCIBLE, 999999999);
            }
            else
            {
                ActAddBufferStatus(BeBufferStatus.BBS_INVINCIBLE, 0);
            }
        }

        /// <summary>
        /// 设置单位坐标
        /// </summary>
        /// <param name="iPosX"></param>
        /// <param name="iPosZ"></param>
        /// <param name="iHeight"></param>
        public void ActSetUnitPosition(int iPosX, int iPosZ, int iHeight)
        {
            // Before the map is ready there is no agent to move, so fields are written directly;
            // after that the agent is placed and the logic position read back from it.
            if (!BeMain.KLogicMain.BaseMap.Inited)
            {
                m_kAttr.iPosX = iPosX;
                m_kAttr.iPosY = iPosZ;
                m_kAttr.iPosZ = iHeight;
                return;
            }

            BeMain.KIPathFinder.SetUnitPos(m_kAttr.iIdx, m_kAttr.pkAgent, iPosX, iPosZ, iHeight);
            UnitAgentUpdatePos(iHeight);
        }

        /// <summary>
        /// Writes logic fields only; the agent is not touched.
        /// </summary>
        internal void UpdateUnitPos(int iPosX, int iPosZ, int iHeight)
        {
            m_kAttr.iPosX = iPosX;
            m_kAttr.iPosY = iPosZ;
            m_kAttr.iPosZ = iHeight;
        }

        public void ActSetUnitRoadPoint(List<BePoint> kList)
        {
            // Does not reset m_iRoadMoveIndex, so a new list is followed from the current index.
            m_kRoadPoint = kList;
        }

        public void ActClearUnitRoadPoint()
        {
            m_kRoadPoint = null;
        }

        //战斗精灵次数修改->CD倒计时占比
        int m_iCDTimePercent = 100;

        /// <summary>
        /// 设置CD百分比
        /// </summary>
        public void ActSetCDPercent(int iCDPercent)
        {
            // Values outside 0..100 are ignored and the previous percentage, 100 by default, is
            // kept.
            if (iCDPercent > 100 || iCDPercent < 0)
                return;

            m_iCDTimePercent = iCDPercent;
        }

        /// <summary>
        /// 获取CD百分比 
        /// </summary>
        public int ActGetCDPercent()
        {
            return m_iCDTimePercent;
        }

        public void ActSetUnitBaseBuilding (bool bValue)
        {
            m_kAttr.bBaseBuilding = bValue;
        }

        public bool ActIsBaseBuilding
        {
            get
            {
                return m_kAttr.bBaseBuilding;
            }
        }

        public BeUnit()
        {
            // The buffer manager exists from construction, so status queries work before Init.
            m_kBufferMgr = new BeBufferMgr(this);
        }

        /// <summary>
        /// Skills are created even without player data; equipment, rank buffs, population count and
        /// feature index need a player. iFeatureIdx is -1 when the player has no entry for this
        /// unit type.
        /// </summary>
        internal void Init()
        {
            BePlayerData kPlayer = BeMain.KLogicMain.GetPlayerData(m_kAttr.iPlayerIndex);
            InitSkill();

            if (kPlayer == null)
                return;
            InitEquip(kPlayer);
            InitRankBuff();

            //人口统计
            if (m_kAttr.uUnitRace != UnitRaceType.U_Building)
            {
                kPlayer.iUnitCount++;
            }

            if (!kPlayer.kCardFeatureRef.TryGetValue(m_kAttr.iUnitTypeID, out m_kAttr.iFeatureIdx))
            {
                m_kAttr.iFeatureIdx = -1;
            }

        }

        /// <summary>
        /// Adds each buff id listed for this unit type, with the unit itself as source.
        /// </summary>
        void InitRelationBuff(BePlayerData kPlayer)
        {
            List<int> kValue;
            if (kPlayer.kRelationBuff.TryGetValue(m_kAttr.iUnitTypeID, out kValue))
            {
                int iBuffID = 0;
                for (int j = 0; j < kValue.Count; j++)
                {
                    iBuffID = kValue[j];
                    AddUnitBuff(this, iBuffID);
                }
            }
        }

        void InitRankBuff()
        {
            // Rank buffs are looked up by the base unit type when one is set, otherwise by the
            // unit's own id, together with its rank; both buff ids of the row are added.
            int iTypeID = m_kAttr.kUnitRes.iBaseUnitTypeID != 0 ? m_kAttr.kUnitRes.iBaseUnitTypeID : m_kAttr.kUnitRes.uID;
            Table.UnitStar kRes = StaticData.KUnitStarTable.Get(iTypeID, m_kAttr.iRank);

            if (kRes != null)
            {
                AddUnitBuff(this, (int)kRes.uBuffID1);
                AddUnitBuff(this, (int)kRes.uBuffID2);
            }
        }

        /// <summary>
        /// Heroes only, and skipped during reborn. Props with iAddToBase 1 change base values
        /// directly, HP and attack percentages in ten-thousandths of the original base and attack
        /// CD in plain percent: base HP 1000 with 500 adds 50, base speed 1000 with CD 10 subtracts
        /// 100. Other props accumulate into the equipment fields that OnRecalcUnitAttr also reads.
        /// </summary>
        void InitEquip(BePlayerData kPlayer)
        {
            if (m_kAttr.uUnitRace == UnitRaceType.U_Hero && !m_kAttr.bWaitReborn)
            {
                int iSpeedAdd = 0;
                int iAtkNumAdd = 0;
                int iHpAdd = 0;
                for (int i = 0; i < kPlayer.kPropIDs.Count; ++i)
                {
                    uint iPropId = kPlayer.kPropIDs[i];
                    Table.Prop kProp = StaticData.KPropTableInfo.Get(iPropId);
                    if (kProp == null)
                        continue;

                    if (kProp.iAddToBase == 1)
                    {
                        if (kProp.iIsHPPer == 1)
                            iHpAdd += (m_kAttr.iUnitBaseMaxHp * (kProp.iHp) / 10000);
                        else
                            iHpAdd += kProp.iHp;

                        if (kProp.iIsAtkNumPer == 1)
                            iAtkNumAdd += (m_kAttr.iUnitBaseAttackNum * kProp.iAttackNum / 10000);
                        else
                            iAtkNumAdd += kProp.iAttackNum;

                        if (kProp.iIsAtkCDPer == 1)
                            iSpeedAdd += (m_kAttr.iUnitBaseAttackSpeed * (kProp.iAttackCD) / 100);
                        else
                            iSpeedAdd += kProp.iAttackCD;
                    }
                    else
                    {
                        if (kProp.iIsHPPer == 1)
                            m_kAttr.iUnitPropAddMaxHpPer += kProp.iHp;
                        else
                            m_kAttr.iUnitPropAddMaxHp += kProp.iHp;

                        if (kProp.iIsAtkNumPer == 1)
                            m_kAttr.iUnitPropAddAttackNumPer += kProp.iAttackNum;
                        else
                            m_kAttr.iUnitPropAddAttackNum += kProp.iAttackNum;

                        if (kProp.iIsAtkCDPer == 1)
                            m_kAttr.iUnitPropAddAttackSpeedPer += kProp.iAttackCD;
                        else
                            m_kAttr.iUnitPropAddAttackSpeed += kProp.iAttackCD;
                    }

                }

                // Base values change only after the loop, so every percentage above is taken from
                // the original base; derived max HP, attack and attack time are then computed and
                // HP filled.
                m_kAttr.iUnitBaseMaxHp += iHpAdd;
                m_kAttr.iUnitMaxHp = (m_kAttr.iUnitBaseMaxHp + m_kAttr.iUnitPropAddMaxHp) * (10000 + m_kAttr.iUnitPropAddMaxHpPer) / (10000);
                m_kAttr.IUnitHp = m_kAttr.iUnitMaxHp;
                m_kAttr.iUnitBaseAttackNum += iAtkNumAdd;
                m_kAttr.iUnitAtkNum = (m_kAttr.iUnitBaseAttackNum + m_kAttr.iUnitPropAddAttackNum) * (10000 + m_kAttr.iUnitPropAddAttackNumPer) / (10000);
                m_kAttr.iUnitBaseAttackSpeed -= iSpeedAdd;
                m_kAttr.iUnitAtkTime = CalcAttackSpeed(m_kAttr.iUnitPropAddAttackSpeedPer);
            }

        }

        void InitSkill()
        {
            BeSkill kSkill;
            // Active skill slot; its action time is copied into iUnitSkillTime.
            if (m_kAttr.kUnitRes.iSkillTypeID != 0)
            {
                kSkill = CreateSkill(m_kAttr.kUnitRes.iSkillTypeID);
                if (kSkill != null)
                {
                    AttachSkill(kSkill);
                    m_kAttr.iUnitSkillTime = kSkill.GetSkillRes().iSkillActionTime;
                }
            }

            // Basic attack slot, stored through AttachNormalSkill.
            if (m_kAttr.kUnitRes.iBasicSkillID != 0)
            {
                kSkill = CreateSkill(m_kAttr.kUnitRes.iBasicSkillID);
                if (kSkill != null)
                {
                    AttachNormalSkill(kSkill);
                }
            }
        }

        /// <summary>
        /// Builds a skill by reflection from the table row's class name and binds it to the table
        /// row and this unit. A missing row or unresolved class logs an error and returns null.
        /// Type.GetType with a non-qualified name resolves only in the calling assembly or core
        /// library; the class needs a public parameterless constructor and must derive from BeSkill
        /// or the cast throws.
        /// </summary>
        BeSkill CreateSkill(int iSkillTypeID)
        {
            var kSkillRes = StaticData.KSkillTableInfo.Get(iSkillTypeID);
            if (kSkillRes != null)
            {
                var kSkillClass = Type.GetType(kSkillRes.sSkillClass);
                if (kSkillClass == null)
                {
                    Log.Error(m_kAttr.kUnitRes.sName + kSkillRes.sSkillClass + "不匹配 无法创建技能");
                    return null;
                }
                object kObj = Activator.CreateInstance(kSkillClass);
                var kSkill = (BeSkill)(kObj);
                kSkill.SetRes(kSkillRes);
                kSkill.SetBaseUnit(this);
                return kSkill;
            }
            else
            {
                Log.Error(string.Format("{0} is not in skilltable", iSkillTypeID));
                return null;
            }
            
        }


        internal void SetLastDamageFrom(BeUnit kAttacker, int iAttackSkillID = -1)
        {
            m_kLastDamageSrc = kAttacker;
            m_iLastDamageSkill = iAttackSkillID;
        }

        /// <summary>
        /// Edge distance: centre distance minus half of each collision size, negative when
        /// overlapping. Centres 500 apart with collisions 100 and 60 give 420. A null target gives
        /// 0.
        /// </summary>
        public int GetUnitDistance (BeUnit kTarUnit)
        {
            if (kTarUnit == null)
                return 0;

            int iXSrc = PosX;
            int iXTar = kTarUnit.PosX;
            int iYSrc = PosZ;
            int iYTar = kTarUnit.PosZ;
            return BeSupport.GetDis(iXSrc, iYSrc, iXTar, iYTar) - m_kAttr.kUnitRes.iCollision / 2 - kTarUnit.KAttr.kUnitRes.iCollision / 2;
        }

        public void SetDead(bool bDeathAction = true)
        {
            // HP -1 makes IsDead true; the flag tells whether a death animation plays.
            m_kAttr.IUnitHp = -1;
            m_kAttr.bDeathAction = bDeathAction;
        }

        /// <summary>
        /// Arms reborn for WaitReborn: delay, HP (0 or less means full), position and whether the
        /// health bar shows.
        /// </summary>
        public void SetReborn(int iRebornDelayTime, int iRebornHp, int iRebornPosX, int iRebornPosZ, bool bShowBlood = false)
        {
            m_kAttr.bCanReborn = true;
            m_kAttr.iRebornDelayTime = iRebornDelayTime;
            m_kAttr.iRebornHp = iRebornHp;
            m_kAttr.iRebornPosX = iRebornPosX;
            m_kAttr.iRebornPosZ = iRebornPosZ;
            m_kAttr.bShowBlood = bShowBlood;
        }
    }
}
