/*
 * Runs a two-camp PvP battle built from two mirrored building chains. InitMap sets the money per
 * second, the turn time and PvP mode, and subscribes three handlers that DestroyMap must
 * unsubscribe. OnGameBegin creates the chains, spawn and attack positions, cards and heroes.
 * OnUnitDead moves a camp's spawn and drop points forward when its front UY01/UZ01 building falls,
 * and ends the game when a UY00/UZ00 building dies. OnSecondEvent ends the game in the final
 * battle once UnitEvent.CheckOnlyBase reports true. GetArmyFactoryPos reads the drop fields that
 * OnUnitDead changes, so the spawn answer depends on which buildings are still standing.
 */
using System.Collections.Generic;
namespace Logic
{
	/// <summary>
	/// 终极战役demo
	/// </summary>
	class MapTest_Final:BeNormalBaseMap
	{
		/// <summary>
		/// This value is passed to ActSetTurnTime in InitMap.
		/// </summary>
		const int iToFinalTurnTime = 6; 
		/// <summary>
		/// Besides the money rate, this value is reused as the second coordinate in every born,
		/// attack and factory position in this class, so changing it moves those positions too.
		/// </summary>
		const int iSecondMoney     = 1000;
		/// <summary>
		/// 地图初始化第一帧初始化相关接口
		/// </summary>
		public override void InitMap()
		{
			BeMain.KLogicMain.SetSecondMoney(iSecondMoney);
			// Each += here must be matched by the -= in DestroyMap. Otherwise the handlers stay
			// attached and fire again, or twice if InitMap runs again.
			DelegateMethod.kDelegateGameBegin += OnGameBegin;
			DelegateMethod.kDelegateUnitDead += OnUnitDead;
			DelegateMethod.kDelegateSecondEvent += OnSecondEvent;
			BeMain.KLogicMain.SetPvp(true);
			BeMain.KLogicMain.ActSetTurnTime(iToFinalTurnTime);

		}
		/// <summary>
		/// 地图销毁相关接口
		/// </summary>
		public override void DestroyMap()
		{
			DelegateMethod.kDelegateGameBegin -= OnGameBegin;
			DelegateMethod.kDelegateUnitDead -= OnUnitDead;
			DelegateMethod.kDelegateSecondEvent -= OnSecondEvent;
		}
		/// <summary>
		///建筑自动升级，数量依照地图需求手动添加
		/// </summary>
		public override void LeftBuildAdd()
		{
			//add builds
			m_LeftBuildLt = new List<BuildCreat>();
			// Each entry's third argument is the type of the next entry, giving the chain UY03,
			// UY01, UY04, UY02, UY00. The base entry ends the chain with 0.
			m_LeftBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UY03"),BUILDTYPE.HEADMOST_BUILD, BeSupport.IDStrToInt("UY01")));
			m_LeftBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UY01"),BUILDTYPE.NORMAL_BUILD, BeSupport.IDStrToInt("UY04")));
			m_LeftBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UY04"),BUILDTYPE.SHOUHUSHOU_BUILD, BeSupport.IDStrToInt("UY02")));
			m_LeftBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UY02"),BUILDTYPE.NORMAL_BUILD, BeSupport.IDStrToInt("UY00")));
			m_LeftBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UY00"),BUILDTYPE.BASE_BUILD,0));
		}

