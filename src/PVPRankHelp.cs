/*
 * Builds a help popup that shows the local player's 1V1 PVP tier, rewards, win rate and season
 * countdown. FirstInit runs Initialization, which looks up every widget and wires both the close
 * button and the mask to the same close handler. It then fills the tier section through Init and
 * the countdown through SetRankSeasonTime. Tier data comes from the CharacterDataMgr win, loss and
 * exp counters for PVPST_1V1, matched against the rows of StaticData.KPVPRankTableInfo. All
 * content is written once during initialization; Show only adds the blur.
 */
using System;
using UnityEngine;
using Client;
using Logic;

public class PVPRankHelp : UIBase
{
    private UIButton CloseBtn;//关闭按钮
    private GameObject m_MakingBG;//遮罩
    //匹配说明
    private UILabel m_TitleLabel;//用于提示没有参加过5v5的玩家
    /// <summary>
    /// Container for the whole tier section; it is hidden when m_TitleLabel is shown.
    /// </summary>
    private GameObject m_PlayerRank;
    private UILabel m_RankNumberLabel;//玩家当前等级信息

    private UILabel m_PlayerRankLabel;//等级信息

    //匹配等级
    private UILabel m_SeasonRewardLabel;//赛季结束奖励
    private UILabel m_RankRewardLabel;//单局胜利奖励
    private UISprite m_RankIcon;//当前玩家等级图标
    private UISprite m_RankLevelLabel;//当前玩家主等级图标
    private UISprite m_NextRankIcon;//下一级图标
    private UISprite m_NextRankLevelICon;//下一级主等级
    private UILabel m_NextRankLabel;//下一级文字信息
    private UISlider m_RankVlue;//主等级经验值及百分比
    //胜文数据
    private UILabel m_WinRateLabel;//胜率
    private UILabel m_AllCountLabel;//总场次
    //赛季时间
    private UILabel m_SeasonTimeLabel;//赛季结束时间
    private UILabel m_seasonStartTimeLable;

    /// <summary>
    /// This is the same "RankIcon" node as m_RankIcon, kept as a GameObject so it can be moved to x
    /// = 0 when the player is in the last table row.
    /// </summary>
    private GameObject m_PlayerRankShow;
    /// <summary>
    /// Hidden for the last table row, where there is no next tier to show.
    /// </summary>
    private GameObject m_PlayerNextRankShow;
    /// <summary>
    /// Gets the name of the U.
    /// </summary>
    /// <returns>The U.</returns>
    public static new string GetUIName_Impl()
    {
        return "PVPUI/PVPRankHelp";
    }

    public override void FirstInit(params object[] arg)
    {
        Initialization();
    }
    public override void Show()
    {
        base.Show();
        ShowBlur();
    }
    /// <summary>
    /// LoadUI调用 
    /// 控件初始化
    /// </summary>
    public override void Initialization()
    {
        CloseBtn = FindChild<UIButton>(this.gameObject, "CloseBtn");
        // The close button and the mask share one handler, so tapping outside the panel also
        // closes it.
        UIEventListener.Get(CloseBtn.gameObject).onClick = CloseBtnClick;

        m_MakingBG = FindChild("MaskingBG");
        UIEventListener.Get(m_MakingBG.gameObject).onClick = CloseBtnClick;
        //没有参加过5v5的玩家
        m_TitleLabel = FindChild<UILabel>("TitleLabel");
        //设置是否有级别

        m_PlayerRankShow = FindChild("RankIcon");
        m_PlayerNextRankShow = FindChild("NextRankIcon");
        m_PlayerRank = FindChild("PlayerRank");
        m_RankNumberLabel = FindChild<UILabel>(this.gameObject, "RankNumberLabel");//玩家当前等级信息

        m_PlayerRankLabel = FindChild<UILabel>(this.gameObject, "PlayerRankLabel");//等级信息

        //匹配等级

        m_SeasonRewardLabel = FindChild<UILabel>(this.gameObject, "SeasonRewardLabel");//赛季结束奖励
        m_RankRewardLabel = FindChild<UILabel>(this.gameObject, "RankRewardLabel");//单局胜利奖励
        m_RankIcon = FindChild<UISprite>(this.gameObject, "RankIcon");//当前玩家等级图标
        m_RankLevelLabel = FindChild<UISprite>(this.gameObject, "RankLevelLabel");//当前玩家主等级图标
        m_NextRankIcon = FindChild<UISprite>(this.gameObject, "NextRankIcon");//下一级图标
        m_NextRankLevelICon = FindChild<UISprite>(this.gameObject, "NextRankLevelSprite");//下一级主等级
        m_NextRankLabel = FindChild<UILabel>(this.gameObject, "NextRankLabel");//下一级文字信息
        m_RankVlue = FindChild<UISlider>(this.gameObject, "RankVlue");//主等级经验值及百分比
        //胜文数据
        m_WinRateLabel = FindChild<UILabel>(this.gameObject, "WinRateLabel");//胜率
        m_AllCountLabel = FindChild<UILabel>(this.gameObject, "AllCountLabel");//总场次
        //赛季时间
        m_SeasonTimeLabel = FindChild<UILabel>(this.gameObject, "SeasonTimeLabel");//赛季结束时间

        // The season date label is a child named "Label" under the countdown label, so
        // m_SeasonTimeLabel has to be found first.
        m_seasonStartTimeLable = UISystem.FindChild<UILabel>(m_SeasonTimeLabel.gameObject, "Label");

        // Init must run after all the lookups above because it writes into the tier widgets.
        Init();
        SetRankSeasonTime(); 
    }
    /// <summary>
    /// 初始化
    /// </summary>
    protected override void Init()
    {
        //只要参加过5V5就有这个
        SetPlayerLeaugeInfo();
    }

