/*
 * Builds and scores one escort stage. OnGameBegin places both bases with four walls each and pins
 * kMan just in front of the left base. OnSecondEvent enlarges kMan on tick 1, and on the wait-time
 * tick unpins it and sends it to the right base. OnUnitDead counts the player's non-building
 * losses, and WinGame runs SetStart so that count decides which star slots are reissued before
 * base.WinGame. kMan, iOwnDeadUnitCount and the base references are the state the callbacks share.
 */
namespace Logic
{
    /// <summary>
    /// id= 1204 达克传送门
    /// 巨大的敌方传送门正源源不断的向星球输送入侵者，你需要携带你的阻碍装置，护送你的夹克人突破敌方的防线冲击并摧毁敌人的传送门， 注意：工程师应该离战场最后方并保护战区，确保其不被击杀。
    /// </summary>
    public class MapLevel_L2_2_4 : BeFbBaseMap
    {
        /// <summary>
        /// Pinned in OnGameBegin and unpinned on the wait-time tick. OnSecondEvent dereferences it
        /// on tick 1, so OnGameBegin must have run first.
        /// </summary>
        BeUnit kMan = null;
        /// <summary>
        /// Counts camp 0 non-building deaths for SetStart's cutoffs of 15 and 30.
        /// </summary>
        private int iOwnDeadUnitCount = 0; //我方兵阵亡数
        public override void OnGameBegin()
        {
            base.iGtime = 0;
            base.m_iLevel = 1;
            InitEmenyDic(1204);
            BeMain.KIClientMain.SetMapDragArea(57f, 26f);
            SetBasePos(1500, 4800, 7500, 4800);

            //隔绝塔
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0.0, 0, base.m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);

            //隔绝墙
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 400, 0.0, 0, base.m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 400, 0.0, 0, base.m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ + 400, 0.0, 0, base.m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ - 400, 0.0, 0, base.m_iLevel).ActGetUnitID());

            //工程师
            kMan = BeMain.KLogicMain.ActCreateUnit("U204", m_iLeftBasePosX + 500, m_iLeftBasePosZ, 0.0, 0, base.m_iLevel);
            // Sits 500 right of the left base on its Z line, between the first pair of left walls
            // at Z ±400.
            kMan.ActSetUnitCanNotMove(true);

            //传送门
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, 3.1415926535897931, 1, base.m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);

            //传送门隔绝墙
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ + 400, 3.1415926535897931, 1, base.m_iLevel).ActGetUnitID());
            // Two pairs, 500 and 1500 left of the right base; for example, a base at X 7500 puts
            // them at 7000 and 6000.
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ - 400, 3.1415926535897931, 1, base.m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ + 400, 3.1415926535897931, 1, base.m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ - 400, 3.1415926535897931, 1, base.m_iLevel).ActGetUnitID());

            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);

            //过关条件
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            // The thresholds 30 and 15 here match the death cutoffs in SetStart, which reissues
            // the same slots with -1 as the second argument.
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);
            Log.Debug("Level_1_2");
        }

        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }

        protected override void WinGame()
        {
            // The stars are settled before base.WinGame runs.
            SetStart();
            base.WinGame();
        }
        private void SetStart()
        {
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
            // For example, 8 deaths take this branch and keep slots 1 and 2, while 25 deaths take
            // the next branch and keep slot 1.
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

            if (base.iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
                // Sets kMan's scale to 2.0 on tick 1, together with the two base labels.
                BeMain.KIClientUnitMgr.SetUnitScaleByID(kMan.ActGetUnitID(), 2.0f);
            }

            if (base.iGtime == m_iWaitTime)
            {
                // Released and sent to the right base's position; the banner block below shares
                // this condition and runs after it.
                kMan.ActSetUnitCanNotMove(false);
                kMan.ActSetFinalPos(m_iRightBaseX, m_iRightBaseZ);
            }

            if (base.iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
        }
    }
}
