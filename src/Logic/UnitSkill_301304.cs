/*
 * Level-4 bounce that also, on a 3000 ms timer, counts friends within the affect radius that share
 * this unit's type ID and adds the attack-speed buff to itself once per such friend. The bounce
 * behaviour is inherited from UnitSkill_301303 unchanged.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Logic
{
	/// <summary>
	/// 毒牙：4级技能[被动]
	/// 火系攻击时折射伤害给攻击范围内的另外两个友军。第一个造成的伤害=（自身攻击力）*12%。	
	/// 第二个造成的伤害=（自身攻击力）*8%。每3秒搜索一次，本身攻击范围内每个相同单位类型角色增加3%攻击速度。
	/// </summary>
	internal class UnitSkill_301304 : UnitSkill_301303
	{

		private const int KAttackSpeedBuff = 3013041;

		private const int KScanInterval = 3000;

		private int _iScanTime;

		private int _sUnitTypeID;

		public override void SetBaseUnit(BeUnit kUnit)
		{
			InitSkill(kUnit, 301304);
				
						
            DelegateMethod.kDelegateOnMissileHitTarget += new DelegateMethod.OnMissileHitTarget(OnMissileHitTarget);

			// Cached once at setup; the scan compares against this value, not a fresh read of this
			// unit's type.
			_sUnitTypeID = m_kBaseUnit.KAttr.iUnitTypeID;
		}

		

		protected override void UpdateOther(int iDeltaTime) {

			_iScanTime += iDeltaTime;

			if (_iScanTime >= KScanInterval) {
				// Subtracting keeps the overshoot, e.g. 3200 ms leaves 200 toward the next scan; a
				// single 7000 ms step scans once and carries 4000, so the next call scans again.
				_iScanTime -= KScanInterval;

				List<BeUnit> kFriends = FindFriendUnitAtUnit(m_kBaseUnit, m_iAffectRadius);

				int iSameTypeCount = 0;

				for (int i = 0; i < kFriends.Count; i++)
				{
					if(kFriends[i].KAttr.iUnitTypeID == _sUnitTypeID) iSameTypeCount ++;
				}

				// Two matching friends mean two AddUnitBuff calls in one scan; with none, no buff
				// is added.
				for (int i = 0; i < iSameTypeCount; i++)
				{
					m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KAttackSpeedBuff);
				}
			}
		}
	}
}
