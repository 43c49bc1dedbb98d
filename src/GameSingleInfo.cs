/*
 * Fills in the two player panels of the battle HUD and shows how many living soldiers each side
 * has. Init looks up both PvePlayerInfo panels and the two count labels, and it must run before
 * the other instance methods. SetPlayerInfo picks the displayed names according to the game mode.
 * SetPlayerStrength calls the static GetPlayerStrength, which scans every unit in the logic world,
 * and writes the two totals to the labels, swapping them in PvP modes when the local player's camp
 * is not Friend.
 */
using Logic;
using System.Collections.Generic;
using UnityEngine;

public class GameSingleInfo : MonoBehaviour
{
    private PvePlayerInfo m_LeftPlayer = null;
    private PvePlayerInfo m_RightPlayer = null;
    private UILabel m_leftLifeNum;
    private UILabel m_RightLifeNum;
    private Dictionary<int, int> m_MasterDic = new Dictionary<int, int>();
    private Dictionary<int, int> m_EnemyDic = new Dictionary<int, int>();
    
    public void Init()
    {
        m_LeftPlayer = UISystem.FindChild<PvePlayerInfo>(gameObject, "LeftPlayer");
        m_RightPlayer = UISystem.FindChild<PvePlayerInfo>(gameObject, "RightPlayer");
        m_LeftPlayer.Init();
        m_RightPlayer.Init();
        m_leftLifeNum = UISystem.FindChild<UILabel>(gameObject, "VariablePanel/Left_Life_number");
        m_RightLifeNum = UISystem.FindChild<UILabel>(gameObject, "VariablePanel/Right_Life_number");
    }

    public void SetPlayerInfo()
    {
        // In the PVE, treasure barrier and expedition modes, the right panel shows the current
        // level's map name from the barrier table and the left one shows the local character's
        // name. If the level ID is missing from the table, an error is logged and both names stay
        // as they were. Other modes take names from PvP data, with index 0 on the left and index 1
        // on the right.
        if ((ClientMain.Instance.EGameState == GameState.GS_PVE) ||
            (ClientMain.Instance.EGameState == GameState.GS_TREASURE_BARRIER)||
            (ClientMain.Instance.EGameState == GameState.GS_EXPEDION))
        {
            Table.Barrier btinfo = StaticData.KBarrierTableInfo.Get((uint)LevelDataMgr.Instance.ICurLevelID);
            if (btinfo != null)
            {
                m_RightPlayer.SetPlayerName(btinfo.sMapName);
                m_LeftPlayer.SetPlayerName(CharacterDataMgr.Instance.GetName());
            }
            else
            {
                Log.Error(" 关卡id " + LevelDataMgr.Instance.ICurLevelID + "不在barrier 表里");
            }
        }
        else
        {
            m_RightPlayer.SetPlayerName(PvpDataMgr.Instance.GetPlayerNameByIndex(1));
            m_LeftPlayer.SetPlayerName(PvpDataMgr.Instance.GetPlayerNameByIndex(0));
        }
        // Both panels get the same head picture, the local user's.
        m_RightPlayer.SetPlayerIcon(UIData.Instance.UserHeadPic);
        m_LeftPlayer.SetPlayerIcon(UIData.Instance.UserHeadPic);

    }

