/*
 * Drives the barracks screen. It splits the unit ids from ArmsDataMgr's sorted ArmsTable into
 * human, animal and monster lists and fills three grids with cloned BarracksCard objects for the
 * chosen list: shooter, tanker and everything else. It switches between that card view and a
 * ChooseArmInfoUI detail panel for one unit. FirstInit runs Initialization, which calls Init to
 * look up children and wire buttons, then builds the lists, opens the animal list and subscribes
 * to guide and unlock events that OnDestroy removes. CenterControl reads the page state kept on
 * the DragControl through IsCanMove, IsFirstPage and IsFinalPage.
 */
using UnityEngine;
using System.Collections.Generic;

public class BarracksUI : UIBase
{ 
    /// <summary>
    /// Paging control for the card area. SetDragPageNum sets its iMaxPage, and every list switch
    /// through SetBarrackUnit puts iCurrPage back to 1.
    /// </summary>
    DragControl m_ArmsCenter;
    public DragControl ArmsCenter { get { return m_ArmsCenter; } }

    ChooseArmInfoUI m_ChooseArmInfoUI;
    public ChooseArmInfoUI ChooseArmInfoUI { get { return m_ChooseArmInfoUI; } }

    UIScrollView scroll;
    public UIScrollView Scroll { get { return scroll; } }

    GameObject m_CenterControl;
    TweenPosition[] m_BackBtnTween;
    /// <summary>
    /// Cards per drag page. SetDragPageNum divides the list size by this value.
    /// </summary>
    const int s_MaxPerPage = 8;
    const int s_MaxPerRow = 4;

    UILabel m_PlayerGold;
    UILabel m_Diamond;

    /// <summary>
    /// Set true by SetBtnBoxColliderUnAble and cleared by SetBtnBoxColliderEnable, DragFinsh and
    /// SetBarrackUnit.
    /// </summary>
    bool bStartDrag;

    GameObject m_CloseBtn;
    UIButton m_HumanToggleBtn;
    UIButton m_AnimalToggleBtn;
    UIButton m_MonaterToggleBtn;
    UIButton m_SuperUnitToggleBtn;
    GameObject m_UnitCardTemp;

    UIGrid m_GridTanker;
    UIGrid m_GridShooter;
    UIGrid m_GridAssistor;

    /// <summary>
    /// Written by UnLockUnit and ShowUnitInfoByID. The toggle handlers leave it unchanged.
    /// </summary>
    ENUM_GENERAL_RACE m_CurrentRoleType = ENUM_GENERAL_RACE.HUMAN;

    GameObject m_zhenying_huang_001;
    GameObject m_zhenying_bai_001;
    GameObject m_zhenying_zi_001;
    GameObject m_zhenying_cheng_001;
    /// <summary>
    /// Four marker objects named Sign0 to Sign3, found and hidden in Init. SetSign and SetEffect
    /// keep at most one of them active.
    /// </summary>
    GameObject[] Sign = new GameObject[4];
    GameObject m_BarrackRoot;

    GameObject m_AnimalHint;
    GameObject m_HumanHint;
    GameObject m_MonaterHint;

    /// <summary>
    /// Scroll view position captured in Init, before any drag, so that DragFinsh has a fixed origin
    /// for its distance.
    /// </summary>
    Vector3 m_StartScrowllViewPos = new Vector3();
    /// <summary>
    /// Snapshot of the scroll position taken after the first list loads and again in
    /// SetBtnBoxColliderEnable. CenterControl springs the scroll view 800 units to either side of
    /// it.
    /// </summary>
    public Vector3 Trans = new Vector3();

    /// <summary>
    /// Unit ids for each race, rebuilt in Initialization in ArmsTable order. Ids whose unit type is
    /// none of the three races go into no list.
    /// </summary>
    List<int> s_HumanCardList = new List<int>();
    List<int> s_AnimalCardList = new List<int>();
    List<int> s_MonsterCardList = new List<int>();

