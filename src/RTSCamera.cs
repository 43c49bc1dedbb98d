/*
 * Drives a top-down camera that pans across the ground and zooms along its view axis. It keeps the
 * point under the screen center in m_RayCenterPos and the camera's range to that point in
 * distance. SetupDistance measures both by raycasting the screen center onto an object named "View
 * Plane". AdjustCameraPosition clamps each new center against X/Z bounds that blend with zoom,
 * then shifts the camera by the same horizontal offset. Mouse drag and scroll in DoInputMouse, and
 * the calls CameraTranslation and CameraScroll, all pass through these two. DialogResultAction
 * runs a bool callback, then clears the dialog manager.
 */
using System;

using UnityEngine;

public class RTSCamera : CameraBase
{
	public float ZoomSpeed = 16.0f;
	public float MovingSpeed = 0.6f;
	public float RotateSpeed = 2.0f;
	public float distance =  30.0f;
	public bool bUseOrthographic = false;
	public float horizObl;
	public float vertObl;
	public float MinRotationY = 90.0f;
	public float MaxRotationY = 180.0f;
	public float MaxDistance = 40.0f;
	public float MinDistance = 20.0f;

	public float MaxMoveX = 200f;
	public float MinMoveX = 0;
	public float MaxMoveZ = 200;
	public float MinMoveZ = 0;

	/// <summary>
	/// float.MaxValue marks these near-zoom bounds as unset. SetupDistance fills each one that is
	/// still unset from the matching far bound, so by default the bounds do not change with zoom.
	/// </summary>
	public float MaxMoveXInMinDis = float.MaxValue;
	public float MinMoveXInMinDis = float.MaxValue;
	public float MaxMoveZInMinDis = float.MaxValue;
	public float MinMoveZInMinDis = float.MaxValue;

	protected Vector3 m_MovePostion = new Vector3();
	protected Vector3 m_OldMousePos = new Vector3();
	protected bool m_bLeftClick = false;
	/// <summary>
	/// Scratch vector that AdjustCameraPosition reuses for the horizontal shift.
	/// </summary>
	private Vector3 m_vTemp1 = new Vector3();

	/// <summary>
	/// Ground point under the screen center. AdjustCameraPosition moves it and the camera by the
	/// same X/Z delta, which keeps the two in step.
	/// </summary>
	public Vector3 m_RayCenterPos = new Vector3();

	public override Vector3 RayCenterPos
	{
		get { return m_RayCenterPos;  }
		set 
		{
			// The value goes through the clamp, so the stored center can differ from what was
			// assigned, and the camera moves with it.
			AdjustCameraPosition( value );
		}
	}

	public override float fDistance
	{
		get { return distance; }
		set
		{
			// The distance is clamped before the recenter because the bounds in
			// AdjustCameraPosition depend on it. The camera is not moved along its view axis here.
			distance = value;
			FixDistanceLimit();
			AdjustCameraPosition( RayCenterPos );
		}
	}
	
	void Start() {
        if (bAutoUpdate)
        {
            // With bFirst the measured distance widens the limits instead of being clamped by
            // them.
            SetupDistance(true);
        }
	}

    // Do init.
    public override void Init()
    {
        // The measure runs with bFirst, and auto update is then turned off, so Update stops
        // polling and the caller must drive DoInputMouse.
        SetupDistance(true);
        bAutoUpdate = false;
    }

    /// <summary>
    /// Casts over the near-to-far clip length against the layers the camera renders, and keeps a
    /// hit on an object named "View Plane". When bCareIsFirstHit is false the loop breaks at the
    /// first such hit. When it is true every hit is scanned, and a later match replaces an earlier
    /// one. bIsFirst tells whether the kept hit is the nearest one recorded.
    /// </summary>
    public bool ScreenPointToTerrainRayCastHit(Vector3 screenPoint, bool bCareIsFirstHit, out RaycastHit hitTerr, out bool bIsFirst)
    {
        Camera editorCamera = this.gameObject.camera;
        Ray ray = editorCamera.ScreenPointToRay(screenPoint);
        int layers = editorCamera.cullingMask;
        float length = editorCamera.farClipPlane - editorCamera.nearClipPlane;
        RaycastHit[] hitTerrs = Physics.RaycastAll(ray, length, layers);

        float firstDis = float.MaxValue;
        hitTerr = new RaycastHit();
        bIsFirst = false;
        // View Plane
        foreach (RaycastHit hit in hitTerrs)
        {
            if (hit.collider.gameObject.name == "View Plane")
            {
                hitTerr = hit;
                if (!bCareIsFirstHit)
                {
                    break;
                }
            }
            if (hit.distance < firstDis)
            {
                firstDis = hit.distance;
            }
        }
        // A default RaycastHit has a null transform, which signals that no "View Plane" was hit.
        if (hitTerr.transform != null)
        {
            if (hitTerr.distance == firstDis)
            {
                bIsFirst = true;
            }
        }
        return hitTerr.transform != null;
    }

