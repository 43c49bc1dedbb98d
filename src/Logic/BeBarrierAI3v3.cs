/*
 * Runs a three-versus-three lane map: players 0–2 form camp 0 and players 3–5 form camp 1. InitMap
 * sets per-second money and a one-turn limit, then subscribes the game-begin, unit-death,
 * per-second and turn handlers; DestroyMap removes them. Each turn, OnTurn picks the next seat in
 * each camp whose state flag is true and makes that player the camp's current fighter. A UY01 or
 * UZ01 death pays all three players of the killer's camp and moves the dead unit's camp spawn and
 * drop positions. A base death ends the match.
 */
namespace Logic
{
    using System.Collections.Generic;
    using UnityEngine;

    internal class BeBarrierAI3v3 : BeNormalBaseMap
    {
        /// <summary>
        /// One flag per seat in each camp; OnTurn only gives the turn to seats whose flag is true.
        /// </summary>
        private bool[] bAcampState = new bool[] { true, true, true };
        private bool[] bBcampState = new bool[] { true, true, true };
        /// <summary>
        /// Seat cursors for the next turn, kept in 0..2 by the modulo in OnTurn.
        /// </summary>
        private int iNowASeat = 0;
        private int iNowBSeat = 0;
        /// <summary>
        /// Reset to zero for both camps in InitMap.
        /// </summary>
        private int[] m_aiNetdeadNum = new int[2];
        private int iEnemyCreatePosA = 0xa8c;
        private int iEnemyCreatePosB = 0x17a2;
        private int iEnemyDropPosA = 0x76c;
        private int iEnemyDropPosB = 0x1ac2;
        private int iGtime = 0;
        private const int iSecondMoney = 50;
        /// <summary>
        /// Six players, three per camp, matching the division by 3 in GetPlayerCamp.
        /// </summary>
        private const int PLAYER_NUM = 6;

        public override void DestroyMap()
        {
            DelegateMethod.kDelegateGameBegin -= new DelegateMethod.OnGameBegin(this.OnGameBegin);
            DelegateMethod.kDelegateUnitDead -= new DelegateMethod.OnUnitDead(this.OnUnitDead);
            DelegateMethod.kDelegateSecondEvent -= new DelegateMethod.OnSecondEvent(this.OnSecondEvent);
            DelegateMethod.kDelegateOnTurn -= new DelegateMethod.OnTurn(this.OnTurn);
        }

        /// <summary>
        /// Integer division puts indices 0–2 in camp 0 and 3–5 in camp 1; for example, player 4
        /// gives camp 1.
        /// </summary>
        public override int GetPlayerCamp(int iPlayerIndex)
        {
            return (iPlayerIndex / 3);
        }

        /// <summary>
        /// Walks forward from iIndex, wrapping after 2, to the first seat whose flag is true. With
        /// flags {true, false, true} and iIndex 1 it returns 2. It returns only once it reaches a
        /// true flag.
        /// </summary>
        private int GetPlayerSeat(bool[] bPlayerStateList, int iIndex)
        {
            while (!bPlayerStateList[iIndex])
            {
                iIndex = (iIndex + 1) % 3;
            }
            return iIndex;
        }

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

        /// <summary>
        /// Cycles through the three seats by turn number and offsets camp 1 by three. Turn 4 gives
        /// player 1 for camp 0 and player 4 for camp 1.
        /// </summary>
        internal override int GetTurnPlayerIndex(int iCamp, int iCurTurn)
        {
            int num = iCurTurn % 3;
            if (iCamp != 0)
            {
                return (num + 3);
            }
            return num;
        }

        public override void InitMap()
        {
            BeMain.KLogicMain.SetSecondMoney(50);
            DelegateMethod.kDelegateGameBegin += new DelegateMethod.OnGameBegin(this.OnGameBegin);
            DelegateMethod.kDelegateUnitDead += new DelegateMethod.OnUnitDead(this.OnUnitDead);
            DelegateMethod.kDelegateSecondEvent += new DelegateMethod.OnSecondEvent(this.OnSecondEvent);
            DelegateMethod.kDelegateOnTurn += new DelegateMethod.OnTurn(this.OnTurn);
            BeMain.KLogicMain.ActSetMaxTurn(1);
            this.m_aiNetdeadNum[0] = 0;
            this.m_aiNetdeadNum[1] = 0;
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
            this.InitAllBuild();
            // Spawn values start from the fields, which OnUnitDead later replaces.
            BeMain.KLogicMain.SetSoliderBornPos(this.iEnemyCreatePosA, 0x3e8, this.iEnemyCreatePosB, 0x3e8);
            BeMain.KLogicMain.SetSoliderAttackPos(450, 0x3e8, 0x206c, 0x3e8);
            BeMain.KIClientMain.SetMainCameraPosition(new Vector3((float) 30f, (float) 23f, (float) -17f), 0);
            BeMain.KIClientMain.SetMainCameraPosition(new Vector3((float) 60f, (float) 23f, (float) -17f), 1);
            BeMain.KLogicMain.AddHeroOnStart(0x578);
        }

