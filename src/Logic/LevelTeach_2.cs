/*
 * Scripts a scripted teaching level on a single lane. InitMap sets the economy and turn timing and
 * hooks five handlers onto the shared DelegateMethod events, and DestroyMap unhooks them. When the
 * game begins, the level fixes the card decks, places both bases, creates a pre-ordered friendly
 * squad and a stationary, buffed enemy blocker, and aims the camera. After that, the per-second
 * handler spawns two heroes on the first tick and keeps the camera on the player's hero. The turn
 * handler releases robot waves, and the hero-call handler finds that hero and buffs it.
 */
using Table;
using UnityEngine;
using Logic;
using System.Collections.Generic;
using System;

namespace Logic
{
    public class LevelTeach_2 : BeBaseMap
    {
        /// <summary>
        /// Player base, created invincible in OnGameBegin. kHero1 stays null until OnPlayerCallHero
        /// finds the player's hero, and the camera only follows once it is set.
        /// </summary>
        private BeUnit uPlayerBase = null;
        private BeUnit kHero1 = null;
        private BeUnit kHero2 = null;
        private BeUnit kHero3 = null;

        /// <summary>
        /// Map coordinates in engine units. The camera code divides X by 100 to get scene units, so
        /// 3620 becomes 36.
        /// </summary>
        int iPlayerBasePosX = 1831;
        int iPlayerBasePosZ = 4886;
        int iEnemyBasePosX = 7594;
        int iEnemyBasePosZ = 4886;
        int iEnemySoldierPosX = 4796;
        int iEnemySoldierPosZ = 4886;
        int iBattlePosX = 3620;
        int iBattlePosZ = 4886;

        long iEnemySoldierID = 0;
        long iEnemyBaseID = 0;
        long iPlayerArchersID = 0;
        /// <summary>
        /// Stays 0 until OnPlayerCallHero records the hero, so OnUnitDead cannot match it before
        /// then.
        /// </summary>
        long iPlayerheroID = 0;

        int iSecondMoney = 50;
        static readonly int iWaveTime = 10;

        /// <summary>
        /// Seconds since game start, advanced only by OnSecondEvent. OnPlayerCallHero reads it to
        /// stamp iHerotime.
        /// </summary>
        int iGTime = 0;
        int iNextWaveTime = 0;
        int iWaitTime = 6;
        int iMaxTurn = 10;
        int iHerotime = 0;
        int iTurnNum = 0;

        int iHeroX = 38;
        int iHeroY = 33;
        int iHeroZ = 10;
        int iMaxHpAdd = 15000;

        List<string> ltUnitPre = new List<string>();

        int iDianWeiID = 1430335537;
        int iDaQiaoID = 1430335539;
        int iZhaoYunID = 1430335540;

        /// <summary>
        /// Where the last camera move ended. Each move starts from here, so the camera glides from
        /// the previous frame's point and does not jump.
        /// </summary>
        Vector3 m_LastTimeVec = Vector3.zero;

        /// <summary>
        /// Runs before the game starts. It pushes money, turn length, start delay and turn cap into
        /// the logic main, then subscribes the handlers that drive the level.
        /// </summary>
        public override void InitMap()
        {
            BeMain.KLogicMain.SetSecondMoney(iSecondMoney);
            BeMain.KLogicMain.ActSetTurnTime(iWaveTime);
            BeMain.KLogicMain.ActSetStartWaitTime(iWaitTime);
            BeMain.KLogicMain.ActSetMaxTurn(iMaxTurn);
            iNextWaveTime = iWaitTime;

            DelegateMethod.kDelegateGameBegin += OnGameBegin;
            DelegateMethod.kDelegateOnTurn += OnTurnUp;
            DelegateMethod.kDelegateSecondEvent += OnSecondEvent;
            DelegateMethod.kDelegateUnitDead += OnUnitDead;
            // Every handler attached here must be removed in DestroyMap; otherwise the static
            // events keep calling into a dead map.
            DelegateMethod.kDelegateOnPlayerCallHero += OnPlayerCallHero;
        }

        public override void DestroyMap()
        {
            DelegateMethod.kDelegateGameBegin -= OnGameBegin;
            DelegateMethod.kDelegateOnTurn -= OnTurnUp;
            DelegateMethod.kDelegateSecondEvent -= OnSecondEvent;
            DelegateMethod.kDelegateUnitDead -= OnUnitDead;
            DelegateMethod.kDelegateOnPlayerCallHero -= OnPlayerCallHero;
        }

