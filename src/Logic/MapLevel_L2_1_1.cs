/*
 * Runs a level where the player's camp-0 base faces twelve camp-1 units and no enemy base
 * building, and settles win and loss here without calling base.OnUnitDead. OnUnitDead counts the
 * player's non-building losses. It wins when the dead unit's camp has no living unit and loses
 * when the left base dies. WinGame turns the loss count into star settings through SetStart before
 * the base class takes over.
 */
using System.Collections.Generic;
namespace Logic
{
    public class MapLevel_L2_1_1 : BeFbBaseMap
    {
        private int iOwnDeadUnitCount = 0;
        public override void OnGameBegin()
        {
            iGtime = 0;
            this.m_iLevel = 1;
            BeMain.KIClientMain.SetMapDragArea(36f, 26f);
            this.SetBasePos(1500, 5000, 4400, 5000);
            //设置左方基地
            this.m_LeftBase = BeMain.KLogicMain.ActCreateUnit
                    ("U002", m_iLeftBasePosX, m_iLeftBasePosZ, 0.0, 0, m_iLevel, -1);
            this.m_LeftBase.ActSetUnitBaseBuilding(true);
            // A 3 by 4 grid of camp-1 units: X offsets 0, 300 and 600 from the right base point,
            // and Z offsets +450, +150, -150 and -450. Their IDs are dropped, because OnUnitDead
            // finds them by camp instead.
            BeMain.KLogicMain.ActCreateUnit
                    ("U102", m_iRightBaseX, m_iRightBaseZ + 450, System.Math.PI, 1, m_iLevel).ActGetUnitID();
            BeMain.KLogicMain.ActCreateUnit
                    ("U102", m_iRightBaseX, m_iRightBaseZ + 150, System.Math.PI, 1, m_iLevel).ActGetUnitID();
            BeMain.KLogicMain.ActCreateUnit
                    ("U102", m_iRightBaseX, m_iRightBaseZ - 450, System.Math.PI, 1, m_iLevel).ActGetUnitID();
            BeMain.KLogicMain.ActCreateUnit
                    ("U102", m_iRightBaseX, m_iRightBaseZ - 150, System.Math.PI, 1, m_iLevel).ActGetUnitID();
            BeMain.KLogicMain.ActCreateUnit
                    ("U102", m_iRightBaseX + 300, m_iRightBaseZ + 450, System.Math.PI, 1, m_iLevel).ActGetUnitID();
            BeMain.KLogicMain.ActCreateUnit
                    ("U102", m_iRightBaseX + 300, m_iRightBaseZ + 150, System.Math.PI, 1, m_iLevel).ActGetUnitID();
            BeMain.KLogicMain.ActCreateUnit
                    ("U102", m_iRightBaseX + 300, m_iRightBaseZ - 450, System.Math.PI, 1, m_iLevel).ActGetUnitID();
            BeMain.KLogicMain.ActCreateUnit
                    ("U102", m_iRightBaseX + 300, m_iRightBaseZ - 150, System.Math.PI, 1, m_iLevel).ActGetUnitID();
            BeMain.KLogicMain.ActCreateUnit
                    ("U102", m_iRightBaseX + 600, m_iRightBaseZ + 450, System.Math.PI, 1, m_iLevel).ActGetUnitID();
            BeMain.KLogicMain.ActCreateUnit
                    ("U102", m_iRightBaseX + 600, m_iRightBaseZ + 150, System.Math.PI, 1, m_iLevel).ActGetUnitID();
            BeMain.KLogicMain.ActCreateUnit
                    ("U102", m_iRightBaseX + 600, m_iRightBaseZ - 450, System.Math.PI, 1, m_iLevel).ActGetUnitID();
            BeMain.KLogicMain.ActCreateUnit
                    ("U102", m_iRightBaseX + 600, m_iRightBaseZ - 150, System.Math.PI, 1, m_iLevel).ActGetUnitID();
            BeMain.KLogicMain.SetSoliderPos(this.m_iLeftBasePosX + 300, this.m_iLeftBasePosZ,
                this.m_iRightBaseX, this.m_iRightBaseZ, true);
            //关卡信息
            BarrierPubFunc.SetBarrierInfo(this.m_iWaveTime, this.m_iWaitTime, this.m_iMaxTurn, this.m_bFinalTurn, this.m_iSecondMoney);

            //设置星级
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);

            //添加英雄兵
            BeMain.KLogicMain.AddHeroOnStart(-300);

            Log.Debug("Level_1_1");

        }

        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit,
            int iSkillTypeID)
        {
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }
            if (kDeadUnit.ActGetUnitTypeID() == BeSupport.IDStrToInt("U101")
                || kDeadUnit.ActGetUnitTypeID() == BeSupport.IDStrToInt("U102"))
            {
                bool bAllDead = true;
                List<BeUnit> kAllUnitList = BeMain.KLogicMain.GetSameCampAllUnit(kDeadUnit.KAttr.ICamp);
                // Stops at the first living unit; an empty list leaves bAllDead true and so counts
                // as a win.
                for (int i = 0; i < kAllUnitList.Count; i++)
                {
                    BeUnit kCurUnit = kAllUnitList[i];
                    if (kCurUnit.IsAlive() == true)
                    {
                        bAllDead = false;
                        break;
                    }
                }
                // BMapGameOver stops a later qualifying death from calling WinGame a second time.
                if (bAllDead == true && this.BMapGameOver == false)
                {
                    WinGame();
                }
            }
            // Matched by unit ID against the base stored in OnGameBegin; this is the only LoseGame
            // call in this class.
            if (kDeadUnit.ActGetUnitID() == this.m_LeftBase.ActGetUnitID())
            {
                LoseGame();
            }
        }

        private void SetStart()
        {
            //设置星级
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
            // Maps the loss count to stars: 0 to 15 sends stars 1 and 2, 16 to 30 sends only star
            // 1, and above 30 sends neither; star 0 is always sent first. Example: 20 losses fail
            // the first test and pass the second, so stars 0 and 1 are sent.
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
        protected override void WinGame()
        {
            // SetStart runs first so the star calls are made before the base class handles the
            // win.
            SetStart();
            base.WinGame();
        }

        public override void OnSecondEvent()
        {
            base.OnSecondEvent();
            // An equality test, so the banner shows once, on the tick where iGtime equals
            // m_iWaitTime after base.OnSecondEvent has run.
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
        }
    }
}
