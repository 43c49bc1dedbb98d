/*
 * Runs the client side of a frame-stepped battle and passes battle events on to the UI, camera and
 * sound. Player actions become frame-stamped commands: in PvP they are serialized and sent to the
 * server, and otherwise they are appended straight to the local command list. Commands from the
 * server arrive through the Pvp* handlers and OnStartRecvRaceCmd into OnRecvCmd, which also moves
 * the shared iMaxGameFrame forward. UpdateLogic decides how many fixed frames to run against that
 * buffer, and LogicDoUpdate hands each frame's due commands to BeMain.KLogicMain before stepping
 * it. In the Windows editor, both sent and received commands are held in lists that
 * UpdateDelaySendRaceCmd and UpdateDelayRecvRaceCmd release with random lag, and Reset or
 * OnStartGame clear the frame state between battles.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Logic;

namespace Logic
{
	public class GeMain : IClientMain
	{
		/// <summary>
		/// The private constructor leaves m_Instance, built by the static field initializer, as the
		/// only instance, reached through Instance.
		/// </summary>
		private GeMain()
		{
		}
		public static GeMain Instance {
			get {
				return m_Instance;
			}
		}
		public System.UInt32 iPvpLocalID;
		public Int32 iPvPLocalIndex;
		/// <summary>
		/// Looks up the local player by iPvpLocalID and returns -1 while that ID is not in
		/// m_kAllPlayer, for example after Reset has cleared the dictionary.
		/// </summary>
		public int IPvPIndex {
			get {
				GePlayerInfo kInfo;
				if (!m_kAllPlayer.TryGetValue(iPvpLocalID, out kInfo)) {
					return -1;
				}
				return kInfo.iPlayerIndex;
			}
		}
		public void SendRaceCmd(Protocol.IProtocol p)
		{
			Protocol.SeCL_GameCmd kCmd = new Protocol.SeCL_GameCmd();
			// The MemoryStream wraps the command's own byData array, so the protocol writes its
			// bytes straight into the package; a stream over a fixed array cannot grow, so the
			// payload must fit in byData.
			MemoryStream ms = new MemoryStream(kCmd.kPackage.byData);
			Protocol.ProtocolWriter w = new Protocol.ProtocolWriter(ms);
			p.ToStream(w);
			// After ToStream the stream position equals the number of bytes written, which is
			// stored as the package length.
			kCmd.kPackage.sBytes = (short)ms.Position;
			
			OnStartSendRaceCmd(kCmd);
		}
		public void OnStartSendRaceCmd(Protocol.SeCL_GameCmd pCmd) {
			// In the Windows editor, outgoing commands are queued so UpdateDelaySendRaceCmd can
			// add artificial lag; on every other platform they go to the network at once.
			if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsEditor)
			{
				m_kRaceCmdDelaySendList.Add(pCmd);
			}
			else
			{
				NetWork.Instance.SendProtocol(pCmd);
			}
		}
		/// <summary>
		/// Releases queued editor commands at random intervals: either the whole queue at once or
		/// only the oldest command, following a countdown that is re-rolled after each flush.
		/// </summary>
		public void UpdateDelaySendRaceCmd(int iDealTime) {
			if (m_kRaceCmdDelaySendList.Count == 0)
				return;
			
			// A next-send time of 0 means no wait is pending; otherwise nothing is sent until real
			// time passes it.
			if ((m_fNextDelaySendTime > 0) && (m_fNextDelaySendTime > UnityEngine.Time.realtimeSinceStartup))
				return;
			
			// Negative delay settings are raised to 0, and the two bounds are reordered below, so
			// a min of 80 and a max of 30 still give the range 30..80.
			int iRealMinLag = UnityEngine.Mathf.Max(0, RaceCmdDelay.Instance.MinSendRaceCmdDelay);
			int iRealMaxLag = (int)UnityEngine.Mathf.Max(0, RaceCmdDelay.Instance.MaxSendRaceCmdDelay);
			
			int iReadlMin = (int)UnityEngine.Mathf.Min(iRealMinLag, iRealMaxLag);
			int iReadlMax = (int)UnityEngine.Mathf.Max(iRealMinLag, iRealMaxLag);
			
			// Unity's integer Random.Range excludes the upper bound, so the delay is in [min, max)
			// milliseconds, or exactly min when both are equal, and it is divided by 1000 to get
			// seconds.
			m_fNextDelaySendTime = UnityEngine.Time.realtimeSinceStartup + UnityEngine.Random.Range(iReadlMin, iReadlMax) / 1000.0f;
			
			// When the countdown is used up, every queued command is flushed together and the
			// countdown is set to 0, 1 or 2 single sends before the next flush.
			if (m_iLeftDelaySendCount <= 0)
			{
				m_iLeftDelaySendCount = UnityEngine.Random.Range(0, 3);	// 最大合并发送3帧的指令
				
				foreach (var item in m_kRaceCmdDelaySendList)
				{
					NetWork.Instance.SendProtocol((Protocol.SeCL_GameCmd)item);
				}
				
				m_kRaceCmdDelaySendList.Clear();
			}
			else
			{
				// While the countdown is positive, only the oldest command is sent, keeping the
				// original order.
				m_iLeftDelaySendCount--;
				
				Protocol.SeCL_GameCmd sendCmd = (Protocol.SeCL_GameCmd)m_kRaceCmdDelaySendList[0];
				m_kRaceCmdDelaySendList.RemoveAt(0);
				
				NetWork.Instance.SendProtocol(sendCmd);
			}
		}
		
		public void OnStartRecvRaceCmd(RaceCmdData kData) {
			// The editor-only receive queue mirrors the send side; on other platforms commands go
			// straight to OnRecvCmd.
			if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsEditor)
			{
				m_kRaceCmdDelayRecvList.Add(kData);
			}
			else
			{
				OnRecvCmd(kData.iFrame, kData);
			}
		}
		
		/// <summary>
		/// Works like UpdateDelaySendRaceCmd, but it delivers into OnRecvCmd, so iMaxGameFrame only
		/// advances when a queued command is released.
		/// </summary>
		public void UpdateDelayRecvRaceCmd(int iDealTime) {
			if (m_kRaceCmdDelayRecvList.Count == 0)
				return;
			
			if ((m_fNextDelayRecvTime > 0) && (m_fNextDelayRecvTime > UnityEngine.Time.realtimeSinceStartup))
				return;
			
			int iRealMinLag = UnityEngine.Mathf.Max(0, RaceCmdDelay.Instance.MinRecvRaceCmdDelay);
			int iRealMaxLag = (int)UnityEngine.Mathf.Max(0, RaceCmdDelay.Instance.MaxRecvRaceCmdDelay);
			
			int iReadlMin = (int)UnityEngine.Mathf.Min(iRealMinLag, iRealMaxLag);
			int iReadlMax = (int)UnityEngine.Mathf.Max(iRealMinLag, iRealMaxLag);
			
			m_fNextDelayRecvTime = UnityEngine.Time.realtimeSinceStartup + UnityEngine.Random.Range(iReadlMin, iReadlMax) / 1000.0f;
			
			if (m_iLeftDelayRecvCount <= 0)
			{
				// Random.Range(0, 3) yields 0, 1 or 2 single deliveries before the next full
				// flush.
				m_iLeftDelayRecvCount = UnityEngine.Random.Range(0, 3);	// 最大合并发送3帧的指令
				
				foreach (var item in m_kRaceCmdDelayRecvList)
				{
					OnRecvCmd(item.iFrame, item);
				}
				
				m_kRaceCmdDelayRecvList.Clear();
			}
			else
			{
				m_iLeftDelayRecvCount--;
				
				RaceCmdData Data = m_kRaceCmdDelayRecvList[0];
				m_kRaceCmdDelayRecvList.RemoveAt(0);
				OnRecvCmd(Data.iFrame, Data);
			}
		}
		
		public void SendCreateUnit(uint uPlayerID, Int32 iIndex) {
			// In PvP the card index goes to the server and comes back through PvpOnRecvCmd;
			// otherwise the command is appended locally and stamped with the current MaxGameFrame.
			if (GameState.GS_PVP == ClientMain.Instance.EGameState)
			{
				Protocol.SeRA_UseCard kCmd = new Protocol.SeRA_UseCard
				{
					iCmd = (int)iIndex,
				};
				SendRaceCmd(kCmd);
			}
			else
			{
				RaceCmdData Data = new RaceCmdData();
				Data.eCmdType = RaceCmdType.CreateNewUnit;
				Data.iCardIndex = (int)iIndex;
				// LogicDoUpdate runs any command whose frame is not above iCurGameFrame, so a
				// command stamped with MaxGameFrame runs once the game has stepped up to that
				// frame.
				Data.iFrame = GeMain.MaxGameFrame;
				Data.uiPlayerID = uPlayerID;
				
				GeMain.Instance.AddRecvCmd(Data);
			}
		}
		
		public void SendUseSuperUnit(uint uPlayerID) {
			if (GameState.GS_PVP == ClientMain.Instance.EGameState)
			{
				Protocol.SeRA_UseSuperUnit kCmd = new Protocol.SeRA_UseSuperUnit();
				SendRaceCmd(kCmd);
			}
			else
			{
				RaceCmdData Data = new RaceCmdData();
				Data.eCmdType = RaceCmdType.UseSuperUnit;
				Data.iFrame = GeMain.MaxGameFrame;
				Data.uiPlayerID = uPlayerID;
				
				GeMain.Instance.AddRecvCmd(Data);
			}
		}

		public void SendUpgradeGoldLevel(uint uPlayerID)
		{
			if (GameState.GS_PVP == ClientMain.Instance.EGameState)
			{
				Protocol.SeRA_UpgradeGoldLevel kCmd = new Protocol.SeRA_UpgradeGoldLevel();
				SendRaceCmd(kCmd);
			}
			else
			{
				RaceCmdData Data = new RaceCmdData();
				Data.eCmdType = RaceCmdType.UpgradeGoldLevel;
				Data.iFrame = GeMain.MaxGameFrame;
				Data.uiPlayerID = uPlayerID;

				GeMain.Instance.AddRecvCmd(Data);
			}
		}
		
		// 召唤英雄
		public void SendAddHero(uint uPlayerID, float fPosX, float fPosZ)
		{
			// Positions are sent as fixed-point hundredths truncated toward zero, for example
			// 3.456 becomes 345, so every peer gets the same integers.
			Int32 iX = (Int32)(fPosX * 100f);
			Int32 iY = (Int32)(fPosZ * 100f);
			if (GameState.GS_PVP == ClientMain.Instance.EGameState)
			{
				Protocol.SeRA_UseHero kCmd = new Protocol.SeRA_UseHero
				{
					iX = iX,
					iY = iY,
				};
				SendRaceCmd(kCmd);
			}
			else
			{
				RaceCmdData Data = new RaceCmdData();
				Data.eCmdType = RaceCmdType.AddHero;
				Data.iFrame = GeMain.MaxGameFrame;
				Data.uiPlayerID = uPlayerID;
				Data.iHeroPosX = iX;
				Data.iHeroPosY = iY;
				
				GeMain.Instance.AddRecvCmd(Data);
			}
		}
		
		// 英雄复活
		public void SendHeroReborn(uint uPlayerID) {
			if (GameState.GS_PVP == ClientMain.Instance.EGameState)
			{
				Protocol.SeRA_HeroReborn kCmd = new Protocol.SeRA_HeroReborn();
				SendRaceCmd(kCmd);
			}
			else
			{
				RaceCmdData Data = new RaceCmdData();
				Data.eCmdType = RaceCmdType.HeroReborn;
				Data.iFrame = GeMain.MaxGameFrame;
				Data.uiPlayerID = uPlayerID;
				
				GeMain.Instance.AddRecvCmd(Data);
			}
		}
		
		public void SendUseMagic(uint uPlayerID, float iPosX, float iPosZ, long iHitUnitID = -1)
		{
			Int32 iX = (Int32)(iPosX * 100f);
			Int32 iY = (Int32)(iPosZ * 100f);
			
			if (GameState.GS_PVP == ClientMain.Instance.EGameState)
			{
				// The default ID of -1 selects a position-targeted cast, and any other ID sends a
				// unit-targeted cast; the local path stores both the ID and the position.
				if (iHitUnitID == -1) {
					Protocol.SeRA_UseMagicPos kCmd = new Protocol.SeRA_UseMagicPos
					{
						iX = iX,
						iY = iY,
					};
					SendRaceCmd(kCmd);
				} else {
					Protocol.SeRA_UseMagicTarget kCmd = new Protocol.SeRA_UseMagicTarget
					{
						iUnitID = iHitUnitID,
					};
					SendRaceCmd(kCmd);
				}
			}
			else
			{
				RaceCmdData Data = new RaceCmdData();
				Data.eCmdType = RaceCmdType.UseMagic;
				Data.iFrame = GeMain.MaxGameFrame;
				Data.uiPlayerID = uPlayerID;
				Data.iMagicUnitID = iHitUnitID;
				Data.iMagicPosX = iX;
				Data.iMagicPosY = iY;
				
				GeMain.Instance.AddRecvCmd(Data);
			}
		}
		
		public void SendSetTimeScale(uint uPlayerID, float fTimeScale) {
			// The scale is sent as hundredths, so 1.5 becomes 150, and OnSetTimeScale divides by
			// 100 to get it back.
			Int32 iTimeScale = (Int32)(fTimeScale * 100f);
			
			if (GameState.GS_PVP == ClientMain.Instance.EGameState)
			{
			}
			else
			{
				// Builds a local command only outside PvP, stamped with the current MaxGameFrame.
				RaceCmdData Data = new RaceCmdData();
				Data.eCmdType = RaceCmdType.SetTimeScale;
				Data.iFrame = GeMain.MaxGameFrame;
				Data.uiPlayerID = uPlayerID;
				Data.iTimeScale = iTimeScale;
				
				GeMain.Instance.AddRecvCmd(Data);
			}
		}
		
		public void SendFriendSupport(uint uPlayerID)
		{
			if (GameState.GS_PVP == ClientMain.Instance.EGameState)
			{
			}
			else
			{
				// Builds a local friend-support command only outside PvP; no field other than the
				// player and frame is set.
				RaceCmdData Data = new RaceCmdData();
				Data.eCmdType = RaceCmdType.FriendSupport;
				Data.uiPlayerID = uPlayerID;
				Data.iFrame = GeMain.MaxGameFrame;
				
				GeMain.Instance.AddRecvCmd(Data);
			}
		}
		
		public void SendChooseUnitScience(uint uPlayerID, int uScienceIdx)
		{
			if (GameState.GS_PVP == ClientMain.Instance.EGameState)
			{
				// The science choice travels as the Shopping protocol in PvP and as a
				// ChooseUnitScience command locally.
				Protocol.SeRA_Shopping kCmd = new Protocol.SeRA_Shopping
				{
					uScienceID = (int)(uScienceIdx),
				};
				SendRaceCmd(kCmd);
			}
			else
			{
				RaceCmdData Data = new RaceCmdData();
				Data.eCmdType = RaceCmdType.ChooseUnitScience;
				Data.iFrame = GeMain.MaxGameFrame;
				Data.uiPlayerID = uPlayerID;
				Data.uScienceIdx = uScienceIdx;
				
				GeMain.Instance.AddRecvCmd(Data);
			}
		}
		
		public void SendUseHeroSkill(uint uPlayerID)
		{
			if (GameState.GS_PVP == ClientMain.Instance.EGameState)
			{
				Protocol.SeRA_UseHeroSkill kCmd = new Protocol.SeRA_UseHeroSkill();
				SendRaceCmd(kCmd);
			}
			else
			{
				RaceCmdData Data = new RaceCmdData();
				Data.eCmdType = RaceCmdType.UseHeroSkill;
				Data.iFrame = GeMain.MaxGameFrame;
				Data.uiPlayerID = uPlayerID;
				
				GeMain.Instance.AddRecvCmd(Data);
			}
		}
		
		/// <summary>
		/// Per-player record kept in m_kAllPlayer under uPlayerID; iPlayerIndex is the index that
		/// the logic calls in LogicDoUpdate receive, and kPlayerAI is stepped by UpdateAI.
		/// </summary>
		public class GePlayerInfo
		{
			public System.UInt32 uPlayerID;
			public Int32 iPlayerIndex;
			
			public string acName;
			
			public GePlayerAI kPlayerAI = new GePlayerAI(AIType.AI_PLAYER);
		}
		
		public enum GameSubState
		{
			GS_NULL = 0,
			GS_TEACH = 1,
		}
		
		public GameSubState eGameSubState;
		
		/// <summary>
		/// Registered players by ID; the PvP leave, net-dead and re-enter handlers ignore unknown
		/// IDs, while GetPlayerIndex requires the ID to be present.
		/// </summary>
		public Dictionary<System.UInt32, GePlayerInfo> m_kAllPlayer = new Dictionary<System.UInt32, GePlayerInfo>();
		
		public List<Protocol.IProtocol> m_kRaceCmdDelaySendList = new List<Protocol.IProtocol>();
		/// <summary>
		/// Countdown of single sends left before the next full flush of the editor send queue.
		/// </summary>
		private Int32 m_iLeftDelaySendCount;
		/// <summary>
		/// Real time in seconds before which no queued send happens; 0 means no wait is pending.
		/// </summary>
		private float m_fNextDelaySendTime;
		
		private float m_fNextDelayRecvTime;
		private Int32 m_iLeftDelayRecvCount;
		public List<RaceCmdData> m_kRaceCmdDelayRecvList = new List<RaceCmdData>();
		
		private static GeMain m_Instance  = new GeMain();

		/// <summary>
		/// The highest frame the game may run. In PvP OnRecvCmd sets it from the server's frame, in
		/// the PvE-type states UpdateLogic advances it, and it is static and shared with the Send*
		/// stamps.
		/// </summary>
		private static int iMaxGameFrame = 0;
		
		/// <summary>
		/// Length of one logic frame in the time units that callers pass as iDealTime; every
		/// stepped frame passes this value to m_mLogic.UpdateLogic.
		/// </summary>
		const Int32 iFrameInterval = 10;
		
		/// <summary>
		/// Commands for the whole battle in arrival order; entries are not removed while playing,
		/// and iCurCmdIndex marks the first command not yet dispatched.
		/// </summary>
		private List<RaceCmdData> kRaceDataList = new List<RaceCmdData>();
		private Int32 iCurCmdIndex = 0;
		
		private Int32 iCurGameTime = 0;
		private Int32 iDeltaGameTime = 0;
		private Int32 iCurGameFrame = 0;
		
		/// <summary>
		/// Accumulated PvE time not yet turned into frames.
		/// </summary>
		private Int32 iPvETimeCount;
		/// <summary>
		/// Makes sure the unit HP hint after the game ends is shown only once until Reset clears
		/// the flag.
		/// </summary>
		private bool bIsHintBoard;
		private Int32 iLastCachePackage;
		/// <summary>
		/// Set after the buffer ran dry; while it is set, UpdateLogic waits until iCachePackage
		/// frames are buffered again.
		/// </summary>
		private bool bCachingPackage;
		/// <summary>
		/// Set when the buffer is far ahead; while it is set, UpdateLogic runs extra frames to
		/// catch up.
		/// </summary>
		private bool bQuickPlayingPackage;
		
		static public int RaceCmdDataCount
		{
			get{
				return Instance.kRaceDataList.Count;
			}
		}
		
		static public int MaxGameFrame
		{
			get
			{
				return iMaxGameFrame;
			}
		}
		
		/// <summary>
		/// Appends without changing iMaxGameFrame; this is the local path the Send* methods use
		/// outside PvP.
		/// </summary>
		public void AddRecvCmd(RaceCmdData kData)
		{
			kRaceDataList.Add(kData);
		}

		public void PvpOnPlayerLeave(uint uiPlayerID, int iFrame)
		{
			// Events about the local player and about IDs not in m_kAllPlayer are ignored; other
			// events become frame-stamped commands on the normal receive path.
			if (uiPlayerID == iPvpLocalID)
			{
				// 只处理非自己的逃跑命令
				return;
			}
			if (!m_kAllPlayer.ContainsKey(uiPlayerID))
			{
				return;
			}
			
			RaceCmdData kData = new RaceCmdData();
			kData.eCmdType = RaceCmdType.PlayerLeave;
			kData.iFrame = iFrame;
			kData.uiPlayerID = uiPlayerID;
			
			OnStartRecvRaceCmd(kData);
		}
		public void PvpOnPlayerNetDead(uint uiPlayerID, int iFrame)
		{
			if (uiPlayerID == iPvpLocalID)
			{
				// 只处理非自己的逃跑命令
				return;
			}
			if (!m_kAllPlayer.ContainsKey(uiPlayerID))
			{
				return;
			}
			
			RaceCmdData kData = new RaceCmdData();
			kData.eCmdType = RaceCmdType.PlayerNetDead;
			kData.iFrame = iFrame;
			kData.uiPlayerID = uiPlayerID;
			
			OnStartRecvRaceCmd(kData);
		}
		public void PvpOnPlayerReEnter(uint uiPlayerID, int iFrame)
		{
			if (uiPlayerID == iPvpLocalID)
			{
				// 只处理非自己的逃跑命令
				return;
			}
			if (!m_kAllPlayer.ContainsKey(uiPlayerID))
			{
				return;
			}
			
			RaceCmdData kData = new RaceCmdData();
			kData.eCmdType = RaceCmdType.PlayerReEnter;
			kData.iFrame = iFrame;
			kData.uiPlayerID = uiPlayerID;
			
			OnStartRecvRaceCmd(kData);
		}
		
		public void PvpOnRecvCmd(uint uiPlayerID, Int32 iCardIndex, Int32 iFrame)
		{
			RaceCmdData kData = new RaceCmdData();
			kData.eCmdType = RaceCmdType.CreateNewUnit;
			kData.iCardIndex = iCardIndex;
			kData.iFrame = iFrame;
			kData.uiPlayerID = uiPlayerID;
			
			// The PVP loading UI change is requested on every received card command, not only the
			// first.
			PVPLoading.Instance.ChangeUIToPVPLoading();
			OnStartRecvRaceCmd(kData);
		}
		
		public void PvpOnUseHero(uint uiPlayerID, Int32 iFrame, Int32 iPosX, Int32 iPosY) {
			RaceCmdData kData = new RaceCmdData();
			kData.eCmdType = RaceCmdType.AddHero;
			kData.iFrame = iFrame;
			kData.uiPlayerID = uiPlayerID;
			kData.iHeroPosX = iPosX;
			kData.iHeroPosY = iPosY;
			
			OnStartRecvRaceCmd(kData);
		}

		public void PvpUpgradeGoldLevel(uint uiPlayerID, Int32 iFrame)
		{
			RaceCmdData kData = new RaceCmdData();
			kData.eCmdType = RaceCmdType.UpgradeGoldLevel;
			kData.iFrame = iFrame;
			kData.uiPlayerID = uiPlayerID;

			OnStartRecvRaceCmd(kData);
		}
		
		public void PvpOnUseHeroReborn(uint uiPlayerID, Int32 iFrame)
		{
			RaceCmdData kData = new RaceCmdData();
			kData.eCmdType = RaceCmdType.HeroReborn;
			kData.iFrame = iFrame;
			kData.uiPlayerID = uiPlayerID;
			
			OnStartRecvRaceCmd(kData);
		}
		
		public void PvpUseSuperUnit(uint uiPlayerID, Int32 iFrame)
		{
			RaceCmdData kData = new RaceCmdData();
			kData.eCmdType = RaceCmdType.UseSuperUnit;
			kData.iFrame = iFrame;
			kData.uiPlayerID = uiPlayerID;
			
			OnStartRecvRaceCmd(kData);
		}
		
		public void PvpOnUseMagic(uint uiPlayerID, Int32 iFrame, long iUnitID, Int32 iPosX, Int32 iPosY)
		{
			RaceCmdData kData = new RaceCmdData();
			kData.eCmdType = RaceCmdType.UseMagic;
			kData.iFrame = iFrame;
			kData.uiPlayerID = uiPlayerID;
			kData.iMagicUnitID = iUnitID;
			kData.iMagicPosX = iPosX;
			kData.iMagicPosY = iPosY;
			
			OnStartRecvRaceCmd(kData);
		}

		public void PvpOnChooseUnitScience(uint uiPlayerID, Int32 iFrame, int uScienceIdx)
		{
			RaceCmdData kData = new RaceCmdData();
			kData.eCmdType = RaceCmdType.ChooseUnitScience;
			kData.iFrame = iFrame;
			kData.uiPlayerID = uiPlayerID;
			kData.uScienceIdx = uScienceIdx;
			
			OnStartRecvRaceCmd(kData);
		}
		
		public void PvpOnUseHeroSkill(uint uiPlayerID, Int32 iFrame)
		{
			RaceCmdData kData = new RaceCmdData();
			kData.eCmdType = RaceCmdType.UseHeroSkill;
			kData.iFrame = iFrame;
			kData.uiPlayerID = uiPlayerID;
			
			OnStartRecvRaceCmd(kData);
		}
		
		public void OnRecvCmd(Int32 iFrame, RaceCmdData kData)
		{
			// An entry with type NONE and player ID 0 is not stored, but it still moves
			// iMaxGameFrame forward, so it lets frames without actions run.
			if ((kData.eCmdType != RaceCmdType.NONE) || (kData.uiPlayerID != 0))
			{
				kRaceDataList.Add(kData);
			}
			
			// Plain assignment, not a maximum, so a lower incoming frame lowers iMaxGameFrame.
			iMaxGameFrame = iFrame;
			
			PVPCmdDelay.Instance.NotifyCmd(iFrame);		// 通知有指令到来
		}
		
		private Int32 iCachePackage = 12;
		
		public void SetCachePackageNum(Int32 iNum)
		{
			Log.Debug("SetCachePackageNum "+iNum);
			
			iCachePackage = iNum;
			
			// Clamps the cache size to 12..500, so 5 becomes 12 and 800 becomes 500.
			if (iCachePackage < 12)
				iCachePackage = 12;
			else if (iCachePackage > 500)
				iCachePackage = 500;
		}
		
		public Int32 GetCachePackageNum()
		{
			return iCachePackage;
		}
		
		public Int32 FrameInterval
		{
			get
			{
				return iFrameInterval;
			}
		}
		
		// the count of cache package is less than needed
		// so we need expand the cachepackage num
		public void ExpandCachePackageNum()
		{
			// Passes the current size to PVPCmdDelay; the size is only re-read from there in Reset
			// via GetCachePackageNum.
			PVPCmdDelay.Instance.ExpandDelayByCachePackage(iCachePackage);
		}
		
		public void UpdateRender(Int32 iDealTime)
		{
			// 渲染帧的操作
			GeUnitMgr.Instance.UpdateInRender ();
		}

		public void UpdateLogic(Int32 iDealTime) {
			// With no logic or after game over, the unit HP hint runs once and no frames are
			// stepped.
			if ( (null == BeMain.KLogicMain) || (BeMain.KLogicMain.BGameOver) ) {
				if (false == bIsHintBoard)
				{
					GeUnitMgr.Instance.HintUnitHp();
					bIsHintBoard = true;
				}
				return;
			}
			
			// Before the logic reports that the game has begun, time is not accumulated at all.
			if (false == BeMain.KLogicMain.BGameBegin)
				return ;

			int iNeedUpdateFrame = 0;
			
			if ((ClientMain.Instance.EGameState == GameState.GS_PVE) 
				|| (ClientMain.Instance.EGameState == GameState.GS_TREASURE_BARRIER)
				|| (ClientMain.Instance.EGameState == GameState.GS_TREASURE_PLAYER)
				|| (ClientMain.Instance.EGameState == GameState.GS_EXPEDION) 
				|| (ClientMain.Instance.EGameState ==  GameState.GS_WORLDBOSS)) {		// 客户端PVE战斗
				
				// 个人赛按实际帧速运行
				if (false == m_bPause)
				{
					iPvETimeCount += iDealTime;
					// Turns elapsed time into whole frames with a strict comparison, so a total of
					// exactly 10 waits for more; a total of 25 gives 2 frames and carries 5. Each
					// frame also raises iMaxGameFrame, so PvE is never limited by a buffer.
					while(iPvETimeCount > GeMain.Instance.FrameInterval) {
						iPvETimeCount -= GeMain.Instance.FrameInterval;
						
						iNeedUpdateFrame++;
						++GeMain.iMaxGameFrame;
					}
				}
			}
			else {				// 要计算缓存的Pvp(包括向上缓存和固定缓存)
				iDeltaGameTime += iDealTime;
				// The PvP branch limits the frame count from elapsed time against how far the
				// received frames are ahead.
				iNeedUpdateFrame = iDeltaGameTime / iFrameInterval;
				
				// 1. 计算自己缓存的（目前客户端和其他客户端一致）
				Int32 iSelfCachePacakge = iMaxGameFrame - iCurGameFrame - 1;		// 现在不算拖
				
				// At the start of a battle nothing runs until at least iCachePackage frames have
				// arrived; resetting the time stops waiting time from being paid back later as a
				// burst.
				if (iMaxGameFrame < iCachePackage)
				{
					// 没有足够的包就等待
					iDeltaGameTime = 0;
					return ;
				}
				
				// Nothing is buffered, so the game stalls instead of running past the frames the
				// server has confirmed.
				if (iSelfCachePacakge <= 0)
				{
					iDeltaGameTime = 0;
					return ;
				}
				
				if (bCachingPackage)
				{
					// After running dry, play resumes only once the buffer is back to
					// iCachePackage frames.
					if (iSelfCachePacakge < iCachePackage)
					{
						// 可以让其他人只拿一个包了，所以不处理逻辑帧
						iDeltaGameTime = 0;
						return ;
					}
					else
					{
						bCachingPackage = false;
					}
				}
				else
				if (bQuickPlayingPackage)
				{
					// Catch-up mode: with a cache of 12, 40 buffered and 2 frames due, the surplus
					// 38 exceeds 12, so 2 + 38 / 12 = 5 frames run this update.
					Int32 iNeedUpdateFrameForBigger = iSelfCachePacakge - iNeedUpdateFrame;
					if (iNeedUpdateFrameForBigger > iCachePackage)
					{
						// 还是需要超过缓存播放
						// 超出的动态伸缩
						iNeedUpdateFrame = iNeedUpdateFrame + iNeedUpdateFrameForBigger / iCachePackage;
						iDeltaGameTime = 0;
						
						LogicDoUpdate(iNeedUpdateFrame);
						
						return;
					}
					else
					{
						// Once the surplus is no larger than the cache, normal pacing resumes.
						bQuickPlayingPackage = false;
					}
				}
				
				// When the buffer is more than twice the cache ahead, catch-up mode starts; this
				// update still runs only the normal count, and the catch-up begins next call.
				if (iSelfCachePacakge - iNeedUpdateFrame > 2 * iCachePackage)
				{
					bQuickPlayingPackage = true;
					iDeltaGameTime = 0;
					
					Log.Debug("iNeedUpdateFrame2 "+iMaxGameFrame+" "+iCurGameFrame+" "+iNeedUpdateFrame+" "+iDealTime+" "+bCachingPackage+" " + bQuickPlayingPackage);
				}
				else if (iSelfCachePacakge <= iNeedUpdateFrame)
				{
					// 如果包缓存不够，自己玩，不缓存
					iNeedUpdateFrame = iSelfCachePacakge;
					
					// iCachePackage只能在这里扩展
					ExpandCachePackageNum();
					
					Log.Debug("ExpandCachePackageNum "+iMaxGameFrame+" "+iCurGameFrame+" "+iNeedUpdateFrame+" "+iSelfCachePacakge+" "+iNeedUpdateFrame+" "+iCachePackage);
					
					bCachingPackage = true;
					iDeltaGameTime = 0;
				}
				else
				{
					// Keeps the remainder: a total of 27 runs 2 frames and carries 7.
					iDeltaGameTime -= iNeedUpdateFrame * iFrameInterval;
				}
			}
			
			// the logic update
			LogicDoUpdate(iNeedUpdateFrame);
		}
		
		private void LogicDoUpdate(int iNeedUpdateFrame)
		{
			// Each iteration dispatches the commands due at the current frame, then steps the
			// logic once.
			for (int i = 0; i < iNeedUpdateFrame; ++i) {
				if (iCurCmdIndex < kRaceDataList.Count)	{
					do {
						RaceCmdData kData = kRaceDataList[iCurCmdIndex];
						// The list is treated as ordered by frame: scanning stops at the first
						// command with a later frame, so anything after it waits even if it is
						// due.
						if (kData.iFrame > iCurGameFrame) {
							break;
						}
						
						// Entries with player ID 0 are skipped but still consumed. GetPlayerIndex
						// uses the dictionary indexer, which throws KeyNotFoundException for an
						// unregistered ID.
						if (kData.uiPlayerID != 0) {
							Int32 iPlayerIndex = GetPlayerIndex(kData.uiPlayerID);
							switch(kData.eCmdType) {
							case RaceCmdType.CreateNewUnit:
								BeMain.KLogicMain.CreateNewUnit(iPlayerIndex, kData.iCardIndex);
								break;
							case RaceCmdType.AddHero:
								BeMain.KLogicMain.AddHero(kData.iHeroPosX, kData.iHeroPosY, iPlayerIndex);
								break;
							case RaceCmdType.UseMagic:
								BeMain.KLogicMain.UseMagic(kData.iMagicPosX, kData.iMagicPosY, kData.iMagicUnitID, iPlayerIndex);
								break;
							case RaceCmdType.PlayerLeave:
								BeMain.KLogicMain.OnPlayerLeave(iPlayerIndex);
								break;
							case RaceCmdType.PlayerNetDead:
								BeMain.KLogicMain.OnPlayerNetDead(iPlayerIndex);
								break;
							case RaceCmdType.PlayerReEnter:
								BeMain.KLogicMain.OnPlayerReEnter(iPlayerIndex);
								break;
							case RaceCmdType.ChooseUnitScience:
								BeMain.KLogicMain.OnChooseUnitScience(iPlayerIndex, kData.uScienceIdx);
								break;
							case RaceCmdType.SetTimeScale:
								BeMain.KLogicMain.OnSetTimeScale(iPlayerIndex, kData.iTimeScale);
								break;
							case RaceCmdType.UseSuperUnit:
								BeMain.KLogicMain.UseSuperUnit(iPlayerIndex);
								break;
							case RaceCmdType.FriendSupport:
								BeMain.KLogicMain.UseFriendSupport(iPlayerIndex);
								break;
							case RaceCmdType.HeroReborn:
								BeMain.KLogicMain.RebornHero(iPlayerIndex);
								break;
							case RaceCmdType.UseHeroSkill:
								BeMain.KLogicMain.UseHeroSkill(iPlayerIndex);
								break;
							case RaceCmdType.UpgradeGoldLevel:
									BeMain.KLogicMain.UpgradeMaxMoney(iPlayerIndex);
								break;
							default:
								break;
							}
						}
						
						iCurCmdIndex++;
					} while(iCurCmdIndex < kRaceDataList.Count);
				}
				
				// The logic steps only after this frame's commands have been applied; then the
				// frame counter rises and the frame trigger fires with the new frame number.
				ClientMain.Instance.m_mLogic.UpdateLogic(iFrameInterval);
				iCurGameFrame++;
				
				GeFrameTrigger.Instance.FireFrameTrigger(iCurGameFrame);
				
				// While paused, at most one frame runs per call.
				if (m_bPause)
				{
					// 暂停，只走一帧
					break;
				}
			}
			// After the game ends during these frames, the render-side unit update is skipped.
			if (BeMain.KLogicMain.BGameOver) {
				return;
			}

			GeUnitMgr.Instance.UpdateInLogic();
		}

		public void SetGameOver(bool bGameEnd) {
            // Clears the pause so that the failure applied by ActSetGameFail(0) can play out.
            m_bPause = false;
			BeMain.KLogicMain.ActSetGameFail(0);
		}

		public void SetMagicSkillDamage(long iUnitID, Int32 iDamage, Int32 iCamp) {
			ClientMain.Instance.m_UIMain.AddMagicDamageAction(iUnitID, iDamage, iCamp);
		}
		
		/// <summary>
		/// Progress for three star slots; IGetStar returns this array itself, so callers see later
		/// changes.
		/// </summary>
		private int[] iGetStar = new int[3];
		public int[] IGetStar
		{
			get
			{
				return iGetStar;	
			}
		}
		
		/// <summary>
		/// 每拥有一颗星星，这里就会被调用
		/// 额外绘制，播报
		/// </summary>
		public void SetPlayerGetStar(int iIndex, int iNum, int iMaxNum)
		{
			// Only star indexes 0 to 2 are stored or shown.
			if (iIndex < 0 || iIndex >2) {
				return;
			}
			iGetStar[iIndex] = iNum;
			SetPlayerGetStar_Impl(iIndex, iNum, iMaxNum);
		}
		
		public void SetPlayerGetStar_Impl(int iIndex, int iNum, int iMax) {
			if (FighterView.Instance.GameUIInstance == null) {
				return;
			}
			
			FighterView.Instance.GameUIInstance.SetPlayerGetStar(iIndex, iNum, iMax);
			// The notice shows the current level's text for that star slot followed by "(num /
			// max)", for example "(2 / 5)", and only when both numbers are positive.
			if (UISystem.IsUIExist<UISystemNotice>())
			{
				// 通过iNum.
				if (iNum > 0 && iMax > 0)
				{
					string szTxt = string.Empty;
					if (iIndex == 0)
					{
						szTxt = string.Format(StaticData.KBarrierTableInfo.Get((uint)Singleton<LevelDataMgr>.Instance.ICurLevelID).acStar1+"({0} / {1})", iNum, iMax);
						UISystem.GetUI<UISystemNotice>().AddString(szTxt);
					}
					else if ( iIndex == 1)
					{
						
						szTxt = string.Format(StaticData.KBarrierTableInfo.Get((uint)Singleton<LevelDataMgr>.Instance.ICurLevelID).acStar2+"({0} / {1})", iNum, iMax);
						UISystem.GetUI<UISystemNotice>().AddString(szTxt);
					}
					else if ( iIndex == 2)
					{

						szTxt = string.Format(StaticData.KBarrierTableInfo.Get((uint)Singleton<LevelDataMgr>.Instance.ICurLevelID).acStar3+"({0} / {1})", iNum, iMax);
						UISystem.GetUI<UISystemNotice>().AddString(szTxt);
					}
				}
			}
		}
		
		public void SetMapDragArea(float fMax_x,float fMin_x)
		{
			CameraManager.Instance.goScCamera.GetComponent<CameraBase>().SetDragArea(fMax_x, fMin_x);
		}
		
		public void SetCameraDistance(float fDistance)
		{
			CameraManager.Instance.goScCamera.GetComponent<CameraBase>().fDistance = fDistance;
		}

        #region 暂停继续功能
        private bool m_bPause = false;
        // 暂停
        public bool Pause()
		{
            m_bPause = true;
			// Pulls iMaxGameFrame back to the frame already run; in PvP the next OnRecvCmd assigns
			// it again.
			iMaxGameFrame = iCurGameFrame;
			
			return m_bPause;
		}
        // 继续
        public bool Continue()
		{
            m_bPause = false;
			
			return m_bPause;
		}
        // 判断是否暂停
        public bool IsPause()
        {
            return m_bPause;
        }
		
		#endregion
		
		// 只有在战斗结束调用
		public void Reset()
		{
			// 下一场开始时使用
			SetCachePackageNum(PVPCmdDelay.Instance.GetCachePackageNum());
			
			// The next battle's cache size is read from PVPCmdDelay before ClearData runs, so this
			// order keeps the grown size.
			PVPCmdDelay.Instance.ClearData();
			
			bCachingPackage = false;
            m_bPause = false;
			bIsHintBoard = false;
			
			eGameSubState = GameSubState.GS_NULL;
			
			// Rewinds the dispatch position, the frame counters and the command list together, so
			// the next battle starts dispatching from its first command.
			iCurCmdIndex = 0;
			
			iCurGameTime = 0;
			iDeltaGameTime = 0;
			iCurGameFrame = 0;
			GeMain.iMaxGameFrame = 0;
			kRaceDataList.Clear();
			
			// Clears the players; the Pvp* handlers and GetPlayerIndex need them registered again
			// before the next battle.
			m_kAllPlayer.Clear();
			
			FighterSoundMgr.Instance.Clear();		// 内部会自动卸载资源
			
			GeEffectMgr.Instance.Clear();
			
			GeUnitMgr.Instance.ClearAllUnit();
		}
		
		public void OnStartGame() {
			// Clears the frame counters and all three command lists, but leaves players, cache
			// state and the pause flag as they are.
			iCurGameFrame = 0;
			GeMain.iMaxGameFrame = 0;
			kRaceDataList.Clear();
			m_kRaceCmdDelaySendList.Clear();
			m_kRaceCmdDelayRecvList.Clear();
		}
		
		private int GetPlayerIndex(uint uPlayerID) {
			// Throws KeyNotFoundException when the ID is not registered.
			GePlayerInfo kInfo = m_kAllPlayer[uPlayerID];
			return kInfo.iPlayerIndex;
		}

		public void OnUnitBeDamaged(BeUnit kBeDamagedUnit, BeUnit kSendDamageUnit, int iDamageNum, Int32 iSkillTypeID) {
			long iBeDamagedUnitID = kBeDamagedUnit.KAttr.iUnitID;
			
			long iSendDamageUnitID = kSendDamageUnit.KAttr.iUnitID;
			GeUnit kSendDamageGeUnit = GeUnitMgr.Instance.GetUnitByID(iSendDamageUnitID);
			// Nothing happens when the attacker has no render unit, not even the hurt sound on the
			// target.
			if (null == kSendDamageGeUnit)
			{
				return ;
			}
			
			if (FighterView.Instance.GameUIInstance != null)
			{
				FighterView.Instance.GameUIInstance.BuildDamage(iSendDamageUnitID);
			}
			GeUnit kBeDamagedGeUnit = GeUnitMgr.Instance.GetUnitByID(iBeDamagedUnitID);
			if (null != kBeDamagedGeUnit)
			{
				kBeDamagedGeUnit.PlaySound(SoundType.Hurt);
			}
			
			BeUnit kSendDamageBeUnit = BeMain.KLogicMain.ActGetUnitByID(iSendDamageUnitID);
			if (null != kSendDamageBeUnit)
			{
				UnitType eUnitType = (UnitType)kSendDamageBeUnit.KAttr.ICamp;
				if (GameState.GS_PVP == ClientMain.Instance.EGameState)
				{
					// In PvP, friend or enemy is judged against the local player's camp; otherwise
					// the camp value itself is cast to UnitType.
					eUnitType = (BeMain.KLogicMain.GetPlayerCamp(Instance.iPvPLocalIndex) == kSendDamageBeUnit.KAttr.ICamp)?(UnitType.Friend):(UnitType.Enemy);
				}
				
				// A friendly hero dealing damage triggers the hero-on assist, which also enables
				// the be-hit display.
				if ((kSendDamageBeUnit.KAttr.uUnitRace == UnitRaceType.U_Hero) &&
				    (eUnitType == UnitType.Friend))
				{
					AddGameAssist((int)GameAssistType.Type_HeroOn);
				}
			}
		}
		
		#region the interface for LUA

		/// <summary>
		/// camera move
		/// </summary>
		public void CameraMove(UnityEngine.Vector3 from, UnityEngine.Vector3 to, float duration) 
		{
			// Each call adds another TweenPosition component to the scene camera.
			TweenPosition kPosition = CameraManager.Instance.goScCamera.AddComponent<TweenPosition>();
			kPosition.from = from;
			kPosition.to = to;
			kPosition.duration = duration;
			kPosition.PlayForward();
		}
		
		public void SetDragArea(int idx, float value)
		{
			// idx indexes scDragArea directly, so an index outside the array throws.
			CameraManager.Instance.scDragArea[idx] = value;
		}
		
		public void FocusCamera(long iUnitID, int extraPosX = 0 , int extraPosZ = 0)
		{
			LevelFunction.FocusCamera(iUnitID, extraPosX, extraPosZ);
		}
		
		public void CameraPosJudge() {
			LevelFunction.CameraPosJudge();
		}
		
		// @text: the pop show text
		// @position: pop show position
		// @yOff: the dis between pop and unit
		// @time: show time 
		// other constation is 
		// pos.x is camera's right, pos.y is height of the ground, pos.z is camera's up
		// text, position in LevelFunction have the value. see the left function 
		// AddUnitPopOutside.
		
		public void AddUnitPop(long iUnitID, string text, string position, float yOff, int time)
		{
			UnitPopMGR.Instance.AddUnitPop(iUnitID, text, position, yOff, time);
		}
		
		public void ClearUnitPop() 
		{
			UnitPopMGR.Instance.ClearUnitPop();
		}
		
		public void SetMainCameraPosition(UnityEngine.Vector3 pos, Int32 iCamp)
		{
			// The camera moves only when the camp matches the local player's camp.
			UnitType eUnitType = (BeMain.KLogicMain.GetPlayerCamp(Instance.iPvPLocalIndex) == iCamp)?(UnitType.Friend):(UnitType.Enemy);
			if (eUnitType == UnitType.Friend)
			{
				CameraManager.Instance.goScCamera.GetComponent<RTSCamera>().SetCarmeraLocalPos(pos);
			}
		}
		
		#endregion
		
		// delay 
		public void ClientGameOver(Int32 iWinCamp, Int32 iGameEndDelay, bool bNoGameAward = false) {
			// Runs on Main's coroutine runner, so the delay depends on Main.Instance being active.
			Main.Instance.StartCoroutine(DelayGameOver(iWinCamp, iGameEndDelay, bNoGameAward));
		}
		
		System.Collections.IEnumerator DelayGameOver(Int32 iWinCamp, Int32 iGameEndDelay, bool bNoGameAward = false)
		{
			Singleton<LevelDataMgr>.Instance.IWinCamp = iWinCamp;
			
			// When the turn is one past the last, effects are cleared before the end sequence.
			if (Singleton<ClientMain>.Instance.m_mLogic.ICurTurn == Singleton<ClientMain>.Instance.m_mLogic.ActGetMaxTurn + 1) {
				// 优化卡顿：最后一次怪物波收尾做的工作较多，所以在收尾之前，先把衰减特效清理了
				GeEffectMgr.Instance.Clear();
			}
			
			// 禁止界面滑动
			CameraControlMgr.Instance.SetScenceDragEnabled(false);

			// A delay of 0 skips the wait; WaitForSeconds uses scaled time, so a timeScale set by
			// OnSetTimeScale changes its length.
			if (0 != iGameEndDelay) {
				yield return new UnityEngine.WaitForSeconds(iGameEndDelay);
			}

			GameOver(iWinCamp, bNoGameAward);
		}
		
		public void GameOver(Int32 iWinCamp, bool bNoGameAward = false) {
			// Reset runs first, so frame state, players and units are cleared even when
			// bNoGameAward stops the rest.
			Reset();

			if (true == bNoGameAward) {
				return ;
			}

			Singleton<LevelDataMgr>.Instance.IWinCamp = iWinCamp;
			Singleton<ClientMain>.Instance.OnGameOver(iWinCamp);
			
			// After a surrender, the curtain shows only in PvP; any other result always shows it.
			if (Singleton<LevelDataMgr>.Instance.CurrentResultType == GAMERESULT.GameSurrender)
			{
				if (Singleton<ClientMain>.Instance.EGameState == GameState.GS_PVP)
				{
					UISystem.ShowUI<CurtainEffect>();
					CurtainEffect.bCanStartCartoon = true;
				}
			}
			else
			{
				UISystem.ShowUI<CurtainEffect>();
				CurtainEffect.bCanStartCartoon = true;
			}
		}

		public void OnPreInitLogic()
		{
			Singleton<LevelDataMgr>.Instance.CurrentResultType = GAMERESULT.GameNone;
		}

		#region 投降
		public void OnGameSurrender()
		{
			Singleton<LevelDataMgr>.Instance.CurrentResultType = GAMERESULT.GameSurrender;
		}
		#endregion

		#region player分为真人和AI. 真人玩家AI.
			//玩家AI
		public void UpdateAI(int iDealTime) {
			// Player AI does not run during the start wait, after the last turn, or in the final
			// battle.
			if (BeMain.KLogicMain.IGameTime < BeMain.KLogicMain.IStartWaitTime)
			{
				return ;
			}

			if (BeMain.KLogicMain.ICurTurn > BeMain.KLogicMain.ActGetMaxTurn)
			{
				return ;
			}

			if (BeMain.KLogicMain.IsFinalBattle)
			{
				return ;
			}

			// Steps every registered player's AI with the same elapsed time.
			foreach (KeyValuePair<uint, GePlayerInfo> kPair in Instance.m_kAllPlayer) {
				//player AI
				kPair.Value.kPlayerAI.Update(iDealTime);
			}
		}
		#endregion
		
		#region 连杀次数的统计
		public void OnGuardDead(BeUnit kUnit)
		{
			if (FighterView.Instance.GameUIInstance != null)
			{
				FighterView.Instance.GameUIInstance.OnContinueKill(kUnit);
			}
		}
		
		public void OnSetTimeScale(Int32 iPlayerIndex, Int32 iTimeScale)
		{
			// Sets Unity's global timeScale from hundredths, so 150 gives 1.5; the player index is
			// not used.
			UnityEngine.Time.timeScale = iTimeScale/100.0f;
		}
		
		public void SetUnitInGuide(BeUnit kTemp) 
		{
			LevelCameraFollow.Instance.SetUnitInGuide(kTemp);
		}
		#endregion
		#region 12-25 场景辅助
		public void AddGameAssist(int iIndex)
		{
			Singleton<GameAssistMgr>.Instance.GameAssistDicAdd(iIndex);
			
			// The hero-on assist is recorded like any other and also turns on the be-hit display.
			if (iIndex == (int)GameAssistType.Type_HeroOn)
			{
				//英雄攻击敌方辅助
				Singleton<GameAssistMgr>.Instance.SetBeHitShow();
			}
		}
		
		public void AddGameAssist(int iIndex, int iUnitID, bool bState)
		{
			Singleton<GameAssistMgr>.Instance.GameAssistDicAdd(iIndex, iUnitID, bState);
		}
		
		public void CreateUnit(BeUnit kBeUnit)
		{
			Singleton<GameAssistMgr>.Instance.CreateUnit(kBeUnit);
		}
		
		public void PlayAssistSound(string szName)
		{
			GameAssistSound.PlayAssistSound(szName);
		}
		
		/// <summary>
		/// 设置引导关卡的描述文本和语音
		/// </summary>
		public void SetGuideLevelSound(string szDes, string szSoundName)
		{
			AssistForGuideLevel.SetGuideLevel (szDes, szSoundName);
		}
	
		/// <summary>
		/// 英雄出生时初始BOSS关血条
		/// </summary>
		public void InitBossLevelBlood(int ID, BeUnit kBeUnit)
		{
			// World boss levels bind the unit to the world blood bar; treasure levels pass the ID
			// and unit to the treasure bar; other states do nothing.
			if (ClientMain.Instance.EGameState == GameState.GS_WORLDBOSS) {
				if(FighterView.Instance.WorldBlood != null)
				{
					FighterView.Instance.WorldBlood.SetUnit(kBeUnit);
				}
			}
			else if ((ClientMain.Instance.EGameState == GameState.GS_TREASURE_BARRIER) || 
					(ClientMain.Instance.EGameState == GameState.GS_TREASURE_PLAYER)) {
				if(FighterView.Instance.TreasureBlood != null)
				{
					FighterView.Instance.TreasureBlood.SetHeroID(ID, kBeUnit);
				}
			}
				
		}

		/// <summary>
		/// 括号里传参,获取屏幕中心区域的世界坐标.
		/// </summary>
		public void GetCenterPos(ref UnityEngine.Vector3 kVec)
		{
			kVec = CameraManager.Instance.goScCamera.GetComponent<CameraBase>().RayCenterPos;
		}

		/// <summary>
		/// 每帧调用来显示英雄头顶“被攻击变化值”(包括伤害值和英雄buff等).
		/// </summary>
		public void ToHitBloodShow(BeUnit kBeUnit, int iDamage)
		{
			if(UISystem.IsUIExist<GameUI>())
			{
				// Non-positive values are shown with the flag false and positive damage with true.
				if(iDamage <= 0)
				{
					UISystem.GetUI<GameUI>().kHitBlood.HitBloodShow(kBeUnit, iDamage, false);
				}
				else
				{
					UISystem.GetUI<GameUI>().kHitBlood.HitBloodShow(kBeUnit, iDamage, true);
				}
			}
		}

		/// <summary>
        /// 每次大技能释放时调用显示英雄名称.
		/// </summary>
		public void SkillNameShow(BeUnit kBeUnit, string szSkillName, float fHeight = 0.36f)
		{
			if(UISystem.IsUIExist<GameUI>())
			{
			   UISystem.GetUI<GameUI>().kHitBlood.SkillShow(kBeUnit, szSkillName, fHeight);
			}
		}

		/// <summary>
        /// 游戏中提示.
		/// </summary>
		public void ShowBannerTips(string msg, int iDuration)
		{
			if(UISystem.IsUIExist<GameUI>())
			{
				UISystem.GetUI<GameUI>().kUISystemNotice.SetNoticeTween(msg, (float)iDuration);
			}
		}
		
		/// <summary>  
		///招募友宾按钮
		/// desc: 剩余次数 + text(无意义的文字)
	    /// </summary>
		public void ShowFriendArm(int iRemainTimes, int iAllTimes)
		{
			if(UISystem.IsUIExist<GameUI>())
			{
				UISystem.GetUI<GameUI>().kFrienSupportArm.SetNumDesLb(iRemainTimes, iAllTimes);
			}
		}

		/// <summary>
		/// 关卡开始滑动及显示倒计时
		/// </summary>
		public void CameraMoveOnGuideStart(List<UnityEngine.Vector3> VecLt, List<float> MoveTime, List<float> StayTime)
		{
			if (UISystem.IsUIExist<GameUI>()) {
				UISystem.GetUI<GameUI>().CameraMoveOnGuideStart(VecLt, MoveTime, StayTime);
			}
		}
		
		#endregion
		
		/// <summary>
		/// 占领数据: 首次初始化或每秒更新
		/// </summary>
		public void OccupyData(OccupyBase.OccupyCamp eOccupyCamp, OccupyBase.OccupyCamp eOccupyCampResult, int iRealOccupyTime, bool bFirstInit = false, uint uID = 0)
		{
			// The first call initializes the occupy panel from uID and sets the middle time off;
			// later calls pass the per-second camps and time.
			if (bFirstInit)
			{
				FighterView.Instance.GameUIInstance.kOccupyDesUI.InitData(uID);
				FighterView.Instance.GameUIInstance.SetMiddleTime(false);
			}
			else
			{
				FighterView.Instance.GameUIInstance.kOccupyDesUI.UpdateOnSecond(eOccupyCamp, eOccupyCampResult, iRealOccupyTime);
			}
		}
		
		public void SetGoldObj(bool bState)
		{
			if (UISystem.IsUIExist<GameUI>())
			{
				// Only acts while the GameUI exists.
				UISystem.GetUI<GameUI>().SetGoldObj(bState);
			}
		}
	}
}
