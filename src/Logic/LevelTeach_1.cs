/*
 * Scripts a tutorial-style level with an invincible player base, where friendly and enemy groups
 * appear at fixed seconds and turns. InitMap sets income and turn timing and attaches four
 * handlers, which DestroyMap detaches. OnGameBegin builds both bases and an opening skirmish.
 * OnSecondEvent counts seconds in iGTime and spawns reinforcements at seconds 5 and 22, then two
 * hero groups 5 and 10 seconds after turn 1 begins, and makes the camera follow the first hero.
 * OnUnitDead remembers the first building to die, and three seconds later CreateShouHuShou places
 * a "UZ06" unit at its spot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Logic
{
    public class LevelTeach_1 : BeBaseMap
    {
        private BeUnit uPlayerBase;
        private BeUnit kHero1;
        private BeUnit kHero2;
        private BeUnit kShouHuShou;
        private int iPlayerBasePosX = 1831;
        private int iPlayerBasePosZ = 4886;
        private int iEnemyBasePosX = 7594;
        private int iEnemyBasePosZ = 4886;
        private int iBattlePosX = 3620;
        private int iBattlePosZ = 4886;

        private long iEnemySoldierID = 0;
        private int iSecondMoney = 50;
        private int iGTime = 0;
        private int iNextWaveTime = 0;
        private int iWaitTime = 6;
        private int iMaxTurn = 10;

        /// <summary>
        /// Second at which CreateShouHuShou runs. The default 0 never matches, because iGTime is at
        /// least 1 when compared, so nothing spawns until a building death sets it.
        /// </summary>
        private int iCreatShouhushouTime = 0;
        static readonly int iWaveTime = 10;

        private int iHeroX = 38;
        private int iHeroY = 33;
        private int iHeroZ = 10;

        /// <summary>
        /// Large sentinel so the hero checks (iTurn1Time + 5 and + 10) cannot match until OnTurnUp
        /// turn 1 overwrites it with the current second.
        /// </summary>
        private int iTurn1Time = 99999;
        private int iHero1ID = BeSupport.IDStrToInt("UA04");
        private int iHero2ID = BeSupport.IDStrToInt("UA03");

        private List<string> ltUnitPre = new List<string>();
        /// <summary>
        /// Latch so only the first building death is recorded for CreateShouHuShou.
        /// </summary>
        private bool isCreate = false;
        /// <summary>
        /// Previous camera target, so each per-second CameraMove starts where the last one ended.
        /// </summary>
        private Vector3 m_LastTimeVec = Vector3.zero;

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
        }

        public override void DestroyMap()
        {
            DelegateMethod.kDelegateGameBegin -= OnGameBegin;
            DelegateMethod.kDelegateOnTurn -= OnTurnUp;
            DelegateMethod.kDelegateSecondEvent -= OnSecondEvent;
            DelegateMethod.kDelegateUnitDead -= OnUnitDead;
       }

        private void OnGameBegin()
        {
            BeMain.KLogicMain.KScriptMethod.SetRobotCard("UC97", "UC98", "UC99", "UC95", "UC97", "UC98", "UC94", "UB10");

            BeMain.KLogicMain.SetLeftCardToUnit(0, BeSupport.IDStrToInt("UB01"), 1, 1);
            BeMain.KIClientUIInteractiveEx.SetUnit();

            // The player base is flagged both as base building and invincible; the enemy base is
            // only flagged as base building.
            uPlayerBase = BeMain.KLogicMain.ActCreateUnit("UY01", iPlayerBasePosX, iPlayerBasePosZ, 0, 0, 1, -1, 1);
            uPlayerBase.ActSetUnitBaseBuilding(true);
            uPlayerBase.ActSetUnitInvincible(true);

            BeUnit kEmenyBase = BeMain.KLogicMain.ActCreateUnit("UZ01", iEnemyBasePosX, iEnemyBasePosZ, Math.PI, 1, 1, -1, 1);
            kEmenyBase.ActSetUnitBaseBuilding(true);

            CreateSelfUnit();
            CreateEmenyUnit();

            // The player-side soldier point is set 300 in front of the base instead of at its
            // centre.
            BeMain.KLogicMain.SetSoliderPos(iPlayerBasePosX + 300, iPlayerBasePosZ, iEnemyBasePosX, iEnemyBasePosZ, true);
            BeMain.KIClientMain.CameraMove(new Vector3(38, 40, 8), new Vector3(36, iHeroY, iHeroZ), 2.5f);
            Log.Debug("LevelTeach_1");

            BeMain.KLogicMain.ActSetFinalBattleOn(false);
        }

        private void CreateSelfUnit()
        {
            // Four units at x 3220 with z 4811, 4886, 4961 and 5036. A fifth at z 4736 carries the
            // popup.
            for (int i = 0; i < 4; i++)
            {
                BeMain.KLogicMain.ActCreateUnit("UC96", iBattlePosX - 400, iBattlePosZ - 75 + 75 * i, 0, 0, 1, -1, 1).ActAttackPosition(iEnemyBasePosX, iEnemyBasePosZ);
            }
            BeUnit unit2 = BeMain.KLogicMain.ActCreateUnit("UC96", iBattlePosX - 400, iBattlePosZ - 150, 0, 0, 1, -1, 1);
            unit2.ActAttackPosition(iEnemyBasePosX, iEnemyBasePosZ);
            BeMain.KIClientMain.AddUnitPop(unit2.ActGetUnitID(), "守住！保卫我们的家园！", "Origin Ref", 0.25f, 5000);
        }

        private void CreateEmenyUnit()
        {
            // Enemy group at x 4820, facing Math.PI. unit1 is kept so it can receive its attack
            // order and popup after the others.
            BeUnit unit1 = BeMain.KLogicMain.ActCreateUnit("UC97", iBattlePosX + 1200, iBattlePosZ + 75, Math.PI, 1, 1, -1, 1);
            BeMain.KLogicMain.ActCreateUnit("UC97", iBattlePosX + 1200, iBattlePosZ - 75, Math.PI, 1, 1, -1, 1).ActAttackPosition(iPlayerBasePosX, iPlayerBasePosZ);
            BeMain.KLogicMain.ActCreateUnit("UC98", iBattlePosX + 1200, iBattlePosZ - 150, Math.PI, 1, 1, -1, 1).ActAttackPosition(iPlayerBasePosX, iPlayerBasePosZ);
            BeMain.KLogicMain.ActCreateUnit("UC98", iBattlePosX + 1200, iBattlePosZ - 150, Math.PI, 1, 1, -1, 1).ActAttackPosition(iPlayerBasePosX, iPlayerBasePosZ);

            unit1.ActAttackPosition(iPlayerBasePosX, iPlayerBasePosZ);
            long playerId = unit1.ActGetUnitID();
            BeMain.KIClientMain.AddUnitPop(playerId, "摧毁他们！摧毁他们！", "Origin Ref", 0.25f, 5000);
        }

        private void OnSecondEvent()
        {
            iGTime++;
            // At second 5, five "UD20" units at z 4686 to 5086 in steps of 100 march on the enemy
            // base; the fourth (i == 3) speaks.
            if (iGTime == 5)
            {
                for (int i = 0; i < 5; i++)
                {
                    BeUnit kUnit = BeMain.KLogicMain.ActCreateUnit("UD20", iPlayerBasePosX, iPlayerBasePosZ - 200 + 100 * i, 0, 0, 1, -1, 1);
                    kUnit.ActAttackPosition(iEnemyBasePosX, iEnemyBasePosZ);
                    if (i == 3)
                    {
                        BeMain.KIClientMain.AddUnitPop(kUnit.ActGetUnitID(), "我们需要增援", "Origin Ref", 0.25f, 5000);
                    }
                }
            }

            if (iGTime == 22)
            {
                for (int i = 0; i < 5; i++)
                {
                    BeMain.KLogicMain.ActCreateUnit("UC96", iPlayerBasePosX, iPlayerBasePosZ - 200 + 100 * i, 0, 0, 1, -1, 1).ActAttackPosition(iEnemyBasePosX, iEnemyBasePosZ);
                }
            }

            // Five seconds after turn 1. SetLastTimeVec seeds the camera start before the
            // per-second follow below uses it. The ten soldiers form a diagonal from (1731, 4536)
            // with steps of 30 in x and 75 in z.
            if (iTurn1Time + 5 == iGTime)
            {
                kHero1 = BeMain.KLogicMain.KUnitMgr.CreateUnit(iHero1ID, iPlayerBasePosX + 400, iPlayerBasePosZ + 100, 0, 1, 10, 1);
                kHero1.SetUnitMoveTargetPos(iEnemyBasePosX, iEnemyBasePosZ);
                kHero1.ActSetUnitInvincible(true);
                BeMain.KIClientMain.AddUnitPop(kHero1.ActGetUnitID(), "枪出如龙", "Origin Ref", 0.4f, 5000);
                BeMain.KLogicMain.KEffectMgr.AddEffect(kHero1.KAttr.iPosX, kHero1.KAttr.iPosY, kHero1.KAttr.iPosZ, kHero1, "Ruchang02", 3000);
                SetLastTimeVec();
                for (int i = 0; i < 10; i++)
                {
                    var soldir = BeMain.KLogicMain.ActCreateUnit("UC95", iPlayerBasePosX - 100 + 30 * i, iPlayerBasePosZ - 350 + 75 * i, Math.PI, 0, 1, -1, 1);
                    soldir.ActAttackPosition(iEnemyBasePosX, iEnemyBasePosZ);
                    if (i == 3)
                    {
                        BeMain.KIClientMain.AddUnitPop(soldir.ActGetUnitID(), "吃，吃掉坏蛋", "Origin Ref", 0.25f, 5000);
                    }
                }
            }

            // Ten seconds after turn 1, the second hero and ten "UB06" units use the same diagonal
            // layout.
            if (iTurn1Time + 10 == iGTime)
            {
                kHero2 = BeMain.KLogicMain.KUnitMgr.CreateUnit(iHero2ID, iPlayerBasePosX + 300, iPlayerBasePosZ - 300, 0, 1, 10, 1);
                kHero2.SetUnitMoveTargetPos(iEnemyBasePosX, iEnemyBasePosZ);
                kHero2.ActSetUnitInvincible(true);

                for (int i = 0; i < 10; i++)
                {
                    BeMain.KLogicMain.ActCreateUnit("UB06", iPlayerBasePosX - 100 + 30 * i, iPlayerBasePosZ - 350 + 75 * i, Math.PI, 0, 1, -1, 1).ActAttackPosition(iEnemyBasePosX, iEnemyBasePosZ);
                }
            }

            // Runs every second once hero 1 exists, panning from the last target to the hero's
            // current x. The x is divided by 100 in integers, so 4250 becomes 42.
            if (kHero1 != null)
            {
                BeMain.KIClientMain.CameraMove(m_LastTimeVec,
                   new Vector3(kHero1.KAttr.iPosX / 100, iHeroY, iHeroZ), 1.0f);
                SetLastTimeVec();
            }


            // Runs once, three seconds after the first building death, using the unit that
            // OnUnitDead stored.
            if (iCreatShouhushouTime == iGTime)
            {
                CreateShouHuShou(kShouHuShou);
            }
        }

        private void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit,int iSkillTypeID)
        {
            // Only the first dead unit of race U_Building is recorded; isCreate blocks later ones.
            if (kDeadUnit.KAttr.uUnitRace == UnitRaceType.U_Building && isCreate == false)
            {
                isCreate = true;
                kShouHuShou = kDeadUnit;
                iCreatShouhushouTime = iGTime + 3;
            }

            if (kDeadUnit.ActGetUnitID() == iEnemySoldierID)
            {
                BeMain.KIClientMain.ClearUnitPop();
                BeMain.KLogicMain.SetSoliderPos(iPlayerBasePosX + 300, iPlayerBasePosZ, iEnemyBasePosX, iEnemyBasePosZ, true);

                FreeList oAllPlayerUnitList = BeMain.KLogicMain.GetAllUnitList();
                int iListUnitCount = oAllPlayerUnitList.Count;
                for (int i = 0; i < iListUnitCount; i++)
                {
                    BeUnit kUnit = (BeUnit)(oAllPlayerUnitList[i].v);
                    if (kUnit == null)
                    {
                        continue;
                    }

                    if (kUnit.KAttr.uUnitRace != UnitRaceType.U_Building && kUnit.ActGetUnitBelong() == 0)
                    {
                        kUnit.ActAttackPosition(iEnemyBasePosX, iEnemyBasePosZ);
                    }
                }
            }
        }

        public void OnTurnUp(int iCurTurn)
        {
            switch (iCurTurn)
            {
                case 1:
                    {
                        // Records the turn-1 second that the hero timers count from.
                        iTurn1Time = iGTime;
                        for (int i = 0; i < 10; i++)
                        {
                            // x is 7594 - 100 * (i / 5) and z is 4886 + 50 * (i % 5), so ten units
                            // form two columns of five and fifteen form three columns.
                            BeMain.KLogicMain.ActCreateUnit("UC99", iEnemyBasePosX - 100 * (i / 5), iEnemyBasePosZ + 50 * (i % 5), Math.PI, 1, 1, -1, 1).ActAttackPosition(iPlayerBasePosX, iPlayerBasePosZ);
                        }
                    }
                    break;
                case 2:
                    {
                        for (int i = 0; i < 5; i++)
                        {
                            var soldir = BeMain.KLogicMain.ActCreateUnit("UC95", iPlayerBasePosX, iPlayerBasePosZ - 200 + 75 * i, Math.PI, 0, 1, -1, 1);
                            soldir.ActAttackPosition(iEnemyBasePosX, iEnemyBasePosZ);
                        }
                        for (int i = 0; i < 15; i++)
                        {
                            BeMain.KLogicMain.ActCreateUnit("UC99", iEnemyBasePosX - 100 * (i / 5), iEnemyBasePosZ + 50 * (i % 5), Math.PI, 1, 1, -1, 1).ActAttackPosition(iPlayerBasePosX, iPlayerBasePosZ);
                        }
                    }
                    break;
                case 3:
                    break;
            }

        }

        private void CreateShouHuShou(BeUnit kUnit)
        {
            // The new unit takes the dead building's position and camp, with the building level
            // read from the barrier table entry for m_uBarrierID.
            BeUnit kBattleUnit = BeMain.KLogicMain.ActCreateUnit(BeSupport.IDStrToInt("UZ06"), kUnit.KAttr.iPosX, kUnit.KAttr.iPosY, Math.PI,
                kUnit.KAttr.ICamp, StaticData.KBarrierTableInfo.Get(m_uBarrierID).iBuildingLevel, -1, 1);

            BeMain.KIClientMain.AddUnitPop(kBattleUnit.ActGetUnitID(), "哈哈哈！！！", "Origin Ref", 0.4f, 5000000);
            // Applies a damage-append buffer with the values shown to the new unit.
            kBattleUnit.ActAddBufferAppend(BeBufferPropType.BBA_DAMAGE_APPEND, 180000, -100, false);

        }

        private void SetLastTimeVec()
        {
            // iPosX / 100 is integer division before assignment, so the fraction is dropped,
            // matching the follow target in OnSecondEvent.
            m_LastTimeVec.x = kHero1.KAttr.iPosX / 100;
            m_LastTimeVec.y = iHeroY;
            m_LastTimeVec.z = iHeroZ;
        }


    }
}