    GameObject m_RaceLockLabel;
    /// <summary>
    /// Fires the close event and plays the back button tweens. It then destroys this UI and, if the
    /// town UI still exists, shows it and the player panel again, undoing Show.
    /// </summary>
    private void CloseWindow(GameObject go)
    {
        BarrackEventMgr.CloseBingYingWnd();
        for (int i=0;i<m_BackBtnTween.Length;i++)
        {
            m_BackBtnTween[i].PlayForward();
        }
        UISystem.DestroyUI<BarracksUI>();

        if (UISystem.IsUIExist<TownUI>())
        { 
            UISystem.GetUI<TownUI>().Show();
            UISystem.GetUI<TownUI>().SetTownState(true);
            UISystem.GetUI<PlayerDateUI>().Show();
        }
    }

    /// <summary>
    /// Messenger handler for "UnLockUnit". It reloads the cards of the unit's race and then opens
    /// the detail panel on that unit. It leaves the sign and the page count as they are.
    /// </summary>
    void UnLockUnit(int unitId)
    {
        Table.Unit Tinfo = Logic.StaticData.KUnitTableInfo.Get(unitId);
        switch (Tinfo.iUnitType)
        {
            case((int)ENUM_GENERAL_RACE.HUMAN):
                {
                    m_CurrentRoleType = ENUM_GENERAL_RACE.HUMAN;
                    SetCard(s_HumanCardList);
                    break;
                }
            case ((int)ENUM_GENERAL_RACE.ANIMAL):
                {
                    m_CurrentRoleType = ENUM_GENERAL_RACE.ANIMAL;
                    SetCard(s_AnimalCardList);
                    break;
                }
            case ((int)ENUM_GENERAL_RACE.MONATER):
                {
                    m_CurrentRoleType = ENUM_GENERAL_RACE.MONATER;
                    SetCard(s_MonsterCardList);
                    break;
                }
        }
        SetUnitDescVisible(true);
        SetID(unitId);
    }


    /// <summary>
    /// Removes the subscriptions made in Init and Initialization, so that no handler calls into
    /// this destroyed window.
    /// </summary>
    private void OnDestroy()
    {
        Messenger.RemoveListener<int>("UnLockUnit", UnLockUnit);
        DelegateM.kUpdatePlayerInfoHandler -= UpdateGoldAndDiamond;
        Singleton<GameGuideSystemMgr>.Instance.kUpdateInfoHandler -= SetToggleHint;
        m_ChooseArmInfoUI.GoOnDestroy();
    }

    /// <summary>
    /// Hides the town UI, if present, and the player data panel while the barracks is open.
    /// CloseWindow shows them again.
    /// </summary>
    public override void Show()
    {
        base.Show(); 
        if (UISystem.IsUIExist<TownUI>())
        {
            UISystem.GetUI<TownUI>().Hide();
        }
        UISystem.GetUI<PlayerDateUI>().Hide();
    }

    public static string GetUIName_Impl()
    {
        return "BarrackUI_1";
    }

    public override void FirstInit(params object[] arg)
    {
        Initialization();
    }

    public override void Breath()
    {
        m_ChooseArmInfoUI.Breath();
    }

