/*
 * Defines the data objects that describe a skill or aura behavior and the BeBehavior classes that
 * apply them. BeEffectInfo describes a visual effect, and each BeResult subclass holds one outcome
 * tagged with a style. BeBehavior.Update optionally attaches the effect, asks its ability for
 * targets through the target info, then sends every result through Cast, which picks a handler by
 * style; SetAbility must come first because Update, End and the handlers use the ability without a
 * null check. BeBehaviorContinuous waits until accumulated time reaches its trigger point, gathers
 * targets once, and resets itself once every result has succeeded and the effect has played. Units
 * already hit are recorded in the base map, keyed by ability id and camp.
 */
using System.Collections.Generic;
using System.Collections;

namespace Logic
{
    /// <summary>
    /// Fixed once built, since every setter is private. TriggerPoint is an offset that
    /// BeBehaviorContinuous adds to its own trigger point before it plays the effect.
    /// </summary>
    public class BeEffectInfo
    {
        private string m_EffectName;
        private EffectPosition m_Position;
		private int m_Duration;
		private int m_TriggerPoint = 0;

        public string Name
        {
            get
            {
                return m_EffectName;
            }
            private set
            {
                m_EffectName = value;
            }
        }
        public EffectPosition Position
        {
            get
            {
                return m_Position;
            }
            private set
            {
                m_Position = value;
            }
        }
        public int Duration
        {
            get
            {
                return m_Duration;
            }
            private set
            {
                m_Duration = value;
            }
        }

        public int TriggerPoint
        {
            get
            {
                return m_TriggerPoint;
            }
            private set
            {
                m_TriggerPoint = value;
            }
        }
        public BeEffectInfo(string name, int duration, EffectPosition position, int triggerPoint = 0)
        {
            Name = name;
            Duration = duration;
            Position = position;
            TriggerPoint = triggerPoint;
        }
    }
    /// <summary>
    /// Holds cooldown, cast time and cast point in the same time units as the other fields; each
    /// value is set only by the constructor.
    /// </summary>
    public class BeTimeInfo 
    {
        private int m_cooldown;
        private int m_castTime;
        private int m_castPoint;
        public int cooldown
        {
            get
            {
                return m_cooldown;
            }
            private set
            {
                m_cooldown = value;
            }
        }
        public int castTime
        {
            get
            {
                return m_castTime;
            }
            private set
            {
                m_castTime = value;
            }
        }
        public int castPoint
        {
            get
            {
                return m_castPoint;
            }
            private set
            {
                m_castPoint = value;
            }
        }
        public BeTimeInfo(int cooldown, int castTime = 0, int castPoint = 0)
        {
            this.cooldown = cooldown;
            this.castTime = castTime;
            this.castPoint = castPoint;
        }
    }
    /// <summary>
    /// Cast and End choose a handler only from style, and then cast the result to the matching
    /// subclass with "as". A new subclass must therefore set a style that Cast handles, or Cast
    /// returns false for it.
    /// </summary>
    public abstract class BeResult
    {
        private BeResultStyle m_Style;
        public BeResultStyle style
        {
            get
            {
                return m_Style;
            }
            protected set
            {
                m_Style = value;
            }
        }
    }
    public class BeResultTransport : BeResult
    {
        private int m_ReviseX;
        private int m_ReviseZ;
        public int reviseX
        {
            get
            {
                return m_ReviseX;
            }
            private set
            {
                m_ReviseX = value;
            }
        }
        public int reviseZ
        {
            get
            {
                return m_ReviseZ;
            }
            private set
            {
                m_ReviseZ = value;
            }
        }
        /// <summary>
        /// reviseX is multiplied by GetDirection of the destination unit, so it shifts along that
        /// unit's facing; reviseZ is added unchanged.
        /// </summary>
        public BeResultTransport(int reviseX = 0, int reviseZ = 0)
        {
            style = BeResultStyle.Transport;
            this.reviseX = reviseX;
            this.reviseZ = reviseZ;
        }
    }
    public class BeResultMoney : BeResult
    {
        private int m_Number;
        public int number
        {
            get 
            {
                return m_Number;
            }
            private set 
            {
                m_Number = value;
            }
        }
        public BeResultMoney(int number)
        {
            style = BeResultStyle.Money;
            this.number = number;
        }
    }
    public class BeResultScale : BeResult
    {
        private float m_Scale;
        public float scale
        {
            get 
            {
                return m_Scale;
            }
            private set 
            {
                m_Scale = value;
            }
        }
        public BeResultScale(float scale)
        {
            style = BeResultStyle.Scale;
            this.scale = scale;
        }
    }
    public class BeResultKill : BeResult
    {
		private readonly bool _needAction;

