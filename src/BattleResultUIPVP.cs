using System.Collections.Generic;
using Client;
using Logic;
using static Logic.BeMain;
using UnityEngine;

public class BattleResultUIPVP : UIBase {

        private GameObject PVP;
        private GameObject PVPInfo;
        private GameObject PVPTween;
        private GameObject beforeEff;
        private GameObject BlueWin;
        private GameObject BlueLose;
        private GameObject RedWin;
        private GameObject RedLose;
        private UILabel m_PVPGoldLab;
        private UILabel m_PVPExpLab;
        private UILabel m_TimeLab;
        private GameObject BlueTeam;
        private GameObject RedTeam;
        private GameObject BeforeBg;
        private GameObject rightButton;
        private GameObject leftButton;
        private GameObject AllButton;
        private BattleResultActionUI goTopTween;

        private GameObject m_blueWin;
        private GameObject m_redWin;
        private GameObject m_showWin;//显示胜利

        private UIButton m_StatisticaldataBtn;

        public int FriendCount = 3;
        public int EnemyCount = 3;
        private List<playerInfo> BluePlayer = new List<playerInfo>();
        private List<playerInfo> RedPlayer = new List<playerInfo>();

        private GameObject m_GoldIcon;
        public static new string GetUIName_Impl()
        {
#if UNITY_ANDROID 
		    return "BsttleResult/BattleResultPVP";
#else
            return "BsttleResult/BattleResultPVP_IOS";
#endif
        }

        public override void FirstInit(params object[] arg)
        {        
            Init();         
        }
        protected override void Init()
        {           
            base.Init();
            goTopTween = UISystem.GetUI<BattleResultActionUI>();
            goTopTween.SetEffectRootActive(false);
            
            //蓝色胜利
            m_blueWin = FindChild("blueWin");
            m_redWin = FindChild("redWin");
            m_blueWin.SetActive(false);
            m_redWin.SetActive(false);

            m_showWin = FindChild("showWin");
            m_showWin.SetActive(false);

            AllButton = FindChild("bottomBtn");
            BeforeBg = FindChild("Before");
            PVP = FindChild("PVP");
            PVPInfo = FindChild("GoPVP");
            PVPTween = FindChild("PVPTween");
            UIEventListener.Get(BeforeBg).onClick = OnClickBg;
            PVPTween.SetActive(false);
            beforeEff = PVPTween.transform.Find("eff").gameObject;
            rightButton = FindChild("exitBtn");
            leftButton = FindChild("startBtn");
            m_StatisticaldataBtn = FindChild<UIButton>("StatisticaldataBtn");
            m_StatisticaldataBtn.ButtonSound = "UISound/SmallButton";
            UIEventListener.Get(m_StatisticaldataBtn.gameObject).onClick = OnRightButton;
            UIEventListener.Get(rightButton).onClick = OnRightButton;
            UIEventListener.Get(leftButton).onClick = OnLeftButton;
            beforeEff.SetActive(false);
            //GetPVPInfo
            BlueWin = FindChild("BlueWIN");
            BlueLose = FindChild("BlueLoser");
            RedWin = FindChild("RedWIN");
            RedLose = FindChild("RedLoser");
            m_PVPGoldLab = FindChild<UILabel>("GoldLabel");
            m_PVPExpLab = FindChild<UILabel>("ExpLabel");
            m_TimeLab = FindChild<UILabel>("Time");
            BlueTeam = FindChild("BlueName");
            RedTeam = FindChild("RedName");
            m_GoldIcon = FindChild("GoldIcon");

            GameObject closeBtn = FindChild("BtnClose");
            UIEventListener.Get(closeBtn).onClick = OnRightButton;
        }

        //Show方法
        public override void Show()
        {
            base.Show();
            if (Client.BattleResultMgr.Instance.eResultType != Client.Enum_ResultType.ER_NONE)
            {
                SetWndVisiable(Client.BattleResultMgr.Instance.eResultType);
                PVP.SetActive(true);
                PVPTween.GetComponent<BeforeBattleResult>().Init();
                PVPTween.SetActive(true);
                AllButton.SetActive(false);
                m_showWin.SetActive(false);
                m_blueWin.SetActive(false);
                m_redWin.SetActive(false);
                Invoke("SetBeforeWnd", 1f);
                SetTimeLab();
            } 
        }
        private void OnClickShowStatisticaldata(GameObject go)
        {
            TextTip.Instance.ShowTextTips("功能暂未开放！");
        }
        private void SetTimeLab()
        {

            int TimeTemp = KLogicMain.IGameTime / 1000;
            if (TimeTemp < 3600)
            {
                if (TimeTemp / 60 > 9)
                {
                    if (TimeTemp % 60 > 9)
                    {
                        m_TimeLab.text = (TimeTemp / 60) + " : " + TimeTemp % 60;
                    }
                    else
                    {
                        m_TimeLab.text = TimeTemp / 60 + " : 0" + TimeTemp % 60;
                    }
                }
                else
                {
                    if (TimeTemp % 60 > 9)
                    {
                        m_TimeLab.text = "0" + TimeTemp / 60 + " : " + TimeTemp % 60;
                    }
                    else
                    {
                        m_TimeLab.text = "0" + TimeTemp / 60 + " : 0" + TimeTemp % 60;
                    }
                }
            }

        }
        public void SureButtonClick()
        {

            UISystem.GetUI<BattleResultUIPVP>().Hide();
            UIMain.Instance.ReturnToTown();
        }
        private void OnRightButton(GameObject go)
        {
            FighterView.Instance.DoGameOver(true);
        }
        private void OnLeftButton(GameObject go)
        {
            OnRightButton(go);
            Singleton<ClientMain>.Instance.m_UIMain.PvPButtonOnClick(null);
        }

