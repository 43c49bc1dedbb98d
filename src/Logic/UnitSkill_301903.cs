/*
 * Same stacking bonus with step 20, plus buff 46 added to the target on every hit after its first,
 * right after the bonus damage.
 */
namespace Logic
{
	/// <summary>
	/// 神射4级技能
	/// 每1秒造成单体-攻击的15%自身暴击物理伤害叠加物理伤害
	/// 命中后攻击速度+5%，可叠加5层攻击速度+5%，叠3层后命中会附加物理暴击减速10%
	/// 持续3秒，自身普通攻击额外造成3次60%攻击物理伤害。
	/// （持续3秒）充能只能作用5秒物理加成为20%伤害
	/// </summary>
	internal class UnitSkill_301903 : UnitSkill_301902
	{
        private int m_iAttackSpeedBuff = 46;
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 301903);

            m_iAddDamage = 20;
            DelegateMethod.kDelegateOnMissileHitTarget += new DelegateMethod.OnMissileHitTarget(OnMissileHit);
        }

        protected override void HitTarget(BeUnit kTarUnit)
        {
            base.HitTarget(kTarUnit);

            // Applied to the hit target, not to this unit; first hits skip HitTarget, so they get
            // no buff.
            AddUnitBuff(m_kBaseUnit, kTarUnit, m_iAttackSpeedBuff);
        }

    }

}