	    public bool NeedAction 
		{
			get { return _needAction; }
		}

	    public BeResultKill(bool needAction)
        {
			_needAction = needAction;
            style = BeResultStyle.Kill;
        }
    }
    public class BeResultEat:BeResult
    {
		public BeResultEat()
		{
			style = BeResultStyle.Eat;
		}
	}
    public class BeResultDamage : BeResult
    {
	    private readonly BeValue _value;

	    public BeValue Value
	    {
		    get { return _value; }
	    }

	    public BeResultDamage(BeValue value)
        {
			_value = value;
            style = BeResultStyle.Damage;
		}
    }
    public class BeResultHeal : BeResult
    {
	    private readonly BeValue _value;

	    public BeValue Value
	    {
		    get { return _value; }
	    }

	    public BeResultHeal(BeValue value)
        {
		    _value = value;
            style = BeResultStyle.Heal;
        }
    }
    public class BeResultBuff : BeResult
    {
	    private readonly int _buffId;

	    public int BuffId
	    {
		    get { return _buffId; }
	    }

	    public BeResultBuff(int buffId)
        {
			_buffId = buffId;
            style = BeResultStyle.Buff;
		}
    }

    public class BeResultIllusion : BeResult
    {
        private int m_DurationBuff;
        private int m_AttackBuff;
        private int m_HealthBuff;
        public int durationBuff
        {
            get 
            {
                return m_DurationBuff;
            }
            private set 
            {
                m_DurationBuff = value;
            }
        }
        public int attackBuff
        {
            get 
            {
                return m_AttackBuff;
            }
            private set 
            {
                m_AttackBuff = value;
            }
        }
        public int healthBuff
        {
            get 
            {
                return m_HealthBuff;
            }
            private set 
            {
                m_HealthBuff = value;
            }
        }
        /// <summary>
        /// A value of -1 means no buff for that slot, and CastIllusion skips it.
        /// </summary>
        public BeResultIllusion(int durationBuff = -1, int attackBuff = -1, int healthBuff = -1)
        {
            style = BeResultStyle.Illusion;
            this.durationBuff = durationBuff;
            this.attackBuff = attackBuff;
            this.healthBuff = healthBuff;
        }
    }
	//技能&光环的行为（组成部分）
	public class BeBehavior
	{
		//参数
		protected BeEffectInfo m_kEffectInfo;
		/// <summary>
		/// The base Update refills this list on every call, while BeBehaviorContinuous keeps it
		/// until a cycle finishes.
		/// </summary>
		protected List<BeUnit> m_kTargets;
		protected BeTargetInfo m_kTargetInfo;
		protected BeResult[] m_kResults;
		/// <summary>
		/// Scale builds up across casts and is capped at m_iMaxScale. Starting from 1 with a scale
		/// of 0.5, it goes to 1.5, then 2.0, then stays at 2.0.
		/// </summary>
		protected float m_iCurScale = 1f;
		protected float m_iMaxScale = 2f;
		/// <summary>
		/// Written by CastEat and read later by EndEat, so End must follow at least one cast for it
		/// to matter.
		/// </summary>
		protected bool m_bEatToMuch = false;

		protected BeBaseMap m_kMap;
		protected BeAbility m_kAbility;

		public BeBehavior(BeEffectInfo kEffectInfo, BeTargetInfo kTargetInfo, params BeResult[] kResults)
		{
			m_kEffectInfo = kEffectInfo;
			m_kTargetInfo = kTargetInfo;
			m_kResults = kResults;
		}

		/// <summary>
		/// With no effect and an empty result array, Update here only refreshes the target list.
		/// The default target info is centred on the caster and aims at enemy soldiers.
		/// </summary>
		public BeBehavior()
		{
			m_kEffectInfo = null;
			m_kTargetInfo = new BeTargetInfo(0, BeTargetCenter.CASTER, BeTargetTeam.ENEMY, BeTargetFlag.None, BeTargetRace.SOLDIER, -1);
			m_kResults = new BeResult[0];
		}

