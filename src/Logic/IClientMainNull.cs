/*
 * Implements the client main interface with empty bodies. Logic code can call camera moves,
 * popups, game-over display, guide sounds and death callbacks without any client attached, and
 * nothing happens. UnityEngine is imported only for the Vector3 parameter types. No method changes
 * its ref argument or keeps state, so GetCenterPos returns the vector it received.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace Logic
{
    public class IClientMainNull : IClientMain
    {
        /// <summary>
        /// Called per logic tick through the interface; here the tick only reaches this empty body.
        /// </summary>
        public void UpdateAI(int iDealTime)
        {
        }

        //单位受伤
        public void OnUnitBeDamaged(BeUnit kBeDamagedUnit, BeUnit kSendDamageUnit, int iDamageNum, int iSkillTypeID)
        {
        }

        //小地图魔法技能损伤
        public void SetMagicSkillDamage(Int64 iUnitID, int iDamage, int iCamp)
        {
        }

        //小地图
        public void SetPlayerGetStar(int iIndex, int iNum, int iMaxNum)
        {
        }

        //移动摄像机 
        public void CameraMove(Vector3 from, Vector3 to, float duration)
        {
        }

        //UI底板拖动
        public void SetDragArea(int idx, float value)
        {
        }

        //地图拖动边界值设置
        public void SetMapDragArea(float fMax_x, float fMin_x)
        {
        }

        //使摄像机聚焦到单位的目标
        public void FocusCamera(Int64 iUnitID, int extraPosX = 0, int extraPosZ = 0)
        {
        }

        //处理误差，轻微移动到中心
        public void CameraPosJudge()
        {
        }

        //设置单位上飘的文字
        public void AddUnitPop(Int64 iUnitID, string text, string position, float yOff, int time)
        {
        }

        //清空单位上飘的文字
        public void ClearUnitPop()
        {
        }

        /// <summary>
        /// Camera placement is ignored, so no camp-specific view is set up.
        /// </summary>
        public void SetMainCameraPosition(Vector3 pos, int iCamp)
        {
        }

        /***
         * 游戏结束  // iWinCamp ０蓝方　１红方　２和平
         * 
         * */
        public void ClientGameOver(int iWinCamp, int iGameEndDelay, bool bNoGameAward = false)
        {
        }

        /// <summary>
        /// Nothing is prepared before the logic starts.
        /// </summary>
        public void OnPreInitLogic()
        {
        }

		public void OnGameSurrender()
		{
		}

        /// <summary>
        /// BeUnitMgr.UpdateUnit calls this for dead units with a death action; with this
        /// implementation only kBeUnit.OnDead has an effect.
        /// </summary>
        public void OnGuardDead(BeUnit kUnit)
        {
        }

        public void OnSetTimeScale(int iPlayerIndex, int iTimeScale)
        {
        }

        //设置单位Tween状态
        public void SetUnitInGuide(BeUnit kTemp)
        {
        }

        //增加游戏中的辅助信息显示
        public void AddGameAssist(int iIndex)
        {
        }

        /// <summary>
        ///  增加游戏中的辅助信息显示
        /// </summary>
        /// <param name="iIndex"></param>
        /// <param name="iUnitID"></param>
        /// <param name="bState">是否第一次闪烁（第一次闪烁没有站位框）</param>
        public void AddGameAssist(int iIndex, int iUnitID, bool bState)
        {
        }

        //根据 挂载的特效 选择脚底鼠标效果
        public void CreateUnit(BeUnit kBeUnit)
        {
        }

        //播放辅助音效
        public void PlayAssistSound(string szName)
        {
        }

        //播放新手强制关卡音效
        public void SetGuideLevelSound(string szDes, string szSoundName)
        {
        }

        //新手引导Tower出生连线创建
        public void InitBossLevelBlood(int ID, BeUnit kBeUnit)
        {
        }

        //根据位置获取摄像机到相对锚点位置
        public void GetCenterPos(ref Vector3 kVec)
        {
        }

        //伤害飘字
        public void ToHitBloodShow(BeUnit kBeUnit, int iDamage)
        {
        }

        public void SkillNameShow(BeUnit kBeUnit, string szSkillName, float fHeight = 0.36f)
        {
        }

        public void ShowBannerTips(string msg, int iDuration)
        {
        }

        public void ShowFriendArm(int iRemainTimes, int iAllTimes)
        {
        }

        /// <summary>
        /// The lists are not read, so their lengths need not match here.
        /// </summary>
        public void CameraMoveOnGuideStart(List<Vector3> VecLt, List<float> MoveTime, List<float> StayTime)
        {
        }

        /// <summary>
        /// Occupation updates are dropped; no display state is kept.
        /// </summary>
        public void OccupyData(OccupyBase.OccupyCamp eOccupyCamp, OccupyBase.OccupyCamp eOccupyCampResult, int iRealOccupyTime, bool bFirstInit = false, uint uID = 0)
        {
        }

        public void SetGoldObj(bool bState)
        {
        }
    }
}