    /// <summary>
    /// Widens the limits instead of clamping. For example, distance 45 with MaxDistance 40 raises
    /// MaxDistance to 45.
    /// </summary>
    public void SetDistanceLimit()
    {
        if (distance > MaxDistance)
        {
            MaxDistance = distance;
        }
        else if (distance < MinDistance)
        {
            MinDistance = distance;
        }
    }

    /// <summary>
    /// Re-measures the center and distance from the current pose. Without a hit both keep their old
    /// values, but the unset near-zoom bounds below are still filled.
    /// </summary>
    public override void SetupDistance(bool bFirst = false)
    {
        Vector3 screenCenter = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        RaycastHit hitTerr = new RaycastHit();
        bool bIsFirst;
        if (ScreenPointToTerrainRayCastHit(screenCenter, false, out hitTerr, out bIsFirst))
        {
            distance = hitTerr.distance;
            if (bFirst)
            {
                SetDistanceLimit();
            }
            else
            {
                FixDistanceLimit();
            }
            m_RayCenterPos = hitTerr.point;
        }
        // Each unset bound is copied once from the current far bound. Later edits to MaxMoveX and
        // the others reach these only through SetDragArea.
        if (MaxMoveXInMinDis == float.MaxValue)
        {
            MaxMoveXInMinDis = MaxMoveX;
        }
        if (MinMoveXInMinDis == float.MaxValue)
        {
            MinMoveXInMinDis = MinMoveX;
        }
        if (MaxMoveZInMinDis == float.MaxValue)
        {
            MaxMoveZInMinDis = MaxMoveZ;
        }
        if (MinMoveZInMinDis == float.MaxValue)
        {
            MinMoveZInMinDis = MinMoveZ;
        }
    }

    public void Init( GameObject cameraObj )
    {
        // Copies the source's pose, field of view and, if it has an RTSCamera, its tuning and far
        // bounds. The near-zoom bounds are not copied. SetupDistance then re-measures and clamps
        // the distance.
        bUseOrthographic = this.camera.orthographic;
        this.gameObject.transform.localPosition = cameraObj.transform.localPosition;
        this.gameObject.transform.localRotation = cameraObj.transform.localRotation;
        this.gameObject.camera.fieldOfView = cameraObj.camera.fieldOfView;

        RTSCamera cam = cameraObj.GetComponent< RTSCamera >();
        if (cam != null)
        {
            ZoomSpeed = cam.ZoomSpeed;
            MovingSpeed = cam.MovingSpeed;
            RotateSpeed = cam.RotateSpeed;
            MinRotationY = cam.MinRotationY;
            MaxRotationY = cam.MaxRotationY;
            MaxDistance = cam.MaxDistance;
            MinDistance = cam.MinDistance;
            MaxMoveX = cam.MaxMoveX;
            MinMoveX = cam.MinMoveX;
            MaxMoveZ = cam.MaxMoveZ;
            MinMoveZ = cam.MinMoveZ;
        }
        SetupDistance();
    }

	public void Update( ) {
        // Mouse input is polled each frame only in auto-update mode.
        if (bAutoUpdate)
        {
            DoInputMouse(0);
        }
	}

