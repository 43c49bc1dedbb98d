/*
 * Keeps the hit debuff and adds a death effect. When this unit dies, it shows its skill name,
 * plays its first effect at its own position and gives every enemy within the affect radius both a
 * move-slow and an attack-slow buff. This SetBaseUnit does not chain to the base, so it adds no
 * health buff itself.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Logic
{
	/// <summary>
	/// 冰刃：3级技能[被动]
	/// 被动自动施放技能，伤害敌人会减少对方9%的攻速
	/// 持续2秒
	/// 单位死亡时对周围%20范围伤害最近的敌方单位造成伤害
	/// 该伤害目标身上会下减速buff
	/// </summary>
	internal class UnitSkill_301403 : UnitSkill_301402
	{

		private const int KMoveSlowBuff = 3014031;

		private const int KAttackSlowBuff = 3014032;

		public override void SetBaseUnit(BeUnit kUnit)
		{
			InitSkill(kUnit, 301403);
				
            DelegateMethod.kDelegateOnUnitAfterDamage+=new DelegateMethod.OnUnitAfterDamage(OnAfterHit);

			DelegateMethod.kDelegateUnitDead+=new DelegateMethod.OnUnitDead(OnUnitDead);
		}

		public override void Destroy()
		{
			
			DelegateMethod.kDelegateOnUnitAfterDamage-=new DelegateMethod.OnUnitAfterDamage(OnAfterHit);

			// Both subscriptions must be removed, matching the two added in SetBaseUnit.
			DelegateMethod.kDelegateUnitDead-=new DelegateMethod.OnUnitDead(OnUnitDead);
		}

		protected void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID = -1)
		{
			if(kDeadUnit != m_kBaseUnit) return;

			ShowSkillName();

			// Needs m_sEffects to hold at least one entry.
			PlayEffectAtPoint(m_kBaseUnit, m_sEffects[0], 2000);		

			List<BeUnit> kUnitList = FindEnemyUnitAtUnit(m_kBaseUnit, m_iAffectRadius);

			// Every enemy found gets both buffs; no single enemy is picked by distance.
			for(int i=0; i<kUnitList.Count; ++i)
			{
				kUnitList[i].AddUnitBuff(m_kBaseUnit, KMoveSlowBuff);
				
				kUnitList[i].AddUnitBuff(m_kBaseUnit, KAttackSlowBuff);
			}
		}
	}
}