		/// <summary>
		/// Must be called before Update or End, which dereference m_kAbility directly.
		/// </summary>
		public void SetAbility(BeAbility kAbility)
		{
			m_kAbility = kAbility;
		}

		/// <summary>
		/// 由技能或光环的状态驱动
		/// </summary>
		public virtual bool Update(int iDeltaTime)
		{
			if (m_kEffectInfo != null)
				FireEffect(m_kAbility);

			// Targets are looked up again on every call, so each Update applies the results to
			// whoever qualifies at that moment.
			m_kTargets = m_kAbility.GetTargetList(m_kTargetInfo);

			for (int i = 0; i < m_kResults.Length; ++i)
			{
				Cast(m_kResults[i]);
			}
			return true;
		}

		/// <summary>
		/// Only Eat results have an end step; every other style is ignored here.
		/// </summary>
		public void End(int iDeltaTime)
		{
			for (int i = 0; i < m_kResults.Length; ++i)
			{
				switch (m_kResults[i].style)
				{
					case BeResultStyle.Eat:
						EndEat(m_kResults[i] as BeResultEat);
						break;
				}
			}
		}

		/// <summary>
		/// Returns the handler's value. Every handler shown returns true, while an unknown style
		/// returns false, which leaves BeBehaviorContinuous retrying that result.
		/// </summary>
		protected bool Cast(BeResult result)
		{
			switch (result.style)
			{
				case BeResultStyle.Damage:
					return CastDamage(result as BeResultDamage);
				case BeResultStyle.Heal:
					return CastHeal(result as BeResultHeal);
				case BeResultStyle.Buff:
					return CastBuff(result as BeResultBuff);
				case BeResultStyle.Kill:
					return CastKill(result as BeResultKill);
				case BeResultStyle.Scale:
					return CastScale(result as BeResultScale);
				case BeResultStyle.Eat:
					return CastEat(result as BeResultEat);
				case BeResultStyle.Illusion:
					return CastIllusion(result as BeResultIllusion);
				case BeResultStyle.Money:
					return CastMoney(result as BeResultMoney);
                case BeResultStyle.Transport:
                    return CastTransport(result as BeResultTransport);
				default:
					return false;
			}
		}

		/// <summary>
		/// The effect is attached to the ability's target or caster by unit ID, at the named
		/// position and for the given duration; POINT attaches nothing.
		/// </summary>
		protected void FireEffect(BeAbility ability)
		{
			switch (m_kTargetInfo.center)
			{
				case BeTargetCenter.TARGET:
					long targetUnitID = ability.target.ActGetUnitID();
					string targetEffectPosition = BeEffectMgr.EffectPositionToName(m_kEffectInfo.Position);
					BeMain.KLogicMain.ActAddUnitAttach(targetUnitID, targetEffectPosition, m_kEffectInfo.Name, m_kEffectInfo.Duration);
					break;
				case BeTargetCenter.CASTER:
					long casterUnitID = ability.caster.ActGetUnitID();
					string casterEffectPosition = BeEffectMgr.EffectPositionToName(m_kEffectInfo.Position);
					BeMain.KLogicMain.ActAddUnitAttach(casterUnitID, casterEffectPosition, m_kEffectInfo.Name, m_kEffectInfo.Duration);
					break;
				case BeTargetCenter.POINT:
					break;
			}
		}


		/// <summary>
		/// Moves the ability's target unit next to the first found unit. If that unit is at X 500
		/// with direction 1 and reviseX is -100, the new X is 400. Both flash effects are placed
		/// before the move: one at the destination and one at the old spot. The call returns true
		/// even when no targets exist.
		/// </summary>
		private bool CastTransport(BeResultTransport kResult)
		{
            if (m_kTargets.Count > 0)
            {
                BeUnit source = m_kAbility.target;
                BeUnit target = m_kTargets[0];
                int sourcePosX = target.PosX + GetDirection(target)*kResult.reviseX;
                int sourcePosZ = target.PosZ + kResult.reviseZ;
                BeMain.KLogicMain.KEffectMgr.AddEffect(sourcePosX, sourcePosZ, 80, m_kAbility.caster, "Com_flash", 1000);
                BeMain.KLogicMain.KEffectMgr.AddEffect(source.PosX, source.PosZ, 80, m_kAbility.caster, "Com_flash", 1000);
                source.ActSetUnitPosition(sourcePosX, sourcePosZ, 80);
                // The moved unit attacks the destination unit only if they belong to different
                // camps.
                if(source.KAttr.ICamp != target.KAttr.ICamp)
                {
                    source.ActSetAttackTarget(target);
                }
            }
		    return true;
		}

	     
		/// <summary>
		/// Gold goes only to the player of the first target, and the UI gold action is shown with
		/// that unit's ID.
		/// </summary>
		private bool CastMoney(BeResultMoney result)
		{
            if (m_kTargets.Count > 0)
		    {
                int playerIndex = m_kTargets[0].KAttr.iPlayerIndex;
                long unitID = m_kTargets[0].ActGetUnitID();
			BeMain.KLogicMain.AddPlayerMoney(playerIndex, result.number);//add gold
                BeMain.KIClientUIComponents.AddGoldAction(result.number, playerIndex, unitID);
		    }
			return true;
		}

