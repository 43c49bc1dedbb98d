/*
 * Runs a timed map that keeps six "UD15" slots and six "UB04" slots filled with units at random
 * points inside fixed rectangles, and judges the result once the wave counter passes six. InitMap
 * attaches four engine handlers and DestroyMap detaches them. OnGameBegin sets timing, magic and
 * star goals. OnSecondEvent advances the second counter iGTime, which drives the waves, per-slot
 * respawns, arming and proximity damage, civilian escapes and the final check. OnUnitDead finds
 * the dead unit's slot by the ID kept in iBombID or iCivilianID, schedules that slot's respawn
 * through its born-time entry, and updates the star counters.
 */
using System.Collections.Generic;
namespace Logic
{
    public class Funny_Map_04 : BeBaseMap
    {
        /// <summary>
        /// These four timing constants are handed to the engine in OnGameBegin, and iWaitTime also
        /// seeds iNextWaveTime, so changing them moves both the engine's turns and this class's own
        /// wave ticks.
        /// </summary>
        static readonly int iWaitTime = 5;
        static readonly int iWaveTime = 10;
        static readonly int iMaxWave = 6;
        static readonly int iMagicID = 5;
        static readonly int iSkillID = 107;
        /// <summary>
        /// Next wave boundary in seconds; a wave fires one second before it. With the defaults it
        /// starts at 5, so the first wave fires at iGTime 4 and sets this to 4 + 10 + 1 = 15, and
        /// the next fires at 14, giving ticks at 4, 14, 24 and so on.
        /// </summary>
        private int iNextWaveTime = 0;
        /// <summary>
        /// Loop bound for the per-second slot pass, which walks the bomb arrays and the civilian
        /// arrays with the same index.
        /// </summary>
        private int iBombNum = 6;
        private BeUnit[]   uBomb = new BeUnit[6];
        private long[] iBombID = new long[6];
        private int[] iBombDiedTime = new int[6];
        /// <summary>
        /// Second at which each bomb slot respawns. The zero defaults never match, because iGTime
        /// is already at least 1 when it is compared.
        /// </summary>
        private int[] iBombBornTime = new int[6];
        /// <summary>
        /// Arming countdown per slot: set to 3 on spawn and decremented each second while the slot
        /// is alive; reaching zero sets bBombSet.
        /// </summary>
        private int[] iBombShowTime = new int[6];
        /// <summary>
        /// Marks a slot whose unit has died or gone off. It stops the countdown and the damage
        /// check until the slot respawns.
        /// </summary>
        private bool[] bBombDied = new bool[6];
        private bool[] bBombSet = new bool[6];
        /// <summary>
        /// Counted only in OnUnitDead, and only until bStar0 latches; the end-of-game check
        /// compares it with 20.
        /// </summary>
        private int iBombDiedNum = 0;
        private int iBombX1 = 5888;
        private int iBombX2 = 7125;
        private int iBombY1 = 4563;
        private int iBombY2 = 5385;

        private int iCivilianPosX1 = 4590;
        private int iCivilianPosX2 = 5170;
        private int iCivilianPosY1 = 4680;
        private int iCivilianPosY2 = 5393;

        private int iFinalPosX = 8273;
        private int iFinalPosY = 4950;

        private int iCivilianDiedNum = 0;
        /// <summary>
        /// Civilians removed after crossing the escape line; it drives star 1 toward 15.
        /// </summary>
        private int iCivilianRunNum = 0;
 
        private long[] iCivilianID = new long[7];
        /// <summary>
        /// Respawn second per civilian slot. Like iBombBornTime, a zero entry never fires.
        /// </summary>
        private int[] iCivilianBornTime = new int[7];
        private BeUnit[] uCivilian = new BeUnit[6];

        private int iCivilianNum = 6;

        /// <summary>
        /// Seconds elapsed, incremented first in every OnSecondEvent call, so it is 1 on the first
        /// call.
        /// </summary>
        private int iGTime = 0;

        private int iTurnNow = 0;

        /// <summary>
        /// Latches once 20 bomb deaths are counted, so later deaths no longer touch star 0.
        /// </summary>
        private bool bStar0 = false;

        public override void InitMap()
        {
            // Each += here is paired with a -= in DestroyMap; without that pairing the handlers
            // would stay on the static delegates after the map ends.
            DelegateMethod.kDelegateGameBegin += OnGameBegin;
            DelegateMethod.kDelegateOnTurn += OnTurnUp;
            DelegateMethod.kDelegateUnitDead += OnUnitDead;
            DelegateMethod.kDelegateSecondEvent += OnSecondEvent;
        }

