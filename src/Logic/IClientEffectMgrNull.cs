/*
 * Implements the client effect manager interface with empty bodies, so logic that adds, moves,
 * scales, times or removes effects runs without producing any visuals. Each method returns
 * immediately and keeps no state, so effect IDs passed in are never tracked or checked.
 */
using System;

namespace Logic
{
    //客户端特效空实现
    public class IClientEffectMgrNull : IClientEffectMgr
    {
        //添加特效->这特效会挂在单位iUnitID 相对kAttachTo的地方 ，并且给bDestroyWithUnit赋值，在特效时间结束时，会删除
        public void AddEffect(int iID, string kFileName, int iPosX, int iPosZ, Int64 iUnitID = -1, string kAttachTo = "", bool bHanging = true, double dbFace = 0, int iPosY = 0)
        {
        }

        /// <summary>
        /// 挂载在单位上的特效
        /// </summary>
        /// <param name="iID"></param>
        /// <param name="kFileName"></param>
        /// <param name="iPosX"></param>
        /// <param name="iPosZ"></param>
        /// <param name="iUnitID"></param>
        /// <param name="kAttachTo"></param>
        public void AddHangingEffect(int iID, string kFileName, int iPosX, int iPosZ, Int64 iUnitID = -1, string kAttachTo = "")
        {
        }

        /// <summary>
        /// 删除特效
        /// </summary>
        /// <param name="iID"></param>
        public void DelEffect(int iID)
        {
        }

        //设置特效显示/停止
        public void SetEffectState(int iID, bool bState)
        {
        }

        //更新特效坐标
        public void UpdateEffectPos(int iID, int iPosX, int iPosZ, double dFace, double dHeight, double dEffectVFace)
        {
        }

        /// <summary>
        /// Also a no-op; scale values are ignored like everything else here.
        /// </summary>
        public void UpdateEffectScale(int iID, int iX, int iY, int iZ)
        {
        }

        //设置特效持续时间
        public void SetEffectPersistentTime(string kFileName, int iPersistentTime)
        {
        }
    }
}
