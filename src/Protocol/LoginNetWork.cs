/*
 * Sends the login requests for each login kind and handles the server's replies. Every request
 * except the plain account-and-password one copies device details from SDKManager when it has
 * them, and always adds the current channel. LoginSuccess stores server time and player data in
 * CharacterDataMgr and resets or initializes several other managers. It then saves the credentials
 * and fires SendQueryInfo's batch of data queries. OnClientData uses the saved guide bytes to
 * choose between going straight to town and entering the guide flow, then tells NetControl's login
 * phase that login ended successfully. Relogin replies only update identity fields and report to
 * NetControl.
 */
#region 命名空间

#region 系统命名空间

using System;
using Logic;
using UnityEngine;

#endregion

#endregion

namespace Protocol
{
    internal class LoginNetWork : Singleton<LoginNetWork>
    {
        #region 发送

        /// <summary>
        /// Set true by LoginSuccess; nothing in this class sets it back.
        /// </summary>
        private bool bLogIn = false;

        public bool BLogIn
        {
            get { return bLogIn; }
            set { bLogIn = value; }
        }

        private bool IsNewPlayer = false;

        /// <summary>
        /// Raised at the end of LoginSuccess's setup steps; this class never clears it.
        /// </summary>
        public bool bLoginSuccessUpdate = false;

        /// <summary>
        /// Plain account login: no device details or channel are attached.
        /// </summary>
        public void SendLogInPlayerLogin(string acAccount, string acPassword)
        {
            SeCA_PlayerLogin kSend = new SeCA_PlayerLogin();

            kSend.acAccount = acAccount;
            kSend.acPassword = acPassword;

            NetWork.Instance.SendProtocol(kSend);
        }

        /// <summary>
        /// Device fields are copied only when SDKManager has device info, but the channel is
        /// written either way, so the request's kDeviceInfo must already exist. The network type is
        /// sent as its ToString text.
        /// </summary>
        public void SendLogInDHLoginCommon(string acAccountID, string acAccount, string acToken, string acMobileInfo,
                                     string loginType)
        {
            SeCA_PlayerLoginWithToken kSend = new SeCA_PlayerLoginWithToken();
            kSend.acAccountID = acAccountID;
            kSend.acAccount = acAccount;
            kSend.acToken = acToken;
            kSend.acMobileInfo = acMobileInfo;
            kSend.acLoginType = loginType;
            if (Singleton<SDKManager>.Instance.kDeviceInfo != null)
            {
                kSend.kDeviceInfo.acMachineType = Singleton<SDKManager>.Instance.kDeviceInfo.DeviceMode;
                kSend.kDeviceInfo.acMachineID = Singleton<SDKManager>.Instance.kDeviceInfo.DeviceUniqueCode;
                kSend.kDeviceInfo.acSysVersion = Singleton<SDKManager>.Instance.kDeviceInfo.DeviceOSVersion;
                kSend.kDeviceInfo.acNetOperator = Singleton<SDKManager>.Instance.kDeviceInfo.DeviceSIM;
                kSend.kDeviceInfo.acNetEnvironment = Singleton<SDKManager>.Instance.kDeviceInfo.DeviceNetWorkType.ToString();
            }
            // Outside the device-info check, so the channel is sent even when no device details
            // are available.
            kSend.kDeviceInfo.acPackageOrigin = Singleton<SDKManager>.Instance.kCurrentChannel;

            NetWork.Instance.SendProtocol(kSend);
        }

        /// <summary>
        /// Same device-and-channel filling as the token login, keyed by a guest id.
        /// </summary>
        public void SendLogInPlayerDHGuestLogin(string acGuestID, string acMobileInfo, string loginType)
        {
            SeCA_GuestLogin kSend = new SeCA_GuestLogin();
            kSend.acGuestID = acGuestID;
            kSend.acMobileInfo = acMobileInfo;
            kSend.acLoginType = loginType;
            if (Singleton<SDKManager>.Instance.kDeviceInfo != null)
            {
                kSend.kDeviceInfo.acMachineType = Singleton<SDKManager>.Instance.kDeviceInfo.DeviceMode;
                kSend.kDeviceInfo.acMachineID = Singleton<SDKManager>.Instance.kDeviceInfo.DeviceUniqueCode;
                kSend.kDeviceInfo.acSysVersion = Singleton<SDKManager>.Instance.kDeviceInfo.DeviceOSVersion;
                kSend.kDeviceInfo.acNetOperator = Singleton<SDKManager>.Instance.kDeviceInfo.DeviceSIM;
                kSend.kDeviceInfo.acNetEnvironment = Singleton<SDKManager>.Instance.kDeviceInfo.DeviceNetWorkType.ToString();
            }
            kSend.kDeviceInfo.acPackageOrigin = Singleton<SDKManager>.Instance.kCurrentChannel;
            NetWork.Instance.SendProtocol(kSend);
        }

