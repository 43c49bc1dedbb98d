/*
 * Runs a unit's basic attack as a four-state cycle (Move, Start, Attack, Stop). Each state is
 * handled by its own AttackStateMachine object, held in a dictionary keyed by the current state.
 * SetBaseUnit must run before anything else: it reads the unit's resource data and builds both the
 * state objects and the state-to-animation map. Update forwards each tick to the current state's
 * machine, which calls back into IsInterrupted, ShouldStartAttack, AttackTarget and ChangeState on
 * this skill. Entering a state plays its mapped animation and adds or removes the attacking buff.
 * Time inside a state is scaled by the unit's attack speed, and the hit lands at a point derived
 * from the animation's timing.
 */
using System.Collections.Generic;

namespace Logic
{
    internal class AttackSkill_4 : AttackSkill
    {
        /// <summary>
        /// In this file only ChangeState assigns this. Its value must be a key of both
        /// dictionaries, which SetBaseUnit fills for all four states.
        /// </summary>
        protected AttackState m_eCurrentState = AttackState.Move;
        protected Dictionary<AttackState, AttackStateMachine> m_dicStateMachine = new Dictionary<AttackState, AttackStateMachine>();
        /// <summary>
        /// Animation that EnterState plays when each state is entered.
        /// </summary>
        protected Dictionary<AttackState, UnitActionType> m_dicStateAction = new Dictionary<AttackState, UnitActionType>();
        /// <summary>
        /// Extra distance that AttackTarget allows beyond iUnitAtkDis. With range 300, a target at
        /// 390 is still hit, while ShouldStartAttack uses the plain 300.
        /// </summary>
        protected int m_iReviseRange = 100;

        /// <summary>
        /// A zero value makes ChangeState skip the Start state; a zero m_iStopDuration likewise
        /// skips Stop.
        /// </summary>
        public int m_iStartDuration = 0;
        public int m_iStopDuration = 0;

        /// <summary>
        /// True when the unit resource names a missile effect. HitUnit then sends a missile instead
        /// of dealing damage directly.
        /// </summary>
        protected bool m_bHasMissile;

        /// <summary>
        /// Uses Dictionary.Add, so a second call on the same instance throws on the duplicate keys.
        /// m_kBaseUnit is assigned first because the AsmForAttack constructor reads the unit's
        /// attack timing.
        /// </summary>
        public override void SetBaseUnit(BeUnit kUnit)
        {
            m_kBaseUnit = kUnit;

            BeUnitAttr kAttr = m_kBaseUnit.KAttr;
            m_iSkillTypeID = kAttr.kUnitRes.iBasicSkillID;
            m_iAffectRadius = kAttr.kUnitRes.iAttackExtraDis;

            m_sMissileEffect = kAttr.kUnitRes.sUnitMissile;
            m_bHasMissile = !string.IsNullOrEmpty(m_sMissileEffect);

            m_iMissileSpeed = kAttr.kUnitRes.iMissileSpeed;
            m_iMissileHeight = kAttr.kUnitRes.iMissileHeight;
            m_iStartDuration = kAttr.kUnitRes.iStartAttackDuration;
            m_iStopDuration = kAttr.kUnitRes.iStopAttackDuration;

            // The durations are passed by value here. Later changes to m_iStartDuration or
            // m_iStopDuration still affect ChangeState's skipping, but not the durations that
            // AsmForStart and AsmForStop hold.
            m_dicStateMachine.Add(AttackState.Move, new AsmForMove(this));
            m_dicStateMachine.Add(AttackState.Start, new AsmForStart(this, m_iStartDuration));
            m_dicStateMachine.Add(AttackState.Attack, new AsmForAttack(this));
            m_dicStateMachine.Add(AttackState.Stop, new AsmForStop(this, m_iStopDuration));

            m_dicStateAction.Add(AttackState.Move, UnitActionType.Walk);
            m_dicStateAction.Add(AttackState.Start, UnitActionType.Ready_A);
            m_dicStateAction.Add(AttackState.Attack, UnitActionType.Attack_A);
            m_dicStateAction.Add(AttackState.Stop, UnitActionType.Ready_B);
        }