		public override void RightBuildAdd()
		{
			//add builds
			m_RightBuildLt = new List<BuildCreat>();
			// This mirrors the left chain with UZ types in the same order and with the same
			// BUILDTYPE values.
			m_RightBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UZ03"),BUILDTYPE.HEADMOST_BUILD, BeSupport.IDStrToInt("UZ01")));
			m_RightBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UZ01"),BUILDTYPE.NORMAL_BUILD, BeSupport.IDStrToInt("UZ04")));
			m_RightBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UZ04"),BUILDTYPE.SHOUHUSHOU_BUILD, BeSupport.IDStrToInt("UZ02")));
			m_RightBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UZ02"),BUILDTYPE.NORMAL_BUILD, BeSupport.IDStrToInt("UZ00")));
			m_RightBuildLt.Add(new BuildCreat(BeSupport.IDStrToInt("UZ00"),BUILDTYPE.BASE_BUILD,0));
		}
		/// <summary>
		/// 游戏开始事件
		/// </summary>
		void OnGameBegin()
		{
			// The buildings are created first, then the spawn positions, cards and heroes are set
			// up.
			InitAllBuild();
			// The initial born X values are 2700 for camp 0 and 6050 for camp 1. OnUnitDead
			// changes them to 1300 and 7550.
			BeMain.KLogicMain.SetSoliderBornPos(iEnemyCreatePosA,iSecondMoney,iEnemyCreatePosB,iSecondMoney);
			// The attack X values 450 and 8300 are the same values the drop fields switch to when
			// a front building dies.
			BeMain.KLogicMain.SetSoliderAttackPos(450,iSecondMoney,8300,iSecondMoney);
			// 调整摄像机位置
			BeMain.KIClientMain.SetMainCameraPosition(new UnityEngine.Vector3(30, 23, -17),0);
			BeMain.KIClientMain.SetMainCameraPosition(new UnityEngine.Vector3(60, 23, -17),1);
			// Each of the three card slots gets its type from TypeIDArray and the value 30, so
			// TypeIDArray must hold at least three entries.
			for(int j=0;j<3;j++)
			{
				BeMain.KLogicMain.SetRightCardToUnit(j,BeSupport.IDStrToInt(TypeIDArray[j]),30);
			}
			// Both camps receive the same UnitCountArray, which keeps the card counts symmetric.
			BeMain.KLogicMain.SetRightCardNum(UnitCountArray);
			BeMain.KLogicMain.SetLeftCardNum(UnitCountArray);
			BeMain.KLogicMain.AddHeroOnStart(1400);
		}
		/// <summary>
		///创建单个建筑
		/// </summary>
		public override BeUnit CreateSingleBuild(BuildCreat eBuildCreat,int iCamp)
		{			
			// A null result from the base class is passed straight back without any setup.
			BeUnit kUnit = base.CreateSingleBuild(eBuildCreat, iCamp);
			if(kUnit == null)
				return null;
		    if(eBuildCreat.m_eBUILDTYPE == BUILDTYPE.BASE_BUILD)
			{
				//创建基地的光环(属性加成)
				BeMain.KLogicMain.ActAddUnitAttach(kUnit.ActGetUnitID(), "Origin Ref", "UZ13_self01", 600000, true);
			    kUnit.ActSetUnitBaseBuilding(true);
			}
			// Every building except the HEADMOST_BUILD one is made invincible, including the base.
			// Only the front building can be damaged at first.
			if(!(eBuildCreat.m_eBUILDTYPE == BUILDTYPE.HEADMOST_BUILD))
			{
				kUnit.ActSetUnitInvincible(true);
			}
		    return kUnit;
		}
		
		/// <summary>
		/// 单元死亡事件
		/// </summary>
		/// <param name="kUnit"></param>
		/// <param name="kKillerUnit"></param>
		/// <param name="iSkillTypeID"></param>
		void OnUnitDead(BeUnit kUnit, BeUnit kKillerUnit, int iSkillTypeID)
		{
			//建筑销毁 左边刷怪点失效
			if(kUnit.KAttr.iUnitTypeID == BeSupport.IDStrToInt("UY01"))
			{
				// When UY01 dies, camp 0's born X goes from 2700 to 1300 and its drop X from 1900
				// to 450. SetSoliderBornPos then receives both camps' values, because it always
				// sets the two at once.
				UnitDeath.CreateShouHuShou(kUnit,30);
				iEnemyCreatePosA = 1300;
				iEnemyDropPosA = 450;
				BeMain.KLogicMain.SetSoliderBornPos(iEnemyCreatePosA,iSecondMoney,iEnemyCreatePosB,iSecondMoney);
			}
			
			if(kUnit.KAttr.iUnitTypeID == BeSupport.IDStrToInt("UZ01"))
			{
				// This is the mirror case for camp 1: born X goes from 6050 to 7550 and drop X
				// from 6850 to 8300.
				UnitDeath.CreateShouHuShou(kUnit,30);
				iEnemyCreatePosB = 7550;
				iEnemyDropPosB = 8300;
				BeMain.KLogicMain.SetSoliderBornPos(iEnemyCreatePosA,iSecondMoney,iEnemyCreatePosB,iSecondMoney);
			}
			
			// This runs on every death and receives both building lists by ref, so the lists may
			// be replaced during the call.
			UnitDeath.DeathUnitToSetInvincible(kUnit,ref m_LeftBuildLt,ref m_RightBuildLt);
		    if(kUnit.KAttr.iUnitTypeID == BeSupport.IDStrToInt("UY00") || kUnit.KAttr.iUnitTypeID == BeSupport.IDStrToInt("UZ00"))
			{
				
		        // The winner is the opposite camp. A UY00 death in camp 0 gives 1; a UZ00 death in
		        // any other camp gives 0.
		        BeMain.KLogicMain.GameOver(kUnit.KAttr.ICamp == 0 ? 1 : 0, 2, false);//得到killer的index
			}
		}