        /// <summary>
        /// Same device-and-channel filling, carrying only the access token.
        /// </summary>
        public void SendLogInPlayerQH360Login(string kAccessToken)
        {
            SeCA_PlayerLoginFrom360 kSend = new SeCA_PlayerLoginFrom360();
            kSend.acToken = kAccessToken;
            if (Singleton<SDKManager>.Instance.kDeviceInfo != null)
            {
                kSend.kDeviceInfo.acMachineType = Singleton<SDKManager>.Instance.kDeviceInfo.DeviceMode;
                kSend.kDeviceInfo.acMachineID = Singleton<SDKManager>.Instance.kDeviceInfo.DeviceUniqueCode;
                kSend.kDeviceInfo.acSysVersion = Singleton<SDKManager>.Instance.kDeviceInfo.DeviceOSVersion;
                kSend.kDeviceInfo.acNetOperator = Singleton<SDKManager>.Instance.kDeviceInfo.DeviceSIM;
                kSend.kDeviceInfo.acNetEnvironment = Singleton<SDKManager>.Instance.kDeviceInfo.DeviceNetWorkType.ToString();
            }
            kSend.kDeviceInfo.acPackageOrigin = Singleton<SDKManager>.Instance.kCurrentChannel;
            NetWork.Instance.SendProtocol(kSend);
        }

        /// <summary>
        /// Same device-and-channel filling, carrying only the session id.
        /// </summary>
        public void SendLogInPlayerUCLogin(string kUCSid)
        {
            SeCA_PlayerLoginFromUC kSend = new SeCA_PlayerLoginFromUC();
            kSend.acSID = kUCSid;
            if (Singleton<SDKManager>.Instance.kDeviceInfo != null)
            {
                kSend.kDeviceInfo.acMachineType = Singleton<SDKManager>.Instance.kDeviceInfo.DeviceMode;
                kSend.kDeviceInfo.acMachineID = Singleton<SDKManager>.Instance.kDeviceInfo.DeviceUniqueCode;
                kSend.kDeviceInfo.acSysVersion = Singleton<SDKManager>.Instance.kDeviceInfo.DeviceOSVersion;
                kSend.kDeviceInfo.acNetOperator = Singleton<SDKManager>.Instance.kDeviceInfo.DeviceSIM;
                kSend.kDeviceInfo.acNetEnvironment = Singleton<SDKManager>.Instance.kDeviceInfo.DeviceNetWorkType.ToString();
            }
            kSend.kDeviceInfo.acPackageOrigin = Singleton<SDKManager>.Instance.kCurrentChannel;
            NetWork.Instance.SendProtocol(kSend);
        }
        #endregion

        #region 返回

        /// <summary>
        /// Updates name, account id and random code before telling NetControl the relogin
        /// succeeded, so those values are in place when it reacts.
        /// </summary>
        public void ReceSeLC_ReLoginSuccess(SeLC_ReLoginSuccess data)
        {
            Log.Debug("ReceSeLC_ReLoginSuccess"+Singleton<ClientMain>.Instance.EGameState);
            Singleton<CharacterDataMgr>.Instance.SetName(data.kPlayer.acPlayerName);
            Singleton<CharacterDataMgr>.Instance.SetAccountID(data.kPlayer.uAccountID);
			Singleton<CharacterDataMgr>.Instance.SetRandCode(data.uRandCode);
            Singleton<NetControl>.Instance.OnReLoginEnd(true);
        }

        /// <summary>
        /// A failure changes no player data; the error code is only logged.
        /// </summary>
        public void ReceSeLC_ReLoginFailed(SeLC_ReLoginFailed data)
        {
            Log.Debug("ReceSeLC_ReLoginFailed "+Singleton<ClientMain>.Instance.EGameState + " "+data.iError);
            Singleton<NetControl>.Instance.OnReLoginEnd(false);
        }

        private void ReLogIn()
        {
            UIMain.Instance.ReLogin();
        }

        /// <summary>
        /// First-login path: flags LoginManager, ends the login wait UI, lets LogInUI run its
        /// first-login handling and hides any message box.
        /// </summary>
        public void LoginSuccessFirst()
        {
            Singleton<LoginManager>.Instance.bFirstLogin = true;
            Singleton<NetControl>.Instance.m_kLoginNetControlPhase.EndWaitUI();
            LogInUI ui = UISystem.GetUI<LogInUI>();
            ui.LoginSuccessFirst();
            UISystem.GetUI<MessageBoxUI>().Hide();
            IsNewPlayer = true;
        }

