/*
 * Runs a two-camp lane map: OnGameBegin builds a base set invincible and a mirrored column of
 * units per side, plus a camp 1 hero held in place. When the marked centre unit Num1 or Num2 dies,
 * OnUnitDead spawns a U010 unit aimed at the opposite base and moves that side's soldier spawn to
 * 300 from its own base; Num2's death also frees the hero. Camp 0 losses are counted for SetStart,
 * which WinGame calls to grade stars, and OnSecondEvent shows timed popups and a banner.
 */
using System;

namespace Logic
{
    public class MapLevel_6_9 : BeFbBaseMap
    {
        /// <summary>
        /// 游戏逻辑开始
        /// </summary>
        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1; //请配置关卡等级，否则默认为 1
            InitEmenyDic(609); //初始化该地图怪NPC列表，参数为地图ID（参见xml）
            //设置双方水晶的位置
            SetBasePos(1000, 4800, 9500, 4800);

            // Spawn points start 2500 from each base and later drop to 300; they are derived from
            // the base fields, so they come after SetBasePos.
            m_iLeftBornPosX = m_iLeftBasePosX + 2500;//兵出生位置
            m_iLeftBornPosZ = m_iLeftBasePosZ;
            m_iRightBornPosX = m_iRightBaseX - 2500;
            m_iRightBornPosZ = m_iRightBaseZ;
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            // Left units form pairs at Z plus and minus 400 at X offsets 500, 1400, 2300 and 3200,
            // with a centre unit at 2300.
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U009", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 400, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U009", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 400, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1400, m_iLeftBasePosZ + 400, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1400, m_iLeftBasePosZ - 400, 0, 0, m_iLevel).ActGetUnitID());
            // Num1 keeps the left centre unit's ID for the death check in OnUnitDead.
            Num1 = BeMain.KLogicMain.ActCreateUnit("U002", m_iLeftBasePosX + 2300, m_iLeftBasePosZ, 0, 0, m_iLevel).ActGetUnitID();
            m_LeftBaseID.Add(Num1);
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 2300, m_iLeftBasePosZ + 400, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 2300, m_iLeftBasePosZ - 400, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 3200, m_iLeftBasePosZ + 400, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 3200, m_iLeftBasePosZ - 400, 0, 0, m_iLevel).ActGetUnitID());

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

            // Camp 1 hero stands 700 in front of the right base and stays immobile until Num2
            // dies, when OnUnitDead releases it toward the left base.
            kHero = BeMain.KLogicMain.ActCreateUnit("U609", m_iRightBaseX - 700, m_iRightBaseZ, Math.PI, 1, m_iLevel, 0, 1);
            kHero.ActSetUnitCanNotMove(true);

            // Initial soldier positions are 2600 from each base, 100 past the born fields;
            // OnUnitDead later passes the born fields.
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 2600, m_iLeftBasePosZ, m_iRightBaseX - 2600, m_iRightBaseZ, true);//设置两道防线的位置 (左-X,左-Z,右-X,右-Z) 参数5：true 表示只有第一波敌方才出小兵，false表示后面每一波还会重置位置

            //设置敌方兵出现的波数，间歇时间，最大波数，第一波生成等待时间,是否持续产兵（默认true，持续产兵；false，只产一道敌方兵,基地有血会产兵，无则不产兵），战败惩罚第二波钱
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);

            // Stars begin with second argument 0 and third values -1, 30 and 15; SetStart sends -1
            // in their place on victory.
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);
            global::Log.Debug("Level_1_2");
        }

        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Only camp 0 non-building deaths count, tallied before base.OnUnitDead; the two
            // marked-unit checks follow as independent ifs.
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount += 1;
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
            if (kDeadUnit.ActGetUnitID() == Num1)
            {
                Monster = BeMain.KLogicMain.ActCreateUnit("U010", m_iLeftBasePosX + 2200, m_iLeftBasePosZ, 0, 0, m_iLevel);

                Monster.ActSetFinalPos(m_iRightBaseX, m_iRightBaseZ);

                // If the left base is at X 1000 as passed to SetBasePos, the left spawn moves from
                // 3500 to 1300.
                m_iLeftBornPosX = m_iLeftBasePosX + 300;//兵出生位置
                m_iLeftBornPosZ = m_iLeftBasePosZ;

                // Passes the current right born fields too, so a right side already pulled back by
                // Num2 keeps its spawn.
                BeMain.KLogicMain.SetSoliderPos(m_iLeftBornPosX, m_iLeftBornPosZ, m_iRightBornPosX, m_iRightBornPosZ, true);
            }
            if (kDeadUnit.ActGetUnitID() == Num2)
            {
                Monster = BeMain.KLogicMain.ActCreateUnit("U010", m_iRightBaseX - 2200, m_iRightBaseZ, Math.PI, 1, m_iLevel);

                Monster.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);

                m_iRightBornPosX = m_iRightBaseX - 300;
                m_iRightBornPosZ = m_iRightBaseZ;

                BeMain.KLogicMain.SetSoliderPos(m_iLeftBornPosX, m_iLeftBornPosZ, m_iRightBornPosX, m_iRightBornPosZ, true);
                // Hero is freed and sent to the left base with a popup lasting 6000.
                kHero.ActSetUnitCanNotMove(false);
                kHero.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                BeMain.KIClientMain.AddUnitPop(kHero.ActGetUnitID(), "冲啊！", "OverHead Ref", 0.15f, 6000);
            }
        }

        /// <summary>
        /// 胜利游戏
        /// </summary>
        protected override void WinGame()
        {
            SetStart();
            base.WinGame();
        }

        /// <summary>
        /// Grades stars from iOwnDeadUnitCount: 15 or fewer losses re-issue stars 1 and 2, 16 to 30
        /// only star 1, beyond 30 neither; star 0 is always re-issued. Example: 15 losses pass the
        /// first test, so both stars 1 and 2 are set.
        /// </summary>
        private void SetStart()
        {
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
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
        /// <summary>
        /// 秒触发（逻辑帧数/LogicFPS 并向下取整，用于控制策划配置时间的秒级触发）
        /// </summary>
        public override void OnSecondEvent()
        {
            base.OnSecondEvent();
            // At second 1, popups over both bases, each lasting 60000.
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }

            // Banner when iGtime reaches m_iWaitTime, also given to SetBarrierInfo.
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);//战斗开始
            }
        }

        #region private value
        /// <summary>
        /// 标记小兵ID
        /// </summary>
        private long Num1 = 0;
        private long Num2 = 0;
        /// <summary>
        /// Camp 1 hero from OnGameBegin; cannot move until Num2 dies.
        /// </summary>
        private BeUnit kHero = null;
        /// <summary>
        /// 生成的怪物
        /// </summary>
        private BeUnit Monster = null;
        /// <summary>
        /// 己方死亡的小兵数量
        /// </summary>
        private int iOwnDeadUnitCount = 0;
        #endregion
    }
}
