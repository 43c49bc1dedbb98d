using UnityEngine;
/// <summary>
/// Orbits the main camera around m_TargetTrans, zooms with the wheel and pans with
/// m_nMoveInputIndex. The distance is saved in PlayerPrefs.
/// </summary>
public class FxMouseCtrl : MonoBehaviour
{
    protected const float m_fDefaultDistance = 8f;          // 시작 거리
    protected const float m_fDefaultWheelSpeed = 5;       // 기본 휠 스피드

    public Transform m_TargetTrans;     // 타겟 트랜스폼
    public Camera m_GrayscaleCamara;    // 그레이스 케일 카메라
    public Shader m_GrayscaleShader;
    public float m_fDistance = m_fDefaultDistance;             // 타겟과의 거리
    public float m_fXSpeed = 350f;              // 회전에 따른 Speed
    public float m_fYSpeed = 300f;              // 회전에 따른 Speed
    public float m_fWheelSpeed = m_fDefaultWheelSpeed;          // 휠 이동 스피드
    public float m_fYMinLimit = -90;            // Down 회전 제한 각도
    public float m_fYMaxLimit = 90;             // Up 회전제한각도
    public float m_fDistanceMin = 1f;           // 휠 제한 범위
    public float m_fDistanceMax = 50f;          // 휠 제한 범위
    // Raycast Object를 사용할 것인가?
    protected bool m_bRaycastHit = false;
    // 회전을 위한 마우스 Input Index
    public int m_nRotInputIndex = 0;        // 0 ? 마우스 왼쪽버튼, 1 ? 마우스 오른쪽 버튼, 2 ? 마우스 휠버튼
    // 카메라 이동을 위한 마우스 Input Index
    public int m_nMoveInputIndex = 1;   // 0 ? 마우스 왼쪽버튼, 1 ? 마우스 오른쪽 버튼, 2 ? 마우스 휠버튼
    // 회전각
    public float m_fXRot = 0;               // X축 회전각
    public float m_fYRot = 0;               // Y축 회전각

    /// <summary>
    /// FXAnalysis switches this on every GUI pass, depending on where the cursor is.
    /// </summary>
    bool m_bEnable = true;

    protected Vector3 m_MovePostion;
    protected Vector3 m_OldMousePos;
    protected bool m_bLeftClick = false;
    protected bool m_bRightClick = false;
    protected bool m_bHandEnable = true;

    public void ChangeAngle(float angle)
    {
        // Sets pitch and clears yaw and the pan offset.
        m_fYRot = angle;
        m_fXRot = 0;
        m_MovePostion = Vector3.zero;
    }

    public void SetHandControl(bool bEnable)
    {
        m_bHandEnable = bEnable;
    }

    public void SetMouseCtrl(bool bEnable)
    {
        m_bEnable = bEnable;
    }

    public void SetDistance(float fDistance)
    {
        m_fDistance = fDistance;
        PlayerPrefs.SetFloat("FxmTestMouse.m_fDistance", m_fDistance);

        UpdateCamera(true);
    }

    void OnEnable()
    {
        // Falls back to the field's current value when no distance is stored.
        m_fDistance = PlayerPrefs.GetFloat("FxmTestMouse.m_fDistance", m_fDistance);
    }
    // Use this for initialization
    void Start()
    {
        if (Camera.main == null)
            return;

        /////////////////////////////////////////////////////
        // 물리엔진을 통해 회전하지 않도록 함
        if (rigidbody)
            rigidbody.freezeRotation = true;
    }

    static public Vector2 GetGUIMousePosition()
    {
        return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
    }

