/*
 * Runs the first guided tutorial level on top of BeFbBaseMap, extending its init, game-begin,
 * per-second and death handling. The start builds both bases, an extra building on each side, and
 * a scripted duel between a weakened friendly unit and one enemy. The start also freezes time and
 * walks the camera through a guide path. After that, death events unlock each step: killing the
 * enemy sends three soldiers at the player, and counts of certain unit types arm guide pointers.
 * Destroying the right-side building summons a large enemy, which drains 10% HP a second down to
 * 4000, and killing it wins the level once.
 */
using Table;
using UnityEngine;
using System.Collections.Generic;

namespace Logic
{
    public class NewTeach_1 : BeFbBaseMap
    {
        private BeUnit kDog = null;
        private BeUnit kSkeleton = null;
        private BeUnit kTempUnit = null;

        /// <summary>
        /// The summoned guardian. It stays null until the building with ID iCreateShouHuShouBuildID
        /// dies, and both the HP drain and the win check wait on it.
        /// </summary>
        private BeUnit kShouhushou = null;

        int iBeginBattleX = 4000;
        long iCreateShouHuShouBuildID = 0;
        /// <summary>
        /// Counts calls to AddUnitInCreateList. Only the very first call can point the guide.
        /// </summary>
        long iCount = 0;

        int iGaoDunBinDead = 0;
        int iGaoDunBinDead2 = 0;
        int iGaoDunBinDead3 = 0;

        bool bCreate = false;
        bool bCreate2 = false;
        bool bCreate3 = false;
        /// <summary>
        /// -1 means unset. Only iTime2 is read back, as a flag in OnSecondEvent that turns the
        /// one-shot pointer off.
        /// </summary>
        int iTime1 = -1;
        int iTime2 = -1;
        int iTime3 = -1;

        /// <summary>
        /// Keeps the base setup, adds the hero-call hook and starts the player with 1000 money.
        /// </summary>
        public override void InitMap()
        {
            base.InitMap();
            DelegateMethod.kDelegateOnPlayerCallHero += OnPlayerCallHero;
            BeMain.KLogicMain.ActSetInitMoney(1000);
        }

        public override void DestroyMap()
        {
            base.DestroyMap();
            DelegateMethod.kDelegateOnPlayerCallHero -= OnPlayerCallHero;
        }

        /// <summary>
        /// Points the guide at kTempUnit only when the first queued unit is of type "UX11". Later
        /// calls only increase the count.
        /// </summary>
        private void AddUnitInCreateList(int iUnitTypeID)
        {
            iCount = iCount + 1;
            if (BeSupport.IDStrToInt("UX11") == iUnitTypeID && iCount == 1)
            {
                BeMain.KIClientMain.SetUnitInGuide(kTempUnit);
            }
        }

        /// <summary>
        /// Builds both sides and the opening duel, then freezes time and starts the guided camera
        /// tour. The tour stops at the friendly unit, then the left base, then the right base, with
        /// the listed zoom and duration values.
        /// </summary>
        public override void OnGameBegin()
        {
            iGtime = 0;
            SetBasePos(450, 1000, 8300, 1000);
            SetMapParam(30, 0, 180, 1, false);
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("UY00", -1, -1, 0, 0, 1);
            m_LeftBase.ActSetUnitInvincible(true);
            // The second left building is stored in kTempUnit as well as in the left base list, so
            // AddUnitInCreateList can point at it later.
            m_LeftBaseID.Add((kTempUnit = BeMain.KLogicMain.ActCreateUnit("UY01", -1, -1, 0, 0, 1)).ActGetUnitID());


            m_RightBase = BeMain.KLogicMain.ActCreateUnit("UZ00", -1, -1, System.Math.PI, 1, 1);
            m_RightBase.ActSetUnitInvincible(true);
            // Destroying this right-side building triggers the guardian in OnUnitDead, so its ID
            // is kept.
            iCreateShouHuShouBuildID = BeMain.KLogicMain.ActCreateUnit("UZ07", -1, -1, System.Math.PI, 1, 1).ActGetUnitID();
            m_RightBaseID.Add(iCreateShouHuShouBuildID);
            // With the bases at 450 and 8300, soldiers spawn at X 1950 for the left side and 6800
            // for the right.
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 1500, m_iLeftBasePosZ, m_iRightBaseX - 1500, m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            // The friendly unit starts at 3950 and the enemy at 4050, so they meet at once. The
            // friendly unit's HP is cut to 60%, so 1000 becomes 600.
            kDog = BeMain.KLogicMain.ActCreateUnit("UX14", iBeginBattleX - 50, m_iLeftBasePosZ, 0, 0, 1, 0, 1);
            BeMain.KIClientMain.SetUnitInGuide(kDog);
            kDog.ActSetFinalPos(m_iRightBaseX, m_iRightBaseZ);
            kDog.KAttr.IUnitHp = kDog.KAttr.IUnitHp * 60 / 100;
            kSkeleton = BeMain.KLogicMain.ActCreateUnit("UX08", iBeginBattleX + 50, m_iLeftBasePosZ, System.Math.PI, 1, 1, 1, 1);

			Log.Debug("新手关卡1HP:" + kSkeleton.KAttr.IUnitHp);

            Log.Debug("新手关卡1");
            // Sets the time scale to zero so nothing moves while the camera tour plays.
            BeMain.KLogicMain.OnSetTimeScale(0, 0);
            Vector3 centerPos;
            centerPos = new Vector3();
            BeMain.KIClientMain.GetCenterPos(ref centerPos);
            List<Vector3> PosList;
            // Each point's X and Z are divided by 100.
            PosList = new List<Vector3>() { 
                                new Vector3(kDog.KAttr.iPosX / 100, 0, kDog.KAttr.iPosY / 100),
                                new Vector3(m_LeftBase.KAttr.iPosX / 100, 0, m_LeftBase.KAttr.iPosY / 100),
                                new Vector3(m_RightBase.KAttr.iPosX / 100, 0, m_RightBase.KAttr.iPosY / 100),
            };
            BeMain.KIClientMain.CameraMoveOnGuideStart(PosList, new List<float>() { 0.8f, 1f, 0.8f }, new List<float>(){1f,0.8f,0.8f});
        }

