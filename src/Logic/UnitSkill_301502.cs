/*
 * Same timed missile debuff as UnitSkill_301501 but with buff 54; the interval, handler and
 * unsubscription are inherited.
 */
using UnityEngine;

namespace Logic
{

	/// <summary>
	/// 心灵3级技能 被动
	/// 受心灵影响后的对象，3s内物理伤害再减少10%
/// 伤害范围需要除去围绕在自己周围的两个单位（显示为被围绕的范围）
	/// </summary>
	internal class UnitSkill_301502 : UnitSkill_301501{

		public override void SetBaseUnit(BeUnit kUnit)
		{
			InitSkill(kUnit, 301502);
				
			DelegateMethod.kDelegateOnMissileHitTarget += new DelegateMethod.OnMissileHitTarget(OnMissileHit);

			m_iBuffID = 54;
		}
	}
}
