/*
 * Sets up and runs a two-sided lane level. OnGameBegin calls InitEmenyDic(602), places an
 * invincible base and a row of buildings for each side, stores their IDs in m_LeftBaseID and
 * m_RightBaseID, and sets where soldiers appear. OnUnitDead counts camp-0 deaths that are not
 * buildings. When the unit stored in Num1 or Num2 dies, it spawns a U010 that marches on the
 * opposite base and moves that side's soldier birth point back beside its own base. WinGame turns
 * the death count into stars, and OnSecondEvent shows timed pop-ups and a banner.
 */
using System;
using UnityEngine;
namespace Logic
{
    public class MapLevel_6_2 : BeFbBaseMap
    {
        long Num1 = 0;
        long Num2 = 0;
        /// <summary>
        /// Gets each U010 spawned in OnUnitDead; a second spawn replaces the reference to the
        /// first.
        /// </summary>
        BeUnit Monster = null;
        int iOwnDeadUnitCount = 0;//英雄及我方士兵死亡个数，用于判断星级
        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(602);//初始化属性
            SetBasePos(1000, 4800, 9500, 4800);//设置基地位置
            // Birth points start 2500 inward from each base, e.g. a left base X of 1000 gives
            // 3500.
            m_iLeftBornPosX = m_iLeftBasePosX + 2500;
            m_iLeftBornPosZ = m_iLeftBasePosZ;
            m_iRightBornPosX = m_iRightBaseX - 2500;
            m_iRightBornPosZ = m_iRightBaseZ;

            // Left units pass 0 and angle 0.0f, right units 1 and Math.PI, so the two rows face
            // each other; 0 is also the camp OnUnitDead counts.
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0.0f, 0, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            // Buildings stand 400 above and below the base line at X offsets 500, 1400, 2300 and
            // 3200.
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
            Num2 = BeMain.KLogicMain.ActCreateUnit("U004", m_iRightBaseX - 2300, m_iRightBaseZ, Math.PI, 1, m_iLevel).ActGetUnitID();
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2300, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2300, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 3200, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 3200, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(Num2);

            // The first soldier positions use offsets of 2600, not the 2500 birth fields; those
            // fields reach SetSoliderPos only after a Num1 or Num2 death.
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 2600, m_iLeftBasePosZ, m_iRightBaseX - 2600, m_iRightBaseZ, true);

            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            // Thresholds 30 and 15 match the death limits that SetStart checks on a win.
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            //死亡不满15个
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);
            global::Log.Debug("Level_1_2");
        }
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Losing a building does not change the count, and the unit is counted before the base
            // handler runs.
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                this.iOwnDeadUnitCount += 1;
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
            if (kDeadUnit.ActGetUnitID() == Num1)
            {
                Monster = BeMain.KLogicMain.ActCreateUnit("U010", m_iLeftBasePosX + 2200, m_iLeftBasePosZ, 0.0f, 0, m_iLevel);
                Monster.ActSetFinalPos(m_iRightBaseX, m_iRightBaseZ);
                // Only the left birth point moves, to base X + 300. The right fields are passed
                // through unchanged, so the right side stays at base X − 2500 until Num2 dies.
                m_iLeftBornPosX = m_iLeftBasePosX + 300;
                m_iLeftBornPosZ = m_iLeftBasePosZ;
                BeMain.KLogicMain.SetSoliderPos(m_iLeftBornPosX, m_iLeftBornPosZ, m_iRightBornPosX, m_iRightBornPosZ, true);

            }
            if (kDeadUnit.ActGetUnitID() == Num2)
            {
                Monster = BeMain.KLogicMain.ActCreateUnit("U010", m_iRightBaseX - 2200, m_iRightBaseZ, Math.PI, 1, m_iLevel);
                Monster.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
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
            // Star 0 is re-sent on every win. 0–15 deaths re-sends stars 1 and 2, 16–30 only star
            // 1, and 31 or more neither; e.g. 20 deaths sends only star 1.
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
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
            // Checked after base.OnSecondEvent, so both tests see the value of iGtime that the
            // base call leaves.
            if (iGtime == 1)
            {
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