    /// <summary>
    /// Resolves every child reference by name and hooks up the toggle buttons. Every other method
    /// here depends on these fields, so this must run first. The detail panel starts hidden through
    /// SetUnitDescVisible(false).
    /// </summary>
    protected override void Init()
    {       

        m_UnitCardTemp = FindChild("BarracksCard");
        m_GridTanker = FindChild<UIGrid>("GridTanker");
        m_GridShooter = FindChild<UIGrid>("GridShooter");
        m_GridAssistor = FindChild<UIGrid>("GridAssistor");

        m_zhenying_huang_001 = FindChild("zhenying_huang_001");
        m_zhenying_bai_001 = FindChild("zhenying_bai_001");
        m_zhenying_zi_001 = FindChild("zhenying_zi_001");
        m_zhenying_cheng_001 = FindChild("zhenying_cheng_001");
        m_BarrackRoot = FindChild("BarrackRoot");
        m_BarrackRoot.SetActive(true);
        m_RaceLockLabel = FindChild("RaceLockLabel");
        m_RaceLockLabel.SetActive(false);
       
        m_ChooseArmInfoUI = FindChild<ChooseArmInfoUI>("UnitInfo");

        m_ChooseArmInfoUI.Initialization();

        GameObject BackBtn = FindChild("BarracksToMainUI_btn");
        if (BackBtn!=null)
        {
            m_BackBtnTween = BackBtn.GetComponents<TweenPosition>();
            BackBtn.GetComponent<UISprite>().ResetAndUpdateAnchors();
            BackBtn.GetComponent<UIButton>().ButtonSound = "UISound/BigButton";
        }

        m_ArmsCenter = FindChild<DragControl>("BarracksDragArea");

        m_CenterControl = FindChild("BarracksCards");
        m_CloseBtn = FindChild("CloseBtn");
        scroll = FindChild<UIScrollView>("scroll");
        m_StartScrowllViewPos = scroll.transform.localPosition;
        for (int i = 0; i < 4; i++)
        {
            Sign[i] = UISystem.FindChildInGameObject(gameObject, "Sign" + i);
            Sign[i].gameObject.SetActive(false);
        }
        m_HumanToggleBtn  = FindChild<UIButton>("HumanToggleBtn");
        m_AnimalToggleBtn = FindChild<UIButton>("AnimalToggleBtn");
        m_MonaterToggleBtn  = FindChild<UIButton>("MonaterToggleBtn");
        m_SuperUnitToggleBtn  = FindChild<UIButton>("SuperUnitToggleBtn");

        m_HumanToggleBtn.ButtonSound = "UISound/BigButton";
        m_AnimalToggleBtn.ButtonSound = "UISound/BigButton";
        m_SuperUnitToggleBtn.ButtonSound = "UISound/BigButton";
        m_MonaterToggleBtn.ButtonSound = "UISound/BigButton";

        UIEventListener.Get(m_HumanToggleBtn.gameObject).onClick = ClickHumanToggle;
        UIEventListener.Get(m_AnimalToggleBtn.gameObject).onClick = ClickAnimalToggle;
        UIEventListener.Get(m_MonaterToggleBtn.gameObject).onClick = ClickMonaterToggle;
        UIEventListener.Get(m_SuperUnitToggleBtn.gameObject).onClick = ClickSuperUnitToggle;
        m_ChooseArmInfoUI.gameObject.SetActive(false);

        m_PlayerGold = FindChild<UILabel>("Lb_PlayerGold");

        m_Diamond = FindChild<UILabel>("Lb_Diamond");

        m_AnimalHint = FindChild("AnimalHint");
        m_AnimalHint.SetActive(false);
        m_HumanHint = FindChild("HumanHint");
        m_HumanHint.SetActive(false);
        m_MonaterHint = FindChild("MonaterHint");
        m_MonaterHint.SetActive(false);

        // Keeps the gold and diamond labels current after their first fill in Initialization.
        DelegateM.kUpdatePlayerInfoHandler += UpdateGoldAndDiamond;
        SetUnitDescVisible(false);
    }


