/*
 * Runs the PVE level-select screen. It finds its child widgets once, builds the map for the chosen
 * difficulty, clears clouds around the highest unlocked level and pages the horizontally scrolling
 * map one chapter (1024 units) at a time. The chapter number, the arrow state and the title are
 * kept in step by three paths: the page buttons, the snap after a drag (MapMoveFinish) and a
 * per-tick check in Breath while a drag's spring runs. Progress and camera indices are stored in
 * the LevelDataMgr singleton, so they outlive this screen. LevelData answers map and barrier
 * queries from static tables for the current map type, and LevelNetWork passes barrier protocol
 * data to LevelDataMgr and sends the start-barrier request.
 */
using UnityEngine;
using Logic;

public class LevelChooseUI : UIBase 
{
	//临时数据  只用来做关卡选择界面   
	public int iChooseMapID;							//通过关卡的ID  确定天空  和背景图
	public bool bDrag = false;							//判断拖动是点击事件还是拖动关卡事件
	private SystemSetUI m_PlayerInfoUI;					//玩家信息界面
	private Vector3 offset;								//鼠标拖动位置偏移值

	private int RewardUnitID;							//奖励卡牌的ID
	private bool bRewardUnitID = false; 				//是否添加奖励卡牌

	
	/// <summary>
	/// Set in Init from the PveTexture height and only read through MapHeight.
	/// </summary>
	private int m_MapHeight;                             //地图的高度
    //关卡移动
    UICenterOnChild m_MapRootCenterOnChild;
    //当前所在章节
    int m_Chapter;
    //章节名称文本框
    UILabel m_ChapterNameLabel;
    //用户等级
    public UILabel lbPlayerLevel;
    //关卡地图
    PveLevelMapUI m_PveMapUI;
	

	//PVP入口按钮
	private GameObject goBtnPVP;

    GameObject goPVPButton;

	private UIButton m_Return_BTN;						//返回到主城场景

	//拖动关卡的View
	private UIScrollView m_MapView;

	//切换按钮
	private UIButton m_NextPageBtn;				

	private UIButton m_PrePageBtn;

    /// <summary>
    /// Static, so it can be set before this screen exists. SetCurrentLevelInfo reads it once and
    /// resets it to 0; values of 0 or below are ignored.
    /// </summary>
    public static int m_JumpBattleId = 0;			

	//选择关卡的按钮
	private UIButton m_EasyLevelBtn;	
	private UIButton m_DifficultLevelBtn;	
	private UIButton m_HellLevelBtn;	
	private UIButton m_NightmareLevelBtn;	

	//是否可以点击下一页
	bool bCanClickPageBtn = true;

	//是否可以点击选择困难关卡
	bool bCanCLickDifficultLevelBtn = true;

	//打开困难关卡需要的玩家等级
	int iOpenDifficultPlayerLevel = 11;

	GameObject m_PveLevelMapView;

	/// <summary>
	/// Looked up from the scroll view in Breath the first time a drag is in progress, then cached.
	/// </summary>
	SpringPanel m_SpringPanel;

    /// <summary>
    /// These gate arrow clicks at once after a page change, while the arrows' visibility is only
    /// refreshed when the spring finishes (SetArrowBtnState).
    /// </summary>
    bool bNextPageBtnCanClick = true;
    bool bPrePageBtnCanCLick = true;

    /// <summary>
    /// Set when a drag starts and cleared after Breath writes one title from the spring target, so
    /// the title is updated once per drag.
    /// </summary>
    bool bNeedUpdateTitle;

    LineRenderer m_LevelLine;
    public LineRenderer LevelLine
    {
        get { return m_LevelLine; }
    }

    /// <summary>
    /// The two materials are copies of the level line's material tinted white and gray, so tinting
    /// them leaves the line's own material unchanged.
    /// </summary>
    Material m_UnlockMaterial;
    public Material UnlockMaterial
    {
        get 
        {
            return m_UnlockMaterial;
        }
    }
    
    Material m_LockMaterial;
    public Material LockMaterial
    {
        get
        {
            return m_LockMaterial;
        }
    }

    /// <summary>
    /// Read in Initialization from the LevelRoot panel's startingRenderQueue.
    /// </summary>
    int m_LevelRootRenderQueue;

    public int LevelRootRenderQueue
    {
        get { return m_LevelRootRenderQueue; }
    }

