/*
 * Drives the 3V3 scoreboard panel: Init finds the child widgets, and the other methods refresh
 * them from game logic state. UpdateStrengthInfo recounts all live human and animal units into
 * per-type tallies for the two sides and writes the totals to the left and right troop labels.
 * UpdateTroopsPoints marks whose turn it is on each side's player board. UpdateNextTurnEnemy shows
 * or hides the "ten seconds left" and "your turn" sprites from the per-second turn time. Init must
 * run first, because every other method reads the fields it fills.
 */
using System.Collections.Generic;
using Logic;
using UnityEngine;

public class Game3V3Board : MonoBehaviour
{
    private const int s_PlayerNum = 3;
    private Player3V3Info m_LeftBoard;
    private Player3V3Info m_RightBoard;

    UILabel m_LeftLabel;
    UILabel m_RightLabel;
    /// <summary>
    /// Keyed by iUnitTypeID, valued by how many live units of that type each side has; both are
    /// rebuilt from scratch on every UpdateStrengthInfo call.
    /// </summary>
    private Dictionary<int, int> m_MasterDic = new Dictionary<int, int>();
    private Dictionary<int, int> m_EnemyDic = new Dictionary<int, int>();

    private UISprite m_YourTurn;

    private UISprite m_TenLeft_sp;

    /// <summary>
    /// Both turn sprites start hidden here; only UpdateNextTurnEnemy turns them back on.
    /// </summary>
    public void Init()
    {
        m_LeftBoard = UISystem.FindChild<Player3V3Info>(gameObject, "Go_CampL");
        m_RightBoard = UISystem.FindChild<Player3V3Info>(gameObject, "Go_CampR");
        m_LeftLabel = UISystem.FindChild<UILabel>(gameObject, "Sprite/Txt_TroopsL");
        m_RightLabel = UISystem.FindChild<UILabel>(gameObject, "Sprite/Txt_TroopsR");
        m_YourTurn = UISystem.FindChild<UISprite>(gameObject, "Sp_YourTrun");
        m_TenLeft_sp = UISystem.FindChild<UISprite>(gameObject, "Sp_TenLeft");
        m_TenLeft_sp.gameObject.SetActive(false);
        m_YourTurn.gameObject.SetActive(false);
        m_LeftBoard.Init();
        m_RightBoard.Init();
    }

    public void SetPlayerInfo(int iCamp)
    {
        m_RightBoard.SetRightPlayerInfo();

        m_LeftBoard.SetLeftPlayerInfo();
    }

    //update the tronps' strength  
    public void UpdateStrengthInfo()
    {
        // Clearing first means units that died since the last call drop out of the counts.
        m_MasterDic.Clear();
        m_EnemyDic.Clear();
        FreeList BeUnitList = BeMain.KLogicMain.GetAllUnitList();
        int countBeUnitList = BeUnitList.Count;
        for (int i = 0; i < countBeUnitList; i++)
        {
            BeUnit Attr = (BeUnit)BeUnitList[i].v;
            if (Attr == null)
            {
                continue;
            }

            // Outside GS_PVP and GS_TREASURE_PLAYER the camp value is cast straight to UnitType, so camps must
            // share numbering with Friend and Enemy.
            UnitType type = (UnitType)Attr.KAttr.ICamp;
            if (Singleton<ClientMain>.Instance.EGameState == GameState.GS_PVP || Singleton<ClientMain>.Instance.EGameState == GameState.GS_TREASURE_PLAYER)
            {
                // In GS_PVP and GS_TREASURE_PLAYER every unit is relabelled relative to the local player's
                // camp: its own camp counts as Friend and any other camp as Enemy.
                type = (BeMain.KLogicMain.GetPlayerCamp(GeMain.Instance.iPvPLocalIndex) == Attr.KAttr.ICamp) ? UnitType.Friend : UnitType.Enemy;
            }

            // Only U_Human and U_Ani units count as troops; buildings and other races are skipped by
            // both branches.
            if (type == UnitType.Friend && (Attr.KAttr.uUnitRace == UnitRaceType.U_Human || Attr.KAttr.uUnitRace == UnitRaceType.U_Ani))
            {
                // Counts per unit type; for example, three friendly units of type 101 and two of
                // type 102 give {101:3, 102:2}. The continue skips the enemy check below.
                if (m_MasterDic.ContainsKey(Attr.KAttr.iUnitTypeID))
                {
                    m_MasterDic[Attr.KAttr.iUnitTypeID]++;
                    continue;
                }
                else
                {
                    m_MasterDic.Add(Attr.KAttr.iUnitTypeID, 1);
                    continue;
                }
            }

            if (type == UnitType.Enemy && (Attr.KAttr.uUnitRace == UnitRaceType.U_Human || Attr.KAttr.uUnitRace == UnitRaceType.U_Ani))
            {
                if (m_EnemyDic.ContainsKey(Attr.KAttr.iUnitTypeID))
                {
                    m_EnemyDic[Attr.KAttr.iUnitTypeID]++;
                }
                else
                {
                    m_EnemyDic.Add(Attr.KAttr.iUnitTypeID, 1);
                }
            }
        }

        // Totals are summed over the per-type counts, so the example above gives masterNum 5.
        int masterNum = 0;
        int enemyNum = 0;
        foreach (KeyValuePair<int, int> spmaster in m_MasterDic)
        {
            masterNum += spmaster.Value;
        }
        foreach (KeyValuePair<int, int> spenemy in m_EnemyDic)
        {
            enemyNum += spenemy.Value;
        }
        // If the local player is in the Friend camp the master total goes on the left;
        // otherwise the two totals swap sides.
        if (BeMain.KLogicMain.GetPlayerCamp(GeMain.Instance.iPvPLocalIndex) == (int)UnitType.Friend)
        {
            SetLeftLabel(masterNum);
            SetRightLabel(enemyNum);
        }
        else
        {
            SetLeftLabel(enemyNum);
            SetRightLabel(masterNum);
        }
    }
    private void SetLeftLabel(int num)
    {
        if (m_LeftLabel != null)
        {
            m_LeftLabel.text = num.ToString();
        }
    }
    private void SetRightLabel(int num)
    {
        if (m_RightLabel != null)
        {
            m_RightLabel.text = num.ToString();
        }
    }

