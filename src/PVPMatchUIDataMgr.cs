/*
 * Holds the client-side state of a PVP match lobby in one singleton: team members keyed by ID,
 * chosen arms, the balance-battle hero and type, this week's free units, match records and a chat
 * buffer. UI handlers read and write this state through its properties. The team queries scan the
 * dictionary linearly. Two flags combine it with ClientMain's town and game state to decide
 * balance-mode behaviour, and new chat lines tell PVPMatchUI to redraw.
 */
using UnityEngine;
using System.Collections.Generic;
public class TeamPlayerInfo
{
    public string acPlayerName = string.Empty;
    public string PlayerRootName;
    public bool PrepareState;
    public uint uDymcID;
    public List<int> iArmysArray;
    public uint uMagicID;
    public int iMagicLevel;
    public int kHero;
}
//pvprace
public class pvpPlayerRace
{
    public string PlayerName;
    public List<int> IArmy;
    public uint uHeroID;
    public uint uMagicID;
    public int uMagicLevel;
}
public class PvpPlayerRecord
{
    public List<pvpPlayerRace> PlayerRaceList;
    public Protocol.SeGameEndAward PlayerAwards;
    public string uPvpTime;
    public string uDuration;
}

public class pvpFreeWeek
{
    public uint uHeroID;
    public uint[] auUnitID;
}

public class PVPMatchUIDataMgr : Singleton<PVPMatchUIDataMgr>
{
    #region FieldsAndParams

    PVPChatText m_chatMrg;

    /// <summary>
    /// IsTeamCaptain and JuagePrepare compare these keys with the local account ID, so for those
    /// checks the keys must be account IDs.
    /// </summary>
    private Dictionary<uint, TeamPlayerInfo> m_dictTeamPlayer = new Dictionary<uint, TeamPlayerInfo>();
    //PVP队伍平均连胜次数
    private int m_TeamAverageWinNum = 0;

    protected BetterList<string> mParagraphs = new BetterList<string>();
    protected List<PvpPlayerRecord> m_PlayerRecordlist = new List<PvpPlayerRecord>();
    private pvpFreeWeek m_pvpFreeweek = new pvpFreeWeek();
    //PVP兵种选择列表
  private List<int> m_SelectArmsList = new List<int>();
  //PVP平衡赛类型
  private PVPBattleType m_pvpType;
  //PVP平衡赛英雄ID
  private uint m_pvpHeroID = 0;

    #endregion
    
    #region Interface

    /// <summary>
    /// Resets only the arms selection and the balance hero; team, chat, records and battle type are
    /// kept.
    /// </summary>
    public void ClearData(){
        m_SelectArmsList.Clear();
        m_pvpHeroID = 0;
    }

    public List<int> SelectArmsList
    {
      get { return m_SelectArmsList; }
      set { m_SelectArmsList = value; }
    }

    public uint BalPvpHeroID
    {
      get { return m_pvpHeroID; }
      set { m_pvpHeroID = value; }
    }
    
    //本周免费单位
    public pvpFreeWeek PVPFreeWeekData
    {
        get { return m_pvpFreeweek; }
        set { m_pvpFreeweek = value; }
    }

    //PVP-平衡赛类型
    public PVPBattleType PVPMathBattleType
    {
      get { return m_pvpType; }
      set { m_pvpType = value; }
    }

    //队伍设置按键
    public string[] TeamMatePlayer
    {
        get
        {
            // Slot names in a fixed order, where index 0 is the captain slot that IsTeamCaptain
            // compares against. A new array is built on every read.
            string[] TeamRoot = { "Captain_Info", "Temamate1_info", "Temamate2_info" };
            return TeamRoot;
        }
    }

    //获取队员连胜的平均数
    public int CurAverageWinNum
    {
        get { return m_TeamAverageWinNum; }
        set { m_TeamAverageWinNum = value; }
    }

    //业务层的股价诶存储数据结构
    public Dictionary<uint, TeamPlayerInfo> DictTeamPlayers
    {
        get { return m_dictTeamPlayer; }
        set { m_dictTeamPlayer = value; }
    }

    public List<PvpPlayerRecord> PVPRecordList
    {
        get { return m_PlayerRecordlist; }
        set { m_PlayerRecordlist = value; }
    }

    //聊天内容（玩家聊天内容+系统聊天内容）
    public BetterList<string> MParaGraphs
    {
        get { return mParagraphs; }
        set { mParagraphs = value; }
    }
    //是否是pvp平衡赛的数值强制开放模式
    public bool IsArmsBalPVP
    {
      // && binds tighter than ||, so this is true in the TS_PVP_TEAM town state whatever the
      // battle type, or in the TS_PVP_CHOOSE town state when the type is BalanceBattle.
      get { return Singleton<ClientMain>.Instance.ETownState == TownState.TS_PVP_CHOOSE
                   && Singleton<PVPMatchUIDataMgr>.Instance.PVPMathBattleType == PVPBattleType.BalanceBattle
                   || Singleton<ClientMain>.Instance.ETownState == TownState.TS_PVP_TEAM; }
    }