		/// <summary>
		/// 通用定时器处理
		/// </summary>
		void OnSecondEvent()
		{
			// iGtime increases by one on each call, so it counts the seconds since the handler was
			// attached.
			iGtime++;
			//时间
			if (iGtime == 1)
			{
			}			
			//获得终局状态
			bool bFinalTurn = BeMain.KLogicMain.ActGetFinalBattleOn();
			//获胜判定
			if(bFinalTurn)
			{
				// This check runs only while the final battle is on, and then once per call.
				// GameOver receives -1 as its first argument here instead of a camp index.
				if(UnitEvent.CheckOnlyBase())
				{
					BeMain.KLogicMain.GameOver(-1, 2, false);
				}
			}
		}
		/// <summary>
		/// 玩家离开游戏
		/// </summary>
		/// <param name="iPlayerIndex">玩家id</param>
		public override void OnPlayerLeave(int iPlayerIndex)
		{
			// The camp of the leaving player loses. Camp 0 leaving makes 1 the winner; any other
			// camp makes 0 the winner.
			int iWinFlag = GetPlayerCamp(iPlayerIndex);
			if(iWinFlag == 0)
			{
				iWinFlag = 1;
			}
			else
			{
				iWinFlag = 0;
			}
			BeMain.KLogicMain.GameOver(iWinFlag, 2, false);
		}
		
		/// <summary>
		/// 士兵出生点
		/// </summary>
		/// <param name="iCamp"></param>
		/// <returns></returns>
		internal override int[] GetArmyFactoryPos(int iCamp)
		{
			// The array starts as {0, 0}, so a camp other than 0 or 1 gets zeros.
			int[]  iPos = new int[2];
			
			switch(iCamp)
			{
				case 0:
					
					// Camp 0 gets {iEnemyDropPosA, 1000}, which is {1900, 1000} until UY01 dies
					// and {450, 1000} after.
					iPos[0] = iEnemyDropPosA;
					iPos[1] = iSecondMoney;
					break;
				case 1:
					
					iPos[0] = iEnemyDropPosB;
					iPos[1] = iSecondMoney;
					break;
			}
			return iPos;
		}
		
		/// <summary>
		/// 最后的战斗
		/// </summary>
		public override void OnPreTheLastWar()
		{
			
		}
		
		//自定义数据
		int [] UnitCountArray = new int[]{5,8,10};
		/// <summary>
		/// Only the first three entries are read, by the card loop in OnGameBegin.
		/// </summary>
		string []TypeIDArray = new string[3]{"UG17","UB07","UG18"};
		int iEnemyCreatePosA = 2700;
		int iEnemyCreatePosB = 6050;
		
		/// <summary>
		/// The drop fields feed GetArmyFactoryPos, and OnUnitDead rewrites them once per
		/// front-building death.
		/// </summary>
		int iEnemyDropPosA = 1900;
		int iEnemyDropPosB = 6850;
		/// <summary>
		/// OnSecondEvent increments this counter; nothing else in this class resets it.
		/// </summary>
		int iGtime = 0;
	}
}