        /// <summary>
        /// Fixes the robot's and the player's card hands, then builds the two bases and the opening
        /// units, moves the camera onto the lane and turns the final battle off.
        /// </summary>
        void OnGameBegin()
        {
            #region 固定排1
            BeMain.KLogicMain.KScriptMethod.SetRobotCard("UC97", "UC98", "UC99", "UC95", "UC97", "UC98", "UC94", "UB10");
            // Fills left-hand card slots 0 to 4 with fixed unit types. SetUnit is called
            // afterwards so the client UI matches the logic.
            BeMain.KLogicMain.SetLeftCardToUnit(0, BeSupport.IDStrToInt("UB01"), 1, 1);
            BeMain.KLogicMain.SetLeftCardToUnit(1, BeSupport.IDStrToInt("UB10"), 1, 1);
            BeMain.KLogicMain.SetLeftCardToUnit(2, BeSupport.IDStrToInt("UB12"), 1, 1);
            BeMain.KLogicMain.SetLeftCardToUnit(3, BeSupport.IDStrToInt("UB06"), 1, 1);
            BeMain.KLogicMain.SetLeftCardToUnit(4, BeSupport.IDStrToInt("UB07"), 1, 1);
            BeMain.KIClientUIInteractiveEx.SetUnit();

            // Magic type 7 is set in both the logic and the UI so the two agree, and it is then
            // hidden from the player.
            BeMain.KLogicMain.ActSetMagicTypeID(7, 1, 0);
            BeMain.KIClientUIInteractiveEx.SetGameMaigc(7, 1, 0);
            BeMain.KIClientUIInteractiveEx.SetMagicVisible(false);
            #endregion

            #region 基地和兵

            uPlayerBase = BeMain.KLogicMain.ActCreateUnit("UY01", iPlayerBasePosX, iPlayerBasePosZ, 0, 0, 1);
            uPlayerBase.ActSetUnitBaseBuilding(true);
            // Only the player base is made invincible. The enemy base can be destroyed, and its ID
            // is kept in iEnemyBaseID.
            uPlayerBase.ActSetUnitInvincible(true);

            BeUnit uEnemyBase = BeMain.KLogicMain.ActCreateUnit("UZ01", iEnemyBasePosX, iEnemyBasePosZ, Math.PI, 1, 1);
            uEnemyBase.ActSetUnitBaseBuilding(true);
            iEnemyBaseID = uEnemyBase.ActGetUnitID();

            CreateSelfUnit();
            CreateEmenyUnit();
            #endregion
            BeMain.KIClientMain.CameraMove(new Vector3(38, 40, 0), new Vector3(36, iHeroY, iHeroZ), 2.5f);
            iTurnNum = 0;
            Log.Debug("LevelTeach_2");
            BeMain.KLogicMain.ActSetFinalBattleOn(false);
        }

        /// <summary>
        /// Places four camp-0 units 400 left of the battle point, at X 3220, with Z offsets of ±75
        /// and ±150 (4961, 4811, 5036 and 4736). Each one is then sent to attack the enemy base
        /// position.
        /// </summary>
        void CreateSelfUnit()
        {
            BeUnit self1 = null, self2 = null, self3 = null, self4 = null;
            self1 = BeMain.KLogicMain.ActCreateUnit("UC94", iBattlePosX - 400, iBattlePosZ + 75, 0, 0, 1);

            self2 = BeMain.KLogicMain.ActCreateUnit("UC94", iBattlePosX - 400, iBattlePosZ - 75, 0, 0, 1);

            self3 = BeMain.KLogicMain.ActCreateUnit("UC95", iBattlePosX - 400, iBattlePosZ + 150, 0, 0, 1);

            self4 = BeMain.KLogicMain.ActCreateUnit("UC95", iBattlePosX - 400, iBattlePosZ - 150, 0, 0, 1);

            self1.ActAttackPosition(iEnemyBasePosX, iEnemyBasePosZ);
            self2.ActAttackPosition(iEnemyBasePosX, iEnemyBasePosZ);
            self3.ActAttackPosition(iEnemyBasePosX, iEnemyBasePosZ);
            self4.ActAttackPosition(iEnemyBasePosX, iEnemyBasePosZ);
        }

        /// <summary>
        /// Creates one camp-1 blocker 200 short of the enemy soldier point, at X 4596, pins it in
        /// place and makes it tougher. It also moves the soldier spawn lines and shows a taunt over
        /// the blocker.
        /// </summary>
        void CreateEmenyUnit()
        {
            BeUnit uDuBianSoldier = BeMain.KLogicMain.ActCreateUnit("UZ99", iEnemySoldierPosX - 200, iEnemySoldierPosZ, Math.PI, 1, 1);
            // Adds an upper-HP buffer lasting 3000*60 = 180000, with an amount equal to the unit's
            // current HP read at this moment.
            uDuBianSoldier.ActAddBufferAppend(BeBufferPropType.BBA_UPPER_HP, 3000 * 60, uDuBianSoldier.KAttr.IUnitHp, true);
            uDuBianSoldier.ActSetUnitCanNotMove(true);
            iEnemySoldierID = uDuBianSoldier.ActGetUnitID();
            // The player's soldiers now spawn 300 in front of the player base, at X 2131. Enemy
            // soldiers spawn at the enemy base.
            BeMain.KLogicMain.SetSoliderPos(iPlayerBasePosX + 300, iPlayerBasePosZ, iEnemyBasePosX, iEnemyBasePosZ, true);

            BeMain.KIClientMain.AddUnitPop(iEnemySoldierID, "打的不错！但是你们休想从我这边过去！！", "Origin Ref", 0.45f, 5000);
        }