        private void SetWndVisiable(Client.Enum_ResultType type)
        {         
            InitPVPResultInfo();
            PVPInfo.SetActive(false);
            BeforeBg.SetActive(true);
            BeforeBg.GetComponent<BoxCollider>().enabled = false;
        }
        public void SetBeforeWnd()
        {
            PVPResultTween();
            BeforeBg.GetComponent<BoxCollider>().enabled = true;
        }           
        public void PVPResultTween()
        {
            goTopTween.SetEffectRootActive(true);
            beforeEff.SetActive(true);
            if (Singleton<LevelDataMgr>.Instance.CurrentResultType != GAMERESULT.GameDogfall)
            {    
                if (Singleton<LevelDataMgr>.Instance.CurrentResultType == GAMERESULT.GameWin)
                {
                    //胜利显示蓝色区分胜利
                    if (KLogicMain.GetPlayerCamp(Logic.GeMain.Instance.iPvPLocalIndex) == 0)
                    {
                        m_blueWin.SetActive(true);
                        m_redWin.SetActive(false);
                    }
                    else
                    {
                        m_blueWin.SetActive(false);
                        m_redWin.SetActive(true);
                        BlueTeam.transform.localPosition = new Vector3(-100, -60.0f, 0f);
                        RedTeam.transform.localPosition = new Vector3(290, 130.4f, 0f);
                    }
               
                    goTopTween.PlayeWinEffect();
                    AudioManager.instance.PlayWinSound("WinGame",false);
                    
                }
                else
                {
                    if (KLogicMain.GetPlayerCamp(Logic.GeMain.Instance.iPvPLocalIndex) == 0)
                    {
                        m_blueWin.SetActive(false);
                        m_redWin.SetActive(true);
                        BlueTeam.transform.localPosition = new Vector3(-100, -60.0f, 0f);
                        RedTeam.transform.localPosition = new Vector3(290, 130.4f, 0f);
                    }
                    else
                    {
                        m_blueWin.SetActive(true);
                        m_redWin.SetActive(false);
                    }

                    goTopTween.PlayLoseEffect();
                    AudioManager.instance.PlayWinSound("LoseGame",false);
                }
            }
            else if (Singleton<LevelDataMgr>.Instance.CurrentResultType == GAMERESULT.GameDogfall)
            {
                m_blueWin.SetActive(false);
                m_redWin.SetActive(false);
                goTopTween.PlayPaceEffect();
            }
        }

        void PVPNextTween()
        {
            TweenAlpha tweenalph = goTopTween.GetComponent<TweenAlpha>();
            if(tweenalph == null)
                return;
            tweenalph.PlayForward();
        }

