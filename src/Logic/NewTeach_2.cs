/*
 * Scripted tutorial battle. OnGameBegin gives the player a hero with inflated HP and three UX07
 * allies facing six right-camp UX05 units near X 4000; after that, UX05 deaths and a per-second
 * timer drive the script. The sixth UX05 death spawns five more at the right camp's born point and
 * records iTime1, and the eleventh death records iTime2. OnSecondEvent fires popups, guide focus
 * and sounds at fixed offsets from those times. Starting money is set in InitMap after
 * base.InitMap.
 */
namespace Logic
{
    public class NewTeach_2 : BeFbBaseMap
    {
        BeUnit kHero;
        BeUnit kShowBubble;
        /// <summary>
        /// X where the opening skirmish is staged: the hero starts 150 behind it, the allies 200
        /// behind and the enemies 100 ahead.
        /// </summary>
        int iBeginBattleX = 4000;

        /// <summary>
        /// Both counters count UX05 deaths. The first stops at 6 to trigger the reinforcement; the
        /// second stops at 11, which is the 6 opening units plus the 5 reinforcements.
        /// </summary>
        int iGaoDunBin1Dead = 0;
        int iGaoDunBin2Dead = 0;

        /// <summary>
        /// Times start at -1 so the offset checks in OnSecondEvent stay off until they are set. The
        /// iTime1 checks are also guarded by bCreate, because iTime1 + 9 equals 8 while iTime1 is
        /// still -1.
        /// </summary>
        int iTime1 = -1;
        int iTime2 = -1;
        int iTime3 = -1;


        /// <summary>
        /// Each flag is set once, so the sixth-death and eleventh-death branches run only once even
        /// though the counters stay at their caps.
        /// </summary>
        bool bShowBubble = false;
        bool bCreate = false;
    
        public override void InitMap()
        {
            base.InitMap();

            BeMain.KLogicMain.ActSetInitMoney(1000);   
        }

        public override void OnGameBegin()
        {
            iGtime = 0;

            SetBasePos(450, 1000, 8300, 1000);
            SetMapParam(50,0,180, 1, false);

            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("UY00", -1, -1, 0, (int)BeCampType.BCT_LEFT, 1, -1, 1);
            m_LeftBase.ActSetUnitInvincible(true);

            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("UY01", -1, -1, 0, (int)BeCampType.BCT_LEFT, 1, -1, 1).ActGetUnitID());

            m_RightBase = BeMain.KLogicMain.ActCreateUnit("UX15", -1, -1, System.Math.PI, (int)BeCampType.BCT_RIGHT, 1, -1, 1);

            //士兵出生点设定
            BeMain.KLogicMain.SetSoliderPos(this.m_iLeftBasePosX + 1500, this.m_iLeftBasePosZ, this.m_iRightBaseX - 450, this.m_iRightBaseZ);
            //设定波数
            BarrierPubFunc.SetBarrierInfo(this.m_iWaveTime, this.m_iWaitTime, this.m_iMaxTurn, this.m_bFinalTurn, this.m_iSecondMoney);


            kHero = BeMain.KLogicMain.AddHero(iBeginBattleX - 150, m_iLeftBasePosZ, 0);
            // HP is scaled to 30 times the base value and filled, then ActAddUnitHp is asked for
            // twice that amount again. For example, base 100 gives max 3000, current 3000 and a
            // further 6000 requested.
            kHero.KAttr.iUnitMaxHp = kHero.KAttr.IUnitHp * 30;
            kHero.KAttr.IUnitHp = kHero.KAttr.iUnitMaxHp;
            kHero.ActAddUnitHp(kHero.KAttr.IUnitHp * 2);
            kHero.AddUnitBuff(kHero, 100000);
            BeMain.KIClientMain.SetUnitInGuide(kHero);

            // Allies line up at Z offsets +100, +50 and 0, and the six enemies span +150 down to
            // -100 in steps of 50. Each unit is sent to the opposite base.
            for (int i = 0; i < 3; i++)
            {
                BeMain.KLogicMain.ActCreateUnit("UX07", iBeginBattleX - 200, m_iLeftBasePosZ + 100 - i * 50, 0, (int)BeCampType.BCT_LEFT, 1, -1, 1).ActSetFinalPos(m_iRightBaseX, m_iRightBaseZ);
            }

            for (int i = 0; i < 6; i++)
            {
                BeMain.KLogicMain.ActCreateUnit("UX05", iBeginBattleX + 100, m_iLeftBasePosZ + 150 - i * 50, System.Math.PI, (int)BeCampType.BCT_RIGHT, 1, -1, 1).ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);

            }