        /// <summary>
        /// Called once a second. It advances iGTime, spawns the two scripted heroes on the first
        /// second only, and, once the player hero is known, pans the camera to it.
        /// </summary>
        void OnSecondEvent()
        {
            #region 步骤剧情关卡代码
            ++iGTime;

            #region 刷新兵种
            if (iGTime == 1)
            {
                // Both heroes appear at (2231, 4986) in camp 0 at level 10 and are sent toward the
                // enemy base.
                kHero2 = BeMain.KLogicMain.KUnitMgr.CreateUnit(iDaQiaoID, iPlayerBasePosX + 400, iPlayerBasePosZ + 100, 0, 1, 10, 1);
                kHero2.SetUnitMoveTargetPos(iEnemyBasePosX, iEnemyBasePosZ);

                kHero3 = BeMain.KLogicMain.KUnitMgr.CreateUnit(iZhaoYunID, iPlayerBasePosX + 400, iPlayerBasePosZ + 100, 0, 1, 10, 1);
                kHero3.SetUnitMoveTargetPos(iEnemyBasePosX, iEnemyBasePosZ);
            }
            #endregion
            #region 镜头移动
            if (kHero1 != null)
            {
                // Pans for 1 second from the last stored point to the hero's current X/100. For
                // example, iPosX 4250 gives 42. SetLastTimeVec then makes that the start of the
                // next pan.
                BeMain.KIClientMain.CameraMove(m_LastTimeVec, new UnityEngine.Vector3(kHero1.KAttr.iPosX / 100, iHeroY, iHeroZ), 1f);
                SetLastTimeVec();
            }
            #endregion
            #endregion
        }

        /// <summary>
        /// Removes all unit pop-ups when the recorded player hero dies. Other deaths are ignored.
        /// </summary>
        private void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            if (kDeadUnit.ActGetUnitID() == iPlayerheroID)
            {
                BeMain.KIClientMain.ClearUnitPop();
            }
        }

        /// <summary>
        /// Releases fixed robot waves by turn number: turn 1 sends entry 0, turn 2 sends entry 1,
        /// and turns 3 and 4 both send entry 2. Every other turn adds nothing.
        /// </summary>
        public void OnTurnUp(int iCurTurn)
        {
            #region 固定牌库波次

            switch (iCurTurn)
            {
                case 1:
                    BeMain.KLogicMain.RobotAddUnit(0);
                    break;
                case 2:
                    BeMain.KLogicMain.RobotAddUnit(1);
                    break;
                case 3:
                case 4:
                    BeMain.KLogicMain.RobotAddUnit(2);
                    break;
            }
            #endregion
        }

        /// <summary>
        /// Scans every unit for a camp-0 hero of type "UA01". Each match becomes kHero1 and has its
        /// ID and call time recorded, so a later match overwrites an earlier one. Each match also
        /// gets a +15000 upper-HP buffer lasting 180000.
        /// </summary>
        private void OnPlayerCallHero(int iPlayerCamp, int iHeroTypeID)
        {
            Log.Debug("iPlayerCamp:" + iPlayerCamp);
            FreeList allUnit = BeMain.KLogicMain.GetAllUnitList();
            int lenght = allUnit.Count;
            for (int i = 0; i < lenght; i++)
            {
                BeUnit kCurUnit = (BeUnit)allUnit[i].v;
                // The unit list can hold empty slots, which are skipped.
                if (kCurUnit == null)
                    continue;

                if (kCurUnit.KAttr.uUnitRace == UnitRaceType.U_Hero && kCurUnit.KAttr.ICamp == 0
                    && kCurUnit.KAttr.iUnitTypeID == Logic.BeSupport.IDStrToInt("UA01"))
                {
                    iPlayerheroID = kCurUnit.ActGetUnitID();
                    iHerotime = iGTime;
                    kHero1 = kCurUnit;
                    // Seeds the camera start point before the next second's pan so the first pan
                    // begins at the hero.
                    SetLastTimeVec();
                    kCurUnit.ActAddBufferAppend(BeBufferPropType.BBA_UPPER_HP, 180000, iMaxHpAdd, false);
                }
            }
        }

        /// <summary>
        /// Stores the hero's X/100 with the fixed camera height and depth. The division is integer
        /// division before the float assignment, so 3689 gives 36.
        /// </summary>
        private void SetLastTimeVec()
        {
            m_LastTimeVec.x = kHero1.KAttr.iPosX / 100;
            m_LastTimeVec.y = iHeroY;
            m_LastTimeVec.z = iHeroZ;
        }
    }
}
