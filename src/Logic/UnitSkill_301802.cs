/*
 * Knockback passive that also gives the damage-increase buff to every unit hit by this unit's
 * missile, whether or not the knockback roll succeeds. Buildings and bosses get it too, since
 * their exclusion lives only in the base handler.
 */
using UnityEngine;

namespace Logic
{
	/// <summary>
	/// 锯齿3级技能
	/// 被动技能，被后退的角色三秒内物理伤害提高12%，持续3秒（4级被动）
	/// </summary>
	internal class UnitSkill_301802 : UnitSkill_301801
	{
		protected const int KDamageIncreaseBuff = 3018021;

		public override void SetBaseUnit(BeUnit kUnit)
		{
			InitSkill(kUnit, 301802);
				
			DelegateMethod.kDelegateOnMissileHitTarget += new DelegateMethod.OnMissileHitTarget(OnMissileHitTarget);
			DelegateMethod.kDelegateUnitDead+=new DelegateMethod.OnUnitDead(OnUnitDead);
		}

		protected override void OnMissileHitTarget(BeUnit kSrcUnit, BeUnit kTarUnit){
			
			// The knockback logic runs first, with its own source check.
			base.OnMissileHitTarget(kSrcUnit, kTarUnit);

			if(kSrcUnit != m_kBaseUnit) return;

			kTarUnit.AddUnitBuff(m_kBaseUnit, KDamageIncreaseBuff);

		}
	}
}
