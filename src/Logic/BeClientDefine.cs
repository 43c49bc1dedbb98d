/*
 * Declares the contracts through which the game logic layer, working with types such as BeUnit,
 * calls out to a client for camera, HUD, UI and unit-manager work, plus a pathfinding service that
 * owns movement agents. It also defines the enums the logic shares for unit races, sides,
 * animation actions, obstacle flags and game-over messages. The interfaces only declare members
 * and carry no state of their own. The pathfinder contract pairs an integer unit index with the
 * IntPtr agent handle returned by AddAgent, and every later per-unit call, including DelAgent,
 * takes both, so the handle has to stay with its index. Positions crossing the pathfinder boundary
 * are integers, while camera methods take UnityEngine.Vector3 floats.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Logic
{
    // 兼容服务器接口
    public interface IClientMain
    {
        /// <summary>
        /// Tick处理一次AI
        /// </summary>
        void UpdateAI(int iDealTime);

        /// <summary>
        /// Receives both the unit that was hit and the unit that dealt the hit, with the damage
        /// amount and the skill type ID that caused it.
        /// </summary>
        void OnUnitBeDamaged(BeUnit kBeDamagedUnit,
                                    BeUnit kSendDamageUnit, int iDamageNum, int iSkillTypeID);

        /// <summary>
        /// 魔法伤害总数（击杀魔法统计用)
        /// </summary>
        void SetMagicSkillDamage(long iUnitID, int iDamage, int iCamp);


        /// <summary>
        /// 获得某一光棱
        /// </summary>
        /// <param name="iIndex">获得了哪个位置的光棱</param>
        /// <param name="iNum">现在获得的总数</param>
        /// <param name="iMaxNum">总的光棱格子数</param>
        void SetPlayerGetStar(int iIndex, int iNum, int iMaxNum);

        /// <summary>
        /// 镜头移动到某处，用来做前置镜头
        /// </summary>
        void CameraMove(UnityEngine.Vector3 from, UnityEngine.Vector3 to, float duration);

        /// <summary>
        /// 摄像机区域限定
        /// </summary>
        void SetDragArea(int idx, float value);

        /// <summary>
        /// 聚焦于某个单位
        /// </summary>
        void FocusCamera(long iUnitID, int extraPosX = 0, int extraPosZ = 0);

        /// <summary>
        /// 地图中心点位置判定
        /// </summary>
        void CameraPosJudge();

        /// <summary>
        /// 显示一个文字悬浮
        /// </summary>
        void AddUnitPop(long iUnitID, string text, string position, float yOff = 0.15f, int time = 60000);

        /// <summary>
        /// Takes no unit ID, unlike AddUnitPop, so by its signature it is not tied to one unit.
        /// </summary>
        void ClearUnitPop();

        /// <summary>
        /// 设置镜头位置
        /// </summary>
        void SetMainCameraPosition(UnityEngine.Vector3 pos, int iCamp);

        /// <summary>
        /// 客户端收到战斗结果
        /// </summary>
        void ClientGameOver(int iWinCamp, int iGameEndDelay, bool bNoGameAward = false);
        /// <summary>
        /// Takes no arguments.
        /// </summary>
        void OnPreInitLogic();

        /// <summary>
        /// 处理认输按钮
        /// </summary>
        void OnGameSurrender();
		
		// PVE
        /// <summary>
        /// PVE 战锤模式 - 不死之殿 出生点拖拽区域限定
        /// </summary>
        void SetMapDragArea(float fMax_x, float fMin_x);

        /// <summary>
        /// Passes the whole BeUnit rather than an ID, unlike FocusCamera and AddUnitPop, which take
        /// a long unit ID.
        /// </summary>
        void OnGuardDead(BeUnit kUnit);
        /// <summary>
        /// The time scale arrives as an int, not a float, together with the index of the player who
        /// set it.
        /// </summary>
        void OnSetTimeScale(int iPlayerIndex, int iTimeScale);

        /// <summary>
        /// 新手提示 圈出目标位置
        /// </summary>
        void SetUnitInGuide(BeUnit kTemp);
		
        /// <summary>
        /// 头饰配置相关
        /// </summary>
        void AddGameAssist(int iIndex);

        /// <summary>
        /// 头饰配置相关
        /// </summary>
        void AddGameAssist(int iIndex, int iUnitID, bool bState);

        #region 新手关卡点好友兵排队会走到塔上
        /// <summary>
        /// 新手提示 创建单位提示
        /// </summary>
        void CreateUnit(BeUnit kBeUnit);
        #endregion

		// 导航确认
        void PlayAssistSound(string szName);

        #region 引导关语音处理
        /// <summary>
        /// Takes the description text and the sound name as two separate strings.
        /// </summary>
        void SetGuideLevelSound(string szDes, string szSoundName);
        #endregion

        /// <summary>
        /// Takes an integer ID alongside the unit.
        /// </summary>
        void InitBossLevelBlood(int ID, BeUnit kBeUnit);
		
        /// <summary>
        /// Returns its result by writing into the caller's Vector3 passed by ref, so C# requires
        /// the caller's variable to be assigned before the call.
        /// </summary>
        void GetCenterPos(ref Vector3 kVec /*来接收结果的vector3类型引用*/);

        /// <summary>
        /// Takes the unit and the damage amount.
        /// </summary>
        void ToHitBloodShow(BeUnit kBeUnit,int iDamage);

        /// <summary>
        /// fHeight defaults to 0.36f when the caller omits it.
        /// </summary>
        void SkillNameShow(BeUnit kBeUnit, string szSkillName, float fHeight = 0.36f);

        /// <summary>
        /// 处理Tips，用于后台设置的按关卡来弹出的Tips
        /// </summary>
        void ShowBannerTips(string msg, int iDuration);

        /// <summary>
        /// Takes the remaining count and the total count as separate ints.
        /// </summary>
        void ShowFriendArm(int iRemainTimes, int iAllTimes);

        /// <summary>
        /// 引导关开场镜头移动
        /// </summary>
        void CameraMoveOnGuideStart(List<Vector3> VecLt, List<float> MoveTime, List<float> StayTime);

        /// <summary>
        /// 圣柱占领状态
        /// </summary>
        void OccupyData(OccupyBase.OccupyCamp eOccupyCamp, OccupyBase.OccupyCamp eOccupyCampResult, int iRealOccupyTime, bool bFirstInit = false, uint uID = 0);

        /// <summary>
        /// 金色圣柱可见性处理
        /// </summary>
        void SetGoldObj(bool bState);
    }

    // 做界面102的比较
    public interface IClientUIInteractiveEx
    {
        /// <summary>
        /// 设置是否显示英雄头像
        /// </summary>
        void SeGameHeroButtonVisible(bool bVisible);

        /// <summary>
        /// 设置是否显示魔法按钮
        /// </summary>
        void SeGameMagicButtonVisible(bool bVisible);

        /// <summary>
        /// 显示布兵界面
        /// </summary>
        void SeGameArmCardVisible(bool bVisible);

        /// <summary>
        /// 显示头饰
        /// </summary>
        void SeGameAssistVisible(bool bVisible);

        /// <summary>
        /// 显示科技按钮
        /// </summary>
        void SeGameScienceVisible(bool bVisible);

        /// <summary>
        /// 显示镜头切换按钮
        /// </summary>
        void SeGameCameraFollowVisible(bool bVisible);

        /// <summary>
        /// 显示超级兵相关UI
        /// </summary>
        void SeSuperUnitVisible(bool bVisible);

        /// <summary>
        /// 分阶段显示魔法遮罩面板
        /// </summary>
        void SetGameMaigc(int iMaigID, int iMagicLevel = 1, int iPlayerDex = 0);

        /// <summary>
        /// 设置摧毁圣柱阶段
        /// </summary>
        void SetFinalTurnCamerPo(bool bEn);

        /// <summary>
        /// 显示或隐藏魔法按钮
        /// </summary>
        void SetMagicVisible(bool bShow);

        /// <summary>
        /// Takes no arguments.
        /// </summary>
        void SetUnit();

        /// <summary>
        /// Takes a camp and a list of unit IDs.
        /// </summary>
        void SetBuildUnit(int icamp, List<int> unitID);
    }

    /// <summary>
    /// HUD callbacks that mostly address their target by an int index rather than by a unit.
    /// </summary>
    public interface IClientUIComponents
    {
        /// <summary>
        /// Takes an index and a number.
        /// </summary>
        void UpdateUnitNum(int index, int nNum);
        /// <summary>
        /// Takes a unit type ID and a player index.
        /// </summary>
        void CreateDropModel(int iUnitTypeID, int iPlayerIndex);
        /// <summary>
        /// Takes only an index.
        /// </summary>
        void ShowGoldTween(int index);
        /// <summary>
        /// Takes no arguments.
        /// </summary>
        void SetGold();
        /// <summary>
        /// Both unit parameters default to null, so an implementation has to handle calls that pass
        /// only the amount, index and ID.
        /// </summary>
        void AddGoldAction(int iNum, int iIndex, long iID, BeUnit kUnit = null, BeUnit kKillerUnit = null);
        /// <summary>
        /// Takes one flag for showing or hiding.
        /// </summary>
        void SetGoTaskActive(bool bShow);
    }

    /// <summary>
    /// Unit-manager callbacks; units are addressed by a long ID or by the BeUnit itself.
    /// </summary>
    public interface IClientUnitMgr
    {
        /// <summary>
        /// 根据ID改的缩放
        /// </summary>
        void SetUnitScaleByID(long iID, float fScale);

        /// <summary>
        /// Takes only the unit.
        /// </summary>
        void ChangeBoardCamp(BeUnit kBeUnit);
    }

    /// <summary>
    /// Signature for a log callback that takes the message and returns an int.
    /// </summary>
    public delegate int PathFinderLogFun(string kMsg);

    /// <summary>
    /// Movement and spatial-query service: AddAgent returns an IntPtr handle that later calls take
    /// together with the unit index. FindUnitInRect and FindUnitInRange both take a caller-owned
    /// int array plus its size and return an int. GetUnitPos and FixUnitPos return coordinates
    /// through ref ints. InitMapData takes the grid as a flat int array with width, height, origin
    /// and grid size.
    /// </summary>
    public interface IPathFinder
    {
        /// <summary>
        /// 作日志操作
        /// </summary>
        void AddLog(string kMsg);

        /// <summary>
        /// Takes no arguments, unlike AddLog, which takes the message.
        /// </summary>
        void UpdateLog();

        /// <summary>
        /// 初始化地图
        /// </summary>
        void InitMapData(int iWidth, int iHeight, int iLeftX, int iTopY, int iGridSize, int[] kGridData, bool b4Dir = false);

        /// <summary>
        /// 加入Agent
        /// </summary>
        IntPtr AddAgent(int iUnitIdx, int iUnitTypeId, int iMoveSpeed, int iObsFlag, int iCollision, int iCamp, int iUnitRace);

        /// <summary>
        /// 删除Agent
        /// </summary>
        void DelAgent(int iUnitIdx, IntPtr pkAgent);

        /// <summary>
        /// 设置阵营
        /// </summary>
        void SetUnitCamp(int iUnitIdx, IntPtr pkAgent, int iCamp);

        /// <summary>
        /// 区域查询
        /// </summary>
        int FindUnitInRect(int[] kFindUnitArray, int kFindUnitArraySize,
            int iCenterX, int iCenterZ, int iWidth, int iHeight, int iUnitBelong, int iCamp, int iUnitInclude);

        /// <summary>
        /// 区域查询
        /// </summary>
        int FindUnitInRange(int[] kFindUnitArray, int kFindUnitArraySize,
            int iPosX, int iPosZ, int iDis, int iBaseCol, int iUnitBelong, int iCamp, int iUnitInclude);

        /// <summary>
        /// 驱动移动
        /// </summary>
        void UpdateMove(int iDeltaTime);

        /// <summary>
        /// 获得单位坐标
        /// </summary>
        void GetUnitPos(int iUnitIdx, IntPtr pkAgent, ref int iX, ref int iY);

        /// <summary>
        /// 设置目标点
        /// </summary>
        void SetMoveTarget(int iUnitIdx, IntPtr pkAgent,
            int iTarUnitIdx, int iTarPosX, int iTarPosY);

        /// <summary>
        /// 设置面向角度
        /// </summary>
        void SetUnitFace(int iUnitIdx, IntPtr pkAgent, double dFace);

        /// <summary>
        /// 是否完成
        /// </summary>
        bool IsPathComplete(int iUnitIdx, IntPtr pkAgent);

        /// <summary>
        /// 设置速度
        /// </summary>
        void SetUnitMoveSpeed(int iUnitIdx, IntPtr pkAgent, int iSpeed);

        /// <summary>
        /// 设置位置
        /// </summary>
        void SetUnitPos(int iUnitIdx, IntPtr pkAgent, int iPosX, int iPosZ, int iHeight);

        /// <summary>
        /// 停止单位
        /// </summary>
        void StopUnit(int iUnitIdx, IntPtr pkAgent);

        /// <summary>
        /// 继续移动
        /// </summary>
        void ResumeUnit(int iUnitIdx, IntPtr pkAgent);

        /// <summary>
        /// 暂停所有移动
        /// </summary>
        void StopAllUnit();

        /// <summary>
        /// 视野修正
        /// </summary>
        void FixUnitPos(int iUnitIdx, IntPtr pkAgent, ref int iX, ref int iY,
            int iMaxDistance = 10);

        /// <summary>
        /// 查询是否碰撞
        /// </summary>
        bool IsPosCanStay(int iX, int iY);
    }

    /// <summary>
    /// Every member has an explicit value, so reordering the members would not change the integer
    /// stored for any race.
    /// </summary>
    public enum UnitRaceType
    {
        /// <summary>
        /// Zero: no race set yet; the table's races start at 1.
        /// </summary>
        U_Other = 0,
        U_Ani = 1,
        U_Human = 2,
        U_Building = 3,
        U_Summoned = 4,
        U_Hero = 5,
        U_Boss = 6,
        U_Machine = 7    //怪物阵营下新增一种类型
    }

    /// <summary>
    /// Explicit values 0 to 2.
    /// </summary>
    public enum UnitType
    {
        Friend = 0,
        Enemy = 1,
        Natural = 2,
    }

    /// <summary>
    /// Values run from 0 to 21 with no gaps; a member appended after Death would take 22 unless
    /// given a value.
    /// </summary>
    public enum UnitActionType
    {
        Stand = 0,
        Ready_A = 1,
        Ready_B = 2,
        Attack_A = 3,
        Attack_B = 4,
        Attack_C = 5,
        Walk = 6,
        Skill_A = 7,
        Skill_B = 8,
        Skill_C = 9,
        Skill_D = 10,
        EnterScene = 11,
        Stand_A = 12,
        Show = 13,
        UI_Action = 14,
        UI_Dead = 15,
        UI_Trans = 16,

        MoveOut = 17,
        StayIn = 18,
        StayOut = 19,
        MoveIn = 20,
        Death = 21,
    }

    /// <summary>
    /// Three cases: 0 for no correction, and 1 and 2 separating correction without or with a level.
    /// </summary>
    public enum MapCorrectType
    {
        NoCorrect = 0,
        CorrectNoLevel = 1,
        CorrectByLevel = 2,
    }

    /// <summary>
    /// Two states, 0 and 1.
    /// </summary>
    public enum UnitTakeType
    {
        UnTake = 0,
        BeTake = 1,
    }

    /// <summary>
    /// Only Normal is numbered; the rest follow in order, so Hard is 1, VeryHard is 2 and Nightmare
    /// is 3, and inserting a member would shift every later value.
    /// </summary>
    public enum MapDifficuty
    {
        Normal = 0,
        Hard,
        VeryHard,
        Nightmare,
    }

    /// <summary>
    /// Explicit values 0 to 5.
    /// </summary>
    public enum UnitScienceType
    {
        Normal = 0,
        AddBuff = 1,
        CreateUnit = 2,
        AddMoneyOnSecond = 3,
        AddMoneyKillUnit = 4,
        FreeCreateUnit = 5
    }

    /// <summary>
    /// 走路相关数据
    /// </summary>
    public enum UnitMoveType
    {
        /// <summary>
        /// Two move types: 0 for UM_RUN and 1 for UM_FLY.
        /// </summary>
        UM_RUN = 0,
        UM_FLY = 1,
    }

    /// <summary>
    /// Each member is a single bit, so members combine with bitwise OR; for example, OBS_TERRAIN |
    /// OBS_WATER is 0x0006.
    /// </summary>
    [Flags]
    public enum PathFinderConst
    {
        /// <summary>
        /// Bits 0x0001 to 0x0400 are assigned in sequence; OBS_HERO and OBS_HERO_MOVING continue
        /// with 0x0800 and 0x1000.
        /// </summary>
        OBS_ALL = 0X0001,
        OBS_TERRAIN = 0X0002,
        OBS_WATER = 0X0004,
        OBS_DOODAD = 0X0008,
        OBS_BUILDING = 0X0010,
        OBS_UNIT = 0X0020,
        OBS_MOVING = 0X0040,
        OBS_AIRMOVING = 0X0080,//跟处理飞行单位的避让
        OBS_AIRUNIT = 0X0100,
        OBS_FAR_UNIT = 0X0200,
        OBS_FAR_MOVING = 0X0400,
        //////////////////////////////////////////////
        OBS_HERO = 0X00000800,
        OBS_HERO_MOVING = 0X00001000,
        /// <summary>
        /// 0x40000000 fits in an int, so this cast does not change the value.
        /// </summary>
        OBS_FENCE = (int)0X40000000,
        /// <summary>
        /// 0x80000000 is larger than int.MaxValue, so it needs unchecked to become the int value
        /// int.MinValue (-2147483648), the enum's sign bit.
        /// </summary>
        OBS_BLOCK = unchecked((int)0X80000000),
    }

    /// <summary>
    /// 地图通关提示
    /// 新、中、最终3种副本类型可通关提示如下:
    /// 
    /// 1. 新副本 -- 不死之军、独立先锋、谭恩打哭兽人，保护第五军团
    /// /// 新1 -- 消灭敌军兵营
    /// /// 新2 -- 限时消灭敌军全部防御
    /// /// 新3 -- 消灭敌军基地
    /// /// 
    /// 2. 中副本 -- 悔罪城、间谍罪证、沙漠遗迹
    /// /// 中1 -- 防守城池
    /// /// 中2 -- 消灭城池外的守关大将，全歼其他守军
    /// /// 中3 -- 收集豪格之印假象
    /// /// 
    /// 3. 最终副本 -- 南方基地、阿古斯的武装贸易港、权力回廊、海森船坞、幻影之树
    /// /// A1—消灭敌军防御工程，至少保留一个基地
    /// /// A2—消灭我方任意一个基地
    /// /// A3—被俘、死亡、消灭位于底部中央的关卡BOSS以外的所有守军军队
    /// /// A4—被俘、死亡、消灭位于底部中央的关卡BOSS以外的所有守关军队，并摧毁我方基地
    /// /// A5—消灭敌方战舰
    /// /// A6—保护敌方军队不被我双手链所指的我方任意军队所杀
    /// /// A7—限时到达终点
    /// /// </summary>
    public enum MapGameOverMsgType
    {
        /// <summary>
        /// Only the first member is numbered; the rest count up from 0, so
        /// success_destroy_enemy_base is 2, self_base_destroyed is 9 and success_kill_target_unit
        /// is 12.
        /// </summary>
        success_destroy_enemy_barracks = 0,               // 新1通关--消灭敌军兵营
        failed_finish_game_target_point_in_time,          // 新2未通关--5分钟内通过保护点
        success_destroy_enemy_base,                       // 新3通关--消灭敌军基地
        failed_finish_game_target_point,                  // 新2未通关--通过保护点

        /// <summary>
        /// Values 4 and 5.
        /// </summary>
        success_win_all_road_guard,                       // 中1通关--赢得所有城防战
        failed_win_road_guard,                            // 中1未通关--丢失所有城防

        /// <summary>
        /// This group runs from 6 to 10, with self_base_destroyed at 9.
        /// </summary>
        success_destroy_enemy_ship,                       // A5通关--消灭敌方战舰
        failed_guard_self_camp_unit,                      // A6未通关--死亡一个布兵军队
        success_finish_game_target_point,                 // 中2/A7通关--到达关卡终点
        self_base_destroyed,                              // 所有未通关--己方基地被破坏
        success_beat_back_target_unit,                    // 中2通关--击杀关卡BOSS

        /// <summary>
        /// Values 11 and 12.
        /// </summary>
        failed_finish_task_target_point,                  // 中3未通关--二个目标采集点没有集齐
        success_kill_target_unit,                         // 中3通关--击杀关卡BOSS
        /// <summary>
        /// Last member, value 13; a member appended after it gets 14 without shifting any existing
        /// value, while inserting one earlier would renumber everything after it.
        /// </summary>
        failed_finish_basic_target_point                  // 全部NPC死亡未通过保护点
    }
}