            global::Log.Debug("新手关卡2");

        }

        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);

            if (kDeadUnit.ActGetUnitTypeID() == BeSupport.IDStrToInt("UX05"))
            {
                if (iGaoDunBin1Dead < 6)
                {
                    iGaoDunBin1Dead++;
                }
            }

            // bCreate keeps the reinforcement from spawning again, because iGaoDunBin1Dead stays
            // at 6 once it reaches it.
            if ((iGaoDunBin1Dead == 6) && (!bCreate))//敌方6个死开始进攻
            {
                bCreate = true;
                //敌方
                iTime1 = iGtime + 1;

                BeMain.KIClientMain.AddUnitPop(kHero.ActGetUnitID(), string.Format("哈哈，一群渣渣！"), "Origin Ref", 0.45f, 1500);

                // Reinforcements appear at the right camp's current born point. The third one,
                // index 2, gets a popup and the guide focus.
                BeCampData kdataTemp = BeMain.KLogicMain.GetBeCampData((int)BeCampType.BCT_RIGHT);
                for (int i = 0; i < 5; ++i)
                {
                    BeUnit kUnitAI = BeMain.KLogicMain.KUnitMgr.CreateMonster(BeSupport.IDStrToInt("UX05"), kdataTemp.iBornX, kdataTemp.iBornY, 1, (int)BeCampType.BCT_RIGHT, 1, 1);
                    kUnitAI.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                    if (i == 2)
                    {
                        BeMain.KIClientMain.AddUnitPop(kUnitAI.ActGetUnitID(), "杀死他们！", "Origin Ref", 0.45f, 2000);
                        BeMain.KIClientMain.SetUnitInGuide(kUnitAI);
                    }
                }

            }

            if (kDeadUnit.ActGetUnitTypeID() == BeSupport.IDStrToInt("UX05"))
            {
                if (iGaoDunBin2Dead < 11)
                {
                    iGaoDunBin2Dead++;
                }
            }

            if (iGaoDunBin2Dead == 11)
            {

                if (!bShowBubble)
                {
                    bShowBubble = true;
                    iTime2 = iGtime + 1;
                }
            }
        }

        /// <summary>
        /// Index 0 is set before base.WinGame, and the sound plays after it.
        /// </summary>
        protected override void WinGame()
        {
            BeMain.KLogicMain.ActSetStarActive(0,-1,-1);
            base.WinGame();
            BeMain.KIClientMain.PlayAssistSound("YanShi2-6");
        }

        public override void OnSecondEvent()
        {
            base.OnSecondEvent();

            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(kHero.ActGetUnitID(), "该死！怎么这么多敌兵！", "Origin Ref", 0.45f, 3000);
                BeMain.KIClientMain.PlayAssistSound("YanShi2-1");
            }

            if (iGtime == 3)
            {
                iTime3 = iGtime + 10;
            }

            // Nine seconds after iTime1, the hero shows the counterattack popup and regains the
            // guide focus.
            if (iGtime == iTime1 + 9)
            {
                if (bCreate)
                {
                    BeMain.KIClientMain.AddUnitPop(kHero.ActGetUnitID(), "提升了科技就是不一样啊！哈哈，开始反击，推到他们的基地！", "Origin Ref", 0.45f, 2000);
                    BeMain.KIClientMain.SetUnitInGuide(kHero);
                }
            }

            if ((bShowBubble) && (iTime2 == iGtime))
            {
                BeMain.KIClientMain.SetUnitInGuide(m_RightBase);
                BeMain.KIClientMain.PlayAssistSound("YanShi2-5");
            }


            // ForefrontUnit fills kShowBubble by reference; the popup and guide run only when it
            // comes back non-null.
            if ((bShowBubble) && (iTime2 + 2 == iGtime))
            {
                BeMain.KLogicMain.ForefrontUnit(ref kShowBubble, (int)BeCampType.BCT_LEFT, false);

                if (kShowBubble != null)
                {
                    BeMain.KIClientMain.AddUnitPop(kShowBubble.ActGetUnitID(), string.Format("已锁定目标，前进！"), "Origin Ref", 0.45f, 3000);
                    BeMain.KIClientMain.SetUnitInGuide(kShowBubble);
                }
            }


            // Sequence after the reinforcement: one second later the hero warns about the upgraded
            // shields, two seconds later the guide returns to him, and four seconds later the
            // guide goes to the unit ForefrontUnit fills for the left camp.
            if (iTime1 + 1 == iGtime)
            {
                if (bCreate)
                {                    
                    BeMain.KIClientMain.AddUnitPop(kHero.ActGetUnitID(), "完了，敌方的高盾兵升级了科技提升了防御！", "Origin Ref", 0.45f, 3000);
                }
            }

            if (iTime1 + 2 == iGtime)
            {
                if (bCreate)
                {
                    BeMain.KIClientMain.SetUnitInGuide(kHero);
                }
            }

            if (iTime1 + 4 == iGtime)
            {
                if (bCreate)
                {
                    BeUnit kNoUse = new BeUnit();
                    BeMain.KLogicMain.ForefrontUnit(ref kNoUse, (int)BeCampType.BCT_LEFT, false);
                    BeMain.KIClientMain.SetUnitInGuide(kNoUse);
                }
            }
        }
    }
}
