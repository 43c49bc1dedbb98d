/*
 * Handles per-frame camera input: dragging to pan with the mouse or one finger, pinch and
 * scroll-wheel zoom, and WASD nudging. CameraDragUpdate is the entry point. On Android and iPhone
 * it runs MobileMove and pinch scaling, on other platforms PCScenceMove, and on every platform it
 * then runs PCMoveCamera and PCScale. The drag handlers compute a target ray-center point
 * (VcDragTar) at most once per 33 units of time accumulated in ClientMain.ICurCountTime, and
 * CameraDragTween eases the camera toward it for up to 100 steps. Initialization must run before
 * SetDragState or WhichDragEnabled, because ltDragEnabled stays empty until then.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class CameraControlMgr
{
    /// <summary>
    /// Private constructor, so the static readonly field holds the only instance.
    /// </summary>
    private CameraControlMgr() 
    {
    }
    private static readonly CameraControlMgr m_CameraControlMgr = new CameraControlMgr();

    public static CameraControlMgr Instance
    {
        get
        {
            return m_CameraControlMgr;
        }
    }

    /// <summary>
    /// Each value indexes one flag in ltDragEnabled, so the members must stay in step with the four
    /// entries that Initialization adds.
    /// </summary>
    public enum MapDragType
    {
        DRAG_HERO,
        DRAG_MAGIC,
        DRAG_OTHER,
        DRAG_PAUSE,
    }

    /// <summary>
    /// Indexes the list directly, so it throws if Initialization has not filled it yet.
    /// </summary>
    public void SetDragState(MapDragType type, bool bCanDrag)
    {
        ltDragEnabled[(int)type] = bCanDrag;
    }

    /// <summary>
    /// Counts easing steps taken toward VcDragTar; reaching 100 stops CameraDragTween. A new drag
    /// target resets it to 0, and pinch zooming sets it to 100 to halt the ease.
    /// </summary>
    private int iTweenTurn = 0;
    /// <summary>
    /// Fraction of the remaining distance covered per easing step; it stays 0, so tween steps move
    /// nothing, until the first drag target sets it to 0.1.
    /// </summary>
    private float fTweenSpeed;
    /// <summary>
    /// True from the start of a press or touch until its release; only while it is true are new
    /// drag targets computed.
    /// </summary>
    private bool bScenceStartDrag = false;
    /// <summary>
    /// The camera's RayCenterPos x and z captured at the start of a drag; each target is measured
    /// from this base.
    /// </summary>
    private float fStartX;
    private float fStartZ;
    private Vector3 vcDragTar = new Vector3();
    /// <summary>
    /// Screen position captured at the start of a drag; the pixel delta from it drives the target.
    /// </summary>
    private Vector3 vcOffset = new Vector3();
    /// <summary>
    /// World units per pixel of drag. Targets are computed only while it is nonzero, and in this
    /// class it changes only through the FDragPercentage setter or by being recomputed from camera
    /// height inside a drag step.
    /// </summary>
    private float fDragPercentage = 0.0f;
    /// <summary>
    /// One flag per MapDragType; scene dragging needs all of them true.
    /// </summary>
    private List<bool> ltDragEnabled = new List<bool>();
    #region 双指放大或缩小地图.

    /// <summary>
    /// True while a pinch is in progress. It blocks one-finger dragging in MobileMove and is
    /// cleared only when no finger is touching.
    /// </summary>
    private bool bTouch2Point = false;
    private Vector2 oldPosition1;
    private Vector2 oldPosition2;

    #endregion

    public float FDragPercentage
    {
        get
        {
            return fDragPercentage;
        }
        set
        {
            fDragPercentage = value;
        }
    }

    public Vector3 VcDragTar
    {
        get
        {
            return vcDragTar;
        }
        set
        {
            vcDragTar = value;
        }
    }

    public int TweenTurn
    {
        get
        {
            return iTweenTurn;
        }
        set
        {
            iTweenTurn = value;
        }
    }
    public GameObject ScCamera
    {
        get
        {
            return CameraManager.Instance.goScCamera;
        }
    }

    public void SetScenceDragEnabled(bool bDragin)
    {
        ltDragEnabled[(int)MapDragType.DRAG_OTHER] = bDragin;
    }

    public void Initialization()
    {
        ltDragEnabled.Clear();
        ltDragEnabled.Add(true);
        ltDragEnabled.Add(true);
        ltDragEnabled.Add(true);
        ltDragEnabled.Add(true);
    }

    /// <summary>
    /// On mobile, drag handling runs before pinch handling. Keyboard and scroll handling run on
    /// every platform.
    /// </summary>
    public void CameraDragUpdate(int iDealTime)
    {
        if (Application.platform == RuntimePlatform.Android ||
            Application.platform == RuntimePlatform.IPhonePlayer)
        {
            MobileMove(iDealTime);
            // Because bTouch2Point is reset only at zero touches, lifting one finger of a pinch
            // still blocks dragging until the other finger lifts too.
            if (Input.touchCount == 2)
            {
                MovileScale();
            }
            else if (Input.touchCount == 0)
            {
                bTouch2Point = false;
            }
        }
        else
        {
            
            PCScenceMove(iDealTime);
        }
        
        PCMoveCamera();

        PCScale();
    }

    private void PCScale()
    {
        if (Input.GetAxis("Mouse ScrollWheel") != 0 && FighterView.Instance.GameUIInstance != null)
        {
            // The scroll axis is scaled by 5, so a wheel value of 0.1 calls CameraScroll(0.5).
            float fScale = Input.GetAxis("Mouse ScrollWheel") * 5;
            ScCamera.GetComponent<CameraBase>().CameraScroll(fScale);
        }
    }

    private void MoveScreen(float x, float y, float z)
    {
        CameraManager.Instance.goScCamera.transform.position = new Vector3(x, y, z);
    }

    /// <summary>
    /// Handles one key per call, in the priority A, S, D, W, with a fixed step of 0.2 that is not
    /// scaled by frame time. A adds to x, D subtracts from x, S adds to z and W subtracts from z,
    /// so holding A and D together moves by A only.
    /// </summary>
    private void PCMoveCamera()
    {
        if (Input.anyKey)
        {
            float rate = 0.2f;

            if (Input.GetKey(KeyCode.A))
            {
                MoveScreen(CameraManager.Instance.goScCamera.transform.position.x + rate,
                    CameraManager.Instance.goScCamera.transform.position.y,
                    CameraManager.Instance.goScCamera.transform.position.z);
            }
            else if (Input.GetKey(KeyCode.S))
            {
                MoveScreen(CameraManager.Instance.goScCamera.transform.position.x,
                    CameraManager.Instance.goScCamera.transform.position.y,
                    CameraManager.Instance.goScCamera.transform.position.z + rate);
            }
            else if (Input.GetKey(KeyCode.D))
            {
                MoveScreen(CameraManager.Instance.goScCamera.transform.position.x - rate,
                    CameraManager.Instance.goScCamera.transform.position.y,
                    CameraManager.Instance.goScCamera.transform.position.z);
            }
            else if (Input.GetKey(KeyCode.W))
            {
                MoveScreen(CameraManager.Instance.goScCamera.transform.position.x,
                    CameraManager.Instance.goScCamera.transform.position.y,
                    CameraManager.Instance.goScCamera.transform.position.z - rate);
            }
        }
    }

    /// <summary>
    /// The first frame with two fingers records their positions and clears the drag target. On
    /// later frames where either finger moved, it scrolls by a fixed 1, negated to -1 when the
    /// fingers spread apart, then stores the new positions as the base for the next comparison.
    /// </summary>
    private void MovileScale()
    {
        if (Input.touchCount == 2)
        {
            float fRate=1f;
            if (!bTouch2Point)
            {
                bTouch2Point = true;
                oldPosition1 = Input.GetTouch(0).position;
                oldPosition2 = Input.GetTouch(1).position;
                ClearVcDragTar();
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
            {
                iTweenTurn = 100;

                Vector3 currentPos1 = Input.GetTouch(0).position;
                Vector3 currentPos2 = Input.GetTouch(1).position;
                float fScale = fRate;
                if (isEnlarge(oldPosition1, oldPosition2, currentPos1, currentPos2))
                {
                    fScale = -1 * fScale;
                }
                ScCamera.GetComponent<CameraBase>().CameraScroll(fScale);

                //备份好前两点位置
                oldPosition1 = currentPos1;
                oldPosition2 = currentPos2;
            }
        }
    }

    /// <summary>
    /// The tween runs first on every call, even while dragging is disabled, so an existing target
    /// keeps easing in.
    /// </summary>
    private void PCScenceMove(int iDealTime)
    {
        // 拖动地图	
        CameraDragTween(VcDragTar);

        if (!ScenceDragEnabled())
            return;

        // A pointer over a layer 9 object is not treated as a scene drag. Releasing there ends the
        // drag without calling ReDragScreenSet.
        if (UICamera.GetMouseORTOuch[0].current != null && UICamera.GetMouseORTOuch[0].current.layer == 9)
        {
            if (Input.GetMouseButtonUp(0))
            {
                bScenceStartDrag = false;
            }
            return;
        }

        //鼠标按下
        if (Input.GetMouseButtonDown(0))
        {
            // Starting a drag stops the intro camera move, which also clears the old target, then
            // records the press point and the current ray center.
            bScenceStartDrag = true;

            //开始拖动
            LevelCameraFollow.Instance.ClickOnSet();

            //关闭初始镜头移动
            CameraAction.Instance.StopGameStartCamaraMove();

            // 保存偏移
            vcOffset = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
            fStartX = CameraManager.Instance.goScCamera.GetComponent<CameraBase>().RayCenterPos.x;
            fStartZ = CameraManager.Instance.goScCamera.GetComponent<CameraBase>().RayCenterPos.z;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            bScenceStartDrag = false;
            //结束拖动
            LevelCameraFollow.Instance.ReDragScreenSet();

        }

        // The counter in ClientMain is shared with MobileMove. A target is computed once per 33
        // units, and subtracting keeps the remainder, so 40 gives one update and leaves 7.
        Singleton<ClientMain>.Instance.ICurCountTime += iDealTime;
        if (Singleton<ClientMain>.Instance.ICurCountTime < 33)
            return;

        Singleton<ClientMain>.Instance.ICurCountTime -= 33;

        // The target is the start center minus the pixel delta times camera local y × 0.00152. At
        // y 19 the factor is 0.02888, so dragging 100 px to the right moves the target x by
        // −2.888. Screen y maps to world z, and the y stored in vvv is not used by
        // CameraDragTween.
        if (bScenceStartDrag && fDragPercentage != 0)
        {

            // 移动鼠标位置的差值
            Vector3 vvv = new Vector3(Input.mousePosition.x - vcOffset.x,
                                        CameraManager.Instance.goScCamera.transform.localPosition.y,
                                        Input.mousePosition.y - vcOffset.y);

            // 计算移动速度
            fDragPercentage = CameraManager.Instance.goScCamera.transform.localPosition.y * 0.00152f;

            vvv.x = fStartX - vvv.x * fDragPercentage;	// 鼠标 X 位置
            vvv.z = fStartZ - vvv.z * fDragPercentage;	// 鼠标 Y 位置

            // Resets the 100-step easing budget for the new target.
            iTweenTurn = 0;
            if (fTweenSpeed != 0.1f)
            {
                fTweenSpeed = 0.1f;
            }
            VcDragTar = vvv;
        }

    }


    /// <summary>
    /// An x of float.MaxValue marks "no target", and CameraDragTween checks for it.
    /// </summary>
    public void ClearVcDragTar()
    {
        //回馈一个不可及值.
        VcDragTar = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
    }

    /// <summary>
    /// Each call moves the ray center by 10% of the remaining gap through CameraTranslation. For
    /// example, a gap of 10 closes by 1, then by 0.9, and so on, until 100 steps have run.
    /// </summary>
    private void CameraDragTween(Vector3 tPos)
    {
        if (iTweenTurn >= 100 || float.MaxValue == tPos.x)
            return;

        Vector3 vCenter = CameraManager.Instance.goScCamera.GetComponent<CameraBase>().RayCenterPos;
        float fAddX = (tPos.x - vCenter.x) * fTweenSpeed;
        float fAddZ = (tPos.z - vCenter.z) * fTweenSpeed;
        vCenter.x += fAddX;
        vCenter.z += fAddZ;
        CameraManager.Instance.goScCamera.GetComponent<CameraBase>().CameraTranslation(fAddX, fAddZ);

        iTweenTurn++;


    }

    /// <summary>
    /// Same flow as PCScenceMove, with the finger position read from Input.mousePosition. A drag
    /// starts when exactly one touch is present and none is running, and it ends at zero touches,
    /// calling ReDragScreenSet only if a drag had started.
    /// </summary>
    private void MobileMove(int iDealTime)
    {
        // 拖动地图	
        CameraDragTween(VcDragTar);

        if (!ScenceDragEnabled() || bTouch2Point)
            return;

        // Hovering a layer 9 object cancels the drag without calling ReDragScreenSet.
        if (UICamera.hoveredObject != null && UICamera.hoveredObject.layer == 9)
        {
            if (bScenceStartDrag)
                bScenceStartDrag = false;
            return;
        }

        //开始拖动
        if (Input.touchCount == 1 && !bScenceStartDrag)
        {
            bScenceStartDrag = true;

            //开始拖动
            LevelCameraFollow.Instance.ClickOnSet();

            //关闭初始镜头移动
            CameraAction.Instance.StopGameStartCamaraMove();

            // 保存偏移
            vcOffset = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
            fStartX = CameraManager.Instance.goScCamera.GetComponent<CameraBase>().RayCenterPos.x;
            fStartZ = CameraManager.Instance.goScCamera.GetComponent<CameraBase>().RayCenterPos.z;
        }
        else if (Input.touchCount == 0)
        {
            if (bScenceStartDrag)
                LevelCameraFollow.Instance.ReDragScreenSet();
            bScenceStartDrag = false;
        }


        Singleton<ClientMain>.Instance.ICurCountTime += iDealTime;
        if (Singleton<ClientMain>.Instance.ICurCountTime < 33)
            return;

        Singleton<ClientMain>.Instance.ICurCountTime -= 33;

        if (bScenceStartDrag && fDragPercentage != 0)
        {
            //录入后备前振
            if (Input.touchCount > 0)
            {
                // A touch that began during a drag step re-captures the offset and start center,
                // so the target is measured from the new touch point.
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    // 保存偏移
                    vcOffset = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
                    fStartX = CameraManager.Instance.goScCamera.GetComponent<CameraBase>().RayCenterPos.x;
                    fStartZ = CameraManager.Instance.goScCamera.GetComponent<CameraBase>().RayCenterPos.z;
                }
            }
            // 移动鼠标位置的差值
            Vector3 vvv = new Vector3(Input.mousePosition.x - vcOffset.x,
                                        CameraManager.Instance.goScCamera.transform.localPosition.y ,
                                        Input.mousePosition.y - vcOffset.y);

            // 计算移动速度
            fDragPercentage = CameraManager.Instance.goScCamera.transform.localPosition.y * 0.00152f;

            vvv.x = fStartX - vvv.x * fDragPercentage;	// 鼠标 X 位置
            vvv.z = fStartZ - vvv.z * fDragPercentage;	// 鼠标 Y 位置



            iTweenTurn = 0;
            if (fTweenSpeed != 0.1f)
            {
                fTweenSpeed = 0.1f;
            }
            VcDragTar = vvv;
        }
    }

    /// <summary>
    /// Returns false if any flag is false; an empty list, before Initialization, returns true.
    /// </summary>
    public bool ScenceDragEnabled()
    {
        if (ltDragEnabled.Contains(false))
        {
            return false ;
        }
        return true;
    }
    public bool WhichDragEnabled(MapDragType type)
    {
        if (!ltDragEnabled[(int)type])
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Compares the distance between the fingers before and now: an old gap of 100 and a new gap of
    /// 120 returns true, and an equal gap returns false.
    /// </summary>
    private bool isEnlarge(Vector2 oP1, Vector2 oP2, Vector2 nP1, Vector2 nP2)
    {
        float length1 = Mathf.Sqrt((oP1.x - oP2.x) * (oP1.x - oP2.x) + (oP1.y - oP2.y) * (oP1.y - oP2.y));
        float length2 = Mathf.Sqrt((nP1.x - nP2.x) * (nP1.x - nP2.x) + (nP1.y - nP2.y) * (nP1.y - nP2.y));
        if (length1 < length2)
        {
            return true;
        }

        return false;
    }

}
