/*
 * Keeps one scene-wide CameraManager reachable through Instance once Init has run, and handles
 * three camera jobs. It swaps in a new main scene camera that inherits the old one's depth,
 * culling mask and parent. It holds a single 3D model under a render-target camera for preview. It
 * sizes the UI model camera so its view plane fits the screen. Init must run before Instance, the
 * model calls or the depth restore are used, because it caches the child objects and the model
 * camera's starting depth that those rely on.
 */
using UnityEngine;
using Logic;
/// <summary>
/// 相机管理器(管理相机位置角度，UI相机，场景相机)
/// </summary>
public class CameraManager : MonoBehaviour
{
    public GameObject goUICamera;
    public GameObject goMinMapCamera;
    /// <summary>
    /// UI相机
    /// </summary>
    public Camera camUIcamera;
	/// <summary>
	/// 界面上的角色相机
	/// </summary>
	public Camera camUIModCamera;
    /// <summary>
    /// 加载场景临时相机
    /// </summary>
    public GameObject goLoadTempCamera;
	public Camera m_ModelRDTCamera;//用来展示塔等3D模型的相机

	/// <summary>
	/// The one model shown by the render-target camera; AddRenderModel replaces it and DestroyModel
	/// clears it.
	/// </summary>
	GameObject m_RDTGameObject;
	GameObject m_RenderLink;
    private GameObject goTmpUICamera = null;
    private int iDefalutLayer;    // 缓存
    private UISprite sp = null;
	public Vector3[] CamerAction;

    GameObject m_MainCamera;
    Transform m_MainCameraTransform;

    public GameObject goScCamera
    {
        get { return m_MainCamera; }
    }

    public Transform goScCameraTransform
    {
        get { return m_MainCameraTransform; }
    }

    public CameraBase goScCameraBase
    {
        // Looks the component up on every access and gives null when the main camera has no
        // CameraBase.
        get { return m_MainCamera.GetComponent<CameraBase>(); }
    }
    public GameObject LoadTempCamera
    {
        get { return goLoadTempCamera; }
    }
    private static CameraManager m_CameraManager = null;
	float m_modleDepth;
	/// <summary>
	/// Set by the first GetViewCorners call so the model camera's starting local z is read only
	/// once, before that call overwrites it.
	/// </summary>
	private bool m_bModCamZSaved = false;
	private float m_fModCamBaseZ;
	
	Camera m_GuideCamera;

	public Camera GuideCamera
	{
		get{return m_GuideCamera;}
	}
    public void Init()
    {
        // Publishes this object as the static Instance; a later Init on another manager replaces
        // it.
        m_CameraManager = this;

		m_GuideCamera = UISystem.FindChildInGameObject<Camera>(gameObject,"GuideCamera");
		m_ModelRDTCamera = UISystem.FindChildInGameObject<Camera>(gameObject,"ModelRDTCamera");
		m_RenderLink = UISystem.FindChildInGameObject(gameObject,"ModelRDTPos");
		// Cached so RecoverModelCameraDepth can undo SetModelCameraDepth.
		m_modleDepth = camUIModCamera.depth;
        // The main camera starts as the object assigned in the inspector until SetUpMainCamera
        // replaces it.
        m_MainCamera = MainCameraObject;

        goLoadTempCamera.SetActive(false);
    }
	
	public void SetModelCameraDepth(float iDepth)
	{
		camUIModCamera.depth = iDepth;
	}
	
	public void RecoverModelCameraDepth()
	{
		camUIModCamera.depth = m_modleDepth;
	}

	public GameObject MainCameraObject;

	public static CameraManager Instance
	{
        get { return m_CameraManager; }
	}

