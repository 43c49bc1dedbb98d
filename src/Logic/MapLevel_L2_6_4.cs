/*
 * Sets up and runs a two-base lane level whose spawns are prepared by InitEmenyDic(1604).
 * OnGameBegin places an invincible base and nine more units on each side, caching the nine IDs per
 * side in the inherited lists, and puts a frozen hero on the right (camp 1) side. OnUnitDead
 * watches two marked units, Num1 on the left and Num2 on the right. When either dies, a large unit
 * spawns and heads for the opposite base, and that side's soldier spawn point is pulled back to
 * 300 from its base. Num2's death also releases the hero. Camp-0 non-building deaths are counted,
 * and WinGame turns that count into stars.
 */
using System;
using static Logic.BeMain;

namespace Logic
{
    //经典模式(日本)
    public class MapLevel_L2_6_4 : BeFbBaseMap
    {
        //缓存英雄杀死单位id
        private long Num1 = 0;
        /// <summary>
        /// IDs of the two marked units, one per side; both stay 0 until OnGameBegin assigns them,
        /// and OnUnitDead compares each dead unit's ID against them.
        /// </summary>
        private long Num2 = 0;

        //声明英雄指针
        private BeUnit kHero = null;

        /// <summary>
        /// Holds only the most recently spawned large unit; each spawn in OnUnitDead overwrites it.
        /// </summary>
        private BeUnit Monster = null;

        /// <summary>
        /// Deaths of camp-0 units that are not buildings; SetStart maps this to stars, e.g. 12
        /// deaths keep stars 1 and 2, 20 keep star 1 only, 31 keep neither.
        /// </summary>
        private int iOwnDeadUnitCount = 0;

        //游戏开局时加载此方法
        public override void OnGameBegin()
        {
            //全局变量初始化	
            iGtime = 0;

            //怪物等级先固定为1级
            m_iLevel = 1;

            //初始化兵出现机率			
            InitEmenyDic(1604);

            //设置基地位置		
            SetBasePos(1000, 4800, 9500, 4800);

            //设置左右出生点
            m_iLeftBornPosX = m_iLeftBasePosX + 2500;
            // Born points sit 2500 in from each base on the same z; e.g. a left base at x 1000
            // gives 3500, and a right base at 9500 gives 7000.
            m_iLeftBornPosZ = m_iLeftBasePosZ;
            m_iRightBornPosX = m_iRightBaseX - 2500;
            m_iRightBornPosZ = m_iRightBaseZ;

            //创建左边基地
            m_LeftBase = KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0.0, 0, m_iLevel, -1, 1);
            // The base itself is not added to m_LeftBaseID; only the units around it are.
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);

