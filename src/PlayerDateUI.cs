/*
 * Drives the town HUD and a weekly schedule helper. OccupyScheduleData turns a weekday, opening
 * hour and duration into signed second offsets from TimeManager.Now, and uses them to tell whether
 * the window is open or already closed this week and to format a countdown. PlayerDateUI finds its
 * widgets once in Initialization and wires their clicks there. It shows character data read from
 * CharacterDataMgr, refreshing on Show and whenever DelegateM.kUpdatePlayerInfoHandler fires. On
 * each Breath it updates the battery display and the power-recovery countdown. It also exposes
 * setters that the PVP matching code uses to show match and team progress.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Logic;



/// <summary>
/// Describes one weekly window. m_iDay counts 1 to 7 from Monday to Sunday, m_iOpenHour is an hour
/// of that day and m_iDuration is the length in seconds.
/// </summary>
public class OccupyScheduleData
{
    public int m_iOpenHour;
    public int m_iDuration;
    public int m_iDay;

    public OccupyScheduleData()
    {
    }

    public void Init(int iOpenHour, int iDuration, int iDay)
    {
        m_iOpenHour = iOpenHour;
        m_iDuration = iDuration;
        m_iDay = iDay;
    }

    /// <summary>
    /// The window is open when its start is at or before now (offset ≤ 0) and its end is still
    /// ahead. For example, an offset of -600 with a duration of 3600 gives 3000 &gt; 0, so it is
    /// open.
    /// </summary>
    public bool bOnOccupy()
    {
        int nSecond = GetSecond();
        if (nSecond <= 0 && nSecond + m_iDuration > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The window is true only once its start and its whole duration lie in the past of the current
    /// week. For example, an offset of -4000 with a duration of 3600 gives -400 ≤ 0.
    /// </summary>
    public bool bFinishOccupy()
    {
        int nSecond = GetSecond();
        if (nSecond < 0 && nSecond + m_iDuration <= 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the seconds from now until this week's opening, and a negative value if that opening
    /// has passed. The .NET DayOfWeek is 0 for Sunday, so Sunday is remapped to 7 to match the
    /// Monday-first numbering.
    /// </summary>
    public int GetSecond()
    {
        DateTime kNow = TimeManager.Now;
        int iDayOfWeek = (int)kNow.DayOfWeek;
        int iDay = m_iDay;
        if (kNow.DayOfWeek == DayOfWeek.Sunday)
        {
            iDayOfWeek = 7;
            // On Sunday a Monday window (day 1) is moved to day 8, so it counts as tomorrow
            // instead of six days back.
            if (m_iDay == 1)
            {
                // Only a local copy is changed, so the stored day stays as it was.
                iDay = 8;
            }
        }
        // Worked example: window on Wednesday (3) at hour 20, now Monday 10:30:15. That gives
        // 2*86400 + 10*3600 - 30*60 - 15 = 206985 seconds.
        int iSecond = (iDay - iDayOfWeek) * 24 * 3600 + (m_iOpenHour - kNow.Hour) * 3600 + (0 - kNow.Minute) * 60 + (0 - kNow.Second);
        return iSecond;
    }

    /// <summary>
    /// Builds the label text with a prefix for time remaining while open, or time until the next
    /// opening otherwise.
    /// </summary>
    public string GetTime()
    {
        DateTime kNow = TimeManager.Now;
        int iSecond = 0;
        string szResult = string.Empty;

        if (bOnOccupy())
        {
            // While open, the remaining time is the end of the window: the negative start offset
            // plus the duration.
            iSecond = GetSecond() + m_iDuration;
            szResult += "剩余时间：";
        }
        else
        {
            // When not open, this is the time to the next opening. After a window has closed the
            // offset is negative, so it is moved to next week.
            iSecond = GetSecond();
            if (iSecond < 0)
            {
                iSecond += 7 * 24 * 3600;
            }
            szResult += "下一次开启的剩余时间：";
        }

        return szResult + TimeManager.CoventToHms(iSecond);
    }
}

/// <summary>
/// Top HUD panel. It holds the character stats, exp bar, battery and signal, PVP matching and team
/// status, and the friend-challenge cancel.
/// </summary>
public class PlayerDateUI : UIBase
{
    //Define Data Section
    private const float m_fDiaIntervalTime = 30f;


    //Define UIPart Section
    private UILabel m_PlayerName_Lb;
    private UILabel m_PlayerLevel_Lb;
    private UILabel m_PlayerPower_Lb;
    private UILabel m_PlayerFixedPower_Lb;
    private UILabel m_PlayerGold_Lb;
    private UILabel m_Diamond_Lb;
    private UILabel m_PvpDes;
    private UILabel m_teamDes;
    private UISlider m_PlayerExp;
    private UILabel m_ExpLabel;
    private UIButton m_SystemSet;
    private GameObject m_Tips;
    private GameObject m_BuyEnergy;
    private GameObject m_BuyGem;
    private GameObject m_BuyGold;

    private GameObject m_PvpInfo;
    private GameObject m_teamInfo;
    private UIButton m_PvpInfoBtn;
    private UIButton m_TeamInfoBtn;

    private UITextList ChatArea;

    private GameObject challenge;
    private GameObject hasMsg;
    private GameObject challengeSend;
    private GameObject m_DiamondEffect;
    private UILabel challengeDes;
    private UILabel btnLabel;
    private List<ChallengeInfo> challengeList = new List<ChallengeInfo>();
    private UISprite m_HeadPic;

    /// <summary>
    /// Seconds accumulated by flickerEffect, reset each time a flicker round is due.
    /// </summary>
    private float m_fSpendTime;
    private UILabel m_BatteryLabel;
    private UILabel m_SignalLabel;
    private GameObject m_Other;
    private GameObject m_ChatOnButton;

    /// <summary>
    /// Star, gold, gem and power highlight objects, switched on together for one second by
    /// SetflickerEffect.
    /// </summary>
    private List<GameObject> m_flickerEffect = new List<GameObject>();

    /// <summary>
    /// Seconds needed to recover one power point, filled from the global table in Initialization.
    /// </summary>
    private int m_iPowerRecoverTime = 0;
    private int m_iLevel = 0;
    private int m_iMaxPower = 0;
    private int m_iPower = 0;
    private UILabel m_NextPowerTimeLabel;
    private float cancleChallengeTime;
    /// <summary>
    /// Target of the last OpenChallenge, sent back to the server by CancelChallenge.
    /// </summary>
    private uint challengePlayerID;

    /// <summary>
    /// Five battery segment objects, Ele1 to Ele5, in order, each worth 20 percent.
    /// </summary>
    private List<GameObject> m_EleList = new List<GameObject>();

    //Define Interface Section
    public static string GetUIName_Impl()
    {
        return "TownUI/PlayerDateUI";
    }

    public override void FirstInit(params object[] arg)
    {
        Initialization();
    }

    /// <summary>
    /// Runs the per-tick refreshes: the battery and signal, then the power countdown.
    /// </summary>
    public override void Breath()
    {
        UpdateBatteryAndSignal();
        UpdateGetPowerTime();
    }

    /// <summary>
    /// Widget lookups must finish before UpdateDataAttime runs at the end, because it writes to
    /// these labels directly.
    /// </summary>
    public override void Initialization()
    {
        m_PlayerName_Lb = FindChild<UILabel>("Lb_PlayerName");
        m_PlayerLevel_Lb = FindChild<UILabel>("Lb_PlayerLevel");
        m_PlayerPower_Lb = FindChild<UILabel>("Lb_PlayerPower");
        m_PlayerFixedPower_Lb = FindChild<UILabel>("Lb_PlayerFixedPower");
        m_PlayerGold_Lb = FindChild<UILabel>("Lb_PlayerGold");
        m_Diamond_Lb = FindChild<UILabel>("Lb_Diamond");
        m_ChatOnButton = FindChild("bottom");
        m_PlayerExp = FindChild<UISlider>("Sp_PlayerExp");
        m_SystemSet = FindChild<UIButton>("Btn_SystemSet");
        m_ExpLabel = FindChild<UILabel>("explabel");

        ChatArea = FindChild<UITextList>("ChatArea");
        // Clicking the chat area, like the Sign button, only shows a not-yet-open tip through
        // OpenChatUI.
        UIEventListener.Get(ChatArea.gameObject).onClick = OpenChatUI;

        challenge = FindChild("challenge");
        hasMsg = FindChild("hasMsg");
        challengeSend = FindChild("challengeBg");
        challengeDes = FindChild<UILabel>("challengeDes");
        btnLabel = FindChild<UILabel>("btnLabel");



        m_PvpInfo = FindChild("pvpInfo");
        m_teamInfo = FindChild("teamInfo");
        m_PvpDes = FindChild<UILabel>("pvpdes");
        m_teamDes = FindChild<UILabel>("teamdes");
        m_PvpInfoBtn = FindChild<UIButton>("pvpInfo_Btn");
        m_TeamInfoBtn = FindChild<UIButton>("teamInfo_Btn");
        UIEventListener.Get(m_PvpInfoBtn.gameObject).onClick = SwitchMatching;
        UIEventListener.Get(m_TeamInfoBtn.gameObject).onClick = OpenPVPUI;



        m_NextPowerTimeLabel = FindChild<UILabel>("NextPowerTimeLabel");

        m_BatteryLabel = FindChild<UILabel>("Batterylb");
        m_SignalLabel = FindChild<UILabel>("signallb");
        m_Other = FindChild("Other");

        GameObject ele = null;
        // Builds m_EleList by index so that segment i matches Ele(i+1), which ShowBatteryAndSignal
        // relies on.
        for (int i = 0; i < 5; ++i)
        {
            ele = FindChild("Ele" + (i + 1));
            m_EleList.Add(ele);
        }

        m_Tips = FindChild("Tips");
        m_Tips.SetActive(false);

        m_BuyEnergy = FindChild("BuyEnergyBtnBG");
        m_BuyEnergy.AddComponent<AudioUIPlay>();
        m_BuyEnergy.GetComponent<AudioUIPlay>().AddClip("UISound/SmallButton");
        UIEventListener.Get(m_BuyEnergy).onClick = OnOpenTips;

        m_BuyGem = FindChild("BuyGemBtnBG");
        m_BuyGem.AddComponent<AudioUIPlay>();
        m_BuyGem.GetComponent<AudioUIPlay>().AddClip("UISound/SmallButton");

        m_BuyGold = FindChild("BuyGoldBtnBG");
        m_BuyGold.AddComponent<AudioUIPlay>();
        m_BuyGold.GetComponent<AudioUIPlay>().AddClip("UISound/SmallButton");

        m_HeadPic = FindChild<UISprite>("head");

        m_SystemSet.gameObject.AddComponent<AudioUIPlay>();
        m_SystemSet.GetComponent<AudioUIPlay>().AddClip("UISound/BigButton");
        UIEventListener.Get(m_SystemSet.gameObject).onClick = SwitchSystemSetUI;

        GameObject signGB = FindChild("Sign");
        signGB.GetComponent<UIButton>().ButtonSound = "UISound/BigButton";
        UIEventListener.Get(signGB).onClick = OpenChatUI;

        GameObject challageCanel = FindChild("cancelBtn");
        UIEventListener.Get(challageCanel).onClick = CancelChallenge;

        GameObject flickerGB = FindChild("starflicker");
        m_flickerEffect.Add(flickerGB);
        flickerGB = FindChild("goldflicker");
        m_flickerEffect.Add(flickerGB);
        flickerGB = FindChild("gemflicker");
        m_flickerEffect.Add(flickerGB);
        flickerGB = FindChild("powflicker");
        m_flickerEffect.Add(flickerGB);
        // iPowerInterval is multiplied by 60, so the table value is treated as minutes.
        m_iPowerRecoverTime = StaticData.KGlobalTableInfo.At(0).iPowerInterval * 60;
        InitChatList();
        UpdateDataAttime();

        Client.ChatData.WriteChatData();
        // Subscribes to player-info updates. OnDestroy removes the same handler so a destroyed
        // panel is not called again.
        DelegateM.kUpdatePlayerInfoHandler += UpdateDataAttime;
    }

    void OnDestroy()
    {
        DelegateM.kUpdatePlayerInfoHandler -= UpdateDataAttime;
    }


    public GameObject PvpInfo
    {
        get { return m_PvpInfo; }
    }


    #region defind need data

    public List<ChallengeInfo> ChallengeInfoList
    {
        get { return challengeList; }
        set { challengeList = value; }
    }
    #endregion

    //流程函数
    public override void Show()
    {
        // Reloads the stats before the base Show makes the panel visible, so it does not first
        // display stale values.
        UpdateDataAttime();

        base.Show();
    }


    /// <summary>
    /// Counts down to the next power point only while power is below max. Elapsed time is now minus
    /// CharacterDataMgr.PreGetPowerTime. For example, with a 300 s interval and 130 s elapsed, 170
    /// s remain and the label shows 02:50.
    /// </summary>
    private void UpdateGetPowerTime()
    {
        if (m_iPower < m_iMaxPower)
        {
            int iPreGetPowerTime = (int)TimeManager.NowSecs - (int)Singleton<CharacterDataMgr>.Instance.PreGetPowerTime;
            int iTargetTime = m_iPowerRecoverTime - iPreGetPowerTime;
            int iMin = iTargetTime / 60;
            int iSec = iTargetTime % 60;

            // Once the countdown reaches zero or below, the recovery timestamp is reset to now and
            // the label shows one more point. The m_iPower field itself is reloaded only by
            // UpdateDataAttime.
            if (iMin <= 0 && iSec <= 0)
            {
                Singleton<CharacterDataMgr>.Instance.PreGetPowerTime = (uint)TimeManager.NowSecs;
                m_iMaxPower = StaticData.KAccountlevelTableInfo.Get((uint)m_iLevel).iMaxPower;
                m_PlayerPower_Lb.text = (m_iPower + 1).ToString();
                m_PlayerFixedPower_Lb.text = "/" + m_iMaxPower.ToString();
                iMin = 0;
                iSec = 0;
            }

            // When the next point would reach the maximum, the countdown is replaced by a
            // full-power text.
            if (m_iPower + 1 >= m_iMaxPower)
            {
                m_NextPowerTimeLabel.text = "已满";
            }
            else
            {
                m_NextPowerTimeLabel.text = iMin.ToString().PadLeft(2, '0') + ":" + iSec.ToString().PadLeft(2, '0');
            }

        }
    }


    /// <summary>
    /// Toggles the waiting window's visibility, and does nothing when that window does not exist.
    /// ShowPvpMatch calls it with null.
    /// </summary>
    public void SwitchMatching(GameObject go)
    {
        if (UISystem.IsUIExist<PVPWaitingUI>())
        {
            if (UISystem.GetUI<PVPWaitingUI>().IsVisible())
                UISystem.HideUI<PVPWaitingUI>();
            else
                UISystem.ShowUI<PVPWaitingUI>();
        }
    }


    /// <summary>
    /// Hides the team-status strip before asking TownUI to open the match selection.
    /// </summary>
    private void OpenPVPUI(GameObject go)
    {
        //打开匹配选择界面
        SetTeamInfo(false);
        UISystem.GetUI<TownUI>().ShowPVPMatchUI(true);
    }



    /// <summary>
    /// 设置在线对战UI
    /// </summary>
    /// <param name="bOn"></param>
    public void SetPvpInfo(bool bOn)
    {
        m_PvpInfo.SetActive(bOn);
    }

    /// <summary>
    /// Writes elapsed match time as two-digit minutes and seconds, so 3 and 7 become 03:07. The 1V1
    /// text is used for the three 1V1 types and the 3V3 text for the two 3V3 types. For any other
    /// type the label is left unchanged.
    /// </summary>
    public void SetPvpDes(int iMatchNum = 0, int fMin = 0, int fSec = 0)
    {
        if (PvpMatchMgr.Instance.kPVPTYPE == LevelDataMgr.PVPTYPE.PVPST_1V1 || Singleton<LevelDataMgr>.Instance.PVPType == LevelDataMgr.PVPTYPE.NOBAL_PVPST_1V1 || Singleton<LevelDataMgr>.Instance.PVPType == LevelDataMgr.PVPTYPE.PVPST_NEW1V1)
        {
            m_PvpDes.text = "正在匹配1V1比赛（" + (fMin / 10).ToString() + (fMin % 10).ToString() + ":" + (fSec / 10).ToString() + (fSec % 10).ToString() + ")   当前人数 ：" + iMatchNum;
        }
        if (PvpMatchMgr.Instance.kPVPTYPE == LevelDataMgr.PVPTYPE.PVPST_3V3 || Singleton<LevelDataMgr>.Instance.PVPType == LevelDataMgr.PVPTYPE.NOBAL_PVPST_3V3)
        {
            m_PvpDes.text = "正在匹配3V3比赛（" + (fMin / 10).ToString() + (fMin % 10).ToString() + ":" + (fSec / 10).ToString() + (fSec % 10).ToString() + ")   当前人数 ：" + iMatchNum;
        }
    }

    /// <summary>
    /// 设置在线组队UI
    /// </summary>
    /// <param name="bOn"></param>
    /// 
    public void SetTeamInfo(bool bOn)
    {
        m_teamInfo.SetActive(bOn);
    }

    public void SetTeamDes(int iNum)
    {
        m_teamDes.text = "正在组队中，队伍人数(" + iNum + "/3)";
    }



    private void SwitchSystemSetUI(GameObject go)
    {
        UISystem.ShowUI<SystemSetUI>();
    }


    private void OpenChatUI(GameObject go)
    {
        TextTip.Instance.ShowTextTips("暂未开放");
    }




    //聊天数据
    public void SetChatList(Client.ChatMessageInfo temp)
    {
        ChatArea.Add("[FFAAFF]" + temp.acPlayerName + ":[FFFFFF]" + temp.acMsg);
    }

    //打开聊天提示
    public void SetMessageSign()
    {
        hasMsg.SetActive(true);
        SetTweenColor();
    }

    //关闭聊天提示
    public void SetMessageSignUnVisiable()
    {
        // Keeps the unread badge and its pulsing on while any channel count in
        // Client.ChatData.MessageNum is nonzero. It hides both only when every count is zero.
        for (int i = 0; i < Client.ChatData.MessageNum.Count; i++)
        {
            if (Client.ChatData.MessageNum[i] != 0)
            {
                hasMsg.SetActive(true);
                SetTweenColor();
                return;
            }
        }
        hasMsg.SetActive(false);
        SetTweenColor(false);
    }


    //设置电量和信号
    private void UpdateBatteryAndSignal()
    {
        BatteryAndSignal.Instance.Show();
    }

    /// <summary>
    /// Segment i lights when i &lt; BatteryNum / 20. For example, 45 gives 2.25, so segments 0 to 2
    /// are on, 0 lights none and 100 lights all five. The text labels are blanked, and the signal
    /// is shown only through the signalPic sprite name.
    /// </summary>
    public void ShowBatteryAndSignal(int BatteryNum = 100, string szSignal = "")
    {
        // The call returns without changes when either label has not been found yet.
        if (m_BatteryLabel == null
            || m_SignalLabel == null)
        {
            return;
        }

        for (int i = 0; i < m_EleList.Count; ++i)
        {
            if (i < BatteryNum / (float)(20))
            {
                m_EleList[i].SetActive(true);
            }
            else
            {
                m_EleList[i].SetActive(false);
            }
        }

        m_BatteryLabel.text = string.Empty;

        UISprite pkSignal = UIBase.FindChild<UISprite>(m_SignalLabel.gameObject, "signalPic");
        pkSignal.spriteName = szSignal;
        m_SignalLabel.text = string.Empty;
    }



    /// <summary>
    /// Accumulates frame time and starts a one-second flicker every 30 seconds. It skips the
    /// flicker while BarracksUI or HeroSystemUI exists, but the timer still resets either way.
    /// </summary>
    private void flickerEffect(float deltaTime)
    {
        m_fSpendTime += deltaTime;
        if (m_fSpendTime > m_fDiaIntervalTime)
        {
            if (!UISystem.IsUIExist<BarracksUI>() && !UISystem.IsUIExist<HeroSystemUI>())
                StartCoroutine(SetflickerEffect());
            m_fSpendTime = 0;
        }
    }

    IEnumerator SetflickerEffect()
    {
        foreach (GameObject gameObject in m_flickerEffect)
        {
            gameObject.SetActive(true);
        }
        yield return new WaitForSeconds(1);

        foreach (GameObject gameObject in m_flickerEffect)
        {
            gameObject.SetActive(false);
        }
    }




    /// <summary>
    /// Stores the friend's id for a later cancel and shows the invite window in its waiting state.
    /// </summary>
    public void OpenChallenge(uint id)
    {
        challengePlayerID = id;
        UISystem.GetUI<TownUI>().ShowPVPchallageInvite(true);
        UISystem.GetUI<PVPChallgeInviteUI>().SetLabelText("正在等待好友接受，请稍后...", "取消");
        UISystem.GetUI<PVPChallgeInviteUI>().SetChallengeWndVisiable(true);
    }

    private void CancelChallenge(GameObject go)
    {
        // Asks TownUI to create or show the invite window first when GetUI finds none, so the next
        // call has a target.
        if (UISystem.GetUI<PVPChallgeInviteUI>() == null)
        {
            UISystem.GetUI<TownUI>().ShowPVPchallageInvite(true);
        }

        UISystem.GetUI<PVPChallgeInviteUI>().SetChallengeWndVisiable(false);

        NetSend.Instance.SendChallengeCancel(challengePlayerID);
        cancleChallengeTime = 0f;
    }




    public void InitChatList()
    {
        ChatArea.Clear();

        for (int i = 0; i < Client.ChatData.WorldChat.Count; i++)
        {
        }
    }

    private void UpdateData()
    {
        // Schedules a refresh by method name after 0.3 seconds, so the string must keep matching
        // UpdateDataAttime.
        Invoke("UpdateDataAttime", 0.3f, this);
    }

    /// <summary>
    /// Reloads level and power from CharacterDataMgr and takes the level's max power from the
    /// account-level table. It then rewrites every stat label, the head sprite and the exp bar. It
    /// is called from Initialization, Show and the player-info delegate.
    /// </summary>
    private void UpdateDataAttime()
    {
        m_iLevel = Singleton<CharacterDataMgr>.Instance.GetLevel();
        m_iPower = Singleton<CharacterDataMgr>.Instance.GetPower();
        m_iMaxPower = StaticData.KAccountlevelTableInfo.Get((uint)m_iLevel).iMaxPower;

        m_PlayerFixedPower_Lb.text = "/" + m_iMaxPower.ToString();

        m_PlayerName_Lb.text = Singleton<CharacterDataMgr>.Instance.GetName();
        m_PlayerLevel_Lb.text = Singleton<CharacterDataMgr>.Instance.GetLevel().ToString();
        m_PlayerPower_Lb.text = m_iPower.ToString();
        m_PlayerGold_Lb.text = Singleton<CharacterDataMgr>.Instance.GetGold().ToString();
        m_Diamond_Lb.text = Singleton<CharacterDataMgr>.Instance.GetDiamond().ToString();
        m_HeadPic.spriteName = Singleton<UIData>.Instance.UserHeadPic;


        SetExpShow(Singleton<CharacterDataMgr>.Instance.GetLevel(), Singleton<CharacterDataMgr>.Instance.GetExp());
    }


    /// <summary>
    /// Starts a bounce on each label whose amount is positive. Zero or negative amounts leave that
    /// label still.
    /// </summary>
    public void UpdateData(int iGold, int iDia = 0, int iPower = 0)
    {
        if (iGold > 0)
        {
            StartCoroutine(BlinkForLabel(m_PlayerGold_Lb));
        }
        if (iDia > 0)
        {
            StartCoroutine(BlinkForLabel(m_Diamond_Lb));
        }
        if (iPower > 0)
        {
            StartCoroutine(BlinkForLabel(m_PlayerPower_Lb));
        }

    }

    /// <summary>
    /// After 0.4 s it replays a move from 4 units down-left to the label's current position,
    /// together with a scale from 1.2 to 0.75. It expects the label to already carry TweenPosition
    /// and TweenScale components.
    /// </summary>
    private IEnumerator BlinkForLabel(UILabel _label)
    {
        yield return new WaitForSeconds(0.4f);
        TweenPosition tp = _label.gameObject.GetComponent<TweenPosition>();
        tp.to = _label.transform.localPosition;
        Vector3 pos = _label.transform.localPosition;
        tp.from = new Vector3(pos.x - 4, pos.y - 4, pos.z); ;
        TweenScale ts = _label.gameObject.GetComponent<TweenScale>();
        ts.from = new Vector3(1.2f, 1.2f, 1.2f);
        ts.to = new Vector3(0.75f, 0.75f, 0.75f);

        tp.method = UITweener.Method.Linear;
        tp.enabled = true;
        ts.enabled = true;
        tp.ResetToBeginning();
        tp.PlayForward();
        ts.ResetToBeginning();
        ts.PlayForward();
    }

	//更新经验显示
	public void SetExpShow(int iLevel, int iExp)
	{
		if (m_PlayerExp == null)
			return;
		int iNeedExp = StaticData.KAccountlevelTableInfo.Get((uint)iLevel).iNeedExp;

        if (m_PlayerExp == null)
            return;
		//满级处理
		if (StaticData.KAccountlevelTableInfo.GetSize() == iLevel)
		{
            m_PlayerExp.value = 1;
            m_ExpLabel.gameObject.SetActive(true);
            m_ExpLabel.text = "满级";
		}
		else
		{
			// The fill is the fraction of the level's requirement. For example, 150 exp of 600
			// needed gives 0.25.
			float fExp = (float)iExp / iNeedExp;
            m_PlayerExp.value = fExp;
            m_ExpLabel.text = iExp.ToString() + " / " + iNeedExp.ToString();
		}
	}

    public void OnOpenTips(GameObject go)
    {
        TextTip.Instance.ShowTextTips("功能暂未开放");
    }

    private void OpenSavingPot(GameObject go)
    {
        UISystem.ShowUI<SavingPotUI>();
    }

    private void OpenTopUpGem(GameObject go)
    {
        UISystem.ShowUI<ShopUI>();
    }

    /// <summary>
    /// Adds a TweenColor to the Sign button on first use. When on, it pulses between white and grey
    /// with a one-second ping-pong. When off, it only disables the tween, leaving the last tinted
    /// colour in place.
    /// </summary>
    public void SetTweenColor(bool Switches = true)
    {
        GameObject go = FindChild("Sign");
        if (go.GetComponent<TweenColor>() == null)
        {
            go.AddComponent<TweenColor>();
        }
        TweenColor tweenColor = go.GetComponent<TweenColor>();

        if (Switches)
        {
            tweenColor.from = Color.white;
            tweenColor.to = new Color(0.6f, 0.6f, 0.6f);
            tweenColor.style = UITweener.Style.PingPong;
            tweenColor.duration = 1;
            tweenColor.PlayForward();
        }
        else
        {
            tweenColor.enabled = false;
        }
    }

    /// <summary>
    ///  移动头像位置，0是向上，1向下
    /// </summary>
    /// <param name="i"></param>
    public void MoveHead(int i)
    {
        // Mode 0 hides the system settings button and any other value shows it. In both cases the
        // chat button is turned back on.
        if (i == 0)
        {
            m_SystemSet.gameObject.SetActive(false);
        }
        else
        {
            m_SystemSet.gameObject.SetActive(true);
        }
        SetChatOnButtonActive();
    }

    public void SetChatOnButtonActive(bool bShow = true)
    {
        m_ChatOnButton.SetActive(bShow);
    }

    public bool IsTeamInfoShow()
    {
        if (m_teamInfo.activeSelf)
            return true;
        return false;
    }
}