        public override void Update(int iDeltaTime)
        {
            // Throws KeyNotFoundException if SetBaseUnit has not filled the dictionary yet.
            m_dicStateMachine[m_eCurrentState].Update(iDeltaTime);
        }

        /// <summary>
        /// A radius of -1 means the unit's attack distance. Invincible enemies and base buildings
        /// are skipped, and so are flying enemies when the attacker is not ranged. Priority order:
        /// an enemy attacking this unit, then the first enemy attacking something else, then the
        /// first enemy with no target. Returns null when none qualifies.
        /// </summary>
        public override BeUnit SelectTarget(int iSearchRadius = -1)
        {
            if (iSearchRadius == -1)
            {
                iSearchRadius = m_kBaseUnit.KAttr.iUnitAtkDis;
            }
            BeUnit backup = null;
            BeUnit backup2 = null;
            BeUnit result = null;
            List<BeUnit> allEnemies = FindEnemyUnitAtUnit(m_kBaseUnit, iSearchRadius, true, true, true, true);
            for (int i = 0; i < allEnemies.Count; i++)
            {
                BeUnit target = allEnemies[i];

                if (target.HasStatus(BeBufferStatus.BBS_INVINCIBLE))
                {
                    continue;
                }
                
                if (!IsUnitRanged(m_kBaseUnit) && IsUnitFly(target))
                {
                    continue;
                }
                
                if (target.ActIsBaseBuilding)
                {
                    continue;
                }

                BeUnit beht = target.AtkTarUnit;
                if (beht != null)
                {
                    // Casting to object forces a reference comparison, so any == overload on
                    // BeUnit is bypassed.
                    if ((object) beht == (object) m_kBaseUnit)
                    {
                        result = target;
                        // The first enemy already attacking this unit wins at once; the rest of
                        // the list is not examined.
                        break;
                    }
                    
                    // Only the first such enemy in list order is kept.
                    if (backup == null)
                    {
                        backup = target;
                    } 
                }
                else if (backup2 == null) 
                {
                    backup2 = target;
                }
            }

            // If there's only one unit in range, just pick that
            if (allEnemies.Count == 1
                && !allEnemies[0].HasStatus(BeBufferStatus.BBS_INVINCIBLE)
                && !(!IsUnitRanged(m_kBaseUnit) && IsUnitFly(allEnemies[0])))
            {
                // This check does not exclude base buildings, so a lone base building can become
                // the fallback. It is returned only when no candidate of higher priority was
                // found.
                backup2 = allEnemies[0];
            }
            
            BeUnit retTarget = null;
            if (result != null)
            {
                retTarget = result;
            }
            else if (backup != null)
            {
                retTarget = backup;
            }
            else if (backup2 != null)
            {
                retTarget = backup2;
            }

            return retTarget;
        }