        private void InitPVPResultInfo()
        {           
            if (Singleton<LevelDataMgr>.Instance.CurrentResultType != GAMERESULT.GameDogfall)
            {
                if (Singleton<LevelDataMgr>.Instance.CurrentResultType == GAMERESULT.GameWin)
                {
                    if (KLogicMain.GetPlayerCamp(Logic.GeMain.Instance.iPvPLocalIndex) == 0)
                    {
                        BlueWin.SetActive(true);
                        BlueLose.SetActive(false);
                        RedWin.SetActive(false);
                        RedLose.SetActive(true);
                    }
                    else
                    {
                        BlueWin.SetActive(false);
                        BlueLose.SetActive(true);
                        RedWin.SetActive(true);
                        RedLose.SetActive(false);
                    }
                }
                else
                {
                 
                        if (KLogicMain.GetPlayerCamp(Logic.GeMain.Instance.iPvPLocalIndex) == 0)
                        {
                            BlueWin.SetActive(false);
                            BlueLose.SetActive(true);
                            RedWin.SetActive(true);
                            RedLose.SetActive(false);
                        }
                        else
                        {
                            BlueWin.SetActive(true);
                            BlueLose.SetActive(false);
                            RedWin.SetActive(false);
                            RedLose.SetActive(true);
                        }                  
                }
            }

            for (int i = 0; i < FriendCount; i++)
            {
                playerInfo temp = BlueTeam.transform.Find("Player" + i).GetComponent<playerInfo>();
                if (temp != null)
                {
                    temp.gameObject.SetActive(true);
                    BluePlayer.Add(temp);
                    BluePlayer[i].Init();
                }
            }
            for (int i = 0; i < EnemyCount; i++)
            {
                playerInfo temp = RedTeam.transform.Find("Player" + i).GetComponent<playerInfo>();
                if (temp != null)
                {
                    temp.gameObject.SetActive(true);
                    RedPlayer.Add(temp);
                    RedPlayer[i].Init();
                }
            }
            SetPlayerInfo();
        }
        private void SetPlayerInfo()
        {
            List<PVPPlayerInfo> BlueTeamList = new List<PVPPlayerInfo>();
            List<PVPPlayerInfo> RedTeamList = new List<PVPPlayerInfo>();
            PVPPlayerInfo[] pvpPlayerInfo;
            pvpPlayerInfo = Singleton<PvpDataMgr>.Instance.GetPvpPlayers();
            for (int i = 0; i < Singleton<PvpDataMgr>.Instance.GetPlayerCount(); i++)
            {
                int iCamp = Singleton<ClientMain>.Instance.m_mLogic.GetPlayerCamp(i);
                if (iCamp == 0)
                {
                    BlueTeamList.Add(pvpPlayerInfo[i]);
                }
                else if (iCamp == 1)
                {
                    RedTeamList.Add(pvpPlayerInfo[i]);
                }
            }
            if (Singleton<PvpDataMgr>.Instance.GetPlayerCount() == 6)
            {
                for (int i = 0; i < BlueTeamList.Count; i++)
                {
                    BluePlayer[i].InitPVPResultPlayerInfo(BlueTeamList[i]);
                    BluePlayer[i].SetIcon(Singleton<UIData>.Instance.UserHeadPic);
                }
                for (int i = 0; i < RedTeamList.Count; i++)
                {
                    RedPlayer[i].InitPVPResultPlayerInfo(RedTeamList[i]);
                    RedPlayer[i].SetIcon(Singleton<UIData>.Instance.UserHeadPic);
                }
            }
            if (Singleton<PvpDataMgr>.Instance.GetPlayerCount() == 2)
            {
                BluePlayer[1].InitPVPResultPlayerInfo(BlueTeamList[0]);
                BluePlayer[1].SetIcon(Singleton<UIData>.Instance.UserHeadPic);
                RedPlayer[1].InitPVPResultPlayerInfo(RedTeamList[0]);
                RedPlayer[1].SetIcon(Singleton<UIData>.Instance.UserHeadPic);
                BluePlayer[0].gameObject.SetActive(false);
                BluePlayer[2].gameObject.SetActive(false);
                RedPlayer[0].gameObject.SetActive(false);
                RedPlayer[2].gameObject.SetActive(false);
            }
            
        }
        public void OnClickBg(GameObject go)
        {
            BeforeBg.SetActive(false);
            PVPTween.SetActive(false);
            goTopTween.SetEffectRootActive(false);     

            AllButton.SetActive(true);
            m_showWin.SetActive(true);
            leftButton.SetActive(false);
            rightButton.SetActive(true);

            beforeEff.SetActive(true);
            SetRightButtonPosition(new Vector3(rightButton.transform.localPosition.x, rightButton.transform.localPosition.y, 0f));
            PVPInfo.SetActive(true);
        }
        private void SetRightButtonPosition(Vector3 temp)
        {
            if (rightButton != null)
                rightButton.transform.localPosition = temp;
        }


        void SetReaward()
        {
            if (m_PVPGoldLab == null || m_PVPExpLab == null)
                return;

           
            if (Singleton<ClientMain>.Instance.EGameState == (GameState)5)  //结束状态
            {
                if (Singleton<PVPMatchUIDataMgr>.Instance.IsPVPBanlance == true)
                {
                    m_GoldIcon.SetActive(true);
                    m_PVPGoldLab.text = Client.BattleResultMgr.Instance.iPvpExp >= 0 ? "+" + Client.BattleResultMgr.Instance.iPvpExp : string.Empty + Client.BattleResultMgr.Instance.iPvpExp;
                }
                else
                {
                    m_GoldIcon.SetActive(false);
                }
                m_PVPExpLab.text = Client.BattleResultMgr.Instance.iDragonGold >= 0 ? "+" + Client.BattleResultMgr.Instance.iDragonGold : string.Empty + Client.BattleResultMgr.Instance.iDragonGold;
            }
        }

        public override void Breath()
        {
            SetReaward();
        }

}
