/*
 * Level-3 passive that adds the health buff itself, because SetBaseUnit does not call the base
 * version. Through the global after-damage event, it also puts the attack-decrease buff on any
 * unit this unit damages.
 */
namespace Logic
{
	/// <summary>
	/// 冰刃：3级技能[被动]
	/// 伤害敌人会减少对方%9的攻速，持续2秒
	/// </summary>
	internal class UnitSkill_301402 : UnitSkill_301401
	{
		private const int KAttackDecreaseBuff = 3014021;

		public override void SetBaseUnit(BeUnit kUnit)
		{
			InitSkill(kUnit, 301402);

			m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KHealthIncreaseBuff);

			

            DelegateMethod.kDelegateOnUnitAfterDamage+=new DelegateMethod.OnUnitAfterDamage(OnAfterHit);
			
		}

		public override void Destroy()
		{
			
			DelegateMethod.kDelegateOnUnitAfterDamage-=new DelegateMethod.OnUnitAfterDamage(OnAfterHit);
		}

		protected virtual void OnAfterHit(BeUnit kSrcUnit, BeUnit kTarUnit, int iDamage, int iFlag = 0)
		{
			// Only damage dealt by this unit counts; the buff goes on the damaged unit, not on
			// this one.
			if(kSrcUnit != m_kBaseUnit) return;

			kTarUnit.AddUnitBuff(m_kBaseUnit, KAttackDecreaseBuff);
		}
	}
}