        /// <summary>
        /// Scans every VIP row, so row order does not matter, and keeps the largest id whose pay
        /// threshold is at or below the value. For example, thresholds 0, 100 and 500 for ids 1, 2
        /// and 3 give 2 for a value of 300. Returns 0 when no row qualifies.
        /// </summary>
        public static int GetVipLevelByDBS(int dms)
        {
            int vip = 0;
            int max = Logic.StaticData.KVIPTableInfo.GetSize();
            for (int i = 0; i < max; i++)
            {
                if (Logic.StaticData.KVIPTableInfo.At(i).iPayValue <= dms)
                {
                    vip = Math.Max(vip, Logic.StaticData.KVIPTableInfo.At(i).uID);
                }
            }
            return vip;
        }

        public void LoginSuccess(SeLC_LoginSuccess data)
        {
            // Server time is set first, before TimeManager.Now is read later in this method.
            TimeManager.SetServerTime((int)data.uCurTime);

            GuideManager.Instance.AddEventListener();

            // The loading screen may be absent, so its progress is reset only when it exists.
            if (UISystem.GetUI<LoadingUI>() != null)
            {
                UISystem.GetUI<LoadingUI>().UpdateProgressBar(0);
            }

            // Marks the player as logged in before any player data is stored.
            BLogIn = true;
            Singleton<CharacterDataMgr>.Instance.SetPlayerBaseData(data.kPlayer);
            Singleton<CharacterDataMgr>.Instance.SetGold(data.kPlayer.iGold);
            Singleton<CharacterDataMgr>.Instance.SetDiamond(data.kPlayer.iDiamond);
            Singleton<CharacterDataMgr>.Instance.SetBillDiamond(data.kPlayer.iBillInDiamond);

			// VIP level comes from billed diamonds, not current diamonds.
			Singleton<CharacterDataMgr>.Instance.SetVipLevel(GetVipLevelByDBS(data.kPlayer.iBillInDiamond));

            Singleton<SuperUnitNetWork>.Instance.SendQueryAllSuperUnit();
            Client.LuckDrawMgr.Instance.InitBuyInfoDic();
            Singleton<ClientMain>.Instance.SetDebugText(NetSend.strIPCurrent);
            // Reads the level after the player base data above has been stored.
            Singleton<CharacterDataMgr>.Instance.SetCardHole(NetData.Instance.GetCardGirdCount(Singleton<CharacterDataMgr>.Instance.GetLevel()));
            bLoginSuccessUpdate = true;
            ActivityDataMgr.Instance.m_LoginTime = TimeManager.Now;

            // Rand code and player id are stored before GeMain's local PVP id is copied from
            // CharacterDataMgr.
            Singleton<CharacterDataMgr>.Instance.SetRandCode(data.uRandCode);
            Singleton<CharacterDataMgr>.Instance.SetPlayerRanID(data.uPlayerID);
            GeMain.Instance.iPvpLocalID = Singleton<CharacterDataMgr>.Instance.GetPlayerID();

            Singleton<SuperUnitDataMgr>.Instance.Clear();

            Singleton<PersistenceDataMgr>.Instance.WriteChatMessage(true);

            Singleton<LevelNetWork>.Instance.UpdateCostSar(data.kPlayer.iCostStar);
            LocalNotificationPush.Instance.LoginSuccessPushNotification = true;
            Client.LuckDrawMgr.Instance.GetNotification();
            Singleton<ShowNewContentMgr>.Instance.InitData();
            Main.Instance.InitNextDayNetUpdate();

            GameAssistSound.InitAudioSource();

            // Saves LoginManager's account and password with today's day-of-year as text, then
            // queues the follow-up queries.
            Singleton<PersistenceDataMgr>.Instance.SaveUserInformation(Singleton<LoginManager>.Instance.Account, Singleton<LoginManager>.Instance.Password, DateTime.Today.DayOfYear.ToString());
            SendQueryInfo();
        }