    /// <summary>
    /// Order matters. Init has to run before the labels and buttons are touched, and the race lists
    /// have to be filled before any toggle can load one.
    /// </summary>
    public override void Initialization()
    {
        Init();
        m_PlayerGold.text = Singleton<CharacterDataMgr>.Instance.GetGold().ToString();
        m_Diamond.text = Singleton<CharacterDataMgr>.Instance.GetDiamond().ToString();

        // Sorting before the split makes each race list follow the manager's card order.
        Singleton<ArmsDataMgr>.Instance.SortAllCard();
        s_HumanCardList.Clear();
        s_AnimalCardList.Clear();
        s_MonsterCardList.Clear();
        for (int i = 0; i < Singleton<ArmsDataMgr>.Instance.ArmsTable.Count; i++)
        {
            int iUnitType = Logic.StaticData.KUnitTableInfo.Get(Singleton<ArmsDataMgr>.Instance.ArmsTable[i]).iUnitType;
            switch (iUnitType)
            {
                case ((int)ENUM_GENERAL_RACE.HUMAN):
                    {
                        s_HumanCardList.Add(Singleton<ArmsDataMgr>.Instance.ArmsTable[i]);
                        break;
                    }
                case ((int)ENUM_GENERAL_RACE.ANIMAL):
                    {
                        s_AnimalCardList.Add(Singleton<ArmsDataMgr>.Instance.ArmsTable[i]);
                        break;
                    }
                case ((int)ENUM_GENERAL_RACE.MONATER):
                    {
                        s_MonsterCardList.Add(Singleton<ArmsDataMgr>.Instance.ArmsTable[i]);
                        break;
                    }
            }
        }
        // A race with no cards gets its toggle's collider disabled and its sprite tinted black, so
        // that toggle can't be clicked.
        if (s_HumanCardList.Count == 0)
        {
            m_HumanToggleBtn.GetComponent<BoxCollider>().enabled = false;
            m_HumanToggleBtn.GetComponent<UISprite>().color =new Color(0,0,0);
        }
        if (s_AnimalCardList.Count == 0)
        {
            m_AnimalToggleBtn.GetComponent<BoxCollider>().enabled = false;
            m_AnimalToggleBtn.GetComponent<UISprite>().color = new Color(0, 0, 0);
        }
        if (s_MonsterCardList.Count == 0)
        {
            m_MonaterToggleBtn.GetComponent<BoxCollider>().enabled = false;
            m_MonaterToggleBtn.GetComponent<UISprite>().color = new Color(0, 0, 0);
        }
        // The animal list opens first. The toggle handler ignores its argument, so null is passed.
        GameObject go = null ;
        ClickAnimalToggle(go);
        // Taken after the first list loads, so that Trans matches the scroll view's resting place.
        Trans = scroll.transform.localPosition;

        SetToggleHint();
        // Subscribed after the first SetToggleHint call so the hints are already correct. Both
        // subscriptions are removed in OnDestroy.
        Singleton<GameGuideSystemMgr>.Instance.kUpdateInfoHandler += SetToggleHint;
        Messenger.AddListener<int>("UnLockUnit", UnLockUnit);
    }
    /// <summary>
    /// The human and monster toggles show the race lock label, while the animal toggle hides it.
    /// Each toggle loads its list and moves the sign to index 0, 1 or 2.
    /// </summary>
    void ClickHumanToggle(GameObject go)
    {
        m_RaceLockLabel.SetActive(true);
        SetBarrackUnit(s_HumanCardList);
        SetSign(0);
    }

    void ClickAnimalToggle(GameObject go)
    {
        m_RaceLockLabel.SetActive(false);
        SetBarrackUnit(s_AnimalCardList);
        SetSign(1);
    }

    void ClickMonaterToggle(GameObject go)
    {
        m_RaceLockLabel.SetActive(true);
        SetBarrackUnit(s_MonsterCardList);
        SetSign(2);
    }

    /// <summary>
    /// Only shows a text tip. The cards, the sign and the page count stay as they are.
    /// </summary>
    void ClickSuperUnitToggle(GameObject go)
    {
        TextTip.Instance.ShowTextTips("功能暂未开放");
    }

    /// <summary>
    /// Rebuilds the cards, recomputes the page count and returns to page 1. It then fires both
    /// barrack click events, whichever list was passed.
    /// </summary>
    void SetBarrackUnit(List<int> UnitList)
    {
        int listCount =0;
        SetCard(UnitList);

        listCount = UnitList.Count;
        SetDragPageNum(listCount);
        m_ArmsCenter.iCurrPage = 1;

        bStartDrag = false;
        BarrackEventMgr.ClickTuTuBingUnit();
        BarrackEventMgr.ClickDogUnit();   // 点击狗兵兵种  
    }

    /// <summary>
    /// Derives the page from how far the scroll view sits from its start: page = floor(|abs(x) -
    /// startX| / 650) + 1. For example, with start x 0 and current x -1400 the distance is 1400,
    /// giving 2 + 1 = page 3.
    /// </summary>
    void DragFinsh()
    {
        float distance = Mathf.Abs(scroll.transform.localPosition.x);
        distance = Mathf.Abs(distance - m_StartScrowllViewPos.x);
        m_ArmsCenter.iCurrPage = (int)(distance / 650) + 1;
        bStartDrag = false;
    }

    void UpdateGoldAndDiamond()
    {
        m_PlayerGold.text = Singleton<CharacterDataMgr>.Instance.GetGold().ToString();
        m_Diamond.text = Singleton<CharacterDataMgr>.Instance.GetDiamond().ToString();
    }

    void SetBtnBoxColliderUnAble()
    {
        bStartDrag = true;
    }

    public void OnReset()
    {
    }

    void SetBtnBoxColliderEnable()
    {
        Trans = scroll.transform.localPosition;
        bStartDrag = false;
    }