            //缓存单位id，做一个循环判断是否单位都已经死亡
            m_LeftBaseID.Add(KLogicMain.ActCreateUnit("U009", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 400, 0.0, 0, m_iLevel, -1, 1).ActGetUnitID());
            // The nine left IDs fill m_LeftBaseID, laid out in rows at x offsets 500, 1400, 2300
            // and 3200, with z offsets of plus and minus 400 and Num1 in the centre of the 2300
            // row.
            m_LeftBaseID.Add(KLogicMain.ActCreateUnit("U009", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 400, 0.0, 0, m_iLevel, -1, 1).ActGetUnitID());
            m_LeftBaseID.Add(KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1400, m_iLeftBasePosZ + 400, 0.0, 0, m_iLevel, -1, 1).ActGetUnitID());
            m_LeftBaseID.Add(KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1400, m_iLeftBasePosZ - 400, 0.0, 0, m_iLevel, -1, 1).ActGetUnitID());

            Num1 = KLogicMain.ActCreateUnit("U002", m_iLeftBasePosX + 2300, m_iLeftBasePosZ, 0.0, 0, m_iLevel, -1, 1).ActGetUnitID();
            m_LeftBaseID.Add(Num1);
            m_LeftBaseID.Add(KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 2300, m_iLeftBasePosZ + 400, 0.0, 0, m_iLevel, -1, 1).ActGetUnitID());
            m_LeftBaseID.Add(KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 2300, m_iLeftBasePosZ - 400, 0.0, 0, m_iLevel, -1, 1).ActGetUnitID());
            m_LeftBaseID.Add(KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 3200, m_iLeftBasePosZ + 400, 0.0, 0, m_iLevel, -1, 1).ActGetUnitID());
            m_LeftBaseID.Add(KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 3200, m_iLeftBasePosZ - 400, 0.0, 0, m_iLevel, -1, 1).ActGetUnitID());




            //创建右边基地
            m_RightBase = KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1, 1);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);

            //缓存单位id，做一个循环判断是否单位都已经死亡		
            m_RightBaseID.Add(KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1400, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1400, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());

            // Num2 mirrors Num1 on the right but is added to m_RightBaseID only after the other
            // eight, so both lists still hold nine IDs.
            Num2 = KLogicMain.ActCreateUnit("U004", m_iRightBaseX - 2300, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID();
            m_RightBaseID.Add(KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2300, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2300, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 3200, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 3200, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(Num2);

            //创建英雄，装甲货车
            kHero = KLogicMain.ActCreateUnit("U607", m_iRightBaseX - 700, m_iRightBaseZ, Math.PI, 1, m_iLevel, 0, 1);
            // The hero stands 700 in from the right base on camp 1 and stays fixed until Num2
            // dies.
            kHero.ActSetUnitCanNotMove(true);

            //设置双方阵营前4个兵的出生点
            KLogicMain.SetSoliderPos(m_iLeftBasePosX + 2600, m_iLeftBasePosZ, m_iRightBaseX - 2600, m_iRightBaseZ, true);

            //提示小怪要来啦... 
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);

            //默认是过关条件(基地攻%d)
            KLogicMain.ActSetStarActive(0, 0, -1);

            //默认是过关条件(基地攻%s)
            KLogicMain.ActSetStarActive(1, 0, 30);

            //默认挑战条件(基地攻%s)
            KLogicMain.ActSetStarActive(2, 0, 15);

            //增加砸炸弹的按钮
            KLogicMain.AddHeroOnStart(-300);
            Log.Debug("Level_1_2");



        }


        /// <summary>
        /// Runs for every death: it updates the own-death count first, then does the base handling,
        /// then checks the two marked IDs.
        /// </summary>
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);

            // The left marked unit died, so a camp-0 large unit spawns 100 nearer the base than
            // Num1 stood and heads for the right base. Left soldiers now spawn 300 from the left
            // base, e.g. x 1300, instead of 2500 out.
            if (kDeadUnit.ActGetUnitID() == Num1)
            {

                //创建大怪 
                Monster = KLogicMain.ActCreateUnit("U010", m_iLeftBasePosX + 2200, m_iLeftBasePosZ, 0.0, 0, m_iLevel, -1, 1);
                Monster.ActSetFinalPos(m_iRightBaseX, m_iRightBaseZ);

                m_iLeftBornPosX = m_iLeftBasePosX + 300;
                m_iLeftBornPosZ = m_iLeftBasePosZ;

                KLogicMain.SetSoliderPos(m_iLeftBornPosX, m_iLeftBornPosZ, m_iRightBornPosX, m_iRightBornPosZ, true);
            }
            // Mirrors the left case for camp 1, then frees the hero, sends it to the left base and
            // shows a bubble over it for 6000.
            if (kDeadUnit.ActGetUnitID() == Num2)
            {
                //创建大怪 
                Monster = KLogicMain.ActCreateUnit("U010", m_iRightBaseX - 2200, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1, 1);
                Monster.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);

                m_iRightBornPosX = m_iRightBaseX - 300;
                m_iRightBornPosZ = m_iRightBaseZ;

                KLogicMain.SetSoliderPos(m_iLeftBornPosX, m_iLeftBornPosZ, m_iRightBornPosX, m_iRightBornPosZ, true);

                //英雄可以动了
                kHero.ActSetUnitCanNotMove(false);

                kHero.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                KIClientMain.AddUnitPop(kHero.ActGetUnitID(), "冲啊！", "OverHead Ref", 0.15f, 6000);
            }
        }

        //杀死所有机甲单位时进入下列方法
        protected override void WinGame()
        {
            // Stars are set before base.WinGame so they are already in place when the base win
            // handling runs.
            SetStart();
            base.WinGame();
        }


        //星星死亡是否变化
        private void SetStart()
        {


            //过关条件 默认有
            KLogicMain.ActSetStarActive(0, -1, -1);
            // Star 0 is always granted. At most 15 own deaths grant stars 1 and 2, and 16 to 30
            // grant star 1 alone. Above 30, stars 1 and 2 keep the values set at game start.
            if (iOwnDeadUnitCount <= 15)
            {
                KLogicMain.ActSetStarActive(1, -1, 30);
                KLogicMain.ActSetStarActive(2, -1, 15);
            }
            else if (iOwnDeadUnitCount > 15 && iOwnDeadUnitCount <= 30)
            {
                KLogicMain.ActSetStarActive(1, -1, 30);
            }
        }

        public override void OnSecondEvent()
        {
            base.OnSecondEvent();

            // The base per-second handling runs before this check; at second 1 both bases get a
            // speech bubble for 60000.
            if (iGtime == 1)
            {
                KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }



            //第一波怪冲啦...
            if (iGtime == m_iWaitTime)
            {
                // If m_iWaitTime were 1, this banner would show in the same tick as the bubbles.
                ShowBanner(5);
            }

        }


    }
}
