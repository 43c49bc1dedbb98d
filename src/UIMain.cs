/*
 * Central UI controller, reached through Instance, which takes it from the component on Main's UI
 * root. It tracks the current UI state. It runs auto-login and re-login flows, starts PvE levels
 * from the server reply, and shows floating damage numbers over units. ltOpenUI records open
 * panels by key. UIPanelJudge adds or replaces entries, and a close request queues the key in
 * ltCloseDex. PanCloseFinish then destroys the panel at the head of that queue and removes its
 * entry. Level start is split into two stages: the barrier reply loads the scene, and a one-shot
 * LevelLoadOK callback starts the game once loading finishes.
 */
using UnityEngine;
using static Logic.StaticData;
using Logic;
using System.Collections.Generic;
using Table;
using Client;
using System;

    public class UIMain : MonoBehaviour
    {
        public enum UIState
        {
            US_TOWN = 0,//城镇界面
            US_LOGIN = 1,//登录界面
            US_EXPEDITION = 2,//战役界面
            US_GAME = 3,//游戏界面
        }
        /// <summary>
        /// PvPButtonOnClick sets this to true; nothing in this class sets it back to false.
        /// </summary>
        public bool bPVP= false;
        private UIState eUIState = UIState.US_LOGIN;//默认登录界面

        private bool LightHero = false;
        private bool HeroLevelIsFull = false;
        
        public UIAtlas atHouGong;
        public UIAtlas atGoldNum;
        float fScreenHeight = Screen.height;
        public GameObject PVEInformation = null;
        public delegate void SetSenceDrag(bool bDrag); //设置场景可否拖拽

        private UISprite BloodBlue = null;
        private UISprite BloodRed = null;

        public GameObject[] m_CanChooseCard = new GameObject[8];//卡片材料框（PVE布阵材料）

        //------------------------------------------------------
        static UIMain m_UIMain = null;

        public static UIMain Instance
        {
            get
            {
                // While Main.Instance is null this returns null and tries again on the next
                // access. Once found, the component is cached.
                if (m_UIMain == null && Main.Instance != null)
                {
                    m_UIMain = Main.Instance.UIRoot.GetComponent<UIMain>();
                }
                return m_UIMain;
            }
        }
        // 按UI层次加载的界面队列
        private List<strPanelLevel> ltOpenUI = new List<strPanelLevel>();

        /// <summary>
        /// The live list is returned, not a copy, so changes made by callers affect UIPanelJudge
        /// and PanCloseFinish.
        /// </summary>
        public List<strPanelLevel> LoadUIList
        {
            get
            {
                return ltOpenUI;
            }
        }
        public UIState EUIState
        {
            get
            {
                return eUIState;
            }
            set
            {
                // The old state is logged here, because the log line runs before the assignment.
                Log.Debug("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~Set EUIState " + eUIState);
                eUIState = value;
            }
        }
        public string LoginTime = string.Empty;

        /// <summary>
        /// AutoLogin reads index 3 as the day-of-year of the last login, stored as a decimal
        /// string.
        /// </summary>
        public string[] ArrStrUserInfo = new string[5];
        public void Initialization()
        {
            System.Type BaseType = System.Type.GetType("UnityEngine.GameObject, UnityEngine");
        }

        /// <summary>
        /// Logs in automatically when fewer than 7 days have passed since the stored login day. It
        /// uses the account and password shown in LogInUI, and returns without acting if the stored
        /// day is missing or either text field is empty.
        /// </summary>
        public void AutoLogin()
        {
            DateTime time = System.DateTime.Today;   //当前日期
            //时间一周自动登录
            if (ArrStrUserInfo.Length > 4 && ArrStrUserInfo[3] != string.Empty && ArrStrUserInfo[3] != null)
            {
                int iTime = int.Parse(ArrStrUserInfo[3]);
                int iDays = time.DayOfYear - iTime;
                // A negative gap means the year has rolled over. For example, if the stored day is
                // 362 and today is day 3, the gap is -359. Adding 365 (the previous year was not a
                // leap year) gives 6, which still triggers auto-login.
                if (iDays < 0)
                    iDays += DateTime.IsLeapYear(time.Year - 1) ? 366 : 365;
                if (iDays < 7)
                {
                    LoginTime = time.DayOfYear.ToString();
                    Protocol.SeCA_PlayerLogin LoginAutoData = new Protocol.SeCA_PlayerLogin();
                    LoginAutoData.acAccount = UISystem.GetUI<LogInUI>().Lb_Account.text;
                    LoginAutoData.acPassword = UISystem.GetUI<LogInUI>().Lb_Password.text;
                    if (LoginAutoData.acPassword != null && LoginAutoData.acAccount != null &&
                        LoginAutoData.acAccount != string.Empty && LoginAutoData.acPassword != string.Empty)
                    {
                        // The credentials are saved with today's day number before the request is
                        // sent, so the next AutoLogin counts from this login.
                        Singleton<PersistenceDataMgr>.Instance.SaveUserInformation(LoginAutoData.acAccount,
                           LoginAutoData.acPassword, Singleton<ClientMain>.Instance.m_UIMain.LoginTime);
                        NetWork.Instance.SendProtocol(LoginAutoData);
                    }
                }
                else
                {
                    return;
                }
              
            }
        }

        public void ReLogin()
        {
            // Session and network teardown runs first. All UI panels are cleared next in
            // UIClearReLogIn. The login panel is shown last, so that clear does not remove it.
            Singleton<SDKManager>.Instance.Logout();//SDK登出
            Log.Debug("ReLogin");
            PvpMatchMgr.Instance.CancelMatching();
            NetWork.Instance.Disconnect();
            DataManager.Instance.DataClear();
            DataManager.Instance = null;
            Client.FriendsData.ClearAllList();
            FighterView.Instance.Reset();
            DataManager.Instance.Initialization();
            SingletonBehaviourGO<LoadRealization>.Instance.UnLoadLevel();
            Logic.GeMain.Instance.Reset();
            Singleton<LoginManager>.Instance.GetUserInfo();
            Singleton<LoginManager>.Instance.loginWay = LoginWay.LoginWay_ReLogin;
            LuckDrawMgr.Instance.Reset();
            UISystem.DestroyUI<TownUI>();
            Instance.EUIState = UIMain.UIState.US_LOGIN;
            GuideManager.Instance.RemoveEventListener();
            GuideManager.Instance.ClearAllState();
            UIClearReLogIn();
            //上一次登录账号下线之前，该账号开启的本地推送信息关闭
            LocalNotificationPush.Instance.LoginSuccessPushNotification = false;
            if (Singleton<PVPMatchUIDataMgr>.Instance.DictTeamPlayers.Count > 0)
            {
                Singleton<PVPMatchUIDataMgr>.Instance.DictTeamPlayers.Clear();
            }
            //客户端异常退出, 显示重新登录, 只是为了显示重新登录界面
            //强行关闭以下UI
            ForceExecuteUI();
            UISystem.ShowUI<LogInUI>();
            if (UISystem.IsUIExist<LogInUI>())
            {
                UISystem.GetUI<LogInUI>().Lb_Loading.text = "连接中.....";
            }
        }

        /// <summary>
        /// Hides the guide and dialogue overlays that would otherwise stay over the login screen.
        /// Each one is hidden only if it exists and is currently visible.
        /// </summary>
        void ForceExecuteUI()
        {
            if (UISystem.IsUIExist<NewGuideUI>() && UISystem.GetUI<NewGuideUI>().IsVisible())
            {
                UISystem.GetUI<NewGuideUI>().Hide();
            }
            if (UISystem.IsUIExist<UISpeak>() && UISystem.GetUI<UISpeak>().IsVisible())
            {
                UISystem.GetUI<UISpeak>().Hide();
            }
        }
        public void ClearUIRootTr()
        {
            UISystem.ClearAllUI();
        }
        public void ClearUIRoot()
        {
            UISystem.ClearAllUI();
        }
        void UIClearReLogIn()
        {
            SingletonBehaviourGO<LoadRealization>.Instance.UnLoadLevel();
            ClearUIRoot();
            Singleton<ClientMain>.Instance.GoToLogin();
            ItemDataManager.AllItemList.Clear();
        }

        /// <summary>
        /// Queues dex for closing once per matching entry, and each time calls PanCloseFinish to
        /// destroy the panel at the head of the queue.
        /// </summary>
        public void UICloseAction(string dex, GameObject go)
        {
            for (int i = 0; i < ltOpenUI.Count; i++)
            {
                if (ltOpenUI[i].strDex == dex)
                {
                    ltCloseDex.Add(dex);
                    PanCloseFinish();
                }
            }
        }

        public void AddTweenScale(GameObject go)
        {
            go.AddComponent<TweenScale>();
            go.GetComponent<TweenScale>().from = new Vector3(1, 1, 1);
            go.GetComponent<TweenScale>().to = new Vector3(0, 0, 0);
        }

        List<string> ltCloseDex = new List<string>();
        /// <summary>
        /// Handles only the head of ltCloseDex. It finds the first open entry with that key,
        /// destroys its GameObject immediately if it has one, and then removes both the queue head
        /// and the entry. If no entry matches, the key stays queued.
        /// </summary>
        void PanCloseFinish()
        {
            for (int i = 0; i < ltOpenUI.Count; i++)
            {
                if (ltOpenUI[i].strDex == ltCloseDex[0])
                {
                    if (ltOpenUI[i].UIBase == null)
                        Log.Debug("ltOpenUI[i]  is null" + ltOpenUI[i].strDex);
                    else
                    {
                        Log.Debug("!!!!!!!!!!!!!!!!!!!PanCloseFinish " + ltOpenUI[i].UIBase.gameObject.name);
                        DestroyImmediate(ltOpenUI[i].UIBase.gameObject);
                    }
                    ltCloseDex.RemoveAt(0);
                    ltOpenUI.RemoveAt(i);
                    return ;
                }
            }
        }

        /// <summary>
        /// Registers or closes a panel by key. With bAdd true, an existing entry is replaced and
        /// its index is returned; otherwise a new entry is appended and its index is returned. For
        /// example, with [A, B], adding C returns 2. With bAdd false, the first matching entry is
        /// closed unless it is already marked closed, and -1 is returned, as it is for an unknown
        /// key.
        /// </summary>
        public int UIPanelJudge(string dex, bool bAdd, UIBase uiBase)
        {
            for (int i = 0; i < ltOpenUI.Count; i++)
            {
                if (ltOpenUI[i].strDex == dex)
                {
                    if (!bAdd)
                    {
                        if (ltOpenUI[i].bIsClose == false)
                        {
                            ltOpenUI[i].bIsClose = true;
                            UICloseAction(dex, uiBase.gameObject);
						}

                        return -1;
                    }
                    // A new record replaces the old one rather than editing it, so bIsClose starts
                    // out false again.
                    strPanelLevel level = new strPanelLevel();
                    level.UIBase = uiBase;
                    level.strDex = dex;
                    ltOpenUI[i] = level;
                    return i;
                }
            }
            if (bAdd)
            {
                strPanelLevel level = new strPanelLevel();
                level.UIBase = uiBase;
                level.strDex = dex;
                ltOpenUI.Add(level);
                return ltOpenUI.Count - 1;
            }
            return -1;
        }

        internal void SeLC_StartBarrierRet(Protocol.SeLC_StartBarrierRet data)
        {
            UISystem.GetUI<WaitUI>().CloseWait(WaitUI.WaitType.WAIT_PVESTART);
            // A result of 0 means the level may start; any other value is an error code.
            if (data.iResult == 0)
            {
                SingletonBehaviourGO<LoadRealization>.Instance.loadLevel(
                    KMapTableInfo.Get((int)KBarrierTableInfo.Get((uint)Singleton<LevelDataMgr>.Instance.ICurLevelID).uMapID).sMapScene);
                UISystem.DestroyUI<ArmsIntoUI>();
                GeMain.Instance.iPvPLocalIndex = 0;
                // LevelLoadOK fires once the scene has loaded, starts the game, and then
                // unregisters itself.
                DelegateM.AddLevelLoadOK(new DelegateM.LevelLoadOK(LevelLoadOK));
                GeMain.GePlayerInfo playerSelf = new GeMain.GePlayerInfo();
                playerSelf.uPlayerID = GeMain.Instance.iPvpLocalID;
                playerSelf.iPlayerIndex = 0;
                playerSelf.acName = string.Empty;
                playerSelf.kPlayerAI.PlayerID = playerSelf.uPlayerID;
                playerSelf.kPlayerAI.PlayerIndex = playerSelf.iPlayerIndex;
                // The local player is keyed by its PvP ID at index 0, which matches
                // SetControlPlayer(0) below.
                GeMain.Instance.m_kAllPlayer.Add(playerSelf.uPlayerID, playerSelf);

                int iMap = (int)KBarrierTableInfo.Get((uint)Singleton<LevelDataMgr>.Instance.ICurLevelID).uMapID;
                Protocol.SeGamePlayerInfo[] akInfo = null;
                akInfo = new Protocol.SeGamePlayerInfo[1];
                akInfo[0] = Singleton<ClientMain>.Instance.PrepareRaceData();
                BeInitLogicParam _param = new BeInitLogicParam();
				_param.iMap = iMap;
                // With a fixed seed, the battle logic gets the same random sequence every time
                // this level starts.
                _param.iSeed = 55555;
                _param.akPlayer = akInfo;
                _param.uBID = data.uBarrierID;
                _param.iPlayerRank = Singleton<CharacterDataMgr>.Instance.GetLevel();
                BeMain.KLogicMain.InitLogic(_param);
                BeMain.KLogicMain.SetControlPlayer(0);
            }
            else
            {
                // Codes found in the info table show their text through notice 11. Unknown codes
                // show the raw number through notice 15.
                Info info = KInfoTable.Get(data.iResult);
                if (info == null)
                    SysNoticeMgr.DoNotice(15, null, false, data.iResult);
                else
                    SysNoticeMgr.DoNotice(11, null, false, info.sText);
            }
        }

        public void OnRecvMatchSuccess()
        {
            DelegateM.AddLevelLoadOK(new DelegateM.LevelLoadOK(LevelLoadOK));
        }

        void LevelLoadOK()
        {
            StartGame(null);
            DelegateM.RemoveLevelLoadOK(new DelegateM.LevelLoadOK(LevelLoadOK));
        }

        /// <summary>
        /// Builds an empty parent sprite with one child sprite per digit, each named "r" plus that
        /// digit. Digits are spaced 20% of a digit's width apart, so 125 gives r1, r2 and r5 at x
        /// 0, 0.2w and 0.4w. The group is placed just above the unit's "OverHead Ref" point. It
        /// then rises 50 units while fading out over one second.
        /// </summary>
        public void AddMagicDamageAction(long iUnitID, int iDamage, int iCamp)
        {
            if(Camera.main == null)
                return ;
            GameObject go = GeUnitMgr.Instance.GetUnitObjectByID(iUnitID);
            GameObject Point = Utils.FindChildInGameObject(go, "OverHead Ref");
            if (go == null || Point == null)
                return ;

            UISprite sp = NGUITools.AddSprite(gameObject, atGoldNum, string.Empty);
        
            string strDamage = iDamage.ToString();
            sp.name = "MagicDamage";
            sp.depth = 5;
            sp.color = new Color(1.0f, 0.0f, 0.0f, 1.0f);
            for (int i = 0; i < strDamage.Length; i++)
            {
                string str = "r" + strDamage[i];
                UISprite spChild = NGUITools.AddSprite(sp.gameObject, atGoldNum, str);
                spChild.transform.localPosition = new Vector3(0.0f + spChild.width * 0.2f * i, 0.0f, 0.0f);
                spChild.MakePixelPerfect();
                spChild.transform.localScale = new Vector3(1, 1, 1);
            }


            if(Point != null)
            {
                // The point goes to screen space through the main camera and then back to world
                // space through the UI camera. The z value is zeroed in between.
                Vector3 screenPos = Camera.main.WorldToScreenPoint(Point.transform.position);
                screenPos.z = 0.0f;
                Vector3 pos = UICamera.currentCamera.ScreenToWorldPoint(screenPos);

                sp.transform.position = new Vector3(pos.x, pos.y + 0.1f, pos.z);
                sp.transform.localScale = new Vector3(1, 1, 1);

                TweenPosition tp = sp.gameObject.AddComponent<TweenPosition>();
                TweenAlpha ta = sp.gameObject.AddComponent<TweenAlpha>();
                tp.from = new Vector3(sp.transform.localPosition.x, sp.transform.localPosition.y, 0.0f);
                tp.to = new Vector3(sp.transform.localPosition.x, sp.transform.localPosition.y + 50, 0.0f);
                ta.to= 0.0f;
                tp.duration = 1.0f;
                ta.duration = 1.0f;
                // Only the position tween reports completion. Both tweens last one second, so the
                // fade has finished by the time TweenEnd runs.
                EventDelegate.Add(sp.GetComponent<TweenPosition>().onFinished, TweenEnd);
            }
            
        }

        public void TweenEnd()
        {
            // UITweener.current is the tweener whose onFinished is firing, so this destroys the
            // damage number that has just finished.
            DestroyImmediate(UITweener.current.gameObject);
        }

        public void QuitGame()
        {
            Application.Quit();
        }

        public void StartGame(GameObject go = null)
        {
            Singleton<ClientMain>.Instance.StartGame(null);

            // After the client starts the game, the camera action for the current level ID is
            // played.
            CameraAction.Instance.Play(Singleton<LevelDataMgr>.Instance.ICurLevelID);
        }


        void BureauInit()
        {
            
        }

        public void ReturnPVPorPVE()
        {
            UISystem.ShowUI<LevelChooseUI>();
        }
        public void ReturnToTown()
        {
            UISystem.ShowUI<TownUI>();
            UISystem.ShowUI<PlayerDateUI>();
            EUIState = UIState.US_TOWN;
        }
        /// <summary>
        /// Creates the town and player panels if needed and hides them right away. This enters the
        /// town state without showing them.
        /// </summary>
        public void HideToTown()
        {
            UISystem.ShowUI<TownUI>();
            UISystem.GetUI<TownUI>().Hide();
            UISystem.ShowUI<PlayerDateUI>();
            UISystem.GetUI<PlayerDateUI>().Hide();
            EUIState = UIState.US_TOWN;
        }

        /// <summary>
        /// Returns a UI-camera world position with z set to 0. If either camera is missing, it
        /// returns the zero vector.
        /// </summary>
        public Vector3 WoldToScreenPoint(Vector3 position)
        {
            if(Camera.main == null)
                return Vector3.zero;

            Vector3 pos = Camera.main.WorldToScreenPoint(position);
            if(UICamera.currentCamera ==null)
            {
                Log.Debug("UICamera currentCamera 丢失");
                return new Vector3(0, 0, 0);
            }
                
            Vector3 pos2 = UICamera.currentCamera.ScreenToWorldPoint(pos);
            pos2.z = 0;
            return pos2;
        }
        public void PvPButtonOnClick(GameObject go = null)
        {
            bPVP = true;
        }

        public void SetCameraMinMap()
        {
            
        }
        
        public void NotShowLevelInformation()
        {
            if (PVEInformation != null)
            {
                PVEInformation.SetActive(false);
            }
        }
    }
