/*
 * Sets up and times a stage with two held units. OnGameBegin loads wave set 413, builds both bases
 * and their defenders, and places two "U412" units side by side near the right base. OnSecondEvent
 * then releases them one after another toward the left base. Camp-0 non-building deaths are
 * tallied in OnUnitDead, and when WinGame runs, SetStart converts the tally into star results
 * before the base class ends the match. OnSecondEvent assumes OnGameBegin has already created the
 * bases and both units.
 */
using System;
using Logic;
using Client;

namespace Logic
{
    /// <summary>
    /// 英雄的考验  4- 3
    /// </summary>
    public class MapLevel_4_13 : BeFbBaseMap
    {
        /// <summary>
        /// Upper held unit (base Z + 300); it is released first, at m_iWaitTime + 40.
        /// </summary>
        BeUnit kMan_1 = null;
        /// <summary>
        /// Lower held unit (base Z - 300); it is released second, at m_iWaitTime + 80.
        /// </summary>
        BeUnit kMan_2 = null;
        /// <summary>
        /// Counts camp-0 deaths that are not buildings; SetStart reads it at the win.
        /// </summary>
        int iOwnDeadUnitCount = 0;

        /// <summary>
        /// 战斗开始
        /// </summary>
        public override void OnGameBegin()
        {
            // Zeroing iGtime makes every release time in OnSecondEvent relative to this start.
            iGtime = 0;
            m_iLevel = 1;

            //攻击波创建
            InitEmenyDic(413);

            //设置基地的位置
            SetBasePos(1700, 3700, 7500, 3800);

            //创建左边基地
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel, -1, 1);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel, -1, 1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel, -1, 1).ActGetUnitID());

            //右边基地
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1, 1);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            // Right-side defenders are camp 1 facing Math.PI, laid out in mirrored pairs that step
            // 500 toward the left base and widen in Z per row.
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ + 600, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ - 600, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1500, m_iRightBaseZ + 800, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1500, m_iRightBaseZ - 800, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ + 1000, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ - 1000, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ + 300, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ - 300, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());

            ////创建EMAN
            kMan_1 = BeMain.KLogicMain.ActCreateUnit("U412", m_iRightBaseX - 1300, m_iRightBaseZ + 300, Math.PI, 1, m_iLevel, -1, 1);
            kMan_1.ActSetUnitCanNotMove(true);
            kMan_2 = BeMain.KLogicMain.ActCreateUnit("U412", m_iRightBaseX - 1300, m_iRightBaseZ - 300, Math.PI, 1, m_iLevel, -1, 1);
            kMan_2.ActSetUnitCanNotMove(true);

            //设置出兵的位置
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);

            //设置难度信息
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);

            //设置三星通关条件
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            // The 30 and 15 given here are the loss limits SetStart applies when the stage is won.
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);
            Log.Debug("Level_1_2");
        }

        /// <summary>
        /// Buildings and other camps are ignored; every death still reaches the base handler after
        /// the tally.
        /// </summary>
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            if (kDeadUnit.KAttr.ICamp == 0)
            {
                if (kDeadUnit.KAttr.uUnitRace == UnitRaceType.U_Building)
                {
                }
                else
                {
                    iOwnDeadUnitCount++;
                }
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }

        protected override void WinGame()
        {
            // Stars are decided before base.WinGame so the win is handled with them already set.
            SetStart();
            base.WinGame();
        }

        /// <summary>
        /// Star 0 is always set, and stars 1 and 2 follow from the loss tally. For example, 31
        /// losses pass neither test and leave only star 0, while 12 losses set all three.
        /// </summary>
        private void SetStart()
        {
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);

            if (iOwnDeadUnitCount <= 15)
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
                BeMain.KLogicMain.ActSetStarActive(2, -1, 15);
            }
            else
            {
                if (iOwnDeadUnitCount <= 30 && iOwnDeadUnitCount > 15)
                {
                    BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
                }
            }
        }

        public override void OnSecondEvent()
        {
            base.OnSecondEvent();
            // The two base labels appear once, on the call where iGtime equals 1.
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }

            // The releases are staggered: with m_iWaitTime 20, kMan_1 leaves at iGtime 60 and
            // kMan_2 at 100, both heading for the left base position.
            if (iGtime == m_iWaitTime + 40)
            {
                kMan_1.ActSetUnitCanNotMove(false);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }

            if (iGtime == m_iWaitTime + 80)
            {
                kMan_2.ActSetUnitCanNotMove(false);
                kMan_2.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }

            //大脚广告
            if (iGtime == m_iWaitTime)
            {
                // The banner comes at m_iWaitTime, before either held unit is freed.
                ShowBanner(5);
            }

        }
    }
}
