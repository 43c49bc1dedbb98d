/*
 * Drives the PVE battle result screen. FirstInit runs Init, which caches child widgets and wires
 * click handlers, and Show then picks one of two flows. Until the guide demo is finished, Show
 * fills the drop grid and goes straight to the second (reward) part. After that, it shows the
 * first part two seconds later, playing the win or lose effect on the shared BattleResultActionUI
 * and revealing earned stars one at a time. Once the second part is up, Breath counts the gold and
 * experience labels up toward BattleResultMgr's totals on each tick.
 */
using System.Collections;
using System.Collections.Generic;
using Client;
using Logic;
using UnityEngine;

public class BattleResultUIPVE : UIBase
{
    /// <summary>
    /// Length of the gold and experience count-up, measured in the same units as
    /// GeTimer.Instance.GetDeltaTime, which is accumulated into cur0.
    /// </summary>
    private const float fDelayTime = 600;
        
        private GameObject loseUpdate;
        private GameObject Rewards;
        private GameObject m_kItemslot;
        /// <summary>
        /// Added as a component at runtime in Init, so it only exists after Init has run.
        /// </summary>
        private DropOutGrid m_DropOutGrid;
        private GameObject m_StartNextButton;
        private GameObject m_ReturnButton;
        private GameObject BeforeBg;
        private GameObject spPeace;
        private GameObject m_FirstShowPart;
        private GameObject m_SecondShowPart;
        private BattleResultActionUI goTopTween;
        private UILabel m_EnergyLabel;
        private UILabel m_SpStart;
        private GameObject AllButton;        
        private GameObject m_GetRewardBtn;
        private UIButton m_StatisticaldataBtn;
        private UILabel m_GoldLabel;
        private UILabel m_ExpLabel;
        private List<TaskStarInfo> m_TaskStarList = new List<TaskStarInfo>();        
        private List<rewardInfo> rewardList = new List<rewardInfo>();
        private GameObject m_ShowTemplate;
        public static bool PVEWinOrLose= false;
        /// <summary>
        /// Gate for SetReaward. It is set by ShowSecondPart, so the count-up in Breath does nothing
        /// before the second part is shown.
        /// </summary>
        private bool bShowSecondReward = false;
        /// <summary>
        /// Accumulated time for the reward count-up. Nothing shown here resets it.
        /// </summary>
        private float cur0= 0f;

        public static new string GetUIName_Impl()
        {
            return "BsttleResult/BattleResultPVE";
        }

        public override void FirstInit(params object[] arg)
        {
            Init();
        }

