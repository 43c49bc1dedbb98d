/*
 * Runs the treasure-hunt start screen from the first click through to loading the match. The first
 * valid StartTreasureClick checks stamina, daily uses and full unit slots, reveals a scrolling
 * list of barrier cards and starts a 5-second timer. A second click, the quick-start button or the
 * timer sends the hunt request once, guarded by m_HasSendStart. Update scrolls the cards while
 * m_IsStartWork is set. StartTreasure sets m_shouldStop so that StartTreasureWait alone can slow
 * the list down and land it on the matched card. StartTreasureWait then sets up game logic either
 * as a PvP match against robots or offline players or as a barrier level, loads the scene and
 * destroys the screen. TreasureChooseListHandler forwards unit-choice callbacks to SetUnitInfoUI
 * and reopens this screen.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Protocol;
using Logic;
using static Logic.BeMain;

public class TreasureUI : UIBase
{
    UIButton m_StartBtn;
    UIButton m_CloseBtn;
    UILabel m_FinishLabel;
    UILabel m_TimesLabel;
    /// <summary>
    /// Set once the first start click passes its checks. It turns the next start click into a send,
    /// and it blocks CloseClick.
    /// </summary>
    bool m_IsStartWork;

    UIButton m_QuickStartBtn;
    /// <summary>
    /// Stops StartTreasureHunt from being sent twice from the start button, the quick-start button
    /// or the timeout coroutine. It is cleared only by CloseTreasureMatching.
    /// </summary>
    bool m_HasSendStart;

    Transform m_scrollTransform;
    UIPanel m_scrollPanel;
    /// <summary>
    /// Speed values are in local units per second. m_curSpeed starts at m_maxSpeed, so Update
    /// scrolls at full speed at once, and m_addSpeed only applies while below the maximum.
    /// </summary>
    float m_curSpeed;
    float m_maxSpeed = 800f;
    float m_addSpeed = 300;
    bool m_shouldStop;

    public GameObject m_Card1;
    /// <summary>
    /// Each frame it is set to the negative of the scroll view's local position, which undoes the
    /// scroll offset.
    /// </summary>
    public Transform m_YellowTransform;

    GameObject m_CardTemp;
    UIScrollView m_CardScrollView;
    UIGrid m_CardGrid;


	public static string GetUIName_Impl()
	{
		return "TownUI/Treasure";
	}
	
	public override void FirstInit(params System.Object[] arg)
	{
        Initialization();
	}

    public bool IsStartWork() 
    {
        return m_IsStartWork;
    }

    /// <summary>
    /// DestroyImmediate is needed here because Destroy waits until the end of the frame, so
    /// childCount would never fall and the loop would not end.
    /// </summary>
    void InitCardScroll()
    {
        while (m_CardGrid.transform.childCount > 0)
        {
            DestroyImmediate(m_CardGrid.transform.GetChild(0).gameObject);
        }

        // Gathers barrier IDs from every treasure-hunt row without duplicates, in order of first
        // appearance. Example: rows [3,5] and [5,8] give [3,5,8].
        List<uint> listID = new List<uint>();
        for (int i = 0; i < StaticData.KTreasurehuntTableInfo.GetSize(); i++)
        {
            List<uint> tempList = StaticData.KTreasurehuntTableInfo.At(i).auBarrierID;
            for (int j = 0; j < tempList.Count; j++)
            {
                if (!listID.Contains(tempList[j]))
                {
                    listID.Add(tempList[j]);
                }
            }
        }

        for (int i = 0; i < listID.Count; i++)
        {
            uint id = listID[i];
            Table.Barrier tempTable = StaticData.KBarrierTableInfo.Get(id);
            // IDs with no barrier row get no card.
            if (null == tempTable)
            {
                continue;
            }

            GameObject card = Instantiate(m_CardTemp) as GameObject;
            // Naming the sprite "Card"+id lets StartTreasureWait find the matched card by the
            // player ID it receives.
            card.transform.FindChild("Sprite").name = "Card" + id;
            card.transform.FindChild("Name").GetComponent<UILabel>().text = tempTable.acStar1;
            card.transform.parent = m_CardGrid.transform;
            card.transform.localScale = Vector3.one;
            card.SetActive(true);

        }

        m_CardScrollView.ResetPosition();
        // The grid lays out the new cards on its next update rather than immediately.
        m_CardGrid.repositionNow = true;
    }

    public override void Initialization()
    {
        m_TimesLabel = FindChild<UILabel>("TimesLabel");

        m_StartBtn = FindChild<UIButton>("StartPK");
        UIEventListener.Get(m_StartBtn.gameObject).onClick = StartTreasureClick;

        m_CloseBtn = UISystem.FindChildInGameObject<UIButton>(gameObject, "CancelBtn");
        UIEventListener.Get(m_CloseBtn.gameObject).onClick = CloseClick;

        m_StartBtn.GetComponent<UIButton>().ButtonSound = "UISound/BigButton";
        m_CloseBtn.GetComponent<UIButton>().ButtonSound = "UISound/BigButton";

        // Remaining uses are the account level's daily allowance minus the uses already made. The
        // NGUI colour codes print the number in red.
        int sumTimes = StaticData.KAccountlevelTableInfo.Get((uint)Singleton<CharacterDataMgr>.Instance.GetLevel()).iTreasureTimes;
        int times = sumTimes - TreasureNetWork.m_TreasureTimes;
        m_TimesLabel.text = "[FF0000]" + times.ToString() + "[fbffa5]次";

        Init();

        m_CardTemp = UISystem.FindChildInGameObject(gameObject, "CardTemp");
        m_CardScrollView = UISystem.FindChildInGameObject<UIScrollView>(gameObject, "Scroll View");
        m_CardGrid = UISystem.FindChildInGameObject<UIGrid>(gameObject, "UIGrid");
        m_QuickStartBtn = FindChild<UIButton>("QuickStart");
        UIEventListener.Get(m_QuickStartBtn.gameObject).onClick = QuickStartMatching;
        // Stays disabled until StartTreasureClick passes its checks.
        m_QuickStartBtn.isEnabled = false;

        m_scrollTransform = UISystem.FindChildInGameObject(gameObject, "Scroll View").transform;
        m_scrollTransform.gameObject.SetActive(false);
        m_scrollPanel = m_scrollTransform.gameObject.GetComponent<UIPanel>();

        m_curSpeed = m_maxSpeed;
        m_IsStartWork = false;
        m_CardTemp.SetActive(false);
    }


    /// <summary>
    /// Acts as a fallback: if nothing was sent within 5 seconds of starting, it sends through
    /// QuickStartMatching.
    /// </summary>
    IEnumerator SendTreasureWait()
    {
        yield return new WaitForSeconds(5f);
        if (m_HasSendStart)
        {
            yield break;
        }

        QuickStartMatching(null);

    }


    /// <summary>
    /// Resets GeMain before sending the prepared race data. It then makes the button look pressed
    /// and disabled and stops its pulsing tween.
    /// </summary>
    void QuickStartMatching(GameObject go)
    {
       
        if (m_HasSendStart)
        {
            return;
        }

        GeMain.Instance.Reset();
        m_HasSendStart = true;
        TreasureNetWork.Instance.StartTreasureHunt(ClientMain.Instance.PrepareClientRaceData());

        m_QuickStartBtn.enabled = false;
        m_QuickStartBtn.GetComponent<UISprite>().color = m_QuickStartBtn.pressed;
        m_QuickStartBtn.defaultColor = m_QuickStartBtn.disabledColor;
        UILabel tempLabel = m_QuickStartBtn.transform.FindChild("Label").GetComponent<UILabel>();
        tempLabel.text = "即将开始";

        m_QuickStartBtn.GetComponent<TweenScale>().enabled = false;
    }

    public override void Show()
    {
        base.Show();

        XunBaoEventMgr.ShowXunBaoWnd();
    }

    /// <summary>
    /// Opens SetUnitInfoUI and places it with a fixed position and scale. It also passes this
    /// object and the Treasure handler type.
    /// </summary>
    protected override void Init()
    {
        UISystem.ShowUI<SetUnitInfoUI>();
        UISystem.GetUI<SetUnitInfoUI>().Init(new Vector3(231f, -21f, 0f), new Vector3(0.8f, 0.8f, 0.8f), gameObject, SetUnitInfoUI.HandlerType.Treasure);

    }

    /// <summary>
    /// Accelerates by m_addSpeed per second up to the maximum. Example: 500 with a 0.1 s frame
    /// becomes 530. The scroll transform moves up while clipOffset moves the opposite way, so the
    /// clipped window stays put as the cards slide.
    /// </summary>
    void Update()
    {
        if (!m_IsStartWork)
        {
            return;
        }

        if (m_shouldStop)
        {
            return;
        }

        if (m_curSpeed < m_maxSpeed)
        {
            m_curSpeed = m_curSpeed + m_addSpeed * Time.deltaTime;
        }

        m_scrollTransform.localPosition += new Vector3(0, m_curSpeed * Time.deltaTime, 0);
        m_scrollPanel.clipOffset = new Vector2(0, -m_scrollTransform.localPosition.y);
        m_YellowTransform.localPosition = -m_scrollTransform.localPosition;
    }

    /// <summary>
    /// Works in two phases. On the first call it validates and starts the scroll and timer. On the
    /// next call, with m_IsStartWork set, it sends the hunt request at once and locks both buttons.
    /// </summary>
    void StartTreasureClick(GameObject go)
    {
        if (m_HasSendStart)  //发送匹配， 客户端等待超时， 快速开始后 还可以检查
        {
            return;
        }
        if (m_IsStartWork)
        {
            GeMain.Instance.Reset();
            m_HasSendStart = true;
            TreasureNetWork.Instance.StartTreasureHunt(ClientMain.Instance.PrepareClientRaceData());

            m_QuickStartBtn.isEnabled = false;
            m_StartBtn.enabled = false;
            m_StartBtn.GetComponent<UISprite>().color = m_StartBtn.pressed;
            m_StartBtn.defaultColor = m_StartBtn.disabledColor;
            UILabel tempLabel = m_StartBtn.transform.FindChild("Label").GetComponent<UILabel>();
            tempLabel.text = "即将开始";

            return;
        }

        // The checks run in order: stamina below 1, daily uses exhausted, then free unit slots.
        // Each failure shows a tip and leaves the screen idle.
        if (1 > Singleton<CharacterDataMgr>.Instance.GetPower())
        {
            TextTip.Instance.ShowTextTips("体力不足，请补充体力");
            return;
        }
        if (TreasureNetWork.m_TreasureTimes >= StaticData.KAccountlevelTableInfo.Get((uint)Singleton<CharacterDataMgr>.Instance.GetLevel()).iTreasureTimes)
        {
            TextTip.Instance.ShowTextTips("您今日寻宝次数已用完");
            return;
        }


        if(Singleton<ArmsDataMgr>.Instance.IsCardFull())
        {
            m_QuickStartBtn.isEnabled = true;
            m_StartBtn.isEnabled = false;
            ClientMain.Instance.ETownState = TownState.TS_TREASURE_CHOOSE;
            m_IsStartWork = true;

            // Locks the unit setup panel so the lineup cannot change while matching.
            UISystem.GetUI<SetUnitInfoUI>().AllBtnCanClick = false;
            m_scrollTransform.gameObject.SetActive(true);
            InitCardScroll();

            StartCoroutine(SendTreasureWait());

            UILabel tempLabel = m_StartBtn.transform.FindChild("Label").GetComponent<UILabel>();
            tempLabel.text = "立即开始";
        }
        else
        {
            // With an empty slot, the "sign" marker is revealed to point at it.
            GameObject goLabel = UISystem.FindChildInGameObject(gameObject, "sign");
            goLabel.SetActive(true);
            TextTip.Instance.ShowTextTips("有空的槽位，请配满上阵兵种");
        }
    }

	/// <summary>
	/// Once matching has started, the screen cannot be closed this way.
	/// </summary>
	private void CloseClick(GameObject go)
    {
		if(m_IsStartWork)
		{
            return;
		}
			
		UISystem.DestroyUI<TreasureUI> ();
    }

    /// <summary>
    /// Cancels a sent request, then destroys the screen and shows it again. The new instance starts
    /// with all flags and the scroll reset.
    /// </summary>
    void CloseTreasureMatching(GameObject go)
    {
        if (m_HasSendStart)
        {
            TreasureNetWork.Instance.CancelTreasureHunt();
        }
        m_HasSendStart = false;

        UISystem.DestroyUI<TreasureUI>();
        

        UISystem.ShowUI<TreasureUI>();
        ClientMain.Instance.ETownState = TownState.TS_TREASURE_CHOOSE;
    }


    /// <summary>
    /// failType is not read. Any failure resets to a fresh screen.
    /// </summary>
    public void TreasureHuntFailed(int failType)
    {
        CloseTreasureMatching(gameObject);
    }


    /// <summary>
    /// Setting m_shouldStop makes Update return early, so only the coroutine moves the list from
    /// here on.
    /// </summary>
    public void StartTreasure(SeLC_TreasureHuntSuccess data)
    {
        m_shouldStop = true;

        StartCoroutine(StartTreasureWait(data));
    }

    /// <summary>
    /// -1 means "not yet known". StopLeftRightP waits without counting until StartTreasureWait
    /// stores a positive duration, then ends once that much time has passed. Example: 6 ends after
    /// about 6 s of frames.
    /// </summary>
    float m_pStopTick = 0f;
    IEnumerator StopLeftRightP()
    {
        float curTick = 0.0f;
        while (m_pStopTick < 0f || m_pStopTick > curTick)
        {
            yield return null;
            if (m_pStopTick > 0f)
            {
                curTick += Time.deltaTime;
                float tt = Time.deltaTime / m_pStopTick;
            }
        }
    }

    /// <summary>
    /// The first phase slows down at 1.2 × m_addSpeed, which is 360 per second, until the speed
    /// reaches 250. From 800 this takes about (800 − 250) / 360 ≈ 1.5 s. The frame that hits the
    /// floor breaks before moving.
    /// </summary>
    IEnumerator StartTreasureWait(SeLC_TreasureHuntSuccess data)
    {
        m_pStopTick = -1f;
        StartCoroutine(StopLeftRightP());
        while (m_curSpeed > 0)
        {
            m_curSpeed = m_curSpeed - 1.2f * m_addSpeed * Time.deltaTime;
            if (m_curSpeed <= 250)
            {
                m_curSpeed = 250;
                break;
            }
            m_scrollTransform.localPosition += new Vector3(0, m_curSpeed * Time.deltaTime, 0);
            m_scrollPanel.clipOffset = new Vector2(0, -m_scrollTransform.localPosition.y);
            m_YellowTransform.localPosition = -m_scrollTransform.localPosition;
            yield return null;
        }


        Log.Debug("iddddd " + data.kPlayers[1].uPlayerID);
        // Needs kPlayers to have at least two entries. kPlayers[1].uPlayerID must also be one of
        // the barrier IDs given a card in InitCardScroll.
        GameObject kGo = UISystem.FindChildInGameObject(gameObject, "Card" + data.kPlayers[1].uPlayerID);
        m_Card1 = kGo.transform.parent.gameObject;

        Transform goTransform = m_Card1.gameObject.transform;

        bool hasGo = false;

        // This loop runs only when the card's −y is at or below the scroll offset. It keeps
        // scrolling at constant speed and exits once −y exceeds the offset.
        if (-goTransform.localPosition.y <= m_scrollTransform.localPosition.y)
        {
            hasGo = true;
        }

        while (hasGo)
        {
            if (-goTransform.localPosition.y > m_scrollTransform.localPosition.y)
            {
                hasGo = false;
                break;
            }

            m_scrollTransform.localPosition += new Vector3(0, m_curSpeed * Time.deltaTime, 0);
            m_scrollPanel.clipOffset = new Vector2(0, -m_scrollTransform.localPosition.y);
            m_YellowTransform.localPosition = -m_scrollTransform.localPosition;
            yield return null;
        }

        // Plans the slowdown from distance d and speed v: time t = d/v and acc = −v/t. Example: d
        // = 500 and v = 250 give t = 2, acc = −125 and m_pStopTick = 6. At that rate the speed
        // would reach zero after only d/2, so the floor of 100 keeps the list moving until it
        // arrives.
        float distance = -goTransform.localPosition.y - m_scrollTransform.localPosition.y;
        float time = distance / m_curSpeed;
        float acc = -m_curSpeed / time;
        m_pStopTick = time * 3;

        while (true)
        {
            m_curSpeed = m_curSpeed + acc * Time.deltaTime;
            if (m_curSpeed < 100)
            {
                m_curSpeed = 100;
            }
            m_scrollTransform.localPosition += new Vector3(0, m_curSpeed * Time.deltaTime, 0);
            m_scrollPanel.clipOffset = new Vector2(0, -m_scrollTransform.localPosition.y);
            m_YellowTransform.localPosition = -m_scrollTransform.localPosition;
            // Snapping to the card's exact position removes any overshoot from the last frame's
            // step.
            if (-goTransform.localPosition.y <= m_scrollTransform.localPosition.y)
            {
                m_scrollTransform.localPosition = -goTransform.localPosition;
                m_scrollPanel.clipOffset = new Vector2(0, -m_scrollTransform.localPosition.y);
                m_YellowTransform.localPosition = -m_scrollTransform.localPosition;
                break;
            }
            yield return null;
        }

        

        // Turns the card name white to mark the result, then pauses 1.5 s before changing scene.
        UILabel tempLabel = goTransform.FindChild("Name").GetComponent<UILabel>();
        tempLabel.color = new Color(1, 1, 1);

        yield return new WaitForSeconds(1.5f);

	    if(PvpDataMgr.Instance.GetTreasureHuntType() == SeTreasureHuntType.STHT_ROBOT || PvpDataMgr.Instance.GetTreasureHuntType() == SeTreasureHuntType.STHT_PLAYER)
        {
            Table.Match kMatch = null;
            // Six players select match row 2 and 3v3. Any other count selects row 1. The chosen
            // row's uMapID becomes the current level ID.
            if (data.iPlayerCnt == 6)
            {
                kMatch = Logic.StaticData.KMatchTableInfo.Get(2);
                LevelDataMgr.Instance.PVPType = LevelDataMgr.PVPTYPE.PVPST_3V3;
            }
            else
            {
                kMatch = Logic.StaticData.KMatchTableInfo.Get(1);
                LevelDataMgr.Instance.PVPType = LevelDataMgr.PVPTYPE.PVPST_NONE;
            }
            if (kMatch == null)
            {
                Log.Error("Unknown matchID");
            }
            LevelDataMgr.Instance.ICurLevelID = (int)kMatch.uMapID;

            ClientMain.Instance.EGameState = GameState.GS_TREASURE_PLAYER;

            GeMain.Instance.iPvPLocalIndex = 0;

            DelegateM.AddLevelLoadOK(LevelLoadOK);

            // The local player always takes index 0 with GeMain's local PvP ID. The controlled
            // player is later set to 0 to match.
            GeMain.GePlayerInfo kInfo = new GeMain.GePlayerInfo();
            kInfo.uPlayerID = GeMain.Instance.iPvpLocalID;
            kInfo.iPlayerIndex = 0;
            kInfo.acName = "";
            kInfo.kPlayerAI.PlayerID = kInfo.uPlayerID;
            kInfo.kPlayerAI.PlayerIndex = kInfo.iPlayerIndex;
            GeMain.Instance.m_kAllPlayer.Add(kInfo.uPlayerID, kInfo);

            // The 3v3 type uses 20001 instead of 20000 for the logic map.
            int iMap = 20000;
            if (LevelDataMgr.Instance.PVPType == LevelDataMgr.PVPTYPE.PVPST_3V3)
            {
                iMap = 20001;
            }

            SeGamePlayerInfo[] kInfos = null;
            // Opponents at indices 1..iPlayerCnt−1 get consecutive IDs starting at 99999 and PC
            // AI. Robots are built from PvpDataMgr's ID for that index, and other players from
            // their offline data.
            uint uRobotPlayerId = 99999;
            for (int i = 1; i < data.iPlayerCnt; i++)
            {
                int iRobotId = PvpDataMgr.Instance.GetPlayerID(i);
               
                kInfo = new GeMain.GePlayerInfo();
                kInfo.uPlayerID = uRobotPlayerId++;
                kInfo.iPlayerIndex = i;
                kInfo.acName = "电脑AI" + i;
                kInfo.kPlayerAI.ChangeAI(AIType.AI_PC);
                if (data.kPlayers[i].iPlayerType == (int)SeGamePlayerType.SGPT_ROBOT)
				{
					kInfo.kPlayerAI.InitRobot(iRobotId);
				}
				else
				{
					kInfo.kPlayerAI.InitOfflinePlayer(data.kPlayers[i]);
				}
                kInfo.kPlayerAI.PlayerID = kInfo.uPlayerID;
                kInfo.kPlayerAI.PlayerIndex = kInfo.iPlayerIndex;
                GeMain.Instance.m_kAllPlayer.Add(kInfo.uPlayerID, kInfo);
            }

            // The local player's average unit level sets the strength of the generated robot race
            // data.
            int iPlayerArmyAvgLv = GetAvgUnitLevel(data.kPlayers[0]);
            kInfos = new SeGamePlayerInfo[data.iPlayerCnt];
            // kInfos matches data.kPlayers index for index. Robot entries are replaced with
            // generated data, which is also written back to PvpDataMgr.
            for (int i = 0; i < data.iPlayerCnt; ++i)
            {
                if(data.kPlayers[i].iPlayerType == (int)SeGamePlayerType.SGPT_ROBOT)
                {
                    kInfos[i] = ClientMain.Instance.PrepareRaceDataForAI(PvpDataMgr.Instance.GetPlayerID(i), iPlayerArmyAvgLv);
                    PvpDataMgr.Instance.SetPvpPlayerInfoByIndex(i, kInfos[i]);
                }
                else
                {
                    kInfos[i] = data.kPlayers[i];
                }
            }

            BeInitLogicParam kParam = new BeInitLogicParam();
            kParam.iMap = iMap; 
			kParam.iSeed = PvpDataMgr.Instance.GetPVPRandomSeed();
            kParam.akPlayer = kInfos;            
            kParam.iPlayerRank = Singleton<CharacterDataMgr>.Instance.GetLevel();

            KLogicMain.InitLogic(kParam);
		    KLogicMain.SetControlPlayer(0);
           
            // LevelLoadOK, registered above, starts the game once this scene has loaded.
            SingletonBehaviourGO<LoadRealization>.Instance.loadLevel("Competitive");
        }
        else if (PvpDataMgr.Instance.GetTreasureHuntType() == SeTreasureHuntType.STHT_BARRIER)
        {
            ClientMain.Instance.EGameState = GameState.GS_TREASURE_BARRIER;
            LevelDataMgr.Instance.ICurLevelID = PvpDataMgr.Instance.GetPlayerID(1);  //将ID暂时存储  

            SingletonBehaviourGO<LoadRealization>.Instance.loadLevel(StaticData.KMapTableInfo.Get((int)StaticData.KBarrierTableInfo.Get((uint)PvpDataMgr.Instance.GetPlayerID(1)).uMapID).sMapScene);
            LevelDataMgr.Instance.ICurLevelID = PvpDataMgr.Instance.GetPlayerID(1);  //将ID暂时存储  
            GeMain.Instance.iPvPLocalIndex = 0;

            DelegateM.AddLevelLoadOK(LevelLoadOK);

            GeMain.GePlayerInfo kInfo = new GeMain.GePlayerInfo();
            kInfo.uPlayerID = GeMain.Instance.iPvpLocalID;
            kInfo.iPlayerIndex = 0;
            kInfo.acName = "";
            kInfo.kPlayerAI.PlayerID = kInfo.uPlayerID;
            kInfo.kPlayerAI.PlayerIndex = kInfo.iPlayerIndex;
            GeMain.Instance.m_kAllPlayer.Clear();
            GeMain.Instance.m_kAllPlayer.Add(kInfo.uPlayerID, kInfo);

            int iMap = (int)StaticData.KBarrierTableInfo.Get((uint)PvpDataMgr.Instance.GetPlayerID(1)).uMapID;
            SeGamePlayerInfo[] kInfos = new SeGamePlayerInfo[1];
            kInfos[0] = data.kPlayers[0];
            BeInitLogicParam kParam = new BeInitLogicParam();
            kParam.iMap = iMap; 
            kParam.iSeed = PvpDataMgr.Instance.GetPVPRandomSeed();
            kParam.akPlayer = kInfos;
            kParam.uBID = (uint)PvpDataMgr.Instance.GetPlayerID(1);
            kParam.iPlayerRank = Singleton<CharacterDataMgr>.Instance.GetLevel();

            KLogicMain.InitLogic(kParam);
		    KLogicMain.SetControlPlayer(0);
        }

        UISystem.DestroyUI<TreasureUI>();
    }


    /// <summary>
    /// Integer mean of the positive army levels, with zeros ignored. Example: [3,0,5,4] gives 12/3
    /// = 4, and [3,4] gives 3 after truncation. Null input, an empty array or all zeros give 0.
    /// </summary>
    public int GetAvgUnitLevel(SeGamePlayerInfo kPlayer)
    {
        if (kPlayer != null)
        {
            int avgLvSum = 0;
            int num = 0;
            int[] levels = kPlayer.kAddedData.iArmyLevel;
            if (levels.Length > 0)
            {
                for (int i = 0; i < levels.Length; ++i)
                {
                    if (levels[i] > 0)
                    {
                        avgLvSum += levels[i];
                        num++;
                    }
                }

                if (num > 0)
                {
                    return avgLvSum / num;
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// The optional parameter lets this also serve as a click handler.
    /// </summary>
    public void StartGame(GameObject go = null)
    {
        ClientMain.Instance.StartGame();

        CameraAction.Instance.Play(LevelDataMgr.Instance.ICurLevelID);
    }

    /// <summary>
    /// Unregisters itself after one call, so later level loads do not start the game again.
    /// </summary>
    void LevelLoadOK()
    {
        StartGame();

        DelegateM.RemoveLevelLoadOK(LevelLoadOK);
    }
}



/// <summary>
/// The shared static Instance is the handler given to the choose-list UIs. Saving and closing the
/// unit-setup screen both remove ArmsIntoUI and reopen TreasureUI.
/// </summary>
public class TreasureChooseListHandler : IChooseListHandler
{
    public static TreasureChooseListHandler Instance = new TreasureChooseListHandler();
    public void OnHideChooseList()
    {
        if (UISystem.IsUIExist<SetUnitInfoUI>())
        {
            UISystem.GetUI<SetUnitInfoUI>().HideGoodWnd();
        }
    }

    public void OnSaveBarrackInfo()
    {
        UISystem.DestroyUI<ArmsIntoUI>();
        UISystem.ShowUI<TreasureUI>();
    }

    public void OnArmsIntoUIClose()
	{
        UISystem.DestroyUI<ArmsIntoUI>();
        UISystem.ShowUI<TreasureUI>();
	}

    public void OnSetHeroChoose(uint uHeroID, int heroLv = 0, int heroStar = 0)
    {
        // Only the hero's icon reaches SetUnitInfoUI; the skill row is looked up but not passed
        // on.
        Table.Skill kSkill = StaticData.KSkillTableInfo.Get(StaticData.KUnitTableInfo.Get((int)uHeroID).iSkillTypeID);
        UISystem.GetUI<SetUnitInfoUI>().SetHeroIntoIcon(StaticData.KUnitTableInfo.Get((int)uHeroID).sIcon);
    }

    public void OnSetMagicChoose(uint uMagicID, int iLevel)
    {
        if (UISystem.IsUIExist<SetUnitInfoUI>())
        {
            UISystem.GetUI<SetUnitInfoUI>().SetMagicIcon(StaticData.KMagicalTableInfo.Get(uMagicID, iLevel).sMagicIcon);
        }
    }

    public void OnHideChooseSet()
    {
        if (UISystem.IsUIExist<SetUnitInfoUI>())
        {
            UISystem.GetUI<SetUnitInfoUI>().HideGoodWnd();
        }
    }

    public void OnSetSuperUnit(uint unitId)
    {
        if (UISystem.IsUIExist<SetUnitInfoUI>())
        {
            UISystem.GetUI<SetUnitInfoUI>().SetSuperIcon(unitId);
        }
    }

}