    /// <summary>
    /// Runs only while a drag is in progress (between DragStarted and StoppedMoving) and keeps the
    /// title in step with where the spring is heading.
    /// </summary>
    public override void Breath()
    {
        base.Breath();

        if (!bCanClickPageBtn)
        {
            if (m_SpringPanel == null)
            {
                // On the pass that caches the component nothing else happens; the title is written
                // on a later call.
                m_SpringPanel = m_MapView.gameObject.GetComponent<SpringPanel>();
            }
            else
            {
                if (m_SpringPanel != null && bNeedUpdateTitle == true && m_SpringPanel.isActiveAndEnabled == true)
                {
                    // The cast applies to target.x before integer division. For example, target.x
                    // = -2048 gives -2 and the title ChapterName[2]; -1500 truncates to -1 and
                    // gives ChapterName[1].
                    SetChapterTitleLabel(m_PveMapUI.ChapterName[Mathf.Abs((int)m_SpringPanel.target.x / 1024)]);
                    bNeedUpdateTitle = false;
                }
            }
        }
    }

	/// <summary>
	/// Needs Initialization to have run first, because InitChooseLevelBtn uses the difficulty
	/// buttons that Initialization finds.
	/// </summary>
	public override void Show ()
	{
		base.Show ();

		UISystem.ShowUI<PlayerDateUI>();
		UISystem.GetUI<PlayerDateUI>().MoveHead(TargetUI.TARGET_CAMP);
		LevelEventMgr.ShowLevelChooseWnd();
		BarrackEventMgr.ClickReturnToTownBtn();		//回退到主城  清空兵营信息

		//初始化关卡按钮状态
		InitChooseLevelBtn();
	}

   //地图的高度
	public int MapHeight
	{
		get{
			return m_MapHeight;
		}
	}

	//PVP入口按钮
	public GameObject GoBtnPVP
	{
		get{
			return goBtnPVP;
		}
	}

	public PveLevelMapUI PveMapUI
	{
		get{
			return m_PveMapUI;
		}
	}


	public static string GetUIName_Impl()
	{
		return "LevelChooseUI";
	}

	/// <summary>
	/// Sets the UI state to town, finds widgets and builds the map, then loops the background
	/// music.
	/// </summary>
	public override void FirstInit(params object[] arg)
	{
		UIMain.Instance.EUIState = UIMain.UIState.US_TOWN;

		Initialization();

		AudioManager.instance.PlayBKSound ("BackGround", true);
	}

	//查找所需的Object
	protected override void Init ()
	{
		//查找玩家信息放大显示界面
		m_PlayerInfoUI = FindChild<SystemSetUI>("PlayerInfo");

        m_MapHeight = FindChild<UITexture>("PveTexture").height;
        goBtnPVP = FindChild("BtnPVP_T");
		m_PveMapUI = FindChild<PveLevelMapUI>("PveLevelMap");
		// InitData runs here, ahead of the Initialization call in ShowMapInfo that builds the map.
		m_PveMapUI.InitData();

        goPVPButton = FindChild(gameObject, "BtnPVP_T");

		//查找滑动关卡
		m_MapView = FindChild(gameObject, "PveLevelMapViewDrag").GetComponent<UIScrollView>();

        // Its onFinished handler (MapMoveFinish) recomputes the chapter from the scroll position
        // after the map snaps to a child.
        m_MapRootCenterOnChild = FindChild<UICenterOnChild>("MapRoot");

        //设置关卡结束时的监听事件
        m_MapRootCenterOnChild.onFinished += MapMoveFinish;

        m_ChapterNameLabel = FindChild<UILabel>("ChapterTitleLabel");

        m_LevelLine = FindChild<LineRenderer>("LevelLine");
        m_UnlockMaterial = new Material(m_LevelLine.material);
        m_UnlockMaterial.color = Color.white;

        m_LockMaterial = new Material(m_LevelLine.material);
        m_LockMaterial.color = Color.gray;

        // Replaces the default of 11 with row 0 of the global table, so after Init the table value
        // is the unlock threshold.
        iOpenDifficultPlayerLevel = Logic.StaticData.KGlobalTableInfo.At(0).iSaveWorldDifficultOpenLevel;
	}

    /// <summary>
    /// Removes the three handlers added in Init and Initialization, so the scroll view and
    /// centering component keep no callbacks into this destroyed UI.
    /// </summary>
    private void OnDestroy()
    {
        m_MapRootCenterOnChild.onFinished -= MapMoveFinish;
        m_MapView.onDragStarted -= DragStarted;
        m_MapView.onStoppedMoving -= StoppedMoving;
    }

