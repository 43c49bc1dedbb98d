/*
 * Adds a move-slow buff to every unit hit by this unit's missile, on top of the inherited
 * knockback and damage-increase buff, and shows the skill name on each such hit.
 */
using UnityEngine;

namespace Logic
{
	/// <summary>
	/// 锯齿4级技能
	/// 被击退单位下两次移动速度降低20%
	/// </summary>
	internal class UnitSkill_301803 : UnitSkill_301802
	{
		protected const int KMoveSlowBuff = 3018031;

		public override void SetBaseUnit(BeUnit kUnit)
		{
			InitSkill(kUnit, 301803);
				
			DelegateMethod.kDelegateOnMissileHitTarget += new DelegateMethod.OnMissileHitTarget(OnMissileHitTarget);
			DelegateMethod.kDelegateUnitDead+=new DelegateMethod.OnUnitDead(OnUnitDead);
		}

		protected override void OnMissileHitTarget(BeUnit kSrcUnit, BeUnit kTarUnit){
			
			// Runs the 301802 handler, which in turn runs the 301801 knockback, before this
			// level's slow.
			base.OnMissileHitTarget(kSrcUnit, kTarUnit);

			if(kSrcUnit != m_kBaseUnit) return;

			ShowSkillName();

			kTarUnit.AddUnitBuff(m_kBaseUnit, KMoveSlowBuff);

		}
	}
}