    /// <summary>
    /// Each race's hint object is active exactly when the guide manager reports an unlocked unit of
    /// that race. This runs again on every kUpdateInfoHandler call.
    /// </summary>
    void SetToggleHint()
    {
        if (Singleton<GameGuideSystemMgr>.Instance.HasTypeUnitUnlock(ENUM_GENERAL_RACE.ANIMAL))
        {
            m_AnimalHint.SetActive(true);
        }
        else
        {
            m_AnimalHint.SetActive(false);
        }

        if (Singleton<GameGuideSystemMgr>.Instance.HasTypeUnitUnlock(ENUM_GENERAL_RACE.MONATER))
        {
            m_MonaterHint.SetActive(true);
        }
        else
        {
            m_MonaterHint.SetActive(false);
        }

        if (Singleton<GameGuideSystemMgr>.Instance.HasTypeUnitUnlock(ENUM_GENERAL_RACE.HUMAN))
        {
            m_HumanHint.SetActive(true);
        }
        else
        {
            m_HumanHint.SetActive(false);
        }
    }

    /// <summary>
    /// Empties the three grids and then clones the card template once per id. Location "Shooter"
    /// and location "Tanker" each have their own grid, and any other value, including null, goes to
    /// the assistor grid.
    /// </summary>
    void SetCard(List<int> temp)
    {
        // DestroyImmediate lowers childCount at once, which is what lets these while loops end.
        // Destroy only removes objects at the end of the frame, so the loop would spin forever.
        while(m_GridAssistor.transform.childCount>0)
        {
            DestroyImmediate(m_GridAssistor.transform.GetChild(0).gameObject);
        }
        while(m_GridTanker.transform.childCount>0)
        {
            DestroyImmediate(m_GridTanker.transform.GetChild(0).gameObject);
        }
        while(m_GridShooter.transform.childCount>0)
        {
            DestroyImmediate(m_GridShooter.transform.GetChild(0).gameObject);
        }

        // The template is active only while cloning so the copies start active. It is hidden again
        // at the end.
        m_UnitCardTemp.SetActive(true);

        for(int i=0;i<temp.Count;i++)
        {
            Table.Unit kUnitInfo = Logic.StaticData.KUnitTableInfo.Get(temp[i]);
            GameObject go = Instantiate(m_UnitCardTemp) as GameObject;
            // Names count across the whole list, not per grid, so one grid may hold Card0 and
            // Card3.
            go.gameObject.name = "Card" + i;

            if (kUnitInfo.sUnitLocation == "Shooter")
            {
                go.transform.parent = m_GridShooter.transform;
            }
            else if (kUnitInfo.sUnitLocation == "Tanker")
            {
                go.transform.parent = m_GridTanker.transform;
            }
            else
            {
                go.transform.parent = m_GridAssistor.transform;
            }
            
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = m_UnitCardTemp.transform.localScale;

            BarracksCard currCardScript = go.GetComponent<BarracksCard>();
            currCardScript.Init();
            currCardScript.CurrentID = temp[i];
            currCardScript.SetIcon(kUnitInfo.sIcon);
            currCardScript.SetCardSign(kUnitInfo.sUnitLocation);
            currCardScript.UpdateSuiPianInfo();

            currCardScript.SetFeatureHint();
            currCardScript.SetColor();
            // An unlocked card shows its level and the new-unit hint. A locked card shows its name
            // and money label and is disabled.
            if (Singleton<ArmsDataMgr>.Instance.IsUnitUnLock(temp[i]))
            {
                currCardScript.UnlockCard();

                currCardScript.ShowLVLabel();
                currCardScript.SetNewUnitHint();
            }
            else
            {
                currCardScript.LockCard();

                currCardScript.HideLVlabel();
                currCardScript.SetNameMoneyLabel();
                currCardScript.SetEnbale(false);
            }
        }
        // Scroll views are reset and grids repositioned only after every clone exists, so the
        // layout covers all cards.
        m_GridShooter.transform.parent.GetComponent<UIScrollView>().ResetPosition();
        m_GridAssistor.transform.parent.GetComponent<UIScrollView>().ResetPosition();
        m_GridTanker.transform.parent.GetComponent<UIScrollView>().ResetPosition();


        m_GridShooter.repositionNow = true;
        m_GridShooter.Reposition();
        m_GridAssistor.repositionNow = true;
        m_GridAssistor.Reposition();
        m_GridTanker.repositionNow = true;
        m_GridTanker.Reposition();


        m_UnitCardTemp.SetActive(false);
        // Turning the drag area off and on re-runs any OnDisable and OnEnable handlers it has,
        // against the new cards.
        m_ArmsCenter.gameObject.SetActive(false);
        m_ArmsCenter.gameObject.SetActive(true);

    }