    public void UpdateTroopsPoints()
    {
        // Returns early if Init has not found both boards.
        if (m_LeftBoard == null || m_RightBoard == null)
        {
            return;
        }

        int iPlayer1Index = Singleton<ClientMain>.Instance.m_mLogic.GetNextTurnPlayerIndex(0);
        int iPlayer2Index = Singleton<ClientMain>.Instance.m_mLogic.GetNextTurnPlayerIndex(1);
        int iTurnLeft = Singleton<ClientMain>.Instance.m_mLogic.GetCurTurnPlayerIndex(0);
        int iTurnRight = Singleton<ClientMain>.Instance.m_mLogic.GetCurTurnPlayerIndex(1);
        // Left-side players use indices 0 to 2, so the loop only acts when iTurnLeft falls in that
        // range; any other value leaves the left board untouched.
        for (int i = 0; i < s_PlayerNum; ++i)
        {
            if (i == iTurnLeft)
            {
                m_LeftBoard.SetPlayerState(i);
                break;
            }
        }
        // Right-side players use indices 3 to 5; for example, iTurnRight 4 matches at i = 1 and
        // marks player 4.
        for (int i = 0; i < s_PlayerNum; ++i)
        {
            if ((i + 3) == iTurnRight)
            {
                m_RightBoard.SetPlayerState((i + 3));
                break;
            }
        }
    }

    //Indicate which players will be fighting 
    public void UpdateNextTurnEnemy(int iTrun, int TurnTimeNow)
    {
        // Does nothing outside 3V3 matches.
        if (LevelDataMgr.Instance.PVPType == LevelDataMgr.PVPTYPE.PVPST_3V3)
        {
            int iPlayer1Index = Singleton<ClientMain>.Instance.m_mLogic.GetNextTurnPlayerIndex(0);
            int iPlayer2Index = Singleton<ClientMain>.Instance.m_mLogic.GetNextTurnPlayerIndex(1);
            int iTurnLeft = Singleton<ClientMain>.Instance.m_mLogic.GetCurTurnPlayerIndex(0);
            int iTurnRight = Singleton<ClientMain>.Instance.m_mLogic.GetCurTurnPlayerIndex(1);
            // Acts only for the current turn, and only while at least one more turn fits under
            // ActGetMaxTurn.
            if (iTrun == Singleton<ClientMain>.Instance.m_mLogic.ICurTurn
                && (Singleton<ClientMain>.Instance.m_mLogic.ICurTurn + 1) <= Singleton<ClientMain>.Instance.m_mLogic.ActGetMaxTurn)
            {
                //Show countdowns
                if (TurnTimeNow == 10)
                {
                    // The early returns below fire only when the local player is one of the two
                    // next-turn players; otherwise control falls through to the final hide check.
                    if ((iPlayer2Index == GeMain.Instance.iPvPLocalIndex) || (iPlayer1Index == GeMain.Instance.iPvPLocalIndex))
                    {
                        m_TenLeft_sp.gameObject.SetActive(true);
                        return;
                    }
                }
                // Hides the countdown sprite again when the value reaches 8, so it stays up for
                // the values from 10 down to 9.
                if (TurnTimeNow == 8)
                {
                    if ((iPlayer2Index == GeMain.Instance.iPvPLocalIndex) || (iPlayer1Index == GeMain.Instance.iPvPLocalIndex))
                    {
                        m_TenLeft_sp.gameObject.SetActive(false);
                        return;
                    }
                }

                //Show "Your turn"
                if (TurnTimeNow == 0)
                {
                    // Swaps the countdown sprite for the "your turn" sprite.
                    if ((iPlayer2Index == GeMain.Instance.iPvPLocalIndex) || (iPlayer1Index == GeMain.Instance.iPvPLocalIndex))
                    {
                        m_TenLeft_sp.gameObject.SetActive(false);
                        m_YourTurn.gameObject.SetActive(true);
                        return;
                    }
                }

                //Close the UI's performance   
                if (TurnTimeNow == Singleton<ClientMain>.Instance.m_mLogic.ITurnTime / 1000 - 2)
                {
                    m_TenLeft_sp.gameObject.SetActive(false);
                    m_YourTurn.gameObject.SetActive(false);
                }
            }
        }
    }
}
