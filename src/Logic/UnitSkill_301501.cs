/*
 * Timed passive: UpdateOther accumulates elapsed time and, once it exceeds the interval, arms a
 * flag. The next missile hit by this unit then puts m_iBuffID on the hit target and disarms the
 * flag. At most one buff is applied per arming, however long the flag waits for a hit.
 */
using UnityEngine;

namespace Logic
{
	/// <summary>
 	/// 心灵:2级技能[主动]
	/// 每隔若干秒，对周围200px范围的敌对所有单位，进行精神分裂一次。
	/// 使用后角色感到虚弱，降低1%所有属性值，持续30秒，与被使用同技能叠加。
	/// 3s内物理伤害减少50%，受效果后不能被冰冻、减速。（视觉效果：潦草灵魂）
	/// </summary>
	internal class UnitSkill_301501 : BeSkill
	{
		
        protected bool m_bShouldTrap = false;

		protected int m_iTrapInterval = 8000;

		protected int m_iTrapCount = 0;

		protected int m_iBuffID = 53;

		public override void SetBaseUnit(BeUnit kUnit)
		{
			InitSkill(kUnit, 301501);
				
			DelegateMethod.kDelegateOnMissileHitTarget += new DelegateMethod.OnMissileHitTarget(OnMissileHit);
		}

		public override void Destroy()
		{
			DelegateMethod.kDelegateOnMissileHitTarget -= new DelegateMethod.OnMissileHitTarget(OnMissileHit);
		}

		protected override void UpdateOther(int iDeltaTime){
		

			m_iTrapCount += iDeltaTime;

			// The check is strictly greater, and the counter resets to 0 and discards the
			// overshoot, so e.g. 8100 ms elapsed starts the next period from zero.
			if(m_iTrapCount > m_iTrapInterval){
				m_iTrapCount = 0;
				m_bShouldTrap = true;
			}
		}

		protected void OnMissileHit(BeUnit kSrcUnit, BeUnit kTarUnit){

			if(kSrcUnit != m_kBaseUnit){
				return ;
			}

			if(m_bShouldTrap){

				AddUnitBuff(m_kBaseUnit, kTarUnit, m_iBuffID);

				m_bShouldTrap = false;
			}

		}
	}
}
