/*
 * Sets up and scripts the heaviest of these lane layouts: the right base gets U004 plus four U005
 * towers in two pairs, at 500 and 2000 in front, each pair offset 300 on z. OnGameBegin builds
 * both sides, the reinforcement points, the waves and three star slots. OnSecondEvent spawns four
 * UL22 units together at m_iWaitTime and a UM87 unit twenty seconds later, all heading for the
 * left base. OnUnitDead counts camp-0 losses, and WinGame uses SetStart to turn that count into
 * stars before the base win logic.
 */
using System;
using Logic;

namespace Logic
{
    public class MapLevel_1_9 : BeFbBaseMap
    {
        /// <summary>
        /// Reassigned for every spawn, so after the four UL22 spawns it holds only the fourth one.
        /// </summary>
        BeUnit kMan = null;
        /// <summary>
        /// ID of the U004 tower; it is compared with each dead unit's ID.
        /// </summary>
        long iArmBase = 0;
        /// <summary>
        /// Counts camp-0 non-building deaths for the star check in SetStart.
        /// </summary>
        int iOwnDeadUnitCount = 0;
        public override void OnGameBegin()
        {
            iGtime = 0;

            
            m_iLevel = 1;

            InitEmenyDic(109);

            //设置镜头区域；
            BeMain.KIClientMain.SetMapDragArea(57, 26);

            //设置两家基地的坐标；
            SetBasePos(1500, 5000, 6500, 5000);

            
            //创建两边基地
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel, -1, 1);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);

            //创建玩家拥有的基地防御塔
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel, -1, 1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel, -1, 1).ActGetUnitID());


            //创建玩家目标的基地
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1, 1);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);

            //创建目标基地防御塔
            iArmBase = BeMain.KLogicMain.ActCreateUnit("U004", m_iRightBaseX - 1500, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID();
            m_RightBaseID.Add(iArmBase);
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ+300, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ-300, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            // The second U005 pair sits 2000 in front of the right base, mirroring the pair at
            // 500.
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ+300, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ-300, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());


            //设置增援的位置
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);

            //设置波次信息

            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);

            //设置星级信息
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            // Stars 1 and 2 carry 30 and 15, the loss limits that SetStart applies on a win.
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);


            BeMain.KLogicMain.AddHeroOnStart(-300);

            Log.Debug("Level_1_2");
        }
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Only camp-0 units that are not buildings add to the count.
            if ((kDeadUnit.KAttr.ICamp == 0) && (kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building))
            {
                iOwnDeadUnitCount++;
            }

            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
            // Assist 6 fires only when the dead unit's ID equals the stored U004 tower's ID.
            if (iArmBase == kDeadUnit.ActGetUnitID())
            {
                BeMain.KIClientMain.AddGameAssist(6);
            }
        }
        protected override void WinGame()
        {
            // Stars are fixed before base.WinGame runs.
            SetStart();
            base.WinGame();
        }
        void SetStart()
        {
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
            // For example, 12 losses keep all three stars, 25 keep stars 0 and 1, and 40 keep only
            // star 0.
            if (iOwnDeadUnitCount <= 15)
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
                BeMain.KLogicMain.ActSetStarActive(2, -1, 15);
            }
            else if ((iOwnDeadUnitCount > 15) && (iOwnDeadUnitCount <= 30))
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
            }
        }
        public override void OnSecondEvent()
        {
            base.OnSecondEvent();
            // Both base bubbles appear once, at second 1, and are not shown again.
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫基地", "OverHead Ref", 0.1f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁基地", "OverHead Ref", 0.1f, 60000);
            }
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
            if (iGtime == m_iWaitTime)
            {
                // All four UL22 units spawn in this one tick at the same point, m_iRightBaseX -
                // 300, and each is sent to the left base.
                kMan = BeMain.KLogicMain.ActCreateUnit("UL22", m_iRightBaseX - 300, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1, 1);
                kMan.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                BeMain.KIClientMain.AddUnitPop(kMan.ActGetUnitID(), "我们是金钱小分队，越打越有钱！", "OverHead Ref", 0.1f, 6000);
                // Only the first UL22 unit gets a speech bubble; the next three reuse kMan without
                // one.
                kMan = BeMain.KLogicMain.ActCreateUnit("UL22", m_iRightBaseX - 300, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1, 1);
                kMan.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                kMan = BeMain.KLogicMain.ActCreateUnit("UL22", m_iRightBaseX - 300, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1, 1);
                kMan.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                kMan = BeMain.KLogicMain.ActCreateUnit("UL22", m_iRightBaseX - 300, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1, 1);
                kMan.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                
                
                
            }
            // With m_iWaitTime at 30, for example, the UM87 unit arrives at second 50, twenty
            // seconds after the four UL22 units.
            if (iGtime == m_iWaitTime + 20)
            {
                kMan = BeMain.KLogicMain.ActCreateUnit("UM87", m_iRightBaseX - 300, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1, 1);
                kMan.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                BeMain.KIClientMain.AddUnitPop(kMan.ActGetUnitID(), "金钱就是力量！", "OverHead Ref", 0.1f, 6000);
            }
        }
    }
}
