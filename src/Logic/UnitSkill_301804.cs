/*
 * Adds an active cast to the knockback chain: ShouldCast picks the first enemy in cast range that
 * IsUnitRanged accepts, and CastSkill shows the skill name and stuns that unit. The passive
 * missile handlers are inherited unchanged.
 */
using System.Collections.Generic;

namespace Logic
{
	/// <summary>
	/// 锯齿5级技能
	/// 每30秒主动施放技能击退，并且全屏随机选择一个远程目标眩晕3
	///	秒（此主动技能半振，部分技能带有被动，被动为主题技能参数相关技能在施放当秒可以触发其被动，但不触发四级。
	/// 全屏
	/// </summary>
	internal class UnitSkill_301804 : UnitSkill_301803
	{
		protected  const int KStunBuff = 3018041;

		public override void SetBaseUnit(BeUnit kUnit)
		{
			InitSkill(kUnit, 301804);
				
			DelegateMethod.kDelegateOnMissileHitTarget += new DelegateMethod.OnMissileHitTarget(OnMissileHitTarget);
			DelegateMethod.kDelegateUnitDead+=new DelegateMethod.OnUnitDead(OnUnitDead);
		}
		protected override bool ShouldCast()
		{
			List<BeUnit> kUnits = FindEnemyUnitAtUnit(m_kBaseUnit, m_iCastRange);

			for(int i=0; i<kUnits.Count; ++i)
			{
				//使用可投掷单位
				if(IsUnitRanged(kUnits[i]))
				{
					// Stores KAttr.iUnitID, which CastSkill resolves with GetUnitByID.
					m_iSkillTarget = kUnits[i].KAttr.iUnitID;
					return true;
				}
				
			}

			
			return false;
		}

		protected override  bool CastSkill()
		{

			BeUnit kUnit = GetUnitByID(m_iSkillTarget);

			// A target gone by cast time makes CastSkill return false without a stun.
			if(kUnit == null)
				return false;

			ShowSkillName();

			kUnit.AddUnitBuff(m_kBaseUnit, KStunBuff);
			
			return true;
			
		}

	}
}
