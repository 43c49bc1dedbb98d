/*
 * Runs one level of a two-base battle. At game start it raises a left base that cannot be
 * destroyed, with ten towers, and a right base that can be. It also places soldiers, sets wave
 * timing and activates three stars. Deaths of camp-0 non-building units are tallied in OnUnitDead,
 * and on a win SetStart turns that tally into the final stars before the inherited win logic runs.
 * OnSecondEvent, after the base tick, fires overhead pops on both bases at iGtime 1 and a banner
 * when iGtime reaches m_iWaitTime.
 */
using System;

namespace Logic {
  /// <summary>
  ///关卡逻辑定义
  /// </summary>
  public class MapLevel_8_4 : BeFbBaseMap {
    public override void OnGameBegin() {
      iGtime = 0;
      m_iLevel = 1;
      // The level's enemy tables use ID 804, which is the only setup value that sets this class
      // apart from the other level classes shown.
      InitEmenyDic(804);   //初始化各种怪物列表
      SetBasePos(1700, 3700, 7500, 3800);
      //在左边基地建造塔
      m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel, -1);	//left base
      // Only the left base is set invincible; the right base is explicitly set vulnerable further
      // down.
      m_LeftBase.ActSetUnitInvincible(true);
      m_LeftBase.ActSetUnitBaseBuilding(true);

      // The towers come in mirrored pairs, with Z above and below the base at the same X offset:
      // two U007 at +500/±300, then U003 at +1000/±500, +1500/±700, +2000/±1000 and +2000/±300.
      // That is ten IDs in m_LeftBaseID.
      m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel, -1).ActGetUnitID());  //top tower-right
      m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel, -1).ActGetUnitID()); //bottom tower-right

      m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1000, m_iLeftBasePosZ + 500, 0, 0, m_iLevel, -1).ActGetUnitID());  //top tower-right
      m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1000, m_iLeftBasePosZ - 500, 0, 0, m_iLevel, -1).ActGetUnitID());  //bottom tower-right

      m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ + 700, 0, 0, m_iLevel, -1).ActGetUnitID());  //top tower-right
      m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ - 700, 0, 0, m_iLevel, -1).ActGetUnitID());  //bottom tower-right

      m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 2000, m_iLeftBasePosZ + 1000, 0, 0, m_iLevel, -1).ActGetUnitID());  //top tower-right
      m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 2000, m_iLeftBasePosZ - 1000, 0, 0, m_iLevel, -1).ActGetUnitID());  //bottom tower-right

      m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 2000, m_iLeftBasePosZ + 300, 0, 0, m_iLevel, -1).ActGetUnitID());  //top tower-right
      m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 2000, m_iLeftBasePosZ - 300, 0, 0, m_iLevel, -1).ActGetUnitID());  //bottom tower-right

      //在右边基地建造主基地
      m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1);
      // Unlike the left base, this one was created with Math.PI and 1 instead of 0 and 0.
      m_RightBase.ActSetUnitBaseBuilding(true);
      m_RightBase.ActSetUnitInvincible(false);
      // The soldier points are 300 units in front of each base on X and level with it on Z; with
      // m_iRightBaseX at 7500, for example, the right point's X would be 7200.
      BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ);

      // Every argument is an inherited field that this override does not assign.
      BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);

      //本小关的特殊星星条件，ok
      BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
      // Each star is registered with 0 as its middle argument, and the 30 and 15 here match the
      // death limits used in SetStart.
      BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
      BeMain.KLogicMain.ActSetStarActive(2, 0, 15);

      BeMain.KLogicMain.AddHeroOnStart(-300);
      Log.Debug("Level_1_2");
    }
    /// <summary>
    /// Only camp-0 units that are not buildings are counted, so losing towers never affects the
    /// stars.
    /// </summary>
    private Int32 iOwnDeadUnitCount = 0;
    public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, Int32 iSkillTypeID) {
      if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building) {
        iOwnDeadUnitCount++;
      }
      // The inherited handler is called for every death, after the count is updated.
      base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
    }

    protected override void WinGame() {
      // The stars are settled first, so they are in place before base.WinGame runs.
      SetStart();
      base.WinGame();
    }
    private void SetStart() {
      //本小关的特殊星星条件，ok
      BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
      // Star 0 is always set here. At 15 or fewer deaths, stars 1 and 2 are set too; at 16 to 30,
      // only star 1 is added; above 30, neither branch runs, so 31 deaths leaves star 0 alone.
      if (iOwnDeadUnitCount <= 15) {
        BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
        BeMain.KLogicMain.ActSetStarActive(2, -1, 15);
      }
      else if (iOwnDeadUnitCount > 15 && iOwnDeadUnitCount <= 30) {
        BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
      }
    }

    //产兵和Boss对话
    public override void OnSecondEvent() {
      base.OnSecondEvent();
      // This compares iGtime after the base tick has run, so it uses whatever value that call
      // leaves.
      if (iGtime == 1) {
        BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref");
        BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref");
      }

      // This fires on the tick where iGtime matches m_iWaitTime, the same value given to
      // SetBarrierInfo during setup.
      if (iGtime == m_iWaitTime) {
        ShowBanner(5);
      }
    }
  }
}