	/// <summary>
	/// Init must run first, because the map UI and scroll view it finds are used by the
	/// subscriptions, ShowMapInfo and SetDragEnable below.
	/// </summary>
	public override void Initialization ()
	{
		//初始化查找
		Init();

		m_NextPageBtn = FindChild<UIButton>("BtnNextPage");
		m_PrePageBtn = FindChild<UIButton>("BtnPrePage");
		m_Return_BTN = FindChild<UIButton>("Btn_Return");

        m_LevelRootRenderQueue = FindChild<UIPanel>("LevelRoot").startingRenderQueue;

		m_EasyLevelBtn = FindChild<UIButton>("EasyLevelBtn");
		m_EasyLevelBtn.ButtonSound = "UISound/BigButton";
		UIEventListener.Get(m_EasyLevelBtn.gameObject).onClick = ClickEasyLevelBtn;
		m_DifficultLevelBtn = FindChild<UIButton>("DifficultLevelBtn");
		m_DifficultLevelBtn.ButtonSound = "UISound/BigButton";
		UIEventListener.Get(m_DifficultLevelBtn.gameObject).onClick = ClickDifficultLevelBtn;
		m_HellLevelBtn = FindChild<UIButton>("HellLevelBtn");
		m_HellLevelBtn.ButtonSound = "UISound/BigButton";
		m_NightmareLevelBtn = FindChild<UIButton>("NightmareLevelBtn");
		m_NightmareLevelBtn.ButtonSound = "UISound/BigButton";

		m_NextPageBtn.GetComponent<UIButton>().ButtonSound = "UISound/BigButton";
		m_PrePageBtn.GetComponent<UIButton>().ButtonSound = "UISound/BigButton";

		m_Return_BTN.GetComponent<UIButton>().ButtonSound = "UISound/BigButton";

		UIEventListener.Get(m_NextPageBtn.gameObject).onClick = ShowNextPage;	//设置切换按钮的监听
		UIEventListener.Get(m_PrePageBtn.gameObject).onClick = ShowPrePage;		//设置切换按钮的监听


		UIEventListener.Get(m_Return_BTN.gameObject).onClick = Return;		//设置返回按钮的监听

		m_PveLevelMapView = FindChild("MapRoot");

		m_MapView.onDragStarted += DragStarted;
		m_MapView.onStoppedMoving += StoppedMoving;

		//初始化
		InitChooseLevelBtn();
        // Builds the map for the stored map type and the current difficulty, then places the
        // camera and chapter.
        ShowMapInfo(Singleton<LevelDataMgr>.Instance.LevelData.MapType);


		// Drag index 0 stays disabled until guide step Eight is done, and index 2 until step
		// Eighteen.
		if (!GuideManager.Instance.GetStepDone((int)Enum_GuideStep.Step_Eight))
		{
			SetDragEnable(false, 0);
		}
		else
		{
			SetDragEnable(true, 0);
		}

		if (!GuideManager.Instance.GetStepDone((int)Enum_GuideStep.Step_Eighteen))
		{
			SetDragEnable(false, 2);
		}
		else
		{
			SetDragEnable(true, 2);
		}
	} 
		
	//根据等级判断是否可以打开困难关卡
	private bool IsOpenDifficultLevel()
	{
		// With a threshold of 11, a level 11 player opens the difficult maps and a level 10 player
		// does not. The result is also cached in bCanCLickDifficultLevelBtn.
		if (Singleton<CharacterDataMgr>.Instance.GetLevel() >= iOpenDifficultPlayerLevel)
		{
			bCanCLickDifficultLevelBtn = true;
		}
		else
		{
			bCanCLickDifficultLevelBtn = false;
		}

		return bCanCLickDifficultLevelBtn;
	}

	//初始化关卡选择按钮  
	private void InitChooseLevelBtn()
	{
	
		if (IsOpenDifficultLevel())
		{
			m_DifficultLevelBtn.transform.Find("LockSprite").gameObject.SetActive(false);
			m_DifficultLevelBtn.isEnabled = true;
		}
		else
		{
			m_DifficultLevelBtn.transform.Find("LockSprite").gameObject.SetActive(true);
			bCanCLickDifficultLevelBtn = false;
			// Removing the toggle stops a locked button from switching the selection. Unity
			// destroys it at the end of the frame, so on later calls GetComponent returns null,
			// which InitLevelBtnState checks for.
			Destroy(m_DifficultLevelBtn.GetComponent<UIToggle>());
			m_DifficultLevelBtn.gameObject.transform.Find("ChooseSprite").gameObject.SetActive(false);
		}

		InitLevelBtnState ();

	}
 
