/*
 * Passive that adds a health buff to this unit once, when the skill is attached, and subscribes to
 * no events.
 */
namespace Logic
{
	/// <summary>
	/// 冰刃：2级技能[被动]
	/// 增加自身7%生命
	/// </summary>
	internal class UnitSkill_301401 : BeSkill
	{
		protected const int KHealthIncreaseBuff = 3014011;

		public override void SetBaseUnit(BeUnit kUnit)
		{
			InitSkill(kUnit, 301401);

			m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KHealthIncreaseBuff);
		}
	}
}
