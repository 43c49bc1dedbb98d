/*
 * Defines skill scripts for NPC units; each class sets up its owning unit in SetBaseUnit and then
 * acts through the BeSkill cast cycle, through global DelegateMethod events, or through a
 * declarative BeAbilityMgr ability list. The summon classes record a friendly death in OnUnitDead,
 * and a later ShouldCast, BeginCast and CastSkill cycle spawns units at that spot. The wizard
 * classes keep a table of sub-abilities with their own cooldowns and dispatch the shared cast
 * cycle to whichever one is ready and finds a target. The remaining classes mostly apply passive
 * buffs at setup or react to missile and damage events. Every class that subscribes to a
 * DelegateMethod event in SetBaseUnit needs its Destroy (own or inherited) to unsubscribe the same
 * handler.
 */
using System;
using System.Collections.Generic;

namespace Logic
{
    /// <summary>
    /// Summons units where a qualifying friendly unit died; the death handler and the cast cycle
    /// communicate only through m_bShouldSummon and the stored position.
    /// </summary>
    class UnitSkill_300801 : BeSkill
    {
        /// <summary>
        /// Unit type id passed to CreateUnit; subclasses overwrite it in their SetBaseUnit.
        /// </summary>
        protected string sDogID = "UD01";
        /// <summary>
        /// How many units one CastSkill creates, all at the same stored position.
        /// </summary>
        protected int m_iSummonNumber = 1;
        /// <summary>
        /// Position of the most recent qualifying death; a later death overwrites it before the
        /// cast happens, so only the last position is used.
        /// </summary>
        protected int m_iSummonPosX;
        protected int m_iSummonPosZ;
        /// <summary>
        /// Raised by OnUnitDead and cleared by CastSkill, so one cast consumes all deaths recorded
        /// since the previous cast.
        /// </summary>
        protected bool m_bShouldSummon = false;

		public override void SetBaseUnit(BeUnit kUnit)
		{
			this.InitSkill(kUnit, 300801);
			// Subscribes to a global event; Destroy must remove the same handler or the skill
			// keeps reacting after its unit is gone.
			DelegateMethod.kDelegateUnitDead += this.OnUnitDead;
		}

		public override void Destroy()
		{
            DelegateMethod.kDelegateUnitDead -= this.OnUnitDead;
		}

        protected override bool ShouldCast()
        {
            // The cast cycle starts only after OnUnitDead has recorded a death.
            return m_bShouldSummon;
        }

        protected override void BeginCast()
        {
            this.PlaySkillAction( UnitActionType.Skill_A, -1 );
            this.PlayEffectAtUnit( this.m_kBaseUnit, this.m_sEffects[0], this.m_iActionTime, EffectPosition.EP_CHEST );
        }

        /// <summary>
        /// Example: with m_iSummonNumber 2, two units are created on the same point, then the flag
        /// drops so the next ShouldCast returns false until another death.
        /// </summary>
        protected override bool CastSkill()
        {
            for (int i = 0; i < this.m_iSummonNumber; i++)
            {
                SummonDog( m_iSummonPosX, m_iSummonPosZ );
            }

            m_bShouldSummon = false;
            
            return true;
        }

        /// <summary>
        /// Filters run in order: the owner itself, other camps, summoned units and buildings, then
        /// anything farther than m_iCastRange. Because SummonDog marks its creations U_Summoned,
        /// their deaths never trigger another summon.
        /// </summary>
        protected void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUni, int iSkillTypeID)
        {
            //检查死掉的物体能否加入列表

            if (kDeadUnit == this.m_kBaseUnit) return;
            if (kDeadUnit.KAttr.ICamp != this.m_iBaseCamp ) return;
            if (kDeadUnit.KAttr.uUnitRace == UnitRaceType.U_Summoned || kDeadUnit.KAttr.uUnitRace == UnitRaceType.U_Building) return;
            if (kDeadUnit.GetUnitDistance(this.m_kBaseUnit) > m_iCastRange ) return;

            // The target list makes each unit id count once, so a repeated event for the same id
            // does not re-arm the skill.
            long id = kDeadUnit.ActGetUnitID();
            if (IsInTargetList(id) == false)
            {
                AddToTargetList(id);

                this.m_iSkillTarget = id;
                this.m_iSummonPosX = kDeadUnit.PosX;
                this.m_iSummonPosZ = kDeadUnit.PosZ;

                m_bShouldSummon = true;
            }
        }