	//初始化按钮状态
	private void InitLevelBtnState()
	{
		// Only Easy and Difficult are handled; for any other MapLevelType both toggles are left as
		// they are.
		if(Singleton<LevelChooseMgr>.Instance.MapLevelType == MapLevelType.Easy)
		{
            if (m_EasyLevelBtn.GetComponent<UIToggle>() != null)
            {
                m_EasyLevelBtn.GetComponent<UIToggle>().startsActive = true;
			}
			if(m_DifficultLevelBtn.GetComponent<UIToggle>() != null)
			{
				m_DifficultLevelBtn.GetComponent<UIToggle>().startsActive = false;
			}
		}
		else if(Singleton<LevelChooseMgr>.Instance.MapLevelType == MapLevelType.Difficult)
		{
            if (m_EasyLevelBtn.GetComponent<UIToggle>() != null)
            {
				m_EasyLevelBtn.GetComponent<UIToggle>().startsActive = false;
			}
			if(m_DifficultLevelBtn.GetComponent<UIToggle>() != null)
			{
				m_DifficultLevelBtn.GetComponent<UIToggle>().startsActive = true;
			}
		}
	}
	
	//点击检查最高关卡
	private void ClickEasyLevelBtn(GameObject go)
	{
		// Clicking the difficulty already shown does nothing. Otherwise the map is rebuilt for
		// Easy and the clouds, arrows and camera are set again for it.
		if (Singleton<LevelChooseMgr>.Instance.MapLevelType == MapLevelType.Easy)
		{
			return;
		}

		m_PveMapUI.Initialization(MapLevelType.Easy);
		SetCurrentLevelInfo();
	}

	private void ClickDifficultLevelBtn(GameObject go)       //按钮点击函数,用于关卡选择
	{
		if (Singleton<LevelChooseMgr>.Instance.MapLevelType == MapLevelType.Difficult)
		{
			return;
		}

		// The level is checked again on each click, because the player may have levelled up since
		// the button was set up.
		if (!IsOpenDifficultLevel())
		{
			//提示等级不够 无法打开困难关卡
			string sShowInfo = "达到" + iOpenDifficultPlayerLevel.ToString() + "级解锁";
			TextTip.Instance.ShowTextTips(sShowInfo);
			return;
		}
		m_PveMapUI.Initialization(MapLevelType.Difficult);
		SetCurrentLevelInfo();
	}

	private void ClickHellLevelBtn(GameObject go)
	{
		if (Singleton<LevelChooseMgr>.Instance.MapLevelType == MapLevelType.Hell)
		{
			return;
		}
		// Rebuilds the map for Hell but does not call SetCurrentLevelInfo, so clouds, arrows and
		// camera are not refreshed here.
		m_PveMapUI.Initialization(MapLevelType.Hell);
	}

	private void ClickNightmareLevelBtn(GameObject go)
	{
		if (Singleton<LevelChooseMgr>.Instance.MapLevelType == MapLevelType.Nightmare)
		{
			return;
		}
		m_PveMapUI.Initialization(MapLevelType.Nightmare);
	}

	/// <summary>
	/// Does nothing until Init has found the map UI.
	/// </summary>
	private void SetDragEnable(bool bDrag, int index)
	{
		if (m_PveMapUI != null)
		{
			m_PveMapUI.SetDragEnbale(bDrag, index);
		}
	}

    /// <summary>
    /// Chapters are numbered from 1. With chapter 3 as the highest unlocked, chapter 1 allows only
    /// next, chapter 3 allows only previous, and chapter 2 allows both.
    /// </summary>
    private void SetArrowEnable()        //设置箭头是否可以点击
    {
        if (m_Chapter <= 1)
        {
            bPrePageBtnCanCLick = false;
        }
        else
        {
            bPrePageBtnCanCLick = true;
        }
        if (m_Chapter >= m_PveMapUI.GetUnLockChapter())
        {
            bNextPageBtnCanClick = false;
        }
        else
        {
            bNextPageBtnCanClick = true;
        }
    }

    private void SetArrowBtnState()
    {
        SetArrowEnable();

        //关左箭头
        if (m_Chapter <= 1)
        {
            m_PrePageBtn.gameObject.SetActive(false);
        }
        else
        {
            m_PrePageBtn.gameObject.SetActive(true);
        }

        //关右箭头
        if (m_Chapter >= m_PveMapUI.GetUnLockChapter())
        {
            m_NextPageBtn.gameObject.SetActive(false);
        }
        else
        {
            m_NextPageBtn.gameObject.SetActive(true);
        }
    }
        

	/// <summary>
	/// The chapter is advanced and the click flags are recomputed before the spring starts, so a
	/// second click cannot page past the last unlocked chapter while the arrow is still showing.
	/// </summary>
	private void ShowNextPage(GameObject go)
	{
        if (bCanClickPageBtn && bNextPageBtnCanClick)
        {
            Vector3 ViewMov = new Vector3(-1024.0f, 0, 0);
            m_Chapter++;
            SetArrowEnable();
            SetChapterTitleLabel(m_PveMapUI.ChapterName[m_Chapter - 1]);
            Transform tr = m_MapView.transform;
			
			// The target x is -(chapter - 1) * 1024; moving to chapter 3 springs to -2048.
			// SetArrowBtnState then runs when the spring stops.
			SpringPanel springPanel = SpringPanel.Begin(m_MapView.gameObject, new Vector3((float)-(m_Chapter-1) * 1024, 0, 0), 13);  //关卡吸附在中间
			springPanel.onFinished =  SetArrowBtnState;
        }

	}

