/*
 * Runs a map where one batch of right-camp units appears, wanders inside a fixed rectangle, and
 * must be killed to earn stars. OnGameBegin builds a per-type kill tally and shows each star's
 * goal. OnSecondEvent spawns the units at second 1 and gives units of camp 1 new random targets
 * every third second. OnUnitDead sends each death into the tally, which updates or completes that
 * type's star, and also counts total deaths toward a win. LoseGame still grants a win if the
 * star-0 type has been fully killed.
 */
using System.Collections.Generic;
using System;


namespace Logic
{
    public class Funny_Map_01_2 : BeFbBaseMap
    {
        /// <summary>
        /// Kill goals per star tier: indices 0, 1 and 2 hold 1, 5 and 20. Their sum, 26, is the
        /// total death count that wins in OnUnitDead.
        /// </summary>
        private int[] StarArray = new int[]{1,5,20};
        /// <summary>
        /// Per-type tally keyed by unit type ID string. JudgeDeadUnit matches deaths to keys
        /// through BeSupport.IDStrToInt.
        /// </summary>
        private Dictionary<string, UnitNum> m_UnitList = new Dictionary<string, UnitNum>();
        private int iCount = 0;
        /// <summary>
        /// Spawn and wander rectangle: X between iActLeftPos and iActRightPos, Y between
        /// iActBottomPos and iActTopPos. It is used both at creation and for every new attack
        /// target.
        /// </summary>
        private const int iActLeftPos = 2700;
        private const int iActRightPos = 5900;
        private const int iActBottomPos = 4500;
        private const int iActTopPos = 5400;
        private const string sTipMessage = "来砸我呀！";

