/*
 * Sets up a lane battle with camp 0 on the left and camp 1 on the right, then reacts to deaths and
 * to the per-second tick. OnGameBegin places each base, a mirrored block of units in front of it,
 * a frozen camp 1 hero and the soldier spawn points. When either side's tracked centre unit dies,
 * OnUnitDead spawns a marching U010 for that side and pulls its soldier spawn back near its base;
 * on the right side this also frees the hero. Camp 0 non-building deaths are counted, and WinGame
 * turns that count into star flags through SetStart.
 */
using System;
using UnityEngine;
namespace Logic
{
    /// <summary>
    /// L2_6_6
    /// </summary>
    public class MapLevel_L2_6_6 : BeFbBaseMap
    {
        /// <summary>
        /// 对战开始
        /// </summary>
        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;

            InitEmenyDic(1606);
            #region [关卡配置]

            this.SetBasePos(1000, 4800, 9500, 4800);
              //小兵出生坐标
            m_iLeftBornPosX = m_iLeftBasePosX + 2500; m_iLeftBornPosZ = m_iLeftBasePosZ;
            // Both born points start 2500 in front of their base along X, toward the middle. The
            // first SetSoliderPos call below uses 2600 directly. Later calls in OnUnitDead pass
            // these born fields instead, after pulling one side's point back to 300.
            m_iRightBornPosX = m_iRightBaseX - 2500; m_iRightBornPosZ = m_iRightBaseZ;
            //创建基地
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel, -1);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);

            // The left defence has pairs at Z +400 and -400 at X offsets 500, 1400, 2300 and 3200,
            // plus a centre unit at 2300 whose ID is kept in Num1. That gives nine IDs in
            // m_LeftBaseID.
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U009", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 400, 0, 0, m_iLevel, -1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U009", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 400, 0, 0, m_iLevel, -1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1400, m_iLeftBasePosZ + 400, 0, 0, m_iLevel, -1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1400, m_iLeftBasePosZ - 400, 0, 0, m_iLevel, -1).ActGetUnitID());
            Num1 = BeMain.KLogicMain.ActCreateUnit("U002", m_iLeftBasePosX + 2300, m_iLeftBasePosZ, 0, 0, m_iLevel, -1).ActGetUnitID();
            m_LeftBaseID.Add(Num1);
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 2300, m_iLeftBasePosZ + 400, 0, 0, m_iLevel, -1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 2300, m_iLeftBasePosZ - 400, 0, 0, m_iLevel, -1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 3200, m_iLeftBasePosZ + 400, 0, 0, m_iLevel, -1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 3200, m_iLeftBasePosZ - 400, 0, 0, m_iLevel, -1).ActGetUnitID());

            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel, -1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel, -1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1400, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel, -1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1400, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel, -1).ActGetUnitID());
            // The right side mirrors the left with camp 1, facing Math.PI and negative offsets.
            // Num2 is added to m_RightBaseID only after the other eight.
            Num2 = BeMain.KLogicMain.ActCreateUnit("U004", m_iRightBaseX - 2300, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1).ActGetUnitID();
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2300, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel, -1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2300, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel, -1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 3200, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel, -1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 3200, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel, -1).ActGetUnitID());
            m_RightBaseID.Add(Num2);

            // The hero stands 700 in front of the right base and passes 0 as the last argument,
            // where the other units in this file pass -1. It stays frozen until Num2 dies.
            kHero = BeMain.KLogicMain.ActCreateUnit("U611", m_iRightBaseX - 700, m_iRightBaseZ, Math.PI, 1, m_iLevel, 0);
            kHero.ActSetUnitCanNotMove(true);
            //刷新小兵
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 2600, m_iLeftBasePosZ, m_iRightBaseX - 2600, m_iRightBaseZ);

            BarrierPubFunc.SetBarrierInfo(this.m_iWaveTime, this.m_iWaitTime, this.m_iMaxTurn, this.m_bFinalTurn, this.m_iSecondMoney);

            #endregion

            //只能在这设置了三颗星是否生效
            BeMain.KLogicMain.ActSetStarActive(0, 0);//0代表三星情况  1表示生效
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);//0代表三星情况  1表示生效
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);//0代表三星情况  1表示生效
            BeMain.KLogicMain.AddHeroOnStart();
            Log.Debug("Level_1_2");
        }
        long Num1 = 0;
        long Num2 = 0;
        BeUnit kHero = null;
        BeUnit Monster = null;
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
            // The count is raised before base.OnUnitDead. If that call ends the game through
            // WinGame, SetStart already includes this death.
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);

            //boss死亡
            if (kDeadUnit.ActGetUnitID() == Num1)
            {
                // When the left centre unit dies, a camp 0 U010 starts 2200 in front of the left
                // base and heads for the right base. Only the left spawn moves back to 300; the
                // right one stays 2500 out unless Num2 has already died.
                Monster = BeMain.KLogicMain.ActCreateUnit("U010", m_iLeftBasePosX + 2200, m_iLeftBasePosZ, 0, 0, m_iLevel, -1);
                Monster.ActSetFinalPos(m_iRightBaseX, m_iRightBaseZ);
                //刷新小兵
                m_iLeftBornPosX = m_iLeftBasePosX + 300; m_iLeftBornPosZ = m_iLeftBasePosZ;
                BeMain.KLogicMain.SetSoliderPos(m_iLeftBornPosX, m_iLeftBornPosZ, m_iRightBornPosX, m_iRightBornPosZ);
            }
            if (kDeadUnit.ActGetUnitID() == Num2)
            {
                Monster = BeMain.KLogicMain.ActCreateUnit("U010", m_iRightBaseX - 2200, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1);
                Monster.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                //刷新小兵
                m_iRightBornPosX = m_iRightBaseX - 300; m_iRightBornPosZ = m_iRightBaseZ;
                BeMain.KLogicMain.SetSoliderPos(m_iLeftBornPosX, m_iLeftBornPosZ, m_iRightBornPosX, m_iRightBornPosZ);
                // Num2's death also releases the hero and sends it at the left base. Its bubble
                // lasts 6000, against 60000 for the opening bubbles.
                kHero.ActSetUnitCanNotMove(false);
                kHero.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                BeMain.KIClientMain.AddUnitPop(kHero.ActGetUnitID(), "冲啊！", "OverHead Ref", 0.15f, 6000);
            }
        }
        protected override void WinGame()
        {
            SetStart();

            base.WinGame();
        }

        /// <summary>
        /// Slot 0 is set on every call. Up to 15 own deaths set slots 1 and 2, 16 to 30 set slot 1
        /// only, and above 30 set neither. So 20 deaths give slots 0 and 1, and 31 give slot 0
        /// alone.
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
            // The base per-second work runs first. The checks below are exact matches on iGtime,
            // so each event happens only on the tick where iGtime equals its value.
            base.OnSecondEvent();
            if (iGtime == 1)
            {
                //说话气泡
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
        }
    }
}
