/*
 * Runs a two-camp lane map. InitMap sets the per-second money and subscribes the game-begin,
 * unit-death and per-second handlers, and DestroyMap removes them again. On game begin the
 * buildings are created and the spawn, attack and camera positions are set. Each camp's building
 * chain from LeftBuildAdd and RightBuildAdd starts invincible except its front building. A UY01 or
 * UZ01 death moves that camp's spawn and drop positions, and a base death ends the match using the
 * second count kept by OnSecondEvent.
 */
namespace Logic
{
    using System.Collections.Generic;
    using UnityEngine;

    internal class BeBarrierAI : BeNormalBaseMap
    {
        /// <summary>
        /// Spawn and drop values for camps A and B. They start here and are replaced in OnUnitDead
        /// when the camp's UY01 or UZ01 dies. GetArmyFactoryPos reads the drop values on every
        /// call.
        /// </summary>
        private int iEnemyCreatePosA = 0xa8c;
        private int iEnemyCreatePosB = 0x17a2;
        private int iEnemyDropPosA = 0x76c;
        private int iEnemyDropPosB = 0x1ac2;
        /// <summary>
        /// Incremented once per second event and copied into iGameEndTime when a base dies.
        /// </summary>
        private int iGtime = 0;
        private const int iSecondMoney = 20;

        /// <summary>
        /// Delegates built from the same method and instance compare equal, so each -= removes the
        /// handler that InitMap added.
        /// </summary>
        public override void DestroyMap()
        {
            DelegateMethod.kDelegateGameBegin -= new DelegateMethod.OnGameBegin(this.OnGameBegin);
            DelegateMethod.kDelegateUnitDead -= new DelegateMethod.OnUnitDead(this.OnUnitDead);
            DelegateMethod.kDelegateSecondEvent -= new DelegateMethod.OnSecondEvent(this.OnSecondEvent);
        }

        /// <summary>
        /// Camp 0 gets {0x76c, 0x3e8} before UY01 dies and {450, 0x3e8} after it dies. Any camp
        /// other than 0 or 1 gets {0, 0}.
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

        public override void InitMap()
        {
            BeMain.KLogicMain.SetSecondMoney(20);
            DelegateMethod.kDelegateGameBegin += new DelegateMethod.OnGameBegin(this.OnGameBegin);
            DelegateMethod.kDelegateUnitDead += new DelegateMethod.OnUnitDead(this.OnUnitDead);
            DelegateMethod.kDelegateSecondEvent += new DelegateMethod.OnSecondEvent(this.OnSecondEvent);
        }

        public override void LeftBuildAdd()
        {
            this.m_LeftBuildLt = new List<BuildCreat>();
            // Each entry's third argument is the type ID of the next entry, so the list forms the
            // chain UY03, UY01, UY04, UY02, UY00, which ends at the base with 0.
            this.m_LeftBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UY03"), BUILDTYPE.HEADMOST_BUILD, BeSupport.IDStrToInt("UY01")));
            this.m_LeftBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UY01"), BUILDTYPE.NORMAL_BUILD, BeSupport.IDStrToInt("UY04")));
            this.m_LeftBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UY04"), BUILDTYPE.SHOUHUSHOU_BUILD, BeSupport.IDStrToInt("UY02")));
            this.m_LeftBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UY02"), BUILDTYPE.NORMAL_BUILD, BeSupport.IDStrToInt("UY00")));
            this.m_LeftBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UY00"), BUILDTYPE.BASE_BUILD, 0));
        }

        private void OnGameBegin()
        {
            this.InitAllBuild();
            // Both camps' spawn values go in one call, taken from the current field values.
            BeMain.KLogicMain.SetSoliderBornPos(this.iEnemyCreatePosA, 0x3e8, this.iEnemyCreatePosB, 0x3e8);
            BeMain.KLogicMain.SetSoliderAttackPos(450, 0x3e8, 0x206c, 0x3e8);
            BeMain.KIClientMain.SetMainCameraPosition(new Vector3((float) 30f, (float) 19f, (float) -13f), 0);
            BeMain.KIClientMain.SetMainCameraPosition(new Vector3((float) 60f, (float) 19f, (float) -13f), 1);
            BeMain.KLogicMain.AddHeroOnStart(0x578);
            BeMain.KLogicMain.ActSetInitMoney(400);
        }

        public override void OnPlayerLeave(int iPlayerIndex)
        {
            // The leaver's camp is flipped and the other camp is passed to GameOver, so a leaver
            // from camp 0 gives GameOver(1, 2, false).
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

        private void OnSecondEvent()
        {
            this.iGtime++;
            this.OnMapGameOver(5, 0f, MapGameOverMsgType.success_destroy_enemy_base, MapGameOverMsgType.failed_finish_game_target_point);
            // Checked on every tick after OnMapGameOver: when the final-battle flag is on and
            // UnitEvent.CheckOnlyBase returns true, the game is set to a draw.
            if (BeMain.KLogicMain.ActGetFinalBattleOn() && UnitEvent.CheckOnlyBase())
            {
                BeMain.KLogicMain.ActSetGameDraw(0);
            }
        }

        private void OnUnitDead(BeUnit kUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Each of these branches moves only its own camp's fields. Both born positions are
            // still resent, because SetSoliderBornPos takes both camps at once.
            if (kUnit.KAttr.iUnitTypeID == BeSupport.IDStrToInt("UY01"))
            {
                UnitDeath.CreateShouHuShou(kUnit, 0x1e);
                this.iEnemyCreatePosA = 0x514;
                this.iEnemyDropPosA = 450;
                BeMain.KLogicMain.SetSoliderBornPos(this.iEnemyCreatePosA, 0x3e8, this.iEnemyCreatePosB, 0x3e8);
            }
            if (kUnit.KAttr.iUnitTypeID == BeSupport.IDStrToInt("UZ01"))
            {
                UnitDeath.CreateShouHuShou(kUnit, 0x1e);
                this.iEnemyCreatePosB = 0x1d7e;
                this.iEnemyDropPosB = 0x206c;
                BeMain.KLogicMain.SetSoliderBornPos(this.iEnemyCreatePosA, 0x3e8, this.iEnemyCreatePosB, 0x3e8);
            }
            // Runs on every death, with both building chains passed by reference, before the base
            // check below.
            UnitDeath.DeathUnitToSetInvincible(kUnit, ref this.m_LeftBuildLt, ref this.m_RightBuildLt);
            // Either base dying ends the match according to the dead unit's camp. Camp 0 gives
            // SetMapGameLose and any other camp gives SetMapGameWin; in both cases the current
            // second count is stored as the end time.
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

        public override BeUnit CreateSingleBuild(BuildCreat eBuildCreat, int iCamp)
        {
            BeUnit unit = base.CreateSingleBuild(eBuildCreat, iCamp);
            if (unit == null)
            {
                return null;
            }
            // Base buildings also get the "UZ13_self01" attachment at "Origin Ref" and are flagged
            // as base buildings.
            if (eBuildCreat.m_eBUILDTYPE == BUILDTYPE.BASE_BUILD)
            {
                BeMain.KLogicMain.ActAddUnitAttach(unit.ActGetUnitID(), "Origin Ref", "UZ13_self01", 0x927c0, true);
                unit.ActSetUnitBaseBuilding(true);
            }
            // Every entry except HEADMOST is made invincible, so at creation only UY03 and UZ03
            // lack the flag.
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
