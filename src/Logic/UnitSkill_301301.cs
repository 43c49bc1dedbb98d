/*
 * Passive skill that, when this unit's missile hits a target, picks another friend within 250 of
 * that target and sends it a bounce effect carrying a fixed share of this unit's attack.
 * SetBaseUnit subscribes to the global missile-hit event and Destroy removes that subscription, so
 * the two must be paired for each instance.
 */
using System.Collections.Generic;

namespace Logic
{
	/// <summary>
	/// 毒牙：2级技能[被动]
	/// 火系攻击时折射伤害给攻击范围内的另外一个友军。造成的伤害=（自身攻击力）*4%。
	/// </summary>
	internal class UnitSkill_301301 : BeSkill
	{
		protected const int KBounceRange = 250;

        /// <summary>
        /// Percent of attack used; integer math rounds down, e.g. attack 250 gives 250*4/100 = 10,
        /// while attack 20 gives 0.
        /// </summary>
        private const int KDamagePercent = 4;
		public override void SetBaseUnit(BeUnit kUnit)
		{
			InitSkill(kUnit,301301);
				
            DelegateMethod.kDelegateOnMissileHitTarget += new DelegateMethod.OnMissileHitTarget(OnMissileHitTarget);
		}

		public override void Destroy()
		{
		    DelegateMethod.kDelegateOnMissileHitTarget -= new DelegateMethod.OnMissileHitTarget(OnMissileHitTarget);
		}

		protected virtual void OnMissileHitTarget(BeUnit kSrcUnit, BeUnit kTarUnit)
		{
			// The event is global, so hits made by every other unit are ignored here.
			if(kSrcUnit != m_kBaseUnit) return;

			BounceAttack(kTarUnit, 1);
		}

       
		protected virtual void BounceAttack(BeUnit kFromUnit, int iBounceIndex)
		{
		    int iBounceDamage = m_kBaseUnit.KAttr.iUnitAtkNum*KDamagePercent/100;

			List<BeUnit> kUnitList = FindFriend(kFromUnit);

			// With no other friend in range nothing happens; otherwise only the first list entry
			// receives the effect.
			if(kUnitList.Count > 0)
			{
				PlayEffectAtMissile(kUnitList[0], kFromUnit, iBounceDamage, BeEffect.BeEffectAttackType.BET_ATTACK);
			}
		}

        protected List<BeUnit> FindFriend(BeUnit kSrcUnit)
        {
            List<BeUnit> kUnitList = FindFriendUnitAtUnit(kSrcUnit, KBounceRange);

            // Walks backwards so RemoveAt does not shift entries still to be visited; every entry
            // equal to the origin unit is removed, so the bounce never returns to the unit just
            // hit.
            for (int i = kUnitList.Count - 1; i >= 0; --i )
            {
                BeUnit kUnit = kUnitList[i];
                if (kUnit == kSrcUnit)
                {
                    kUnitList.RemoveAt(i);
                    
                }
            }

            return kUnitList;
        }
	}
}
