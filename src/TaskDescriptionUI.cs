/*
 * Pre-battle level screen. It binds its widgets, then fills in the level name, the star
 * objectives, the rewards and the enemy card lineup for LevelDataMgr's current level from the
 * barrier table. Init must run before anything else, since every setter reads fields it fills;
 * Initialization runs Init and stops there if the level has no table row. In expedition choosing
 * mode the star objectives give way to one description, the sweep button and energy are hidden,
 * and the rewards follow ExpeditionMgr's level. A start click checks for full card slots and,
 * outside expeditions, the power cost before sending the start request; Breath releases a
 * half-second click lock.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Logic;
using Protocol;
using DG.Tweening;

public class TaskDescriptionUI:UIBase
{
    private UILabel m_GoldLabel;
    private UILabel m_ExpLabel;
    private UnityEngine.GameObject BtnClose;
    private List<TaskStarInfo> m_TaskStarList = new List<TaskStarInfo>();
    public GameObject Reawards;
    //默认可上阵五个兵种卡牌
    int iCanSelectNum = 5;
    private UILabel m_SpStart;
    private UISprite m_SpExit;

    private UILabel m_EnergyLabel;


    private UILabel m_LevelLabel;
    private UILabel m_TitleLabel;
    private UILabel m_GoldNum;

    public static string GetUIName_Impl() {
        return "TaskDescriptionUI";
    }

    /// <summary>
    /// Ignores its arguments and runs the full Initialization.
    /// </summary>
    public override void FirstInit(params object[] arg)
    {
        Initialization();

    }

    private GameObject robotInfo;
    private UILabel nameLabel;

    private GameObject robotCard;

    //卡牌数据队列
    List<RobotCard> spRobotCard = new List<RobotCard>();
    private UILabel m_HeroSkillName;
    private UILabel m_HeroSkillDes;
    private UISprite m_HeroSkillIcon;
    private UILabel m_MagicDes;
    private UILabel m_Number;

    private UIButton m_StartBtn;

    private GameObject m_kItemslot;
    private DropOutGrid m_DropOutGrid;

    protected override  void Init()
    {
        base.Init();

        // The UnitInfo screen's object serves as the template for enemy cards; it is hidden so
        // that only the clones are seen.
        kGrid = FindChild<UIGrid>("CardGrid");
        kObjTemp = UISystem.GetUI<UnitInfo>().gameObject;
        kObjTemp.SetActive(false);

        UnityEngine.GameObject btnExit = FindChild("exitBtn");

        UIEventListener.Get(btnExit).onClick = OnExitBtnClick;
        btnExit.GetComponent<UIButton>().ButtonSound = "UISound/BigButton";

        m_SpStart = FindChild<UILabel>("startNameBg");
        m_SpExit = FindChild<UISprite>("exitNameBg");

        m_EnergyLabel = FindChild<UILabel>("energyLabel");

        m_LevelLabel = FindChild<UILabel>("LbLevelName");

        m_GoldNum = FindChild<UILabel>("GoldNum");


        m_MopUpAllBtn = FindChild("MopUpAllBtn");

        // Three star rows, SpStar1 to SpStar3; SetTaskText and SetInfo index rows 0 to 2, so all
        // three must exist.
        for (int i = 0;i < 3;i++)
        {
            TaskStarInfo tempStar = FindChild<TaskStarInfo>("SpStar" + (i + 1));

            if (tempStar == null)
            {
                Log.Error("TaskStarInfo 这个脚本丢了");
            }
            tempStar.Init();
            m_TaskStarList.Add(tempStar);
        }


        m_GoldLabel = FindChild<UILabel>("GoldLabel");
        m_ExpLabel = FindChild<UILabel>("ExpLabel");


        m_TitleLabel = FindChild<UILabel>("TitleName");

        BtnClose = FindChild("BtnClose");

        //挂上声音播放
        if (BtnClose != null)
        {
            // Adds the close sound that CloseUI plays when the component is present.
            AudioUIPlay kStartAudioPlay = BtnClose.gameObject.AddComponent<AudioUIPlay>();
            kStartAudioPlay.AddClip("UISound/Close");

        }

        for (int i = 0; i < iCanSelectNum; i++)
        {
            RobotCard temp = FindChild<RobotCard>("robotCard" + i);
            temp.Init();
            spRobotCard.Add(temp);

            spRobotCard[i].gameObject.SetActive(false);

        }
        robotCard = FindChild("RobotCard");
        robotInfo = FindChild("robotInfo");
        nameLabel = FindChild<UILabel>("name");

        m_StartBtn = FindChild<UIButton>("startBtn");

        UIEventListener.Get(m_StartBtn.gameObject).onClick = StartGameClick;

        m_Number = FindChild<UILabel>("Number_LB");
        m_HeroSkillName = FindChild<UILabel>("HeroSkillName");
        m_HeroSkillDes = FindChild<UILabel>("HeroSkillDes");
        m_HeroSkillIcon = FindChild<UISprite>("HeroSkillIcon");
        m_MagicDes = FindChild<UILabel>("MagicDes");

        m_StartBtn.GetComponent<UIButton>().ButtonSound = "UISound/BigButton";

        // Adds the drop grid at runtime. The item slot template found below is hidden and handed
        // to SetDropGoodList as the thing to clone.
        m_DropOutGrid = FindChild("GoodShowGrid").AddComponent<DropOutGrid>();
        m_DropOutGrid.Initialization();
        
        m_kItemslot = UISystem.GetUI<ItemslotInfo>().gameObject;
        m_kItemslot.SetActive(false);

        m_TaskDescriptioninfo = FindChild("TaskDescriptioninfo");

        m_DescribeLabel = FindChild("DescribeLabel");

        // Opens the lineup screen and places it at (230, 15) at 0.9 scale, tied to this screen's
        // object.
        UISystem.ShowUI<SetUnitInfoUI>();

        UISystem.GetUI<SetUnitInfoUI>().Init(new Vector3(230.0f, 15.0f, 0.0f), new Vector3(0.9f, 0.9f, 0.9f),gameObject,SetUnitInfoUI.HandlerType.None);
    }

    private GameObject m_TaskDescriptioninfo;
    private GameObject m_DescribeLabel;
    /// <summary>
    /// Branches on town state. In expedition choosing mode the description comes from acStar1 of
    /// the expedition level, the rewards use the expedition level id, and the start label moves to
    /// its parent's origin. Otherwise the sweep button and the star objective rows are set up for
    /// the current level.
    /// </summary>
    void SetDescribeInfo()
    {
        if(Singleton<ClientMain>.Instance.ETownState == TownState.TS_EXPEDION_CHOOSE)
        {
            m_TaskDescriptioninfo.SetActive(false);
            m_DescribeLabel.SetActive(true);

            m_DescribeLabel.GetComponent<UILabel>().text = StaticData.KBarrierTableInfo.Get(Singleton<ExpeditionMgr>.Instance.UCurrentLevelMapID).acStar1;

            SetMopUpBtn(false);

            SetReaward(Singleton<ExpeditionMgr>.Instance.UCurrentLevelMapID);

            SetEnergyVisible(false);

            m_SpStart.gameObject.transform.localPosition = Vector3.zero;
        }else
        {
            SetMopUpBtn(true);
            ShowArmsTaskInfo();
        }


    }

    private GameObject m_MopUpAllBtn;
    /// <summary>
    /// Showing the button initialises it with the current level id and that level's power cost from
    /// the table; hiding it also moves the start button to (0, -288).
    /// </summary>
    private void SetMopUpBtn(bool bShow = false)
    {
        if (bShow)
        {
            m_MopUpAllBtn.SetActive(true);

            m_MopUpAllBtn.GetComponent<MopUpButton>().Initialization((uint)Singleton<LevelDataMgr>.Instance.ICurLevelID, StaticData.KBarrierTableInfo.Get((uint)Singleton<LevelDataMgr>.Instance.ICurLevelID).iPower);
        }else
        {
            m_MopUpAllBtn.SetActive(false);
            //把duel按钮的位置再调下吧
            m_StartBtn.transform.localPosition = new Vector3(0, -288, 0);
        }
    }

    void SetLeftBtnVisible(bool bShow)
    {
        if (m_SpStart != null)
        {
            m_SpStart.gameObject.transform.parent.gameObject.SetActive(bShow);
        }
    }

    void SetRightBtnVisible(bool bShow)
    {
        if (m_SpExit != null)
        {
            m_SpExit.gameObject.transform.parent.gameObject.SetActive(bShow);
        }
    }

    void SetRightSpriteName(string name)
    {
        if (m_SpExit != null)
        {
            m_SpExit.spriteName = name;
        }
    }

    void SetEnergy(string text)
    {
        if (m_EnergyLabel != null)
        {
            m_EnergyLabel.text = text;
        }
    }

    void SetEnergyVisible(bool bShow)
    {
        if (m_EnergyLabel != null)
        {
            m_EnergyLabel.transform.parent.gameObject.SetActive(bShow);
        }
    }

    void SetLevelName(string text)
    {
        if (m_LevelLabel != null)
        {
            m_LevelLabel.text = text;
        }
    }

    /// <summary>
    /// Stops after Init if the level has no table row, leaving no level data or cards shown.
    /// SetDescribeInfo runs before SetInfo(uLevelID), so the progress texts from SetInfo overwrite
    /// the plain objective texts that SetTaskText writes.
    /// </summary>
    public override void Initialization()
    {
        Init();
        UInt32 uLevelID = (UInt32)Singleton<LevelDataMgr>.Instance.ICurLevelID;

        if (StaticData.KBarrierTableInfo.Get(uLevelID) == null)
        {
            return;
        }

        SetLevelName(StaticData.KBarrierTableInfo.Get(uLevelID).sMapName);

        SetDescribeInfo();
        SetInfo(uLevelID);
        InitRobotCard();

        LevelEventMgr.ShowPeiBingWnd();
    }

    void ShowArmsTaskInfo()
    {
        SetStarInfo();
        SetInfo();
        UInt32 uLevelID = (UInt32)Singleton<LevelDataMgr>.Instance.ICurLevelID;
        // The stored value is a bit mask in which bit i lights star row i: 5 (binary 101) lights
        // rows 1 and 3 and dims row 2. Without a stored record, every row counted by the progress
        // array is dimmed.
        if (Singleton<LevelDataMgr>.Instance.GetBarrierStar().ContainsKey(uLevelID))
        {
            int num = Singleton<LevelDataMgr>.Instance.GetBarrierStar()[uLevelID];
            for (int i = 0; i < m_TaskStarList.Count; i++)
            {
                if ((num & (1 << i)) != 0)
                {
                    m_TaskStarList[i].SetStarAlpha(1);
                }
                else
                {
                    m_TaskStarList[i].SetStarAlpha(0);
                }
            }
        }
        else
        {
            // The progress array has two columns per star, so Length / 2 is its row count: a [3,2]
            // array has Length 6, giving 3 rows.
            for (int i = 0; i < Singleton<LevelDataMgr>.Instance.ArrCurentGameStar.Length / 2; i++)
            {
                m_TaskStarList[i].SetStarAlpha(0);
            }
        }
        SetTaskText();

        m_EnergyLabel.text = StaticData.KBarrierTableInfo.Get(uLevelID).iPower.ToString();

        //显示上阵掉落及奖励
        SetReaward(uLevelID);
    }


    /// <summary>
    /// Clears all units and shows a "not open yet" tip; the screen stays open.
    /// </summary>
    void OnExitBtnClick(GameObject go)
    {
        Logic.GeUnitMgr.Instance.ClearAllUnit();

        TextTip.Instance.ShowTextTips("功能暂未开放");
    }

    private void SetInfo()
    {

        int iLevelID = Singleton<LevelDataMgr>.Instance.ICurLevelID;
        m_LevelLabel.text = StaticData.KBarrierTableInfo.Get((UInt32)iLevelID).sMapName;

        SetTaskText();
    }

    private void SetTaskText()
    {
        m_TaskStarList[0].SetTaskText(StaticData.KBarrierTableInfo.Get((UInt32)Singleton<LevelDataMgr>.Instance.ICurLevelID).acStar1);
        m_TaskStarList[1].SetTaskText(StaticData.KBarrierTableInfo.Get((UInt32)Singleton<LevelDataMgr>.Instance.ICurLevelID).acStar2);
        m_TaskStarList[2].SetTaskText(StaticData.KBarrierTableInfo.Get((UInt32)Singleton<LevelDataMgr>.Instance.ICurLevelID).acStar3);
    }

    /// <summary>
    /// A row whose column 0 is -1 counts as met and shows a fully opaque star; any other value
    /// hides the star.
    /// </summary>
    public void SetStarInfo()
    {
        for (int i = 0; i < Singleton<LevelDataMgr>.Instance.ArrCurentGameStar.Length / 2; i++)
        {
            if (Singleton<LevelDataMgr>.Instance.ArrCurentGameStar[i, 0] == -1)
            {
                m_TaskStarList[i].SetStarAlpha(1);
            }
            else
            {
                m_TaskStarList[i].SetStarAlpha(0);
            }
        }
    }

    /// <summary>
    /// Per star row, column 1 is the target, and -1 there means no counter, so the plain text is
    /// shown. Column 0 is the current progress, and -1 there means met, so the target is shown as
    /// progress. Row (3, 5) gives "text(3 / 5)", row (-1, 5) gives "text(5 / 5)", and row (x, -1)
    /// gives just "text".
    /// </summary>
    void SetInfo(UInt32 iCurrentLevel)
    {
        int iCurrent1 = 0;
        int iCurrent2 = 0;
        int iCurrent3 = 0;

        string star1 = string.Empty;
        string star2 = string.Empty;
        string star3 = string.Empty;

        iCurrent1 = Singleton<LevelDataMgr>.Instance.ArrCurentGameStar[0, 0] == -1 ?
        Singleton<LevelDataMgr>.Instance.ArrCurentGameStar[0, 1] : Singleton<LevelDataMgr>.Instance.ArrCurentGameStar[0, 0];

        iCurrent2 = Singleton<LevelDataMgr>.Instance.ArrCurentGameStar[1, 0] == -1 ?
        Singleton<LevelDataMgr>.Instance.ArrCurentGameStar[1, 1] : Singleton<LevelDataMgr>.Instance.ArrCurentGameStar[1, 0];

        iCurrent3 = Singleton<LevelDataMgr>.Instance.ArrCurentGameStar[2, 0] == -1 ?
        Singleton<LevelDataMgr>.Instance.ArrCurentGameStar[2, 1] : Singleton<LevelDataMgr>.Instance.ArrCurentGameStar[2, 0];

        star1 = Singleton<LevelDataMgr>.Instance.ArrCurentGameStar[0, 1] == -1 ? StaticData.KBarrierTableInfo.Get(iCurrentLevel).acStar1 :
            (StaticData.KBarrierTableInfo.Get(iCurrentLevel).acStar1 + "(" + iCurrent1 + " / " + Singleton<LevelDataMgr>.Instance.ArrCurentGameStar[0, 1] + ")");

        star2 = Singleton<LevelDataMgr>.Instance.ArrCurentGameStar[1, 1] == -1 ? StaticData.KBarrierTableInfo.Get(iCurrentLevel).acStar2 :
            (StaticData.KBarrierTableInfo.Get(iCurrentLevel).acStar2 + "(" + iCurrent2 + " / " + Singleton<LevelDataMgr>.Instance.ArrCurentGameStar[1, 1] + ")");

        star3 = Singleton<LevelDataMgr>.Instance.ArrCurentGameStar[2, 1] == -1 ? StaticData.KBarrierTableInfo.Get(iCurrentLevel).acStar3 :
            (StaticData.KBarrierTableInfo.Get(iCurrentLevel).acStar3 + "(" + iCurrent3 + " / " + Singleton<LevelDataMgr>.Instance.ArrCurentGameStar[2, 1] + ")");

        m_TaskStarList[0].SetTaskText(star1);
        m_TaskStarList[1].SetTaskText(star2);
        m_TaskStarList[2].SetTaskText(star3);
    }

    /// <summary>
    /// 显示上阵掉落及奖励
    /// </summary>
    void SetReaward(uint uLevelID)
    {
        // The success check always uses LevelDataMgr's current level, while the amounts come from
        // uLevelID. Before the level is passed, the first-clear gold, exp and drop library are
        // shown; after it, the bonus amounts and the regular drop library.
        if (!Singleton<LevelDataMgr>.Instance.GetLevelSuccess((UInt32)Singleton<LevelDataMgr>.Instance.ICurLevelID))
        {
            m_GoldLabel.text = "+ " + StaticData.KBarrierTableInfo.Get(uLevelID).iFirstRewardGold;
            m_ExpLabel.text = "+ " + StaticData.KBarrierTableInfo.Get(uLevelID).iFirstRewardExp;
            m_DropOutGrid.SetDropGoodList(StaticData.KBarrierTableInfo.Get(uLevelID).uFirstDropRandlib, m_kItemslot);
        }
        else
        {
            m_GoldLabel.text = "+ " + StaticData.KBarrierTableInfo.Get(uLevelID).iBonusRewardGold;
            m_ExpLabel.text = "+ " + StaticData.KBarrierTableInfo.Get(uLevelID).iBonusRewardExp;
            m_DropOutGrid.SetDropGoodList(StaticData.KBarrierTableInfo.Get(uLevelID).uDropRandlib, m_kItemslot);

        }
    }

    /// <summary>
    /// Plays the close sound when present, then destroys this screen, resumes GeMain and sets the
    /// camera drag pause state. CloseByClickBg does the same without the sound.
    /// </summary>
    public void CloseUI()
    {
        //播放音效
        if (BtnClose.GetComponent<AudioUIPlay>() != null)
        {
            BtnClose.GetComponent<AudioUIPlay>().Play();
        }
        UISystem.DestroyUI<TaskDescriptionUI>();
        GeMain.Instance.Continue();
        CameraControlMgr.Instance.SetDragState(CameraControlMgr.MapDragType.DRAG_PAUSE, true);
    }

    public void CloseByClickBg(GameObject go)
    {
        UISystem.DestroyUI<TaskDescriptionUI>();
        GeMain.Instance.Continue();
        CameraControlMgr.Instance.SetDragState(CameraControlMgr.MapDragType.DRAG_PAUSE, true);
    }
    /// <summary>
    /// m_RobotCardID holds the table's five enemy card ids, zeros included; temp keeps only the
    /// non-zero ones and is also handed to ArmsDataMgr. Both are cleared on each call.
    /// </summary>
    List<int> m_RobotCardID = new List<int>();
    List<int> temp = new List<int>();

    void InitRobotCard()
    {
        m_RobotCardID.Clear();
        temp.Clear();

        int iLevelID = Singleton<LevelDataMgr>.Instance.ICurLevelID;

        m_Number.text = StaticData.KBarrierTableInfo.Get((UInt32)iLevelID).sEnemyNum;
        m_RobotCardID.Add(StaticData.KBarrierTableInfo.Get((UInt32)iLevelID).uEnemyCard1);
        m_RobotCardID.Add(StaticData.KBarrierTableInfo.Get((UInt32)iLevelID).uEnemyCard2);
        m_RobotCardID.Add(StaticData.KBarrierTableInfo.Get((UInt32)iLevelID).uEnemyCard3);
        m_RobotCardID.Add(StaticData.KBarrierTableInfo.Get((UInt32)iLevelID).uEnemyCard4);
        m_RobotCardID.Add(StaticData.KBarrierTableInfo.Get((UInt32)iLevelID).uEnemyCard5);

        for (int i = 0; i < m_RobotCardID.Count; i++)
        {
            if (m_RobotCardID[i] != 0)
                temp.Add(m_RobotCardID[i]);

        }
        Singleton<ArmsDataMgr>.Instance.SetPveEnemyCardInfo(temp);
        //抽取生成5张卡片
        if (temp.Count <= 5)
        {
            // Each non-zero id gets a cloned card in CardGrid. The five robotCardN placeholders
            // stay hidden, both for used and for unused slots.
            for (int i = 0; i < temp.Count; i++)
            {
                //实例化甲兵卡牌
                InstObj(temp[i]);
                spRobotCard[i].gameObject.SetActive(false);
            }

            //设置剩下的不可用
            for (int i = temp.Count; i < m_RobotCardID.Count; i++)
            {
                spRobotCard[i].gameObject.SetActive(false);
            }
        }


    }
    //实例物体
    void InstObj(int iUnitID)
    {
        // The clone goes under CardGrid at position zero and scale one, named "Card". The grid is
        // repositioned after each addition, so cards are laid out in the order they are added.
        GameObject obj = Instantiate(kObjTemp) as GameObject;

        if (null == obj)
        {
            Log.Debug("有问题！！");
        }

        obj.transform.parent = kGrid.gameObject.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;

        obj.name = "Card";

        kGrid.Reposition();

        obj.SetActive(true);

        UnitInfo unitInfo = obj.GetComponent<UnitInfo>();

        unitInfo.Initialization();
        unitInfo.SetUnitAttribute(iUnitID, 2);
    }

    UIGrid kGrid = null;
    GameObject kObjTemp;
    UnitInfo kUnitInfo;
    Enum_GoodType m_GoodType;

    /// <summary>
    /// Places the tooltip 80 to the left of and 50 above pos: pos (200, 100) gives (120, 150).
    /// </summary>
    public void SetRobotInfoTips(Vector3 pos, string name)
    {
        Vector3 cameraLocalPos = pos;

        robotInfo.transform.localPosition = new Vector3(cameraLocalPos.x - 80, cameraLocalPos.y + 50, 0);

        nameLabel.text = name;

    }

    public void SetRobotInfoVisiable(bool bShow)
    {
        robotInfo.SetActive(bShow);
    }

    private void ShowMagicInto(GameObject go)
    {
        // The town gate is checked only when the town screen exists; otherwise the magic page
        // opens directly.
        if (UISystem.IsUIExist<TownUI>())
        {
            if (!UISystem.GetUI<TownUI>().CheckCanGoToUI("ToMagic"))
                return;
        }

        UISystem.ShowUI<MagicPageUI>();
    }

    public void PlayerPowerIsNotEnough()
    {
        UISystem.ShowUI<PlayerPowerInfoUI>();
    }
    private bool bStartGame;
    private float fTime;

    private void StartGameClick(GameObject go)
    {
        // The lock is set before any check, so a click that fails validation also blocks further
        // clicks until Breath releases it. PVP type is set to 1v1 on every path past this point.
        if (bStartGame)
            return;

        #region 新手引导10 -- 戳头像界面开始对战，关卡引导最后一步( 相机会发生角度变化，全屏遮盖挡不住像素部分，所以放在这里结束！)
        if (Singleton<LevelDataMgr>.Instance.ICurLevelID == 104 && GuideManager.Instance.IsInGuideProcess())
        {
            UpdateUI.Instance.bLevelUpReward = true;
        }
        #endregion

        bStartGame = true;
        Singleton<LevelDataMgr>.Instance.PVPType = LevelDataMgr.PVPTYPE.PVPST_1V1;


        if (Singleton<ClientMain>.Instance.ETownState == TownState.TS_EXPEDION_CHOOSE)
        {

            if (Singleton<ExpeditionMgr>.Instance.IsCardFull())
            {
                Singleton<ClientMain>.Instance.SendSartGame();
            }else
            {
                TextTip.Instance.ShowTextTips("有空的槽位，请配满上阵兵种");

                UISystem.GetUI<SetUnitInfoUI>().ShowBarrackSgin(true);
            }
        }else
        {
            if (Singleton<ArmsDataMgr>.Instance.IsCardFull())
            {
                int iPower = 0;

                // The cost comes from LevelChooseUI's chosen map, so that screen must exist. The
                // game starts only when the cost is at most the current power: cost 6 with power 6
                // starts, power 5 opens the power screen.
                iPower = StaticData.KBarrierTableInfo.Get((UInt32)UISystem.GetUI<LevelChooseUI>().iChooseMapID).iPower;

                if (iPower <= Singleton<CharacterDataMgr>.Instance.GetPower())
                {
                    //直接对战//发送PVE对战
                    Singleton<ClientMain>.Instance.SendSartGame();

                    //事件派发器 －－》 进入游戏
                   LevelEventMgr.EnterGame();
                }
                else
                {
                    PlayerPowerIsNotEnough();
                }
            }else
            {
                TextTip.Instance.ShowTextTips("有空的槽位，请配满上阵兵种");

                UISystem.GetUI<SetUnitInfoUI>().ShowBarrackSgin(true);
            }
 
        }
    }

    /// <summary>
    /// Adds frame time while under 0.5 seconds; the first Breath at or past 0.5 resets the timer
    /// and clears the lock, so a click stays blocked for at least half a second plus one frame.
    /// </summary>
    public override void Breath()
    {
        base.Breath();

        if(bStartGame)
        {
            if (fTime < 0.5f)
            {
                fTime += Time.deltaTime;
            }else
            {
                fTime = 0;
                bStartGame = false;
            }
        }


    }

    public override void Show()
    {
        // The background blur is applied before the base show runs.
        ShowBlur();

        base.Show();
    }
}