	/// <summary>
	/// Returns four corners of a plane in front of the UI model camera, ordered top-left,
	/// top-right, bottom-left, bottom-right, after moving the camera's local z to that plane's
	/// distance.
	/// </summary>
	public Vector3[] GetViewCorners()
	{
        Vector3[] views = new Vector3[4];

        float halfFov = (camUIModCamera.fieldOfView * 0.5f) * Mathf.Deg2Rad;
        float aspect = camUIModCamera.aspect;
        

        if (!m_bModCamZSaved)
        {
            m_fModCamBaseZ = camUIModCamera.transform.localPosition.z;
            m_bModCamZSaved = true;
        }
        float distance = m_fModCamBaseZ;
        // Scales the base distance by how the screen's height-to-width ratio compares with a 1024
        // by 768 layout: a base z of 10 gives 10 on a 1024 by 768 screen and 10 * 1024 * 1080 /
        // (768 * 1920) = 7.5 on a 1920 by 1080 screen.
        float height = distance * 1024 * Screen.height / (768 * Screen.width);

        // Half the plane height at that distance, from half the vertical field of view; the half
        // width then follows from the camera's aspect.
        float heightHalf = height * Mathf.Tan(halfFov);
        float widthHalf = heightHalf * aspect;

        // The camera's local z is overwritten with the derived height, which is always computed
        // from the camera's original local z, so repeated calls give the same result.
        camUIModCamera.transform.localPosition = new Vector3(camUIModCamera.transform.localPosition.x, camUIModCamera.transform.localPosition.y, height);

        // Corners come from the world position after the z change above, each offset by half the
        // width sideways, half the height up or down, and the derived height along forward.
        Transform t = camUIModCamera.transform;
        views[0] = t.position - t.right * widthHalf;
        views[0] += t.up * heightHalf;
        views[0] += t.forward * height;

        views[1] = t.position + t.right * widthHalf;
        views[1] += t.up * heightHalf;
        views[1] += t.forward * height;  

        views[2] = t.position - t.right * widthHalf;
        views[2] -= t.up * heightHalf;
        views[2] += t.forward * height;

        views[3] = t.position + t.right * widthHalf;
        views[3] -= t.up * heightHalf;
        views[3] += t.forward * height;

        return views;
	}

	public void AddRenderModel(GameObject go)
	{
		if(go!=null)
		{
			go.SetActive(true);
			// Every newly shown model resets the render camera's orthographic size to the same
			// fixed value.
			m_ModelRDTCamera.orthographicSize = 3.84f;
			if (m_RDTGameObject != null)
			{
				// The previous model is destroyed at once rather than at frame end, so only the
				// new one sits under the render link; a null argument leaves the current model in
				// place.
				DestroyImmediate(m_RDTGameObject.gameObject);
				m_RDTGameObject = null;
			}
			m_RDTGameObject = go;
			// Parents the model under the ModelRDTPos child found in Init, which places it for the
			// render camera.
			m_RDTGameObject.transform.parent = m_RenderLink.transform;
		}
    }

	public void DestroyModel()
	{
		if (m_RDTGameObject != null)
		{
			DestroyImmediate(m_RDTGameObject.gameObject);
			m_RDTGameObject = null;
		}
	}

	public void SetGray(bool bGray)
	{
	}

	public void SetModelRDTAction(UnitActionType action,bool bLoop)
	{
		if(m_RDTGameObject != null)
		{
			// With no AnimationControl on the model, an error naming it is logged instead of
			// playing; with no model nothing happens.
			if(m_RDTGameObject.GetComponent<AnimationControl>()!=null)
			{
				m_RDTGameObject.GetComponent<AnimationControl>().PlayAction(action,bLoop);
			}else{
				Log.Error(string.Format("模型{0}缺少脚本AnimationControl",m_RDTGameObject.name));
			}
		}
	}

	public void SetModelState(bool bState)
	{
		if(m_RDTGameObject != null)
		{
			m_RDTGameObject.gameObject.SetActive(bState);
		}
	}