    public void AdjustCameraPosition(Vector3 tmpCenterPosition)
    {
        // distance01 is 0 at MaxDistance and 1 at MinDistance, so each bound blends from its far
        // value to its near-zoom value. Example: MaxMoveX 200, MaxMoveXInMinDis 150, limits 20 to
        // 40 and distance 30 give 0.5, so the X ceiling is 175.
        float distance01 = (MaxDistance - distance) / (MaxDistance - MinDistance);
        float fMaxOffsetX = (MaxMoveXInMinDis - MaxMoveX) * distance01;
        float fMaxOffsetZ = (MaxMoveZInMinDis - MaxMoveZ) * distance01;
        float fMinOffsetX = (MinMoveXInMinDis - MinMoveX) * distance01;
        float fMinOffsetZ = (MinMoveZInMinDis - MinMoveZ) * distance01;

        if (tmpCenterPosition.x > MaxMoveX + fMaxOffsetX)
        {
            tmpCenterPosition.x = MaxMoveX + fMaxOffsetX;
        }
        else if (tmpCenterPosition.x < MinMoveX + fMinOffsetX)
        {
            tmpCenterPosition.x = MinMoveX + fMinOffsetX;
        }

        if (tmpCenterPosition.z > MaxMoveZ + fMaxOffsetZ)
        {
            tmpCenterPosition.z = MaxMoveZ + fMaxOffsetZ;
        }
        else if (tmpCenterPosition.z < MinMoveZ + fMinOffsetZ)
        {
            tmpCenterPosition.z = MinMoveZ + fMinOffsetZ;
        }
        
        // Only the X/Z change is applied, so the camera's height and direction stay fixed while
        // the center slides.
        m_vTemp1.Set(tmpCenterPosition.x - m_RayCenterPos.x, 0f, tmpCenterPosition.z - m_RayCenterPos.z);

        this.transform.position = this.transform.position + m_vTemp1;
        m_RayCenterPos = tmpCenterPosition;
    }

    public override void CameraTranslation(float delta_x, float delta_y)
    {
        // The deltas are read in the camera's yaw frame: delta_y moves along the ground-projected
        // forward, delta_x moves sideways.
        Quaternion movingRotation = Quaternion.Euler(0, this.transform.rotation.eulerAngles.y, 0);
        Vector3 tmpCenterPosition = (movingRotation * new Vector3(delta_x, 0, delta_y)) + m_RayCenterPos;

        // The distance is clamped first because the pan bounds depend on it.
        FixDistanceLimit();
        AdjustCameraPosition( tmpCenterPosition );
    }

    private void FixDistanceLimit()
    {
        if (distance > MaxDistance)
        {
            distance = MaxDistance;
        }
        else if (distance < MinDistance)
        {
            distance = MinDistance;
        }
    }

    public override void CameraScroll( float delta_z )
    {
        // The step is trimmed so it lands exactly on a limit. For example, distance 38,
        // MaxDistance 40 and delta 5 give a step of 2. A positive delta_z moves the camera back
        // along local Z.
        if (distance + delta_z > MaxDistance )  
        {
            delta_z = (MaxDistance - distance) ;
        }
        else if (distance + delta_z < MinDistance )
        {
            delta_z = (MinDistance - distance);
        }
        transform.Translate(0, 0, -delta_z);
        distance += delta_z;
        FixDistanceLimit();

        // Unlike the wheel path in DoInputMouse, this re-raycasts the distance and center from the
        // new pose before reclamping.
        SetupDistance();
        AdjustCameraPosition( m_RayCenterPos );
    }

	public override void DoInputMouse( double dElapse ) {

        if (!m_bInputEnable || !m_bInputOpened)
        {
            return;
        }

		//xMovement movement handling
		if (Input.GetMouseButton( 0 ))
        {
			float delta_x = ((Input.GetAxis("Mouse X") * MovingSpeed));
			float delta_y = ((Input.GetAxis("Mouse Y") * MovingSpeed));
			Quaternion movingRotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0);

			// The drag is negated so the ground follows the cursor.
			Vector3 tmpCenterPosition = (movingRotation * new Vector3(-delta_x, 0,-delta_y)) + m_RayCenterPos;
			AdjustCameraPosition( tmpCenterPosition );


		}

