/*
 * Camera helpers for levels. FocusCamera moves the scene camera over a unit or a given point,
 * keeping its height, and pulls it back within the level's right edge through CameraPosJudge. It
 * then resets the camera distance, turns off scene dragging and calls SetAllGameButtonCantClick.
 */
using System;
using UnityEngine;

namespace Logic
{
    public class LevelFunction
    {
        /// <summary>
        /// 镜头聚焦
        /// </summary>
        /// <param name="iUnitID"></param>
        /// <param name="extraPosX"></param>
        /// <param name="extraPosZ"></param>
        public static void FocusCamera(Int64 iUnitID, int extraPosX = 0, int extraPosZ = 0)
        {
            // An id of 0 means the extra coordinates are used instead of a unit.
            if (iUnitID != 0)
            {
                BeUnit unit = Singleton<ClientMain>.Instance.m_mLogic.KUnitMgr.GetUnitByID(iUnitID);
                if (unit != null)
                {

                    Vector3 posUnit = new Vector3(unit.KAttr.iPosX / 100, CameraManager.Instance.goScCamera.transform.position.y, unit.KAttr.iPosY / 100);

                    CameraManager.Instance.goScCamera.GetComponent<CameraBase>().SetCarmeraLocalPos(posUnit);

                }
            }
            else
            {
                // Integer division truncates, so 1250 gives 12, not 12.5.
                Vector3 posUnit = new Vector3(extraPosX / 100, CameraManager.Instance.goScCamera.transform.position.y, extraPosZ / 100);

                CameraManager.Instance.goScCamera.GetComponent<CameraBase>().SetCarmeraLocalPos(posUnit);

            }


            // Copies the camera's local position into its world position.
            Vector3 pos = CameraManager.Instance.goScCamera.transform.localPosition;
            CameraManager.Instance.goScCamera.transform.position = pos;

            CameraPosJudge();

            CameraManager.Instance.goScCameraBase.SetupDistance(false);
            CameraControlMgr.Instance.SetScenceDragEnabled(false);

            Singleton<ClientMain>.Instance.SetAllGameButtonCantClick(false);
        }

        /// <summary>
        /// 镜头移动范围判断
        /// </summary>
        public static void CameraPosJudge()
        {
            // Samples the world point under the screen's top-right corner. While that point's x is
            // past the level's right show point, the camera steps 1 unit left and samples again. A
            // right show point x of 0 turns the check off.
            Vector2 pos = Singleton<ClientMain>.Instance.ScreenPointRayWorld(Screen.width,Screen.height);
            Vector3 v = CameraManager.Instance.goScCamera.gameObject.transform.localPosition;

            while (pos.x > Singleton<LevelDataMgr>.Instance.LevelData.GetShowPointR(Singleton<LevelDataMgr>.Instance.ICurLevelID).x && Singleton<LevelDataMgr>.Instance.LevelData.GetShowPointR(Singleton<LevelDataMgr>.Instance.ICurLevelID).x !=0)
            {
                v.x = CameraManager.Instance.goScCamera.gameObject.transform.localPosition.x - 1;
                CameraManager.Instance.goScCamera.gameObject.transform.localPosition = v;
                pos = Singleton<ClientMain>.Instance.ScreenPointRayWorld(Screen.width, Screen.height);
                v = CameraManager.Instance.goScCamera.gameObject.transform.localPosition;
            }     
        }
    }
}