	public bool IsModelAnimationPlay()
	{
		if(m_RDTGameObject != null)
		{
			if(m_RDTGameObject.GetComponent<AnimationControl>()!=null)
			{
				// Reads the legacy animation component; gives false when there is no model or it
				// lacks AnimationControl.
				return m_RDTGameObject.GetComponent<AnimationControl>().animation.isPlaying;
			}
		}
		return false;
	}

    #region 摄像机特效处理

    // 清除摄像机特效
    public void ClearCameraBlur(GameObject go)
    {
        // Removes the sprite's object if one was set; the rest of the method returns without
        // further effect.
        if (sp != null)
            GameObject.DestroyImmediate(sp.gameObject);

        if (goTmpUICamera == null)
        {
            return;
        }
    }

    #endregion


    public void ScCameraMove(float xSpeed, float ySpeed)
    {
        // Goes through the static Instance rather than this object, and forwards the speeds to the
        // main camera's CameraBase.
        Instance.goScCameraBase.CameraTranslation(xSpeed, ySpeed);
    }

    #region 镜头控制


    /// <summary>
    /// Static, so the saved values are shared by all managers and survive a change of main camera;
    /// SetUpMainCamera reads them right after saving.
    /// </summary>
    static float fDepath;
    static int nCullingMask;
    static Transform Parent;
    public void SaveMainCameraParam()
    {
        // With no main camera nothing is saved, so whatever values were saved earlier, or the
        // defaults, remain.
        if (m_MainCamera == null)
        {
            return;
        }

        fDepath = m_MainCamera.camera.depth;
        nCullingMask = m_MainCamera.camera.cullingMask;
        Parent = m_MainCamera.transform.parent;
    }

    public float[] scDragArea = new float[4];

    public void SetUpMainCamera(GameObject cameraObj)
    {
        if (cameraObj != null)
        {
            // 移除可能存在的电影相机自带的AudioListener
            AudioListener cameraAudioListener = cameraObj.GetComponent<AudioListener>();
            if (cameraAudioListener != null)
            {
                DestroyImmediate(cameraAudioListener);
            }

            // GetComponentInChildren checks the object itself first; because that listener was
            // just destroyed immediately, this finds one on a child, if any.
            cameraAudioListener = cameraObj.GetComponentInChildren<AudioListener>();
            if (cameraAudioListener != null)
            {
                DestroyImmediate(cameraAudioListener);
            }
        }

        // Passing the current main camera only strips its listeners; nothing else changes.
        if (cameraObj == m_MainCamera)
        {
            return;
        }

        // The outgoing camera's depth, culling mask and parent are captured before the swap so the
        // new camera can take them over.
        SaveMainCameraParam();
        GameObject t = cameraObj;

        t.name = "MainCamera";
        t.transform.parent = Parent;
        GameObject tmp = m_MainCamera;

        m_MainCamera = t;
        m_MainCameraTransform = m_MainCamera.transform;
        // Tagged so that Unity's Camera.main lookup finds the new camera.
        m_MainCamera.tag = "MainCamera";
        Log.Debug("~~~~~~~~~~~~~~~~~~~~~~~~~~~" + m_MainCamera);

        if (m_MainCamera != null)
        {
            m_MainCamera.camera.depth = fDepath;
            m_MainCamera.camera.cullingMask = nCullingMask;
            m_MainCamera.camera.backgroundColor = Color.black;
            if (m_MainCamera.GetComponent<CameraBase>() != null)
            {
                // The new CameraBase is initialised with its input turned off, and the drag target
                // held by CameraControlMgr is cleared.
                m_MainCamera.GetComponent<CameraBase>().Init();
                m_MainCamera.GetComponent<CameraBase>().SetInputEnable(false);

                CameraControlMgr.Instance.ClearVcDragTar();
            }
        }

        if (tmp != null)
        {
            // The old camera is destroyed only after its settings have been copied to the new one.
            DestroyImmediate(tmp.gameObject);
        }
    }

    #endregion
}