        protected override void Init()
        {
            base.Init();
            // The result effect widget belongs to a separate UI that the PVP screen also drives.
            // Its effect root is switched off here and switched back on only by PVEResultTween.
            goTopTween = UISystem.GetUI<BattleResultActionUI>();
            goTopTween.SetEffectRootActive(false);
            
            m_GoldLabel = FindChild<UILabel>("GoldLab");
            m_ExpLabel = FindChild<UILabel>("ExpLab");

            m_EnergyLabel = FindChild<UILabel>("energyLabel");
            AllButton = FindChild("bottomBtn");
            BeforeBg = FindChild("Before");
            loseUpdate = FindChild("lose_update");
            m_StartNextButton = FindChild("startBtn");
            m_StartNextButton.GetComponent<UIButton>().ButtonSound = "UISound/SmallButton";
            m_ReturnButton = FindChild("exitBtn");
            m_ReturnButton.GetComponent<UIButton>().ButtonSound = "UISound/SmallButton";
            m_StatisticaldataBtn = FindChild<UIButton>("StatisticaldataBtn");
            m_StatisticaldataBtn.ButtonSound = "UISound/SmallButton";
            UIEventListener.Get(m_StatisticaldataBtn.gameObject).onClick = OnClickShowStatisticaldata;
            spPeace = FindChild("SpritePace");
            m_SpStart = FindChild<UILabel>("startNameBg");

            UIEventListener.Get(m_ReturnButton).onClick = OnRightButton;
            UIEventListener.Get(m_StartNextButton).onClick = OnLeftButton;
            Rewards = FindChild("Reaward");
            loseUpdate.SetActive(false);
            UIEventListener.Get(BeforeBg).onClick = OnClickBg;
            // Star children are named from one, "SpStar1" to "SpStar3". Their list positions 0 to
            // 2 are what SetTaskText and SetStarShow index into.
            for (int i = 0; i < 3; i++)
            {
                TaskStarInfo temp = FindChild<TaskStarInfo>("SpStar" + (i + 1));
                if (temp == null)
                {
                    Log.Error("TaskStarInfo 这个脚本丢了");
                }
                temp.Init();
                m_TaskStarList.Add(temp);
            }
            // Reward children are named from zero, "GemReward0" to "GemReward4".
            for (int i = 0; i < 5; i++)
            {
                rewardInfo temp = FindChild<rewardInfo>("GemReward" + (i));
                if (temp == null)
                {
                    Log.Error("rewardInfo 这个脚本丢了");
                }
                temp.Init();
                rewardList.Add(temp);
            }
            //LoseButton
            GameObject ButtonTemp = FindChild("BtnClose");
            UIEventListener.Get(ButtonTemp).onClick = OnRightButton;
            ButtonTemp = FindChild("LoseHeroBtn");
            UIEventListener.Get(ButtonTemp).onClick = OnClickHeroBtn;
            ButtonTemp = FindChild("LoseMagicBtn");
            UIEventListener.Get(ButtonTemp).onClick = OnClickMagicBtn;

            ButtonTemp = FindChild("LoseBarrBtn");
            UIEventListener.Get(ButtonTemp).onClick = OnBarrackBtnClick; 

            ButtonTemp = FindChild("LoseScienceBtn");
            UIEventListener.Get(ButtonTemp).onClick = OnScienceBtnClick; 


            m_GetRewardBtn = FindChild("GetRewardBtn");
            UIEventListener.Get(m_GetRewardBtn).onClick = ClickShowSecondPart;

            // SetRewardInfo later fills this grid from BattleResultMgr.DropGoodDic, using
            // m_kItemslot as the slot widget.
            m_DropOutGrid = FindChild("GoodShowGrid").AddComponent<DropOutGrid>();
            m_DropOutGrid.Initialization();
            // The item-slot UI object is kept hidden and only handed to the drop grid.
            m_kItemslot = UISystem.GetUI<ItemslotInfo>().gameObject;
            m_kItemslot.SetActive(false);

            // Both parts start hidden, so nothing shows until Show chooses a flow.
            m_FirstShowPart = FindChild("FirstShowPart");
            m_FirstShowPart.SetActive(false);
            m_SecondShowPart = FindChild("SecondShowPart");
            m_SecondShowPart.SetActive(false);
        }

        private void OnClickShowStatisticaldata(GameObject go)
        {
            TextTip.Instance.ShowTextTips("功能暂未开放！");
        }

        private void SetLeftButtonPosition(Vector3 temp)
        {
            if (m_StartNextButton != null)
                m_StartNextButton.transform.localPosition = temp;
        }


        public override void Show()
        {
            base.Show();
            if(GuideManager.Instance.IsGuideDemoFinish() == false)
            {
                // On the guide path, the first part and the delayed star animation are skipped.
                // The rewards appear at once, and the next-level button may be hidden.
                SetRewardInfo();
                ShowSecondPart();
                HideNextLevelBtn();
            }
            else
            {
                ShowFirstPart();
            }
            // This runs on both paths, but only for a win.
            if (Singleton<LevelDataMgr>.Instance.CurrentResultType == GAMERESULT.GameWin)
            {
                LevelEventMgr.ShowResultBtn();
            }
        }
        public void ShowFirstPart()
        {
            // The type argument is not read by SetWndVisiable. It fills the labels and shows the
            // background based on LevelDataMgr's result.
            SetWndVisiable(Client.BattleResultMgr.Instance.eResultType);
            StartCoroutine(StarPlayShow());
        }
        public IEnumerator StarPlayShow()
        {
            // The first part stays hidden for two seconds after ShowFirstPart, and only then does
            // the win or lose effect play.
            yield return new WaitForSeconds(2);
            m_FirstShowPart.SetActive(true);
            // Passing true with a zero vector places the effect at the local origin. That
            // overrides both the default offset and the guide-level offset in PVEResultTween.
            PVEResultTween(new Vector3(0f,0f,0f), true);
        }
        public void ClickShowSecondPart(GameObject go)
        {
            m_FirstShowPart.SetActive(false);
            goTopTween.SetEffectRootActive(false);
            //点击按钮时，一方面立即关幕，另一方面刷新收获，一定时间后关幕。
            if(BattleResultMgr.Instance.BRewardReveived == true)
            {
                BattleResultMgr.Instance.BRewardReveived = false ;
                UISystem.GetUI<CurtainEffect>().PlayCurtain(false);
                
                if(Singleton<LevelDataMgr>.Instance.CurrentResultType == GAMERESULT.GameWin)
                {
                    // On a win, the second part appears two seconds after the curtain closes. On a
                    // loss it appears at once.
                    StartCoroutine(AfterCloseCurtain());
                }
                else
                {
                    ShowSecondPart();
                }
            }
            else
            {
                BattleResultMgr.Instance.BShowRewardClick = true;
            }
        }