	private void ShowPrePage(GameObject go)
	{
        if (bCanClickPageBtn && bPrePageBtnCanCLick)
        {
            Vector3 ViewMov = new Vector3(1024.0f, 0, 0);
            m_Chapter--;
            SetArrowEnable();
            // m_Chapter is 1-based while ChapterName is 0-based, hence the -1.
            SetChapterTitleLabel(m_PveMapUI.ChapterName[m_Chapter - 1]);
            Transform tr = m_MapView.transform;
			
			SpringPanel springPanel = SpringPanel.Begin(m_MapView.gameObject, new Vector3((float)-(m_Chapter-1) * 1024, 0, 0), 13);  //关卡吸附在中间
			springPanel.onFinished =  SetArrowBtnState;
        }
	}

	/// <summary>
	/// While a drag is in progress the page buttons do nothing and Breath updates the title;
	/// StoppedMoving turns the buttons back on.
	/// </summary>
	private void DragStarted()
	{
		bCanClickPageBtn = false;
        bNeedUpdateTitle = true;
    }

	private void StoppedMoving()
	{
		bCanClickPageBtn = true;
	}
	
	/// <summary>
	/// Shows the town first, then destroys this screen and any level-up popup that is still open.
	/// </summary>
	private void Return(GameObject go)
	{
      UISystem.ShowUI<TownUI>();  
      UISystem.DestroyUI<LevelChooseUI>();
	
	  if(UISystem.IsUIExist<PlayerLevelUp>())
      UISystem.DestroyUI<PlayerLevelUp>();
	}

