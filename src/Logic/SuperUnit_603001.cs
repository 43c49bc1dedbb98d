/*
 * A timed super skill. DoSomeThing records a start point offset from the client's center position
 * and plays a rising effect. After DAMAGE_TIME_DELAY, Update sweeps a square damage zone along X
 * in the camp's direction every DAMAGE_TIME_INTERVAL, until BOOM_TIME ends the cast. Damage and
 * cooldown come from the table row read in SetBaseUnit, and each hit is reported to the client.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Logic
{
internal class SuperUnit_603001 : BeSkill
{
	private const int SKILL_TYPE_ID = 601001;

	private const int DAMAGE_POS_INVERVAL = 1000;
	private const int DAMAGE_POS_REVISE = 700;
	private const int DAMAGE_TIME_INTERVAL = 200;
	private const int DAMAGE_TIME_DELAY = 1660;

	private const int BOOM_HEIGHT = 1000;
	private const int BOOM_TIME = 3000;
	private const int BOOM_POS_REVISE = -4200;

	private const string BOOM_EFFECT = "mofa_skill01";

	private int sDamageValue;
	private int sCooldownTime;

	private int _iStateTime = 0;
	private int _iBoomPosX = 0;
	private int _iBoomPosZ = 0;
	private int _iBoomTime = 0;

	private SkillState curState = SkillState.SS_READY;

	public override void SetBaseUnit(BeUnit kUnit)
	{
		// The unit is assigned directly without InitSkill, so cooldown and damage are kept in this
		// class's own fields.
		m_kBaseUnit = kUnit;

		Table.Skill skillInfo = StaticData.KSkillTableInfo.Get(SKILL_TYPE_ID);
		sCooldownTime = skillInfo.iSkillCdTime;
		sDamageValue = skillInfo.iSkillDamageNum;
	}

	public override void Update(int iDeltaTime, int iPlayerIndex)
	{
		_iStateTime += iDeltaTime;

		switch (curState)
		{
			case SkillState.SS_READY:
				break;
			case SkillState.SS_CASTING:
				BeMain.KLogicMain.SetSuperUnitState(iPlayerIndex, BeSuperUnitState.InCD);
				if (_iStateTime >= DAMAGE_TIME_DELAY)
				{
					// This accumulates only after the delay. Subtracting the interval below keeps
					// the leftover time, so steps stay on a 200 ms cadence even when ticks are
					// uneven.
					_iBoomTime += iDeltaTime;
					if (_iBoomTime >= DAMAGE_TIME_INTERVAL)
					{
						int iCamp = BeMain.KLogicMain.GetPlayerCamp(iPlayerIndex);
						_iBoomTime -= DAMAGE_TIME_INTERVAL;

						// For camp 0 with center x = 10.0, the start is 1000 - 4200 = -3200. The
						// first step moves it to -2200, and the rectangle is queried at -1500.
						_iBoomPosX += DAMAGE_POS_INVERVAL * (iCamp == 0 ? 1 : -1);

						int iPosXTemp = _iBoomPosX + DAMAGE_POS_REVISE * (iCamp == 0 ? 1 : -1);
						int iPosZTemp = _iBoomPosZ;
						int iWidth = DAMAGE_POS_INVERVAL;
						int iHeight = DAMAGE_POS_INVERVAL;
                        
                        List<BeUnit> lsUnit = FindEnemyInRect(iPosXTemp, iPosZTemp, iWidth, iHeight, iCamp, true, false, true, true);

						for (int i = 0; i < lsUnit.Count; i++)
						{
                            BeUnit kUnit = lsUnit[i];
                            kUnit.OnBeDamaged(sDamageValue, m_kBaseUnit, SKILL_TYPE_ID);
                            BeMain.KIClientMain.SetMagicSkillDamage(kUnit.ActGetUnitID(), sDamageValue, iPlayerIndex);
						}
					}
				}

				if (_iStateTime >= BOOM_TIME)
				{
					_iStateTime = 0;
					// 进入冷却
					curState = SkillState.SS_UNUSABLE;
				}
				break;
			case SkillState.SS_UNUSABLE:
				// This mirrors the 3000 ms casting phase, so cast-to-ready takes about
				// sCooldownTime in total.
				if (_iStateTime >= (sCooldownTime - BOOM_TIME))
				{
					// 就绪
					_iBoomTime = 0;
					// Clearing the step timer here means the next cast begins its sweep from zero.
					_iStateTime = 0;
					curState = SkillState.SS_READY;
					BeMain.KLogicMain.SetSuperUnitState(iPlayerIndex, BeSuperUnitState.Ready);
				}
				break;
		}
	}

	public override bool DoSomeThing(int iPosX, int iPosY, long iHitUnitID, int iCamp)
	{
		if (curState == SkillState.SS_READY)
		{
			_iStateTime = 0;
			curState = SkillState.SS_CASTING;
			int iRevise = iCamp == 0 ? 1 : -1;

			Vector3 dicePos = new Vector3();
			// 紫色骰子中心点
			BeMain.KIClientMain.GetCenterPos(ref dicePos);
			// 计算原始释放点
			_iBoomPosX = (int)(dicePos.x * 100) + BOOM_POS_REVISE * iRevise;
			_iBoomPosZ = (int)((dicePos.z * 100));

			// 上天
			BeMain.KLogicMain.KEffectMgr.AddEffect(_iBoomPosX, _iBoomPosZ, 0, m_kBaseUnit, BOOM_EFFECT, BOOM_TIME, iCamp == 0 ? System.Math.PI / 2 : -System.Math.PI / 2);

			return true;
		}

		return false;
	}

	public override bool IsMagicInPersistent()
	{
		return curState == SkillState.SS_CASTING;
	}
};
}
