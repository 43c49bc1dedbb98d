/*
 * Same stacking bonus with a step of 20, so the cap is reached on the sixth hit: 20, 40, 60, 80,
 * 100.
 */
namespace Logic
{
	/// <summary>
	/// 神射3级技能
	/// 非充能状态下每1秒对打中的目标造成1次15%自身暴击的物理伤害
	/// </summary>
	internal class UnitSkill_301902 : UnitSkill_301901
	{
		
        public override void SetBaseUnit(BeUnit kUnit)
		{
            InitSkill(kUnit, 301902);
            m_iAddDamage = 20;
            DelegateMethod.kDelegateOnMissileHitTarget += new DelegateMethod.OnMissileHitTarget(OnMissileHit);
		}
	}
}
