/*
 * Same control skill as UnitSkill_301701 under its own skill ID; every behaviour, including the
 * unsubscription in Destroy, is inherited.
 */
using UnityEngine;
namespace Logic
{
	/// <summary>
	/// 蛊惑3级技能
	/// 本身攻击速度减0.3秒
	/// 蛊惑始终作用
	/// </summary>
	internal class UnitSkill_301702 : UnitSkill_301701{

		public override void SetBaseUnit(BeUnit kUnit)
		{
			InitSkill(kUnit, 301702);
			DelegateMethod.kDelegateUnitDead+=new DelegateMethod.OnUnitDead(OnUnitDead);
		}
	}
}
