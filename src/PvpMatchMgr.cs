/*
 * Tracks the state of one PVP matchmaking session as a process-wide instance: the chosen type, the
 * elapsed milliseconds, the reported player count and whether matching is under way. StartMatch
 * only records the type and resets the counters. The matching flag is set later by SetShowPvpMatch
 * when the battle server reports that matching began, and is cleared by MatchSuccessMrg or
 * CancelMatch. While matching, GUpdate feeds elapsed time into the minute and second displays of
 * PlayerDateUI and PVPWaitingUI. JudgeCanEnter uses the same flag, plus the team size, to block
 * other game modes.
 */
using UnityEngine;

public class PvpMatchMgr
{
    /// <summary>
    /// Modes that JudgeCanEnter can refuse. Each value picks the tip text shown.
    /// </summary>
    public enum TipsType
    {
        LEVEL           =0,
        TREASURE        =1,
        UPGRADE         =2,
        FRIENDPK        =3,
        WORLDBOSS       =4,
        Expedition      =5,
    }

    private static PvpMatchMgr m_Inst = new PvpMatchMgr();
    public static PvpMatchMgr Instance { get { return m_Inst; } }


    private float m_TimeSp = 0.0f;
    private int m_MatchingNum = 1;
    private bool m_bOnMatching = false;
    private LevelDataMgr.PVPTYPE m_PVPTYPE;
  
    public LevelDataMgr.PVPTYPE kPVPTYPE
    {
        get { return m_PVPTYPE; }
    }

    public bool bOnMatching
    {
        get { return m_bOnMatching; }
    }

    public float TimeSp
    {
        get { return m_TimeSp; }
        set { m_TimeSp = value; }
    }

    public int MatchingNum
    {
        get { return m_MatchingNum; }
        set { m_MatchingNum = value; }
    }

    //开始匹配
    public bool StartMatch(LevelDataMgr.PVPTYPE ePvpType)
    {
        // While already matching, another start request only toggles the waiting window and
        // reports false, leaving the current session untouched.
        if (m_bOnMatching)
        {
            if (UISystem.IsUIExist<PVPWaitingUI>())
            {
                if (UISystem.GetUI<PVPWaitingUI>().IsVisible())
                    UISystem.HideUI<PVPWaitingUI>();
                else
                    UISystem.ShowUI<PVPWaitingUI>();
            }
            return false;
        }

        m_PVPTYPE = ePvpType;
        m_TimeSp = 0;
        m_MatchingNum = 1;
        return true;
    }

    //点击取正是否取消匹配
    public void CancelMatching()
    {
        // Acts only while matching. It hides the HUD strip and then runs the full cancel on this
        // same instance.
        if (m_bOnMatching)
        {
            UISystem.GetUI<PlayerDateUI>().SetPvpInfo(false);
            PvpMatchMgr.Instance.CancelMatch();
        }
    }


    //匹配成功
    public void MatchSuccessMrg()
    {
        m_bOnMatching = false;
        if (UISystem.IsUIExist<PlayerDateUI>())
        {
            UISystem.GetUI<PlayerDateUI>().SetPvpInfo(false);
        }
    }

    //匹配取消
    public void CancelMatch()
    {
        // Reopens the match selection on TownUI before the state is reset.
        UISystem.GetUI<TownUI>().ShowPVPMatchUI();
        m_bOnMatching = false;
        // Two or more team members means a team is still formed, so the town goes back to
        // TS_PVP_TEAM instead of TS_NONE.
        if (Singleton<PVPMatchUIDataMgr>.Instance.DictTeamPlayers.Count < 2)
            Singleton<ClientMain>.Instance.ETownState = TownState.TS_NONE;
        else
            Singleton<ClientMain>.Instance.ETownState = TownState.TS_PVP_TEAM;
        UISystem.GetUI<PlayerDateUI>().SetPvpInfo(false);
    }
    //大厅匹配状态更新
    public void GUpdate(int itime)
    {
        // itime is added in milliseconds and divided by 1000 for display. For example, 125000 ms
        // becomes 125 s, which is 2 minutes and 5 seconds.
        m_TimeSp += itime;
        CalcTime(m_TimeSp / 1000);
    }

    private void CalcTime(float m_Time)
    {
        int iTime = (int)m_Time;
        int fMin = iTime / 60;
        int fSec = iTime % 60;

        // The HUD text is written only while its PVP strip is active. The waiting window is
        // updated whenever it exists.
        if (UISystem.IsUIExist<PlayerDateUI>() && 
            UISystem.GetUI<PlayerDateUI>().PvpInfo.activeSelf == true)
        {
            UISystem.GetUI<PlayerDateUI>().SetPvpDes(m_MatchingNum, fMin, fSec);
        }

        if (UISystem.IsUIExist<PVPWaitingUI>())
        {
            UISystem.GetUI<PVPWaitingUI>().ShowWaitingTime(m_MatchingNum, fMin, fSec);
        }
    }

    //战斗服通知已经开始匹配
    public void SetShowPvpMatch(int iPvpNum)
    {
        m_MatchingNum = iPvpNum;
        UISystem.GetUI<PVPWaitingUI>().ShowPVPType();
        Singleton<ClientMain>.Instance.ETownState = TownState.TS_PVP_WAITING;
        // Only the first notice of a session opens the matching UI. Later notices just update the
        // player count and the town state.
        if (!m_bOnMatching)
        {
            ShowPvpMatch();
            m_bOnMatching = true;
        }
    }

    public void ShowPvpMatch()
    {
        UISystem.GetUI<TownUI>().ShowPVPMatchUI(false);
        UISystem.GetUI<TownUI>().Show();
        UISystem.GetUI<TownUI>().SetTownState(true);
        UISystem.GetUI<PlayerDateUI>().SetPvpInfo(true);
        // Passing null toggles the waiting window through the HUD's SwitchMatching.
        UISystem.GetUI<PlayerDateUI>().SwitchMatching(null);
    }

    //判断是否进入挑战卡关模式  正在队伍人数大于一或者正在PVP匹配中，则不能进入卡关模式
    public bool JudgeCanEnter(TipsType eType)
    {
        // Entry is allowed only when no match is under way and the team has at most one member.
        // Otherwise a mode-specific tip is shown and false is returned.
        if (!m_bOnMatching && Singleton<PVPMatchUIDataMgr>.Instance.DictTeamPlayers.Count <= 1)
        {

            return true;
        }

        switch (eType)
        {
            case TipsType.LEVEL:
                TextTip.Instance.ShowTextTips("您当前处于在线匹配或者组队状态，不能进入闯关模式");
                break;
            case TipsType.TREASURE:
                TextTip.Instance.ShowTextTips("您当前处于在线匹配或者组队状态，不能进入挑战模式");
                break;
            case TipsType.Expedition:
                TextTip.Instance.ShowTextTips("您当前处于在线匹配或者组队状态，不能进入历练模式");
                break;
            case TipsType.UPGRADE:
                TextTip.Instance.ShowTextTips("您当前处于在线匹配状态，不能升级兵种");
                break;
            case TipsType.FRIENDPK:
                TextTip.Instance.ShowTextTips("您当前处于在线匹配状态，不能挑战好友");
                break;
            case TipsType.WORLDBOSS:
                TextTip.Instance.ShowTextTips("您当前处于在线匹配或者组队状态，不能挑战世界BOSS");
                break;
            default:
                Log.Debug("您当前处于在线匹配状态!!");
                break;
        }
        return false;
    }
}
