/*
 * Base component for screens run by UISystem. It holds a UIFlag bit set, a cached screen name that
 * UISystem uses as its registry key, and lifecycle hooks: Show and Hide toggle the GameObject and
 * report to CurFullMutexUIMar, OnEnable and OnDisable forward to OnShow and OnHide, and
 * blur-flagged screens push themselves onto UISystem's blur stack. Static helpers find a screen's
 * name and preload list by reflection on static methods of derived types.
 */
using System;
using UnityEngine;
using System.Reflection;


public class UIBase : MonoBehaviour
{
    public delegate void Callback();

    //UI标记
    private UIFlag m_uiUIFlag = UIFlag.UIFlag_None;

    public void SetUIFlag(UIFlag eFlag)
    {
        // Flags combine bitwise: ClrUIFlag removes only the bits passed, and HasUIFlag is true
        // when any passed bit is set, so HasUIFlag(A | B) holds with only A set.
        m_uiUIFlag |= eFlag;
    }

    public void ClrUIFlag(UIFlag eFlag)
    {
        m_uiUIFlag &= (~eFlag);
    }

    public bool HasUIFlag(UIFlag eFlag)
    {
        return ((m_uiUIFlag & eFlag) != 0);
    }

    public void ResetUIFlag()
    {
        m_uiUIFlag = UIFlag.UIFlag_None;
    }

    //自定义Invoke用来避免报错
    public void Invoke(string fuction, float time, MonoBehaviour mTarget)
    {
        // The name is first bound to a parameterless void method on mTarget; the delayed call
        // itself is then scheduled on this component under that method's name.
        Callback func = (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, fuction);
        if (null != func)
        {
            Invoke(func.Method.Name, time);
        }
    }

    public static string GetUIName<T>() where T : UIBase
    {
        // Derived screens expose their name through a public static GetUIName_Impl, invoked with
        // no target and no arguments; null comes back when the method is missing or returns null.
        MethodInfo tMethodInfo = typeof(T).GetMethod("GetUIName_Impl");
        if (null == tMethodInfo)
        {
            Log.Error("UIBase派生类没有定义GetUIName_Impl方法");
        }
        else
        {
            object iObj = tMethodInfo.Invoke(null, null);
            string tUIName = (string)iObj;
            if (null != tUIName)
            {
                return tUIName;
            }
        }
        return null;
    }
    public static ResPreLoadDict GetPerLoadRes(string uiTpyeName)
    {
        Type type = Type.GetType(uiTpyeName);
        // The static GetPerLoadRes fills the dictionary passed to it; its return value is ignored
        // and the filled dictionary is returned, or null when the type defines no such method.
        MethodInfo method = type.GetMethod("GetPerLoadRes");
        if (method != null)
        {
            ResPreLoadDict tResPreLoadDictList = new ResPreLoadDict();
            object result = method.Invoke(null, new object[] { tResPreLoadDictList });
            return tResPreLoadDictList;
        }

        return null;
    }

    public string GetUIName()
    {

        // Stays string.Empty until CacheUIName runs, and UISystem.AddUI keys the registry by this
        // value, so the name must be cached before AddUIToUISystem.
        return m_kUIName;
    }
    public void CacheUIName(string kUIName)
    {
        m_kUIName = kUIName;
    }
    public GameObject FindChild(string szName)
    {
        return UISystem.FindChildInGameObject(gameObject, szName);
    }
    public T FindChild<T>(string szName) where T : UnityEngine.Component
    {
        return FindChild<T>(gameObject, szName);
    }
    public GameObject FindChild(GameObject go, string szName)
    {
        return UISystem.FindChildInGameObject(go, szName);
    }
    public GameObject ObjectFind(string strName)
    {
        return GameObject.Find(strName);
    }


    /// <summary>
    /// Searches depth first below obj (never obj itself) and returns T from the first GameObject
    /// with that name, or null when none matches.
    /// </summary>
    public static T FindChild<T>(GameObject obj, string szName) where T : UnityEngine.Component
    {
        GameObject tObj = UISystem.FindChildInGameObject(obj, szName);
        if (tObj != null)
        {
            return tObj.GetComponent<T>();
        }
        return null;
    }

    public virtual void Initialization()
    {

    }
    //动态加载Lua脚本
    public virtual void InitLuaScript(params object[] arg)
    {

    }

