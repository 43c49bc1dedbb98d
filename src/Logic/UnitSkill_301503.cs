/*
 * Same as UnitSkill_301502, but the interval is shortened to 6000 ms, so the buff can be armed
 * every 6 seconds.
 */
using UnityEngine;

namespace Logic
{

	/// <summary>
	/// 心灵4级技能 
	/// 每隔6秒
	/// </summary>
	internal class UnitSkill_301503 : UnitSkill_301502{

		public override void SetBaseUnit(BeUnit kUnit)
		{
			InitSkill(kUnit, 301503);
				
			DelegateMethod.kDelegateOnMissileHitTarget += new DelegateMethod.OnMissileHitTarget(OnMissileHit);

			m_iBuffID = 54;

			m_iTrapInterval = 6000;
		}
	}
}