        /// <summary>
        /// Runs the base death handling first, then checks the dead unit against each tutorial
        /// trigger in turn. One death can advance several counters.
        /// </summary>
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);

            if (kDeadUnit.ActGetUnitID() == kSkeleton.ActGetUnitID())
            {
                BeMain.KIClientMain.PlayAssistSound("YanShi1-1");
                BeCampData kBeCampData = BeMain.KLogicMain.GetBeCampData(1);
                // Three level-5 "UX12" soldiers spawn at camp 1's birth point and head for the
                // left base.
                for (int i = 0; i < 3; i++)
                {
                    BeUnit soldier = BeMain.KLogicMain.ActCreateUnit("UX12", kBeCampData.iBornX, kBeCampData.iBornY, System.Math.PI, 1, 5, 1, 1);
                    soldier.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                }
                BeMain.KIClientMain.PlayAssistSound("YanShi1-3");
            }

            if (kDeadUnit.ActGetUnitTypeID() == Logic.BeSupport.IDStrToInt("UX11") || kDeadUnit.ActGetUnitTypeID() == Logic.BeSupport.IDStrToInt("UX06"))
            {
                iGaoDunBinDead3 = iGaoDunBinDead3 + 1;
                // On the fourth death of type "UX11" or "UX06", the voice line plays once.
                // bCreate3 then arms the forefront-unit pointer in OnSecondEvent.
                if (iGaoDunBinDead3 == 4 && bCreate3 == false)
                {
                    BeMain.KIClientMain.PlayAssistSound("YanShi1-4");
                    bCreate3 = true;
                    iTime2 = iGtime + 2;
                }
            }

