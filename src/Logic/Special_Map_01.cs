/*
 * Five right-camp champions are created frozen and invincible in front of an invincible right
 * base, then released one by one. A champion is released when its slot's second in TimeArrary
 * comes up or when the champion before it dies. The bState flag on its m_kUnitDic entry stops a
 * second release. On release the champion is unfrozen and sent to the left base, its line is shown
 * and InitEmenyDic gets its value. Only the last champion's death makes the right base attackable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Logic {
    public class Special_Map_01 : BeFbBaseMap {
        /// <summary>
        /// Keyed by slot index 0 to 4. The same index selects the name, release time, line and
        /// InitEmenyDic value in the parallel arrays.
        /// </summary>
        Dictionary<int, kUnitType> m_kUnitDic = new Dictionary<int, kUnitType>();
        string[] szUnitArray = new string[] { "UO01", "UO02", "UO03", "UO04", "UO05", };
        int[] TimeArrary = new int[] { 8, 86, 184, 302, 440};
        string[] szUnitDesArray = new string[] { "对付这群渣渣，我一人足已！", "还是我来吧！", "看我神技，大风车！", "三军将士，复苏吧！", "竟然击败了我四名手下，还是得我亲自出马！" };
        int[] EmenyDicArray = new int[] { 80000, 80001, 80002, 80003, 80004 };
        /// <summary>
        /// Marks the last slot's iNext. AddUnitLt writes a literal -1, so the two values must stay
        /// equal.
        /// </summary>
        const int iNoNext = -1;

        private int iOwnDeadUnitCount = 0;
        public override void OnGameBegin() {
            iGtime = 0;
            m_iLevel = 1;
            SetBasePos(2000, 3800, 7500, 3800);
            BeMain.KLogicMain.SetMagicSkillLimitNum((int)BeCampType.BCT_LEFT, 3);
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, (int)BeCampType.BCT_LEFT, m_iLevel);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Mathf.PI, (int)BeCampType.BCT_RIGHT, m_iLevel);
            m_RightBase.ActSetUnitInvincible(true);
            m_RightBase.ActSetUnitBaseBuilding(true);

            // Positions are relative to the right base x. At 7500 the slots stand at x 6300, 6300,
            // 6700, 6700 and 7100.
            AddUnitLt(0, szUnitArray[0], m_iRightBaseX - 1200, 4300);
            AddUnitLt(1, szUnitArray[1], m_iRightBaseX - 1200, 3100);

            AddUnitLt(2, szUnitArray[2], m_iRightBaseX - 800, 4000);
            AddUnitLt(3, szUnitArray[3], m_iRightBaseX - 800, 3400);

            AddUnitLt(4, szUnitArray[4], m_iRightBaseX - 400, 3700);

            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            // Must be set before SetBarrierInfo, which receives the value.
            m_iWaveTime = 600;
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 100);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 50);
            BeMain.KLogicMain.AddHeroOnStart(-300);
            Log.Debug("Level_1_2");
        }

        /// <summary>
        /// Slot i gets iNext = i + 1, except the last array index, which gets -1. For example, slot
        /// 4 of five matches Length 5 == 4 + 1. Dictionary.Add throws on a repeated slot.
        /// </summary>
        public void AddUnitLt(int i, string szUnitName, int iPosX, int iPosZ) {
            kUnitType kUnit = new kUnitType();
            kUnit.kUnit = BeMain.KLogicMain.ActCreateUnit(szUnitName, iPosX, iPosZ, Mathf.PI, (int)BeCampType.BCT_RIGHT, 99, 0, 1);
            kUnit.kUnit.ActSetUnitStunIdle(true);
            kUnit.kUnit.ActSetUnitInvincible(true);
            kUnit.bState = false;
            if (szUnitArray.Length != i + 1) kUnit.iNext = i + 1;
            else kUnit.iNext = -1;
            m_kUnitDic.Add(i, kUnit);
        }

        public void JudgeUnitAfterDeath(BeUnit kDeadUnit) {
            foreach (KeyValuePair<int, kUnitType> _D in m_kUnitDic) {
                // Only the entry holding the dead unit acts. Only entry fields change during the
                // loop, not the dictionary, so the enumeration stays valid.
                if (_D.Value.kUnit == kDeadUnit) {
                    // If the next slot is missing and iNext is -1, the last champion has fallen
                    // and the base becomes attackable. Any other missing key does nothing.
                    if (m_kUnitDic.ContainsKey(_D.Value.iNext) == false) {
                        if (_D.Value.iNext == iNoNext) {
                            m_RightBase.ActSetUnitInvincible(false);
                        }
                        break;
                    }

                    // The next champion was already released by its timer, so it is not released
                    // twice.
                    if (m_kUnitDic[_D.Value.iNext].bState == true) break;
                    m_kUnitDic[_D.Value.iNext].bState = true;
                    m_kUnitDic[_D.Value.iNext].kUnit.ActSetUnitStunIdle(false);
                    m_kUnitDic[_D.Value.iNext].kUnit.ActSetUnitInvincible(false);
                    m_kUnitDic[_D.Value.iNext].kUnit.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                    // iNext is at least 1 here, so that slot's line and InitEmenyDic value are
                    // applied. For example, slot 1 dying releases slot 2 before its 184-second
                    // time.
                    if (_D.Value.iNext != 0 && szUnitDesArray.Length > _D.Value.iNext && EmenyDicArray.Length > _D.Value.iNext) {
                        BeMain.KIClientMain.AddUnitPop(m_kUnitDic[_D.Value.iNext].kUnit.ActGetUnitID(), szUnitDesArray[_D.Value.iNext], "OverHead Ref", 0.05f, 10000);
                        InitEmenyDic(EmenyDicArray[_D.Value.iNext]);
                    }
                    break;
                }
            }
        }

        private void JudgeUnitOnSecond() {
            for (int i = 0; i < TimeArrary.Length; i++) {
                if (iGtime == TimeArrary[i]) {
                    if (m_kUnitDic.ContainsKey(i) == false) continue;//防止启动时超过了添加时间
                    // Skips a champion already released by its predecessor's death.
                    if (m_kUnitDic[i].bState == true || m_kUnitDic[i].kUnit == null) continue;
                    m_kUnitDic[i].bState = true;
                    m_kUnitDic[i].kUnit.ActSetUnitStunIdle(false);
                    m_kUnitDic[i].kUnit.ActSetUnitInvincible(false);
                    m_kUnitDic[i].kUnit.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                    if (i >= 0 && szUnitDesArray.Length > i && EmenyDicArray.Length > i) {
                        BeMain.KIClientMain.AddUnitPop(m_kUnitDic[i].kUnit.ActGetUnitID(), szUnitDesArray[i], "OverHead Ref", 0.05f, 10000);
                        InitEmenyDic(EmenyDicArray[i]);
                    }
                }
            }
        }

        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID) {

            if (kDeadUnit.KAttr.ICamp == (int)BeCampType.BCT_LEFT && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building) {
                iOwnDeadUnitCount++;
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
            // Champion handling runs after the loss count and the base death handling.
            JudgeUnitAfterDeath(kDeadUnit);
        }

        protected override void WinGame() {
            SetStart();
            base.WinGame();
        }

        private void SetStart() {
            BeMain.KLogicMain.ActSetStarActive(0, -1);
            // Bands are inclusive: 50 deaths give stars 1 and 2, 60 give star 1 only, and 101 give
            // neither.
            if (iOwnDeadUnitCount <= 50) {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 100);
                BeMain.KLogicMain.ActSetStarActive(2, -1, 50);
            }
            else if (iOwnDeadUnitCount > 50 && iOwnDeadUnitCount <= 100) {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 100);
            }
        }

        public override void OnSecondEvent() {
            base.OnSecondEvent();
            if (iGtime == 1) {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f);
            }
            if (iGtime == m_iWaitTime) {
                ShowBanner(5);
            }

            // Timed releases are checked every second, after the greetings and banner.
            JudgeUnitOnSecond();
        }

        /// <summary>
        /// A reference type, so changing fields through m_kUnitDic updates the stored entry itself.
        /// </summary>
        public class kUnitType : object {
            public BeUnit kUnit = null;
            public Boolean bState = false;
            public int iNext = 0;
        }
    }
}
