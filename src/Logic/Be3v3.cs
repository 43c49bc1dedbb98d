/*
 * Runs a three-versus-three PvP map on engine callbacks: InitMap subscribes the game-begin,
 * unit-death, per-second and turn handlers, and DestroyMap removes them. Six player indexes split
 * into camps by index / 3, so 0–2 are left and 3–5 are right. Each camp has a building chain in
 * which only the front building can be damaged. A building's death unlocks the next one, and
 * losing the last one ends the match. A disconnect marks that seat as out, so OnTurn skips it when
 * picking the fighting player, and the match ends when all three seats of a camp have left.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Logic
{
    class Be3v3 : BeNormalBaseMap
    {
        /// <summary>
        /// Total players in a match; PLAYER_NUM / 2 = 3 is the seat count per camp, the index
        /// offset of the right camp and the number of disconnects that ends the game.
        /// </summary>
        private const int PLAYER_NUM = 6;

       // 初始化地图
        public override void InitMap()
        {
            BeMain.KLogicMain.SetSecondMoney(iSecondMoney);
            // These four subscriptions are undone in DestroyMap; calling InitMap again without
            // DestroyMap in between would subscribe each handler a second time, so it would run
            // twice per event.
            DelegateMethod.kDelegateGameBegin += new DelegateMethod.OnGameBegin(OnGameBegin);
            DelegateMethod.kDelegateUnitDead += new DelegateMethod.OnUnitDead(OnUnitDead);
            DelegateMethod.kDelegateSecondEvent += new DelegateMethod.OnSecondEvent(OnSecondEvent);
            DelegateMethod.kDelegateOnTurn += new DelegateMethod.OnTurn(OnTurn);
            BeMain.KLogicMain.SetPvp(true);
            // Called with 1 as the map's max turn value.
            BeMain.KLogicMain.ActSetMaxTurn(1);

            // Both disconnect counters start at zero because OnPlayerLeave compares them against 3
            // to end the match.
            m_aiNetdeadNum[(int)BeCampType.BCT_LEFT] = 0;
            m_aiNetdeadNum[(int)BeCampType.BCT_RIGHT] = 0;
        }
        /// <summary>
        /// Disconnect count per camp, indexed by the camp number from GetPlayerCamp (0 left, 1
        /// right).
        /// </summary>
        private int[] m_aiNetdeadNum = new int[2];
        private void OnTurn(int iTurn)
        {
            // Skips seats marked as left. Example: iNowASeat = 0 with bAcampState {false, true,
            // true} gives seat 1, which then fights, and iNowASeat becomes 2 for the next turn.
            iNowASeat =GetPlayerSeat(bAcampState,iNowASeat);
            iNowBSeat =GetPlayerSeat(bBcampState,iNowBSeat);

            BeMain.KLogicMain.SetCurFightPlayer(BeCampType.BCT_LEFT, iNowASeat);
            // Right-camp seats are stored as 0–2 but player indexes are 3–5, so 3 is added: seat 1
            // becomes player 4.
            BeMain.KLogicMain.SetCurFightPlayer(BeCampType.BCT_RIGHT, iNowBSeat+PLAYER_NUM/2);

            // Advances to the next seat in a 0→1→2→0 cycle; the skip of absent seats happens on
            // the next turn, not here.
            iNowASeat = (iNowASeat + 1) %3;
            iNowBSeat = (iNowBSeat + 1)%3;
        }

        /// <summary>
        /// One flag per seat of each camp, true while that player is connected; OnPlayerLeave
        /// clears them.
        /// </summary>
        private bool[] bAcampState = new bool[] { true, true, true };
        private bool[] bBcampState = new bool[] { true, true, true };


        //网络掉线的轮次处理
        private int iNowASeat = 0;
        private int iNowBSeat = 0;
        /// <summary>
        /// Walks forward from iIndex, wrapping at 3, until it finds a connected seat. The loop ends
        /// only if at least one flag is still true; OnPlayerLeave ends the game when the third seat
        /// of a camp leaves.
        /// </summary>
        private int GetPlayerSeat(bool[] bPlayerStateList, int iIndex)
        {
            while (!bPlayerStateList[iIndex])
            {
                iIndex =(iIndex + 1)%3; 
            }
            return iIndex; 

        }
        // 释放地图
        public override void DestroyMap()
        {
            // A newly built delegate over the same instance method compares equal to the one added
            // in InitMap, so this removes the handler.
            DelegateMethod.kDelegateGameBegin -= new DelegateMethod.OnGameBegin(OnGameBegin);
            DelegateMethod.kDelegateUnitDead -= new DelegateMethod.OnUnitDead(OnUnitDead);
            DelegateMethod.kDelegateSecondEvent -= new DelegateMethod.OnSecondEvent(OnSecondEvent);
            DelegateMethod.kDelegateOnTurn -= new DelegateMethod.OnTurn(OnTurn);
        }
        // 创建左阵营建筑物列表
        public override void LeftBuildAdd()
        {
            //建筑单位的创建列表
            m_LeftBuildLt = new List<BuildCreat>();
            // The list order is the kill order: UY03 → UY01 → UY04 → UY02 → UY00. Each entry's
            // third argument names the type after it, and the base closes the chain with 0.
            // UnitDeath.DeathUnitToSetInvincible consumes entries from the front.
            m_LeftBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UY03"), BUILDTYPE.HEADMOST_BUILD, BeSupport.IDStrToInt("UY01")));
            m_LeftBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UY01"), BUILDTYPE.NORMAL_BUILD, BeSupport.IDStrToInt("UY04")));
            m_LeftBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UY04"), BUILDTYPE.SHOUHUSHOU_BUILD, BeSupport.IDStrToInt("UY02")));
            m_LeftBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UY02"), BUILDTYPE.NORMAL_BUILD, BeSupport.IDStrToInt("UY00")));
            m_LeftBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UY00"), BUILDTYPE.BASE_BUILD,0));
        }               
           
        // 创建右阵营建筑物列表
        public override void RightBuildAdd()
        {
            m_RightBuildLt = new List<BuildCreat>();
            m_RightBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UZ03"), BUILDTYPE.HEADMOST_BUILD, BeSupport.IDStrToInt("UZ01"))); 
            m_RightBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UZ01"), BUILDTYPE.NORMAL_BUILD, BeSupport.IDStrToInt("UZ04"))); 
            m_RightBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UZ04"), BUILDTYPE.SHOUHUSHOU_BUILD, BeSupport.IDStrToInt("UZ02"))); 
            m_RightBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UZ02"), BUILDTYPE.NORMAL_BUILD, BeSupport.IDStrToInt("UZ00"))); 
            m_RightBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UZ00"), BUILDTYPE.BASE_BUILD,0)); 
        }
        
        //游戏开始事件
        private void OnGameBegin()
        {
            //创建左右所有建筑
            InitAllBuild();

            // Spawn x values come from fields that OnUnitDead moves when a camp's UY01/UZ01
            // building falls. Both camps use z = 1000.
            BeMain.KLogicMain.SetSoliderBornPos(iEnemyCreatePosA, 1000, iEnemyCreatePosB, 1000);
            BeMain.KLogicMain.SetSoliderAttackPos(450, 1000, 8300, 1000);
            BeMain.KIClientMain.SetMainCameraPosition(new Vector3(30, 23,-17), 0);
            BeMain.KIClientMain.SetMainCameraPosition(new Vector3(60, 23, -17), 1);

            
            //在游戏开始时刷出英雄并获取技能
            BeMain.KLogicMain.AddHeroOnStart(1400);
        }

        //创建单个建筑
        public override BeUnit CreateSingleBuild(BuildCreat eBuildCreat, int iCamp)
        {

            // A null from the base creation is passed straight back, and no invincibility is set.
            BeUnit bu = base.CreateSingleBuild(eBuildCreat, iCamp);
            if (bu == null)
                return null;
            // Every building except the front one starts invincible. The death chain later lifts
            // invincibility one building at a time.
            if (eBuildCreat.m_eBUILDTYPE != BUILDTYPE.HEADMOST_BUILD)
            {
                bu.ActSetUnitInvincible(true);
            }
    
            return bu;
        }
        // 单位死亡响应
        private void OnUnitDead(BeUnit kUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // When the left camp's UY01 falls, a level-80 UY04 unit is spawned for the left camp,
            // and each player of the killer's camp receives the dead unit's death money.
            if (kUnit.KAttr.iUnitTypeID == BeSupport.IDStrToInt("UY01"))
            {
                UnitDeath.CreateShouHuShou(kUnit, 80);
                // Player range of the killer's camp: camp 1 gives Tcamp = 3 and the loop covers
                // players 3, 4 and 5. Camp 0 covers players 0–2.
                int Tcamp = kKillerUnit.KAttr.ICamp * PLAYER_NUM / 2;
                for (int i = Tcamp; i < (kKillerUnit.KAttr.ICamp + 1) * PLAYER_NUM / 2; i++)
                {
                    BeMain.KLogicMain.AddPlayerMoney(i, kUnit.KAttr.kUnitRes.iDeathMoney, true);
                }
                // The left spawn x moves from 2700 to 1300 and the left factory x from 1900 to
                // 450. GetArmyFactoryPos returns the new factory value from then on.
                iEnemyCreatePosA = 1300;
                iEnemyDropPosA = 450;
                BeMain.KLogicMain.SetSoliderBornPos(iEnemyCreatePosA, 1000, iEnemyCreatePosB, 1000);
            }
            if (kUnit.KAttr.iUnitTypeID == BeSupport.IDStrToInt("UZ01"))
            {
                UnitDeath.CreateShouHuShou(kUnit, 80);
                int Tcamp = kKillerUnit.KAttr.ICamp * PLAYER_NUM / 2;
                for (int i = Tcamp; i < (kKillerUnit.KAttr.ICamp + 1) * PLAYER_NUM / 2; i++)
                {
                    BeMain.KLogicMain.AddPlayerMoney(i, kUnit.KAttr.kUnitRes.iDeathMoney,true);
                }
                // The mirror of the left case: the right spawn x moves from 6050 to 7550 and the
                // right factory x from 6850 to 8300.
                iEnemyCreatePosB = 7550;
                iEnemyDropPosB = 8300; 
                BeMain.KLogicMain.SetSoliderBornPos(iEnemyCreatePosA, 1000, iEnemyCreatePosB, 1000);
            }
            // Runs for every death, not only buildings. It acts only when the dead unit matches
            // the head of either chain.
            UnitDeath.DeathUnitToSetInvincible(kUnit, ref m_LeftBuildLt, ref m_RightBuildLt);//一个建筑死亡则设置下一个无敌建筑

            if (kUnit.KAttr.iUnitTypeID == BeSupport.IDStrToInt("UY00") || kUnit.KAttr.iUnitTypeID == BeSupport.IDStrToInt("UZ00"))
            {
                // The winner passed is the other camp: a fallen camp-0 base gives 1, any other
                // camp gives 0.
                BeMain.KLogicMain.GameOver(kUnit.KAttr.ICamp == 0 ? 1 : 0, 2);//单位被击败
            }
        }
        // 秒处理事件
        private int iGtime = 0;
        private void OnSecondEvent()
        {
            // Counts elapsed seconds since the map was created. It is not read anywhere else in
            // this class.
            iGtime ++;

            //判断是否开启末日决战
            bool bisBattle = BeMain.KLogicMain.ActGetFinalBattleOn();
            if (bisBattle == true)
            {
                // Checked every second, but only while the final battle flag is on. It then calls
                // GameOver with -1 as the winner argument.
                if(UnitEvent.CheckOnlyBase() == true)
                {
                    BeMain.KLogicMain.GameOver(-1, 2);//平局判定
                }
            }
        }
        // 获取玩家阵营
        public override int GetPlayerCamp(int iPlayerIndex)
        {
            // Integer division maps players 0–2 to camp 0 and 3–5 to camp 1.
            return iPlayerIndex / 3;
        }

        const int iSecondMoney = 15;
        private int iEnemyCreatePosA = 2700;
        private int iEnemyCreatePosB = 6050;

        private int iEnemyDropPosA = 1900;
        private int iEnemyDropPosB = 6850;
        internal override int GetTurnPlayerIndex(int iCamp, int iCurTurn)
        {
            // Example: turn 4 gives iPos 1, which is player 1 for the left camp and 4 for any
            // other camp. Unlike OnTurn, this ignores disconnected seats.
            int iPos = iCurTurn % 3;
            if (iCamp == (int)BeCampType.BCT_LEFT)
            {
                return iPos;
            }
            else
            {
                return iPos + 3;
            }
        }

        public override void OnPlayerLeave(int iPlayerIndex)
        {
            int iCamp = GetPlayerCamp(iPlayerIndex);
            // The counter rises on every call, so the same player leaving twice would count twice.
            m_aiNetdeadNum[iCamp]++;
            switch ((BeCampType)iCamp)
            {
                case BeCampType.BCT_LEFT:
                    // Left seats match the player index directly, while right seats subtract 3 to
                    // map indexes 3–5 onto 0–2.
                    bAcampState[iPlayerIndex] = false;
                    break;
                case BeCampType.BCT_RIGHT:
                    bBcampState[iPlayerIndex - 3] = false;
                    break;
            }
            // The third disconnect in one camp ends the match; the camp number is swapped to the
            // opposite side, so the remaining camp is passed as the winner.
            if (m_aiNetdeadNum[iCamp] >= PLAYER_NUM/2)
            {
                if (iCamp == ((int)BeCampType.BCT_LEFT))
                {
                    iCamp = ((int)BeCampType.BCT_RIGHT);
                }
                else
                {
                    iCamp = ((int)BeCampType.BCT_LEFT);
                }
                BeMain.KLogicMain.GameOver(iCamp, 2);//玩家掉线
            }
        }

        internal override int[] GetArmyFactoryPos(int iCamp)
        {
            // The y value is always 1000. For a camp that is neither left nor right, the array
            // stays {0, 0}.
            int[] iPos = new int[2];
            switch ((BeCampType)iCamp)
            {
                case BeCampType.BCT_LEFT:
                    iPos[0] = iEnemyDropPosA;
                    iPos[1] = 1000;
                    break;
                case BeCampType.BCT_RIGHT:
                    iPos[0] = iEnemyDropPosB;
                    iPos[1] = 1000;
                    break;
            }
            return iPos;
        }
    }
}