        public override void DestroyMap()
        {
            DelegateMethod.kDelegateGameBegin -= OnGameBegin;
            DelegateMethod.kDelegateOnTurn -= OnTurnUp;
            DelegateMethod.kDelegateUnitDead -= OnUnitDead;
            DelegateMethod.kDelegateSecondEvent -= OnSecondEvent;
        }

        private void OnGameBegin()
        {
            BeMain.KLogicMain.ActSetStartWaitTime(iWaitTime);
            BeMain.KLogicMain.ActSetTurnTime(iWaveTime);
            BeMain.KLogicMain.ActSetMaxTurn(iMaxWave);
            BeMain.KLogicMain.ActSetFinalBattleOn(false);
            BeMain.KLogicMain.ActSetInitMoney(0);
            // The same magic ID and arguments go to both the logic side and the client UI, so the
            // two stay in step.
            BeMain.KLogicMain.ActSetMagicTypeID(iMagicID, 1, 0);
            BeMain.KIClientUIInteractiveEx.SetFinalTurnCamerPo(true);
            BeMain.KIClientUIInteractiveEx.SetGameMaigc(iMagicID, 1, 0);
            BeMain.KIClientUIInteractiveEx.SeGameArmCardVisible(false);
            BeMain.KIClientUIInteractiveEx.SeGameHeroButtonVisible(false);
            BeMain.KLogicMain.ActCreateUnit("UD09", 4181, 5000, 0, 0, 1, -1, 1);
            BeMain.KLogicMain.ActCreateUnit("UY05", 8650, 4892, -0.523f, 0, 1, -1, 1);
            // Seeds the wave clock so that the first wave, which spawns all slots, fires at iGTime
            // == iWaitTime - 1.
            iNextWaveTime = iWaitTime;
            // Initial star goals: star 0 tracks bomb deaths out of 20, star 1 escapes out of 15
            // and star 2 civilian deaths out of 10. These denominators must match the ones used in
            // later updates.
            BeMain.KLogicMain.ActSetStarActive(0, 0, 20);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 15);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 10);
          
        }

        private void OnSecondEvent()
        {
            iGTime++;
            // Exact equality works because iGTime rises by exactly one per call. Setting the next
            // boundary to iGTime + iWaveTime + 1 keeps ticks iWaveTime seconds apart.
            if (iGTime == iNextWaveTime - 1)
            {
                iTurnNow++;
                iNextWaveTime = iGTime + iWaveTime + 1;

                // Only the first wave creates units. After that, slots refill themselves through
                // their born-time entries.
                if (iTurnNow == 1)
                {
                    CreateUnit(iBombX1, iBombX2, iBombY1, iBombY2, "UD15", iBombNum, iBombID, uBomb);
                    CreateUnit(iCivilianPosX1, iCivilianPosX2, iCivilianPosY1, iCivilianPosY2, "UB04", iCivilianNum, iCivilianID, uCivilian);
                }

                // With the defaults this runs at the seventh tick (iGTime 64) and is evaluated
                // once, because SetMapGameWin or SetMapGameLose sets BMapGameOver. Win needs 20
                // counted bomb deaths. In both branches star 2 is granted when civilian deaths are
                // 10 or fewer.
                if (iTurnNow > 6)
                {
                    if (!BMapGameOver)
                    {
                        if (iBombDiedNum >= 20)
                        {
                            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);

                            if (iCivilianDiedNum <= 10)
                            {
                                BeMain.KLogicMain.ActSetStarActive(2, -1, -1);
                            }

                            SetMapGameWin();
                            BeMain.KLogicMain.ActSetGameWin(0);
                        }
                        else
                        {
                            // On a loss, star 0 is left showing partial progress rather than being
                            // marked complete with -1, -1.
                            BeMain.KLogicMain.ActSetStarActive(0, iBombDiedNum, 20);


                            if (iCivilianDiedNum <= 10)
                            {
                                BeMain.KLogicMain.ActSetStarActive(2, -1, -1);
                            }

                            //GameFail
                            SetMapGameLose();
                            BeMain.KLogicMain.ActSetGameFail(0);
                        }
                    }
                }
              
                
            }

           
            // All per-slot work stops once the map is over.
            if (!BMapGameOver)
            {
                for (int i = 0; i < iBombNum; i++) 
                {
                    if (!bBombDied[i])
                    {
                        // With the countdown set to 3 at spawn, it reaches 0 on the third second
                        // after spawning, and only then can the slot deal damage.
                        iBombShowTime[i] --;
                        if (uBomb[i] != null)
                        { BeMain.KLogicMain.KEffectMgr.AddEffect(uBomb[i].KAttr.iPosX, uBomb[i].KAttr.iPosY, 0, uBomb[i], "MA02_missile02", 1000); }
                        if (iBombShowTime[i] == 0)
                        { bBombSet[i] = true; }
                    }
            
            // Respawns a bomb slot at a new random point in the bomb rectangle. The countdown is
            // reset to 3 and bBombSet is cleared so the new unit is not armed at once.
            if(iGTime == iBombBornTime[i])
            {
                int x = 0;
                int y = 0;

                x = BeMain.KLogicMain.ActGetRandNum(iBombX1, iBombX2);
                y = BeMain.KLogicMain.ActGetRandNum(iBombY1, iBombY2);
                uBomb[i] = BeMain.KLogicMain.ActCreateUnit("UD15", x, y, 4.71f, 1, 1, -1, 1);
                iBombShowTime[i] = 3;
                bBombSet[i] = false;
                BeMain.KLogicMain.KEffectMgr.AddEffect(x, y, 0, uBomb[i], "MA02_missile02", 1000);
                iBombID[i] = uBomb[i].ActGetUnitID();
                uBomb[i].ActSetUnitCanNotAttack(true);
                bBombDied[i] = false;
            }

            // Respawns a civilian slot and sends it toward iFinalPosX while keeping its own y.
            if(iGTime == iCivilianBornTime[i])
            {
                int x = 0;
                int y = 0;
                x = BeMain.KLogicMain.ActGetRandNum(iCivilianPosX1, iCivilianPosX2);
                y = BeMain.KLogicMain.ActGetRandNum(iCivilianPosY1, iCivilianPosY2);
                uCivilian[i] = BeMain.KLogicMain.ActCreateUnit("UB04", x, y, 0, 0, 1, -1, 1);
                iCivilianID[i] = uCivilian[i].ActGetUnitID();
                uCivilian[i].ActSetUnitCanNotAttack(true);
                uCivilian[i].ActAttackPosition(iFinalPosX, y);
            }

            // A civilian at x 7873 or beyond is deleted and counted as escaped, and its slot
            // refills two seconds later.
            if(uCivilian[i] != null && uCivilian[i].KAttr.iPosX >= 7873)
            {
                    BeMain.KLogicMain.ActDelUnit(iCivilianID[i]);
                    iCivilianBornTime[i] = iGTime + 2;
                    uCivilian[i] = null;
                    iCivilianID[i] = 0;
                    iCivilianRunNum++;
                    // Star 1 shows progress while below 15. At exactly 15 it is updated once more
                    // and then marked complete with -1, -1; past 15 it is not touched.
                    if (iCivilianRunNum < 15)
                    {
                        BeMain.KLogicMain.ActSetStarActive(1, iCivilianRunNum, 15);
                    }
                    else if (iCivilianRunNum == 15)
                    {
                        BeMain.KLogicMain.ActSetStarActive(1, iCivilianRunNum, 15);
                        BeMain.KLogicMain.ActSetStarActive(1, -1, -1);
                    }
            }

            if(!bBombDied[i])
            {

            // An armed, live slot damages every unit of belong 0 within 200 of it by 1500. If any
            // such unit was hit, the slot is flagged died, its unit is deleted and it respawns
            // three seconds later.
            if (bBombSet[i])
            {
                if (uBomb[i] != null)
                {
                    List<BeUnit> kSearchList = BeSkill.FindEnemyUnitAtUnit(uBomb[i], 200, true, true, true);
                    int iKUnitCount = kSearchList.Count;
                    for (int j = 0; j < iKUnitCount; j++)
                    {
                        BeUnit kSearchUnit = kSearchList[j];
                        // Only units with belong 0 are hit; others in the search result are
                        // skipped.
                        if (kSearchUnit.ActGetUnitBelong() == 0)
                        {
                            kSearchUnit.OnBeDamaged(1500, uBomb[i]);
                            
                            if (!bBombDied[i])
                            {
                                bBombDied[i] = true;
                            }
                        }
                    }
                    if (bBombDied[i])
                    {
                        BeMain.KLogicMain.KEffectMgr.AddEffect(uBomb[i].KAttr.iPosX, uBomb[i].KAttr.iPosY, 0, uBomb[i], "UB08_hit02", 1500);
                        BeMain.KLogicMain.ActDelUnit(iBombID[i]);
                        iBombBornTime[i] = iGTime + 3;
                    }
                }
            }
            }

            }




            }

        }

        public void OnTurnUp(int iCurTurn)
        {
        }

        private void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit,int iSkillTypeID)
        {
            
            // Accepts three type IDs, but a death counts only when its unit ID matches a stored
            // slot ID.
            if (kDeadUnit.ActGetUnitTypeID() == BeSupport.IDStrToInt("UD15") || kDeadUnit.ActGetUnitTypeID() == BeSupport.IDStrToInt("UD16") || kDeadUnit.ActGetUnitTypeID() == BeSupport.IDStrToInt("UD17"))
            {
                long iUnitID = kDeadUnit.ActGetUnitID();
                for (int i = 0; i < 6; i++)
                {
                    if (iUnitID == iBombID[i])
                    {
                        iBombBornTime[i] = iGTime + 3;
                        // Clearing the stored ID means the same unit cannot match this slot a
                        // second time.
                        iBombID[i] = 0;
                        bBombDied[i] = true;
                        if (bStar0 == false)
                        {
                            iBombDiedNum++;
                            BeMain.KLogicMain.ActSetStarActive(0, iBombDiedNum, 20);
                            if (iBombDiedNum >= 20)
                            {
                                bStar0 = true;
                                // Once 20 is reached, star 0 is marked with -1 and the bStar0
                                // latch stops further counting.
                                BeMain.KLogicMain.ActSetStarActive(0, -1, 20);
                            }
                        }
                        break;
                    }
                }
            }
            //平民死时
            if (kDeadUnit.ActGetUnitTypeID() == BeSupport.IDStrToInt("UB04"))
            {
                // A matching civilian death plays a hit effect, refills the slot two seconds later
                // and pushes star 2 progress as deaths out of 10.
                long iUnitID = kDeadUnit.ActGetUnitID();
                for (int i = 0; i < 6; i++)
                {
                    if (iUnitID == iCivilianID[i])
                    {
                        BeMain.KLogicMain.KEffectMgr.AddEffect(kDeadUnit.KAttr.iPosX, kDeadUnit.KAttr.iPosY, 0, kDeadUnit, "UB08_hit02", 1500);
                        iCivilianBornTime[i] = iGTime + 2;
                        iCivilianID[i] = 0;
                        iCivilianDiedNum++;
                        BeMain.KLogicMain.ActSetStarActive(2, iCivilianDiedNum, 10);
                        break;
                    }
                }
            }
        
        }

        /// <summary>
        /// Fills iNum slots at random points in the given rectangle. Only "UD15" and "UB04" create
        /// anything. Bombs start with a countdown of 3 and bBombSet false, so OnSecondEvent arms
        /// them; civilians are sent to iFinalPosX along their spawn y.
        /// </summary>
        private void CreateUnit(int iPosX1, int iPosX2, int iPosY1, int iPosY2, string str, int iNum, long[] ID, BeUnit[] unit)
        {
            int iPosX = 0, iPosY = 0;
            for (int i = 0; i < iNum; i++)
            {
                iPosX = BeMain.KLogicMain.ActGetRandNum(iPosX1, iPosX2);
                iPosY = BeMain.KLogicMain.ActGetRandNum(iPosY1, iPosY2);
                if (str == "UD15")
                {
                    BeMain.KLogicMain.KEffectMgr.AddEffect(iPosX, iPosY, 0, unit[i], "MA02_missile02", iBombShowTime[i] * 1000);
                    unit[i] = BeMain.KLogicMain.ActCreateUnit("UD15", iPosX, iPosY, 4.71f, 1, 1, -1, 1);
                    iBombShowTime[i] = 3;
                    ID[i] = unit[i].ActGetUnitID();
                    unit[i].ActSetUnitCanNotAttack(true);
                }

                if (str == "UB04")
                {
                    unit[i] = BeMain.KLogicMain.ActCreateUnit(str, iPosX, iPosY, 0, 0, 1, -1, 1);
                    ID[i] = unit[i].ActGetUnitID();
                    unit[i].ActSetUnitCanNotAttack(true);
                    unit[i].ActAttackPosition(iFinalPosX, iPosY);
                }
            }

        }
    }

}
