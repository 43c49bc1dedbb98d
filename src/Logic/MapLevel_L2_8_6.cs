/*
 * Builds a larger stage with an invincible left base and six towers in three widening pairs. The
 * right base has no towers and is left open to damage. OnSecondEvent shows base pop-ups at second
 * 1 and a banner at m_iWaitTime, with no scripted units. OnUnitDead counts left-side losses that
 * are not buildings, and WinGame uses that count in SetStart to mark stars.
 */
using System;

namespace Logic
{
    public class MapLevel_L2_8_6 : BeFbBaseMap
    {
        public override void OnGameBegin()
        {
            // iGtime is reset so the pop-up and banner checks measure time from this start.
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(1806); //设置怪物波数
            SetBasePos(1700, 3700, 7500, 3800);
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel, -1, 1);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            // The towers form three pairs moving outward: U007 at (+500, ±300), then U003 at
            // (+1000, ±500) and (+1500, ±700), all offset from the left base.
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel,
                        -1, 1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel,
                        -1, 1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1000, m_iLeftBasePosZ + 500, 0, 0, m_iLevel,
                        -1, 1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1000, m_iLeftBasePosZ - 500, 0, 0, m_iLevel,
                        -1, 1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ + 700, 0, 0, m_iLevel,
                        -1, 1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ - 700, 0, 0, m_iLevel,
                        -1, 1).ActGetUnitID());

            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel,
                        -1, 1);
            m_RightBase.ActSetUnitBaseBuilding(true);
            // The right base is set to take damage, unlike the invincible left base.
            m_RightBase.ActSetUnitInvincible(false);

            // The soldier points sit 300 from each base, on the side facing the middle.
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            //设置波数信息
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            //关卡星星初始化:0:关卡进度;1:关卡死亡;2:防守基地血量
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            // The third arguments, 30 and 15, are the same loss limits SetStart applies to stars 1
            // and 2.
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);


            global::Log.Debug("Level_1_2");
        }
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Only left-camp units that are not buildings are counted, so tower deaths never
            // count.
            if (kDeadUnit.KAttr.ICamp == (int)BeCampType.BCT_LEFT && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }
            // The count already includes this death when the base handler runs.
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }
        protected override void WinGame()
        {
			SetStart();
            base.WinGame();
        }
		private void SetStart()
		{
			BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
			// Star 0 is marked regardless. Up to 15 losses add stars 1 and 2, and 16 to 30 losses
			// add only star 1, so 5 losses mark all three stars.
			if (iOwnDeadUnitCount <= 15)
			{
				BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
				BeMain.KLogicMain.ActSetStarActive(2, -1, 15);
			}
			else if (iOwnDeadUnitCount > 15 && iOwnDeadUnitCount <= 30)
			{
				BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
			}
		}
        public override void OnSecondEvent()
        {
            base.OnSecondEvent();

            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }
            // This stage has no middle spawn, so the banner is all that happens at m_iWaitTime.
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
        }
       /// <summary>
       /// Counts all left-camp units that are not buildings, not only heroes. Nothing in this class
       /// resets it.
       /// </summary>
       int iOwnDeadUnitCount = 0;//己方英雄死亡个数
    }
}