		/// <summary>
		/// For each target of a different unit type from the caster, creates a copy 100 units ahead
		/// along its direction. The copy takes the target's Z position, final destination, facing,
		/// owner, level and player, and is marked as summoned. The copy applies each requested buff
		/// to itself. One effect plays at the caster for every copy made.
		/// </summary>
		private bool CastIllusion(BeResultIllusion result)
		{
			BeUnit caster = m_kAbility.caster;
			for(int i  = 0; i < m_kTargets.Count; i++)
			{
				BeUnit kTarget = m_kTargets[i];
                if (kTarget.KAttr.iUnitTypeID == caster.KAttr.iUnitTypeID)
                {
                    continue;                              //won't make those things self-illusion
                }
                int iPosX = kTarget.PosX + GetDirection(kTarget) * 100;
                int iPosY = kTarget.PosZ;
                int iFinalPosX = kTarget.FinalPosX;
                int iFinalPosY = kTarget.FinalPosY;
                int iUnitBelong = kTarget.ActGetUnitBelong();
                int iPlayerIdx = kTarget.KAttr.iPlayerIndex;
                int iUnitLevel = kTarget.KAttr.iLevel;
                double fFace = kTarget.KAttr.fFace;
				BeMain.KLogicMain.KEffectMgr.AddEffect(caster.PosX, caster.PosZ, 80, caster, "UB05_skill03_fuzhi", 1000);
			    BeUnit illusion = BeMain.KLogicMain.ActCreateUnit(kTarget.KAttr.iUnitTypeID, iPosX, iPosY, fFace, iUnitBelong, iUnitLevel, iPlayerIdx, 1);
                illusion.ActSetFinalPos(iFinalPosX, iFinalPosY);
                illusion.KAttr.uUnitRace = UnitRaceType.U_Summoned;

                if (result.durationBuff != -1)
                    illusion.AddUnitBuff(illusion, result.durationBuff);
                if (result.attackBuff != -1)
					illusion.AddUnitBuff(illusion, result.attackBuff);
				if (result.healthBuff != -1)
					illusion.AddUnitBuff(illusion, result.healthBuff);
			}
			return true;
		}

		/// <summary>
		/// Units already recorded for this ability id and camp are skipped, so each unit is handled
		/// once. m_bEatToMuch reflects only the last newly recorded target: true when that target's
		/// current HP is above the caster's.
		/// </summary>
		private bool CastEat(BeResultEat result)
		{
			for (int i = 0; i<m_kTargets.Count; i++)
			{
				BeUnit kTarget = m_kTargets[i];
				if (IsInTargetList(kTarget.ActGetUnitID()))
					continue;

				AddToTargetList(kTarget.ActGetUnitID());

				if (kTarget.CurHp > m_kAbility.caster.CurHp)
					m_bEatToMuch = true;
				else
					m_bEatToMuch = false;

				// Credits the caster as the killer before calling SetDead with false, the same
				// pair of calls CastKill makes with its NeedAction flag.
				kTarget.SetLastDamageFrom(m_kAbility.caster);
				kTarget.SetDead(false);
			}
			return true;
		}
		/// <summary>
		/// Called from End; it calls SetDead(true) on the caster when the last eaten target had
		/// more HP.
		/// </summary>
		private void EndEat(BeResultEat result)
		{
			if (m_bEatToMuch)
				m_kAbility.caster.SetDead(true);
		}

