namespace Logic
{
    /// <summary>
    /// Implemented by the client so the logic layer can drive visual effects by integer id; iID is
    /// the key for every later call.
    /// </summary>
    public interface IClientEffectMgr
    {
        ////设置id到特效映射
        /// params:1)iID is effect index 
        ///        2)kFileName is the path and filename it was constructed from
        ///        3)iPosX is targetpoint.x
        ///        4)iPosZ is targetpoint.z
        ///        5)iUnitID
        ///        6)kAttachTo(null,"CR01_body","DUMMY_HEAD" etc....)
        ///        7)bHanging is whether the effect always exist
        void AddEffect(int iID, string kFileName, int iPosX, int iPosZ,
                       long iUnitID = -1, string kAttachTo = "", bool bHanging = true, double dbFace = 0, int iPosY = 0);

        /// <summary>
        /// Variant of AddEffect for effects that stay alive until DelEffect removes them.
        /// </summary>
        void AddHangingEffect(int iID, string kFileName, int iPosX, int iPosZ,
                                    long iUnitID = -1, string kAttachTo = "");

        ///根据ID删除特效
        void DelEffect(int iID);


        ///更新光效状态,做状态变更,new state
        void SetEffectState(int iID, bool bState);

        /// <summary>
        /// dFace and dEffectVFace are orientations; dHeight is the vertical offset.
        /// </summary>
        void UpdateEffectPos(int iID, int iPosX, int iPosZ, double dFace, double dHeight, double dEffectVFace);

        ///更新光效大小
        void UpdateEffectScale(int iID, int iX, int iY, int iZ);


        ///设置特效的持续时间
        void SetEffectPersistentTime(string kFileName, int iPersistentTime);
    }

}
