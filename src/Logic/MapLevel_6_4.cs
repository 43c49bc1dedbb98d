/*
 * Runs a two-sided lane level using the enemy data set up by InitEmenyDic(604). OnGameBegin places
 * an invincible base on each side with buildings in front, saves their IDs, and sets the first
 * soldier positions. OnUnitDead counts camp-0 deaths that are not buildings. Once the stored Num1
 * or Num2 unit is destroyed, it sends a U010 from that side at the enemy base and moves that
 * side's soldier birth point to 300 from its own base. WinGame derives stars from the death count,
 * and OnSecondEvent drives the opening pop-ups and the banner.
 */
using System;
using UnityEngine;
namespace Logic
{
    public class MapLevel_6_4 : BeFbBaseMap
    {
        /// <summary>
        /// ID of the U002 on the left base line at +2300, also stored in m_LeftBaseID; 0 until
        /// OnGameBegin sets it.
        /// </summary>
        long Num1 = 0;
        long Num2 = 0;
        /// <summary>
        /// Only the latest U010 spawned by OnUnitDead is referenced here.
        /// </summary>
        BeUnit Monster = null;
        int iOwnDeadUnitCount = 0;//英雄及我方士兵死亡个数，用于判断星级
        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(604);//初始化属性
            SetBasePos(1000, 4800, 9500, 4800);//设置基地位置
            // Each birth point starts 2500 from its base toward the middle, e.g. a left base X of
            // 1000 gives 3500.
            m_iLeftBornPosX = m_iLeftBasePosX + 2500;
            m_iLeftBornPosZ = m_iLeftBasePosZ;
            m_iRightBornPosX = m_iRightBaseX - 2500;
            m_iRightBornPosZ = m_iRightBaseZ;

            // The left side passes 0 and angle 0.0f, the right side 1 and Math.PI; OnUnitDead
            // counts losses for ICamp 0.
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0.0f, 0, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            // Pairs are placed at Z ± 400 for X offsets 500, 1400, 2300 and 3200, leaving the base
            // line free except for the Num1 unit.
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U009", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 400, 0.0f, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U009", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 400, 0.0f, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1400, m_iLeftBasePosZ + 400, 0.0f, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1400, m_iLeftBasePosZ - 400, 0.0f, 0, m_iLevel).ActGetUnitID());
            Num1 = BeMain.KLogicMain.ActCreateUnit("U002", m_iLeftBasePosX + 2300, m_iLeftBasePosZ, 0.0f, 0, m_iLevel).ActGetUnitID();//之所以不直接用变量，是考虑要返回给客户端信息，客户端要根据ID创建
            m_LeftBaseID.Add(Num1);
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 2300, m_iLeftBasePosZ + 400, 0.0f, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 2300, m_iLeftBasePosZ - 400, 0.0f, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 3200, m_iLeftBasePosZ + 400, 0.0f, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 3200, m_iLeftBasePosZ - 400, 0.0f, 0, m_iLevel).ActGetUnitID());

            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1400, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1400, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            // Num2 is appended to m_RightBaseID after the other right-side buildings rather than
            // at its position in the row.
            Num2 = BeMain.KLogicMain.ActCreateUnit("U004", m_iRightBaseX - 2300, m_iRightBaseZ, Math.PI, 1, m_iLevel).ActGetUnitID();
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2300, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2300, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 3200, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 3200, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(Num2);

            // The 2600 offsets differ from the 2500 birth fields, which reach SetSoliderPos only
            // after a Num1 or Num2 death.
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 2600, m_iLeftBasePosZ, m_iRightBaseX - 2600, m_iRightBaseZ, true);

            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            //死亡不满15个
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);
            global::Log.Debug("Level_1_2");
        }
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // The test runs before base.OnUnitDead; buildings on camp 0 never add to the count.
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                this.iOwnDeadUnitCount += 1;
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
            if (kDeadUnit.ActGetUnitID() == Num1)
            {
                Monster = BeMain.KLogicMain.ActCreateUnit("U010", m_iLeftBasePosX + 2200, m_iLeftBasePosZ, 0.0f, 0, m_iLevel);
                Monster.ActSetFinalPos(m_iRightBaseX, m_iRightBaseZ);
                m_iLeftBornPosX = m_iLeftBasePosX + 300;
                m_iLeftBornPosZ = m_iLeftBasePosZ;
                BeMain.KLogicMain.SetSoliderPos(m_iLeftBornPosX, m_iLeftBornPosZ, m_iRightBornPosX, m_iRightBornPosZ, true);

            }
            if (kDeadUnit.ActGetUnitID() == Num2)
            {
                Monster = BeMain.KLogicMain.ActCreateUnit("U010", m_iRightBaseX - 2200, m_iRightBaseZ, Math.PI, 1, m_iLevel);
                Monster.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                // Both birth fields go to SetSoliderPos, so the left point keeps whatever the Num1
                // branch set, e.g. base X + 300 if Num1 fell first.
                m_iRightBornPosX = m_iRightBaseX - 300;
                m_iRightBornPosZ = m_iRightBaseZ;
                BeMain.KLogicMain.SetSoliderPos(m_iLeftBornPosX, m_iLeftBornPosZ, m_iRightBornPosX, m_iRightBornPosZ, true);
            }
        }

        protected override void WinGame()
        {
            SetStart();
            base.WinGame();
        }
        /// <summary>
        ///  通过关卡评星星
        /// </summary>
        private void SetStart()
        {
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
            // Star 0 is re-sent on every win. 15 or fewer deaths keeps stars 1 and 2, 16–30 keeps
            // star 1, and more than 30 keeps neither; e.g. 16 deaths sends only star 1.
            if (iOwnDeadUnitCount <= 15)
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
                //死亡不满15个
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
            // Equality test, so the banner fires only on the call where iGtime matches m_iWaitTime
            // exactly.
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
        }
    }
}
