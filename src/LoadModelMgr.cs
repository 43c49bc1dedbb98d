/*
 * Shows a single unit model in a UI preview. ShowModel cancels any running load, destroys the
 * previous model, records the unit id and UI type, and starts a coroutine. That coroutine loads
 * the model, parents it under the shared UI model root, places it and the UI model camera from the
 * unit table, plays the stand animation and hands it to the RotationModel found under the given UI
 * object. SetModelActive shows or hides the root only for the UI type that last called ShowModel.
 */
using UnityEngine;
using System;
using System.Collections;
using Logic;

/// <summary>
/// 
/// 此类是加载模型类
/// 
/// </summary>
public class LoadModelMgr : SingletonBehaviourGO<LoadModelMgr>
{
    private GameObject m_CurModel;
    private RotationModel m_RotationModel;
    private LoadModelUIType m_Type;
    private bool m_ShowSound = false;
    private int m_ModelID;
    private bool m_bShow = true;
    /// <summary>
    /// Records which UI owns the current preview; SetModelActive compares against it so other UIs
    /// cannot toggle the model.
    /// </summary>
    public enum LoadModelUIType
    {
        HeroUI ,
        BarrackUI,//新增兵营 界面
        PVPMatchUI,//pvp匹配界面
        ChooseArmInfoUI,
    }
    public GameObject CurModel
    {
        get
        {
            return m_CurModel; 
        }
        set
        { 
            m_CurModel=value;
        }
    }
    public void ShowModel(GameObject go , int uModleID , LoadModelUIType Type , bool bShowSound = false)
    {
        // Any earlier load is stopped and any earlier model is destroyed first, so only one preview exists at a time.
        StopLoad();
        DestoryModel();
        m_Type = Type;
        m_ModelID = uModleID;

        m_RotationModel = UISystem.FindChildInGameObject<RotationModel>(go, "MoveModel");

        m_bShow = true;
        m_ShowSound = bShowSound;
        // Coroutines from earlier calls were stopped above; StopLoad cancels all of them.
        StartCoroutine(LoadModel(bShowSound));
    }

    /// <summary>
    /// Nothing happens unless Type matches the last ShowModel call or if the root is missing.
    /// Showing the model again restarts the stand animation.
    /// </summary>
    public void SetModelActive(bool bShow , LoadModelUIType Type)
    {
        if (m_Type == Type)
        {
            GameObject go = UIModelMgr.Instance.GetGameObject();
            if (!go)
                return;
            go.SetActive(bShow);
            m_bShow = bShow;
            if (bShow)
            {
                PlayStand();
            }
        }
    }
   
   
    public void StopLoad()
    {
        StopAllCoroutines();
    }
    public void DestoryModel()
    {
        if (m_CurModel != null)
        {
            // DestroyImmediate removes the object at once instead of at the end of the frame.
            DestroyImmediate(m_CurModel.gameObject);
            m_CurModel = null;
        }
    }

    IEnumerator LoadModel(bool bShowSound)
    {
        UIModelMgr.Instance.GetGameObject().SetActive(true);

        string name = Logic.StaticData.KUnitTableInfo.Get( m_ModelID ).sModelFile;
        float fVolume = Logic.StaticData.KUnitTableInfo.Get(m_ModelID).iModelShowHeight / 100f;
        // A "_show" variant of the model file is used when the character resource group contains
        // one; otherwise the base file is loaded.
        string newModelFile = name + "_show";

        if (!ResourceManager.Instance.IsExistsFile(newModelFile, ResourceGroup.ResourceGroupCharacter))
        {
            newModelFile = name;
        }

        Logic.UnityObjectOutWrap kUnityObjectOutWrap;
        // The coroutine waits here until the loader fills the out wrapper, and the rest of the
        // setup runs only after that.
        yield return SingletonBehaviourGO<LoadRealization>.Instance.CoroutineLoadCharacterRes(newModelFile, out kUnityObjectOutWrap);
        m_CurModel = kUnityObjectOutWrap.m_kUnityObjectWrap.m_kGO;

        // NGUITools.SetLayer applies the layer to the model and to all of its children.
        NGUITools.SetLayer(m_CurModel, 12);

        // Child objects named "Cube" and "Origin Ref" are hidden when present, and skipped when
        // absent.
        if (m_CurModel.transform.Find("Cube") != null)
        {
            m_CurModel.transform.Find("Cube").gameObject.SetActive(false);
        }

        if (m_CurModel.transform.Find("Origin Ref") != null)
        {
            m_CurModel.transform.Find("Origin Ref").gameObject.SetActive(false);
        }
       

        m_CurModel.transform.parent = UIModelMgr.Instance.GetGameObject().transform;
        m_CurModel.transform.localScale = Vector3.one;
        Table.Unit unitTable = Logic.StaticData.KUnitTableInfo.Get(m_ModelID);

        // The model is turned half around on the y axis, and its local position, like the camera
        // offset below, comes from the unit table row.
        m_CurModel.transform.localEulerAngles = new Vector3(0, 180, 0);
        m_CurModel.transform.localPosition = new Vector3(unitTable.fModelPositionx, unitTable.fModelPositiony, unitTable.fModelPositionz);
        m_CurModel.SetActive(true);

        //调整专属camera的本地真实位置
        CameraManager.Instance.camUIModCamera.transform.localPosition = new Vector3(unitTable.fModelcamerax, unitTable.fModelcameray, unitTable.fModelcameraz);

        AnimationControl kAnimationControl = m_CurModel.GetComponent<AnimationControl>();
        kAnimationControl.PlayAction(UnitActionType.Stand, true);

        // The unit id is passed to the RotationModel only when sound was requested.
        if (m_RotationModel != null)
        {
            m_RotationModel.DestroyModel();
            if (bShowSound)
            {
                m_RotationModel.SetModel(m_CurModel , m_ModelID);
            }
            else
            {
                m_RotationModel.SetModel(m_CurModel);
            }          
        }

    }
    void PlayStand()
    {
        // No model may be loaded yet, for example while the load coroutine is still waiting, so
        // the method returns.
        if (m_CurModel == null)
        {
            return;
        }
       
        AnimationControl kAnimationControl = m_CurModel.GetComponent<AnimationControl>();
        kAnimationControl.PlayAction(UnitActionType.Stand, true);
    }
}