    /// <summary>
    /// Ceiling division: 17 cards give 17 / 8 = 2 with remainder 1, so 3 pages. 16 cards give
    /// exactly 2, and an empty list gives 0.
    /// </summary>
    void SetDragPageNum(int listCount)
    {
        m_ArmsCenter.iMaxPage = listCount / s_MaxPerPage;
        if (listCount % s_MaxPerPage > 0)
            m_ArmsCenter.iMaxPage++;
        iMaxpage = m_ArmsCenter.iMaxPage;
    }

    private void ResetBounds()
    {
        scroll.InvalidateBounds();
        scroll.RestrictWithinBounds(true);
    }

    /// <summary>
    /// Copied from the drag page count in SetDragPageNum. IsFinalPage and IsCanMove compare
    /// iCurrPage against it.
    /// </summary>
    int iMaxpage = 0;
    /// <summary>
    /// True only when the current page is below iMaxpage and is not 1. With 3 pages, page 2 gives
    /// true while pages 1 and 3 give false. With 1 or 2 pages it is never true.
    /// </summary>
    public bool IsCanMove()
    {
        bool bFirst = false;

        if (m_ArmsCenter.iCurrPage >= iMaxpage)
        {
            bFirst = false;
        }
        else if (m_ArmsCenter.iCurrPage == 1)
        {
            bFirst = false;
        }
        else
        {
            bFirst = true;
        }

        return bFirst;
    }

    public bool IsFirstPage()
    {
        if (m_ArmsCenter.iCurrPage == 1)
            return true;
       
        return false;
    }

    public bool IsFinalPage()
    {
        // The check uses >=, so a page past the count, or a count of 0, also counts as final.
        if (m_ArmsCenter.iCurrPage >= iMaxpage)
            return true;
       
        return false;
    }

    /// <summary>
    /// The card container is active exactly when the detail panel is hidden.
    /// SecondUIOpen.OpenSecondUI runs on the panel on show and hide alike, but the feature event
    /// fires only on show.
    /// </summary>
    public void SetUnitDescVisible(bool bShow)
    {
        m_ChooseArmInfoUI.SetVisible(bShow);
        m_ChooseArmInfoUI.gameObject.AddComponent<SecondUIOpen>();
        m_ChooseArmInfoUI.gameObject.GetComponent<SecondUIOpen>().OpenSecondUI(m_ChooseArmInfoUI.gameObject, null);
        if (bShow)
        {
            BarrackEventMgr.ClickFeatureBtn();
        }
        m_CenterControl.gameObject.SetActive(!bShow);
    }

    /// <summary>
    /// Type 1 loads the human list, 2 the animal list and 3 the monster list. It returns false only
    /// for an id missing from the unit table. Other types skip the list switch but still open the
    /// detail panel.
    /// </summary>
    public bool ShowBarrckFromID(int id)
    {
        Table.Unit kUnitInfo = Logic.StaticData.KUnitTableInfo.Get(id);

        if (kUnitInfo == null)
        {  return false; }
        GameObject go = null;
        switch (kUnitInfo.iUnitType)
        {
            case (1):
                SetSign(0);
                ClickHumanToggle(go);
                break;
            case (2):
                ClickAnimalToggle(go);
                SetSign(1);
                break;
            case (3):
                ClickMonaterToggle(go);
                SetSign(2);
                break;
        }
        SetUnitDescVisible(true);
        SetID(id);
        return true;
    }

    /// <summary>
    /// Does the same race switch as ShowBarrckFromID but leaves the detail panel closed. An unknown
    /// id does nothing.
    /// </summary>
    public void ShowBarrackToggleFromID(int id)
    {
        Table.Unit kUnitInfo = Logic.StaticData.KUnitTableInfo.Get(id);

        if (kUnitInfo == null)
        { return; }
        GameObject go = null;
        switch (kUnitInfo.iUnitType)
        {
            case (1):
                SetSign(0);
                ClickHumanToggle(go);
                break;
            case (2):
                ClickAnimalToggle(go);
                SetSign(1);
                break;
            case (3):
                ClickMonaterToggle(go);
                SetSign(2);
                break;
        }
    }

