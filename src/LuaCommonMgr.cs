/*
 * Holds the daily sign-in flag in a single static instance created eagerly.
 */
using UnityEngine;

public class LuaCommonMgr
{
    private static LuaCommonMgr m_Inst = new LuaCommonMgr();
    public static LuaCommonMgr Instance
    {
        get { return m_Inst; }
    }

    private bool m_bCanSignIn;
    public bool bCanSignIn
    {
        get { return m_bCanSignIn; }
        set { m_bCanSignIn = value; }
    }

    /// <summary>
    /// Counts the set bits among the lowest iSignInDay bits of iLoginDay; when all of them are set,
    /// sign-in is closed. With iLoginDay 7 and iSignInDay 3 all three bits are set, so bCanSignIn
    /// becomes false; with iSignInDay 4 it becomes true.
    /// </summary>
    public void SetSignInState(int iLoginDay, int iSignInDay)
    {
        int iNum = 0;
        for (int i = 0; i < iSignInDay; i++)
        {
            int iFlag = (iLoginDay >> i) & 1;
            if (iFlag == 1)
            {
                iNum++;
            }
        }

        if (iNum >= iSignInDay)
        {
            m_bCanSignIn = false;
        }
        else
        {
            m_bCanSignIn = true;
        }

        // The town UI is refreshed only if it is open.
        if (UISystem.IsUIExist<TownUI>())
        {
            UISystem.GetUI<TownUI>().SignInSign();
        }
    }
}