        public IEnumerator AfterCloseCurtain()
        {
            // Timeline: wait 0.5 s, show the wait icon for 1.5 s, then ShowSecondPart hides the
            // icon again.
            yield return new WaitForSeconds(0.5f);

            goTopTween.SetWaitIcon(true);
            yield return new WaitForSeconds(1.5f);

            ShowSecondPart();
        }

        public void ShowSecondPart()
        {
            goTopTween.SetWaitIcon(false);
            BattleResultMgr.Instance.BShowRewardClick = false;
            m_SecondShowPart.SetActive(true);
            m_ReturnButton.SetActive(true);
            // The next-level button depends on the current level's barrier row. It is hidden when
            // iHide is 1 and shown for any other value.
            Table.Barrier table = Logic.StaticData.KBarrierTableInfo.Get((uint)Singleton<LevelDataMgr>.Instance.ICurLevelID);
            if (table.iHide == 1)
            {
                m_StartNextButton.SetActive(false);
            }
            else
            {
                m_StartNextButton.SetActive(true);
            }
            // From here on, Breath's SetReaward starts counting the labels.
            bShowSecondReward = true;//收益开始显示
        }

        //Hero页面
        protected void OnClickHeroBtn(GameObject go)
        {
            // Each of the three page buttons ends the battle view and clears the mutex UI list
            // before opening its page. The magic and barracks pages also switch to town first,
            // using ReturnToTown and HideToTown respectively.
            FighterView.Instance.DoGameOver(true);
            CurFullMutexUIMar.ClearList();
            UISystem.ShowUI<HeroSystemUI>();
        }
        private void SetRightButtonPosition(Vector3 temp)
        {
            if (m_ReturnButton != null)
                m_ReturnButton.transform.localPosition = temp;
        }
        //魔法页面
        protected void OnClickMagicBtn(GameObject go)
        {
            FighterView.Instance.DoGameOver(true);
            CurFullMutexUIMar.ClearList();
            UIMain.Instance.ReturnToTown();
            UISystem.ShowUI<MagicPageUI>();
        }

        //兵营页面
        protected void OnBarrackBtnClick(GameObject go)
        {
            FighterView.Instance.DoGameOver(true);
            CurFullMutexUIMar.ClearList();
            UIMain.Instance.HideToTown();
            UISystem.ShowUI<BarracksUI>();
        }

        //科技页面
        private void OnScienceBtnClick(GameObject go)
        {
              TextTip.Instance.ShowTextTips("功能暂未开放");
        }

