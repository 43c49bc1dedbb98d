/*
 * Keeps one lazily created, replaceable shared grid of card grade values, three rows of four
 * integers that all start at zero, and checks whether a row contains the marker -1.
 */
using System.Collections.Generic;

public class GameUIData
{
    List<IList<int>> ltCardGrade = new List<IList<int>>();

    public GameUIData()
    {
        for (int i = 0; i < 3; i++)
        {
            ltCardGrade.Add(new List<int>());
            for (int j = 0; j < 4; ++j)
            {
                ltCardGrade[i].Add(0);
            }
        }
    }

    static GameUIData m_GameUIData = null;
    public List<IList<int>> LtCardGrade
    {
        get { return ltCardGrade; }
        set { ltCardGrade = value; }
    }

    public static GameUIData Instance
    {
        get
        {
            if (m_GameUIData == null)
            {
                m_GameUIData = new GameUIData();
            }
            return m_GameUIData;
        }
        set { m_GameUIData = value; }
    }
    /// <summary>
    /// Scans the row's actual length, so a grid replaced through LtCardGrade may have rows of any
    /// size. Returns true at the first -1. An index outside the row list throws.
    /// </summary>
    public bool GetHasUpGrade(int iCardDex)
    {
        for (int i = 0; i < ltCardGrade[iCardDex].Count; i++)
        {
            if (ltCardGrade[iCardDex][i] == -1)
            {
                return true;
            }
        }

        return false;
    }
}