            if (kDeadUnit.ActGetUnitID() == iCreateShouHuShouBuildID)
            {
                // The right spawn line moves to 50 short of the right base, at X 8250, and the
                // level-20 guardian is summoned.
                BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 1500, m_iLeftBasePosZ, m_iRightBaseX - 50, m_iRightBaseZ, true);
                kShouhushou = CreateShouHuShou(20);
                iTime1 = iGtime + 2;
            }

            if (kDeadUnit.ActGetUnitTypeID() == Logic.BeSupport.IDStrToInt("UX10") || kDeadUnit.ActGetUnitTypeID() == Logic.BeSupport.IDStrToInt("UX05") && iGaoDunBinDead < 8)
            {
                iGaoDunBinDead = iGaoDunBinDead + 1;
            }

            // bCreate only ever turns on, so once it is set, OnSecondEvent re-points the guide
            // every second.
            if (iGaoDunBinDead == 8 && bCreate == false)
            {
                bCreate = true;
                iTime3 = iGtime + 3;
            }

            if (kDeadUnit.ActGetUnitTypeID() == Logic.BeSupport.IDStrToInt("UX12") && iGaoDunBinDead < 3)
            {
                iGaoDunBinDead2 = iGaoDunBinDead2 + 1;
            }

            if (iGaoDunBinDead2 == 3 && bCreate2 == false)
            {
                bCreate2 = true;
            }

            if (kShouhushou != null)
            {
                // BMapGameOver stops a second win if the game has already ended.
                if (kDeadUnit.ActGetUnitID() == kShouhushou.ActGetUnitID() && !BMapGameOver)
                {
                    BeMain.KIClientMain.PlayAssistSound("YanShi1-13");
                    WinGame();
                }
            }
        }

        /// <summary>
        /// Each second, after the base tick, shrinks the guardian's HP by 10% while it is above
        /// 4000. For example, 10000 becomes 9000 and then 8100, and 4001 becomes 3600, which stops
        /// it. The method also updates the guide pointers armed by the death counters.
        /// </summary>
        public override void OnSecondEvent()
        {
            base.OnSecondEvent();

            int iHp = 0;

            if (kShouhushou != null)
            {
                if (kShouhushou.KAttr.IUnitHp > 4000)
                {
                    iHp = kShouhushou.KAttr.IUnitHp;
                    kShouhushou.KAttr.IUnitHp = iHp * 90 / 100;
                }
            }

            BeUnit kCurUnit = null;
            if (bCreate3 == true && iTime2 != -1)
            {
                kCurUnit = null;
                // Searches camp 0 for its forefront unit. If none is found, the search repeats the
                // next second. Once the guide is set, iTime2 becomes -1 and this branch stops.
                BeMain.KLogicMain.ForefrontUnit(ref kCurUnit, 0, true);
                if (kCurUnit != null)
                {
                    BeMain.KIClientMain.SetUnitInGuide(kCurUnit);
                    iTime2 = -1;
                }
            }

            if (bCreate == true)
            {
                kCurUnit = null;
                BeMain.KLogicMain.ForefrontUnit(ref kCurUnit, 0, true);
                if (kCurUnit != null)
                {
                    BeMain.KIClientMain.SetUnitInGuide(kCurUnit);
                }
            }
        }

        /// <summary>
        /// Doubles the upper HP of each camp-0 "UA01" hero with a buffer equal to twice its current
        /// HP, so 800 HP gains 1600 for 180000. Every camp-0 hero, of any type, is then shown in
        /// the guide with a voice line, once per hero found.
        /// </summary>
        public void OnPlayerCallHero(int iPlayerIndex, int iHeroTypeID)
        {
            FreeList allUnit = BeMain.KLogicMain.GetAllUnitList();
            int lenght = allUnit.Count;
            for (int i = 0; i < lenght; i++)
            {
                BeUnit kCurUnit = (BeUnit)allUnit[i].v;
                if (kCurUnit == null)
                    continue;

                if (kCurUnit.KAttr.uUnitRace == UnitRaceType.U_Hero && kCurUnit.KAttr.ICamp == 0
                    && kCurUnit.KAttr.iUnitTypeID == Logic.BeSupport.IDStrToInt("UA01"))
                {
                    int iAddHp = kCurUnit.KAttr.IUnitHp * 2;
                    kCurUnit.ActAddBufferAppend(BeBufferPropType.BBA_UPPER_HP, 180000, iAddHp, false);
                }

                if (kCurUnit.KAttr.uUnitRace == UnitRaceType.U_Hero && kCurUnit.KAttr.ICamp == 0)
                {
                    BeMain.KIClientMain.SetUnitInGuide(kCurUnit);
                    BeMain.KIClientMain.PlayAssistSound("YanShi1-12");
                }
            }
        }

        /// <summary>
        /// Creates the guardian at the fixed point (6850, 1000) in camp 1 at the given level. It is
        /// sent toward camp 1's attack point along the player road points.
        /// </summary>
        public BeUnit CreateShouHuShou(int iShouHuShouLevel = 20)
        {
            BeCampData kBeCampData = BeMain.KLogicMain.GetBeCampData(1);
            BeUnit kCurUnit = BeMain.KLogicMain.ActCreateUnit("UX09", 6850, 1000, System.Math.PI, 1, iShouHuShouLevel, 1, 1);
            kCurUnit.SetUnitMoveTargetPos(kBeCampData.iAttackX, kBeCampData.iAttackY);
            kCurUnit.SetUnitRoadPoint(kBeCampData.kPlayerRoadPoint);

            return kCurUnit;
        }

        /// <summary>
        /// Sets the star state before the base class ends the game.
        /// </summary>
        protected override void WinGame()
        {
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
            base.WinGame();
        }
    }
}
