/*
 * Keeps at most one pending Action per priority in a sorted table and runs the one with the lowest
 * priority number. ExecuteCommand does not remove what it runs, so calling it again reruns the
 * same command until RemoveCmd is called for that priority.
 */
using System;
using System.Collections.Generic;


public class TownCmdMrg
{
    /// <summary>
    /// Public and typed as Delegate; ExecuteCommand throws if the entry it picks is not an Action.
    /// </summary>
    public SortedDictionary<int, Delegate> CmdTable = new SortedDictionary<int, Delegate>();
    public enum PriorityEnum
    {
        PlayerLevelUp = 1,
        RewardUI = 2,
        UnitRankLevel = 3,
        LevelUpRewardUI = 4,
        ChangeNameUI = 5,
        ContinuousGoodUI = 6,
    }

    public TownCmdMrg()
    {
    }

    private static TownCmdMrg m_Inst = new TownCmdMrg();
    public static TownCmdMrg Instance { get { return m_Inst; } }


    /// <summary>
    /// Replaces any command already stored at that priority.
    /// </summary>
    public void AddCmd(PriorityEnum kPriorIndex, Action cmd)
    {
        CmdTable[(int)kPriorIndex] = cmd;   
    }

    public void RemoveCmd(PriorityEnum kPriorIndex)
    {
        if (CmdTable.ContainsKey((int)kPriorIndex) == true)
            CmdTable.Remove((int)kPriorIndex);
    }

    public void ExecuteCommand()
    {
        if (CmdTable.Count < 1)
            return;

        List<int> kPriorIndexList = new List<int>(CmdTable.Keys);
        Delegate handler;
        if (CmdTable.TryGetValue(kPriorIndexList[0], out handler))
        {
            Action action = handler as Action;
            if (action != null)
            {
                action();
            }
            else
            {
                throw new Exception(string.Empty);
            }
        }
    }
}