    /// <summary>
    /// Counts live units per side: only Human or Ani race units with HP above zero are counted,
    /// grouped by unit type ID and then summed. For example, two type-5 and one type-7 friendly
    /// units give a left dictionary of {5:2, 7:1} and iLeftNum 3. Null slots in the unit list are
    /// skipped, and units whose camp is neither Friend nor Enemy are ignored.
    /// </summary>
    public static void GetPlayerStrength(ref int iLeftNum, ref int iRightNum)
    {
        Dictionary<int, int> leftDic = new Dictionary<int, int>();
        Dictionary<int, int> rightDic = new Dictionary<int, int>();
        leftDic.Clear();
        rightDic.Clear();
        FreeList pList = BeMain.KLogicMain.GetAllUnitList();
        int pos = ((List<ObjSlot>)pList).Count;
        for (int i = 0; i < pos; i++)
        {
            BeUnit unit = (BeUnit)(((List<ObjSlot>)pList)[i].v);
            if (unit == null)
            {
                continue;
            }

            // In PvP and treasure player modes the stored camp is replaced by whether it equals
            // the local player's camp, so the left total means the local player's side rather than
            // the Friend camp.
            UnitType unitType = (UnitType)unit.KAttr.ICamp;
            if (ClientMain.Instance.EGameState == GameState.GS_PVP || ClientMain.Instance.EGameState == GameState.GS_TREASURE_PLAYER)
            {
                unitType = BeMain.KLogicMain.GetPlayerCamp(GeMain.Instance.iPvPLocalIndex) == unit.KAttr.ICamp ? UnitType.Friend : UnitType.Enemy;
            }
            if (unitType == UnitType.Friend)
            {
                if (unit.KAttr.uUnitRace == UnitRaceType.U_Human ||
                    unit.KAttr.uUnitRace == UnitRaceType.U_Ani)
                {
                    if (unit.KAttr.IUnitHp > 0)
                    {
                        if (leftDic.ContainsKey(unit.KAttr.iUnitTypeID))
                        {
                            int value = leftDic[unit.KAttr.iUnitTypeID];
                            value++;
                            leftDic[unit.KAttr.iUnitTypeID] = value;
                        }
                        else
                        {
                            leftDic.Add(unit.KAttr.iUnitTypeID, 1);
                        }
                        continue;
                    }
                }
            }
            else if (unitType == UnitType.Enemy)
            {
                if (unit.KAttr.uUnitRace == UnitRaceType.U_Human ||
                    unit.KAttr.uUnitRace == UnitRaceType.U_Ani)
                {
                    if (unit.KAttr.IUnitHp > 0)
                    {
                        if (rightDic.ContainsKey(unit.KAttr.iUnitTypeID))
                        {
                            int value = rightDic[unit.KAttr.iUnitTypeID];
                            value++;
                            rightDic[unit.KAttr.iUnitTypeID] = value;
                        }
                        else
                        {
                            rightDic.Add(unit.KAttr.iUnitTypeID, 1);
                        }
                    }
                }
            }
        }

        iLeftNum = 0;
        iRightNum = 0;

        foreach (KeyValuePair<int, int> keyValue in leftDic)
        {
            iLeftNum = iLeftNum + keyValue.Value;
        }

        foreach (KeyValuePair<int, int> keyValue in rightDic)
        {
            iRightNum = iRightNum + keyValue.Value;
        }
    }

    /// <summary>
    /// 设置战力值
    /// </summary>
    public void SetPlayerStrength()
    {
        int iLlife = 0;
        int iRlife = 0;
        GameSingleInfo.GetPlayerStrength(ref iLlife, ref iRlife);

        // GS_EXPEDION is not listed here, so in that mode the labels are never updated.
        if ((ClientMain.Instance.EGameState == GameState.GS_PVE) ||
            (ClientMain.Instance.EGameState == GameState.GS_TREASURE_BARRIER))
        {
            m_leftLifeNum.text = iLlife.ToString();
            m_RightLifeNum.text = iRlife.ToString();
        }
        else if (ClientMain.Instance.EGameState == GameState.GS_PVP ||
            ClientMain.Instance.EGameState == GameState.GS_TREASURE_PLAYER)
        {
            // When the local player's camp is not Friend the totals are written crosswise: iLlife,
            // which here holds the local side's count after GetPlayerStrength's remapping, goes to
            // the right label.
            if (BeMain.KLogicMain.GetPlayerCamp(GeMain.Instance.iPvPLocalIndex) == (int)UnitType.Friend)
            {
                m_leftLifeNum.text = iLlife.ToString();
                m_RightLifeNum.text = iRlife.ToString();
            }
            else
            {
                m_leftLifeNum.text = iRlife.ToString();
                m_RightLifeNum.text = iLlife.ToString();
            }
        }
    }
}