    bool IsGUIMousePosition()
    {
        Vector2 posMouse = GetGUIMousePosition();

        // Screen.height/10 is integer division. On a 1080-pixel screen the top strip is 138 pixels
        // tall.
        Rect rectProgress = new Rect(0, 0, Screen.width, Screen.height/10+30);
        Rect rectList = new Rect(0, 0, 40, Screen.height);

        if (rectProgress.Contains(posMouse))
            return true;

        if (rectList.Contains(posMouse))
            return true;
        

        return false;
    }
    // Update is called once per frame
    void Update()
    {
        // Input over the GUI strips is ignored, except that a drag already in progress keeps
        // running.
        if (IsGUIMousePosition() && !m_bLeftClick && !m_bRightClick)
            return;

        if (!m_bEnable)
            return;


        UpdateCamera(false);
     

    }

    public void UpdateCamera(bool bOnlyZoom)
    {
        # region [카메라 이동 및 회전 차리]

        if (Camera.main == null)
            return;

        if (m_fWheelSpeed < 0)
        {
            m_fWheelSpeed = m_fDefaultWheelSpeed;
        }
        // The zoom step scales with distance: the same wheel input moves twice as far at distance
        // 16 as at 8.
        float fRate = m_fDistance / m_fDefaultDistance;
        float prvDistance = m_fDistance;

        // 타겟과의 거리를 조절한다.
        if (m_TargetTrans)
        {
            m_fDistance = Mathf.Clamp(m_fDistance - Input.GetAxis("Mouse ScrollWheel") * m_fWheelSpeed*fRate, m_fDistanceMin, m_fDistanceMax);

            if (Camera.main.orthographic)
            {
                // The orthographic size follows distance, e.g. distance 8 gives 4.8.
                Camera.main.orthographicSize = m_fDistance * 0.6f;


                if (m_GrayscaleCamara != null)
                {
                    m_GrayscaleCamara.orthographicSize = m_fDistance * 0.6f;
                }
            }

            if (!bOnlyZoom && m_bRightClick)
            {
                // The flag is set below, after this check, so the press frame itself never
                // rotates. Rotation needs the flag and the button held.
                if (Input.GetMouseButton(m_nRotInputIndex))
                {
                    // X축 회전각 조절
                    // mouse X만큼 회전하되 X 회전속도를 반영한다.
                    m_fXRot += Input.GetAxis("Mouse X") * m_fXSpeed * 0.02f;

                    // Y축 회전각 조절
                    // mouse Y만큼 회전하되 Y 회전속도를 반영한다.
                    m_fYRot -= Input.GetAxis("Mouse Y") * m_fYSpeed * 0.02f;
                }
            }
            if (!bOnlyZoom && Input.GetMouseButtonDown(m_nRotInputIndex))
            {
                
                m_bRightClick = true;
            }
            if (!bOnlyZoom && Input.GetMouseButtonUp(m_nRotInputIndex))
            {

                m_bRightClick = false;
            }


            // 각도 재설정
            m_fYRot = ClampAngle(m_fYRot, m_fYMinLimit, m_fYMaxLimit);

            // 오브젝트 회전 적용
            Quaternion rot = Quaternion.Euler(m_fYRot, m_fXRot, 0);
            // 타겟과의 거리 적용
            RaycastHit hit;

            // Raycast Object 허용이라면...
            if (m_bRaycastHit)
            {
                // 타겟과 카메라 사이에 장애물(Raycast Object)이 있다면 거석 조절(비워 채움).
                if (Physics.Linecast(m_TargetTrans.position, Camera.main.transform.position, out hit))
                {
                    m_fDistance -= hit.distance;
                }
            }

            // 타겟과의 거리만큼 이동을 하기 위한 (0, 0, distance) 벡터를 만든다.
            Vector3 direction = new Vector3(0, 0, -m_fDistance);

            // 회전값과 타겟과의 거리를 타겟 위치에 더하여 최종위치에 적용한 후 카메라로 트랜스폼 객체에 적용한다.
            Vector3 position = rot * direction + m_TargetTrans.position;


            #endregion

            #region [카메라 이동 처리]
            // 마우스 클릭 지점을 카메라 이동 벡터에 대입한 후 이동 수행
            Camera.main.transform.rotation = rot;
            // The position is rebuilt from the orbit on every call. The Translate in
            // UpdatePosition therefore applies the whole accumulated pan as one fixed offset in
            // camera space instead of compounding every frame.
            Camera.main.transform.position = position;

            UpdatePosition(Camera.main.transform);

            if (m_GrayscaleCamara != null)
            {
                m_GrayscaleCamara.transform.rotation = Camera.main.transform.rotation;
                m_GrayscaleCamara.transform.position = Camera.main.transform.position;
            }

            // Writes PlayerPrefs only when the distance changed during this call.
            if (prvDistance != m_fDistance)
            {
                PlayerPrefs.SetFloat("FxmTestMouse.m_fDistance", m_fDistance);
            }


            #endregion
        }


    }