        private void SetWndVisiable(Enum_ResultType type)
        {          
            InitPVEResultInfo();
            // The BoxCollider is disabled, so OnClickBg gets no clicks from BeforeBg while the
            // collider stays off.
            BeforeBg.SetActive(true);
            BeforeBg.GetComponent<BoxCollider>().enabled = false;
        }
        public void PVEResultTween(Vector3 kTweenPosition, bool bUsePosition = false)
        {
            goTopTween.SetEffectRootActive(true);
            goTopTween.Show();
            // Default effect position, replaced on guide levels and replaced again whenever
            // bUsePosition is true.
            goTopTween.transform.localPosition = new Vector3(-200f, 35f, 0f);
            if (GuideManager.Instance.BGuideLevel)
            {
                goTopTween.transform.localPosition = new Vector3(-36f, 40f, 0f);
            }
            
            if (bUsePosition == true)            
                goTopTween.transform.localPosition = kTweenPosition;
            
            if (Singleton<LevelDataMgr>.Instance.CurrentResultType == GAMERESULT.GameWin)
            {
                goTopTween.PlayeWinEffect();
                AudioManager.instance.PlayWinSound("WinGame", false);
            }
            else
            {
                goTopTween.PlayLoseEffect();
                AudioManager.instance.PlayWinSound("LoseGame", false);
            }
        }
        void PVENextTween()
        {                       
            TweenAlpha tweenalph = goTopTween.GetComponent<TweenAlpha>();
            if(tweenalph == null)
                return;
            tweenalph.PlayForward();
        }
        private void SetGuidFirstReward()
        {
            // Replaces the whole drop list with a single fixed entry.
            Client.BattleResultMgr.Instance.ClearDropGood();
            Client.BattleResultMgr.Instance.AddDropGood(3046u, 10);
        }
        private void SetGuidSecondReward()
        {
            // Clears the drops and writes fixed award values through SetAward.
            Client.BattleResultMgr.Instance.ClearDropGood();
            Client.BattleResultMgr.Instance.SetAward(10000, 100, 0, 0, 0);
        }
        public void SetRewardInfo()
        {
            m_DropOutGrid.SetDropGoodList(Client.BattleResultMgr.Instance.DropGoodDic, m_kItemslot);
        }

        private void InitPVEResultInfo()
        {                  
           
            // Star task texts are filled on both win and loss. Star visuals are set up only on a
            // win.
            SetTaskText();
            uint uID = (uint)Singleton<LevelDataMgr>.Instance.ICurLevelID;
            if (Singleton<LevelDataMgr>.Instance.CurrentResultType == GAMERESULT.GameWin)
            {
                loseUpdate.SetActive(false);
                SetStar();
                m_EnergyLabel.transform.parent.gameObject.SetActive(false);
                // The button text switches to next level only when the level's uNextID exists in
                // the table; otherwise it keeps its prior text.
                if (Logic.StaticData.KBarrierTableInfo.Get(Logic.StaticData.KBarrierTableInfo.Get(uID).uNextID) != null)
                {
                    m_SpStart.text = "下一关";
                    m_SpStart.MakePixelPerfect();
                    m_SpStart.transform.localPosition = new Vector3(0f, 0f, 0f);
                }
            }
            else
            {
                // On a loss the reward block is hidden and the lose panel takes its place. The
                // start button's label switches to the replay text no matter what the table says.
                Rewards.SetActive(false);
                loseUpdate.SetActive(true);
                m_SpStart.text = "重玩";
                m_SpStart.MakePixelPerfect();
                m_SpStart.transform.localPosition = new Vector3(0f, 0f, 0f);
            }

        }

        private void StopExp_GrowthAudio()
        {
            AudioManager.instance.CloseExp_Growth();
        }

        private void CloseUI()
        {
            // Stops the experience growth sound before switching to level selection. It moves the
            // player head only if PlayerDateUI already exists.
            StopExp_GrowthAudio();
            UISystem.ShowUI<LevelChooseUI>();
            UISystem.HideUI<TownUI>();
            if (UISystem.IsUIExist<PlayerDateUI>())
            {
                UISystem.GetUI<PlayerDateUI>().MoveHead(TargetUI.TARGET_CAMP);
            }
        }

        private void OnRightButton(GameObject go)
        {
            // Notifies LevelEventMgr first, then ends the battle view and opens level selection.
            LevelEventMgr.ClickBackBtn();  
           FighterView.Instance.DoGameOver(true);
           UISystem.ShowUI<LevelChooseUI>();
        }

        private void HideNextLevelBtn()
        {
            // Only the first two guide levels hide the next-level button. On any other level, its
            // state is left as ShowSecondPart set it.
            if (GuideManager.Instance.IsFirstLevel() || GuideManager.Instance.IsSecondLevel())
            {
                m_StartNextButton.SetActive(false);
            }
        }

        private void OnLeftButton(GameObject go)
        {
            FighterView.Instance.DoEnterNextLevel();
        }