        /// <summary>
        /// Goal for one unit type: m_iAllNum kills are needed, m_iStarNum is the star they fill,
        /// and m_iRealNum counts the kills seen so far.
        /// </summary>
        private class UnitNum
        {
            public int m_iAllNum;
            public int m_iStarNum;
            public int m_iRealNum = 0;
            public UnitNum(int iAllNum, int iStarNum)
            {
                m_iAllNum = iAllNum;
                m_iStarNum = iStarNum;
                m_iRealNum = 0;
            }
        }
        /// <summary>
        /// Clearing first keeps a second call from throwing on duplicate keys. UK01 needs 20 kills
        /// for star 2, UK02 needs 5 for star 1, and UK03 needs 1 for star 0.
        /// </summary>
        private void InitUnitList()
        {
            m_UnitList.Clear();
            m_UnitList.Add("UK01", new UnitNum(StarArray[2], 2));
            m_UnitList.Add("UK02", new UnitNum(StarArray[1], 1));
            m_UnitList.Add("UK03", new UnitNum(StarArray[0], 0));
        }
        public override void OnGameBegin()
        {
            InitUnitList();
            SetMapParam(0, 5, 50, 1, false);
            BeMain.KLogicMain.ActSetInitMoney(0);
            BarrierPubFunc.SetBarrierBtnVisible(false, false, false, false, false, false);
            BeMain.KLogicMain.ActSetMagicTypeID(4, 1, 0);
            BeMain.KIClientUIInteractiveEx.SetGameMaigc(4, 1, 0);
            // Each star starts at 0 of its goal. JudgeDeadUnit later raises the middle argument,
            // and passes -1, -1 once the goal is met.
            BeMain.KLogicMain.ActSetStarActive(0,0,StarArray[0]);
            BeMain.KLogicMain.ActSetStarActive(1, 0, StarArray[1]);
            BeMain.KLogicMain.ActSetStarActive(2, 0, StarArray[2]);
            ShowBanner(5);
            BeMain.KIClientUIInteractiveEx.SetFinalTurnCamerPo(true);
            BeMain.KIClientMain.SetMapDragArea(43,43);
        }
        /// <summary>
        /// Creates m_iAllNum units per type at random points in the rectangle. Each gets a hit
        /// effect at its spawn point and an immediate random attack target, and only UK03 units get
        /// the tip pop-up.
        /// </summary>
        private void CreateListUnit()
        {
            foreach (KeyValuePair<string, UnitNum> _UnitListTemp in m_UnitList)
            {
                for (int i=0;i<_UnitListTemp.Value.m_iAllNum;i++)
                {
                    int iActPosX = BeMain.KLogicMain.ActGetRandNum(iActLeftPos, iActRightPos);
                    int iActPosY = BeMain.KLogicMain.ActGetRandNum(iActBottomPos, iActTopPos);
                    BeUnit pkMapUnit;
                    // Created on the right camp, facing Math.PI radians.
                    pkMapUnit=BeMain.KLogicMain.ActCreateUnit(_UnitListTemp.Key, iActPosX, iActPosY, Math.PI, (int)BeCampType.BCT_RIGHT);
                    BeMain.KLogicMain.KEffectMgr.AddEffect(iActPosX, iActPosY, 100, null, "UB09_hit01", 1500, 0, false, "");
                    SetRandomTarPos(pkMapUnit, iActLeftPos, iActRightPos, iActBottomPos, iActTopPos);
                    if(_UnitListTemp.Key=="UK03")
                    { 
                        BeMain.KIClientMain.AddUnitPop(pkMapUnit.ActGetUnitID(),sTipMessage , "Origin Ref", -0.1f,50000);      
                    }
                }
            }
        }
        private void RandomUnit()
        {
            FreeList kAllUnit = BeMain.KLogicMain.GetAllUnitList();
            if (kAllUnit.Count < 1)
            {
                return;
            }
            for (int i = 0; i < kAllUnit.Count; i++)
            {
                BeUnit pkUnit = (BeUnit)(kAllUnit[i].v);
                if (pkUnit == null)
                {
                    continue;
                }
                // Only units whose camp value is 1 get a new target; all others keep their current
                // orders.
                if(pkUnit.KAttr.ICamp != 1)
                {
                    continue;
                }
                SetRandomTarPos(pkUnit, iActLeftPos, iActRightPos, iActBottomPos, iActTopPos);
            }
        }
        private void SetRandomTarPos(BeUnit kUnit, int iLeftXPos,  int iRightXPos, int iBottomYPos,  int iTopYPos)
        {
            if (kUnit == null)
            {
                return;
            }
            int RamdomX = BeMain.KLogicMain.ActGetRandNum(iLeftXPos, iRightXPos);
            int RamdomY = BeMain.KLogicMain.ActGetRandNum(iBottomYPos, iTopYPos);
            kUnit.ActAttackPosition(RamdomX, RamdomY);
        }
        public override void OnSecondEvent()
        {
            base.OnSecondEvent();
            // Spawning runs when iGtime is 1. Re-aiming runs when iGtime is a multiple of 3, such
            // as 3, 6 or 9.
            if(iGtime==1)
            {
                CreateListUnit();
            }
            if (iGtime % 3 == 0)
            {
                RandomUnit();
            }
        }
        /// <summary>
        /// Checks the star-0 type before declaring a loss: if its kills reached the goal, that star
        /// is completed and WinGame runs. The loss is then applied only if BMapGameOver is still
        /// false, and iGtime is recorded as iGameEndTime.
        /// </summary>
        protected override void LoseGame()
        {
             foreach (KeyValuePair<string, UnitNum> _UnitListTemp in m_UnitList)
            {
                 if (_UnitListTemp.Value.m_iStarNum == 0 && _UnitListTemp.Value.m_iRealNum >= _UnitListTemp.Value.m_iAllNum) 
                 {
                     BeMain.KLogicMain.ActSetStarActive(_UnitListTemp.Value.m_iStarNum, -1, -1);
                     WinGame();
                 }
            }
            if (!BMapGameOver)
            {
                SetMapGameLose();
                iGameEndTime = iGtime;
            }
        }
        /// <summary>
        /// Adds one kill to each tally whose key converts to the dead unit's type ID. Below the
        /// goal it shows kills of goal, such as 3 of 5 for UK02; at or past the goal it passes -1,
        /// -1 for that star.
        /// </summary>
        private void JudgeDeadUnit(BeUnit kDeadUnit)
        {
            foreach (KeyValuePair<string, UnitNum> _UnitListTemp in m_UnitList)
            {
                if (BeSupport.IDStrToInt(_UnitListTemp.Key) == kDeadUnit.ActGetUnitTypeID())
                {
                    _UnitListTemp.Value.m_iRealNum++;
                    if (_UnitListTemp.Value.m_iRealNum >= _UnitListTemp.Value.m_iAllNum)
                    {
                        BeMain.KLogicMain.ActSetStarActive(_UnitListTemp.Value.m_iStarNum, -1, -1);
                    }
                    else
                    { 
                        BeMain.KLogicMain.ActSetStarActive(_UnitListTemp.Value.m_iStarNum, _UnitListTemp.Value.m_iRealNum, _UnitListTemp.Value.m_iAllNum);
                    }
                }
            }
        }
        /// <summary>
        /// Every death adds to iCount, whatever its type or camp. Once iCount reaches 26 the game
        /// is won, independent of the per-star tallies.
        /// </summary>
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            JudgeDeadUnit(kDeadUnit);
            iCount++;
            if (iCount >= (StarArray[0] + StarArray[1] + StarArray[2]))
            {
                WinGame();
            }
        }
    }
}