		/// <summary>
		/// The cap is applied once before the loop, so every target gets the same accumulated scale
		/// through the client unit manager.
		/// </summary>
		private bool CastScale(BeResultScale result)
		{
			m_iCurScale += result.scale;
			m_iCurScale = UnityEngine.Mathf.Min(m_iMaxScale, m_iCurScale);
			for (int i = 0; i<m_kTargets.Count; i++)
			{
				BeMain.KIClientUnitMgr.SetUnitScaleByID(m_kTargets[i].ActGetUnitID(), m_iCurScale);
			}
			return true;
		}

		/// <summary>
		/// Records the caster as the source of the last damage on each target before calling
		/// SetDead, passing the result's NeedAction flag.
		/// </summary>
		private bool CastKill(BeResultKill result)
		{
			for (int i = 0; i<m_kTargets.Count; i++)
			{
				m_kTargets[i].SetLastDamageFrom(m_kAbility.caster);
				m_kTargets[i].SetDead(result.NeedAction);
			}
			return true;
		}
		/// <summary>
		/// The value is computed once per target, because a percent value may read the target's own
		/// attributes.
		/// </summary>
		private bool CastDamage(BeResultDamage resultDamage)
		{
			{
				if (m_kTargets.Count > 0)
				{
					for (int i = 0; i < m_kTargets.Count; i++)
					{
						int value = GetAbilityValue(resultDamage.Value, m_kAbility.caster, m_kTargets[i]);
						m_kTargets[i].OnBeDamaged(value, m_kAbility.caster, m_kAbility.id, 0);
					}
				}
			}
			return true;
		}
		private bool CastHeal(BeResultHeal resultHeal)
		{
			if (m_kTargets.Count > 0)
			{
				for (int i = 0; i < m_kTargets.Count; i++)
				{
					int value = GetAbilityValue(resultHeal.Value, m_kAbility.caster, m_kTargets[i]);
					m_kTargets[i].ActAddUnitHp(value);
				}
			}
			return true;
		}
		private bool CastBuff(BeResultBuff resultBuff)
		{
			int iBuffId = resultBuff.BuffId;
			// Buff ids of zero or below are skipped. Here the caster is passed as the buff source,
			// unlike illusions, which buff themselves.
			if (m_kTargets.Count > 0 && iBuffId > 0)
			{
				for (int i = 0; i < m_kTargets.Count; i++)
				{
					m_kTargets[i].AddUnitBuff(m_kAbility.caster, iBuffId);
				}
			}
			return true;
		}
		/// <summary>
		/// Absolute keeps sourceValue at 100, so the result is just number. Percent reads the
		/// chosen attribute from the caster or target: number 150 on an attack of 40 gives
		/// 150*40/100 = 60. Integer division truncates, so 33 percent of 10 HP gives 3. An
		/// unmatched source leaves 100, which yields number.
		/// </summary>
		private int GetAbilityValue(BeValue value, BeUnit caster, BeUnit target)
		{
			int sourceValue = 100;
			switch (value.style)
			{
				case BeValueStyle.Absolute:
					break;
				case BeValueStyle.Percent:
					BeUnit sourceUnit = null;
					switch (value.source)
					{
						case BeValueSource.SrcUnit:
							sourceUnit = caster;
							break;
						case BeValueSource.TarUnit:
							sourceUnit = target;
							break;
					}
					if (sourceUnit != null)
					{
						switch (value.attr)
						{
							case BeValueAttr.AttackNumber:
								sourceValue = sourceUnit.KAttr.iUnitAtkNum;
								break;
							case BeValueAttr.CurHealth:
								sourceValue = sourceUnit.KAttr.IUnitHp;
								break;
							case BeValueAttr.MaxHealth:
								sourceValue = sourceUnit.KAttr.iUnitMaxHp;
								break;
						}
					}
					break;
			}
			return value.number* sourceValue/100;
		}

	    /// <summary>
	    /// Returns 1 when the unit is left of its attack target, or of its final X position when it
	    /// has no attack target, and -1 otherwise, including when the X values are equal.
	    /// </summary>
	    private int GetDirection(BeUnit unit)
	    {
	        int direction;
            BeUnit atkTarget = unit.AtkTarUnit;
            if (atkTarget != null)
            {
                direction = (unit.PosX < atkTarget.PosX) ? 1 : -1;
            }
            else
            {
                direction = (unit.PosX < unit.FinalPosX) ? 1 : -1;
            }
            return direction;
	    }

 

