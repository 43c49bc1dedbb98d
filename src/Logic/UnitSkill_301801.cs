/*
 * Knockback passive: a missile hit by this unit on a target that is not a building or boss has a
 * 23-in-100 chance to queue two backward steps and record the target's final position. Each
 * UpdateOther call moves every queued unit one 80-unit step against its direction. When a unit's
 * steps run out, its final position is reset to the recorded one and it is dropped. When this unit
 * dies, every recorded unit has its final position restored.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Logic
{
	/// <summary>
	/// 锯齿2级被动技能
	/// 物理攻击有23%几率将击中目标后退2步（均为远程物理和近战攻击计算）
	/// </summary>
	internal class UnitSkill_301801 : BeSkill
	{
		/// <summary>
		/// Steps added per knockback; each step is consumed by one UpdateOther call, not by elapsed
		/// time.
		/// </summary>
		protected int m_iMoveTimes = 2;

		protected int m_iMoveSpeed = 80;

		protected const int KBackRate = 23;

		/// <summary>
		/// Remaining steps per target unit ID.
		/// </summary>
		protected Dictionary<long , long> m_iTargetDic = new Dictionary<long , long>();

		/// <summary>
		/// Final position per target, taken when it was first knocked back.
		/// </summary>
		protected Dictionary<long , BePoint> m_iFinnalPosDict = new Dictionary<long , BePoint>();

		public override void SetBaseUnit(BeUnit kUnit)
		{
			InitSkill(kUnit, 301801);
				
			DelegateMethod.kDelegateOnMissileHitTarget += new DelegateMethod.OnMissileHitTarget(OnMissileHitTarget);
        	DelegateMethod.kDelegateUnitDead+=new DelegateMethod.OnUnitDead(OnUnitDead);
		}

		public override void Destroy()
		{
			DelegateMethod.kDelegateOnMissileHitTarget -= new DelegateMethod.OnMissileHitTarget(OnMissileHitTarget);
		    DelegateMethod.kDelegateUnitDead-=new DelegateMethod.OnUnitDead(OnUnitDead);
		}

		protected override void UpdateOther(int iDealTime)
		{
			List<long> kList = new List<long>();
			
			//遍历目标词典
			long[] iKeys = new long[m_iTargetDic.Count];
			// Keys are copied so entries can be changed and removed without enumerating the live
			// collection.
			m_iTargetDic.Keys.CopyTo(iKeys, 0);
			for (int i = 0; i < iKeys.Length; i++ )
			{
				long iId = iKeys[i];

				BeUnit kUnit = BeSkill.GetUnitByID(iId);

				//单位存在，在移动单位
				if(kUnit != null){
					//后移

					Back(kUnit);
					m_iTargetDic[iId]--;

					//次数归0，到达最终目标，矫正，加入移除列表
					if(m_iTargetDic[iId] <= 0){
						// E.g. two steps from X 500 end the movement at 340, but the final
						// position returns to the recorded one.
						BePoint kPoint = m_iFinnalPosDict[iId];
						kUnit.ActSetFinalPos(kPoint.GetPosX, kPoint.GetPosY);

						kList.Add(iId);
					}

				}else{

					//单位不存在，单位死亡，加入移除列表
					kList.Add(iId);
				}

			}
			
			//移除列表
			
			for (int i = 0; i < kList.Count; i++)
			{
				// Units that finished or no longer exist are removed from both dictionaries
				// together, keeping their keys in step.
				m_iTargetDic.Remove(kList[i]);
				m_iFinnalPosDict.Remove(kList[i]);
			}
		}

		protected virtual void OnMissileHitTarget(BeUnit kSrcUnit, BeUnit kTarUnit)
		{
			if(kSrcUnit != m_kBaseUnit)
			{
				return;
			}

			//塔类建筑免疫
			if(kTarUnit.KAttr.uUnitRace == UnitRaceType.U_Building || kTarUnit.KAttr.uUnitRace == UnitRaceType.U_Boss)
			{
				return;
			}



			//未在词典
			long tarId = kTarUnit.ActGetUnitID();
			// A target already queued skips the roll: each further hit adds two steps and keeps
			// the first recorded position, e.g. one step left becomes three.
			if(!m_iTargetDic.ContainsKey(tarId))
			{
				// Only new targets are rolled, at 23 chances in 100.
				if(IsBingo(KBackRate,100))
				{
					ShowSkillName();

					//词典中添加目标步数
					m_iTargetDic.Add(tarId,m_iMoveTimes);

					//目标最终位置
					BePoint pt = new BePoint(kTarUnit.FinalPosX, kTarUnit.FinalPosY);

					m_iFinnalPosDict.Add(tarId, pt);
				}
			}else
			{
				//词典中增加目标步数
				m_iTargetDic[tarId] += m_iMoveTimes;
			}
		}

		protected virtual void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID = -1)
		{
			if(kDeadUnit != m_kBaseUnit){
				return;
			}

			//取最终位置
			//遍历目标词典
			foreach (long iId in m_iFinnalPosDict.Keys)
			{
				// Entries are not removed here, so tracked units keep their queued steps for later
				// UpdateOther calls.
				BeUnit kUnit = BeSkill.GetUnitByID(iId);

				//单位存在，在移动单位
				if(kUnit != null)
				{
					BePoint kPoint = m_iFinnalPosDict[iId];
					kUnit.ActSetFinalPos(kPoint.GetPosX, kPoint.GetPosY);
				}
				
			}
		}

		protected virtual void Back(BeUnit kUnit)
		{
			// E.g. if GetUnitDirection returns 1 and PosX is 500, the unit moves to 420; a return
			// of -1 moves it to 580.
			int iX = kUnit.PosX - GetUnitDirection(kUnit) * m_iMoveSpeed;

			int iZ = kUnit.PosZ;

			// Z is kept, so only X changes.
			kUnit.ActSetUnitPosition(iX,iZ, 0);
		}
	}
}