        /// <summary>
        /// Sends requests only; none of their replies are awaited here.
        /// </summary>
        public void SendQueryInfo()
        {
            Singleton<PVPRankDataMrg>.Instance.SendQuerySelfToplist(SeToplistType.STT_LEAGUE);

            Singleton<PVPMatchNetWork>.Instance.SendQueryPVPWeekFree(LevelDataMgr.PVPTYPE.PVPST_1V1);
            WorldBossNetwork.Instance.ChallengeBossInfoReq();
            WorldBossNetwork.Instance.SendQuaryBossDamage();
            MailSystemNetwork.Instance.SeCL_MailQuery(0);
            Singleton<TreasureNetWork>.Instance.SendQueryTreasureTimes();
            PvpShopNetwork.Instance.QueryPvpShopInfo();
            Singleton<ExpeditionNetwork>.Instance.SendQueryExpeditionInfo();
            NetSend.Instance.SendQueryToplist();
            NetSend.Instance.SendQueryGloryData();
            NetSend.Instance.SendQueryDailyData();
            NetSend.Instance.SendQueryMoneyBoxTimes();
            NetSend.Instance.SendQueryVipGiftInfo();
            NetSend.Instance.SendQueryEatLaunchInfo();
            NetSend.Instance.SendQueryAllBarrier();
            NetSend.Instance.SendQueryAllHero();
            NetSend.Instance.SendQueryAllLeague();
            NetSend.Instance.SendQueryEatLaunchInfo();
            NetSend.Instance.SendQueryScienceData();
            NetSend.Instance.SendQueryMagicData();
            NetSend.Instance.SendQueryFriend();

            Singleton<ItemNetWork>.Instance.SendQueryAllItem();
            NetSend.Instance.SendSecl_DemandUnitData();

            // Fires after all the requests above are sent; the guide data request follows it.
            LuaUtil.TriggerLuaEvent("OnLogInOK");

            //请求处于新手前期时候的新手引导资料
            NetSend.Instance.SendGuideData();
        }

        public void OnClientData(SeLC_ClientData data)
        {
            // A true result sends the player straight to town below; otherwise the guide branch
            // runs.
            bool bNoGuide = GuideManager.Instance.InitGuideData(data.kSavedData.sByteCnt, data.kSavedData.abyData);
            // Builds a space-separated list of the first sByteCnt bytes as decimal numbers, used
            // only for the log line.
            string cs = string.Empty;
            for (int i = 0; i < data.kSavedData.sByteCnt; i++)
            {
                cs += " " + data.kSavedData.abyData[i];
            }

            if (UnityEngine.Application.platform == RuntimePlatform.WindowsEditor)
            {
                Log.Debug("InitGuideData = " + cs);
            }
            else
            {
                Log.Debug("InitGuideData = " + cs);
            }

            if (bNoGuide)
            {
                UISystem.DestroyUI<LogInUI>();
                UISystem.ShowUI<TownUI>();
                UIMain.Instance.EUIState = UIMain.UIState.US_TOWN;
            }
            else
            {
                // Guide branch: the nickname panel is hidden only if the login UI still exists.
                // Then a debug skip-guide setting shows the skip prompt, a finished first step
                // resumes the guide without skipping, and otherwise the start animation plays.
                if (UISystem.IsUIExist<LogInUI>())
                {
                    UISystem.GetUI<LogInUI>().HideNickNameUI();
                }
                if (Singleton<DebugCfg>.Instance.DebugCfgData.bSkipGuide)
                {
                    UISystem.ShowUI<SkipGuideUI>();
                }
                else if (GuideManager.Instance.GetStepDone(1))
                {
                    SkipGuideUI.NotSkipGuide();
                }
                else
                {
                    UISystem.ShowUI<StartAnimationUI>();
                }
            }

            // Runs after either branch, so the login phase always ends as successful once client
            // data arrives.
            Singleton<NetControl>.Instance.kLoginNetControlPhase.OnLoginEnd(true);
        }

        /// <summary>
        /// Copies the first Count entries into hero manager records, skipping null slots; Count
        /// must not exceed the array length. Guide system data is initialized only after all heroes
        /// are added.
        /// </summary>
        public void SetRecruitHero(SePlayerHeroData[] kHeros, int Count)
        {
            for (int i = 0; i < Count; ++i)
            {
                if (kHeros[i] == null)
                    continue;
                PlayerHeroData PlayerHeroData = new PlayerHeroData();
                PlayerHeroData.AccountID = kHeros[i].uAccountID;
                PlayerHeroData.HeroID = kHeros[i].uHeroID;
                PlayerHeroData.HeroTypeID = kHeros[i].uHeroTypeID;
                PlayerHeroData.Level = kHeros[i].iLevel;
                PlayerHeroData.Rank = kHeros[i].iRank;
                PlayerHeroData.RankCount = kHeros[i].iRankCount;
                PlayerHeroData.SkillLockFlag = kHeros[i].uSkillLockFlag;
                PlayerHeroData.Skills = kHeros[i].uSkills;
                Singleton<CharacterHeroMgr>.Instance.AddHeroData(PlayerHeroData);
            }
            Singleton<GameGuideSystemMgr>.Instance.InitData(4);
        }

        #endregion
    }
}