	public void SetPVPBtnEnabled(bool bEnabled)
	{
		GoBtnPVP.GetComponent<UIButton>().enabled = bEnabled;

		if (bEnabled == true)
		{
			GoBtnPVP.GetComponent<UISprite>().color = new Color(1, 1, 1);
		}
		else
		{
			// A disabled PVP button is drawn at half brightness; an enabled one uses its full
			// sprite color.
			GoBtnPVP.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f);
		}
	}

    public void ShowMapInfo(EnumMapType type)
    {
        //该地图ID的难度等级的0000关卡(地图加载前先统一设置层级，地图在this.Initialization()函数中加载,
        //EntryNodes中的关卡描述可能重置本地图的层级，因为新的地图加载前有可能统一设置的层级方式再次设置，层级会和EntryNodes中不同)

        Singleton<LevelDataMgr>.Instance.LevelData.MapType = type;

        // The map type is stored before this call, so the map is rebuilt for it at the current
        // difficulty.
        if (m_PveMapUI != null)
        {
            m_PveMapUI.Initialization(Singleton<LevelChooseMgr>.Instance.MapLevelType);
        }

        // SetCurrentLevelInfo uses m_PveMapUI without a null check, so this path needs Init to
        // have found it.
        InitAllInfo();            //设置当前最大关卡
    }

	public PVELevel GetPveLevelInfoById(uint id)
	{
        if (m_PveMapUI != null)
        {
		    return m_PveMapUI.GetPveLevelById(id);
        }
        else
        {
            return null;
        }
	}

	/// <summary>
	/// Runs the level's own click handler, as if the player had tapped that level; unknown IDs are
	/// ignored.
	/// </summary>
	public void OnPveLevelHandler(uint mapId)
	{
		PVELevel pveLevel = m_PveMapUI.GetPveLevelById(mapId);
		if (pveLevel != null)
		{
			pveLevel.OnClick();
		}
	}

	public void SetChooseMapID(PVELevel ePve)
	{
		// Stored in LevelDataMgr as well, where LevelData.GetScalePoint and GetMapSize read it as
		// the current level ID.
		iChooseMapID = (int)ePve.Level;
		Singleton<LevelDataMgr>.Instance.ICurLevelID = iChooseMapID;
	}

	//显示玩家详情界面
	public void ShowPlayerInfoUI()
	{
		// The panel and its mask are activated before SecondUIOpen opens it. HidePlayerInfoUI does
		// the reverse: it closes first and hides the mask after.
		m_PlayerInfoUI.gameObject.SetActive(true);
		m_PlayerInfoUI.gameObject.transform.Find("MaskingBG").gameObject.SetActive(true);

        m_PlayerInfoUI.gameObject.AddComponent<SecondUIOpen>();
        m_PlayerInfoUI.gameObject.GetComponent<SecondUIOpen>().OpenSecondUI(m_PlayerInfoUI.gameObject, null);
	}

	//隐藏详情界面
	public void HidePlayerInfoUI()
	{
        m_PlayerInfoUI.gameObject.AddComponent<SecondUIOpen>();
        m_PlayerInfoUI.gameObject.GetComponent<SecondUIOpen>().CloseSecondUI(m_PlayerInfoUI.gameObject);

        m_PlayerInfoUI.gameObject.transform.Find("MaskingBG").gameObject.SetActive(false);
	}

    void InitAllInfo()
    {
        SetCurrentLevelInfo();
    }

    /// <summary>
    /// Uses the highest unlocked level index to clear clouds, mark that level and update the stored
    /// last and camera indices. It then applies any pending jump and moves the camera to the chosen
    /// level's chapter.
    /// </summary>
    void SetCurrentLevelInfo()
    {
        int maxLevelID = int.MaxValue;			//int的最大值2147483647

        //取得最高的关卡 ID 
        maxLevelID = m_PveMapUI.GetPveLevelUnLock();

        // int.MaxValue is kept when GetPveLevelUnLock reports it, and then the unlock steps are
        // skipped.
        if (maxLevelID != int.MaxValue)
        {
            // Clears clouds from five levels in a row; with maxLevelID = 7 that is indices 7 to
            // 11. Indices with no level are skipped.
            for (int i = maxLevelID; i <= maxLevelID + 4; i++)
            {
                PVELevel ePve = m_PveMapUI.GetPveLevelByDex(i + 0);
                if (ePve != null)
                {
                    ePve.RemoveCloud();
                }
            }

            //未通关的最高关
            PVELevel ePve2 = m_PveMapUI.GetPveLevelByDex(maxLevelID);
            // Once every level is passed, no level is marked with arrows.
            if (ePve2 != null && m_PveMapUI.BAllLevelPassed == false)
            {
                ePve2.SetLevelNormal();
                ePve2.ShowArrows();
            }


            //首次进入游戏时，m_LastIndex，即最近解锁的关卡序列默认为-1，则重新赋值，从第一章的第一个关卡开始；
            //单机模式下第一次进入游戏时m_CurCamaraIndex的值为19，强制置为m_LastIndex 
            if (Singleton<LevelDataMgr>.Instance.ICurCamaraIndex == 19)
            {
                Singleton<LevelDataMgr>.Instance.ICurCamaraIndex = maxLevelID;
            }
            if (Singleton<LevelDataMgr>.Instance.ILastIndex == -1)
            {
                Singleton<LevelDataMgr>.Instance.ILastIndex = maxLevelID;
            }

            // When a new level has unlocked since the last visit, the camera moves to it and it
            // becomes the stored last index.
            if (maxLevelID > Singleton<LevelDataMgr>.Instance.ILastIndex)    //第二次进入关卡界面的时候if语句不会执行
            {
                //第一次进入游戏时
                Singleton<LevelDataMgr>.Instance.ILastIndex = maxLevelID;
                Singleton<LevelDataMgr>.Instance.ICurCamaraIndex = maxLevelID;
            }
        }

        if(m_JumpBattleId > 0)
        {
            int iJumpIndex = m_PveMapUI.GetIndexByBattleId(m_JumpBattleId);
            // -1 means the battle ID was not found. An index above maxLevelID is not applied, so
            // the camera does not jump past the highest unlocked level.
            if(iJumpIndex != -1 && iJumpIndex <= maxLevelID)
            {
                Singleton<LevelDataMgr>.Instance.ILastIndex = iJumpIndex;
                Singleton<LevelDataMgr>.Instance.ICurCamaraIndex = iJumpIndex;
            }
            SetJumpLevelState(iJumpIndex);

            m_JumpBattleId = 0;
        }

        int nIndex = 0;
        // When ResetCameraPosition returns false, the index it gives is used; otherwise the stored
        // camera index is used.
        if(!GuideEventMgr.ResetCameraPosition(out nIndex))
        {
            SetCameraPosition(nIndex);
        }
        else
        {
            SetCameraPosition(Singleton<LevelDataMgr>.Instance.ICurCamaraIndex);
        }
    }

    public void SetCurCamaraIndex(int iIndex)
    {
        Singleton<LevelDataMgr>.Instance.ICurCamaraIndex = iIndex;
    }

    /// <summary>
    /// An index with no level leaves the camera, chapter and arrows as they are.
    /// </summary>
    void SetCameraPosition(int iIndex)
    {
        Log.Debug("Set CameraPos");
        PVELevel ePve2 = m_PveMapUI.GetPveLevelByDex(iIndex);

        if (ePve2 == null)
            return;
        {
            //根据上次进入的关卡设置章节和关卡中心位置
            m_Chapter = StaticData.KBarrierTableInfo.Get(ePve2.Level).iChapter;
            // The chapter comes from the level's barrier row. Chapter 3 resets the scroll view and
            // then moves it by -2048, the same page positions the arrow buttons use.
            Vector3 targetpos = new Vector3(-1024f * (m_Chapter - 1), 0, 0);
            SetChapterTitleLabel(StaticData.KBarrierTableInfo.Get(ePve2.Level).sChapterName);
            m_MapView.ResetPosition();
            m_MapView.MoveRelative(targetpos);

            SetArrowBtnState();

        }
    }

    void SetJumpLevelState(int iIndex)
    {
        Log.Warning("SetJumpLevelState  : " + iIndex);
        // An unknown or -1 index has no level, so nothing is shown.
        PVELevel ePve = m_PveMapUI.GetPveLevelByDex(iIndex);
        if (ePve == null)
        {
            return;
        }

        ePve.ShowJumpTaskInfo();
    }

    void SetChapterTitleLabel(string sChapterName)
    {
        m_ChapterNameLabel.text = sChapterName;
    }

    void CalculateCurrentChapter()
    {
        // Integer division of the truncated x by -1000; x = -2048 gives index 2, chapter 3 and
        // ChapterName[2].
        int chapterIndex = (int)m_MapView.transform.localPosition.x / -1000;              //每关1000个单位的位移

        m_Chapter = chapterIndex + 1;
        SetChapterTitleLabel(m_PveMapUI.ChapterName[chapterIndex]);
    }

    /// <summary>
    /// Called when the centering component finishes, so the chapter, title and arrows match
    /// wherever the drag came to rest.
    /// </summary>
    void MapMoveFinish()
    {
        CalculateCurrentChapter();
        SetArrowBtnState();
    }

    void SetCloud()
    {
        m_PveMapUI.SetCloud();
    }
}



