/*
 * Shows a paged PvP ranking board for three kinds of ranking: league, world boss and level. The
 * rows come from lists held by the PVPRankDataMrg singleton. ChangeRankType is driven by a toggle
 * and picks the kind. It asks the server for the first page when the stored list is empty;
 * otherwise it calls ChangerRank. ChangerRank destroys the old rows and rebuilds them from the
 * matching list, with entry 0 filling the top-player panel rather than a row. Dragging the scroll
 * view to its end asks for the next page, starting at the count already shown. Closing destroys
 * the UI and clears the league, fight and level lists.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocol;

public class PVPBattleRank : UIBase
{
    #region 组件
    /// <summary>
    /// Cap on entries turned into rows: InitWorldRanking shows min(list count, 200).
    /// </summary>
    private const int ShowNum = 200;
    /// <summary>
    /// Page size used for first-page and next-page requests: 10 entries.
    /// </summary>
    private const int UPdateNum = 10;  
    UIButton m_CloseBtn;
    UIGrid m_pRankGrid;
    GameObject m_MartialRank;
    GameObject m_NoRankStatic;
    /// <summary>
    /// Holds the cloned row objects so ChangerRank can destroy every one of them before building
    /// the new set.
    /// </summary>
    List<GameObject> RankArry;
    UIScrollView m_RankScrollview;
    GameObject m_Time;
    GameObject m_RewardBtn;
    UISprite m_bk;
    UILabel m_startTime;
    UILabel m_endTime;
    #endregion
    private SeToplistType m_rankType;
    /// <summary>
    /// Number of list entries shown, capped by ShowNum. UpdateRealTime uses it as the offset of the
    /// next page request.
    /// </summary>
    int TempWorldRankPlayerCount;

    /// <summary>
    /// Total size of the ranking, taken from iTotal of the first list entry. Paging stops once the
    /// shown count reaches it.
    /// </summary>
    int m_CurrentTotal;
    GameObject m_Root;
    /// <summary>
    /// Set when the toggle switches to a different ranking kind. It makes ChangerRank reset the
    /// scroll position, and ChangerRank clears it again at its end.
    /// </summary>
    bool bChangeType;
  
   
    UILabel m_FirstPlayerName;
    UILabel m_FirstPlayerFeat;

    UILabel m_SelfPlayerName;
    UILabel m_SelfPlayerFeat;
    UILabel m_SelfPlayerRank;
    UILabel m_RankValueLabel;

    UILabel m_rankTimeLabel;
    UIButton m_FirstDataBtn;
    UIButton m_FirstDataCloseBtn;
    GameObject m_FirstPlayerData;
    UILabel m_FirstPlayerDataName;
    UILabel m_FirstPlayerDataFeat;
    UILabel m_FirstPlayerDataRank;
    UILabel m_FirstPlayerDataID;
    public static string GetUIName_Impl()
    {
        return "PVPUI/PVPBattleRankUI";
    }

    /// <summary>
    /// Looks up every widget by a fixed path under this object. Both the close button and the mask
    /// background close the UI. Finishing a drag on the rank scroll view runs UpdateRealTime, which
    /// is how paging is triggered.
    /// </summary>
    public override void Initialization()
    {
        RankArry = new List<GameObject>();
        m_CloseBtn = UISystem.FindChild<UIButton>(gameObject, "Masking/BTN_Close");
        UIEventListener.Get(m_CloseBtn.gameObject).onClick = CloseUI;

        UIEventListener.Get(UISystem.FindChild(gameObject, "MaskingBG").gameObject).onClick = CloseUI;

        m_pRankGrid = UISystem.FindChild<UIGrid>(gameObject, "Masking/TheWorldRanking/Container/ThoeWorldGrid");
        m_MartialRank = UISystem.FindChild(gameObject, "Masking/MartialRankingInfo").gameObject;
        m_NoRankStatic = UISystem.FindChild(gameObject, "Masking/NoRankStatic").gameObject;
        m_RankScrollview = UISystem.FindChild<UIScrollView>(gameObject, "Masking/TheWorldRanking/Container");
        m_startTime = UISystem.FindChild<UILabel>(gameObject, "Masking/BackGround/Time/StartTime");
        m_endTime = UISystem.FindChild<UILabel>(gameObject, "Masking/BackGround/Time/EndTime");
        m_Time = UISystem.FindChild(gameObject, "Masking/BackGround/Time").gameObject;
        m_RewardBtn = UISystem.FindChild(gameObject, "Masking/BackGround/Btn").gameObject;
        UIEventListener.Get(m_RewardBtn).onClick = ShowPvpRewardUI;
        m_bk = UISystem.FindChild<UISprite>(gameObject, "Masking/BackGround/BG/Sprite");
        m_rankTimeLabel = UISystem.FindChild<UILabel>(gameObject, "Masking/RankTimeLabel");
        m_Root = UISystem.FindChild(gameObject, "Masking/Root").gameObject;

        m_FirstDataBtn = UISystem.FindChild<UIButton>(gameObject, "Masking/RankFirst/ShowDateBtn");
        UIEventListener.Get(m_FirstDataBtn.gameObject).onClick = ShowFirstData;

        m_FirstPlayerName = UISystem.FindChild<UILabel>(gameObject, "Masking/RankFirst/NameSprite/Label");
        m_FirstPlayerFeat = UISystem.FindChild<UILabel>(gameObject, "Masking/RankFirst/LevleSprite/Label");
        m_SelfPlayerName = UISystem.FindChild<UILabel>(gameObject, "Masking/RankSelf/PlayerNameLabel");
        m_SelfPlayerName = UISystem.FindChild<UILabel>(gameObject, "Masking/RankSelf/PlayerNameLabel");
        m_SelfPlayerFeat = UISystem.FindChild<UILabel>(gameObject, "Masking/RankSelf/PlayerRankCountLabel");
        m_SelfPlayerRank = UISystem.FindChild<UILabel>(gameObject, "Masking/RankSelf/PlayerRankingLabel");
        m_RankValueLabel = UISystem.FindChild<UILabel>(gameObject, "Masking/BackGround/BG/Text/RankValueLabel");

        // The detail panel is looked up at the root rather than under Masking. Its own close
        // button hides it again.
        m_FirstPlayerData = UISystem.FindChild(gameObject, "FirstPlayerData").gameObject;
        m_FirstDataCloseBtn = UISystem.FindChild<UIButton>(m_FirstPlayerData,"CloseBtn");
        m_FirstPlayerDataName = UISystem.FindChild<UILabel>(m_FirstPlayerData, "PlayerNameLabel");
        m_FirstPlayerDataFeat = UISystem.FindChild<UILabel>(m_FirstPlayerData, "PvPDataLabel");
        m_FirstPlayerDataRank = UISystem.FindChild<UILabel>(m_FirstPlayerData, "RankDataLabel");
        m_FirstPlayerDataID = UISystem.FindChild<UILabel>(m_FirstPlayerData, "PlayerIDLabel");

        UIEventListener.Get(m_FirstDataCloseBtn.gameObject).onClick = CloseFirstData;

        m_RankScrollview.onDragFinished = UpdateRealTime;
        m_NoRankStatic.SetActive(false);
    }

    /// <summary>
    /// True is for the level ranking: it hides the season time and reward button and labels the
    /// value column 等级 (level). False shows both and labels it 胜点 (win points).
    /// </summary>
    void SwitchLevel(bool bLevel)
    {
        if (bLevel)
        {
            m_Time.SetActive(false);
            m_RewardBtn.SetActive(false);
            m_RankValueLabel.text = "等级";
        }
        else
        {
            m_Time.SetActive(true);
            m_RewardBtn.SetActive(true);
            m_RankValueLabel.text = "胜点";
        }
    }

    void SetRankSeasonTime()
    {
        System.DateTime startTimeBase = new System.DateTime(1970, 1, 11, 23, 59, 59);
        System.DateTime currentTime = System.DateTime.Now;

        int days = (int)currentTime.Subtract(startTimeBase).TotalDays / 14;
        int sumDays = days * 14;

        System.DateTime curStartTime = startTimeBase.AddDays(sumDays);
        System.DateTime curEndTime = curStartTime.AddDays(14);

        // Both labels show the league start and end times from PVPRankDataMrg as yyyy.MM.dd. The
        // start label ends with " - " so the two labels read as one range.
        m_startTime.text = TimeManager.CreateDateTime((int)Singleton<PVPRankDataMrg>.Instance.LeagueStartTime).ToString("yyyy.MM.dd") + " - ";
        m_endTime.text = TimeManager.CreateDateTime((int)Singleton<PVPRankDataMrg>.Instance.LeagueEndTime).ToString("yyyy.MM.dd");
    }
    /// <summary>
    /// Builds the widget references first, because ShowSelfRank writes to the labels found there.
    /// At this point m_rankType still holds whatever value it had before any toggle was used.
    /// </summary>
    public override void FirstInit(params object[] arg)
    {
        Initialization();

        ShowSelfRank();
    }

    public override void Show()
    {
        ShowBlur();
        base.Show();
    }

    /// <summary>
    /// Clearing the stored lists means the next league or level selection finds a count below 1 and
    /// asks the server again instead of reusing old rows.
    /// </summary>
    void CloseUI(GameObject go)
    {
        UISystem.DestroyUI<PVPBattleRank>();
        Singleton<PVPRankDataMrg>.Instance.PVPTopListData.Clear();
        Singleton<PVPRankDataMrg>.Instance.PVPFightListData.Clear();
        Singleton<PVPRankDataMrg>.Instance.PVPLevelListData.Clear();
    }

	void ShowFirstData(GameObject go)
	{
        m_FirstPlayerData.SetActive(true);
	}

    void CloseFirstData(GameObject go)
    {
        m_FirstPlayerData.SetActive(false);
    }

    /// <summary>
    /// Only acts when the scroll view is at its last view and fewer rows are shown than the total.
    /// Example: 10 shown of 40 asks for 10 more from offset 10. 10 shown of 13 gives 15 not below
    /// 13, so it asks for the remaining 3.
    /// </summary>
    void UpdateRealTime()
    {
        if (m_RankScrollview.isLastVIew)
        {
            if (TempWorldRankPlayerCount < m_CurrentTotal)
            {
                if ((TempWorldRankPlayerCount + 5) < m_CurrentTotal)
                {
                    Singleton<PVPRankDataMrg>.Instance.SendQueryToplistByType(m_rankType, TempWorldRankPlayerCount, UPdateNum);
                }
                else
                {
                    Singleton<PVPRankDataMrg>.Instance.SendQueryToplistByType(m_rankType, TempWorldRankPlayerCount, m_CurrentTotal - TempWorldRankPlayerCount);
                }
            }
        }

    }


    /// <summary>
    /// Called from a toggle and reads UIToggle.current. If the toggle is being switched off, the
    /// name stays empty, no case matches, and nothing changes. The league and level cases request
    /// entries 0 to 9 when their list is empty and rebuild otherwise. The world boss case always
    /// rebuilds from its stored list without a request.
    /// </summary>
    public void ChangeRankType()
    {
     
        string name = string.Empty;

        if (UIToggle.current.value)
        {
            name = UIToggle.current.name;
        }

        switch (name)
        {
            case "Martialrace":
                {
                    if (m_rankType != SeToplistType.STT_LEAGUE)
                    {
                        bChangeType = true;
                    }
                    m_rankType = SeToplistType.STT_LEAGUE;

                    if (Singleton<PVPRankDataMrg>.Instance.PVPTopListData.Count < 1)
                    {
                        Singleton<PVPRankDataMrg>.Instance.SendQueryToplistByType(SeToplistType.STT_LEAGUE, 0, UPdateNum);
                    }
                    else
                    {
                        ChangerRank();
                    }

                    SwitchLevel(false);
                }
                break;
            case "Fightrace":
                {
                    if (m_rankType != SeToplistType.STT_WORLDBOSS)
                    {
                        bChangeType = true;
                    }
                    m_rankType = SeToplistType.STT_WORLDBOSS;
                    ChangerRank();

                    SwitchLevel(false);
                }
                break;
            case "Levelrace":
                {
                    if (m_rankType != SeToplistType.STT_LEVEL)
                    {
                        bChangeType = true;
                    }

                    m_rankType = SeToplistType.STT_LEVEL;

                    if (Singleton<PVPRankDataMrg>.Instance.PVPLevelListData.Count < 1)
                    {
                        
                        Singleton<PVPRankDataMrg>.Instance.SendQueryToplistByType(SeToplistType.STT_LEVEL, 0, UPdateNum);
                        
                    }
                    else
                    {
                        ChangerRank();
                    }

                    SwitchLevel(true);
                }
                break;
        }

    }

    void ShowPvpRewardUI(GameObject go)
    {
        UISystem.ShowUI<PVPRewardHelpUI>();
    }

    /// <summary>
    /// The scroll position is reset only on a real change of kind, so paging within one kind keeps
    /// its place. Grid children are moved under m_Root before the tracked rows are destroyed. The
    /// rows are then rebuilt from the list for the current kind, and the player's own rank for that
    /// kind is requested.
    /// </summary>
    public void ChangerRank()
    {
        if (bChangeType)
        {
            m_RankScrollview.ResetPosition();
        }
        m_NoRankStatic.SetActive(false);
        m_pRankGrid.RemoveAllChild(m_Root.transform);
        for (int index = 0; index < RankArry.Count; index++)
        {
            GameObject gm = RankArry[index].gameObject;
            GameObject.DestroyImmediate(gm);
        }
        RankArry.Clear();
        if (m_rankType == SeToplistType.STT_WORLDBOSS)
        {
            InitWorldRanking(Singleton<PVPRankDataMrg>.Instance.PVPBudoListData);
        }
        else if (m_rankType == SeToplistType.STT_LEVEL)
        {
            InitWorldRanking(Singleton<PVPRankDataMrg>.Instance.PVPLevelListData);

 
        }
        else if (m_rankType == SeToplistType.STT_LEAGUE)
        {
            InitWorldRanking(Singleton<PVPRankDataMrg>.Instance.PVPTopListData);
    
        }

        Singleton<PVPRankDataMrg>.Instance.SendQuerySelfToplist(m_rankType);

        bChangeType = false;

     }

    /// <summary>
    /// Shows the refresh time, the player's name and own rank for m_rankType. TryGetValue leaves 0
    /// when the kind is missing, so a missing entry reads as unranked. Index 0 shows 未上榜 (not on
    /// list). The value then shows PvP exp for league, the character level for the level ranking,
    /// and "0" for other kinds.
    /// </summary>
    public void ShowSelfRank()
    {
        SetRankSeasonTime();
        m_rankTimeLabel.text = TimeManager.CreateDateTime((int)Singleton<PVPRankDataMrg>.Instance.RankTime).ToString("yyyy.MM.dd  HH:mm:ss");
        m_SelfPlayerName.text = Singleton<CharacterDataMgr>.Instance.GetName();
        int rankIndex = 0;
        int rankValue = 0;
        Singleton<PVPRankDataMrg>.Instance.PVPRankSelfIndex.TryGetValue((uint)m_rankType, out rankIndex);
        Singleton<PVPRankDataMrg>.Instance.PVPRankSelfValue.TryGetValue((uint)m_rankType, out rankValue);
        if (rankIndex == 0)
        {
            m_SelfPlayerRank.text = "未上榜";
            m_SelfPlayerFeat.text = "0";
            if (m_rankType == SeToplistType.STT_LEAGUE)
            {
                m_SelfPlayerFeat.text = Singleton<CharacterDataMgr>.Instance.GetPvpExp(1).ToString();
            }
            else if (m_rankType == SeToplistType.STT_LEVEL)
            {
                m_SelfPlayerFeat.text = Singleton<CharacterDataMgr>.Instance.GetLevel().ToString();
            }
        }
        else
        {
            m_SelfPlayerRank.text = rankIndex.ToString();
            m_SelfPlayerFeat.text = rankValue.ToString();
        }

    }


    /// <summary>
    /// Fills both the summary labels and the detail panel from the top entry, and re-enables the
    /// detail button's collider that an empty list disables.
    /// </summary>
    void SetFirstPlayerData(PlayerPVPData playerData)
    {
        m_FirstDataBtn.collider.enabled= true;
        m_FirstPlayerName.text = playerData.sName;
        m_FirstPlayerFeat.text = playerData.iRankValue.ToString();
        m_FirstPlayerDataFeat.text = playerData.iExp.ToString();
        m_FirstPlayerDataID.text = "ID：" + playerData.uAccountID.ToString();
        m_FirstPlayerDataName.text = playerData.sName;
        m_FirstPlayerDataRank.text = playerData.iLevel.ToString();
    }
    /// <summary>
    /// Entry 0 is shown in the top-player panel, and rows are built only for indexes 1 up to the
    /// capped count. For example, 10 entries give 9 rows named battleArray1 to battleArray9. An
    /// empty list shows the no-rank notice, sets both top labels to 暂无 (none yet) and disables the
    /// detail button. It leaves m_CurrentTotal and TempWorldRankPlayerCount as they were.
    /// </summary>
    void InitWorldRanking(List<PlayerPVPData> pList)
    {
        if (pList.Count > 0)
        {
            m_CurrentTotal = pList[0].iTotal;
            TempWorldRankPlayerCount = Mathf.Min(pList.Count, ShowNum);
            SetFirstPlayerData(pList[0]);
            for (int index = 1; index < TempWorldRankPlayerCount; index++)
            {
                GameObject template = (GameObject.Instantiate(m_MartialRank) as GameObject);
                template.SetActive(true);
                template.name = "battleArray" + index;
                // Each clone is placed beside the grid under its parent before being added to the
                // grid. Its scale is reset to one so the parent change does not resize it.
                template.transform.parent = m_pRankGrid.transform.parent;
                template.transform.localScale = Vector3.one;

                PVPRanking rank = template.GetComponent<PVPRanking>();
                RankArry.Add(template);
                m_pRankGrid.AddChild(template.transform);
                if (rank != null)
                {
                    // The row gets its list index along with its data, so row n matches entry n of
                    // the list.
                    rank.Init(index, pList[index]);
                }
            }
        }
        else
        {
            m_NoRankStatic.SetActive(true);
            m_FirstPlayerName.text = "暂无";
            m_FirstPlayerFeat.text = "暂无";
            m_FirstDataBtn.collider.enabled = false;
        }
    }


}