        private void OnSecondEvent()
        {
            this.iGtime++;
            this.OnMapGameOver(5, 0f, MapGameOverMsgType.success_destroy_enemy_base, MapGameOverMsgType.failed_finish_game_target_point);
            // Checked each tick after OnMapGameOver: when the final-battle flag is on and
            // UnitEvent.CheckOnlyBase returns true, the game is set to a draw.
            if (BeMain.KLogicMain.ActGetFinalBattleOn() && UnitEvent.CheckOnlyBase())
            {
                BeMain.KLogicMain.ActSetGameDraw(0);
            }
        }

        private void OnTurn(int iTurn)
        {
            // Both cursors are first moved onto a seat with a true flag, then advanced after use.
            // With all flags true, successive turns pick players 0/3, 1/4, 2/5, then 0/3 again.
            this.iNowASeat = this.GetPlayerSeat(this.bAcampState, this.iNowASeat);
            this.iNowBSeat = this.GetPlayerSeat(this.bBcampState, this.iNowBSeat);
            BeMain.KLogicMain.SetCurFightPlayer(BeCampType.BCT_LEFT, this.iNowASeat);
            // The right camp's seat is offset by 3 to turn it into a player index.
            BeMain.KLogicMain.SetCurFightPlayer(BeCampType.BCT_RIGHT, this.iNowBSeat + 3);
            this.iNowASeat = (this.iNowASeat + 1) % 3;
            this.iNowBSeat = (this.iNowBSeat + 1) % 3;
        }

        private void OnUnitDead(BeUnit kUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            int num2;
            if (kUnit.KAttr.iUnitTypeID == BeSupport.IDStrToInt("UY01"))
            {
                // The money goes to the killer's camp, not the dead unit's camp. Players camp*3
                // through camp*3+2 each get the dead unit's iDeathMoney; for example, killer camp
                // 1 pays players 3, 4 and 5.
                int camp = kKillerUnit.KAttr.ICamp;
                UnitDeath.CreateShouHuShou(kUnit, 80);
                num2 = camp * 3;
                while (num2 < ((camp + 1) * 3))
                {
                    BeMain.KLogicMain.AddPlayerMoney(num2, kUnit.KAttr.kUnitRes.iDeathMoney, true);
                    num2++;
                }
                // Camp A's spawn and drop values move, and both born positions are resent together
                // because the call takes both camps.
                this.iEnemyCreatePosA = 0x514;
                this.iEnemyDropPosA = 450;
                BeMain.KLogicMain.SetSoliderBornPos(this.iEnemyCreatePosA, 0x3e8, this.iEnemyCreatePosB, 0x3e8);
            }
            if (kUnit.KAttr.iUnitTypeID == BeSupport.IDStrToInt("UZ01"))
            {
                int num4 = kKillerUnit.KAttr.ICamp;
                UnitDeath.CreateShouHuShou(kUnit, 80);
                num2 = num4 * 3;
                while (num2 < ((num4 + 1) * 3))
                {
                    BeMain.KLogicMain.AddPlayerMoney(num2, kUnit.KAttr.kUnitRes.iDeathMoney, true);
                    num2++;
                }
                this.iEnemyCreatePosB = 0x1d7e;
                this.iEnemyDropPosB = 0x206c;
                BeMain.KLogicMain.SetSoliderBornPos(this.iEnemyCreatePosA, 0x3e8, this.iEnemyCreatePosB, 0x3e8);
            }
            // Runs on every death, with both building chains passed by reference, before the base
            // check.
            UnitDeath.DeathUnitToSetInvincible(kUnit, ref this.m_LeftBuildLt, ref this.m_RightBuildLt);
            // A base death decides the result by the dead unit's camp: camp 0 loses, any other
            // camp wins. The current second count is stored as the end time.
            if ((kUnit.KAttr.iUnitTypeID == BeSupport.IDStrToInt("UY00")) || (kUnit.KAttr.iUnitTypeID == BeSupport.IDStrToInt("UZ00")))
            {
                if (kUnit.KAttr.ICamp == 0)
                {
                    this.SetMapGameLose();
                    this.iGameEndTime = this.iGtime;
                }
                else
                {
                    this.SetMapGameWin();
                    this.iGameEndTime = this.iGtime;
                }
            }
        }

        public override void OnPlayerLeave(int iPlayerIndex)
        {
            // Camp comes from index / 3 and is then flipped; a leaver with index 4 is in camp 1,
            // which gives GameOver(0, 2, false).
            int playerCamp = this.GetPlayerCamp(iPlayerIndex);
            if (playerCamp == 0)
            {
                playerCamp = 1;
            }
            else
            {
                playerCamp = 0;
            }
            BeMain.KLogicMain.GameOver(playerCamp, 2, false);
        }

        public override BeUnit CreateSingleBuild(BuildCreat eBuildCreat, int iCamp)
        {
            BeUnit unit = base.CreateSingleBuild(eBuildCreat, iCamp);
            if (unit == null)
            {
                return null;
            }
            // Logs the building's type ID and MaxHp for every building that is created.
            Log.Debug("建筑ID" + eBuildCreat.m_iUnitTypeID + ",血量为" + unit.MaxHp);
            // Only the HEADMOST entry of each chain is left without the invincible flag.
            if (eBuildCreat.m_eBUILDTYPE != BUILDTYPE.HEADMOST_BUILD)
            {
                unit.ActSetUnitInvincible(true);
            }
            return unit;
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