/** 
 *	@brief 关卡战役数据+基础数据存储
 */
public class LevelData 
{
    /// <summary>
    /// All counts and index lookups below include only barrier rows whose iBarrierType equals this
    /// map type.
    /// </summary>
    EnumMapType m_MapType = EnumMapType.Map_Normal; //地图的类型 

    //返回当前mapType类型下关卡数量
    public int GetLevelCount()
    {
        // Scans the whole barrier table on each call.
        int num = 0;
        for (int i = 0; i < StaticData.KBarrierTableInfo.GetSize(); i++)
        {
            if (StaticData.KBarrierTableInfo.At(i).iBarrierType == (int)m_MapType)
            {
                num++;
            }
        }

        return num;
    }

    //根据地图mapType类型下地序列 从0开始，returnMapId;将序列转换为uint型；
    public uint GetMapIdByIndex(int index)
    {
        // nIndex counts matching rows from -1, so it reaches 0 on the first match.
        int nIndex = -1;
        for (int i = 0; i < StaticData.KBarrierTableInfo.GetSize(); i++)
        {
            if (StaticData.KBarrierTableInfo.At(i).iBarrierType == (int)m_MapType)
            {
                nIndex++;
            }
            // Example: with row types [0,1,1,0,1] and map type 1, index 1 is reached at row 2, so
            // row 2's uID is returned.
            if (nIndex == index)
            {
                return StaticData.KBarrierTableInfo.At(i).uID;
            }
        }


        // Returned when fewer than index + 1 rows match.
        return uint.MaxValue;
    }

    //地图类型 0 世界地图 ---城堡 1 ---村庄 2 ---野外 3 ---兵营 4 ---巢穴 5 ---城堡二层 6 ---城堡三层  注：巢穴暂时不做
    public EnumMapType MapType
    {
        get
        {
            return m_MapType;
        }
        set
        {
            m_MapType = value;
        }
    }

    //地图ID
    public int GetID(int iIndex)
    {
        // Looks up the map table by row position, not by ID.
        return StaticData.KMapTableInfo.At(iIndex).uID;
    }

    //获取基准点  用于定义基准参照点
    public Vector2 GetScalePoint()
    {
        Vector2 vScalePoint = new Vector2();
        int nMapID = Singleton<LevelDataMgr>.Instance.ICurLevelID;
        if (nMapID > 1000) //因为关卡ID统一为   点xxx  关卡1xxx   1000的意思为Point 除"0"以外   其他的都是关卡
        {
            nMapID = 1001;
        }
        // Uses the level ID set by SetChooseMapID. Example: 1023 becomes 1001 before the lookup,
        // while 1000 and below are looked up as they are.
        vScalePoint.x = StaticData.KMapTableInfo.Get(nMapID).icameraminPos;     
        vScalePoint.y = StaticData.KMapTableInfo.Get(nMapID).icameramaxPos;
        return vScalePoint;
    }

