/*
 * Five tutorial level scripts, each a subclass of BeFbBaseMap, that place bases and starting
 * units, set up the star goals, react to unit deaths and play timed speech and spawns. In each
 * level, OnGameBegin builds the map and sets iGtime to 0. OnSecondEvent then fires one-off actions
 * on the tick where iGtime equals a fixed value or a value relative to m_iWaitTime. OnUnitDead
 * counts deaths of camp-0 units that are not buildings. WinGame reads that count through SetStart
 * to grade the stars before the base class ends the game. MapLevel_1_1 alone hooks the hero-call
 * delegate and decides win and loss itself instead of calling base.OnUnitDead.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Logic
{
    //我方出生在左侧；敌方出现在右侧；
    //敌方总基地和我方总基地处于画面两极。敌方配有炮塔
    public class MapLevel_1_1 : BeFbBaseMap
    {
        /// <summary>
        /// Set by the first guided OnPlayerCallHero scan and null until then. OnUnitDead compares
        /// each dead unit against it to start the hero-death guidance.
        /// </summary>
        BeUnit kHero;

        /// <summary>
        /// Subscription here must stay paired with the removal in DestroyMap. Otherwise the
        /// delegate keeps a reference to this map and calls OnPlayerCallHero after the map is torn
        /// down.
        /// </summary>
        public override void InitMap()
        {
            base.InitMap();
            // Added after base.InitMap, so a hero call can only reach this handler once the base
            // setup has run.
            DelegateMethod.kDelegateOnPlayerCallHero += OnPlayerCallHero;
        }
        public override void DestroyMap()
        {
            base.DestroyMap();
            // Removes the handler added in InitMap. It uses the same method group, so exactly that
            // subscription is dropped.
            DelegateMethod.kDelegateOnPlayerCallHero -= OnPlayerCallHero;
        }
        /// <summary>
        /// No enemy base is created in this level. The enemy side is only the seven soldiers below,
        /// and OnUnitDead ends the game when the last unit of their camp dies.
        /// </summary>
        public override void OnGameBegin()
        {
            // Restarts the level clock. Every tick test in OnSecondEvent, and the iTime1 deadline,
            // counts from this zero.
            iGtime = 0;
            m_iLevel = 1;

            Logic.BeMain.KIClientMain.SetMapDragArea(36, 26);
         
            SetBasePos(1500, 5000, 4400, 5000);
            m_LeftBase = Logic.BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel);
            // Flags the left base as the level's base building. OnUnitDead matches its unit ID to
            // call LoseGame.
            m_LeftBase.ActSetUnitBaseBuilding(true);
            #region 初始化兵种
            {
                //中排兵开场情葫
                Logic.BeMain.KLogicMain.ActCreateUnit("U101", m_iRightBaseX, m_iRightBaseZ + 450, Math.PI, 1, m_iLevel);
                // The four front units stand at z offsets +450, +150, -450 and -150 from
                // m_iRightBaseZ, 300 apart in the column. This one is kept in kMan because
                // OnSecondEvent and OnUnitDead show speech over it.
                kMan = Logic.BeMain.KLogicMain.ActCreateUnit("U101", m_iRightBaseX, m_iRightBaseZ + 150, Math.PI, 1, m_iLevel);
                Logic.BeMain.KLogicMain.ActCreateUnit("U101", m_iRightBaseX, m_iRightBaseZ - 450, Math.PI, 1, m_iLevel);
                Logic.BeMain.KLogicMain.ActCreateUnit("U101", m_iRightBaseX, m_iRightBaseZ - 150, Math.PI, 1, m_iLevel);

                //前排兵开场情苞
                Logic.BeMain.KLogicMain.ActCreateUnit("U102", m_iRightBaseX + 200, m_iRightBaseZ + 300, Math.PI, 1, m_iLevel);
                // The second column stands 200 further along x, at offsets +300, 0 and -300.
                // kMan_1 and kMan_2 are the speakers at m_iWaitTime + 9 and + 13.
                kMan_1 = Logic.BeMain.KLogicMain.ActCreateUnit("U102", m_iRightBaseX + 200, m_iRightBaseZ, Math.PI, 1, m_iLevel);
                kMan_2 = Logic.BeMain.KLogicMain.ActCreateUnit("U102", m_iRightBaseX + 200, m_iRightBaseZ - 300, Math.PI, 1, m_iLevel);
            }
            #endregion

            // Here the right point is the right base position itself. The other levels use 300
            // short of it.
            Logic.BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX, m_iRightBaseZ, true);

            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);

            // The second argument is 0 here and -1 in SetStart. The 30 and 15 given to stars 1 and
            // 2 match the death-count bounds SetStart tests at the win.
            Logic.BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            Logic.BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            Logic.BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            Logic.BeMain.KLogicMain.AddHeroOnStart(-300);
            global::Log.Debug("Level_1_1");

            // Only in the new-player guide is the hero cooldown set at the start.
            if (BeMain.KLogicMain.bInNewGuide)
                BeMain.KLogicMain.SetHeroCDTime();            
        }
       
        //玩家第一次召唤完成
        BeUnit kMan = null;
        /// <summary>
        /// kMan_1 and kMan_2 are only read as speech anchors in OnSecondEvent.
        /// </summary>
        BeUnit kMan_1 = null;
        BeUnit kMan_2 = null;
        /// <summary>
        /// Counts guided hero calls. Only the first one, when the count becomes 1, runs the hero
        /// setup.
        /// </summary>
        int iClledTimes = 0;
        /// <summary>
        /// Deaths of camp-0 units that are not buildings. The count never drops, and SetStart
        /// grades stars from it.
        /// </summary>
        int iOwnDeadUnitCount = 0;

        /// <summary>
        /// Does nothing outside the guide. On the first guided call it walks the whole unit list
        /// and stops at the first unit whose race is U_Hero and whose camp is 0. It gives that unit
        /// a speech line and sets all three HP values to 150. Later calls only raise the counter.
        /// If the hero is not yet in the list when the call arrives, no unit gets the setup.
        /// </summary>
        public void OnPlayerCallHero(int iPlayerIndex,int iHeroTypeID)
        {
            if (!BeMain.KLogicMain.bInNewGuide)
                return;

            iClledTimes++;
            if (iClledTimes < 2)
            {
                // List entries hold their unit in v, and entries with a null v are skipped.
                FreeList allUnit = BeMain.KLogicMain.GetAllUnitList();
                int iListCount = allUnit.Count;
                for (int i = 0; i < iListCount; i++)
                {
                    kHero = (BeUnit)allUnit[i].v;
                    if (kHero == null)
                        continue;
                    if (kHero.KAttr.uUnitRace == UnitRaceType.U_Hero && kHero.KAttr.ICamp == 0)
                    {
                        //出场英雄口号
                        BeMain.KIClientMain.AddUnitPop(kHero.ActGetUnitID(), "让你们看看我的厉害！", "OverHead Ref", -0.3f, 5000);
                        // Base max, max and current HP are all written. This makes the hero start
                        // full at 150, with current HP never above the new maximum.
                        kHero.KAttr.iUnitBaseMaxHp = 150;
                        kHero.KAttr.iUnitMaxHp = 150;
                        kHero.KAttr.IUnitHp = 150;

                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Base.OnUnitDead is not called, so this method alone decides win and loss for this level.
        /// Three independent checks run in order: the enemy wipe-out test, the left-base loss test
        /// and the hero-death guidance. A single death can trigger more than one of them.
        /// </summary>
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }

            //敌方士兵全部阵亡，赢得游戏
            if (kDeadUnit.ActGetUnitTypeID() == BeSupport.IDStrToInt("U101") || kDeadUnit.ActGetUnitTypeID() == BeSupport.IDStrToInt("U102"))
            {
                // This stays true only when no unit of the dead unit's camp is still alive, and
                // true is the condition for winning.
                bool bAllDead = true;
                // Every unit of the dead soldier's camp counts, not only U101 and U102. For
                // example, with one U102 still alive the loop breaks, bAllDead stays false and the
                // game goes on.
                List<BeUnit> all = BeMain.KLogicMain.GetSameCampAllUnit(kDeadUnit.KAttr.ICamp);
                BeUnit kOther = null;
                for (int i = 0; i < all.Count; i++)
                {
                    kOther = all[i];
                    if (kOther.IsAlive())
                    {
                        bAllDead = false;
                        break;
                    }
                }
                // The BMapGameOver check keeps WinGame, and with it the star grading, from running
                // again on later deaths once the game is over.
                if (bAllDead && !BMapGameOver)
                {
                    WinGame();
                }
            }

            //我方基地被摧毁，输掉游戏
            if (kDeadUnit.ActGetUnitID() == m_LeftBase.ActGetUnitID())
            {
                // Unlike the win above, this call is not guarded by BMapGameOver.
                LoseGame();
            }
            if (kHero != null)
            {
                // Units are compared by ID, not by reference.
                if (kHero.ActGetUnitID() == kDeadUnit.ActGetUnitID())
                {
                    BeMain.KIClientMain.AddUnitPop(kMan.ActGetUnitID(), "轻松，下次叫上其他部队一起来吧", "OverHead Ref", 0.1f, 5000);

                    BeMain.KIClientMain.SetGuideLevelSound("英雄血量为0会暂时脱离战场", "1-1-3");

                    // Schedules the follow-up voice six ticks later. A hero dying when iGtime is
                    // 40 makes OnSecondEvent play it on the call where iGtime equals 46.
                    iTime1 = iGtime + 6;
                }
            }
        }

        /// <summary>
        /// Star 0 is always activated. The other stars depend on iOwnDeadUnitCount. At 10 deaths,
        /// stars 1 and 2 are both activated. At 20, only star 1 is. At 31 or more, neither is.
        /// </summary>
        void SetStart()
        {
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
            if (iOwnDeadUnitCount <= 15)
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
                BeMain.KLogicMain.ActSetStarActive(2, -1, 15);
            }
            else if (iOwnDeadUnitCount > 15 && iOwnDeadUnitCount <= 30)
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
            }
        }

        /// <summary>
        /// SetStart runs before base.WinGame, so the star results are in place before the base
        /// class finishes the game.
        /// </summary>
        protected override void WinGame()
        {
            SetStart();
            base.WinGame();
        }
        /// <summary>
        /// Holds -1 until a hero death sets a real tick. Since iGtime starts at 0, the guidance
        /// test in OnSecondEvent cannot match before then.
        /// </summary>
        int iTime1 = -1;
        /// <summary>
        /// The base call comes first, so the checks below see iGtime as it stands after it. Each
        /// check is an equality test, so it fires on one tick only. A tick that is skipped or
        /// passed never fires it.
        /// </summary>
        public override void OnSecondEvent()
        {
            base.OnSecondEvent();

            //第一次死亡引导
            if (iTime1 == iGtime)
            {
                // Runs six ticks after the hero's death, as set in OnUnitDead.
                BeMain.KIClientMain.SetGuideLevelSound("请召唤士兵与指挥官一起发起攻击", "1-1-4");
            }

            //士兵口号
            if(iGtime == m_iWaitTime + 4)
            {
                // At m_iWaitTime + 4 the banner is shown, and the three soldiers then speak at +4,
                // +9 and +13. The last line stays up for 8000 instead of 5000.
                ShowBanner(5);
                BeMain.KIClientMain.AddUnitPop(kMan.ActGetUnitID(), "保护好后排", "OverHead Ref", 0.1f, 5000);
            }
            if (iGtime == m_iWaitTime + 9)
            {
                BeMain.KIClientMain.AddUnitPop(kMan_1.ActGetUnitID(), "躲在肉盾后面输出真开心", "OverHead Ref", 0.1f, 5000);
            }
            if (iGtime == m_iWaitTime + 13)
            {
                BeMain.KIClientMain.AddUnitPop(kMan_2.ActGetUnitID(), "注意，英雄死亡后过一段时间还可以重新入场", "OverHead Ref", 0.1f, 8000);
            }
        }
    }

    //我方配有炮塔；
    //敌方出现在右侧；投弹兵出现
    public class MapLevel_1_2 : BeFbBaseMap
    {
        /// <summary>
        /// Unlike 1_1, both sides get a base and a defence unit, and both bases are invincible. Win
        /// and loss come from base.OnUnitDead, with this class only adding the death count.
        /// </summary>
        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(102);

            Logic.BeMain.KIClientMain.SetMapDragArea(43, 26);
         
            SetBasePos(1500, 5000, 5500, 5000);
            m_LeftBase = Logic.BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            // Only the defence unit's ID is stored, in m_LeftBaseID. The unit object itself is not
            // kept.
            m_LeftBaseID.Add(Logic.BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ, 0, 0, m_iLevel).ActGetUnitID());
            m_RightBase = Logic.BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            // The enemy defence unit stands 500 in front of the right base. Its ID goes to
            // m_RightBaseID.
            m_RightBaseID.Add(Logic.BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ, Math.PI, 1, m_iLevel).ActGetUnitID());
            // Both soldier points are 300 out from their base: in front of the left base and short
            // of the right one.
            Logic.BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);

            Logic.BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            Logic.BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            Logic.BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            Logic.BeMain.KLogicMain.AddHeroOnStart(-300);
            global::Log.Debug("Level_1_2");
        }

        /// <summary>
        /// Holds the most recent scripted spawn. It is only used right after being assigned.
        /// </summary>
        BeUnit kMan = null;
        int iOwnDeadUnitCount = 0;
        /// <summary>
        /// The death is counted before the base handler runs. If the base handler wins the game on
        /// this death, WinGame's grading already includes it.
        /// </summary>
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }
        
        /// <summary>
        /// Same ordering as in 1_1: stars are graded from iOwnDeadUnitCount before base.WinGame.
        /// </summary>
        protected override void WinGame()
        {
            SetStart();
            base.WinGame();
        }

        /// <summary>
        /// Same bounds as in 1_1. Up to 15 own deaths earns stars 1 and 2, 16 to 30 only star 1,
        /// and more than 30 only star 0.
        /// </summary>
        void SetStart()
        {
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
            if (iOwnDeadUnitCount <= 15)
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
                BeMain.KLogicMain.ActSetStarActive(2, -1, 15);
            }
            else if (iOwnDeadUnitCount > 15 && iOwnDeadUnitCount <= 30)
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
            }
        }

        public override void OnSecondEvent()
        {
            base.OnSecondEvent();
            // The base labels go up on tick 1 and last 60000.
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫基地",
                    "OverHead Ref", 0.1f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁基地",
                    "OverHead Ref", 0.1f, 60000);
            }

            //士兵口号
            if (iGtime == m_iWaitTime)
            {
                // This block and the spawn below test the same tick and both run. The banner comes
                // first, then the spawn.
                ShowBanner(5);
            }

            //投弹士兵口号
            if (iGtime == m_iWaitTime)
            {
                // The enemy thrower appears 300 short of the right base. ActSetFinalPos sends it
                // toward the left base position.
                kMan = BeMain.KLogicMain.ActCreateUnit("UL26", m_iRightBaseX - 300, m_iRightBaseZ, Math.PI, 1, m_iLevel);
                kMan.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                BeMain.KIClientMain.AddUnitPop(kMan.ActGetUnitID(), "冲啊，我们从来都是不畏死亡", "OverHead Ref", 0.1f, 6000);
            }
        }
    }

    //1、 教学内容： 怪物有护盾保护
    //2、 战斗需要集合多兵种一起冲锋战斗
    //3、 带手盾兵的兵种
    public class MapLevel_1_3 : BeFbBaseMap
    {
        /// <summary>
        /// Overwritten by each scripted spawn. After m_iWaitTime + 10 it refers to the second UL46.
        /// </summary>
        BeUnit kMan = null;
        int iOwnDeadUnitCount = 0;

        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(103);

            BeMain.KIClientMain.SetMapDragArea(43, 26);
         
            SetBasePos(1500, 5000, 5500, 5000);
            // The left base and both sides' defence units are built as in 1_4. The defence units
            // form pairs 300 to either side of each base's z. Here the left base is created with
            // Math.PI as its angle argument.
            m_LeftBase = Logic.BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, Math.PI, 0, m_iLevel);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBaseID.Add(Logic.BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(Logic.BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel).ActGetUnitID());
            m_RightBase = Logic.BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iLeftBasePosZ, Math.PI, 1, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            m_RightBaseID.Add(Logic.BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ + 300, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(Logic.BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ - 300, Math.PI, 1, m_iLevel).ActGetUnitID());
            Logic.BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            // Wave timing and income from the base-class fields are handed to BarrierPubFunc after
            // all units are placed.
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);

            Logic.BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            Logic.BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            Logic.BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            Logic.BeMain.KLogicMain.AddHeroOnStart(-300);
            global::Log.Debug("Level_1_3");
        }
        /// <summary>
        /// Counts the death, then passes it to base.OnUnitDead for the win and loss rules, as in
        /// 1_2.
        /// </summary>
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }

        /// <summary>
        /// Grades stars before the base win handling.
        /// </summary>
        protected override void WinGame()
        {
            SetStart();
            base.WinGame();
        }

        /// <summary>
        /// Same grading as in 1_1. For example, 16 deaths gives stars 0 and 1.
        /// </summary>
        void SetStart()
        {
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
            if (iOwnDeadUnitCount <= 15)
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
                BeMain.KLogicMain.ActSetStarActive(2, -1, 15);
            }
            else if (iOwnDeadUnitCount > 15 && iOwnDeadUnitCount <= 30)
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
            }
        }

        /// <summary>
        /// The guided actions on tick m_iWaitTime run in this order: card spawns, banner, then the
        /// UL46 spawn. Base labels and the guide money follow at m_iWaitTime + 1, and the voice at
        /// + 2. A second UL46 comes at + 10 without speech.
        /// </summary>
        public override void OnSecondEvent()
        {
            base.OnSecondEvent();

            //新手教学
            if (iGtime == 1 + m_iWaitTime)
            {
                // In this level the labels wait until one tick after m_iWaitTime. The other levels
                // show them on tick 1.
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫基地", 
                    "OverHead Ref", 0.1f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁基地", 
                    "OverHead Ref", 0.1f, 60000);

                // Only guided players get the extra 220, paid to player 0.
                if(BeMain.KLogicMain.bInNewGuide)
                    BeMain.KLogicMain.AddPlayerMoney(0, 220, true);
            }
            
            //新手引导：进攻
            if (iGtime == m_iWaitTime && BeMain.KLogicMain.bInNewGuide)
            {
                // Scans the current card hand for the first card whose original unit type is UB07.
                // cardPos stays -1 if none matches.
                BeCard[] allCard = BeMain.KLogicMain.KCurPlayerCard;
                int cardPos = -1;
                for (int i = 0; i < allCard.Length; i++)
                {
                    if (allCard[i].iOrgUnitTypeID == BeSupport.IDStrToInt("UB07"))
                    {
                        cardPos = i;
                        break;
                    }
                }
                if (cardPos != -1)
                {
                    // Five units are created from the same card slot for player 0. If no UB07 card
                    // is in hand, nothing is created.
                    for (int i = 0; i < 5; i++)
                    {
                        BeMain.KLogicMain.CreateNewUnit(0, cardPos);
                    }
                }
            }
            
            //语音提示引导：作战时间
            if (iGtime == m_iWaitTime + 2 && BeMain.KLogicMain.bInNewGuide)
            {
                // The voice plays two ticks after m_iWaitTime, and only in the guide.
                BeMain.KIClientMain.SetGuideLevelSound("", "1-3-2");
            }
            //士兵口号
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
            // The shielded enemy spawns 300 short of the right base, heads for the left base and
            // announces itself.
            if (iGtime == m_iWaitTime)
            {
                kMan = BeMain.KLogicMain.ActCreateUnit("UL46", m_iRightBaseX - 300, m_iRightBaseZ, Math.PI, 1, m_iLevel);
                kMan.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                BeMain.KIClientMain.AddUnitPop(kMan.ActGetUnitID(), "举起盾牌！挡住", "OverHead Ref", 0.1f, 6000);
            }
            // The second shielded enemy reuses kMan and has no speech line.
            if (iGtime == m_iWaitTime + 10)
            {
                kMan = BeMain.KLogicMain.ActCreateUnit("UL46", m_iRightBaseX - 300, m_iRightBaseZ, Math.PI, 1, m_iLevel);
                kMan.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
        }
    }

    /// <summary>
    /// Tutorial level with the same layout as 1_3. It shows the base labels on tick 1, gives no
    /// guide money, plays voice 1-4-3 and sends two UM83 units that both speak.
    /// </summary>
    public class MapLevel_1_4 : BeFbBaseMap
    {
        BeUnit kMan = null;
        /// <summary>
        /// Own non-building deaths, read only by SetStart.
        /// </summary>
        int iOwnDeadUnitCount = 0;

        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;
            // The number passed to InitEmenyDic follows the level, as 102, 103 and 105 do in the
            // sibling classes.
            InitEmenyDic(104);

            BeMain.KIClientMain.SetMapDragArea(43, 26);

            SetBasePos(1500, 5000, 5500, 5000);
            m_LeftBase = Logic.BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBaseID.Add(Logic.BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(Logic.BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel).ActGetUnitID());
            m_RightBase = Logic.BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel);
            m_RightBase.ActSetUnitInvincible(true);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBaseID.Add(Logic.BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iLeftBasePosZ + 300, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(Logic.BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iLeftBasePosZ - 300, Math.PI, 1, m_iLevel).ActGetUnitID());
            // The soldier points match 1_2 and 1_3: 300 in front of the left base and 300 short of
            // the right one.
            Logic.BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);

            Logic.BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            Logic.BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            Logic.BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            Logic.BeMain.KLogicMain.AddHeroOnStart(-300);
            global::Log.Debug("Level_1_4");
        }
        /// <summary>
        /// Counts the death first, then hands it to base.OnUnitDead for win and loss.
        /// </summary>
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }

        /// <summary>
        /// Star grading runs before base.WinGame, as in the other levels.
        /// </summary>
        protected override void WinGame()
        {
            SetStart();
            base.WinGame();
        }

        /// <summary>
        /// Same 15 and 30 bounds as the other levels. At exactly 30 deaths star 1 is still given.
        /// </summary>
        void SetStart()
        {
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
            if (iOwnDeadUnitCount <= 15)
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
                BeMain.KLogicMain.ActSetStarActive(2, -1, 15);
            }
            else if (iOwnDeadUnitCount > 15 && iOwnDeadUnitCount <= 30)
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
            }
        }

        public override void OnSecondEvent()
        {
            base.OnSecondEvent();
            // The base labels appear on tick 1 for 60000, before the wave starts at m_iWaitTime.
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫基地", 
                    "OverHead Ref", 0.1f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁基地", 
                    "OverHead Ref", 0.1f, 60000);
            }
            //新手引导：进攻
            if (iGtime == m_iWaitTime && BeMain.KLogicMain.bInNewGuide)
            {
                // As in 1_3, five units come from the first UB07 card slot, and none come if the
                // hand has no such card.
                BeCard[] allCard = BeMain.KLogicMain.KCurPlayerCard;
                int cardPos = -1;
                for (int i = 0; i < allCard.Length; i++)
                {
                    if (allCard[i].iOrgUnitTypeID == BeSupport.IDStrToInt("UB07"))
                    {
                        cardPos = i;
                        break;
                    }
                }
                if (cardPos != -1)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        BeMain.KLogicMain.CreateNewUnit(0, cardPos);
                    }
                }
            }
            
            //语音提示引导：此次关卡
            if (iGtime == m_iWaitTime + 2 && BeMain.KLogicMain.bInNewGuide)
            {
                // Guide voice two ticks after the wave starts.
                BeMain.KIClientMain.SetGuideLevelSound("", "1-4-3");
            }

            if (iGtime == m_iWaitTime)
            {
                // This block and the next one share the tick. The banner comes before the first
                // UM83 spawn.
                ShowBanner(5);
            }
            //士兵口号
            if (iGtime == m_iWaitTime)
            {
                // Each UM83 appears 300 short of the right base and is sent toward the left base.
                // The one at + 10 has its own line.
                kMan = BeMain.KLogicMain.ActCreateUnit("UM83", m_iRightBaseX - 300, m_iRightBaseZ, Math.PI, 1, m_iLevel);
                kMan.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                BeMain.KIClientMain.AddUnitPop(kMan.ActGetUnitID(), "我们需要肉盾", "OverHead Ref", 0.1f, 6000);
            }
            if (iGtime == m_iWaitTime + 10)
            {
                kMan = BeMain.KLogicMain.ActCreateUnit("UM83", m_iRightBaseX - 300, m_iRightBaseZ, Math.PI, 1, m_iLevel);
                kMan.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                BeMain.KIClientMain.AddUnitPop(kMan.ActGetUnitID(), "我们的肉盾怎么还没赶到", "OverHead Ref", 0.1f, 6000);
            }
        }
    }

    //我方出生在左侧；敌方出现在右侧；
    //敌方总基地和我方总基地处于画面两极。怪物多种类开始出现
    public class MapLevel_1_5 : BeFbBaseMap
    {
        /// <summary>
        /// Holds the latest scripted spawn, first a UL46 and then a UM83.
        /// </summary>
        BeUnit kMan = null;
        int iOwnDeadUnitCount = 0;

        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(105);

            Logic.BeMain.KIClientMain.SetMapDragArea(43, 26);
          
            SetBasePos(1500, 5000, 5500, 5000);
            m_LeftBase = Logic.BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            // The two left defence units stand 400, not 300, to either side of the left base's z.
            m_LeftBaseID.Add(Logic.BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 400, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(Logic.BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 400, 0, 0, m_iLevel).ActGetUnitID());
            m_RightBase = Logic.BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            // Three enemy defence units: one 500 in front of the right base and two 900 in front
            // at z ±400.
            m_RightBaseID.Add(Logic.BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(Logic.BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 900, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(Logic.BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 900, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            Logic.BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);

            Logic.BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            Logic.BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            Logic.BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            // Unlike the other levels, this OnGameBegin writes no debug log line.
            Logic.BeMain.KLogicMain.AddHeroOnStart(-300);
        }
        /// <summary>
        /// Counts own non-building deaths for SetStart before the base handler applies the level's
        /// win and loss rules.
        /// </summary>
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }

        /// <summary>
        /// Stars are graded before the base class ends the game.
        /// </summary>
        protected override void WinGame()
        {
            SetStart();
            base.WinGame();
        }

        /// <summary>
        /// With 25 deaths the middle branch applies, so stars 0 and 1 are activated.
        /// </summary>
        void SetStart()
        {
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
            if (iOwnDeadUnitCount <= 15)
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
                BeMain.KLogicMain.ActSetStarActive(2, -1, 15);
            }
            else if (iOwnDeadUnitCount > 15 && iOwnDeadUnitCount <= 30)
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
            }
        }

        public override void OnSecondEvent()
        {
            base.OnSecondEvent();
            // Labels for both bases on tick 1, shown for 60000.
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫基地", 
                    "OverHead Ref", 0.1f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁基地", 
                    "OverHead Ref", 0.1f, 60000);
            }
            //士兵口号
            if (iGtime == m_iWaitTime)
            {
                // This block and the one below share the tick, so the banner and the first spawn
                // happen together.
                ShowBanner(5);
            }
    
            if (iGtime == m_iWaitTime)
            {
                kMan = BeMain.KLogicMain.ActCreateUnit("UL46", m_iRightBaseX - 300, m_iRightBaseZ, Math.PI, 1, m_iLevel);
                kMan.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                BeMain.KIClientMain.AddUnitPop(kMan.ActGetUnitID(), "最厉害的士兵需要我！", "OverHead Ref", 0.1f, 6000);
            }
            // Three ticks after the UL46, a UM83 follows from the same spot toward the left base
            // with its own line.
            if (iGtime == m_iWaitTime + 3)
            {
                kMan = BeMain.KLogicMain.ActCreateUnit("UM83", m_iRightBaseX - 300, m_iRightBaseZ, Math.PI, 1, m_iLevel);
                kMan.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                BeMain.KIClientMain.AddUnitPop(kMan.ActGetUnitID(), "嘎嘎~有了高盾兵，感觉就是不一样！", "OverHead Ref", 0.1f, 6000);
            }
        }
    }
}