        /// <summary>
        /// Rejects null, same-camp, dead, and out-of-range units. With attack distance 300 and
        /// iRevise 100, distance 400 passes and 401 fails.
        /// </summary>
        protected bool IsValid(BeUnit kUnit, int iRevise = 0)
        {
            if (kUnit == null)
            {
                return false;
            }
            if (kUnit.KAttr.ICamp == m_kBaseUnit.KAttr.ICamp)
            {
                return false;
            }
            if (kUnit.IsDead())
            {
                return false;
            }
            if (m_kBaseUnit.GetUnitDistance(kUnit) > m_kBaseUnit.KAttr.iUnitAtkDis + iRevise)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The attacking buff is added or removed on the unit itself, which acts as both source and
        /// holder.
        /// </summary>
        private void SetUnitAttacking(bool bIsAttacking)
        {
            if (bIsAttacking)
            {
                m_kBaseUnit.AddUnitBuff(m_kBaseUnit, BeUnit.BuildInBuff.BIB_ATTACKING);
            }
            else
            {
                //free the attacking buff
                m_kBaseUnit.DelUnitBuff(BeUnit.BuildInBuff.BIB_ATTACKING);
            }
        }

        /// <summary>
        /// Reached through AttackStateMachine.Enter after ChangeState has switched m_eCurrentState.
        /// Stop leaves the attacking buff as it is, and only Move removes it.
        /// </summary>
        public virtual void EnterState()
        {
            switch (m_eCurrentState)
            {
                case AttackState.Move: SetUnitAttacking(false); break;
                case AttackState.Start: SetUnitAttacking(true); break;
                case AttackState.Attack: SetUnitAttacking(true); break;
                case AttackState.Stop: break;
            }

            m_kBaseUnit.ActSetUnitAction(m_dicStateAction[m_eCurrentState]);
        }

        /// <summary>
        /// Using another skill interrupts without changing the animation. Stun or cannot-attack
        /// also forces Stand, and this happens on every tick the status lasts, because each state's
        /// Update calls this. The attack state itself does not change; the caller only resets its
        /// timer.
        /// </summary>
        public bool IsInterrupted()
        {
            if (m_kBaseUnit.HasStatus(BeBufferStatus.BBS_USE_SKILL))
            {
                return true;
            }
            if (m_kBaseUnit.HasStatus(BeBufferStatus.BBS_STUN) || m_kBaseUnit.HasStatus(BeBufferStatus.BBS_CANNOT_ATTACK))
            {
                m_kBaseUnit.ActSetUnitAction(UnitActionType.Stand);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Cycle: Move goes to Start (or to Attack when the start duration is 0), Start goes to
        /// Attack, Attack goes to Stop (or to Move when the stop duration is 0), and Stop goes to
        /// Move. Leave runs on the old state before the assignment and Enter on the new state after
        /// it, so EnterState sees the new state.
        /// </summary>
        public virtual void ChangeState()
        {
            AttackState state = AttackState.Move;
            switch (m_eCurrentState)
            {
                case AttackState.Move: state = m_iStartDuration > 0 ? AttackState.Start : AttackState.Attack; break;
                case AttackState.Start: state = AttackState.Attack; break;
                case AttackState.Attack: state = m_iStopDuration > 0 ? AttackState.Stop : AttackState.Move; break;
                case AttackState.Stop: state = AttackState.Move; break;
            }

            m_dicStateMachine[m_eCurrentState].Leave();
            m_eCurrentState = state;
            m_dicStateMachine[m_eCurrentState].Enter();
        }

        /// <summary>
        /// Uses no extra range, so an attack starts only within the plain attack distance.
        /// </summary>
        public bool ShouldStartAttack()
        {
            return IsValid(m_kBaseUnit.AtkTarUnit);
        }

        /// <summary>
        /// Percentage speed from integer math. Base 1000 and attack time 800 give 125, so state
        /// time runs 25% faster. iUnitAtkTime must be nonzero.
        /// </summary>
        public int GetAttackSpeed()
        {
            return 100 * m_kBaseUnit.KAttr.iUnitBaseAttackSpeed / m_kBaseUnit.KAttr.iUnitAtkTime;
        }

        public void PlayAttackAction()
        {
            m_kBaseUnit.ActSetUnitAction(UnitActionType.Attack_A);
        }

        /// <summary>
        /// If the current target fails the widened range check, SelectTarget supplies another, but
        /// that choice is not written back to AtkTarUnit. Returns false when no valid target
        /// remains, which makes AsmForAttack change state.
        /// </summary>
        public virtual bool AttackTarget()
        {
            BeUnit target = m_kBaseUnit.AtkTarUnit;
            bool bHit = true;
            if (!IsValid(target, m_iReviseRange))
            {
                target = SelectTarget();
            }
            if (IsValid(target, m_iReviseRange))
            {
                int disX = target.PosX - m_kBaseUnit.PosX;
                int disZ = target.PosZ - m_kBaseUnit.PosZ;
                // Angle in radians from +X toward +Z. For example, dx 0 and dz 50 give π/2.
                double face = System.Math.Atan2(disZ, disX);
                m_kBaseUnit.KAttr.fFace = face;
                BeMain.KIPathFinder.SetUnitFace(m_kBaseUnit.KAttr.iIdx, m_kBaseUnit.KAttr.pkAgent, face);

                HitUnit(target);
            }
            else
            {
                bHit = false;
            }
            return bHit;
        }

        /// <summary>
        /// A missile hands the hit to an effect. Without one, an affect radius of 0 damages only
        /// the target, and any other radius deals area damage centred on the target's position. The
        /// attacker's hit effect plays in both cases.
        /// </summary>
        protected void HitUnit(BeUnit kUnit)
        {
            int iAttackNum = m_kBaseUnit.KAttr.iUnitAtkNum;
            if (m_bHasMissile)
            {
                int iPosX = m_kBaseUnit.PosX;
                int iPosZ = m_kBaseUnit.PosZ;
                int distance = m_kBaseUnit.GetUnitDistance(kUnit);
                // The skill type chooses between a unit-following effect and a position-based
                // effect; both receive the same arguments.
                if (m_iSkillTypeID == KTargetAttackID)
                {
                    BeMain.KLogicMain.KEffectMgr.AddEffect(kUnit, m_kBaseUnit, iPosX, iPosZ, iAttackNum, m_iMissileSpeed, m_iMissileHeight, distance, m_sMissileEffect, BeEffect.BeEffectAttackType.BET_ATTACK);
                }
                else
                {
                    BeMain.KLogicMain.KEffectMgr.AddPositionEffect(kUnit, m_kBaseUnit, iPosX, iPosZ, iAttackNum, m_iMissileSpeed, m_iMissileHeight, distance, m_sMissileEffect, BeEffect.BeEffectAttackType.BET_ATTACK);                    
                }
                DelegateMethod.kDelegateOnMissileCreate(m_kBaseUnit, kUnit);
            }
            else
            {
                if (m_iAffectRadius == 0)
                {
                    TakeDamage(kUnit, m_kBaseUnit, iAttackNum, m_iSkillTypeID);
                }
                else
                {
                    TakeAreaDamage(kUnit.PosX, kUnit.PosZ, iAttackNum, m_kBaseUnit, m_iSkillTypeID);
                }
            }

            // play hit effect
            if (m_kBaseUnit != null && m_kBaseUnit.KAttr.kUnitRes.sUnitHit != null)
            {
                BeMain.KLogicMain.KEffectMgr.AddHangingEffect(m_kBaseUnit, m_kBaseUnit.KAttr.kUnitRes.sUnitHit, "Throw Ref", 1000);
            }
        }
    }

    /// <summary>
    /// Common base for the four states. Enter resets the state timer and triggers the skill's entry
    /// logic, and AddStateTime advances that timer scaled by attack speed. The subclasses decide
    /// when to call ChangeState.
    /// </summary>
    abstract class AttackStateMachine
    {
        protected AttackSkill_4 m_kBaseSkill;
        protected int m_iBaseDuration;
        /// <summary>
        /// Attack-speed-scaled time since Enter or since the last reset inside a state.
        /// </summary>
        protected int m_iStateTime;

        public virtual void Enter()
        {
            // The timer is cleared before EnterState so the new state starts at 0.
            m_iStateTime = 0;
            m_kBaseSkill.EnterState();
        }

        public virtual void Update(int iDeltaTime)
        {
        }

        public virtual void Leave()
        {            
        }

        /// <summary>
        /// Scales real time by the attack-speed percentage, with a minimum of 1 per tick so time
        /// always advances. A delta of 33 at speed 125 adds 41; a delta of 1 at speed 50 computes 0
        /// and adds 1.
        /// </summary>
        protected void AddStateTime(int iDeltaTime)
        {
            int dt = iDeltaTime * m_kBaseSkill.GetAttackSpeed() / 100;
            if (dt < 1)
            {
                dt = 1;
            }
            m_iStateTime += dt;
        }

        protected bool IsInterrupted()
        {
            return m_kBaseSkill.IsInterrupted();
        }

        protected void ChangeState()
        {
            m_kBaseSkill.ChangeState();
        }
    }

    /// <summary>
    /// Uses no timer. It waits each tick until the current target is valid, checking interruption
    /// first.
    /// </summary>
    class AsmForMove : AttackStateMachine
    {
        public AsmForMove(AttackSkill_4 kContext)
        {
            m_kBaseSkill = kContext;
        }

        public override void Update(int iDeltaTime)
        {
            if (IsInterrupted())
            {
                return;
            }
            if (m_kBaseSkill.ShouldStartAttack())
            {
                ChangeState();
            }
        }
    }

    class AsmForStart : AttackStateMachine
    {
        public AsmForStart(AttackSkill_4 kContext, int iDuration)
        {
            m_kBaseSkill = kContext;
            m_iBaseDuration = iDuration;
        }

        /// <summary>
        /// Time is added before the interrupt check, and an interrupt then zeroes it, so the
        /// wind-up restarts. With a duration of 500, the state changes on the first tick whose
        /// total exceeds 500.
        /// </summary>
        public override void Update(int iDeltaTime)
        {
            AddStateTime(iDeltaTime);
            if (IsInterrupted())
            {
                m_iStateTime = 0;
                return;
            }
            if (m_iStateTime > m_iBaseDuration)
            {
                ChangeState();
            }
        }
    }

    /// <summary>
    /// One swing lasts m_iAttackTime of scaled time. The hit lands once, at m_iAttackPoint, and any
    /// time left over after a swing carries into the next one.
    /// </summary>
    class AsmForAttack : AttackStateMachine
    {
        private int m_iAttackTime;
        private readonly int m_iAnimationPoint;
        private readonly int m_iAnimationTime;
        private int m_iAttackPoint;

        private int m_iStartPoint;
        private bool m_bIsAttacked;
        /// <summary>
        /// Remembers an interruption so the attack animation is replayed once, on the first
        /// uninterrupted tick.
        /// </summary>
        private bool m_bIsInterrupted;

        public AsmForAttack(AttackSkill_4 kContext)
        {
            m_kBaseSkill = kContext;
            BeUnit beh = m_kBaseSkill.GetBaseUnit();
            m_iAttackTime = beh.KAttr.iUnitAtkTime;
            m_iAnimationPoint = beh.KAttr.kUnitRes.iAttackAnimationPoint;
            m_iAnimationTime = beh.KAttr.kUnitRes.iAttackAnimationTime;
            if (m_iAnimationTime == 0)
            {
                m_iAnimationTime = 1;
            }

            // Maps the animation's hit frame onto the attack time. Attack time 1000, point 300 and
            // animation time 600 give 500. An animation time of 0 is replaced by 1 above so this
            // division cannot fail.
            m_iAttackPoint = m_iAttackTime * m_iAnimationPoint / m_iAnimationTime;
        }

        public override void Enter()
        {
            // Cleared before base.Enter so a fresh entry starts with the hit still pending.
            m_bIsAttacked = false;
            base.Enter();
        }

        public override void Update(int iDeltaTime)
        {
            // On a swing's first tick, the state is left if the target is no longer valid.
            if (m_iStateTime == m_iStartPoint)
            {
                if (!m_kBaseSkill.ShouldStartAttack())
                {
                    ChangeState();
                }
            }

            AddStateTime(iDeltaTime);
            if (IsInterrupted())
            {
                m_iStateTime = 0;
                m_bIsInterrupted = true;
                return;
            }

            // Restores the attack animation, which an interruption may have replaced with Stand.
            if (m_bIsInterrupted)
            {
                m_bIsInterrupted = false;
                m_kBaseSkill.PlayAttackAction();
            }

            if (m_iStateTime < m_iAttackPoint)
            {
                return;
            }
            // Ensures one hit per swing. A missed target changes state.
            if (!m_bIsAttacked)
            {
                m_bIsAttacked = true;
                bool bHit = m_kBaseSkill.AttackTarget();
                if (!bHit)
                {
                    ChangeState();
                }
            }

            // With attack time 1000 and timer 1030, 30 carries over and becomes the new start
            // point, and the hit flag resets for the next swing.
            if (m_iStateTime > m_iAttackTime)
            {
                m_iStateTime -= m_iAttackTime;
                m_iStartPoint = m_iStateTime;
                m_bIsAttacked = false;
                m_kBaseSkill.PlayAttackAction();
            }
        }
    }

    /// <summary>
    /// Behaves like AsmForStart: an interrupt resets the timer, and the state changes once the
    /// timer exceeds the duration.
    /// </summary>
    class AsmForStop : AttackStateMachine
    {
        public AsmForStop(AttackSkill_4 kContext, int iDuration)
        {
            m_kBaseSkill = kContext;
            m_iBaseDuration = iDuration;
        }

        public override void Update(int iDeltaTime)
        {
            AddStateTime(iDeltaTime);
            if (IsInterrupted())
            {
                m_iStateTime = 0;
                return;
            }
            if (m_iStateTime > m_iBaseDuration)
            {
                ChangeState();
            }
        }
    }
}
