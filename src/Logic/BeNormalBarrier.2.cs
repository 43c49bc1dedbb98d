/*
 * Holds BarrierPubFunc, static helpers for enemy level, button visibility and turn settings, and
 * BeBarrier, a stage whose robot army is read from a per-turn table. BeBarrier loads that table in
 * InitMap. Each turn, OnTurnUp spawns the turn's rows through AddArmy, which binds each new unit
 * type to one of eight robot card slots in m_kArmysIndex. GetNextTurnArmy and GetNextTurnArmyCount
 * preview turn iCurrentTurn + 1 by merging the next player's cards with that turn's rows,
 * numbering unseen types from the current slot count as AddArmy does. Destroying UZ00 awards stars
 * by how early it fell.
 */
namespace Logic
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class BarrierPubFunc
    {
        /// <summary>
        /// Raises iLevel to the highest of itself and the five levels from
        /// ActGetUnitLevelByIndex(0, 0..4), then keeps four fifths using integer division. For
        /// example, iLevel 3 with levels {5, 7, 2, 6, 4} gives 7, then 28 / 5 = 5.
        /// </summary>
        public static void SetEnemyLevel(ref int iLevel)
        {
            int num = 0;
            for (int i = 0; i < 5; i++)
            {
                num = BeMain.KLogicMain.ActGetUnitLevelByIndex(0, i);
                if (iLevel < num)
                {
                    iLevel = num;
                }
            }
            iLevel = (iLevel * 4) / 5;
        }

        /// <summary>
        /// Every flag defaults to false, so a call with no arguments passes false to all six
        /// setters.
        /// </summary>
        public static void SetBarrierBtnVisible(bool bArmCardVisible = false, bool bGameAssistVisible = false, bool bGameScienceVisible = false, bool bCameraFollowVisible = false, bool bHeroButtonVisible = false, bool bSuperUnitVisible = false)
        {
            BeMain.KIClientUIInteractiveEx.SeGameArmCardVisible(bArmCardVisible);
            BeMain.KIClientUIInteractiveEx.SeGameAssistVisible(bGameAssistVisible);
            BeMain.KIClientUIInteractiveEx.SeGameScienceVisible(bGameScienceVisible);
            BeMain.KIClientUIInteractiveEx.SeGameCameraFollowVisible(bCameraFollowVisible);
            BeMain.KIClientUIInteractiveEx.SeGameHeroButtonVisible(bHeroButtonVisible);
            BeMain.KIClientUIInteractiveEx.SeSuperUnitVisible(bSuperUnitVisible);
        }

        public static void SetBarrierInfo(int iTurnTime, int iStartWaitTime, int iMaxTurn, bool bFinalBattleOn)
        {
            BeMain.KLogicMain.ActSetTurnTime(iTurnTime);
            BeMain.KLogicMain.ActSetStartWaitTime(iStartWaitTime);
            BeMain.KLogicMain.ActSetMaxTurn(iMaxTurn);
            BeMain.KLogicMain.ActSetFinalBattleOn(bFinalBattleOn);
        }

        /// <summary>
        /// Same as the four-argument overload, plus the per-second money.
        /// </summary>
        public static void SetBarrierInfo(int iTurnTime, int iStartWaitTime, int iMaxTurn, bool bFinalBattleOn, int iSecondMoney)
        {
            BeMain.KLogicMain.ActSetTurnTime(iTurnTime);
            BeMain.KLogicMain.ActSetStartWaitTime(iStartWaitTime);
            BeMain.KLogicMain.ActSetMaxTurn(iMaxTurn);
            BeMain.KLogicMain.ActSetFinalBattleOn(bFinalBattleOn);
            BeMain.KLogicMain.SetSecondMoney(iSecondMoney);
        }
    }

    internal class BeBarrier : BeNormalBaseMap
    {
        /// <summary>
        /// Three route points filled in InitMap and handed to camp-0 heroes whenever a hero is
        /// called.
        /// </summary>
        private List<BePoint> kHeroPoint = new List<BePoint>();
        /// <summary>
        /// Maps a unit type ID to its robot card slot. Slots are numbered 0 to 7 in order of first
        /// appearance, and Count is always the next free slot.
        /// </summary>
        private Dictionary<int, int> m_kArmysIndex = new Dictionary<int, int>();
        /// <summary>
        /// Maps a turn number to that turn's rows, loaded for m_uBarrierID in InitMap. When it is
        /// null or a turn has no entry, that turn has no spawns and no preview.
        /// </summary>
        private Dictionary<int, Dictionary<int, Table.BarrierTurn>> m_kTurnsInfo = null;
        /// <summary>
        /// Stays -1 until the first OnTurnUp; the previews read turn iCurrentTurn + 1, so before
        /// any turn they read turn 0.
        /// </summary>
        private int iCurrentTurn = -1;
        private int iEnemyCreatePosA = 0xa8c;
        private int iEnemyCreatePosB = 0x17a2;
        private int iEnemyDropPosA = 0x76c;
        private int iEnemyDropPosB = 0x1ac2;
        private int iGtime = 0;
        /// <summary>
        /// Per-second money applied in InitMap.
        /// </summary>
        private int iSecondMoney = 20;

        private void AddArmy(Table.BarrierTurn kArmy)
        {
            int num = -1;
            // A type that is already bound reuses its slot, and the card keeps the level from that
            // type's first row. A new type takes slot Count, so the first three distinct types get
            // slots 0, 1 and 2.
            if (this.m_kArmysIndex.ContainsKey(kArmy.uUnitID))
            {
                num = this.m_kArmysIndex[kArmy.uUnitID];
            }
            else
            {
                num = this.m_kArmysIndex.Count;
                // With all eight slots bound, a row for a ninth type returns here and spawns
                // nothing.
                if (!(num < 8))
                {
                    return;
                }
                BeMain.KLogicMain.KScriptMethod.SetRobotCard(num, kArmy.uUnitID, kArmy.iUnitLevel);
                // The card is set before the type is recorded, so Count still equals num when the
                // Add runs.
                this.m_kArmysIndex.Add(kArmy.uUnitID, this.m_kArmysIndex.Count);
            }
            // Adds one robot unit for each of iUnitNum; a count of zero or less adds none.
            for (int i = 0; i < kArmy.iUnitNum; i++)
            {
                BeMain.KLogicMain.RobotAddUnit(num);
            }
        }

        public override void DestroyMap()
        {
            DelegateMethod.kDelegateGameBegin -= new DelegateMethod.OnGameBegin(this.OnGameBegin);
            DelegateMethod.kDelegateUnitDead -= new DelegateMethod.OnUnitDead(this.OnUnitDead);
            DelegateMethod.kDelegateOnTurn -= new DelegateMethod.OnTurn(this.OnTurnUp);
            DelegateMethod.kDelegateSecondEvent -= new DelegateMethod.OnSecondEvent(this.OnSecondEvent);
            DelegateMethod.kDelegateOnPlayerCallHero -= new DelegateMethod.OnPlayerCallHero(this.OnPlayerCallHero);
        }

        /// <summary>
        /// Camp 0 gets {0x76c, 0x3e8} until UY01 dies and {450, 0x3e8} after; any camp other than 0
        /// or 1 gets {0, 0}.
        /// </summary>
        internal override int[] GetArmyFactoryPos(int iCamp)
        {
            switch (iCamp)
            {
                case 0:
                    return new int[] { this.iEnemyDropPosA, 0x3e8 };

                case 1:
                    return new int[] { this.iEnemyDropPosB, 0x3e8 };
            }
            return new int[2];
        }

        internal override int[] GetNextTurnArmy(int iCamp)
        {
            // Starts from the card unit types of the player who takes this camp's next turn;
            // unfilled slots stay 0.
            int num = BeMain.KLogicMain.GetNextTurnPlayerIndex(iCamp);
            BePlayerData playerData = BeMain.KLogicMain.GetPlayerData(num);
            int[] numArray = new int[8];
            for (int i = 0; i < playerData.kCards.Length; i++)
            {
                numArray[i] = playerData.kCards[i].iUnitTypeID;
            }
            // Only camps other than 0 get the table preview, and only when the next turn has rows.
            if ((iCamp != 0) && ((this.m_kTurnsInfo != null) && this.m_kTurnsInfo.ContainsKey(this.iCurrentTurn + 1)))
            {
                int count = this.m_kArmysIndex.Count;
                foreach (Table.BarrierTurn turn2 in this.m_kTurnsInfo[this.iCurrentTurn + 1].Values)
                {
                    int index = -1;
                    // Types that are already bound are skipped, so their slot keeps whatever the
                    // player's cards put there.
                    if (this.m_kArmysIndex.ContainsKey(turn2.uUnitID))
                    {
                        index = this.m_kArmysIndex[turn2.uUnitID];
                        continue;
                    }
                    // Unseen types take preview slots numbered from the current Count, in row
                    // order. With two types bound, new types B and C land in slots 2 and 3;
                    // reaching slot 8 stops the loop.
                    int num6 = count++;
                    index = num6;
                    if (!(index < 8))
                    {
                        break;
                    }
                    numArray[index] = turn2.uUnitID;
                }
            }
            return numArray;
        }

        internal override int[] GetNextTurnArmyCount(int iCamp)
        {
            // Uses the same slot layout as GetNextTurnArmy, but the values are unit counts,
            // starting from each card's iCreateUnitNum.
            int num = BeMain.KLogicMain.GetNextTurnPlayerIndex(iCamp);
            BePlayerData playerData = BeMain.KLogicMain.GetPlayerData(num);
            int[] numArray = new int[8];
            for (int i = 0; i < playerData.kCards.Length; i++)
            {
                numArray[i] = playerData.kCards[i].iCreateUnitNum;
            }
            if ((iCamp != 0) && ((this.m_kTurnsInfo != null) && this.m_kTurnsInfo.ContainsKey(this.iCurrentTurn + 1)))
            {
                int count = this.m_kArmysIndex.Count;
                foreach (Table.BarrierTurn turn2 in this.m_kTurnsInfo[this.iCurrentTurn + 1].Values)
                {
                    int index = -1;
                    // Known types are not skipped here; their row count is added to their bound
                    // slot. For example, counts {3, 2, 0, …} with a known type in slot 0 at 4 and
                    // a new type at 5 give {7, 2, 5, …}.
                    if (this.m_kArmysIndex.ContainsKey(turn2.uUnitID))
                    {
                        index = this.m_kArmysIndex[turn2.uUnitID];
                    }
                    else
                    {
                        int num6 = count++;
                        index = num6;
                        if (!(index < 8))
                        {
                            break;
                        }
                    }
                    numArray[index] += turn2.iUnitNum;
                }
            }
            return numArray;
        }

        public override void InitMap()
        {
            BeMain.KLogicMain.SetSecondMoney(this.iSecondMoney);
            DelegateMethod.kDelegateGameBegin += new DelegateMethod.OnGameBegin(this.OnGameBegin);
            DelegateMethod.kDelegateUnitDead += new DelegateMethod.OnUnitDead(this.OnUnitDead);
            DelegateMethod.kDelegateOnTurn += new DelegateMethod.OnTurn(this.OnTurnUp);
            DelegateMethod.kDelegateSecondEvent += new DelegateMethod.OnSecondEvent(this.OnSecondEvent);
            DelegateMethod.kDelegateOnPlayerCallHero += new DelegateMethod.OnPlayerCallHero(this.OnPlayerCallHero);
            // The three points are appended in this order and passed as one route.
            this.kHeroPoint.Add(new BePoint(0x1874, 0x3e8));
            this.kHeroPoint.Add(new BePoint(0x1abc, 0x3e8));
            this.kHeroPoint.Add(new BePoint(0x1e52, 0x3e8));
            // The turn table is read once here, and OnTurnUp and both previews check it for null
            // before use.
            this.m_kTurnsInfo = StaticData.KBarrierTurnTableInfo.Get(this.m_uBarrierID);
        }

        public override void LeftBuildAdd()
        {
            this.m_LeftBuildLt = new List<BuildCreat>();
            // The third argument of each entry names the next entry's type, chaining UY03, UY01,
            // UY04, UY02, then the base UY00, which ends the chain with 0.
            this.m_LeftBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UY03"), BUILDTYPE.HEADMOST_BUILD, BeSupport.IDStrToInt("UY01")));
            this.m_LeftBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UY01"), BUILDTYPE.NORMAL_BUILD, BeSupport.IDStrToInt("UY04")));
            this.m_LeftBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UY04"), BUILDTYPE.SHOUHUSHOU_BUILD, BeSupport.IDStrToInt("UY02")));
            this.m_LeftBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UY02"), BUILDTYPE.NORMAL_BUILD, BeSupport.IDStrToInt("UY00")));
            this.m_LeftBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UY00"), BUILDTYPE.BASE_BUILD, 0));
        }

        private void OnGameBegin()
        {
            int iBuildingLevel = StaticData.KBarrierTableInfo.Get(this.m_uBarrierID).iBuildingLevel;
            this.InitAllBuild();
            BeMain.KLogicMain.SetSoliderBornPos(this.iEnemyCreatePosA, 0x3e8, this.iEnemyCreatePosB, 0x3e8);
            BeMain.KLogicMain.SetSoliderAttackPos(450, 0x3e8, 0x206c, 0x3e8);
            BeMain.KIClientMain.SetMainCameraPosition(new Vector3((float) 30f, (float) 23f, (float) -17f), 0);
            BeMain.KIClientMain.SetMainCameraPosition(new Vector3((float) 60f, (float) 23f, (float) -17f), 1);
            BeMain.KLogicMain.AddHeroOnStart(0x578);
            BeMain.KLogicMain.ActSetInitMoney(400);
            // Turn time 180, start wait 6, max turn 1 and final battle on are applied after the
            // buildings and positions are set.
            BarrierPubFunc.SetBarrierInfo(180, 6, 1, true);
            // All three star slots are set with 0 at game begin; OnUnitDead sets them with -1 when
            // UZ00 dies.
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(2, 0, -1);
        }

        private void OnPlayerCallHero(int iPlayerIndex, int iHeroTypeID)
        {
            // Every slot of the full unit list is checked, so all camp-0 heroes get the route, not
            // only the one just called. Slots whose object is null are skipped.
            FreeList allUnitList = BeMain.KLogicMain.GetAllUnitList();
            int count = ((List<ObjSlot>) allUnitList).Count;
            for (int i = 0; i < count; i++)
            {
                BeUnit v = (BeUnit) allUnitList[i].v;
                if ((v != null) && ((v.KAttr.uUnitRace == UnitRaceType.U_Hero) && (v.KAttr.ICamp == 0)))
                {
                    v.SetUnitRoadPoint(this.kHeroPoint);
                }
            }
        }

        private void OnSecondEvent()
        {
            this.iGtime++;
            this.OnMapGameOver(5, 0f, MapGameOverMsgType.success_destroy_enemy_base, MapGameOverMsgType.failed_finish_game_target_point);
            if (BeMain.KLogicMain.ActGetFinalBattleOn() && UnitEvent.CheckOnlyBase())
            {
                // Checked each tick after OnMapGameOver: when the final-battle flag is on and
                // UnitEvent.CheckOnlyBase returns true, ActSetGameFail(0) is called.
                BeMain.KLogicMain.ActSetGameFail(0);
            }
        }

        public void OnTurnUp(int iCurTurn)
        {
            // The turn is stored before spawning, so the previews, which read the following turn,
            // stay one turn ahead.
            this.iCurrentTurn = iCurTurn;
            if ((this.m_kTurnsInfo != null) && this.m_kTurnsInfo.ContainsKey(iCurTurn))
            {
                // Rows spawn in the inner dictionary's enumeration order, which decides which new
                // types get the lower slots.
                foreach (Table.BarrierTurn turn in this.m_kTurnsInfo[iCurTurn].Values)
                {
                    this.AddArmy(turn);
                }
            }
        }

        private void OnUnitDead(BeUnit kUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            int iBuildingLevel;
            if (kUnit.KAttr.iUnitTypeID == BeSupport.IDStrToInt("UY01"))
            {
                // The second argument to CreateShouHuShou is the barrier table's iBuildingLevel
                // for this stage. Both born positions are resent because the call takes both
                // camps.
                iBuildingLevel = StaticData.KBarrierTableInfo.Get(this.m_uBarrierID).iBuildingLevel;
                UnitDeath.CreateShouHuShou(kUnit, iBuildingLevel);
                this.iEnemyCreatePosA = 0x514;
                this.iEnemyDropPosA = 450;
                BeMain.KLogicMain.SetSoliderBornPos(this.iEnemyCreatePosA, 0x3e8, this.iEnemyCreatePosB, 0x3e8);
            }
            if (kUnit.KAttr.iUnitTypeID == BeSupport.IDStrToInt("UZ01"))
            {
                iBuildingLevel = StaticData.KBarrierTableInfo.Get(this.m_uBarrierID).iBuildingLevel;
                UnitDeath.CreateShouHuShou(kUnit, iBuildingLevel);
                this.iEnemyCreatePosB = 0x1d7e;
                this.iEnemyDropPosB = 0x206c;
                BeMain.KLogicMain.SetSoliderBornPos(this.iEnemyCreatePosA, 0x3e8, this.iEnemyCreatePosB, 0x3e8);
            }
            UnitDeath.DeathUnitToSetInvincible(kUnit, ref this.m_LeftBuildLt, ref this.m_RightBuildLt);
            // UY00 dying always loses; the UZ00 branch is checked only otherwise.
            if (kUnit.KAttr.iUnitTypeID == BeSupport.IDStrToInt("UY00"))
            {
                this.SetMapGameLose();
                this.iGameEndTime = this.iGtime;
            }
            else if (kUnit.KAttr.iUnitTypeID == BeSupport.IDStrToInt("UZ00"))
            {
                // Stars depend on the turn when UZ00 dies. ICurTurn 3 sets slots 2, 1 and 0; 6
                // sets 1 and 0; 9 sets only 0. Slot 0 is set on every win.
                if (BeMain.KLogicMain.ICurTurn < 5)
                {
                    BeMain.KLogicMain.ActSetStarActive(2, -1, -1);
                }
                if (BeMain.KLogicMain.ICurTurn < 8)
                {
                    BeMain.KLogicMain.ActSetStarActive(1, -1, -1);
                }
                BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
                this.SetMapGameWin();
                this.iGameEndTime = this.iGtime;
            }
        }

        public override void RightBuildAdd()
        {
            this.m_RightBuildLt = new List<BuildCreat>();
            // Mirrors the left chain with UZ IDs: UZ03, UZ01, UZ04, UZ02, UZ00.
            this.m_RightBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UZ03"), BUILDTYPE.HEADMOST_BUILD, BeSupport.IDStrToInt("UZ01")));
            this.m_RightBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UZ01"), BUILDTYPE.NORMAL_BUILD, BeSupport.IDStrToInt("UZ04")));
            this.m_RightBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UZ04"), BUILDTYPE.SHOUHUSHOU_BUILD, BeSupport.IDStrToInt("UZ02")));
            this.m_RightBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UZ02"), BUILDTYPE.NORMAL_BUILD, BeSupport.IDStrToInt("UZ00")));
            this.m_RightBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UZ00"), BUILDTYPE.BASE_BUILD, 0));
        }
    }
}