    //是否是PVP平衡赛战斗界面
    public bool IsPVPBanlance
    {
      get { return (Singleton<ClientMain>.Instance.EGameState == GameState.GS_PVP && Singleton<PVPMatchUIDataMgr>.Instance.PVPMathBattleType == PVPBattleType.BalanceBattle); }
    }
    #endregion

    #region EventHandlers

    public bool JudgeArmidInWeek(uint uid)
    {
        // Linear search over this week's free unit IDs that returns true on the first match.
        for (int i = 0; i < Singleton<PVPMatchUIDataMgr>.Instance.PVPFreeWeekData.auUnitID.Length; i++)
        {
            uint id = Singleton<PVPMatchUIDataMgr>.Instance.PVPFreeWeekData.auUnitID[i];
            if (uid == id)
            {
                return true;
            }
        }
        return false;
        
    }

    public bool JudgePlayer(string PlayerName)
    {
        if (m_dictTeamPlayer.Count < 1) return false;
        foreach (KeyValuePair<uint, TeamPlayerInfo> item in m_dictTeamPlayer)
        {
            if (item.Value.acPlayerName == PlayerName)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the key of the member whose uDymcID matches, or 0 when none does, so 0 also means
    /// not found.
    /// </summary>
    public uint GetTeamPlayerFormID(uint uDymcID)
    {
        if (m_dictTeamPlayer.Count < 1) return 0;
        foreach (KeyValuePair<uint, TeamPlayerInfo> item in m_dictTeamPlayer)
        {
            if (item.Value.uDymcID == uDymcID)
            {
                return item.Key;
            }
        }
        return 0;
    }

    /// <summary>
    /// Same lookup by the member's UI slot name, e.g. "Temamate1_info"; 0 means nobody is in that
    /// slot.
    /// </summary>
    public uint GetTeamPlayerFormTf(string _root)
    {
        if (m_dictTeamPlayer.Count < 1) return 0;

        foreach (KeyValuePair<uint, TeamPlayerInfo> item in m_dictTeamPlayer)
        {
            if (item.Value.PlayerRootName == _root)
            {
                return item.Key;
            }
        }
        return 0;
    }
    
    public void RemoveFromTeamPlayers(uint uID)
    {
        m_dictTeamPlayer.Remove(uID);
    }

    //判断是否为队长
    public bool IsTeamCaptain()
    {
        // With no team at all, the player counts as captain.
        if (m_dictTeamPlayer.Count == 0)
        {
            return true;
        }
        else
        {
            // A team that does not include the local account means the player is not captain.
            if (!m_dictTeamPlayer.ContainsKey(Singleton<CharacterDataMgr>.Instance.GetAccountID())) return false;

            if (m_dictTeamPlayer[Singleton<CharacterDataMgr>.Instance.GetAccountID()].PlayerRootName == TeamMatePlayer[0])
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    //判断队伍玩家是否全部已经准备
    public bool JuagePrepare()
    {
        // A lone member is always ready.
        if (m_dictTeamPlayer.Count == 1)
        {
            return true;
        }
        else
        {
            foreach (KeyValuePair<uint, TeamPlayerInfo> item in m_dictTeamPlayer)
            {
                // The local player's own PrepareState is skipped, so only the others must be
                // ready; an empty team also returns true.
                if (item.Key == Singleton<CharacterDataMgr>.Instance.GetAccountID())
                    continue;
                if (!item.Value.PrepareState)
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Adds or overwrites, so a repeated ID replaces the old entry instead of throwing as
    /// Dictionary.Add would.
    /// </summary>
    public void AddToTeamPlayers(uint uID, TeamPlayerInfo playerInfo)
    {
        if (!m_dictTeamPlayer.ContainsKey(uID))
        {
            m_dictTeamPlayer.Add(uID, playerInfo);
        }
        else
        {
            m_dictTeamPlayer[uID] = playerInfo;
        }
    }

    #endregion

    #region 

    /// <summary>
    /// Appends without trimming; DeleteMoreChat must be called separately to keep the buffer
    /// bounded.
    /// </summary>
    protected void AddChat(string text)
    {
        mParagraphs.Add(text);
        //提醒UI更新聊天界面
        if (UISystem.IsUIExist<PVPMatchUI>())
        {
            UISystem.GetUI<PVPMatchUI>().UpdateChatTxt();
        }
    }

    public void ReciveChatMessage(string Message)
    {
        this.AddChat(Message);
    }

    public void DeleteMoreChat()
    {
        // Once the buffer passes 30 lines, the 10 oldest are dropped, e.g. 31 lines become 21; at
        // 30 or fewer nothing is removed.
        if (mParagraphs.size > 30)
        {
            for (int i = 0; i < 10; i++)
            {
                mParagraphs.RemoveAt(0);
            }
        }
    }


    #endregion
}
