/*
 * Builds a two-point camera path for a level from strings in the map table, drives a forced camera
 * move along it, and places the scene camera at a start or end position. GetActionPos parses the
 * strings into Vector4 entries (x, y, z and a fourth value). Play passes the pair of entries
 * starting at iMoveDex to LevelCameraFollow.InitForceMove. TweenFinish advances iMoveDex and calls
 * Play again, and Play resets iMoveDex to 0 once no next entry exists. StopGameStartCamaraMove
 * resets the index and clears the drag target in CameraControlMgr, and every call works on the
 * lazily created singleton's iMoveDex and iLevelID.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic;
using static Logic.BeMain;

public class CameraAction
{
    /// <summary>
    /// Index of the entry in GetActionPos's list where the current move starts; Play moves from
    /// this entry to the next one.
    /// </summary>
    int iMoveDex = 0;
    int iLevelID = 0;
    /// <summary>
    /// Created on the first read of Instance, so every caller shares one iMoveDex and iLevelID.
    /// </summary>
    static CameraAction m_CameraAction = null;
    public static CameraAction Instance
    {
        get
        {
            if (m_CameraAction == null) m_CameraAction = new CameraAction();
            return m_CameraAction;
        }
    }

    /// <summary>
    /// With the usual two entries, iMoveDex 0 starts a move from entry 0 to entry 1. Once iMoveDex
    /// is 1, the check 1 + 1 &gt;= 2 resets it to 0 and nothing moves. An empty list also resets it
    /// and returns.
    /// </summary>
    public void Play(int iLvlID)
    {
        iLevelID = iLvlID;
        List<Vector4> MoveParam = GetActionPos(iLvlID);
        //执行到最后一个坐标停止
        if (iMoveDex + 1 >= MoveParam.Count)
        {
            iMoveDex = 0;
            return;
        }

        if ((iMoveDex + 1) < MoveParam.Count)
        {
            Vector3 vec1 = new Vector3(MoveParam[iMoveDex].x,0,MoveParam[iMoveDex].z);
            Vector3 vec2 = new Vector3(MoveParam[iMoveDex+1].x,0,MoveParam[iMoveDex+1].z);
            // Both points are flattened to y = 0, so two entries that differ only in height count
            // as the same point and no move starts.
            if (vec1.x == vec2.x && vec1.z == vec2.z)
            {
                return;
            }
            // The first argument is the fourth component of the start entry, which GetActionPos
            // marks as the move animation time.
            LevelCameraFollow.Instance.InitForceMove(MoveParam[iMoveDex].w, new Vector3(MoveParam[iMoveDex].x, 0, MoveParam[iMoveDex].z),
                                                     new Vector3(MoveParam[iMoveDex + 1].x, 0, MoveParam[iMoveDex + 1].z)       
                                                    );
        }
    }
    /// <summary>
    /// Level 1004 is skipped. World boss, PvP and any level id above 1000 use fixed points chosen
    /// by camp: x 15 for camp 0 and x 70 otherwise, both at y 19, z -4. Other levels put camp 0 at
    /// the end entry (index 1) and other camps at the start entry (index 0).
    /// </summary>
    public void SetFinalTurnCameraPos(int iLvlID)
    {
        iLevelID = iLvlID;
		if (iLevelID == 1004)
			return ;

        if (Singleton<ClientMain>.Instance.EGameState == GameState.GS_WORLDBOSS || iLevelID > 1000 || Singleton<ClientMain>.Instance.EGameState == GameState.GS_PVP)
        {
            if (KLogicMain.GetPlayerCamp(GeMain.Instance.iPvPLocalIndex) == 0)
                CameraManager.Instance.goScCamera.transform.position = new Vector3(15, 19, -4);
            else
                CameraManager.Instance.goScCamera.transform.position = new Vector3(70, 19, -4);
        }
        else
        {
            Log.Debug("CameraManager.Instance.goScCamera.transform.position:" + CameraManager.Instance.goScCamera.transform.position);
            List<Vector4> MoveParam = GetActionPos(iLvlID);
            // Fewer than two entries means the map row was missing or malformed, so the camera and
            // its distance setup are left unchanged.
            if(MoveParam.Count < 2)
                return;

            if (KLogicMain.GetPlayerCamp(GeMain.Instance.iPvPLocalIndex) == 0)
                CameraManager.Instance.goScCamera.transform.position = new Vector3(MoveParam[1].x, MoveParam[1].y, MoveParam[1].z);
            else
                CameraManager.Instance.goScCamera.transform.position = new Vector3(MoveParam[0].x, MoveParam[0].y, MoveParam[0].z);
        }

        CameraManager.Instance.goScCameraBase.SetupDistance(false);
    }

    /// <summary>
    /// Removes the camera's TweenPosition at once, then moves on to the next segment by calling
    /// Play with the stored level id; after the last segment, Play resets the index to 0.
    /// </summary>
    void TweenFinish()
    {
        Log.Debug("TweenFinish");
        //删除TweenPosition组件
        TweenPosition ts = CameraManager.Instance.goScCamera.GetComponent<TweenPosition>();
        if (ts != null)
        {
            MonoBehaviour.DestroyImmediate(ts);
        }

        iMoveDex++;
        Play(iLevelID);
    }

    /// <summary>
    /// Resets the segment index so the next Play starts from the first entry, removes any running
    /// tween and reapplies the distance setup. ClearVcDragTar then sets an unreachable target,
    /// which stops CameraDragTween.
    /// </summary>
    public void StopGameStartCamaraMove()
    {
        iMoveDex = 0;
        //删除TweenPosition组件
        TweenPosition ts = CameraManager.Instance.goScCamera.GetComponent<TweenPosition>();
        if (ts != null)
        {
            MonoBehaviour.DestroyImmediate(ts);
        }
        CameraManager.Instance.goScCameraBase.SetupDistance(false);
        //取消正在的拖动
        CameraControlMgr.Instance.ClearVcDragTar();
    }

    /// <summary>
    /// 摄像机镜头运转
    /// </summary>
    private void CameraMove()
    {
    }

    /// <summary>
    /// Returns an empty list for level 0, and an empty list plus an error log when the map row is
    /// missing or either string does not split into exactly four comma-separated parts. Otherwise
    /// it returns the move position and then the end position; for example, "10,20,-5,1.5" becomes
    /// (10, 20, -5, 1.5). Invariant-culture parsing makes '.' the decimal point on every device
    /// locale, and a part that is not a number makes float.Parse throw.
    /// </summary>
    public List<Vector4> GetActionPos(int iLvlID)
    {
        List<Vector4> MoveParam = new List<Vector4>();
        if (iLvlID == 0)
        { 
            return MoveParam;
        }
        else
        {
            // In treasure-barrier, PvE and expedition states the id is a barrier id, and its map
            // id is looked up in the barrier table; in other states the level id is used as the
            // map id directly.
            int iMapID = iLvlID;
            //节日副本获取AreaInfoTable表对应的地图
            if(Singleton<ClientMain>.Instance.EGameState == GameState.GS_TREASURE_BARRIER || Singleton<ClientMain>.Instance.EGameState == GameState.GS_PVE || Singleton<ClientMain>.Instance.EGameState == GameState.GS_EXPEDION)
                iMapID = (int)Logic.StaticData.KBarrierTableInfo.Get((uint)iLvlID).uMapID;
              
            Table.Map KMap = Logic.StaticData.KMapTableInfo.Get(iMapID);
            if (KMap != null)
            {
                string[] strarray0 = KMap.sCameraMovePos.Split(',');
                string[] strarray1 = KMap.sCameraEndPos.Split(',');
                if (strarray0 == null || strarray0.Length != 4)
                {
                    Log.Error(string.Format("ID {0} sCameraMovePos format is error", iMapID));
                    return MoveParam;
                }
                if (strarray1 == null || strarray1.Length != 4)
                {
                    Log.Error(string.Format("ID {0} sCameraEndPos format is error", iMapID));
                    return MoveParam;
                }
                MoveParam.Add(new Vector4(float.Parse(strarray0[0], System.Globalization.CultureInfo.InvariantCulture), //x
                                        float.Parse(strarray0[1], System.Globalization.CultureInfo.InvariantCulture), //y
                                        float.Parse(strarray0[2], System.Globalization.CultureInfo.InvariantCulture), //z
                                        float.Parse(strarray0[3], System.Globalization.CultureInfo.InvariantCulture))); //移动的动画时间
                MoveParam.Add(new Vector4(float.Parse(strarray1[0], System.Globalization.CultureInfo.InvariantCulture), //x
                                        float.Parse(strarray1[1], System.Globalization.CultureInfo.InvariantCulture), //y
                                        float.Parse(strarray1[2], System.Globalization.CultureInfo.InvariantCulture), //z
                                        float.Parse(strarray1[3], System.Globalization.CultureInfo.InvariantCulture)));   //是否强制写死
            }
            else
            {
                Log.Error(string.Format("MapID {0} is null!!",iMapID));
            }
        }
        return MoveParam;
    }
}
