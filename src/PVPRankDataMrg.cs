/*
 * Caches PVP leaderboard data from the server and sends the queries that request it. Each Send
 * method builds a protocol message and hands it to NetWork. The matching Rece or Race handler
 * stores the reply in fields exposed by properties, then asks the open ranking UI to redraw. Full
 * leaderboards are split into lists by type. The player's own rank and value are kept per type in
 * two dictionaries, and league start and end times come from a separate notification.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One leaderboard row. ReceSeSC_Toplist fills only total, exp, account ID, name, level and rank
/// value, and leaves the other fields at their defaults.
/// </summary>
public class PlayerPVPData
{
	public string sName = string.Empty;
	public int iTotal;
	public uint uAccountID;
	public uint uLeagueID;
	public int iWin;
	public int iLost;
	public int iExp;
	public int iRankValue;
	public int iLevel;
	public int iCurLevelWin;
	public int iCurLevelLose;
	public int iWinInRow;
	public int iLoseInRow;
	public uint uRankTime;
}

public class PVPRankDataMrg : Singleton<PVPRankDataMrg>
{
  #region Fields
  private uint m_RankTime = 0;

  private uint m_startTime = 0;
  private uint m_endTime = 0;

  //战斗记录对比数据
  private List<PlayerPVPData> m_PVPTopListData = new List<PlayerPVPData>();
  private List<PlayerPVPData> m_PVPFightListData = new List<PlayerPVPData>();
  private List<PlayerPVPData> m_PVPLevelListData = new List<PlayerPVPData>();
  private List<PlayerPVPData> m_PVPBudolListData = new List<PlayerPVPData>();

  //自己角色的PVP排行名次
  private Dictionary<uint,int> m_RankSelfIndex = new Dictionary<uint,int>();
  //自己角色的PVP排行数值
  private Dictionary<uint,int> m_RankSelfvalue = new Dictionary<uint,int>();
  #endregion

  #region Interface
  public uint RankTime
  {
    get { return m_RankTime; }
  }
  public uint LeagueStartTime
  {
    get { return m_startTime; }
  }
  public uint LeagueEndTime
  {
    get { return m_endTime; }
  }
  //排行榜数据
  public  List<PlayerPVPData> PVPTopListData
  {
    get { return m_PVPTopListData; }
    set { m_PVPTopListData = value; }
  }

  //排行榜战斗力数据
  public List<PlayerPVPData> PVPFightListData
  {
      get { return m_PVPFightListData; }
      set { m_PVPFightListData = value; }
  }

  //PVP队伍英雄等级数据
  public List<PlayerPVPData> PVPLevelListData
  {
      get { return m_PVPLevelListData; }
      set { m_PVPLevelListData = value; }
  }

  //PVP个人武功数据
  public List<PlayerPVPData> PVPBudoListData
  {
    get { return m_PVPBudolListData; }
    set { m_PVPBudolListData = value; }
  }

  //获取角色本身的排行数据
  public Dictionary<uint,int> PVPRankSelfIndex
  {
    get { return m_RankSelfIndex; }
    set { m_RankSelfIndex = value; }
  }

  public Dictionary<uint, int> PVPRankSelfValue
  {
      get { return m_RankSelfvalue; }
      set { m_RankSelfvalue = value; }
  }

  #endregion

  #region Facade

  //向服务器请求排行榜数据，
  //iStart数据开始的的位置，0表示第一强
  //iCount：一次获取数量，0表示所有
  public void SendQueryToplistByType(Protocol.SeToplistType rankType,int iStart,int iCount)
  {

    Protocol.SeCS_QueryToplistByType lCSData = new Protocol.SeCS_QueryToplistByType();
    lCSData.uType = (uint)rankType;
    lCSData.iCount = iCount;
    lCSData.iStart = iStart; 
    NetWork.Instance.SendProtocol(lCSData);
  }

  //处理服务器发来的排行数据
  //排行数值列表，两个显示的指标
  
  public void ReceSeSC_Toplist(Protocol.SeSC_TypeToplist data)
  {
    m_RankTime = data.uTime;
    // Rows are appended and the lists are not cleared here, so a second response of the same type
    // adds to the earlier rows.
    for (int i = 0; i < data.iPlayerCnt;i++)
    {
      PlayerPVPData tempPlayer = new PlayerPVPData();
      tempPlayer.iTotal = data.iTotal;
      tempPlayer.iExp = data.kPlayers[i].iPvpExp;
      tempPlayer.uAccountID = data.kPlayers[i].uAccountID;
      tempPlayer.sName = data.kPlayers[i].acPlayerName;
      tempPlayer.iLevel = data.kPlayers[i].iLevel;
      tempPlayer.iRankValue = data.kPlayers[i].iValue;

      // Type 0 goes to the top list, 1 to fight power and 2 to level. Rows of any other type are
      // built and then dropped.
      if (data.uType == 0)
      {
        m_PVPTopListData.Add(tempPlayer);
      }
      else if (data.uType == 1)
      {
        m_PVPFightListData.Add(tempPlayer);
      }
      else if (data.uType == 2)
      {
        m_PVPLevelListData.Add(tempPlayer);
      }
    }

    // A type 1 reply redraws the world boss rank grid when no PVPBattleRank screen is open; every
    // other case redraws PVPBattleRank.
    if (data.uType == 1 && !UISystem.IsUIExist<PVPBattleRank>())
    {
      UISystem.GetUI<WorldBossUI>().UpdateRankGrid();
    }
    else
    {
      UISystem.GetUI<PVPBattleRank>().ChangerRank();
    }
  }
  
  
  //向服务器请求角色自身的相关数据
  public void SendQuerySelfToplist(Protocol.SeToplistType rankType)
  {
    Protocol.SeCS_QuerySelfToplistByType lCSData = new Protocol.SeCS_QuerySelfToplistByType();
    lCSData.uType = (uint)rankType;
    NetWork.Instance.SendProtocol(lCSData);
  }
  
  //接收角色自身的相关数据
  public void RaceSeSC_SelfToplistByType(Protocol.SeSC_QuerySelfToplistByType data)
  {
    // The indexer inserts or overwrites, so the latest reply for each type is the one kept.
    PVPRankSelfIndex[data.uType] = data.iIndex;
    PVPRankSelfValue[data.uType] = data.iValue;
    if (UISystem.IsUIExist<PVPBattleRank>())
    {
      UISystem.GetUI<PVPBattleRank>().ShowSelfRank();
    }
  }

  //向服务器请求PVP赛道
  public void SendQueryCurLeagueInfo()
  {
    Protocol.SeCS_QueryCurLeagueInfo lCSData = new Protocol.SeCS_QueryCurLeagueInfo();
    NetWork.Instance.SendProtocol(lCSData);
  }

  public void RaceSeSC_CurLeagueInfoNtf(Protocol.SeSC_CurLeagueInfoNtf data)
  {
    // League times are stored exactly as received, with no conversion.
    m_startTime = data.uLeagueStartTime;
    m_endTime = data.uLeagueEndTime;
    if (UISystem.IsUIExist<PVPBattleRank>())
    {
      UISystem.GetUI<PVPBattleRank>().ShowSelfRank();
    }
  }
  

  #endregion

}