        /// <summary>
        /// Plays the effect at the point, creates the unit owned by the base unit, and tags it
        /// U_Summoned before returning it so subclasses can add buffs.
        /// </summary>
        protected virtual BeUnit SummonDog(int iPosX, int iPosZ)
        {
            ShowSkillName();
            this.PlayEffectAtPoint(iPosX, iPosZ, this.m_sEffects[1], 1000, 0);

            BeUnit summonDog = BeSkill.CreateUnit(sDogID, iPosX, iPosZ, this.m_kBaseUnit);
            summonDog.KAttr.uUnitRace = UnitRaceType.U_Summoned;
            return summonDog;
        }
    }

    /// <summary>
    /// Same summon with two units of a different type. Its SetBaseUnit does not call the base one,
    /// so it subscribes the death handler itself; Destroy is inherited and unsubscribes it.
    /// </summary>
    class UnitSkill_300802 : UnitSkill_300801
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            this.InitSkill(kUnit, 300802);
            DelegateMethod.kDelegateUnitDead += this.OnUnitDead;

            this.m_iSummonNumber = 2;
            this.sDogID = "UD02";
        }
    }

    /// <summary>
    /// Adds two buffs to each summoned unit on top of the 300802 behaviour.
    /// </summary>
    class UnitSkill_300803 : UnitSkill_300802
    {
        const int KAttackSpeedBuff = 3008031;
        const int KGainHealthBuff = 3008032;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            this.InitSkill(kUnit, 300803);
            DelegateMethod.kDelegateUnitDead += this.OnUnitDead;

            this.m_iSummonNumber = 2;
            this.sDogID = "UD02";
        }

        /// <summary>
        /// The base call creates the unit and marks it summoned; the buffs are applied afterwards
        /// to the returned unit.
        /// </summary>
        protected override BeUnit SummonDog(int iPosX, int iPosZ)
        {
            ShowSkillName();
            BeUnit summonDog = base.SummonDog(iPosX, iPosZ);
            summonDog.AddUnitBuff(m_kBaseUnit, KAttackSpeedBuff);
            summonDog.AddUnitBuff(m_kBaseUnit, KGainHealthBuff);
            return summonDog;
        }
    }

    /// <summary>
    /// Identical to 300803 except for the summoned unit type.
    /// </summary>
    class UnitSkill_300804 : UnitSkill_300803
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            this.InitSkill(kUnit, 300804);
            DelegateMethod.kDelegateUnitDead += this.OnUnitDead;

            this.m_iSummonNumber = 2;
            this.sDogID = "UD03";
        }
    }

    /// <summary>
    /// Passive: applies one buff to its own unit at setup and has no cast logic.
    /// </summary>
    class UnitSkill_300901 : BeSkill
    {
        protected const int KAttackNumberBuff = 3009011;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            this.InitSkill(kUnit, 300901);
            this.m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KAttackNumberBuff);
        }
    }

    /// <summary>
    /// Adds a chance to fire extra missiles at other enemies whenever the owner launches a missile.
    /// </summary>
    class UnitSkill_300902 : UnitSkill_300901
    {
        protected int m_iArrowNumber = 1;
        /// <summary>
        /// Chance out of 100, passed to IsBingo on each qualifying missile.
        /// </summary>
        protected int m_iShootRate = 50;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            this.InitSkill(kUnit, 300902);
            this.m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KAttackNumberBuff);
			// Destroy below removes this subscription. Subclasses that re-subscribe in their own
			// SetBaseUnit rely on it.
			DelegateMethod.kDelegateOnMissileCreate += this.OnMissileCreate;
        }
        public override void Destroy()
        {
            DelegateMethod.kDelegateOnMissileCreate -= this.OnMissileCreate;
        }
		/// <summary>
		/// Only missiles created by the owner count. After a successful roll, it searches enemies
		/// within attack distance plus 100. It then walks the list in order, skips the original
		/// target and fires one missile per remaining enemy until m_iArrowNumber is reached.
		/// Example: three enemies found, one of them kTarUnit, m_iArrowNumber 2 gives two extra
		/// missiles.
		/// </summary>
		protected void OnMissileCreate(BeUnit kSrcUnit, BeUnit kTarUnit)
		{
			//检查
			if( kSrcUnit != this.m_kBaseUnit ) return;
			if (BeSkill.IsBingo(m_iShootRate, 100) == false) return;

			// 找到范围内的敌人
			int iDis = this.m_kBaseUnit.KAttr.iUnitAtkDis + 100;
            List<BeUnit> unitsVector = FindEnemyUnitAtUnit(this.m_kBaseUnit, iDis, true, false, true, true);

            // Computed once so every extra missile from this event carries the same value.
            int iValue = GetSkillValue(this.m_kBaseUnit, this.m_kBaseUnit);

            int count = 0;
            for (int i = 0; i < unitsVector.Count; ++i)
            {
                if( count >= m_iArrowNumber ) break;

                BeUnit enemy = unitsVector[i];
                // Skipping does not increase count, so the original target never uses up an arrow
                // slot.
                if( enemy == kTarUnit ) continue;

                this.PlayEffectAtMissile(enemy, this.m_kBaseUnit, iValue, BeEffect.BeEffectAttackType.BET_ATTACK, false);

                ++count;
            }
		}

    }

    /// <summary>
    /// Adds an attack-range buff on top of the 300902 behaviour and re-subscribes the missile
    /// handler, since it does not call the base setup.
    /// </summary>
    class UnitSkill_300903 : UnitSkill_300902
    {
        protected const int BUFF_ATTACK_RANGE = 3009031;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            this.InitSkill(kUnit, 300903);
            this.m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KAttackNumberBuff);
            this.m_kBaseUnit.AddUnitBuff(m_kBaseUnit, BUFF_ATTACK_RANGE);
            DelegateMethod.kDelegateOnMissileCreate += this.OnMissileCreate;
        }
    }

    /// <summary>
    /// Same as 300903 but fires up to two extra missiles per event.
    /// </summary>
    class UnitSkill_300904 : UnitSkill_300903
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            this.InitSkill(kUnit, 300904);
            this.m_iArrowNumber = 2;

            this.m_kBaseUnit.AddUnitBuff(m_kBaseUnit, BUFF_ATTACK_RANGE);
            this.m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KAttackNumberBuff);
            DelegateMethod.kDelegateOnMissileCreate += this.OnMissileCreate;
        }
    }

    #region UnitSkill_301001
    /// <summary>
    /// Declarative ability built on BeAbilityMgr: timing, trigger, target search and a buff result
    /// are described as data and handed to SetAbilityList.
    /// </summary>
    class UnitSkill_301001 : BeAbilityMgr
    {
        /// <summary>
        /// Read when SetBaseUnit builds BeResultBuff, so a subclass must assign it before calling
        /// base.SetBaseUnit, as 301004 does.
        /// </summary>
        protected int _AttackFastBuff = 3010011;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            // The array holds this class's single ability; subclasses append more with AddAbility
            // after calling this.
            BeAbility[] abilitys = new BeAbility[1];

            abilitys[0] = new BeAbilityActive(301001,
                                                  new BeTimeInfo(7000, 2000, 666), // Cool Down
                                                  new BeTriggerInfo(120),
                                                  new BeTargetInfoSingle(400,
                                                                         BeTargetCenter.CASTER,
                                                                         BeTargetTeam.FRIENDLY,
                                                                         BeTargetFlag.Ranged,
                                                                         BeTargetRace.SOLDIER),          // Cast Range
                                                  UnitActionType.Skill_A,                                  // ActionType Before Cast
                                                  new BeBehavior[]                                               // Cast
                                                  {
                                                        new BeBehavior( null, // Effect
                                                                      new BeTargetInfo(400, // Range
                                                                                  BeTargetCenter.CASTER,
                                                                                  BeTargetTeam.FRIENDLY,
                                                                                  BeTargetFlag.Ranged,
                                                                                  BeTargetRace.SOLDIER,
                                                                                  -1 ),
                                                                      new BeResultBuff( _AttackFastBuff ) ) // Result
                                                  } );

            // Registers the ability list for kUnit; AddAbility in subclasses runs after this
            // point.
            this.SetAbilityList(kUnit, abilitys );
        }

    }
    #endregion

    #region UnitSkill_301005
    /// <summary>
    /// Picks one of several sub-abilities per cast cycle, each with its own cooldown and its own
    /// check, begin and cast step. The base class registers only the attack buff.
    /// </summary>
    class UnitSkill_301005 : BeSkill
    {
        protected enum WindWizardSkill
        {
            AttackBuff,
            DefendBuff,
            Summon
        }

        /// <summary>
        /// Chosen by ShouldCast and read by BeginCast and CastSkill, so those two act on the entry
        /// selected in the same cycle.
        /// </summary>
        protected WindWizardSkill _eCurrentAbility = WindWizardSkill.AttackBuff;

        /// <summary>
        /// Keyed by sub-ability; adding the same key twice throws, which is why subclasses that
        /// skip the base setup add every entry themselves.
        /// </summary>
        protected readonly Dictionary<WindWizardSkill, SkillInfo> kSkillDect = new Dictionary<WindWizardSkill, SkillInfo>();


        /// <summary>
        /// Holds one sub-ability: its cooldown, the time of its last cast, and three callbacks. The
        /// check callback reports its result through _bShouldCast rather than a return value.
        /// </summary>
        protected class SkillInfo
        {
            public int CoolDown { get; set; }
            public int LastCastTime { get; set; }

            public Action ShouldCast { get; private set; }
            public Action BeginCast { get; private set; }
            public Action CastSkill { get; private set; }

            public SkillInfo(int iCoolDown, Action kShouldCast, Action kBeginCast, Action kCastSkill)
            {
                CoolDown = iCoolDown;
                // A large negative start time lets every entry pass the cooldown check on its
                // first evaluation.
                LastCastTime = -1000000;
                ShouldCast = kShouldCast;
                BeginCast = kBeginCast;
                CastSkill = kCastSkill;
            }
        }

        /// <summary>
        /// Walks entries in dictionary enumeration order, skips those still cooling down, and runs
        /// the check callback of each ready one. The first entry that sets _bShouldCast wins and
        /// the flag is reset right away. Example: m_iTotalTime 0 and cooldown 1500 with
        /// LastCastTime -1000000 gives 0 &lt; -998500, which is false, so the entry is tried.
        /// </summary>
        protected override bool ShouldCast()
        {
            foreach (var t in kSkillDect)
            {
                SkillInfo kInfo = t.Value;

                if(m_iTotalTime < (kInfo.LastCastTime + kInfo.CoolDown))
                {
                    continue;
                }

                // Check callbacks also store the chosen target in m_iSkillTarget or
                // m_iSkillTargetTypeID for the cast step to read.
                t.Value.ShouldCast();

                if(_bShouldCast)
                {
                    _eCurrentAbility = t.Key;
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
            // The cooldown restarts here at cast time, not when the entry was selected.
            kSkillDect[_eCurrentAbility].LastCastTime = m_iTotalTime;
            return true;
        }

        /// <summary>
        /// Side channel between the check callbacks and ShouldCast; it is true only between a
        /// successful check and the reset in ShouldCast.
        /// </summary>
        protected bool _bShouldCast;

        /// <summary>
        /// Read at cast time, so subclasses may reassign it at any point in their setup.
        /// </summary>
        protected int KAttackSpeedBuff = 3010011;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            this.InitSkill(kUnit, 301001);

            SkillInfo attackbuff = new SkillInfo(1500, ShouldAttackBuff, BeginAttackBuff, CastAttackBuff);
            this.kSkillDect.Add(WindWizardSkill.AttackBuff, attackbuff);

        }


        /// <summary>
        /// Keeps friendly ranged units within cast range other than the caster and picks one at
        /// random. The list is walked backwards so RemoveAt does not shift unvisited items. An
        /// empty result clears the flag so this entry is passed over.
        /// </summary>
        protected void ShouldAttackBuff()
        {
            List<BeUnit> newUnits = FindFriendUnitAtUnit(this.m_kBaseUnit, m_iCastRange, false, false, false, true);

            for (int i = newUnits.Count - 1; i >= 0; --i)
            {
                BeUnit kUnit = newUnits[i];
                if( !BeSkill.IsUnitRanged(kUnit) || kUnit == this.m_kBaseUnit)
                {
                    newUnits.RemoveAt(i);
                }
            }

            if (newUnits.Count > 0)
            {
                BeUnit unit = BeSkill.GetRandomUnit(newUnits);
                this.m_iSkillTarget = unit.ActGetUnitID();
                _bShouldCast = true;
            }
            else
            {
                _bShouldCast = false;
            }
        }

        protected void BeginAttackBuff()
        {
            this.PlaySkillAction(UnitActionType.Attack_A, -1);
        }

        /// <summary>
        /// The target may have died since the check, so a missing unit makes the cast do nothing;
        /// the cooldown is still stamped by CastSkill.
        /// </summary>
        protected void CastAttackBuff()
        {
            BeUnit kUnit = BeSkill.GetUnitByID(this.m_iSkillTarget);
            if(kUnit == null)
            {
                return;
            }

            kUnit.AddUnitBuff(m_kBaseUnit, KAttackSpeedBuff);
        }
    }
    #endregion

    #region UnitSkill_301002
    /// <summary>
    /// Extends 301001 with a second declarative ability that buffs a friendly melee soldier.
    /// </summary>
    class UnitSkill_301002 : UnitSkill_301001
    {
        protected int _DamageDecreaseBuff = 3010021;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            // Runs the base setup first so SetAbilityList exists before AddAbility appends to it.
            base.SetBaseUnit(kUnit);

            this.AddAbility(new BeAbilityActive(301002,
                                                  new BeTimeInfo(7000, 2000, 666), // Cool Down
                                                  new BeTriggerInfo(120),
                                                  new BeTargetInfoSingle(400,
                                                                         BeTargetCenter.CASTER,
                                                                         BeTargetTeam.FRIENDLY,
                                                                         BeTargetFlag.Melee,
                                                                         BeTargetRace.SOLDIER),          // Cast Range
                                                  UnitActionType.Attack_A,                                  // ActionType Before Cast
                                                  new BeBehavior[]                                               // Cast
                                                  {
                                                        new BeBehavior( null, // Effect
                                                                      new BeTargetInfo(400, // Range
                                                                                  BeTargetCenter.CASTER,
                                                                                  BeTargetTeam.FRIENDLY,
                                                                                  BeTargetFlag.Melee,
                                                                                  BeTargetRace.SOLDIER,
                                                                                  -1 ),
                                                                      new BeResultBuff( _DamageDecreaseBuff ) ) // Result
                                                  }));

        }
    }
    #endregion

    #region UnitSkill_301006
    /// <summary>
    /// Wizard variant with attack and defend buffs. It does not call the base setup, so it
    /// registers both entries itself.
    /// </summary>
    class UnitSkill_301006 : UnitSkill_301005
    {
        protected int KDamageDecreaseBuff = 3010021;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            // Initialises with 301002 rather than its own class number; the skill data comes from
            // that id.
            this.InitSkill(kUnit, 301002);

            SkillInfo attackbuff = new SkillInfo(1500, ShouldAttackBuff, BeginAttackBuff, CastAttackBuff);
            this.kSkillDect.Add( WindWizardSkill.AttackBuff, attackbuff);

            SkillInfo defendbuff = new SkillInfo(1500, ShouldDefendBuff, BeginDefendBuff, CastDefendBuff);
            kSkillDect.Add(WindWizardSkill.DefendBuff, defendbuff);

        }


        /// <summary>
        /// Mirror of ShouldAttackBuff that keeps only non-ranged friends, so the two entries target
        /// disjoint groups.
        /// </summary>
        protected void ShouldDefendBuff()
        {
            List<BeUnit> newUnits = FindFriendUnitAtUnit(this.m_kBaseUnit, m_iCastRange, false, false, false, true);

            for (int i = newUnits.Count - 1; i >= 0; --i)
            {
                BeUnit kUnit = newUnits[i];
                if (BeSkill.IsUnitRanged(kUnit) || kUnit == this.m_kBaseUnit)
                {
                    newUnits.RemoveAt(i);
                }
            }

            if (newUnits.Count > 0)
            {
                BeUnit unit = BeSkill.GetRandomUnit(newUnits);
                this.m_iSkillTarget = unit.ActGetUnitID();
                _bShouldCast = true;
            }
            else
            {
                _bShouldCast = false;
            }
        }

        protected void BeginDefendBuff()
        {
            PlaySkillAction( UnitActionType.Attack_A, -1);
        }

        /// <summary>
        /// As with the attack buff, a target that is no longer found leaves the cast without
        /// effect.
        /// </summary>
        protected void CastDefendBuff()
        {
            BeUnit kUnit = BeSkill.GetUnitByID(this.m_iSkillTarget);
            if (kUnit == null)
            {
                return;
            }

            kUnit.AddUnitBuff(m_kBaseUnit, KDamageDecreaseBuff);
        }
    }
    #endregion

    #region UnitSkill_301003
    /// <summary>
    /// Extends 301002 with a third declarative ability whose result is BeResultIllusion, built from
    /// a kill buff and two decrease buffs.
    /// </summary>
    class UnitSkill_301003 : UnitSkill_301002
    {
        protected const int KKillUnitBuff = 3010031;

        protected int _iHealthDecreaseBuff = 3010032;
        protected int _iAttackDecreaseBuff = 3010033;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            base.SetBaseUnit(kUnit);

            // Cast range 0 with center CASTER, while the behavior searches a single friendly
            // soldier within 500.
            this.AddAbility(new BeAbilityActive(301003,
                                                  new BeTimeInfo(10000, 2000, 666), // Cool Down
                                                  new BeTriggerInfo(120),
                                                  new BeTargetInfoSingle(  0,
                                                                        BeTargetCenter.CASTER,
                                                                        BeTargetTeam.FRIENDLY,
                                                                        BeTargetFlag.None,
                                                                        BeTargetRace.SOLDIER),          // Cast Range
                                                  UnitActionType.Attack_A,                                  // ActionType Before Cast
                                                  new BeBehavior[]                                               // Cast
                                                  {
                                                        new BeBehavior( null, // Effect
                                                                      new BeTargetInfoSingle( 500, // Range
                                                                                  BeTargetCenter.CASTER,
                                                                                  BeTargetTeam.FRIENDLY,
                                                                                  BeTargetFlag.None,
                                                                                  BeTargetRace.SOLDIER ),
                                                                      new BeResultIllusion( KKillUnitBuff, _iAttackDecreaseBuff, _iHealthDecreaseBuff ) ) // Result
                                                  }));

        }
    }
    #endregion

    #region UnitSkill_301004
    /// <summary>
    /// Same abilities as 301003 with different buff ids. The fields are set before base.SetBaseUnit
    /// because the ability objects copy them when they are built.
    /// </summary>
    class UnitSkill_301004 : UnitSkill_301003
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            this._AttackFastBuff = 3010041;
            this._DamageDecreaseBuff = 3010042;
            this._iAttackDecreaseBuff = 3010043;
            this._iHealthDecreaseBuff = 3010044;

            base.SetBaseUnit(kUnit);
        }
    }
    #endregion

    #region UnitSkill_301007
    /// <summary>
    /// Wizard variant adding a summon that copies the type of a random nearby friend. Its setup
    /// registers all three entries itself.
    /// </summary>
    class UnitSkill_301007 : UnitSkill_301006
    {
        protected const int KKillUnitBuff = 3010031;
        protected int _iHealthDecreaseBuff = 3010032;
        protected int _iAttackDecreaseBuff = 3010033;

        /// <summary>
        /// Not read anywhere in this class.
        /// </summary>
        protected const int KAttrPercent = 13;


        public override void SetBaseUnit(BeUnit kUnit)
        {
            // Initialises with 301003; the skill data comes from that id.
            this.InitSkill(kUnit, 301003);

            SkillInfo attackbuff = new SkillInfo(1500, ShouldAttackBuff, BeginAttackBuff, CastAttackBuff);
            this.kSkillDect.Add(WindWizardSkill.AttackBuff, attackbuff);

            SkillInfo defendbuff = new SkillInfo(1500, ShouldDefendBuff, BeginDefendBuff, CastDefendBuff);
            kSkillDect.Add(WindWizardSkill.DefendBuff, defendbuff);

            // The summon has a 10000 cooldown against 1500 for the buffs, so it is tried less
            // often.
            SkillInfo summon = new SkillInfo(10000, ShouldSummon, BeginSummon, CastSummon);
            kSkillDect.Add(WindWizardSkill.Summon, summon);

        }

        /// <summary>
        /// Excludes friends of the caster's own type and summoned units, so the caster is never
        /// copied and summons never copy summons. It stores a type id, not a unit id, so the chosen
        /// unit may die before the cast without affecting it.
        /// </summary>
        protected void ShouldSummon()
        {
            List<BeUnit> newUnits = FindFriendUnitAtUnit(this.m_kBaseUnit, m_iCastRange, false, false, false, true);

            for (int i = newUnits.Count - 1; i >= 0; --i)
            {
                BeUnit kUnit = newUnits[i];
                if ( kUnit.KAttr.iUnitTypeID == this.m_kBaseUnit.KAttr.iUnitTypeID || kUnit.KAttr.uUnitRace == UnitRaceType.U_Summoned)
                {
                    newUnits.RemoveAt(i);
                }
            }

            if (newUnits.Count > 0)
            {
                BeUnit unit = BeSkill.GetRandomUnit(newUnits);
                this.m_iSkillTargetTypeID = unit.ActGetUnitTypeID();
                _bShouldCast = true;
            }
            else
            {
                _bShouldCast = false;
            }
        }

        protected void BeginSummon()
        {
            PlaySkillAction(UnitActionType.Attack_A, -1);
        }

        /// <summary>
        /// Creates the copy at the caster's position, not at the chosen friend's, marks it summoned
        /// so ShouldSummon ignores it later, and applies the three buffs.
        /// </summary>
        protected void CastSummon()
        { 
            // PlayEffect summon
            this.PlayEffectAtPoint(m_kBaseUnit.PosX, m_kBaseUnit.PosZ, this.m_sEffects[0], 1000, 0);

            // create summon
            BeUnit summon = BeSkill.CreateUnit(BeSupport.IDIntToStr(m_iSkillTargetTypeID), m_kBaseUnit.PosX, m_kBaseUnit.PosZ, m_kBaseUnit);
            summon.KAttr.uUnitRace = UnitRaceType.U_Summoned;
            summon.AddUnitBuff(m_kBaseUnit, _iAttackDecreaseBuff);
            summon.AddUnitBuff(m_kBaseUnit, _iHealthDecreaseBuff);
            summon.AddUnitBuff(m_kBaseUnit, KKillUnitBuff);
            
        }
    }
    #endregion

    #region UnitSkill_301008
    /// <summary>
    /// Same as 301007 with different buff ids. Because the cast callbacks read these fields when
    /// they run, assigning them before or after adding the entries gives the same result.
    /// </summary>
    class UnitSkill_301008 : UnitSkill_301007
    {
        public override void SetBaseUnit(BeUnit kUnit)
        {
            this.InitSkill(kUnit, 301004);

            this.KAttackSpeedBuff = 3010041;
            this.KDamageDecreaseBuff = 3010042;
            this._iAttackDecreaseBuff = 3010043;
            this._iHealthDecreaseBuff = 3010044;

            SkillInfo attackbuff = new SkillInfo(1500, ShouldAttackBuff, BeginAttackBuff, CastAttackBuff);
            this.kSkillDect.Add(WindWizardSkill.AttackBuff, attackbuff);

            SkillInfo defendbuff = new SkillInfo(1500, ShouldDefendBuff, BeginDefendBuff, CastDefendBuff);
            kSkillDect.Add(WindWizardSkill.DefendBuff, defendbuff);

            SkillInfo summon = new SkillInfo(10000, ShouldSummon, BeginSummon, CastSummon);
            kSkillDect.Add(WindWizardSkill.Summon, summon);


        }
    }
    #endregion

    #region UnitSkill_301101
    /// <summary>
    /// Passive chain: each level re-applies the buffs of the levels below, since none calls its
    /// base SetBaseUnit.
    /// </summary>
    class UnitSkill_301101 : BeSkill
    {
        protected const int KHealthIncreaseBuff = 3011011;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            this.InitSkill(kUnit, 301101);

            this.m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KHealthIncreaseBuff);
        }
    }
    #endregion

    #region UnitSkill_301102
    class UnitSkill_301102 : UnitSkill_301101
    {
        protected const int KLifeStealBuff = 3011021;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            this.InitSkill(kUnit, 301102);

            this.m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KHealthIncreaseBuff);
            this.m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KLifeStealBuff);
        }
    }
    #endregion

    #region UnitSkill_301103
    class UnitSkill_301103 : UnitSkill_301102
    {
        protected const int KAttackFastBuff = 3011031;
        public override void SetBaseUnit(BeUnit kUnit)
        {
            this.InitSkill(kUnit, 301103);

            this.m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KHealthIncreaseBuff);
            this.m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KLifeStealBuff);
            this.m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KAttackFastBuff);
        }
    }
    #endregion

    #region UnitSkill_301104
    /// <summary>
    /// Adds an after-damage handler that applies a buff to whatever the owner damages.
    /// </summary>
    class UnitSkill_301104 : UnitSkill_301103
    {
        private const int KDamageIncreaseBuff = 3011041;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            this.InitSkill(kUnit, 301104);

            this.m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KHealthIncreaseBuff);
            this.m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KLifeStealBuff);
            this.m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KAttackFastBuff);

            // Destroy below unsubscribes this handler.
            DelegateMethod.kDelegateOnUnitAfterDamage += this.OnAfterHit;
        }

        public override void Destroy()
        {
            DelegateMethod.kDelegateOnUnitAfterDamage -= this.OnAfterHit;
        }

        /// <summary>
        /// Runs for every damage event in the game; only events where the owner is the source apply
        /// the buff, once per hit.
        /// </summary>
        private void OnAfterHit(BeUnit kSrcUnit, BeUnit kTarUnit, int iDamage, int iFlag = 0)
        {
            if (kSrcUnit != this.m_kBaseUnit) return;

            kTarUnit.AddUnitBuff(this.m_kBaseUnit, KDamageIncreaseBuff);
        }
    }
    #endregion

    #region UnitSkill_301201
    /// <summary>
    /// Passive health chain; higher levels add damage-event handlers.
    /// </summary>
    class UnitSkill_301201 : BeSkill
    {
        protected const int KHealthIncreaseBuff = 3012011;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            this.InitSkill(kUnit, 301201);

            this.m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KHealthIncreaseBuff);
        }
    }
    #endregion

    #region UnitSkill_301202
    /// <summary>
    /// Applies a damage-decrease buff to its own unit each time it is about to take damage.
    /// </summary>
    class UnitSkill_301202 : UnitSkill_301201
    {
        const int KDamageDecreaseBuff = 3012021;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            this.InitSkill(kUnit, 301202);

            this.m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KHealthIncreaseBuff);

            // Destroy unsubscribes this handler, and subclasses that re-subscribe in their own
            // setup inherit it.
            DelegateMethod.kDelegateOnUnitPreDamage += this.OnBeforeHit;
        }

        public override void Destroy()
        {
            DelegateMethod.kDelegateOnUnitPreDamage -= this.OnBeforeHit;
        }

        /// <summary>
        /// Virtual so 301203 can add attacker-side behaviour while keeping this defender-side
        /// check.
        /// </summary>
        protected virtual void OnBeforeHit(BeUnit kSrcUnit, BeUnit kTarUnit, int iDamage, int iFlag = 0)
        {
            if (kTarUnit != this.m_kBaseUnit) return;

            this.m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KDamageDecreaseBuff);
        } 
    }
    #endregion

    #region UnitSkill_301205
    /// <summary>
    /// Adds a health check that toggles a stronger damage-decrease buff while health is low.
    /// </summary>
    class UnitSkill_301205 : UnitSkill_301202
    {
        private const int KHighDamageDecreaseBuff = 3012051;
        const int KHealthPercent = 20;

        /// <summary>
        /// Accumulated time since the last health check.
        /// </summary>
        private int iDetectTime = 0;
        const int KDetectInterval = 300;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            this.InitSkill(kUnit, 301205);

            this.m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KHealthIncreaseBuff);

            DelegateMethod.kDelegateOnUnitPreDamage += this.OnBeforeHit;
        }

        /// <summary>
        /// Subtracting the interval keeps the leftover time. Example: 250 accumulated plus a delta
        /// of 100 reaches 350, triggers a check and leaves 50. MaxHp must be nonzero, since the
        /// percentage divides by it.
        /// </summary>
        protected override void UpdateOther(int iDeltaTime)
        {
            iDetectTime += iDeltaTime;
            if( iDetectTime < KDetectInterval ) return;
            iDetectTime -= KDetectInterval;

            // Integer division truncates. Example: CurHp 201 and MaxHp 1000 give 20, which counts
            // as low.
            int iHealth = 100 * this.m_kBaseUnit.CurHp / this.m_kBaseUnit.MaxHp;

            if (iHealth <= KHealthPercent) // Low
            {
                this.m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KHighDamageDecreaseBuff);
            }
            else
            {
                // Removed on every check above the threshold, so the buff follows health both
                // ways.
                this.m_kBaseUnit.DelUnitBuff(KHighDamageDecreaseBuff);
            }
        }
    }
    #endregion

    #region UnitSkill_301206
    /// <summary>
    /// Also buffs friends found within 10000 once at setup; units that appear later do not receive
    /// it.
    /// </summary>
    class UnitSkill_301206 : UnitSkill_301205
    {
        protected const int KAllHealthBuff = 3012061;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            this.InitSkill(kUnit, 301206);

            this.m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KHealthIncreaseBuff);

            DelegateMethod.kDelegateOnUnitPreDamage += this.OnBeforeHit;

            // buff friend
            List<BeUnit> friends = BeSkill.FindFriendUnitAtUnit(m_kBaseUnit, 10000, false, false, false, true);

            for (int i = 0; i < friends.Count; ++i)
            {
                friends[i].AddUnitBuff(this.m_kBaseUnit, KAllHealthBuff);
            }
        }

    }
    #endregion

    #region UnitSkill_301203
    /// <summary>
    /// Extends the defender handler with an attacker-side stun chance.
    /// </summary>
    class UnitSkill_301203 : UnitSkill_301202
    {
        private const int KStunBuff = 3012031;
        const int KStunRate = 13;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            this.InitSkill(kUnit, 301203);

            this.m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KHealthIncreaseBuff);

            DelegateMethod.kDelegateOnUnitPreDamage += this.OnBeforeHit;
        }

        /// <summary>
        /// The base call still buffs the owner when it is hit. The stun part applies only when the
        /// owner attacks a U_Ani or U_Summoned unit and the roll of KStunRate out of 100 succeeds.
        /// </summary>
        protected override void OnBeforeHit(BeUnit kSrcUnit, BeUnit kTarUnit, int iDamage, int iFlag = 0)
        {
            base.OnBeforeHit(kSrcUnit, kTarUnit, iDamage, iFlag);

            if( kSrcUnit != this.m_kBaseUnit ) return;
            if( kTarUnit.KAttr.uUnitRace != UnitRaceType.U_Ani && kTarUnit.KAttr.uUnitRace != UnitRaceType.U_Summoned ) return;

            if( BeSkill.IsBingo(KStunRate, 100) ) kTarUnit.AddUnitBuff(this.m_kBaseUnit, KStunBuff);
        }
    }
    #endregion

    #region UnitSkill_301204
    /// <summary>
    /// Same as 301203 plus a magic-immunity buff on its own unit at setup.
    /// </summary>
    class UnitSkill_301204 : UnitSkill_301203
    {
        protected const int KMagicImmuneBuff = 3012041;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            this.InitSkill(kUnit, 301204);

            this.m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KHealthIncreaseBuff);
            this.m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KMagicImmuneBuff);

            DelegateMethod.kDelegateOnUnitPreDamage += this.OnBeforeHit;
        }
    }
    #endregion
}