    //获取镜头的移动区域  Vecto左边----逆时针--------右边4点为Vector
    public Vector4 GetMapSize(int iID = -1)
    {
        int nMapID = iID;
        Vector4 vScalePoint = new Vector4(0, 0, 0, 0);
        // The default -1 means the current level ID. x,y hold the left position and z,w the right.
        if (iID == -1)
        {
            nMapID = Singleton<LevelDataMgr>.Instance.ICurLevelID;
        }
        vScalePoint.x = StaticData.KMapTableInfo.Get(nMapID).iLeftXPos;
        vScalePoint.y = StaticData.KMapTableInfo.Get(nMapID).iLeftYPos;
        vScalePoint.z = StaticData.KMapTableInfo.Get(nMapID).iRightXPos;
        vScalePoint.w = StaticData.KMapTableInfo.Get(nMapID).iRightYPos;
        return vScalePoint;
    }

    //获取左边显示信息 上边    pos
    public Vector2 GetShowPointL(int iID = -1)
    {
        // For -1 or 0 the result is (0,0) and no table is read.
        Vector2 ltyPoint = new Vector2(0, 0);
        //等于-1的时候 进入关卡前   //等于0 进入主地图
        if (iID == -1 || iID == 0)
        {
            return ltyPoint;
        }
        int nMapID = iID;
        // In PVE or treasure-barrier state, iID is taken as a barrier ID and replaced by that
        // barrier's map ID; in any other state it is used as a map ID directly.
        if (Singleton<ClientMain>.Instance.EGameState == GameState.GS_PVE || Singleton<ClientMain>.Instance.EGameState == GameState.GS_TREASURE_BARRIER)
        {
            nMapID = (int)StaticData.KBarrierTableInfo.Get((uint)iID).uMapID;   //进入关卡的时候换取关卡的地图
        }
        ltyPoint.x = StaticData.KMapTableInfo.Get(nMapID).fMapShowLeftX;
        ltyPoint.y = StaticData.KMapTableInfo.Get(nMapID).fMapShowLeftY;
        return ltyPoint;
    }

    //获取右侧显示信息 下边    pos
    public Vector2 GetShowPointR(int iID = -1)
    {
        // Same rules as GetShowPointL, but reads the right-side columns.
        Vector2 rbpPoint = new Vector2(0, 0);
        //等于-1的时候 进入关卡前   //等于0 进入主地图
        if (iID == -1 || iID == 0)
        {
            return rbpPoint;
        }
        int nMapID = iID;
        if (Singleton<ClientMain>.Instance.EGameState == GameState.GS_PVE || Singleton<ClientMain>.Instance.EGameState == GameState.GS_TREASURE_BARRIER)
        {
            nMapID = (int)StaticData.KBarrierTableInfo.Get((uint)iID).uMapID;   //进入关卡的时候换取关卡的地图
        }
        rbpPoint.x = StaticData.KMapTableInfo.Get(nMapID).fMapShowRightX;
        rbpPoint.y = StaticData.KMapTableInfo.Get(nMapID).fMapShowRightY;
        return rbpPoint;
    }
}

/// <summary>
/// Passes incoming barrier protocol data to LevelDataMgr and sends the request to start a barrier.
/// </summary>
public class LevelNetWork :Singleton< LevelNetWork>
{
    //单机模式下 添加 相应的数据

    #region  Protocol Function
    public void AddBarrierData(Protocol.SeLC_AllBarrierData data)
    {
        Singleton<LevelDataMgr>.Instance.AddBarrierData(data);
    }


    public void UpdateBarrierData(Protocol.SePlayerBarrierData data)
    {
        // The stored barrier record is updated first, then the barrier's star count.
        Singleton<LevelDataMgr>.Instance.UpdateBarrierData(data);
        Singleton<LevelDataMgr>.Instance.SetBarrierStar(data.uBarrierID, data.iStar);
    }


    public void UpdateCostSar(int iCostStar)
    {
        Singleton<LevelDataMgr>.Instance.SetCostSar(iCostStar);
    }

    public void SendSeCl_StartPVEGame(uint uBarrierID)
    {
        Protocol.SeCL_StartBarrier cmd = new Protocol.SeCL_StartBarrier();
        cmd.uBarrierID = uBarrierID;
        // Each request carries the barrier ID and a fresh set of race data from ClientMain.
        cmd.kInitData = Singleton<ClientMain>.Instance.PrepareClientRaceData();
        NetWork.Instance.SendProtocol(cmd);
    }
    #endregion
}