        #region BaseMap operate
        /// <summary>
        /// 是否已在列表中
        /// </summary>
        public bool IsInTargetList(long iUnitID)
        {
            // Records are keyed by ability id and camp, so the same unit can be tracked separately
            // for other abilities or camps.
            return baseMap.IsUnitTargeted(iUnitID, m_kAbility.id, m_kAbility.camp);
        }


        /// <summary>
        /// 加入到列表中
        /// </summary>
        public void AddToTargetList(long iUnitID)
        {
            baseMap.AddTargetedUnit(iUnitID, m_kAbility.id, m_kAbility.camp);
        }

        /// <summary>
        /// 从列表中移除出去
        /// </summary>
        public void RemoveFromTargetList(long iUnitID)
        {
            baseMap.RemoveTargetedUnit(iUnitID, m_kAbility.id, m_kAbility.camp);
        }



        /// <summary>
        /// The map is fetched lazily from BeMain.KLogicMain on first use and then cached in m_kMap.
        /// </summary>
        private BeBaseMap baseMap
        {
            get
            {
                if (m_kMap == null)
                    m_kMap = BeMain.KLogicMain.BaseMap;

                return m_kMap;
            }
        }

        #endregion
    }

	//技能&光环的持续行为（组成部分）
	public class BeBehaviorContinuous : BeBehavior
	{
		/// <summary>
		/// Time that must build up in m_iStateTime before any result is cast.
		/// </summary>
		protected readonly int m_iTriggerPoint;
		protected int m_iStateTime;
		protected bool m_bEffectPlayed;
		/// <summary>
		/// One bit per result, set once that result's Cast returns true; m_iFinishedNumber counts
		/// the set bits.
		/// </summary>
		protected readonly BitArray m_iFinishedResults;
		protected int m_iFinishedNumber;

		/// <summary>
		/// The base default constructor runs first, and its defaults are replaced here. Every bit
		/// of the BitArray starts false.
		/// </summary>
		public BeBehaviorContinuous(int iTriggerPoint, BeEffectInfo kEffectInfo, BeTargetInfo kTargetInfo, params BeResult[] kResults)
		{
			m_iTriggerPoint = iTriggerPoint;
			m_kEffectInfo = kEffectInfo;
			m_kTargetInfo = kTargetInfo;
			m_kResults = kResults;
			m_iFinishedResults = new BitArray(kResults.Length);
		}

		//暂时把触发时间点处理成：全效果都执行完才切换回到普通状态
		// Update returns true if this behavior context is finished
		public override bool Update(int iDeltaTime)
		{
			bool behaviorFinished = false;
			// State time builds up across calls until a cycle finishes and resets it to 0.
			m_iStateTime += iDeltaTime;

			if (m_kEffectInfo != null)
			{
				// The effect plays once, at trigger point plus the effect's own offset. Without
				// effect info it counts as already played.
				if (!m_bEffectPlayed && m_iStateTime >= m_kEffectInfo.TriggerPoint+m_iTriggerPoint)
				{
					m_bEffectPlayed = true;
					FireEffect(m_kAbility);
				}
			}
			else
				m_bEffectPlayed = true;

			if (m_iStateTime >= m_iTriggerPoint)
			{
				//目前考虑技能效果仅在技能释放开始的时候进行目标搜索
				if (m_kTargets == null)
				{
					// Targets are fetched only on the first Update that passes the trigger point,
					// and then reused until the reset.
					m_kTargets = m_kAbility.GetTargetList(m_kTargetInfo);
				}
				for (int i=0; i<m_iFinishedResults.Count; ++i)
				{
					if (m_iFinishedResults[i])
						continue;

					// A result whose Cast returns false stays unmarked and is tried again on the
					// next Update.
					if(Cast(m_kResults[i]))
					{
						m_iFinishedResults[i] = true;
						m_iFinishedNumber++;
					}
				}
			}

			// With a trigger point of 200, an effect offset of 100 and steps of 100: nothing
			// happens at 100, results are cast at 200, and at 300 the effect plays and Update
			// returns true. The reset lets the same instance run another cycle. With no results,
			// the cycle ends as soon as the effect has played.
			if (m_iFinishedNumber == m_iFinishedResults.Count && m_bEffectPlayed)
			{
				behaviorFinished = true;
				m_iFinishedResults.SetAll(false);
				m_kTargets = null;
				m_iFinishedNumber = 0;
				m_bEffectPlayed = false;
				m_iStateTime = 0;
			}

			return behaviorFinished;
		}
	}
}