    // 1.각도 재설정 처리
    public static float ClampAngle(float angle, float min, float max)
    {
        // 일정범위가 벗어나면 루프를 탄다. (360도를 벗어나셨습니다.)
        if (angle < -360)
        {
            // Wraps once only, before clamping: 370 becomes 10 and -400 becomes -40.
            angle += 360;
        }
        if (angle > 360)
        {
            angle -= 360;
        }

        // 일정 각도를 유지시킨다.
        return Mathf.Clamp(angle, min, max);
    }

    //-------------------------------------------------------------------
    /// 월드 월드에서 1픽셀이 차지하는 크기를 계산한다.
    //-------------------------------------------------------------------
    /// <summary>
    /// 월드 월드에서 1픽셀이 차지하는 크기를 계산한다.
    /// </summary>
    /// <param name="worldPoint"></param>
    /// <returns>픽셀당 월드길이 (미터/픽셀)</returns>
    public static float GetWorldPerScreenPixel(Vector3 worldPoint)
    {
        Camera camera = Camera.main;
        if (camera == null)
            return 0;
        // 메인 카메라와 World 좌표로 평면을 만든다.
        Plane plane = new Plane(camera.transform.forward, camera.transform.position);
        // World 좌표가 Plane의 앞 뒤 어디에 위치하는지 판단하여 거리를 반환한다.
        // Plane에 World 좌표를 투영시키기 위해 사용한다.
        float distance = plane.GetDistanceToPoint(worldPoint);
        // Takes two points 100 pixels apart vertically around the screen centre at the depth of
        // worldPoint and divides their distance by 100. Without a main camera it returns 0, which
        // stops panning.
        float nPixel = 100;
        // 화면의 중점에서 + - nPixel/2의 위치부터 Plane상에서의 World 좌표까지 Ray를 쏘고 맞닿는 Plane 위치를 계산한다.
        // 위 두 값의 월드간의 거리를 구하고 픽셀당 거리를 계산한다.
        return Vector3.Distance(
            camera.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2 - nPixel / 2.0f, distance)),
             camera.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2 + nPixel / 2.0f, distance))) / nPixel;
    }

    void UpdatePosition(Transform camera)
    {
        // pan을 허용한다면...
        if (m_bHandEnable)
        {
            // 우 클릭했다면...
            if (Input.GetMouseButtonDown(m_nMoveInputIndex))
            {
                m_OldMousePos = Input.mousePosition;
                m_bLeftClick = true;
            }

            if(m_bLeftClick)
            {
                if (Input.GetMouseButton(m_nMoveInputIndex))
                {
                    Vector3 newMousePos = Input.mousePosition;
                    float fRate = GetWorldPerScreenPixel(m_TargetTrans.transform.position);
                    // 마우스 클릭한 지점의 차이 벡터를 구한다.
                    m_MovePostion += (m_OldMousePos - newMousePos)*fRate;
                    m_OldMousePos = newMousePos;
                }
                if (Input.GetMouseButtonUp(m_nMoveInputIndex))
                {
                    m_bLeftClick = false;
                }
            }
            
        }

        // Applied even when panning is disabled, so the last pan offset stays in place.
        camera.Translate(m_MovePostion, Space.Self);

    }
}
