/*
 * Singleton, created in its static initializer, that holds three scene roots found by name in
 * Init. GetGameObject and GetRewardLink also record the root they return as the current link;
 * GetGuideLink does not.
 */
using UnityEngine;

#region>>--- UIModelMgr ---
public class UIModelMgr
{
    private GameObject m_ModelLink = null;
    private GameObject m_GuideLink = null;
    private GameObject m_RewardModelLink = null;
    private GameObject m_CurrentLink = null;

    private UIModelMgr()
    { }

    #region 单例方法
    /// <summary>
    /// Built when the class is first touched, so Instance is never null.
    /// </summary>
    private static UIModelMgr m_Instance = new UIModelMgr();
    public static UIModelMgr Instance
    {
        get
        {
            return m_Instance;
        }
    }
    #endregion

    /// <summary>
    /// Must run once the scene holding the three roots is loaded. GameObject.Find only sees active
    /// objects, so a missing or inactive root stays null.
    /// </summary>
    public void Init()
    {
        m_ModelLink = GameObject.Find("ModelRoot");
        m_RewardModelLink = GameObject.Find("RewardModelRoot");
        m_GuideLink = GameObject.Find("GuideModelRoot");
    }

    public void SetPosition(GameObject go)
    {
        if (go != null)
        {
            //获得物体在屏幕中的坐标
            Vector3 vPos = CameraManager.Instance.camUIcamera.WorldToScreenPoint(go.transform.position);
            //得到屏幕坐标的Normalized值
            float fNormalizedPosX = vPos.x / Screen.width;
            float fNormalizedPosY = vPos.y / Screen.height;
            //得到世界坐标中相机四个角的坐标
            Vector3[] arrCornerPos = CameraManager.Instance.GetViewCorners();
        }
    }
    	
    public GameObject GetGameObject()
    {
        m_CurrentLink = m_ModelLink;
        return m_ModelLink;
    }

    public GameObject GetRewardLink()
    {
        m_CurrentLink = m_RewardModelLink;
        return m_RewardModelLink;
    }

    public GameObject GetGuideLink()
    {
        return m_GuideLink;
    }
}
#endregion
