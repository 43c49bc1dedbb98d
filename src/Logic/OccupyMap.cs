/*
 * Runs one match mode on top of BeNormalTotemBaseMap, with two mirrored camps and a single
 * capturable base. SetOccupyData picks a random occupy entry, and InitMap sets up economy and
 * science. The left and right building chains are built for placement, and OnGameBegin sets spawn
 * and attack points, cameras and heroes, then tells the client about the base and creates its
 * effect handles. Each second, OnSecondEvent reads every OccupyBase's CalcEffectShow result and
 * turns those stored handles on or off. Unit deaths summon guardians and end the game when a base
 * falls, and a player who leaves loses.
 */
using System.Collections.Generic;

namespace Logic
{
    class OccupyMap : BeNormalTotemBaseMap
    {
        /// <summary>
        /// X coordinates of the two camps' soldier spawn points. OnUnitDead reassigns these same
        /// starting values before calling SetSoliderBornPos again.
        /// </summary>
        int iEnemyCreatePosA = 1300;  //MAP从左开始的索引
        int iEnemyCreatePosB = 7550;  //MAP从左开始的索引
        /// <summary>
        /// Stays 1 unless SetOccupyData runs first. OnGameBegin passes it to the client, so
        /// SetOccupyData must come before OnGameBegin.
        /// </summary>
        int iRandomOccupyID = 1;
        /// <summary>
        /// Three entry effect handles at indices 0 to 2, following kEffectQiangName.
        /// UpdateOnSecondEffect shows only the one whose index equals CalcEffectShow()[0].
        /// </summary>
        List<int> m_kList = new List<int>();
        /// <summary>
        /// Maps state index 0 to 2 to 18 handles. For each of 9 columns it holds the y=1700 handle
        /// and then the y=200 handle, so column c uses indices 2c and 2c+1.
        /// </summary>
        Dictionary<int, List<int>> m_kDic = new Dictionary<int, List<int>>();
        /// <summary>
        /// The index in both arrays is the same state index used as the key of m_kDic and the
        /// position in m_kList.
        /// </summary>
        string[] kEffectName = new string[3] { "new_pvp_huo_zhongli", "new_pvp_huo_lan", "new_pvp_huo_hong" };
        string[] kEffectQiangName = new string[3] { "new_pvp_qiang_zhongli", "new_pvp_qiang_lan", "new_pvp_qiang_hong" };