    public void AddUIToUISystem()
    {
        UISystem.AddUI(this);
    }

    /// <summary>
    /// 连接编辑器里的非预设UI（流程开始时必须预加载的UI）
    /// </summary>
    public virtual void FirstInit(params object[] arg)
    {

    }

    protected virtual void Init()
    {
        
    }

    public virtual void InitWhenLateLoad(string uiName, params object[] arg)
    {
        // The loaded object is set up and FirstInit runs before ShowUI, so the screen is
        // initialised before UISystem shows it.
        SingletonBehaviourGO<LoadRealization>.Instance.LoadUIInit(gameObject,uiName,arg);
        FirstInit(arg);

        UISystem.ShowUI(uiName);
    }

    public virtual bool IsVisible()
    {
        return gameObject != null && gameObject.activeInHierarchy;
    }

    public T ToType<T>() where T : UIBase
    {
        return (T)this;
    }
    public virtual void Show()
    {
        this.gameObject.SetActive(true);
        //如果是一个菜单界面的话，应添加到UI系统里
        CurFullMutexUIMar.AddFullMutexUI(this);
        if (HasUIFlag(UIFlag.UIFlag_Blur))
        {
            ShowBlur();
        }
    }
    public void MutexShow()
    {
        this.gameObject.SetActive(true);
    }
    public void MutexHide()
    {
        this.gameObject.SetActive(false);
    }
    public virtual void Hide()
    {

        this.gameObject.SetActive(false);
        CurFullMutexUIMar.RemoveFullMutexUI(this);
    }
    void OnEnable()
    {
        OnShow();
    }
    void OnDisable()
    {
        // Any deactivation, not only Hide, takes the screen off the blur stack; PopBlurPanel
        // returns early when it is not there.
        OnHide();
        UISystem.PopBlurPanel(this);
    }
    void OnDestroy()
    {
    }
    protected virtual void OnShow() { }
    protected virtual void OnHide() { }
    public void ShowBlur()
    {
        UISystem.PushBlurPanel(this);
        //UI所在层设为当前镜头  
        NGUITools.SetLayer(gameObject, LayerMask.NameToLayer("Current"));
        //添加镜头模糊处理
        CameraManager.Instance.goUICamera.camera.clearFlags = CameraClearFlags.SolidColor;
        CameraManager.Instance.goUICamera.camera.GetComponent<MobileBlur>().enabled = true;
        CameraManager.Instance.goUICamera.camera.GetComponent<MobileBlur>().inBlur = true;
    }
    public void HideBlur()
    {
        //UI所在层设为背景  
        NGUITools.SetLayer(gameObject, LayerMask.NameToLayer("BkUI"));
        if (CameraManager.Instance.goUICamera != null)
        {
            CameraManager.Instance.goUICamera.camera.GetComponent<MobileBlur>().inBlur = false;
        }
    }

    /// <summary>
    /// 销毁UI下属的UI界面
    /// </summary>
    /// <param name="kUITrans"></param>
    void DestroyChildUI(Transform kUITrans)
    {
        int nChildNum = kUITrans.childCount;
        // Children are walked from last to first so destroying one does not shift the indices
        // still to visit; the walk stops at each child that is itself a UIBase, leaving its
        // subtree to that screen's DestroyUI.
        for (int i = nChildNum - 1; i >= 0; i--)
        {
            Transform kChildTran = kUITrans.GetChild(i);
            UIBase kChildUI = kChildTran.GetComponent<UIBase>();
            if (kChildUI)
            {
                kChildUI.DestroyUI();
            }
            else
            {
                DestroyChildUI(kChildTran);
            }
        }
    }

    public void DestroyUI()
    {
        // Screens that set m_bDestroy to false survive DestroyUI; otherwise the registry and blur
        // entries go before the object is destroyed.
        if (m_bDestroy == false)
            return;
        UISystem.DeleteUI(this);
        DestroyImmediate(gameObject);
    }

    protected void Destroy()
    {
        UISystem.DeleteUI(this);
        DestroyImmediate(gameObject);
    }

    public virtual void OnScaleTweenEnd()
    {

    }

    public virtual void Breath()
    {

    }
    protected bool m_bDestroy = true;
    private string m_kUIName = string.Empty;
}
