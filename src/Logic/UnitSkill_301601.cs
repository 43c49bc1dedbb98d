/*
 * Passive that heals this unit, if it is damaged, on every third update call.
 */
using UnityEngine;

namespace Logic
{
	/// <summary>
	///针锋 2级技能
	///每隔3秒回复当前生命值最低20%的己方单位 5欢%生命
	/// </summary>
	internal class UnitSkill_301601 : BeSkill
	{

		protected int m_iHealInterval = 3;

		protected int m_iHealCount = 0;
		
		public override void SetBaseUnit(BeUnit kUnit)
		{
			InitSkill(kUnit, 301601);
		}


		protected override void UpdateOther(int iDeltaTime){
			
			// Counts calls, not iDeltaTime, so m_iHealInterval 3 means three UpdateOther calls
			// regardless of elapsed time.
			m_iHealCount ++;

			if(m_iHealCount >= m_iHealInterval){

				m_iHealCount = 0;

				if(IsUnitDamaged(m_kBaseUnit)){

					HealUnit(m_kBaseUnit, m_kBaseUnit, false);
				}

			}

		}

	}
}
