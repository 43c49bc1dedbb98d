/*
 * Sets up a short lane battle: a camp 0 base on the left with two defenders, and a camp 1 base on
 * the right with six. Timed camp 1 attackers are sent at the left base. OnGameBegin builds both
 * sides, puts soldier spawns 300 in front of each base, and records the wave settings and starting
 * star flags. OnSecondEvent drives the timed spawns and the banner from iGtime. OnUnitDead counts
 * camp 0 non-building deaths, and WinGame turns that count into star flags through SetStart.
 */
using System;

namespace Logic
{
    /// <summary>
    /// L2_7_5
    /// </summary>
    public class MapLevel_L2_7_5 : BeFbBaseMap
    {
        /// <summary>
        /// 对战开始
        /// </summary>
        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;

            InitEmenyDic(1705);
            #region [关卡配置]

            this.SetBasePos(3000, 6100, 8000, 5000);

            //创建基地
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel, -1);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);

            // The two left defenders sit 500 in front of the base at Z +300 and -300, a narrower
            // spread than the right side's 400.
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel, -1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel, -1).ActGetUnitID());

            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            // The right units come in pairs at X offsets 500, 1000 and 1500 toward -X, each pair
            // at Z +400 and -400.
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel, -1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel, -1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel, -1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel, -1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel, -1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel, -1).ActGetUnitID());

            //刷新小兵
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ);

            BarrierPubFunc.SetBarrierInfo(this.m_iWaveTime, this.m_iWaitTime, this.m_iMaxTurn, this.m_bFinalTurn, this.m_iSecondMoney);

            #endregion

            //只能在这设置了三颗星是否生效
            BeMain.KLogicMain.ActSetStarActive(0, 0);//0代表三星情况  1表示生效
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);//0代表三星情况  1表示生效
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);//0代表三星情况  1表示生效
            BeMain.KLogicMain.AddHeroOnStart();
            Log.Debug("Level_1_2");
        }
        /// <summary>
        /// Fixed spawn point for the timed attackers, set apart from both base positions.
        /// </summary>
        int m_iMiddleX = 1000;
        int m_iMiddleZ = 4000;
        /// <summary>
        /// Refers only to the latest timed attacker, since each spawn overwrites it.
        /// </summary>
        BeUnit kMan_1 = null;
        int iOwnDeadUnitCount = 0;//已方死亡数量
        /// <summary>
        /// 单位死亡
        /// </summary>
        /// <param name="kDeadUnit"></param>
        /// <param name="kKillerUnit"></param>
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            //已方死亡数量
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }
            // The count is raised before base.OnUnitDead, so a win triggered inside that call
            // already includes this death.
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }
        protected override void WinGame()
        {
            SetStart();

            base.WinGame();
        }

        /// <summary>
        /// Slot 0 is set on every call. Up to 15 own deaths set slots 1 and 2, 16 to 30 set slot 1
        /// only, and above 30 set neither. For example, 22 deaths give slots 0 and 1.
        /// </summary>
        private void SetStart()
        {
            BeMain.KLogicMain.ActSetStarActive(0, -1);//0代表三星情况  1表示生效
            if (iOwnDeadUnitCount <= 15)//小于等于15
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);//0代表三星情况  1表示生效
                BeMain.KLogicMain.ActSetStarActive(2, -1, 15);//0代表三星情况  1表示生效
            }
            else if (iOwnDeadUnitCount > 15 && iOwnDeadUnitCount <= 30)//大于15 小于 等于30
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);//0代表三星情况  1表示生效
            }
        }
        public override void OnSecondEvent()
        {
            base.OnSecondEvent();
            if (iGtime == 1)
            {
                //说话气泡
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }
            // With a wait of 20, one U309 appears at iGtime 20 and another at 33, both in camp 1
            // and heading for the left base. The tests are exact matches, so each spawn fires
            // once.
            if (iGtime == m_iWaitTime)
            {
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U309", m_iMiddleX, m_iMiddleZ, 0, 1, m_iLevel, -1);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
            if (iGtime == m_iWaitTime + 13)
            {
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U309", m_iMiddleX, m_iMiddleZ, 0, 1, m_iLevel, -1);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
            // Runs on the same tick as the first attacker, after it has been created.
            if (iGtime == m_iWaitTime)
            {

                ShowBanner(5);
            }
        }
    }
}