        public override void SetOccupyData()
        {
            // The random ID is drawn from 1 up to the occupy table size and attached to the single
            // base at (4575,4275).
            iRandomOccupyID = BeMain.KLogicMain.ActGetRandNum(1,StaticData.kOccupybaseInfo.GetSize());
            OccupyBase kMyOccupy = new OccupyBase(4575,4275,(uint)iRandomOccupyID);
            m_OccupyBaseLt.Add(kMyOccupy);
        }
        public override void InitMap()
        {
            BeMain.KLogicMain.SetMaxMoney(StaticData.KEconomicInfo.Get(1).iGoldMax);
            BeMain.KLogicMain.SetAutoUpgradeState(true);
            int iSize = StaticData.KUnitScience.GetSize() ;
            // iSize/3 is the number of science groups. With exactly one group the ID is forced to
            // 0, so 3 rows give 0, while 9 rows give a draw between 1 and 3.
            int iScienceRandomID = BeMain.KLogicMain.ActGetRandNum(1,iSize/3);
            if (iSize / 3 == 1)
                iScienceRandomID = 0;
            BeMain.KLogicMain.ReInitSpecialScience(iScienceRandomID);
            base.InitMap();
        }
        public override void LeftBuildAdd()
        {
            // Each entry's third argument names the next building in the chain, from frontmost
            // through guardian and normal buildings to the base, which has no next (0).
            m_LeftBuildLt = new List<BuildCreat>(); //IDStr-->int

            //最后摆出来的结果一定要和数值表里的设置的顺序一样
            m_LeftBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UY09"), BUILDTYPE.HEADMOST_BUILD
                , BeSupport.IDStrToInt("UY10")));                                                                           //UY09
            m_LeftBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UY10"), BUILDTYPE.SHOUHUSHOU_BUILD
                , BeSupport.IDStrToInt("UY02")));                                                                           //UY10
            m_LeftBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UY02"), BUILDTYPE.NORMAL_BUILD
                , BeSupport.IDStrToInt("UY00")));                                                                           //UY02

            m_LeftBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UY00"), BUILDTYPE.BASE_BUILD, 0));                       //UY00
        }
        public override void RightBuildAdd()
        {
            m_RightBuildLt = new List<BuildCreat>();//IDStr-->int

            //最后摆出来的结果一定要和数值表里的设置的顺序一样
            m_RightBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UZ09"), BUILDTYPE.HEADMOST_BUILD
                , BeSupport.IDStrToInt("UZ10")));                                                                           //UZ09
            m_RightBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UZ10"), BUILDTYPE.SHOUHUSHOU_BUILD
                , BeSupport.IDStrToInt("UZ02")));                                                                           //UZ10
            m_RightBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UZ02"), BUILDTYPE.NORMAL_BUILD
                , BeSupport.IDStrToInt("UZ00")));                                                                           //UZ02
            m_RightBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UZ00"), BUILDTYPE.BASE_BUILD, 0));                      //UZ00
        }
        public override BeUnit CreateSingleBuild(BuildCreat eBuildCreat, int iCamp)
        {
            // Only HEADMOST buildings start attackable, and every other kind is made invincible
            // here. Base buildings also get an attachment with duration 600000 and are flagged as
            // base buildings.
            BeUnit kUnit = base.CreateSingleBuild(eBuildCreat, iCamp);
            if (kUnit == null)
                return null;
            if (eBuildCreat.m_eBUILDTYPE == BUILDTYPE.BASE_BUILD)
            {
                BeMain.KLogicMain.ActAddUnitAttach(kUnit.ActGetUnitID(), "Origin Ref", "UZ13_self01", 600000, true);
                kUnit.ActSetUnitBaseBuilding(true);
            }
            if (eBuildCreat.m_eBUILDTYPE != BUILDTYPE.HEADMOST_BUILD)
            {
                kUnit.ActSetUnitInvincible(true);
            }
            return kUnit;

        }
        public override void OnGameBegin()
        {
            InitAllBuild();
            // Both camps spawn at y=1000 and share attack targets at x=950 and x=7800.
            BeMain.KLogicMain.SetSoliderBornPos(iEnemyCreatePosA, 1000, iEnemyCreatePosB,1000);
            BeMain.KLogicMain.SetSoliderAttackPos(950, 1000, 7800, 1000);  //初始化一个共同的目标点
            BeMain.KIClientMain.SetMainCameraPosition(new UnityEngine.Vector3(30, 23, -17), 0);  //镜头1
            BeMain.KIClientMain.SetMainCameraPosition(new UnityEngine.Vector3(60, 23, -17), 1);  //镜头2
            BeMain.KLogicMain.AddHeroOnStart(0);  //给自己和对手出两个英雄
            BeMain.KLogicMain.ActSetFinalBattleOn(false);
            BeMain.KLogicMain.ActSetTurnTime(1800);  //30分钟火圈消失，

            // Tells the client that neither camp owns the base at the start.
            BeMain.KIClientMain.OccupyData(OccupyBase.OccupyCamp.No,OccupyBase.OccupyCamp.No,0,true,(uint)iRandomOccupyID);
            BuildEffect();
        }

        public void BuildEffect()
        {
            //入口
            m_kList.Add(BeMain.KLogicMain.KEffectMgr.AddEffect(4430,1000,0,null,kEffectQiangName[0],10000000,0,false));
            m_kList.Add(BeMain.KLogicMain.KEffectMgr.AddEffect(4430, 1000, 0, null, kEffectQiangName[1], 10000000, 0, false));
            m_kList.Add(BeMain.KLogicMain.KEffectMgr.AddEffect(4430, 1000, 0, null, kEffectQiangName[2], 10000000, 0, false));
            // Only the first entry effect starts visible.
            BeMain.KIClientEffectMgr.SetEffectState(m_kList[1], false);
            BeMain.KIClientEffectMgr.SetEffectState(m_kList[2], false);
            // 3 states × 9 columns × 2 rows gives 18 handles per state. X runs from 3460 in steps
            // of 250, so column 8 sits at 5460. Only state 0 starts visible.
            for (int iIndex = 0; iIndex < 3; ++iIndex)
            {
                List<int> kInteger = new List<int>();
                for (int i = 0; i < 9; ++i)
                {
                    int iTempID = BeMain.KLogicMain.KEffectMgr.AddEffect(3460+i*250, 1700, 0, null, kEffectName[iIndex], 10000000, 0, false);
                    kInteger.Add(iTempID);
                    if (iIndex != 0)
                    {
                        BeMain.KIClientEffectMgr.SetEffectState(iTempID, false);
                    }
                    iTempID = BeMain.KLogicMain.KEffectMgr.AddEffect(3460 + i * 250, 200, 0, null, kEffectName[iIndex], 10000000, 0, false);
                    kInteger.Add(iTempID);
                    if (iIndex != 0)
                    {
                        BeMain.KIClientEffectMgr.SetEffectState(iTempID, false);
                    }
                }
                m_kDic.Add(iIndex, kInteger);
            }
        }

        public void UpdateOnSecondEffect()
        {
            foreach (var v in m_OccupyBaseLt)
            {
                // aTemp[0] picks the entry effect to show. If it equals aTemp[1], the whole set
                // for that state is shown. Otherwise aTemp[2] splits the columns between the two
                // states. A value outside 0 to 2 hides all three entry effects.
                int[] aTemp = v.CalcEffectShow();
                for (int i = 0; i < m_kList.Count; ++i)
                {
                    if (i == aTemp[0])
                    {
                        BeMain.KIClientEffectMgr.SetEffectState(m_kList[i], true);
                    }
                    else
                    {
                        BeMain.KIClientEffectMgr.SetEffectState(m_kList[i], false);
                    }
                }
                if (aTemp[0] == aTemp[1])
                {
                    // Only the set keyed by aTemp[0] is lit, and the other two are hidden.
                    foreach (var kP in m_kDic)
                    {
                        for (int i = 0; i < kP.Value.Count; ++i)
                        {
                            if (aTemp[0] == kP.Key)
                                BeMain.KIClientEffectMgr.SetEffectState(kP.Value[i], true);
                            else
                                BeMain.KIClientEffectMgr.SetEffectState(kP.Value[i], false);
                        }
                    }
                }
                else
                {
                    foreach (var kP in m_kDic)
                    {
                        // Two indices per column, so aTemp[2]=3 gives iOffset 6. State aTemp[0]
                        // then lights indices 6 to 11 (columns 3 to 5), and state aTemp[1] lights
                        // 0 to 5 and 12 to 17.
                        int iOffset = aTemp[2] * 2;
                        for (int i = 0; i < kP.Value.Count; ++i) 
                        {
                            if (kP.Key == aTemp[0])//谁占了基地影响谁
                            {
                                if (i >= iOffset && i < 18 - iOffset)
                                {
                                    BeMain.KIClientEffectMgr.SetEffectState(kP.Value[i], true);
                                }
                                else
                                {
                                    BeMain.KIClientEffectMgr.SetEffectState(kP.Value[i], false);
                                }
                            }
                            else if (kP.Key == aTemp[1])
                            {
                                if (i < iOffset || i >= 18 - iOffset)
                                {
                 
                                    BeMain.KIClientEffectMgr.SetEffectState(kP.Value[i], true);
                                }
                                else
                                {
                                    BeMain.KIClientEffectMgr.SetEffectState(kP.Value[i], false);
                                }
                            }
                            else 
                            {
                                // Any state that is neither aTemp[0] nor aTemp[1] is hidden
                                // completely.
                                BeMain.KIClientEffectMgr.SetEffectState(kP.Value[i], false);
                            }
                        }
                    }    
                }
            }
        }

        public override void OnUnitDead(BeUnit kUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {

            //1.将领兽召唤
            if (kUnit.KAttr.iUnitTypeID == BeSupport.IDStrToInt("UY09"))
            {
                CreateShouHuShou(kUnit, 30);
                iEnemyCreatePosA = 1300;
                BeMain.KLogicMain.SetSoliderBornPos(iEnemyCreatePosA, 1000, iEnemyCreatePosB, 1000);
            }
            if (kUnit.KAttr.iUnitTypeID == BeSupport.IDStrToInt("UZ09"))
            {
                CreateShouHuShou(kUnit, 30);
                iEnemyCreatePosB = 7550;
                BeMain.KLogicMain.SetSoliderBornPos(iEnemyCreatePosA, 1000, iEnemyCreatePosB, 1000);
            }
            //2.能被攻击的相关建筑沿中线对称设置为可被攻击=false
            UnitDeath.DeathUnitToSetInvincible(kUnit, ref m_LeftBuildLt, ref m_RightBuildLt);
            //主基地死了，游戏结束==========
            if (kUnit.KAttr.iUnitTypeID == BeSupport.IDStrToInt("UY00") ||
                    kUnit.KAttr.iUnitTypeID == BeSupport.IDStrToInt("UZ00"))
            {
                BeMain kMain = BeMain.KLogicMain;
                int iSoldierCampID;
                // The camp that lost its base loses the match. Camp 0 losing makes camp 1 the
                // winner, and any other camp losing makes camp 0 the winner.
                if (kUnit.KAttr.ICamp != 0)
                    iSoldierCampID = 0;
                else
                    iSoldierCampID = 1;
                kMain.GameOver(iSoldierCampID, 2,false);
            }


        }
        public BeUnit CreateShouHuShou(BeUnit kUnit, int iShouHuShouLevel = 1)
        {
            // Camp 1 gets the UZ10 type, and every other camp gets UY10.
            int iUnitTypeID = BeSupport.IDStrToInt("UY10");
            if (kUnit.KAttr.ICamp == 1)
            {
                iUnitTypeID = BeSupport.IDStrToInt("UZ10");
            }
            int iCamp = kUnit.KAttr.ICamp;
            // The client gets assist message 6 only when the guardian belongs to a camp other than
            // the main player's.
            if (iCamp != BeMain.KLogicMain.GetPlayerCamp(BeMain.KLogicMain.MainPlayer))
            {
                BeMain.KIClientMain.AddGameAssist(6);
            }

            BeCampData kCampData = BeMain.KLogicMain.GetBeCampData(iCamp);//阵营数据
            // The guardian is sent to its camp's attack point along that camp's road points.
            BeUnit beUnit = BeMain.KLogicMain.KUnitMgr.CreateUnit(iUnitTypeID, -1, -1, iCamp, iCamp, iShouHuShouLevel);
            beUnit.SetUnitMoveTargetPos(kCampData.iAttackX, kCampData.iAttackY);
            beUnit.SetUnitRoadPoint(kCampData.kPlayerRoadPoint);
            return beUnit;

        }

        public override void OnSecondEvent()
        {
            // The base update runs first, then the effects are refreshed from the current occupy
            // state.
            base.OnSecondEvent();
            UpdateOnSecondEffect();
            bool bFinalBattle = BeMain.KLogicMain.ActGetFinalBattleOn();
            if (bFinalBattle)
            {
                // During the final battle, the game ends with -1 as the winning camp once
                // CheckOnlyBase reports that only bases remain.
                if (UnitEvent.CheckOnlyBase() == true)
                {
                    BeMain.KLogicMain.GameOver(-1,2, false);
                }
            }
        }

        public override void OnPlayerLeave(int iPlayerIndex)
        {
            // The camp of the player who left loses: camp 0 gives the win to 1, and any other camp
            // gives it to 0.
            int iCampID = GetPlayerCamp(iPlayerIndex);
            if (iCampID == 0)
                iCampID = 1; //玩家离开战场，胜者为敌人
            else
                iCampID = 0; //玩家离开战场，胜者为敌人

            BeMain.KLogicMain.GameOver(iCampID, 2,false);
        }
        /// <summary>
        /// Empty override, so this map does nothing at this point.
        /// </summary>
        public override void OnPreTheLastWar()
        {

        }
    }

}
