/*
 * Drives the screen where the player picks which unit cards go into battle. It sorts unlocked unit
 * IDs into human, animal and monster lists, shows the active race's cards in shooter, tank and
 * support grids, and mirrors the current picks in three selection slots. Initialization must run
 * first: it calls Init to bind the scene objects, loads unlocked cards and the saved picks, adds
 * free-week PVP units and opens a starting race tab. Picks live in s_ArmsCurrentList plus one
 * working list per race, copied from and back to the expedition, PVP or general data manager
 * depending on the town state and the PVP flag. Switching tabs reloads the slots, recommended
 * lineups and grid for that race, the start button unlocks once the pick count reaches
 * ArmsDataMgr.NeedCardNum, and saving writes the lists back, persists them and notifies the
 * registered ChooseListHandler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Logic;

public class ArmsIntoUI : UIBase
{
    #region 全局变量
    private const int	                            s_MaxPerPage		        = 8;
    private const int	                            s_MaxPerRow			        = 4;
    private ArmsIntoCenterControl			        m_CenterOnChildControl;	                            // 金属数量控制中心（由于只有两行）
    private int                                     iCardChooseCount;                                   //选择的卡牌数量
    /// <summary>
    /// The three selection slots, filled by Init from IntoGameCards0..2 in index order; ResetCard
    /// and the SetChoose* methods index into this list by slot number.
    /// </summary>
    List<IntoGameCard> goCardsChoose = new List<IntoGameCard>();
    private UIButton			                    m_StartBtn;					                        // 开始按钮		
    private UISprite                                spSkillBtn;                                         //技能按钮
    private GameObject                              UnitDescribe;                                       // 单位详情描述
    private bool                                    bShowHeroList;                                      // 单位详情按钮
    private ShowUnitDesc                            m_ShowUnitDesc;
    Vector3		                                    m_StartScrowllViewPos = new Vector3();              // 记录开始的滚动位置
    bool			                                bCardInit		      = false;
	bool                                            bChooseCardInit		  = false;
    bool                                            bCanClickUIToggle     = true;
    private RotationModel                           m_Model;
    private GameObject                              goCardContent;
    private UILabel                                 btnName;
    private GameObject                              battleArrayTemp;
    private UIGrid                                  arrayGrid;
    GameObject                                      m_Root;
    GameObject                                      goInfo;
    private GameObject                              m_InfoMaskingBg;
    /// <summary>
    /// Pool of card objects cloned from m_CardTemplate. SetCanChooseCard grows it only when a race
    /// has more cards than the pool holds and hides the surplus rather than destroying it, so
    /// clones are reused across tab switches.
    /// </summary>
    List<GameObject> ltCard = new List<GameObject>();
    /// <summary>
    /// Indexed by race number 1..3, matching the CurrentId set on each tab in Init; element 0 is
    /// never assigned.
    /// </summary>
    private UIToggle[]                              UIToggleRace = new UIToggle[4];
    bool                                            bCanClickUIToggleRace = true;

    /// <summary>
    /// Background effects for the three races, indexed 0..2 in the order SetEffect documents;
    /// m_EffectToggle holds the matching tab effects.
    /// </summary>
    GameObject[]                                    m_Effect = new GameObject[3];
    GameObject[]                                    m_EffectToggle = new GameObject[3];

    private GameObject m_Sign;
    private GameObject goPreBtn;
    private GameObject goNextBtn;
    private bool			bStartDrag   = false;
    private SpringPanel spring;
    private UILabel m_PageLabel;
    private int	m_MaxPage			= 1;
    private int	m_CurrentPage		= 1;
    private int iEffectIdex = 0;

    Vector3 signPosition = new Vector3();
    public Vector3 Trans = new Vector3();
    public Vector3 startPosition = new Vector3();
    // 保存上阵按钮
    private GameObject m_SaveIntoCard;
    private UIButton m_SaveIntoCardBtn;
    private UIButton m_GiveUpSaveBtn;
    private UIButton m_SaveBtn;
    //预设设定
    private iArmsIntoHandler m_ArmsIntoHandler;
    #endregion

    /// <summary>
    /// Selectable human cards: unlocked IDs of unit type 1 from InitCardList, plus free-week units
    /// in PVP. This list feeds the grid on the human tab.
    /// </summary>
    private List<int> s_HumanCardList = new List<int>();
    public List<int> S_HumanCardList { get { return s_HumanCardList; } }

    private GameObject m_CardTemplate;
    private UIGrid m_TankGrid;
    private UIGrid m_AttackGrid;
    private UIGrid m_AssistorGird;

    /// <summary>
    /// Selectable animal cards, unit type 2, filled the same way as the human list.
    /// </summary>
    private List<int> s_AnimalCardList = new List<int>();
    public List<int> S_AnimalCardList { get { return s_AnimalCardList; } }

    /// <summary>
    /// Selectable monster cards, unit type 3, filled the same way as the human list.
    /// </summary>
    private List<int> s_MonsterCardList = new List<int>();
    public List<int> S_MonsterCardList { get { return s_MonsterCardList; } }

    // 临时存储卡组列表
    private List<int> s_ArmsCurrentList = new List<int>();
    public List<int> ArmsCurrentList { get { return s_ArmsCurrentList; } }

    /// <summary>
    /// Saved picks for the human tab. ResetCardsInto copies one of these per-race lists into
    /// s_ArmsCurrentList when that race's tab is shown, and SaveSelectData writes them back in
    /// general mode.
    /// </summary>
    private List<int> s_ArmsCurrentHuman = new List<int>();
    public List<int> ArmsCurrentHuman { get { return s_ArmsCurrentHuman; } }

    private List<int> s_ArmsCurrentAnimal = new List<int>();
    public List<int> ArmsCurrentAnimal { get { return s_ArmsCurrentAnimal; } }

    private List<int> s_ArmsCurrentMonster = new List<int>();
    public List<int> ArmsCurrentMonster { get { return s_ArmsCurrentMonster; } }

    /// <summary>
    /// Recommended-lineup IDs whose genre type matches the active race. InitCurrentBattleArray
    /// rebuilds this list together with battleInfo.
    /// </summary>
    private List<int> s_CurrentBattleList = new List<int>();
    private List<BattleArray> battleInfo = new List<BattleArray>();

    /// <summary>
    /// Active race tab, compared by numeric value with a toggle's CurrentId. A toggle event whose
    /// id equals this value is ignored by OnChangeToggleCard.
    /// </summary>
    private ENUM_GENERAL_RACE m_CurrentRoleType = ENUM_GENERAL_RACE.HUMAN;

    private static Dictionary<string, int> ns = new Dictionary<string, int>
	{
		{"Human", 1},
		{"Animal", 2},
		{"Monster", 3}	
	};

    private static Dictionary<string, int> nt = new Dictionary<string, int>
	{
		{"Human", 0},
		{"Animal", 1},
		{"Monster", 2}
	};
	

    /// <summary>
    /// Race keys passed to ResetCardsInto and InitCurrentBattleArray. They must match the case
    /// labels there and the genre sUnitType strings that InitCurrentBattleArray compares against.
    /// </summary>
    private string human = "Human";
    private string animal = "Animal";
    private string monster = "Monster";

    public GameObject GoCardContent
    {
        get { return goCardContent; }
    }

    public int CardChooseCount
    {
        get { return iCardChooseCount; }
        set { iCardChooseCount = value; }
    }

    public ShowUnitDesc CSShowUnitDesc
    {
        get { return m_ShowUnitDesc; }
    }

    public RotationModel Model
    {
        get { return m_Model; }
    }

    public static string GetUIName_Impl()
    {
        // Fixed name string for this screen, equal to the class name.
        return "ArmsIntoUI";
    }

    #region 协议接口

    //请求协议
    public override void FirstInit(params object[] arg)
    {
        // The arguments are ignored; the full Initialization sequence runs.
        Initialization();
    }

    void SetArmIntoHander(iArmsIntoHandler _ArmstoHandler)
    {
        // Stores the handler that SaveBarrackInfo also passes the current picks to.
        m_ArmsIntoHandler = _ArmstoHandler;
    }

    #endregion

    #region 全局函数
    protected override void Init()
    {
        // Every later method dereferences the objects bound here by child name, so Init must
        // complete before any of them runs. Eight slot objects are looked up, but only the first
        // three are kept.
        base.Init();
        //判断是养成战进入还是pvp进入
        if (Singleton<PVPMatchUIDataMgr>.Instance.IsArmsBalPVP)
        {
            // In PVP mode the PVP handler is registered so that saves also reach it; otherwise the
            // field keeps its current value.
            SetArmIntoHander(PVPMatchIArmIntoHandler.Instance);
        }
        
        // 查找根节点
        goCardContent = FindChild("StartPan");

        //选择的三卡牌
        for (int i = 0; i < 3; i++)
        {
            // Slots 0..2 get the big-button sound, are initialised and appended to goCardsChoose
            // in index order, which ResetCard relies on.
            GameObject goCard = FindChild("IntoGameCards" + i);
            if (goCard == null)
            {
                Log.Error("在ArmsIntoUI中没有找到IntoGameCards" + i);
            }
            goCard.GetComponent<UIButton>().ButtonSound = "UISound/BigButton";
            IntoGameCard cs = goCard.GetComponent<IntoGameCard>();
            cs.Init();
            goCardsChoose.Add(cs);
        }
        for (int i = 3; i < 8; i++)
        {
            GameObject goCard = FindChild("IntoGameCards" + i);
            if (goCard == null)
            {
                Log.Error("在ArmsIntoUI中没有找到IntoGameCards" + i);
            }
            // Slots 3..7 are hidden, leaving exactly three selectable slots on screen.
            goCard.gameObject.SetActive(false);
        }


        for (int i = 1; i < 4; i++)
        {
            // Tabs are numbered 1..3; CurrentId carries that number to OnChangeToggleCard, which
            // casts it to ENUM_GENERAL_RACE.
            UIToggleRace[i] = FindChild<UIToggle>("race" + i);
            UIToggleRace[i].CurrentId = i;
            EventDelegate.Add(UIToggleRace[i].onChange, new EventDelegate.Callback(OnChangeToggleCard));
        }

        for (int i = 0; i < 3; i++)
        {
            m_Effect[i] = FindChild("Effect" + i);
            m_EffectToggle[i] = FindChild("ToggleEffect" + i);
        }

        m_CenterOnChildControl = FindChild<ArmsIntoCenterControl>("Grid");

        goPreBtn = FindChild("Left");
        goNextBtn = FindChild("Right");

        m_Sign = FindChild("sign");
        signPosition = m_Sign.transform.localPosition;


        battleArrayTemp = FindChild("battleArray");
        // Template for recommended-lineup entries. It is hidden so that only its clones from
        // InitCurrentBattleArray appear.
        battleArrayTemp.SetActive(false);

        arrayGrid = FindChild<UIGrid>("baatleGrid");

        //记录当前阵型数量的根节点
        m_Root = FindChild("root");
        m_Root.SetActive(false);

        goInfo = FindChild("info");
        goInfo.SetActive(false);
        m_InfoMaskingBg = FindChild("InfoMaskingBg");
        // Clicking the mask behind the info panel runs OnCloseBattleInfo, which plays the panel's
        // tweens in reverse.
        UIEventListener.Get(m_InfoMaskingBg).onClick = OnCloseBattleInfo;

        //开始布阵按钮
        m_StartBtn = FindChild<UIButton>("StartBtn");
        // The start button saves without closing the screen. Its enabled state is driven by
        // ReSetStatPan.
        UIEventListener.Get(m_StartBtn.gameObject).onClick = SaveBarrackInfo;
        m_StartBtn.ButtonSound = "UISound/BigButton";



        /////// 单位详解描述
        UnitDescribe = FindChild("UnitDescribe");
        UIEventListener.Get(UnitDescribe).onClick = CloseUnitDescribeUI;

        //保存卡牌布阵按钮
        m_SaveIntoCard = FindChild("SaveIntoCard");
        m_SaveIntoCardBtn = FindChild<UIButton>("SaveIntoCardBtn");
        m_SaveIntoCardBtn.ButtonSound = "UISound/Close";
        // Both save buttons go through ClickSaveIntoCardBtn, which saves and then closes. The
        // give-up button below closes without saving.
        UIEventListener.Get(m_SaveIntoCardBtn.gameObject).onClick = ClickSaveIntoCardBtn;
        m_SaveBtn = FindChild<UIButton>("SaveBtn");
        m_SaveBtn.ButtonSound = "UISound/Close";
        UIEventListener.Get(m_SaveBtn.gameObject).onClick = ClickSaveIntoCardBtn;

        //放弃保存按钮
        m_GiveUpSaveBtn = FindChild<UIButton>("GiveUpSaveBtn");
        m_GiveUpSaveBtn.ButtonSound = "UISound/Close";
        UIEventListener.Get(m_GiveUpSaveBtn.gameObject).onClick = CloseUI;


        //单位详解INFO脚本定义
        m_ShowUnitDesc = FindChild<ShowUnitDesc>("UnitInfo");

        m_Model = FindChild<RotationModel>("MoveModel");

        //单位详解界面按钮修改
        btnName = FindChild<UILabel>("NameLab");

        GameObject CloseBtn = FindChild("UICloseBtn");
        // The close button goes through UIClose, which blocks closing until enough cards are
        // picked and saves only when the picks changed.
        UIEventListener.Get(CloseBtn).onClick = UIClose;
        CloseBtn.GetComponent<UIButton>().ButtonSound = "UISound/Close";

        //页数显示
        m_PageLabel = FindChild<UILabel>("pageNumLabel");

        m_CardTemplate = FindChild("CardTemplate");
        // Template for grid cards; hidden so that only the clones made in SetCanChooseCard appear.
        m_CardTemplate.SetActive(false);

        m_TankGrid = FindChild<UIGrid>("TankGrid");
        m_AttackGrid = FindChild<UIGrid>("AttackGrid");
        m_AssistorGird = FindChild<UIGrid>("AssistorGrid");

        
    }

    // 初始化
    public override void Initialization()
    {
        // The order matters. InitUnLockData sets NeedCardNum and sorts before InitCardList splits
        // unlocked IDs by race and loads the saved picks. Free-week PVP units are added before any
        // grid is built, and the tab choice at the end reads the filled lists.
        Init();
        InitUnLockData();
        InitCardList();
        AddFreeWeekArms();
        InitEffectShow();
        // While choosing for an expedition, the tab is fixed to that expedition's unlocked race
        // and race switching is flagged off.
        if (ClientMain.Instance.ETownState == TownState.TS_EXPEDION_CHOOSE)
        {
            ExpeditionSetFirstToggleShow();
            bCanClickUIToggleRace = false;
        }
        else
        {
            SetFirstToggleShow();
        }
        
        ReSetStatPan();
        btnName.text = "保存";
    }


    private void InitUnLockData()
    {
        ArmsDataMgr.Instance.SetNeedCardNum();
        ArmsDataMgr.Instance.SortAllCard();
    }

    /// <summary>
    /// Removes the first occurrence of id from the human picks; an absent id changes nothing. Only
    /// the per-race list changes, not s_ArmsCurrentList. The animal and monster variants below work
    /// the same way.
    /// </summary>
    public void RemoveHuamnId(int id)
    {
        if (s_ArmsCurrentHuman.Contains(id))
        {
            s_ArmsCurrentHuman.Remove(id);
        }
    }

    public void RemoveAnimalId(int id)
    {
        if (s_ArmsCurrentAnimal.Contains(id))
        {
            s_ArmsCurrentAnimal.Remove(id);
        }
    }

    public void RemoveMonsterId(int id)
    {
        if (s_ArmsCurrentMonster.Contains(id))
        {
            s_ArmsCurrentMonster.Remove(id);
        }
    }


    public void OnChangeToggleCard()
    {
        // Fires for every tab change, including the tab being switched off. A reload happens only
        // when a tab switches on and it is a different race from the active one.
        if (UIToggle.current.value && (int)m_CurrentRoleType != UIToggle.current.CurrentId)
        {
            m_CurrentRoleType = (ENUM_GENERAL_RACE)UIToggle.current.CurrentId;
            // For the new race, the steps are: copy its saved picks into s_ArmsCurrentList and
            // redraw the slots, rebuild recommended lineups, rebuild the card grid, then switch
            // the background effect.
            switch (m_CurrentRoleType)
            {
                case ENUM_GENERAL_RACE.HUMAN:
                    ResetCardsInto(human);
                    InitCurrentBattleArray(human);
                    SetCanChooseCard(s_HumanCardList);
                    SetEffect(0);
                    break;
                case ENUM_GENERAL_RACE.ANIMAL:
                    ResetCardsInto(animal);
                    InitCurrentBattleArray(animal);
                    SetCanChooseCard(s_AnimalCardList);
                    SetEffect(1);
                    break;
                case ENUM_GENERAL_RACE.MONATER:
                    ResetCardsInto(monster);
                    InitCurrentBattleArray(monster);
                    SetCanChooseCard(s_MonsterCardList);
                    SetEffect(2);
                    break;
            }
            ReSetStatPan();
            // Clears the static SpringPanel.current reference and resets the drag flag whenever
            // the race changes.
            SpringPanel.current = null;
            bStartDrag = false;
        }
    }

    private void InitEffectShow()
    {
        // The background effect follows the race of the first saved pick: unit types 1, 2 and 3
        // map to effects 0, 1 and 2. With no picks the human effect is shown.
        if(s_ArmsCurrentList.Count == 0)
        {
            //默认初始为人类
            SetEffect(0);
            return;
        }

        Table.Unit tbUnit = Logic.StaticData.KUnitTableInfo.Get(s_ArmsCurrentList[0]);
        if (tbUnit == null)
        {
            // An ID missing from the unit table is logged and leaves all effects unchanged, as
            // does any unit type other than 1 to 3.
            Log.Error("UnitTable不存在ID  ：" + s_ArmsCurrentList[0]);
            return;
        }
        switch (tbUnit.iUnitType)
        {
            case 1:
                SetEffect(0);
                break;
            case 2:
                SetEffect(1);
                break;
            case 3:
                SetEffect(2);
                break;
            default:
                break;
        }
        return;
 
    }

    /// <summary>
    /// 设置背景特效显示
    /// </summary>
    /// <param name="EffectIdex">0 ：人类 1:动物 2：恶魔 </param>
    void SetEffect(int EffectIdex)
    {
        // All three effects are hidden and then one is shown, so exactly one is active afterwards.
        // An index outside 0..2 throws after everything has already been hidden.
        iEffectIdex = EffectIdex;
        for (int i = 0; i < m_Effect.Length; i++)
        {
            m_Effect[i].SetActive(false);
        }
        m_Effect[iEffectIdex].SetActive(true);
    }

    void HideEffect(bool bShow)
    {
        // Sets every tab effect active when bShow is true and inactive when it is false.
        for (int i = 0; i < m_EffectToggle.Length; i++)
        {
            m_EffectToggle[i].SetActive(bShow);
        }
    }
    public void SetSkillIcon(string name)
    {
        // Does nothing while spSkillBtn is null.
        if (spSkillBtn != null)
        {
            spSkillBtn.spriteName = name;
        }
    }

    public IntoGameCard GetChooseCardObject(int iIndex)
    {
        // Returns slot iIndex. An index at or past the slot count logs an error and returns null;
        // only the upper bound is checked.
        if (iIndex < goCardsChoose.Count)
        {
            return goCardsChoose[iIndex];
        }
        else
        {
            Log.Error("SetChooseCardID 索引超限" + iIndex);
            return null;
        }
    }

    public void SetChooseCardID(int index, int id)
    {
        // Sets only the slot's id. An index past the slot count is logged and ignored.
        if (index < goCardsChoose.Count)
        {
            goCardsChoose[index].SetID(id);
        }
        else
        {
            Log.Error("SetChooseCardID 索引怎么会超限呢" + index);
        }

    }
    public void SetChooseIcon(int index, string name, int id)
    {
        if (index < goCardsChoose.Count)
        {
            // Sets both the icon and the id of one slot. An index past the slot count is logged
            // and ignored.
            goCardsChoose[index].SetIcon(name);
            goCardsChoose[index].SetID(id);
        }
        else
        {
            Log.Error("SetChooseIcon 索引怎么会超限呢" + index);
        }
    }

    /// <summary>
    /// /单位属性描述界面开关控制
    /// </summary>
    public void SetUnitDescribeUI(bool bShow)
    {
        // Hides the tab effects and shows the detail panel with its mask. A SecondUIOpen is added
        // to the panel before GetComponent fetches one to run the opening.
        HideEffect(false);
        UnitDescribe.SetActive(bShow);
        UnitDescribe.transform.Find("MaskingBG").gameObject.SetActive(true);
        UnitDescribe.AddComponent<SecondUIOpen>();
        UnitDescribe.GetComponent<SecondUIOpen>().OpenSecondUI(UnitDescribe, null);
    }

    public void CloseUnitDescribeUI(GameObject go)
    {
        // Closes the detail panel through a SecondUIOpen, again added first, then hides its mask.
        // The tab effects hidden on opening are not restored here.
        UnitDescribe.AddComponent<SecondUIOpen>();
        UnitDescribe.GetComponent<SecondUIOpen>().CloseSecondUI(UnitDescribe);
        UnitDescribe.transform.Find("MaskingBG").gameObject.SetActive(false);
    }

    public void ReSetStatPan()
    {
        //改变开始按钮的颜色来确定亭加速那个按钮可点击
        do
        {
           
            // Enables the button, its colour state and its collider once the pick count reaches
            // NeedCardNum; otherwise all three are disabled. The disabled collider also blocks
            // clicks. For example, with NeedCardNum 3, two picks leave the button disabled and a
            // third pick enables it. The do/while(false) body runs once.
            if (s_ArmsCurrentList.Count >= ArmsDataMgr.Instance.NeedCardNum)
            {
                //改变选满卡牌的开始按钮状态
                m_StartBtn.enabled = true;
                m_StartBtn.SetState(UIButtonColor.State.Normal, true);
                m_StartBtn.GetComponent<BoxCollider>().enabled = true;
                break;
            }
            else
            {
                m_StartBtn.enabled = false;
                m_StartBtn.SetState(UIButtonColor.State.Disabled, true);
                m_StartBtn.GetComponent<BoxCollider>().enabled = false;
                break;
            }
        } while (false);
    }

    public void UIClose(GameObject go)
    {
        // Closing is refused with a tip while fewer than NeedCardNum cards are picked.
        if (s_ArmsCurrentList.Count < ArmsDataMgr.Instance.NeedCardNum)
        {
            TextTip.Instance.ShowTextTips("请选满上阵兵种");
            return;
        }
        
        // Saves before closing only when bNeedSaveSelectData finds that the working lists differ
        // from ArmsDataMgr's stored lists.
        if (bNeedSaveSelectData())
        {
            ClickSaveIntoCardBtn(go);
        }
        else
        {
            CloseUI(go);
        }
    }

    void ClickSaveIntoCardBtn(GameObject go)
    {
        // Saving comes before closing, so OnSaveBarrackInfo reaches the handler before
        // OnArmsIntoUIClose.
        SaveBarrackInfo(go);
        CloseUI(go);
    }

    /// <summary>
    /// //退出界面
    /// </summary>
    /// <param name="go"></param>
    private void CloseUI(GameObject go)
    {
        // Closing is delegated to the registered ChooseListHandler; with no handler registered,
        // nothing happens.
        if (ArmsIntoUIData.Instance.ChooseListHandler != null)
        {
            ArmsIntoUIData.Instance.ChooseListHandler.OnArmsIntoUIClose();
        }
    }

    private void ShowSaveIntoCardUI(bool bShow)
    {
        m_SaveIntoCard.SetActive(bShow);
    }


    /// <summary>
    /// 保存当前阵容数据
    /// </summary>
    /// <param name="go"></param>
    private void SaveBarrackInfo(GameObject go)
    {
        // 修改当前卡牌上阵列表
        SaveSelectData();

        #region pvp
        // SaveSelectData has already copied the picks into the mode's manager. The PVP handler,
        // when set, receives s_ArmsCurrentList as well; then arms data is persisted and the
        // ChooseListHandler is notified, in that order.
        if (m_ArmsIntoHandler != null)
        {
            m_ArmsIntoHandler.SaveSelectData(s_ArmsCurrentList);
        }
        #endregion

        PersistenceDataMgr.Instance.WriteUserData(WriteDateType.WDT_Arms);

        if (ArmsIntoUIData.Instance.ChooseListHandler != null)
        {
            ArmsIntoUIData.Instance.ChooseListHandler.OnSaveBarrackInfo();
        }
    }

    private void SaveSelectData()
    { 
        // 修改当前卡牌上阵列表
        
        if (ClientMain.Instance.ETownState == TownState.TS_EXPEDION_CHOOSE)
        {
            // Expedition mode stores only the combined pick list; the per-race lists are not
            // written.
            ExpeditionMgr.Instance.SelectArmsList.Clear();
            for (int i = 0; i < s_ArmsCurrentList.Count ; i++)
            {
                ExpeditionMgr.Instance.SelectArmsList.Add(s_ArmsCurrentList[i]);
            }
        
        }
        else if(PVPMatchUIDataMgr.Instance.IsArmsBalPVP)
        {
            // PVP mode likewise stores only the combined pick list.
            PVPMatchUIDataMgr.Instance.SelectArmsList.Clear();
            for (int i = 0; i < s_ArmsCurrentList.Count; i++)
            {
                PVPMatchUIDataMgr.Instance.SelectArmsList.Add(s_ArmsCurrentList[i]);
            }
        }
        else
        {
            // General mode clears ArmsDataMgr's selection and then re-adds the combined list and
            // each race's list in order. These stored lists are what bNeedSaveSelectData later
            // compares against.
            ArmsDataMgr.Instance.ClearData();
            for (int i = 0; i < s_ArmsCurrentList.Count; i++)
            {
                ArmsDataMgr.Instance.AddSelectCardID(s_ArmsCurrentList[i]);
            }
            for (int i = 0; i < s_ArmsCurrentHuman.Count; i++)
            {
                ArmsDataMgr.Instance.AddHumanID(s_ArmsCurrentHuman[i]);
            }
            for (int i = 0; i < s_ArmsCurrentAnimal.Count; i++)
            {
                ArmsDataMgr.Instance.AddAnimalId(s_ArmsCurrentAnimal[i]);
            }
            for (int i = 0; i < s_ArmsCurrentMonster.Count; i++)
            {
                ArmsDataMgr.Instance.AddMonsterId(s_ArmsCurrentMonster[i]);
            }
        }

    }

    private void AddFreeWeekArms()
    {
        // In PVP only, each free-week unit ID is appended to its race's selectable list according
        // to its unit type. An ID already present is skipped so it is not listed twice, and types
        // other than 1 to 3 are ignored.
        if (PVPMatchUIDataMgr.Instance.IsArmsBalPVP)
        {
            for (int i = 0; i < PVPMatchUIDataMgr.Instance.PVPFreeWeekData.auUnitID.Length; i++)
            {
                int curID = (int)PVPMatchUIDataMgr.Instance.PVPFreeWeekData.auUnitID[i];
                Table.Unit tbUnit = Logic.StaticData.KUnitTableInfo.Get(curID);
                switch (tbUnit.iUnitType)
                {
                    case 1:
                        if (!s_HumanCardList.Contains(curID))
                        {
                            s_HumanCardList.Add (curID);
                        }
                        break;
                    case 2:
                        if (!s_AnimalCardList.Contains(curID))
                        {
                            s_AnimalCardList.Add(curID);
                        }
                        break;
                    case 3:
                        if (!s_MonsterCardList.Contains(curID))
                        {
                            s_MonsterCardList.Add(curID);
                        }
                        break;
                }
            }
        }
    }

    // 变换临时卡牌列表
    private void ChangeCurrentList()
    {
        // The working lists are cleared first, so repeated calls reload the picks instead of
        // accumulating them.
        s_ArmsCurrentList.Clear();
        s_ArmsCurrentHuman.Clear();
        s_ArmsCurrentAnimal.Clear();
        s_ArmsCurrentMonster.Clear();

        if (ClientMain.Instance.ETownState == TownState.TS_EXPEDION_CHOOSE)
        {
            // In expedition mode every race list receives the full selection, so whichever race
            // ResetCardsInto loads shows the same picks.
            for (int i = 0; i < ExpeditionMgr.Instance.SelectArmsList.Count; i++)
            {
                s_ArmsCurrentList.Add(ExpeditionMgr.Instance.SelectArmsList[i]);
                s_ArmsCurrentHuman.Add(ExpeditionMgr.Instance.SelectArmsList[i]);
                s_ArmsCurrentAnimal.Add(ExpeditionMgr.Instance.SelectArmsList[i]);
                s_ArmsCurrentMonster.Add(ExpeditionMgr.Instance.SelectArmsList[i]);
            }
        }
        else if (PVPMatchUIDataMgr.Instance.IsArmsBalPVP)
        {
            for (int i = 0; i < PVPMatchUIDataMgr.Instance.SelectArmsList.Count; i++)
            {
                s_ArmsCurrentList.Add(PVPMatchUIDataMgr.Instance.SelectArmsList[i]);
            }

            // In PVP mode the race comes from the first pick's unit type. An empty selection or a
            // failed lookup raises an exception that is caught, leaving unitType at -1; in that
            // case no race list is filled. Otherwise only the matching race list receives the
            // picks.
            int unitType = -1;
            try
            {
                unitType = Logic.StaticData.KUnitTableInfo.Get(s_ArmsCurrentList[0]).iUnitType;
            }
            catch (Exception)
            {
            }
            
            if (unitType == 1)
            {
                for (int i = 0; i < PVPMatchUIDataMgr.Instance.SelectArmsList.Count; i++)
                {
                    s_ArmsCurrentHuman.Add(PVPMatchUIDataMgr.Instance.SelectArmsList[i]);
                }
            }
            else if (unitType == 2)
            {
                for (int i = 0; i < PVPMatchUIDataMgr.Instance.SelectArmsList.Count; i++)
                {
                    s_ArmsCurrentAnimal.Add(PVPMatchUIDataMgr.Instance.SelectArmsList[i]);
                }
            }
            else if (unitType == 3)
            {
                for (int i = 0; i < PVPMatchUIDataMgr.Instance.SelectArmsList.Count; i++)
                {
                    s_ArmsCurrentMonster.Add(PVPMatchUIDataMgr.Instance.SelectArmsList[i]);
                }
            }
        }
        else
        {
            // General mode copies the combined list and each race's list from ArmsDataMgr one to
            // one.
            for (int i = 0; i < ArmsDataMgr.Instance.SelectArmsList.Count; i++)
            {
                s_ArmsCurrentList.Add(ArmsDataMgr.Instance.SelectArmsList[i]);
            }
            for (int i = 0; i < ArmsDataMgr.Instance.SelectHumanList.Count; i++)
            {
                s_ArmsCurrentHuman.Add(ArmsDataMgr.Instance.SelectHumanList[i]);
            }
            for (int i = 0; i < ArmsDataMgr.Instance.SelectAnimalList.Count; i++)
            {
                s_ArmsCurrentAnimal.Add(ArmsDataMgr.Instance.SelectAnimalList[i]);
            }
            for (int i = 0; i < ArmsDataMgr.Instance.SelectMonsterList.Count; i++)
            {
                s_ArmsCurrentMonster.Add(ArmsDataMgr.Instance.SelectMonsterList[i]);
            }
        }

    }

    private void ChangeCurrentIntoList(List<int> temp)
    {
        // Replaces the combined picks with a copy of temp. Later edits to s_ArmsCurrentList
        // therefore do not reach the per-race list passed in.
        s_ArmsCurrentList.Clear();

        for (int i = 0; i < temp.Count; i++)
        {
            s_ArmsCurrentList.Add(temp[i]);
        }
    }

    public void ResetCardsInto(string type)
    {
        // Loads one race's saved picks into s_ArmsCurrentList. An unknown type string keeps the
        // current picks, but the slots are still redrawn.
        switch (type)
        { 
            case "Human":
                ChangeCurrentIntoList(s_ArmsCurrentHuman);
                break;
            case "Animal":
                ChangeCurrentIntoList(s_ArmsCurrentAnimal);
                break;
            case "Monster":
                ChangeCurrentIntoList(s_ArmsCurrentMonster);
                break;
            default:
                break;
        }
        
        ResetCard(s_ArmsCurrentList);
    }

    /// <summary>
    /// 重新设置选择的卡牌
    /// </summary>
    /// <param name="ArmsCurrentList">卡牌列表</param>
    public void ResetCard(List<int> ArmsCurrentList)
    {
        // Slots below NeedCardNum are unlocked and show the pick at the same index, or an empty
        // icon with id int.MaxValue when there is none. Slots from NeedCardNum upward are locked
        // and emptied. For example, NeedCardNum 2 with one pick shows that pick in slot 0, empties
        // slot 1 and locks slot 2.
        for (int i = 0; i < 3; i++)
        {
            if (i < ArmsDataMgr.Instance.NeedCardNum)
            {
                goCardsChoose[i].SetLock(false);
                if (i < ArmsCurrentList.Count)
                {
                    goCardsChoose[i].SetIcon(Logic.StaticData.KUnitTableInfo.Get(ArmsCurrentList[i]).sIcon);
                    SetChooseCardID(i, ArmsCurrentList[i]);
                }
                else
                {
                    goCardsChoose[i].SetIcon(string.Empty);
                    goCardsChoose[i].SetID(int.MaxValue);
                }//else
            }
            else
            {
                goCardsChoose[i].SetLock(true);
                goCardsChoose[i].SetIcon(string.Empty);
                goCardsChoose[i].SetID(int.MaxValue);
            }//else
        }//for

        ReSetStatPan();
    }


    /// <summary>
    /// 刷新卡牌列表
    /// </summary>
    public void RefreshCard()
    {
        // Reloads the active race's saved picks into the slots and rebuilds its grid. Unlike
        // OnChangeToggleCard, it leaves recommended lineups and effects untouched.
        switch (m_CurrentRoleType)
        {
            case ENUM_GENERAL_RACE.HUMAN:
                ResetCardsInto(human);
                SetCanChooseCard(s_HumanCardList);
                break;
            case ENUM_GENERAL_RACE.ANIMAL:
                ResetCardsInto(animal);
                SetCanChooseCard(s_AnimalCardList);
                break;
            case ENUM_GENERAL_RACE.MONATER:
                ResetCardsInto(monster);
                SetCanChooseCard(s_MonsterCardList);
                break;
        }
    }

    /// <summary>
    /// 刷新列表数据
    /// </summary>
    public void RefreshDataList()
    {
        // Rebuilds the active race's grid and redraws the slots from s_ArmsCurrentList as it
        // stands, without reloading the per-race list, so unsaved edits to the combined list stay
        // on screen.
        switch (m_CurrentRoleType)
        {
            case ENUM_GENERAL_RACE.HUMAN:
                SetCanChooseCard(s_HumanCardList);
                ResetCard(s_ArmsCurrentList);
                break;
            case ENUM_GENERAL_RACE.ANIMAL:
                SetCanChooseCard(s_AnimalCardList);
                ResetCard(s_ArmsCurrentList);
                break;
            case ENUM_GENERAL_RACE.MONATER:
                SetCanChooseCard(s_MonsterCardList);
                ResetCard(s_ArmsCurrentList);
                break;
        }
    }

    private void ExpeditionSetFirstToggleShow()
    {
        // Shows the saved picks, then opens the tab of the expedition's unlocked race. Every other
        // tab becomes a button that only shows the expedition tip.
        ResetCard(s_ArmsCurrentList);

        int race = -1;
        switch (ExpeditionMgr.Instance.Data.sUnlcokRace)
        {
            case "Human":
                InitCurrentBattleArray(human);
                SetCanChooseCard(s_HumanCardList);
                race = 1;
                UIToggleRace[race].startsActive = true;
                break;
            case "Animal":
                InitCurrentBattleArray(animal);
                SetCanChooseCard(s_AnimalCardList);
                race = 2;
                UIToggleRace[race].startsActive = true;
                break;
            case "Monster":
                InitCurrentBattleArray(monster);
                SetCanChooseCard(s_MonsterCardList);
                race = 3;
                UIToggleRace[race].startsActive = true;
                break;
        }

        // An unrecognised race string leaves race at -1, so all three tabs are disabled and no
        // grid is built.
        for (int i = 1; i < 4; i++)
        {
            if(race != i)
            {
                SetToggleState(UIToggleRace[i], false);
            }
        }
    }


    /// <summary>
    /// 默认选择一个非空的tag
    /// </summary>
    private void SetFirstToggleShow()
    {
        // Shows the saved picks and disables the tab of every race with too few cards before
        // choosing which tab starts active.
        ResetCard(s_ArmsCurrentList);

        InitToggleFirstState();

        //不显示第一个布阵，如果是出于布阵界面的话直接显示布的阵容
        if (s_ArmsCurrentList.Count > 0)
        {
            // The race comes from unit type 1, 2 or 3 of the first pick. Only the toggle's
            // startsActive is set here; m_CurrentRoleType is not changed.
            switch (Logic.StaticData.KUnitTableInfo.Get(s_ArmsCurrentList[0]).iUnitType)
            {
                case 1:
                    {
                        InitCurrentBattleArray(human);
                        SetCanChooseCard(s_HumanCardList);
                        UIToggleRace[1].startsActive = true;
                        break;
                    }
                case 2:
                    {
                        InitCurrentBattleArray(animal);
                        SetCanChooseCard(s_AnimalCardList);
                        UIToggleRace[2].startsActive = true;
                        break;
                    }
                case 3:
                    {
                        InitCurrentBattleArray(monster);
                        SetCanChooseCard(s_MonsterCardList);
                        UIToggleRace[3].startsActive = true;
                        break;
                    }
                default:
                    break;
            }
        }
        else
        {
            // With no saved picks, the first race holding at least NeedCardNum cards opens,
            // checked in the order human, animal, monster. Animal is the last resort if it has any
            // card at all; otherwise no tab or grid is set up.
            if (s_HumanCardList.Count >= ArmsDataMgr.Instance.NeedCardNum)
            {
                ResetCardsInto(human);
                InitCurrentBattleArray(human);
                SetCanChooseCard(s_HumanCardList);
                UIToggleRace[1].startsActive = true;
            }
            else if (s_AnimalCardList.Count >= ArmsDataMgr.Instance.NeedCardNum)
            {
                ResetCardsInto(animal);
                InitCurrentBattleArray(animal);
                SetCanChooseCard(s_AnimalCardList);
                UIToggleRace[2].startsActive = true;
            }
            else if (s_MonsterCardList.Count >= ArmsDataMgr.Instance.NeedCardNum)
            {
                ResetCardsInto(monster);
                InitCurrentBattleArray(monster);
                SetCanChooseCard(s_MonsterCardList);
                UIToggleRace[3].startsActive = true;
            }
            else if (s_AnimalCardList.Count > 0)
            {
                ResetCardsInto(animal);
                InitCurrentBattleArray(animal);
                SetCanChooseCard(s_AnimalCardList);
                UIToggleRace[2].startsActive = true;
            }
        }
    }

    /// <summary>
    /// 初始化第一个用于默认显示的toggle
    /// </summary>
    private void InitToggleFirstState()
    {
        // Each race with fewer than NeedCardNum selectable cards loses its toggle and shows the
        // coming-soon tip on click. For example, NeedCardNum 3 and two monster cards disables the
        // monster tab.
        if (s_HumanCardList.Count < ArmsDataMgr.Instance.NeedCardNum)
        {
            SetToggleState(UIToggleRace[1]);
        }

        if (s_AnimalCardList.Count < ArmsDataMgr.Instance.NeedCardNum)
        {
            SetToggleState(UIToggleRace[2]);
        }

        if (s_MonsterCardList.Count < ArmsDataMgr.Instance.NeedCardNum)
        {
            SetToggleState(UIToggleRace[3]);
        }
    }

    /// <summary>
    /// 点击相应的按钮出现相应的提示语。
    /// </summary>
    /// <param name="go"></param>
    private void ShowExpeditionTips(GameObject go)
    {
        TextTip.Instance.ShowTextTips("不是当日出战的远征种族！");
    }

    private void ShowSaveWorldTips(GameObject go)
    {
        TextTip.Instance.ShowTextTips("即将开放");
    }

    private void SetToggleState(UIToggle toggle, bool isSaveWorld = true)
    {
        // Turns a tab into a plain button by destroying its UIToggle. A click then shows the
        // coming-soon tip by default, or the expedition tip when isSaveWorld is false. The
        // selected marker is hidden and every button colour is set to black.
        GameObject.Destroy(toggle.gameObject.GetComponent<UIToggle>());
        if (isSaveWorld)
        {
            UIEventListener.Get(toggle.gameObject).onClick = ShowSaveWorldTips;
        }
        else
        {
            UIEventListener.Get(toggle.gameObject).onClick = ShowExpeditionTips;
        }

        toggle.transform.Find("selected").gameObject.SetActive(false);
        toggle.gameObject.GetComponent<UIButton>().defaultColor = new Color(0, 0, 0);
        toggle.gameObject.GetComponent<UIButton>().disabledColor = new Color(0, 0, 0);
        toggle.gameObject.GetComponent<UIButton>().hover = new Color(0, 0, 0);
        toggle.gameObject.GetComponent<UIButton>().pressed = new Color(0, 0, 0);
    }

    /// <summary>
    /// 给每个ToggleNpc设置可以选择的npc
    /// </summary>
    void SetCanChooseCard(List<int> CardList)
    {
        // Cards are filled index by index from the pool, and the template is cloned only when the
        // pool is shorter than the list.
        for (int i = 0; i < CardList.Count; i++)
        {
            Table.Unit cardArmTable = Logic.StaticData.KUnitTableInfo.Get(CardList[i]);


            // 创建Card卡牌
            if (ltCard.Count <= i)
            {
                GameObject goCard = ((GameObject)GameObject.Instantiate(m_CardTemplate));
                goCard.SetActive(true);
                ltCard.Add(goCard);
            }
            ltCard[i].SetActive(true);
            ltCard[i].name = "Card" + i;

            //分类布置
            if (cardArmTable.sUnitLocation == "Shooter")
            {
                ltCard[i].transform.SetParent(m_AttackGrid.transform);
            }
            else if (cardArmTable.sUnitLocation == "Tanker")
            {
                ltCard[i].transform.SetParent(m_TankGrid.transform);
            }
            else
            {
                ltCard[i].transform.SetParent(m_AssistorGird.transform);
            }

            ltCard[i].transform.localScale = Vector3.one;

            ltCard[i].GetComponent<CardArms>().Init();
            ltCard[i].GetComponent<CardArms>().SetCardInfoByID(CardList[i]);
            
            //判定是否已选择，若已选择则设置选择状态为真，以处理将两个相同卡牌布置于不同队伍情况
            if (s_ArmsCurrentList.Contains(CardList[i]))
            {
                ltCard[i].GetComponent<CardArms>().SetSelectBgVisible(true);
            }
            else
            {
                ltCard[i].GetComponent<CardArms>().SetSelectBgVisible(false);
            }

            // While choosing for an expedition, units listed as dead in the expedition data are
            // shown as dead.
            if (ClientMain.Instance.ETownState == TownState.TS_EXPEDION_CHOOSE && ExpeditionMgr.Instance.Data.ltDeadUnit.Contains((uint)CardList[i]))
            {
                ltCard[i].GetComponent<CardArms>().SetCardDead();

            }


        }

        //隐藏不用的卡牌
        for (int i = CardList.Count; i < ltCard.Count; i++)
        {
            // Pool entries past this race's count are hidden, not destroyed, so a later, longer
            // list can reuse them.
            ltCard[i].SetActive(false);
        }

        // Each grid's parent is switched off and back on, then every grid is repositioned to lay
        // out the reparented cards.
        m_AttackGrid.transform.parent.gameObject.SetActive(false);
        m_AttackGrid.transform.parent.gameObject.SetActive(true);

        m_TankGrid.transform.parent.gameObject.SetActive(false);
        m_TankGrid.transform.parent.gameObject.SetActive(true);

        m_AssistorGird.transform.parent.gameObject.SetActive(false);
        m_AssistorGird.transform.parent.gameObject.SetActive(true);

        m_AttackGrid.Reposition();
        m_TankGrid.Reposition();
        m_AssistorGird.Reposition();


    }

    private bool bNeedSaveSelectData()
    {
        // Any length difference between a working list and ArmsDataMgr's stored list counts as a
        // change.
        if (s_ArmsCurrentList.Count != ArmsDataMgr.Instance.SelectArmsList.Count ||
            s_ArmsCurrentHuman.Count != ArmsDataMgr.Instance.SelectHumanList.Count ||
            s_ArmsCurrentAnimal.Count != ArmsDataMgr.Instance.SelectAnimalList.Count ||
            s_ArmsCurrentMonster.Count != ArmsDataMgr.Instance.SelectMonsterList.Count)
        {
            return true;
        }

        // Lists are then compared index by index, so order counts: working [4,7] against stored
        // [7,4] returns true. False is returned only when all four list pairs match exactly.
        for (int i = 0; i < s_ArmsCurrentList.Count; i++)
        {
            if (s_ArmsCurrentList[i] == ArmsDataMgr.Instance.SelectArmsList[i])
            {
                continue;
            }
            return true;
        }

        for (int i = 0; i < s_ArmsCurrentHuman.Count; i++)
        {
            if (s_ArmsCurrentHuman[i] == ArmsDataMgr.Instance.SelectHumanList[i])
            {
                continue;
            }
            return true;
        }

        for (int i = 0; i < s_ArmsCurrentAnimal.Count; i++)
        {
            if (s_ArmsCurrentAnimal[i] == ArmsDataMgr.Instance.SelectAnimalList[i])
            {
                continue;
            }
            return true;
        }

        for (int i = 0; i < s_ArmsCurrentMonster.Count; i++)
        {
            if (s_ArmsCurrentMonster[i] == ArmsDataMgr.Instance.SelectMonsterList[i])
            {
                continue;
            }
            return true;
        }

        return false;
    }


    // 初始化卡牌阵列
    private void InitCardList()
    {
        // 获取排序完成的卡牌列表
        ArmsDataMgr.Instance.SortAllCard();

        // 选择第一个卡牌列表
        ChangeCurrentList();

        // 根据类型放置在对应的卡牌列表种
        for (int i = 0; i < ArmsDataMgr.Instance.UnLockData.Count; ++i)
        {
            // Each unlocked ID goes to its race list by unit type 1, 2 or 3; other types are
            // dropped. The lists are appended to, not cleared.
            switch (Logic.StaticData.KUnitTableInfo.Get(ArmsDataMgr.Instance.UnLockData[i]).iUnitType)
            {
                case 1:
                    s_HumanCardList.Add(ArmsDataMgr.Instance.UnLockData[i]);
                    break;
                case 2:
                    s_AnimalCardList.Add(ArmsDataMgr.Instance.UnLockData[i]);
                    break;
                case 3:
                    s_MonsterCardList.Add(ArmsDataMgr.Instance.UnLockData[i]);
                    break;
            }
        }
    }

    private void InitCurrentBattleArray(string type)
    {
        // Clears the previous lineups and the grid children under m_Root. It then keeps the
        // recommended IDs whose genre sUnitType equals the race key and clones one lineup entry
        // per kept ID.
        s_CurrentBattleList.Clear();
        battleInfo.Clear();
        arrayGrid.RemoveAllChild(m_Root.transform);

        for (int i = 0; i < ArmsDataMgr.Instance.RecommendData.Count; i++)
        {
            if (Logic.StaticData.KUnitGenreInfo.Get(ArmsDataMgr.Instance.RecommendData[i]).sUnitType == type)
            {
                s_CurrentBattleList.Add(ArmsDataMgr.Instance.RecommendData[i]);
            }
        }

        for (int i = 0; i < s_CurrentBattleList.Count; i++)
        {
            GameObject battle = (GameObject)GameObject.Instantiate(battleArrayTemp);
            battle.SetActive(true);
            battle.name = "battleArray" + i;
            battle.transform.parent = m_Root.transform;
            battle.transform.localScale = Vector3.one;
            BattleArray b = battle.GetComponent<BattleArray>();
            // A clone without a BattleArray component stays active under m_Root but is not added
            // to battleInfo or the grid.
            if (b != null)
            {
                b.Init(Logic.StaticData.KUnitGenreInfo.Get(s_CurrentBattleList[i]).iID);
                battleInfo.Add(b);
                arrayGrid.AddChild(battle.transform);
            }
        }
    }

    public void AddCurrentId(int index, int id)
    {
        // Inserts into the combined pick list only; the per-race list is untouched. An index
        // beyond Count throws.
        s_ArmsCurrentList.Insert(index, id);
    }

    public void SetArrayInfo(int id)
    {
        // Fills the info panel for a lineup id; showing the panel is left to SetTweenPosition.
        goInfo.GetComponent<ArrayInfo>().Init(id);

    }

    private void OnCloseBattleInfo(GameObject go)
    {
        // The panel is made active so that its reverse position and scale tweens, and the sign's,
        // can play.
        goInfo.SetActive(true);
        ResetPosition();
        TweenPosition tp = goInfo.GetComponent<TweenPosition>();
        if (tp != null)
        {
            tp.PlayReverse();
        }
        TweenScale s = goInfo.GetComponent<TweenScale>();
        if (s != null)
        {
            s.PlayReverse();
        }

    }
    
    private void InfoTweenFinish()
    {
        goInfo.SetActive(false);
    }



    /// <summary>
    /// 传递点击阵容坐标
    /// </summary>
    /// <param name="temp"></param>
    public void SetTweenPosition(Vector3 temp)
    {
        // The clicked world position is converted into the panel parent's local space and used as
        // the position tween's start. The panel therefore grows out from the clicked point while
        // its scale tween plays forward.
        goInfo.SetActive(true);
        SetSignPosition(temp);
        TweenPosition tp = goInfo.GetComponent<TweenPosition>();
        if (tp != null)
        {
            Vector3 temp2 = goInfo.transform.parent.InverseTransformPoint(temp);
            
            tp.from = temp2;
            tp.PlayForward();
            
        }
        TweenScale s = goInfo.GetComponent<TweenScale>();
        if (s != null)
        {
            s.PlayForward();
        }
    }

    public void SetSignPosition(Vector3 temp)
    {
    }


    private void ResetPosition()
    {
        // Reverses the sign marker's position and scale tweens, each only when that component is
        // present.
        TweenPosition tp = m_Sign.GetComponent<TweenPosition>();
        if (tp != null)
        {
            tp.PlayReverse();
        }
        TweenScale s = m_Sign.GetComponent<TweenScale>();
        if (s != null)
        {
            s.PlayReverse();
        }
        
    }

    #endregion

}
