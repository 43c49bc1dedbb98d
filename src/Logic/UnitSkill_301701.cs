/*
 * Active skill that takes control of one enemy. ShouldCast picks an enemy in cast range that is
 * not already in the target list, and BeginCast saves its position, camp and player index, then
 * gives it the caster's. EndCast or the caster's death restores the saved values. The target's
 * death sets a flag that ShouldUnusable reports once, ending the cast. Only one saved state is
 * held, so each control must be released before the next.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Logic
{
	/// <summary>
	/// 蛊惑2级技能
	/// 米自己的400px范围内，随机搜索一个敌方单位50%时间持续。
	/// 然后控制对象。这时会开始攻击自己的盟友。
	/// </summary>
	internal class UnitSkill_301701 : BeSkill
	{
		/// <summary>
		/// Set when the controlled unit dies; read and cleared by ShouldUnusable.
		/// </summary>
		protected bool m_bShouldEndCast = false;

		/// <summary>
		/// Saved state of the controlled unit, written by SetUnitAttr and read back by ReleaseUnit;
		/// m_kFinnalPoint stays null until the first control.
		/// </summary>
		protected BePoint m_kFinnalPoint = null;

		protected int m_iTargetCamp = -1;

		protected int m_iOriPlayerIndex = 0;

		public override void SetBaseUnit(BeUnit kUnit)
		{
			InitSkill(kUnit, 301701);
				
			DelegateMethod.kDelegateUnitDead+=new DelegateMethod.OnUnitDead(OnUnitDead);
		}
		
		public override void Destroy(){
			DelegateMethod.kDelegateUnitDead-=new DelegateMethod.OnUnitDead(OnUnitDead);
		}

		protected override bool ShouldCast()
		{
			List<BeUnit> kUnits = FindEnemyUnitAtUnit(m_kBaseUnit, m_iCastRange);

			// Returns the first unlisted enemy met from the end of the list; an empty list, or one
			// where every enemy is already listed, yields false.
			for (int i = kUnits.Count - 1; i >= 0; i--)
			{

				BeUnit kUnit = kUnits[i];

				long iUnitID = kUnit.ActGetUnitID();

				if (!IsInTargetList(iUnitID)) {

					m_iSkillTarget = iUnitID;

					// Listing the unit at selection keeps it from being picked again while it is
					// controlled.
					AddToTargetList(m_iSkillTarget);

					return true;
				}
				
			}

			return false;
		}

		protected override void BeginCast() {

			BeUnit kUnit = GetUnitByID(m_iSkillTarget);

			if(kUnit == null)
			{
				// The target vanished between choosing and casting, so the cast stops without any
				// control.
				m_bCooldown = false;
				return;
			}

			ControlUnit(kUnit);

			PlaySkillAction(UnitActionType.Skill_A);

			PlayEffectAtMissile(kUnit, m_kBaseUnit, 0, BeEffect.BeEffectAttackType.BET_SKILL, true);
		}

		protected override bool ShouldUnusable()
		{
			// Read-and-clear: gives a single true after the target's death, then falls back to the
			// base rule.
			bool shouldend = m_bShouldEndCast;

			if (m_bShouldEndCast)
			{
				m_bShouldEndCast = false;
			}

			return shouldend || base.ShouldUnusable();
		}

		protected override void OnCasting(int iDeltaTime)
		{
			// A stunned caster loses the cast, so the controlled unit is released here.
			if (Interrupted())
				EndCast();
			base.OnCasting(iDeltaTime);
		}

		protected override void EndCast()
		{
			BeUnit kUnit = GetUnitByID(m_iSkillTarget);

			if(kUnit == null)
			{
				return;
			}
			ReleaseUnit(kUnit);
			
			// Only reset when the unit still exists; if it is gone, the method returns first and
			// the ID stays set.
			m_iSkillTarget = -1;
		}

		protected void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
		{
			// The caster died, so its controlled unit is released back to its saved camp and
			// player index.
			if(kDeadUnit == m_kBaseUnit)
			{
				RemoveFromTargetList(m_iSkillTarget);

				BeUnit kUnit = GetUnitByID(m_iSkillTarget);

				if(kUnit != null)
				{
					ReleaseUnit(kUnit);
				}
			}

			// The controlled unit died, so the cast is asked to end on the next ShouldUnusable
			// check.
			if(kDeadUnit.ActGetUnitID() == m_iSkillTarget)
			{
				m_bShouldEndCast = true;

				RemoveFromTargetList(m_iSkillTarget);
			}
		}

		protected void ControlUnit(BeUnit kUnit){

			// Must run before the camp and player index below are overwritten, or the original
			// values would be lost.
			SetUnitAttr(kUnit);

			kUnit.ActSetFinalPos(m_kBaseUnit.FinalPosX, m_kBaseUnit.FinalPosY);

			kUnit.KAttr.ICamp = m_kBaseUnit.ActGetUnitBelong();

			kUnit.KAttr.iPlayerIndex = m_kBaseUnit.KAttr.iPlayerIndex;

			// The attack target is cleared whenever the side changes, both here and in
			// ReleaseUnit.
			kUnit.ActSetAttackTarget(null);

			kUnit.ActAddBufferStatus(BeBufferStatus.BBS_USE_ATTACK, 0);
		}

		protected void ReleaseUnit(BeUnit kUnit)
		{

			RemoveFromTargetList(kUnit.ActGetUnitID());
			
			// Relies on SetUnitAttr having run; the values restored are those of the last unit
			// controlled.
			kUnit.ActSetFinalPos(m_kFinnalPoint.GetPosX, m_kFinnalPoint.GetPosY);
			
			kUnit.KAttr.ICamp = m_iTargetCamp;
			
			kUnit.KAttr.iPlayerIndex = m_iOriPlayerIndex;

			kUnit.ActSetAttackTarget(null);

			kUnit.ActAddBufferStatus(BeBufferStatus.BBS_USE_ATTACK, 0);
		}
		
		protected void SetUnitAttr(BeUnit kUnit){

			m_kFinnalPoint = new BePoint(kUnit.FinalPosX, kUnit.FinalPosY);

			m_iTargetCamp = kUnit.ActGetUnitBelong();

			m_iOriPlayerIndex = kUnit.KAttr.iPlayerIndex;

		}
	}
}