    public void SetID(int unitID)
    {        
        // Acts only while the detail panel is active in the hierarchy, which is why every caller
        // here runs SetUnitDescVisible(true) just before it. The panel then gets the id, and the
        // race effects, signs and BarrackRoot are hidden.
        if (m_ChooseArmInfoUI != null && m_ChooseArmInfoUI.gameObject.activeInHierarchy)
        {
 	        m_ChooseArmInfoUI.SetUnitTypeID(unitID);
            SetEffect(false);
            SetOtherUI(false);
        }
    }

    public void ShowGetWay(uint id)
    {
        if (m_ChooseArmInfoUI != null)
        {
            m_ChooseArmInfoUI.ShowGetWay(id);
        }
    }

    public void SetOtherUI(bool bShow)
    {
        m_BarrackRoot.SetActive(bShow);
    }

    /// <summary>
    /// Shows or hides the four effect objects together. It hides every sign, then sets only the
    /// sign last picked by SetSign to bShow.
    /// </summary>
    public void SetEffect(bool bShow)
    {
        m_zhenying_huang_001.SetActive(bShow);
        m_zhenying_bai_001.SetActive(bShow);
        m_zhenying_zi_001.SetActive(bShow);
        m_zhenying_cheng_001.SetActive(bShow);
        for (int i = 0; i < 4; i++)
        {
            Sign[i].gameObject.SetActive(false);
        }
            Sign[iShowEffectIdex].gameObject.SetActive(bShow);
    }

    /// <summary>
    /// Sign index last picked by SetSign: 0 human, 1 animal, 2 monster. It starts at 1, matching
    /// the animal list that opens first.
    /// </summary>
    int iShowEffectIdex = 1;
    /// <summary>
    /// s must be 0 to 3. Any other value throws after all signs have already been hidden.
    /// </summary>
    void SetSign(int s)
    {
        iShowEffectIdex = s;
        for (int i = 0; i < 4; i++)
        {
            Sign[i].gameObject.SetActive(false);
        }
        Sign[s].gameObject.SetActive(true);
    }

    public void UnLockUnitFeature(int UnitID)
    {

        // The broadcast goes out only while the detail panel is active. Otherwise the call does
        // nothing.
        if (m_ChooseArmInfoUI != null && m_ChooseArmInfoUI.gameObject.activeInHierarchy)
        {
            Messenger.Broadcast<int>("UnLockUnitFeature",UnitID);
        }

    }

    // 显示军营英雄说明界面
    public bool  ShowUnitInfoByID(int ID)
    {
        
        bool bRe = false;
        Table.Unit kUnitInfo = Logic.StaticData.KUnitTableInfo.Get(ID);

        // The close button is wired to CloseWindow on every call, even when the id is unknown and
        // false is returned.
        UIEventListener.Get(m_CloseBtn).onClick = CloseWindow;
        if (kUnitInfo == null)
        {
            return bRe;
        }
        // Reloads the race's cards without touching the sign or the page count. It then refreshes
        // the drag list and opens the detail panel on the unit.
        switch (kUnitInfo.iUnitType)
        {
            case ((int)ENUM_GENERAL_RACE.HUMAN):
                {
                    m_CurrentRoleType = ENUM_GENERAL_RACE.HUMAN;
                    SetCard(s_HumanCardList);
                    break;
                }
            case ((int)ENUM_GENERAL_RACE.ANIMAL):
                {
                    m_CurrentRoleType = ENUM_GENERAL_RACE.ANIMAL;
                    SetCard(s_AnimalCardList);
                    break;
                }
            case ((int)ENUM_GENERAL_RACE.MONATER):
                {
                    m_CurrentRoleType = ENUM_GENERAL_RACE.MONATER;
                    SetCard(s_MonsterCardList);
                    break;
                }
        }
        m_ArmsCenter.RefreshShowList();
        SetUnitDescVisible(true);
        SetID(ID);
        return bRe = true;
        
    }
}
