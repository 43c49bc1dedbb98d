/*
 * Sets up a two-sided lane map with a base and a tower for each camp. The robot side receives
 * preset units on each turn, and turn 10 ends the game as a failure. InitMap sets per-second
 * income and attaches the game-begin, turn, second and create-list handlers. OnAddUnitInCreateList
 * counts added units of type 5 and latches bStar1 at ten.
 */
namespace Logic
{
    public class GuanQia1 : BeBaseMap
    { // 关卡1：水牢防卫
        private int iPlayerBasePosX = 496;
        private int iPlayerBasePosY = 4767;
        private int iPlayerTowerPosX = 1235;
        private int iPlayerTowerPosY = 4697;
        private int iEnemyBasePosX = 7569;
        private int iEnemyBasePosY = 4767;
        private int iEnemyTowerPosX = 6887;
        private int iEnemyTowerPosY = 4697;
        private long iPlayerBaseID = 0;
        private long iEnemyBaseID = 0;
        /// <summary>
        /// Passed to SetSecondMoney in InitMap, before the game starts.
        /// </summary>
        private int iSecondMoney = 30;
        /// <summary>
        /// Count of type 5 entries added to the create list; it is compared with 10 for bStar1.
        /// </summary>
        private int iHasCreateGongShou = 0;
        private bool bStar1 = false;

        public override void InitMap()
        {
            DelegateMethod.kDelegateGameBegin += OnGameBegin;
            DelegateMethod.kDelegateOnTurn += OnTurnUp;
            DelegateMethod.kDelegateSecondEvent += OnSecondEvent;
            DelegateMethod.kDelegateAddUnitInCreateList += OnAddUnitInCreateList;

            BeMain.KLogicMain.SetSecondMoney(iSecondMoney);
        }

        public override void DestroyMap()
        {

        }
        private void OnGameBegin()
        {
            BeMain.KLogicMain.KScriptMethod.SetRobotCard("UB01", "UB01", "UB01", "UB01", "UB01", "UB01", "UB01", "UB01");
            // Type 100 base and 102 tower use the fourth argument 0, and the 200/202 pair uses 1.
            // The base IDs are kept from the returned units.
            BeUnit kPlayerBaseUnit = BeMain.KLogicMain.KUnitMgr.CreateUnit(100, iPlayerBasePosX, iPlayerBasePosY, 0, -1, 1, 1);
            iPlayerBaseID = kPlayerBaseUnit.KAttr.iUnitID;
            BeMain.KLogicMain.KUnitMgr.CreateUnit(102, iPlayerTowerPosX, iPlayerTowerPosY, 0, -1, 1, 1);
            BeUnit kEmenyBaseUnit = BeMain.KLogicMain.KUnitMgr.CreateUnit(200, iEnemyBasePosX, iEnemyBasePosY, 1, -1, 1, 1);
            iEnemyBaseID = kEmenyBaseUnit.KAttr.iUnitID;
            BeMain.KLogicMain.KUnitMgr.CreateUnit(202, iEnemyTowerPosX, iEnemyTowerPosY, 1, -1, 1, 1);

            // Soldier positions span from the player base to the enemy base.
            BeMain.KLogicMain.SetSoliderPos(iPlayerBasePosX, iPlayerBasePosY, iEnemyBasePosX, iEnemyBasePosY, true);
        }

        private void OnAddUnitInCreateList(int iUnitTypeID)
        {
            if (iUnitTypeID == 5)
            {
                iHasCreateGongShou++;
            }
            // The latch means that once ten is reached, bStar1 stays true even if counting
            // continues.
            if (bStar1 == false)
            {
                if (iHasCreateGongShou >= 10)
                {
                    bStar1 = true;
                }
            }
        }
        private void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit)
        {
            if (kDeadUnit.ActGetUnitTypeID() == 200)
            {
            }

            if (kDeadUnit.ActGetUnitTypeID() == 100)
            {
                BeMain.KLogicMain.ActSetGameWin(0);
            }
        }

        private void OnSecondEvent()
        {
        }

        public void OnTurnUp(int iCurTurn)
        {
            // The check runs before the switch, so on turn 10 the game is failed and the two type
            // 6 units of case 10 are still added.
            if (iCurTurn == 10)
            {
                BeMain.KLogicMain.ActSetGameFail(0);
            }
            // Each case queues robot units by type index. Turns outside 0 to 10 add nothing.
            switch (iCurTurn)
            {
                case 0:
                    BeMain.KLogicMain.RobotAddUnit(0);
                    BeMain.KLogicMain.RobotAddUnit(0);
                    break;
                case 1:
                    BeMain.KLogicMain.RobotAddUnit(3);
                    BeMain.KLogicMain.RobotAddUnit(3);
                    break;
                case 2:// +1盾兵
                    BeMain.KLogicMain.RobotAddUnit(2);
                    break;
                case 3:// +1盾兵
                    BeMain.KLogicMain.RobotAddUnit(2);
                    break;
                case 4:
                    BeMain.KLogicMain.RobotAddUnit(0);
                    BeMain.KLogicMain.RobotAddUnit(2);
                    BeMain.KLogicMain.RobotAddUnit(2);
                    break;
                case 5:
                    BeMain.KLogicMain.RobotAddUnit(3);
                    BeMain.KLogicMain.RobotAddUnit(3);
                    break;
                case 6:// +2弓手 
                    BeMain.KLogicMain.RobotAddUnit(5);
                    BeMain.KLogicMain.RobotAddUnit(5);
                    break;
                case 7:// +1盾兵
                    BeMain.KLogicMain.RobotAddUnit(2);
                    break;
                case 8:
                    BeMain.KLogicMain.RobotAddUnit(5);//弓手
                    BeMain.KLogicMain.RobotAddUnit(0);//步兵
                    BeMain.KLogicMain.RobotAddUnit(3);//长矛
                    BeMain.KLogicMain.RobotAddUnit(3);//长矛
                    BeMain.KLogicMain.RobotAddUnit(3);//长矛
                    break;
                case 9:// +1弓手
                    BeMain.KLogicMain.RobotAddUnit(5);//弓手
                    break;

                case 10:
                    BeMain.KLogicMain.RobotAddUnit(6);//马
                    BeMain.KLogicMain.RobotAddUnit(6);//马
                    break;
            }

        }

    }


}
