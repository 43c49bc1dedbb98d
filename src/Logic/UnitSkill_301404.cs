/*
 * Level-4 passive that keeps the hit debuff and death effect and adds a reaction when this unit is
 * damaged. A 6-in-100 roll, if won, shows the skill name and gives the attacker a cannot-attack
 * buff. One after-damage handler serves both roles, so the base call always runs first.
 */
using UnityEngine;

namespace Logic
{
	/// <summary>
	/// 冰刃：4级技能[被动]
	/// 被动自动施放技能，伤害敌人会减少对方%9的攻速持续2秒
	/// 有6%机率将任意身边的敌方单位会被打成不能攻击状态1秒
	/// 单位死亡时对周围%20范围内最近的敌方单位造成伤害，该伤害单位身上会下减速buff
	/// </summary>
	internal class UnitSkill_301404 : UnitSkill_301403
	{

		private const int KTriggerRate = 6;

		private const int KCannotAttackBuff = 3014041;

		public override void SetBaseUnit(BeUnit kUnit)
		{
			InitSkill(kUnit, 301404);
				
			DelegateMethod.kDelegateOnUnitAfterDamage+=new DelegateMethod.OnUnitAfterDamage(OnAfterHit);

			DelegateMethod.kDelegateUnitDead+=new DelegateMethod.OnUnitDead(OnUnitDead);

		}

		public override void Destroy()
		{
			
			DelegateMethod.kDelegateOnUnitAfterDamage-=new DelegateMethod.OnUnitAfterDamage(OnAfterHit);

			DelegateMethod.kDelegateUnitDead-=new DelegateMethod.OnUnitDead(OnUnitDead);

		}

		protected override void OnAfterHit(BeUnit kSrcUnit, BeUnit kTarUnit, int iDamage, int iFlag = 0)
		{
			// Applies the inherited attack-decrease when this unit is the attacker; the checks
			// below cover the case where it is the one damaged.
			base.OnAfterHit(kSrcUnit, kTarUnit, iDamage, iFlag);

			if(kTarUnit != m_kBaseUnit) return;

			if(!IsBingo(KTriggerRate, 100)) return;

			ShowSkillName();

			// A null source receives no buff, though the skill name has already been shown.
			if(kSrcUnit != null) kSrcUnit.AddUnitBuff(m_kBaseUnit, KCannotAttackBuff);
		}


	}
}