    private void SetRankSeasonTime() 
    {
        // Reference point for two-week seasons; every season boundary lies a whole number of
        // 14-day periods after it.
        System.DateTime begionTime = new DateTime(1970, 1, 11, 23, 59, 59);
        System.DateTime nowTime = System.DateTime.Now;

        // Integer division counts the completed 14-day periods since the reference. For example,
        // 30 elapsed days give 30 / 14 = 2, so the current season started 28 days after the
        // reference and ends 42 days after it, 12 days from now.
        int commonDays = (int)((nowTime - begionTime).TotalDays) / 14;
        int timeCount = commonDays * 14;

        DateTime dayTime = begionTime.AddDays(timeCount);
        DateTime overTime = dayTime.AddDays(14);

        // Only the date part of the season end is printed; the clock time after it is fixed text.
        m_seasonStartTimeLable.text = overTime.ToString("yyyy-MM-dd") + " 13:00 ";
        // The remaining whole seconds until the season end are formatted by
        // TimeManager.CoventToHms; in the example above this is about 12 days' worth of seconds.
        m_SeasonTimeLabel.text = "赛季结束时间:" + TimeManager.CoventToHms((int)(overTime - nowTime).TotalSeconds);
    }
    private void CloseBtnClick(GameObject go) 
    {
        // Closing destroys the popup instead of hiding it.
        UISystem.DestroyUI<PVPRankHelp>();
    }
    /// <summary>
    /// 设置当前玩家匹配等级
    /// </summary>
    private void SetPlayerLeaugeInfo() 
    {
        // A player with neither a 1V1 win nor a 1V1 loss gets only the title message. This check
        // also keeps the win-rate division in SetPlayerPVPInfo from seeing a zero total.
        if (Singleton<CharacterDataMgr>.Instance.GetPvpWin((uint)LevelDataMgr.PVPTYPE.PVPST_1V1) == 0 && Singleton<CharacterDataMgr>.Instance.GetPvpLose((uint)LevelDataMgr.PVPTYPE.PVPST_1V1) == 0)
        {
            this.m_TitleLabel.gameObject.SetActive(true);
            m_PlayerRank.SetActive(false);
        }
        else
        {
            this.m_TitleLabel.gameObject.SetActive(false);
            m_PlayerRank.SetActive(true);
            SetPlayerPVPInfo();
        }
    }
    /// <summary>
    /// 设置玩家PVP数据信息
    /// </summary>
    private void SetPlayerPVPInfo()
    {
        int rankValue = Singleton<CharacterDataMgr>.Instance.GetPvpExp((uint)LevelDataMgr.PVPTYPE.PVPST_1V1);
        int winValue = Singleton<CharacterDataMgr>.Instance.GetPvpWin((uint)LevelDataMgr.PVPTYPE.PVPST_1V1);
        int loseValue = Singleton<CharacterDataMgr>.Instance.GetPvpLose((uint)LevelDataMgr.PVPTYPE.PVPST_1V1);
        // Integer arithmetic truncates the percentage: 3 wins and 1 loss give 300 / 4 = 75, and 1
        // win and 2 losses give 100 / 3 = 33.
        this.m_WinRateLabel.text = (winValue * 100 / (loseValue + winValue)).ToString() + "%";
        this.m_AllCountLabel.text = ((winValue + loseValue)).ToString();
        
        // Walks the rank table to the first row whose iScoreBottom exceeds the exp, then steps
        // back one row so that i names the current tier and i + 1 the next. With bottoms 0, 100
        // and 300 and an exp of 150, row 2 is the first above, so i becomes 1.
        for (int i = 0; i < StaticData.KPVPRankTableInfo.GetSize();i++)
        {
            if (rankValue < StaticData.KPVPRankTableInfo.At(i).iScoreBottom)
            {
                if (i - 1 >= 0)
                {
                    // Changing the loop variable here has no effect on the loop, because this
                    // branch always ends with break.
                    i = i - 1;
                }
                this.m_SeasonRewardLabel.text = "赛季结束奖励：" + StaticData.KPVPRankTableInfo.At(i).iSeasonGoldBonus.ToString();
                this.m_RankRewardLabel.text = "单局胜利奖励：" + StaticData.KPVPRankTableInfo.At(i).iBattleGoldBonus.ToString();
                this.m_RankIcon.spriteName = StaticData.KPVPRankTableInfo.At(i).sRankNumIcon;
                this.m_PlayerRankLabel.text = "当前等级:" + StaticData.KPVPRankTableInfo.At(i).sRankName;
                this.m_RankLevelLabel.spriteName = StaticData.KPVPRankTableInfo.At(i).iRankLevel.ToString();
                this.m_NextRankIcon.spriteName = StaticData.KPVPRankTableInfo.At(i + 1).sRankNumIcon;
                this.m_NextRankLabel.text = "下一级:" + StaticData.KPVPRankTableInfo.At(i + 1).sRankName;
                this.m_NextRankLevelICon.spriteName = StaticData.KPVPRankTableInfo.At(i + 1).iRankLevel.ToString();
                // Progress is measured from the current tier's bottom. In the example above that
                // is 150 - 100 = 50 out of 300 - 100 = 200, giving a slider value of 0.25 and the
                // text 50/200.
                float currentLevelExp = rankValue - StaticData.KPVPRankTableInfo.At(i).iScoreBottom;
                float nextLevelExp = StaticData.KPVPRankTableInfo.At(i + 1).iScoreBottom - StaticData.KPVPRankTableInfo.At(i).iScoreBottom;
                this.m_RankVlue.value = currentLevelExp / nextLevelExp;
                this.m_RankNumberLabel.text = ((int)currentLevelExp).ToString() + "/" + ((int)nextLevelExp).ToString();
                break;
            }
            else if (i + 1 == StaticData.KPVPRankTableInfo.GetSize() && rankValue >= StaticData.KPVPRankTableInfo.At(i).iScoreBottom)
            {
                m_RankVlue.gameObject.SetActive(false);
                m_PlayerRankShow.transform.localPosition = new Vector3(0, m_PlayerRankShow.transform.localPosition.y, m_PlayerRankShow.transform.localPosition.z);
                m_PlayerNextRankShow.SetActive(false);
                this.m_RankLevelLabel.spriteName = StaticData.KPVPRankTableInfo.At(i).iRankLevel.ToString();
                this.m_SeasonRewardLabel.text = "赛季结束奖励：" + StaticData.KPVPRankTableInfo.At(i).iSeasonGoldBonus.ToString();
                this.m_RankRewardLabel.text = "单局胜利奖励：" + StaticData.KPVPRankTableInfo.At(i).iBattleGoldBonus.ToString();
                this.m_RankIcon.spriteName = StaticData.KPVPRankTableInfo.At(i).sRankNumIcon;
                // Unlike the other branch, the tier name is shown here without the prefix text.
                this.m_PlayerRankLabel.text = StaticData.KPVPRankTableInfo.At(i).sRankName;
                break;
            }
        }
    }
}
