/*
 * Test map with a left base building and a single buffed right-camp UD26 unit, where the outcome
 * is decided in OnUnitDead. A dying U101 or U102 triggers a scan of that unit's camp, and WinGame
 * runs when none of its units remain alive; losing the left base calls LoseGame. Left-camp
 * non-building deaths are counted for SetStart, which WinGame calls before the base win.
 */
namespace Logic
{
    using System.Collections.Generic;
    public class MapTest_1 : BeFbBaseMap
    {


        int iOwnDeadUnitCount = 0;
        /// <summary>
        /// Walks wave numbers 0 to 179. For each wave that is a multiple of 180 and greater than 4,
        /// it adds a one-entry list holding a left-camp UD24 to m_EmenyDic, keyed by that wave.
        /// </summary>
        void test()
        {
            for (int wave = 0; wave < 180; wave ++)
            {
                if (wave % 180 == 0 && wave > 4)
                {
                    List<BeFbBaseMap.UnitTypeAndNum> EnemyList = new List<UnitTypeAndNum>();
                    EnemyList.Add(new UnitTypeAndNum(BeSupport.IDStrToInt("UD24"), 1, (int)BeCampType.BCT_LEFT));
                        m_EmenyDic.Add(wave, EnemyList);
                }

            }
        }


        public override void OnGameBegin()
        {
            this.iGtime = 0;
            this.m_iLevel = 99;
            this.test();
            BeMain.KIClientMain.SetMapDragArea(36.0f, 26.0f);
            this.SetBasePos(1500, 5000, 4400, 5000);

            this.m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U002", this.m_iLeftBasePosX, this.m_iLeftBasePosZ, 0, (int)BeCampType.BCT_LEFT, this.m_iLevel, -1, 1);
            this.m_LeftBase.ActSetUnitBaseBuilding(true);

            // The UD26 is kept only in a local, not in m_RightBase, and receives buff 27 from
            // itself.
            BeUnit kUnit = BeMain.KLogicMain.ActCreateUnit("UD26", this.m_iRightBaseX, this.m_iRightBaseZ, System.Math.PI, (int)BeCampType.BCT_RIGHT,this.m_iLevel,-1,1);
            kUnit.AddUnitBuff(kUnit, 27);
            
            BeMain.KLogicMain.SetSoliderPos(this.m_iLeftBasePosX + 300, this.m_iLeftBasePosZ, this.m_iRightBaseX, this.m_iRightBaseZ);

            BarrierPubFunc.SetBarrierInfo(this.m_iWaveTime, this.m_iWaitTime,this.m_iMaxTurn, this.m_bFinalTurn, this.m_iSecondMoney);
        }

        /// <summary>
        /// Handles the outcome itself without calling base.OnUnitDead. The camp scan tests each
        /// entry with IsAlive, so entries that are already dead, including the unit that just died
        /// if it is listed, do not block the win. BMapGameOver stops WinGame from running once the
        /// map is over.
        /// </summary>
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            if (kDeadUnit.KAttr.ICamp == (int)BeCampType.BCT_LEFT && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                this.iOwnDeadUnitCount++;
            }

            if (kDeadUnit.ActGetUnitTypeID() == BeSupport.IDStrToInt("U101") ||
                kDeadUnit.ActGetUnitTypeID() == BeSupport.IDStrToInt("U102"))
            {
                bool bAllDead = true;
                List<BeUnit> kLiveUnits = BeMain.KLogicMain.GetSameCampAllUnit(kDeadUnit.KAttr.ICamp);
                BeUnit kUnitTemp = null;
                for (int i = 0; i < kLiveUnits.Count; ++i)
                {
                    kUnitTemp = kLiveUnits[i];
                    if (kUnitTemp.IsAlive())
                    {
                        bAllDead = false;
                        break;
                    }
                }
                if (bAllDead && !this.BMapGameOver)
                {
                    WinGame();
                }
            }
            //基地被摧毁，游戏失败
            if (kDeadUnit.ActGetUnitID() == this.m_LeftBase.ActGetUnitID())
            {
                // m_LeftBase is read here, so OnGameBegin must have created it before any death
                // arrives.
                this.LoseGame();
            }
        }

        /// <summary>
        /// Same thresholds as the lane level: indexes 1 and 2 at 15 or fewer losses, only index 1
        /// at 16 to 30.
        /// </summary>
        void SetStart()
        {
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);

            if (this.iOwnDeadUnitCount <= 15)
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
                BeMain.KLogicMain.ActSetStarActive(2, -1, 15);
            }
            else if (this.iOwnDeadUnitCount > 15 && this.iOwnDeadUnitCount <= 30)
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
            }
        }

        protected override void WinGame()
        {
            SetStart();
            base.WinGame();
        }
    }
}