        public void OnClickBg(GameObject go)
        {
            // Skipping through the background leaves only the return button active. The call below
            // rewrites its position with the same x and y but z set to 0.
            m_SecondShowPart.SetActive(true);
            BeforeBg.SetActive(false);
            goTopTween.SetEffectRootActive(false);

            AllButton.SetActive(true);
            m_StartNextButton.SetActive(false);
            m_ReturnButton.SetActive(true);
            SetRightButtonPosition(new Vector3(m_ReturnButton.transform.localPosition.x, m_ReturnButton.transform.localPosition.y, 0f));
        }

        public void SetStar()
        {
            // OnScaleTweenEnd runs before the star coroutine starts.
            OnScaleTweenEnd();
            // IGetStar is read once, here. Its length must not exceed the three entries in
            // m_TaskStarList.
            StartCoroutine(SetStarShow(Logic.GeMain.Instance.IGetStar));
        }
        /// <summary>
        /// An entry of -1 counts as earned: that star is reset to its shown state, the next
        /// "Get_Star" sound plays, and the coroutine waits one second. Any other value makes the
        /// star transparent with no wait. For example, {-1, 0, -1} shows star 0 with Get_Star0,
        /// waits 1 s, hides star 1, then shows star 2 with Get_Star1 and waits 1 s.
        /// </summary>
        public IEnumerator SetStarShow(int[] StarCount)
        {
            int iAudioNum = 0;
            for (int i = 0; i < StarCount.Length; i++)
            {
                if (StarCount[i] == -1)
                {
                    m_TaskStarList[i].SetStarInitState();
                    AudioManager.instance.PlayCommonSound("Get_Star" + iAudioNum,false,false);
                    iAudioNum += 1;
                    yield return new WaitForSeconds(1);
                }
                else
                {
                    m_TaskStarList[i].SetStarAlpha(0);
                }
            }
        }
        private void SetTaskText()
        {
            // All three lines read the current level's barrier row. Each star's task text comes
            // from its matching acStar field.
            m_TaskStarList[0].SetTaskText(Logic.StaticData.KBarrierTableInfo.Get((uint)Singleton<LevelDataMgr>.Instance.ICurLevelID).acStar1);
            m_TaskStarList[1].SetTaskText(Logic.StaticData.KBarrierTableInfo.Get((uint)Singleton<LevelDataMgr>.Instance.ICurLevelID).acStar2);
            m_TaskStarList[2].SetTaskText(Logic.StaticData.KBarrierTableInfo.Get((uint)Singleton<LevelDataMgr>.Instance.ICurLevelID).acStar3);
        }

        void SetReaward()
        {

            if (m_GoldLabel == null || m_ExpLabel == null)
                return;
            if (!bShowSecondReward)
                return;
            
            // Runs only while the client is in game state 4.
            if (Singleton<ClientMain>.Instance.EGameState == (GameState)4)
            {
                if (Singleton<LevelDataMgr>.Instance.CurrentResultType == GAMERESULT.GameWin)
                {        
                    // Linear count-up. With fDelayTime 600, cur0 at 150 and iGold at 2000, the
                    // label shows (int)(150 / 600 * 2000) = 500.
                    cur0 += GeTimer.Instance.GetDeltaTime;
                    float fGoldProcessing =  BattleResultMgr.Instance.iGold;
                    float fExpProcessing = BattleResultMgr.Instance.iExp;
                    if (cur0 <= fDelayTime)
                    {
                        m_GoldLabel.text = ((int)(cur0 / fDelayTime * fGoldProcessing)).ToString();
                        m_ExpLabel.text = ((int)(cur0 / fDelayTime * fExpProcessing)).ToString();
                    }
                    else
                    {
                        // Once cur0 passes fDelayTime, every tick writes the exact totals and
                        // calls StopExp_GrowthAudio again.
                        bShowSecondReward = true;
                        m_GoldLabel.text = BattleResultMgr.Instance.iGold.ToString();
                        m_ExpLabel.text = BattleResultMgr.Instance.iExp.ToString();
                        StopExp_GrowthAudio();
                    }
                }
                else
                {
                    // On a loss, no count-up happens. The labels and the reward block are hidden
                    // on each tick.
                    m_GoldLabel.gameObject.SetActive(false);
                    m_ExpLabel.gameObject.SetActive(false);
                    Rewards.SetActive(false);
                }

            }
        }

        public override void Breath()
        {
            // Breath is the per-tick hook through which the count-up advances.
            SetReaward();
        }
}