		//缩放
		if (Input.GetAxis("Mouse ScrollWheel") != 0)
		{
			if (!bUseOrthographic)
			{
                // Scrolling forward gives a negative delta_z, which moves the camera closer, and
                // the step is trimmed to the limits.
                float delta_z = -(Input.GetAxis("Mouse ScrollWheel") * ZoomSpeed);
                if (distance + delta_z > MaxDistance)
                {
                    delta_z = (MaxDistance - distance);
                }
                else if (distance + delta_z < MinDistance)
                {
                    delta_z = (MinDistance - distance);
                }

                transform.Translate(0, 0, -delta_z);
                distance += delta_z;
                FixDistanceLimit();

                // The unchanged center is clamped again because zoom changes the blended bounds.
                AdjustCameraPosition( m_RayCenterPos );
            }
			else
			{
				float delta_z = -(Input.GetAxis("Mouse ScrollWheel") * ZoomSpeed);
				// Orthographic zoom changes only the view size and leaves distance and the center
				// alone.
				this.gameObject.camera.orthographicSize += delta_z;
			}


		}

	}

    private bool GetLeftButtonDown()
    {
        // A left click counts only while neither Alt key is held.
        return Input.GetMouseButtonDown(0) && !(Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt));
    }

    private bool GetLeftButtonUp()
    {
        // This is true on every frame the filtered left button is not held, not just on release.
        return !GetLeftButton();
    }

    private bool GetLeftButton()
    {
        return Input.GetMouseButton(0) && !(Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt));
    }


	void SetObliqueness(float horizObl,float vertObl)
	{
		// Sets the projection's skew terms, which shears the frustum sideways and vertically
		// without moving the camera.
		Matrix4x4 mat = this.camera.projectionMatrix;
		mat[0,2] = horizObl;
		mat[1,2] = vertObl;
		this.camera.projectionMatrix = mat;
	}

    public override Camera GetCamera()
    {
        return this.gameObject.camera;
    }

    public override void SetCarmeraTransform(Transform tm)
    {
        // After the pose is copied, the center and distance are re-measured for the new view, with
        // clamping.
        this.camera.transform.position = tm.position;
        this.camera.transform.rotation = tm.rotation;
        SetupDistance();
    }

    public override void SetCarmeraLocalPos(Vector3 pos)
    {
        this.camera.transform.localPosition = pos;
        SetupDistance();
    }

    public override void SetDragArea(float fMax_x, float fMin_x)
    {
        // The near-zoom X bounds are rescaled by the same ratio as the new far bounds. For
        // example, MaxMoveX 200 becoming 100 with MaxMoveXInMinDis 250 gives 125. The new far
        // values are first capped by the old near-zoom ones. A MinMoveX of zero leaves the near
        // minimum unscaled.
        float fMaxScale = fMax_x / this.MaxMoveX;
        float fMinScale = this.MinMoveX != 0 ? fMin_x / this.MinMoveX : 1f;

        this.MaxMoveX = fMax_x;
        this.MinMoveX = fMin_x;

        if (this.MaxMoveX > this.MaxMoveXInMinDis)
        {
            this.MaxMoveX = this.MaxMoveXInMinDis;
        }

        if (this.MinMoveX < this.MinMoveXInMinDis)
        {
            this.MinMoveX = this.MinMoveXInMinDis;
        }

        this.MaxMoveXInMinDis *= fMaxScale;
        this.MinMoveXInMinDis *= fMinScale;
    }

    public override float GetDistance(int iDistanceCount)   //0远,1中,2近
    {
       float f = -1f;
       int distanceSwitch = iDistanceCount;
       // 0 returns MaxDistance, 1 the current distance and 2 MinDistance. Any other value logs a
       // message and returns 0.
       switch (distanceSwitch)
       {
            case 0:
                f = MaxDistance;
                break;
            case 1 :
                f = distance;
                break;
            case 2:
                f = MinDistance;
                break;
            default :
                f = 0;
                Log.Debug("值输入错误！");
                break;
        }
       return f;
   }
}

// Result callback of a dialog.
public class DialogResultAction
{
    private Action<bool> m_action = null;

    public DialogResultAction( Action<bool> action )
    {
        m_action = action;
    }

    // Do result.
    public void DoResult( bool bResult )
    {
        // Do callback
        if (m_action != null)
        {
            // The callback runs first. DialogManager.Instance.Clear is then called whether or not
            // an action was given.
            m_action( bResult );
        }

        DialogManager.Instance.Clear();
    }
}
