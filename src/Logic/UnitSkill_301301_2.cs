/*
 * Level-3 variants extend the bounce to a second hop. A missile hit by this unit bounces to a
 * friend near the target and records a key for the pair (hit target, chosen friend); a later
 * missile-hit event reporting that same source and target pair triggers one more bounce at the
 * lower percentage, and the key is removed so it fires once. UnitSkill_301303 only changes the two
 * percentages. Unsubscription comes from the inherited Destroy.
 */
using System.Collections.Generic;

namespace Logic
{
	/// <summary>
	/// 毒牙：3级技能[被动]
	/// 火系攻击时折射伤害给攻击范围内的另外两个友军。第一个造成的伤害=（自身攻击力）*8%。	第二个造成的伤害=（自身攻击力）*4%。
	/// </summary>
	internal class UnitSkill_301302 : UnitSkill_301301
	{
        /// <summary>
        /// Percents for the first and second hop; e.g. attack 200 gives 16 and 8 here, and 24 and
        /// 16 in UnitSkill_301303.
        /// </summary>
        protected int _firstDamagePercent = 8;
        protected int _secondBouncePercent = 4;

		public override void SetBaseUnit(BeUnit kUnit)
		{
			InitSkill(kUnit, 301302);
				
            DelegateMethod.kDelegateOnMissileHitTarget += new DelegateMethod.OnMissileHitTarget(OnMissileHitTarget);
		}

		protected override void OnMissileHitTarget(BeUnit kSrcUnit, BeUnit kTarUnit)
		{
			if(kSrcUnit ==  m_kBaseUnit)
			{
				BounceAttack(kTarUnit, 1);
			}
			else if(ShouldBounce(kSrcUnit, kTarUnit))
			{
				BounceAttack(kTarUnit, 2);
			}
		}

		/// <summary>
		/// Consumes the key on a match, so the same pair cannot start a second hop twice.
		/// </summary>
		protected virtual bool ShouldBounce(BeUnit kSrcUnit, BeUnit kTarUnit)
		{

			long lKey = GetKey(kSrcUnit, kTarUnit);

			if(IsInTargetList(lKey))
			{
				RemoveFromTargetList(lKey);
				return true;
			}
			return false;

		}

		protected override void BounceAttack(BeUnit kFromUnit, int iBounceIndex)
		{
			List<BeUnit> kUnitList = FindFriend(kFromUnit);

			if(kUnitList.Count > 0)
			{
				int iBounceDamage = 0;

				if(iBounceIndex == 1)
				{
					iBounceDamage = m_kBaseUnit.KAttr.iUnitAtkNum * _firstDamagePercent / 100;
				}
				else
				{
					iBounceDamage = m_kBaseUnit.KAttr.iUnitAtkNum * _secondBouncePercent / 100;
				}

				BeUnit kUnit = kUnitList[0];

				// The final argument is true only for the first hop.
				PlayEffectAtMissile(kUnit, kFromUnit, iBounceDamage, BeEffect.BeEffectAttackType.BET_ATTACK, iBounceIndex == 1);

				// Only the first hop records a key, so a second-hop hit never chains into a third.
				if(iBounceIndex == 1)
				{
					long lKey = GetKey(kFromUnit, kUnit);
					AddToTargetList(lKey);
				}
			}
		}

		private long GetKey(BeUnit kSrcUnit, BeUnit kTarUnit)
		{
			// Packs both IDs into one number, e.g. source 12 and target 34 give 12034.
			return kSrcUnit.ActGetUnitID() * 1000L + kTarUnit.ActGetUnitID();
		}

	}

	/// <summary>
	/// 毒牙：3级技能[被动]
	/// 火系攻击时折射伤害给攻击范围内的另外两个友军。第一个造成的伤害=（自身攻击力）*12%。	第二个造成的伤害=（自身攻击力）*8%。
	/// </summary>
	internal class UnitSkill_301303 : UnitSkill_301302
	{
		public override void SetBaseUnit(BeUnit kUnit)
		{
			InitSkill(kUnit, 301303);
				
            DelegateMethod.kDelegateOnMissileHitTarget += new DelegateMethod.OnMissileHitTarget(OnMissileHitTarget);

            // These values are read at each bounce, so setting them after subscribing still
            // applies them from the first hit.
            _firstDamagePercent = 12;
            _secondBouncePercent = 8;
		}
	}
}
