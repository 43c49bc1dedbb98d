/*
 * Defines hero skills that derive from BeHeroSkill, one class per skill, each bound to a skill ID
 * through InitSkill in SetBaseUnit. Every class overrides ShouldCast to decide from nearby units
 * whether a cast is worthwhile, then applies its effect from BeginCast, EndCast, CastSkill or
 * UpdateCasting. Targets come from BeSkill's enemy and friend lookups around the caster or around
 * a point, sized by the inherited m_iCastRange and m_iAffectRadius. Results are buffs by ID,
 * damage or heals. The rush skill, the thorn skill and the healing aura keep per-cast state in
 * fields that BeginCast sets and later hooks read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Logic
{
	/// <summary>
	/// 瘟疫诅咒
	/// </summary>
	class UA01_skill_1:BeHeroSkill
	{
		/// <summary>
		/// Buff ID given to each enemy in m_iAffectRadius; UA01_skill_2 uses the same ID.
		/// </summary>
		int m_iBuffID = 32;
        public override void SetBaseUnit(BeUnit kUnit)
		{
			InitSkill(kUnit, 2001);
        }
		
        protected override bool ShouldCast()
		{
			// A cast is wanted only when at least one enemy stands within m_iCastRange; the
			// ternary just yields that comparison.
			return BeSkill.FindEnemyUnitAtUnit(m_kBaseUnit, m_iCastRange).Count>0?true:false;
        }

        protected override void BeginCast()
        {
            ShowSkillName();
            PlaySkillAction(UnitActionType.Skill_A);
            // The unit's PosZ is passed as the second ground coordinate, so posy holds a Z value.
            int posx = m_kBaseUnit.PosX;
            int posy = m_kBaseUnit.PosZ;
            PlayEffectAtPoint(posx, posy, m_sEffectFrom, m_iCastTime, 0);
            // Buffs are applied at the start of the cast, so targets are whoever is within
            // m_iAffectRadius at that moment, and EndCast has nothing left to do.
            List<BeUnit> list = BeSkill.FindEnemyUnitAtUnit(m_kBaseUnit, m_iAffectRadius);
            for (int i = 0; i < list.Count; i++)
            {
                list[i].AddUnitBuff(m_kBaseUnit,m_iBuffID);
            }
        }

        protected override void EndCast()
        {
           
        }
	}
	

	/// <summary>
	/// 血怒
	/// </summary>
	class UA01_skill_2:BeHeroSkill
	{
		/// <summary>
		/// Same buff ID as UA01_skill_1, but applied from EndCast instead of BeginCast.
		/// </summary>
		int m_iBuffID = 32;
		public override void SetBaseUnit(BeUnit kUnit)
		{
			InitSkill(kUnit, 34);
		}

        protected override bool ShouldCast()
        {
            return BeSkill.FindEnemyUnitAtUnit(m_kBaseUnit, m_iCastRange).Count>0?true:false;
        }
		
        protected override void BeginCast()
        {
            int posx = m_kBaseUnit.PosX;
            int posy = m_kBaseUnit.PosZ;
            PlayEffectAtPoint(posx, posy, m_sEffectFrom, m_iCastTime, 0);
            PlaySkillAction(UnitActionType.Skill_A);
        }

        protected override void EndCast()
        {
            // Enemies are looked up again when the cast ends, so units that left m_iAffectRadius
            // during the cast escape the buff and newcomers receive it.
            List<BeUnit> list = BeSkill.FindEnemyUnitAtUnit(m_kBaseUnit, m_iAffectRadius);
            for (int i = 0; i < list.Count; i++)
            {
                list[i].AddUnitBuff(m_kBaseUnit,m_iBuffID);
            }
        }
	}
	
	/// <summary>
	/// 尸骸飓风
	/// </summary>
	class UA02_skill_1:BeHeroSkill
	{
		int m_iBuffID = 58;
		public override void SetBaseUnit(BeUnit kUnit)
		{
			InitSkill(kUnit, 2002);
		}

        protected override bool ShouldCast()
        {
            List<BeUnit> list = BeSkill.FindEnemyUnitAtUnit(m_kBaseUnit, m_iCastRange);
            return list.Count>0;
        }
		
        protected override void BeginCast()
        {
            ShowSkillName();
            PlaySkillActionEffect(UnitActionType.Skill_A, m_sEffects[0]);
        }
        /// <summary>
        /// Damage and buff are applied together to each enemy in m_iAffectRadius; returning true
        /// reports that the cast went ahead.
        /// </summary>
        protected override bool CastSkill()
        {
            List<BeUnit> list = BeSkill.FindEnemyUnitAtUnit(m_kBaseUnit, m_iAffectRadius);
            for (int i = 0; i < list.Count; i++)
            {
                DamageUnit(list[i]);
                list[i].AddUnitBuff(m_kBaseUnit, m_iBuffID);
            }
            return true;
        }
	}

	/// <summary>
	/// 死神凝视
	/// </summary>
	class UA03_skill_1:BeHeroSkill
	{
		int m_iBuffID = 33;
		public override void SetBaseUnit(BeUnit kUnit)
		{
			InitSkill(kUnit, 2003);
		}

        protected override bool ShouldCast()
        {
            List<BeUnit> list = FindEnemy();
            return list.Count > 0;
        }
		
		
        protected override void BeginCast()
        {
			ShowSkillName();
            PlaySkillAction(UnitActionType.Skill_A);
        }

        protected override void EndCast()
        {
            // The in-front enemy list is rebuilt at the end of the cast, because enemies may have
            // moved or died since ShouldCast.
            List<BeUnit> list = FindEnemy();
            if (list.Count > 0)
            {
                // One random in-front enemy becomes the centre, and buff 33 goes to every unit
                // FindFriendUnitAtUnit returns within m_iAffectRadius of it.
                BeUnit one = GetRandomUnit(list);
                PlayEffectAtPoint(one, m_sEffectTo, 2000);
                List<BeUnit> list2 = BeSkill.FindFriendUnitAtUnit(one, m_iAffectRadius);
                for (int i = 0; i < list2.Count; i++)
                {
                    AddUnitBuff(m_kBaseUnit, list2[i], m_iBuffID);
                }
            }
            else
            {
                // With no enemy in front at the end, nothing is buffed and m_bCooldown is cleared
                // instead.
                m_bCooldown = false;
            }
        }

        /// <summary>
        /// Returns enemies within m_iCastRange that IsUnitInFront accepts relative to the caster;
        /// walking backwards keeps RemoveAt from shifting entries not yet visited.
        /// </summary>
        private List<BeUnit> FindEnemy()
        {
            List<BeUnit> list = BeSkill.FindEnemyUnitAtUnit(m_kBaseUnit, m_iCastRange);
            for (int i = list.Count - 1; i >= 0; i--)
            {
                BeUnit one = list[i];
                if (!IsUnitInFront(one, m_kBaseUnit))
                {
                    list.RemoveAt(i);
                }
            }
            return list;
        }
	}
	
	
	/// <summary>
	/// 幽冥围剿
	/// </summary>
	class UA04_skill_1:BeHeroSkill
	{
		/// <summary>
		/// Each leg of the rush covers 800 units in 80-unit steps, one step per UpdateCasting call;
		/// the step is per call and is not scaled by iDeltaTime.
		/// </summary>
		const int m_iDistanceAll = 800;
		const int m_iDistanceInterval = 80;
		/// <summary>
		/// Multiplied into the X step and negated at the end of each leg; a value of 1 selects
		/// m_sEffectFrom and Skill_B, any other value m_sEffectTo and Skill_A.
		/// </summary>
		int m_iRushDirection;

        int m_iDistanceCount = 0;
        /// <summary>
        /// IDs of enemies touched during the current leg, kept without duplicates so each enemy is
        /// damaged at most once per leg; units that no longer resolve through GetUnitByID are
        /// skipped.
        /// </summary>
        readonly List<long> m_kRushEnemyList = new List<long>();

        public override void SetBaseUnit(BeUnit kUnit)
		{
			InitSkill(kUnit, 2004);
		}

        protected override bool ShouldCast()
        {
            // The cast is wanted only if at least one enemy found is in front of the caster.
            List<BeUnit> list = BeSkill.FindEnemyUnitAtUnit(m_kBaseUnit, m_iCastRange,true);
            for(int i=0;i<list.Count;i++)
            {
                if (IsUnitInFront(list[i], m_kBaseUnit))
                {
                    return true;
                }
            }
            return false;
        }
        protected override void BeginCast()
        {
            ShowSkillName();
            // Direction is captured once so the rush starts the way the hero faces; the step count
            // and hit list are reset for the new cast.
            m_iRushDirection = GetUnitDirection(m_kBaseUnit);
            m_iDistanceCount = 0;
            m_kRushEnemyList.Clear();
        }

        protected override void UpdateCasting(int iDeltaTime)
        {
            // A count of 0 marks the start of a leg, where the rush effect for the current
            // direction is played.
            if (m_iDistanceCount == 0)
            {
                Log.Debug(m_iStateTime.ToString());
                PlayEffectAtUnit(m_kBaseUnit, m_iRushDirection == 1 ? m_sEffectFrom : m_sEffectTo, 300);
            }
            m_iDistanceCount += m_iDistanceInterval;
            // Trace: the count reaches 800 on the 10th call, so the first leg moves 9 steps (720
            // units); the reversing call already steps back, so later legs run 10 steps (800
            // units).
            if (m_iDistanceCount >= m_iDistanceAll)
            {
                m_iDistanceCount = 0;
                m_iRushDirection *= -1;

                // Enemies collected during the finished leg take damage once, then the list is
                // cleared for the return leg.
                for (int i = 0; i < m_kRushEnemyList.Count; i++)
                {
                    BeUnit unit = GetUnitByID(m_kRushEnemyList[i]);
                    if (unit != null)
                    {
                        DamageUnit(unit);
                    }
                }
                m_kRushEnemyList.Clear();
            }

            // Only X changes and Z is kept, so the rush runs along the X axis.
            int posx = m_kBaseUnit.PosX;
            int newposx = posx + m_iRushDirection * m_iDistanceInterval;
            m_kBaseUnit.ActSetUnitPosition(newposx, m_kBaseUnit.PosZ,m_iDistanceInterval);
            PlaySkillAction(m_iRushDirection == 1 ? UnitActionType.Skill_B : UnitActionType.Skill_A);

            // Recording by ID with Contains means an enemy touched on several steps of one leg is
            // queued once.
            List<BeUnit> list = BeSkill.FindEnemyUnitAtUnit(m_kBaseUnit, m_iAffectRadius);
            for (int i = 0; i < list.Count; i++)
            {
                BeUnit one = list[i];
                if (!m_kRushEnemyList.Contains(one.ActGetUnitID()))
                {
                    m_kRushEnemyList.Add(one.ActGetUnitID());
                }
            }
        }

        protected override void EndCast()
        {
            // Settles the leg in progress when the cast ends, so enemies passed since the last
            // reversal are still damaged.
            for (int i = 0; i < m_kRushEnemyList.Count; i++)
            {
                BeUnit unit = GetUnitByID(m_kRushEnemyList[i]);
                if (unit != null)
                {
                    DamageUnit(unit);
                }
            }
            m_kRushEnemyList.Clear();
        }
	}
	
	/// <summary>
	/// 碧空洗礼
	/// </summary>
	class UA05_skill_1 : BeHeroSkill
	{
		int m_iBuffID = 34;
		public override void SetBaseUnit(BeUnit kUnit)
		{
			InitSkill(kUnit, 2005);
		}

        protected override bool ShouldCast()
        {
            // A cast is wanted whenever any friendly unit is within m_iCastRange.
            List<BeUnit> list = BeSkill.FindFriendUnitAtUnit(m_kBaseUnit, m_iCastRange);
            return list.Count > 0;
        }

        protected override void BeginCast()
        {
			ShowSkillName();
            PlaySkillAction(UnitActionType.Skill_A);
        }
        protected override void EndCast()
        {
            // Rotation in radians from direction d: 1.57 - 1.57 * d gives 0 for d = 1 and 3.14 for
            // d = -1, turning the effect to the other side.
            double rotationY = (1.57 - 1.57 * GetUnitDirection(m_kBaseUnit));
            int posx = m_kBaseUnit.PosX;
            int posy = m_kBaseUnit.PosZ;
            PlayEffectAtPoint(posx, posy, m_sEffectFrom, m_iCastTime, rotationY);
            List<BeUnit> list = BeSkill.FindFriendUnitAtUnit(m_kBaseUnit, m_iAffectRadius);
            for (int i = 0; i < list.Count; i++)
            {
                list[i].AddUnitBuff(m_kBaseUnit,m_iBuffID);
            }
        }
	}
	
	/// <summary>
	/// 荆棘召唤
	/// </summary>
	class UA06_skill_1:BeHeroSkill
	{
		bool bCanCast = false;

		/// <summary>
		/// Target point chosen in BeginCast and read in EndCast, so the strike lands where the
		/// chosen enemy stood at cast start even if it has moved.
		/// </summary>
		int iPosX;
		int iPosZ;
		
		public override void SetBaseUnit(BeUnit kUnit)
		{
			InitSkill(kUnit, 2006);
		}
		
        protected override bool ShouldCast()
        {
            List<BeUnit> list = BeSkill.FindEnemyUnitAtUnit(m_kBaseUnit, m_iCastRange);
            return list.Count > 0;
        }

        protected override void BeginCast()
        {
			ShowSkillName();
            m_kBaseUnit.ActSetUnitAction(UnitActionType.Skill_C,500);
            PlayEffectAtPoint(m_kBaseUnit, m_sEffects[0], m_iCastTime);

            // A random enemy in m_iCastRange gives the target point; if none is left, the caster's
            // own position is used.
            List<BeUnit> list1 = BeSkill.FindEnemyUnitAtUnit(m_kBaseUnit, m_iCastRange);
            if (list1.Count > 0)
            {
                BeUnit one = BeSkill.GetRandomUnit(list1);
                iPosX = one.PosX;
                iPosZ = one.PosZ;
            }
            else
            {
                iPosX = m_kBaseUnit.PosX;
                iPosZ = m_kBaseUnit.PosZ;
            }
            PlayEffectAtPoint(iPosX, iPosZ, m_sEffects[1], m_iCastTime);
        }
        protected override void EndCast()
        {
            // Damage hits enemies around the stored point, judged against m_iBaseCamp, not around
            // the caster.
            List<BeUnit> list2 = BeSkill.FindEnemyUnitAtPoint(iPosX, iPosZ, m_iAffectRadius, m_iBaseCamp);
            int value = GetSkillValue(m_kBaseUnit,m_kBaseUnit);
            for (int i = 0; i < list2.Count; i++)
            {
                DamageUnit(list2[i]);
            }
        }
	}
	
	/// <summary>
	/// 生命回复光环
	/// </summary>
	class UA07_skill_1:BeHeroSkill
	{
		/// <summary>
		/// Milliseconds accumulated since the last heal pulse; a pulse fires once this exceeds
		/// iMoonInterval (500).
		/// </summary>
		int iMoonTime = 0;
		int iMoonInterval = 500;
		public override void SetBaseUnit(BeUnit kUnit)
		{
			InitSkill(kUnit, 2007);
		}
		
        protected override bool ShouldCast()
        {
            // A cast is wanted while any friendly unit within m_iAffectRadius is damaged.
            List<BeUnit> list = BeSkill.FindFriendUnitAtUnit(m_kBaseUnit, m_iAffectRadius);
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (BeSkill.IsUnitDamaged(list[i]))
                {
                    return true;
                }
            }
            return false;
        }

        protected override void BeginCast()
        {
            ShowSkillName();
            PlaySkillActionEffect(UnitActionType.Skill_A,m_sEffectFrom);
            iMoonTime = 0;
        }

        protected override void UpdateCasting(int iDeltaTime)
        {
            iMoonTime += iDeltaTime;
            // Strictly greater: with 200 ms frames the total goes 200, 400, 600 and the pulse
            // fires on the third call; resetting to 0 drops the 100 ms surplus.
            if (iMoonTime > iMoonInterval)
            {
                iMoonTime = 0;
                List<BeUnit> list1 = BeSkill.FindFriendUnitAtUnit(m_kBaseUnit, m_iAffectRadius);
                for (int i = list1.Count - 1; i >= 0; i--)
                {
                    BeUnit one = list1[i];
                    // Each damaged friend in range is healed once per pulse and shows m_sEffectTo
                    // at its origin.
                    if (BeSkill.IsUnitDamaged(one))
                    {
                        int hp = one.KAttr.IUnitHp;
                        HealUnit(one, m_kBaseUnit);
                        PlayEffectAtUnit(one, m_sEffectTo, m_iActionTime, EffectPosition.EP_ORIGIN);
                    }
                }
            }
        }
	}
	

	/// <summary>
	/// 僵化虚弱
	/// </summary>
	class UA08_skill_1:BeHeroSkill
	{
		int m_iBuffID = 35;
		public override void SetBaseUnit(BeUnit kUnit)
		{
			InitSkill(kUnit, 2008);
		}
		
        protected override bool ShouldCast()
        {
            // Uses m_iAffectRadius rather than m_iCastRange, matching the area EndCast buffs.
            List<BeUnit> list = BeSkill.FindEnemyUnitAtUnit(m_kBaseUnit, m_iAffectRadius);
            return list.Count > 0;
        }

        protected override void BeginCast()
        {
            ShowSkillName();
            PlaySkillActionEffect(UnitActionType.Skill_A,"");
            PlayEffectAtUnit(m_kBaseUnit, m_sEffectFrom, m_iActionTime);
        }

        protected override void EndCast()
        {
            // Targets are read when the cast ends; each enemy in m_iAffectRadius gets buff 35 from
            // the caster.
            List<BeUnit> list1 = BeSkill.FindEnemyUnitAtUnit(m_kBaseUnit, m_iAffectRadius);
            for (int i = 0; i < list1.Count; i++)
            {
                AddUnitBuff(m_kBaseUnit, list1[i], m_iBuffID);
            }
        }
	}

}
