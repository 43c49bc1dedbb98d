/*
 * Passive that grows extra damage on repeated hits. The first missile hit by this unit on a target
 * only registers it at 0. Each later hit raises that target's percent by m_iAddDamage, capped at
 * 100, then deals this unit's attack times that percent as extra damage. The percent is kept per
 * target ID in iTargetDict.
 */
using System.Collections.Generic;

namespace Logic
{
	/// <summary>
	///	神射2级技能
	///	无论是物理伤害（1、2级），物理攻击渐增渐增加
	/// 攻击单位叠加物理伤害+10%，最高上限100%
	/// 充能技能，可与神射3级叠加
	/// </summary>
    internal class UnitSkill_301901 : BeSkill
    {

	    protected int m_iAddDamage = 10;
        /// <summary>
        /// Target unit ID mapped to its current bonus percent.
        /// </summary>
        protected Dictionary<long, int> iTargetDict = new Dictionary<long, int>();

        public override void SetBaseUnit(BeUnit kUnit)
		{
			InitSkill(kUnit, 301901);

            DelegateMethod.kDelegateOnMissileHitTarget += new DelegateMethod.OnMissileHitTarget(OnMissileHit);
		}

		public override void Destroy()
		{
            DelegateMethod.kDelegateOnMissileHitTarget -= new DelegateMethod.OnMissileHitTarget(OnMissileHit);
		}

        protected virtual void OnMissileHit(BeUnit kSrcUnit, BeUnit kTarUnit)
        {
            if (kSrcUnit != m_kBaseUnit)
            {
                return;
            }

            long iId = kTarUnit.ActGetUnitID();

            if (iTargetDict.ContainsKey(iId))
            {
                HitTarget(kTarUnit);
            }
            else
            {
                // The first hit deals no bonus.
                iTargetDict.Add(iId, 0);
            }
        }

        protected virtual void HitTarget(BeUnit kTarUnit)
        {
            long iId = kTarUnit.ActGetUnitID();
            int lastTime = iTargetDict[iId];

            // The bonus grows by a fixed step per hit, capped at 100%.
            lastTime += m_iAddDamage;
            if (lastTime > 100)
            {
                lastTime = 100;
            }

            iTargetDict[iId] = lastTime;

            // E.g. with attack 150 and step 10, the second hit at 10% gives 15, the third at 20%
            // gives 30, and from the eleventh hit on, 100% gives 150.
            int addDamge = m_kBaseUnit.KAttr.iUnitAtkNum * lastTime / 100;

            DamageUnit(kTarUnit, addDamge, 0);

        }
	}
}
