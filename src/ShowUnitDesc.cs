/*
 * Fills a unit description panel for one unit ID and shows its 3D model. SetiID is the entry
 * point. It first fixes the level, which is the player's own level or, in arms-balance PVP, the
 * level from match table row 1. It then fills labels from the unit and unit-level tables and marks
 * skill slots locked or unlocked. Last, it starts an asynchronous model load. The loaded model is
 * parented under UIModelMgr and handed to ArmsIntoUI's rotation component. It is destroyed on the
 * next load and when this panel is disabled.
 */
using UnityEngine;
using System.Collections;
using Table;
using Logic;

public class ShowUnitDesc : MonoBehaviour
{
    public int iID;

    public GameObject goCardSkillInfo;
    public GameObject[] CardSkills;
    public UILabel lbCardSkillLabel;
    public UILabel lbCardSkillName;
    
    public UILabel AttackLabel;
    public UILabel MoveLabel;
    public UILabel HPLabel;
    public UILabel AttackCDLabel;
    public UILabel DescribeLabel;
    public UILabel NeedGoldLabel;
    public UILabel UpdateTimeLabel;
    public UILabel UnitNameLabel;
    public UILabel UnitLevelLabel;

    public GameObject m_CurModel = null;
    public GameObject m_CurModelLink = null;
    private int ShowTempCount = 0;

    private int iUnitLevel;
    void Awake()
    {
        m_CurModelLink = UISystem.FindChildInGameObject(this.gameObject, "UnitModel");
    }

    public void SetiID(int ID)
    {
        iID = ID;

        // The level must be known before SetAllLabel, since the HP and attack rows are looked up
        // by (ID, level).
        iUnitLevel = Singleton<PlayerUnitDataMgr>.Instance.GetLevelById((uint)iID);
        if (Singleton<PVPMatchUIDataMgr>.Instance.IsArmsBalPVP)
        {
            iUnitLevel = StaticData.KMatchTableInfo.Get(1).iUnitLevel;
        }

        SetAllLabel();
        SetCardSkillsShow();

        LoadModel();   
    }

    void SetAllLabel()
    {
        SetLevel();       
        SetBaseAttribute();
        
        DescribeLabel.text = StaticData.KUnitTableInfo.Get(iID).sDesc;
        UnitNameLabel.text = StaticData.KUnitTableInfo.Get(iID).sName;
        HPLabel.text = StaticData.KUnitLevelTableInfo.Get(iID, iUnitLevel).iHp.ToString();
        AttackLabel.text = StaticData.KUnitLevelTableInfo.Get(iID, iUnitLevel).iAttackNum.ToString();
    }

    /// <summary>
    /// The number of unlocked slots comes from the player's feature level, kept in the range 0 to
    /// CardSkills.Length. With 3 slots, level 2 unlocks slots 0 and 1 and locks slot 2, and level 5
    /// unlocks all three. A unit without player data gets 0, so all slots are locked. Each slot
    /// needs "Suo" and "SkillUnlock" children.
    /// </summary>
    public void SetCardSkillsShow()
    {
        PlayerUnitData data = Singleton<PlayerUnitDataMgr>.Instance.GetUnitDataById((uint)iID);
        ShowTempCount = 0;
        if (data != null)
        {
            ShowTempCount = Mathf.Max(0, Logic.BeMain.GetFeatureLv(data.iFeatureIndex));
        }

        if (ShowTempCount > CardSkills.Length)
        {
            ShowTempCount = CardSkills.Length;
        }

        for (int i = 0; i < ShowTempCount; i++)
        {
            CardSkills[i].transform.Find("Suo").gameObject.SetActive(false);
            CardSkills[i].transform.Find("SkillUnlock").GetComponent<UILabel>().text = "已解锁"; 
        }

        for (int j = ShowTempCount; j < CardSkills.Length; j++)
        {
            CardSkills[j].transform.Find("Suo").gameObject.SetActive(true);
            CardSkills[j].transform.Find("SkillUnlock").GetComponent<UILabel>().text = "尚未解锁"; 
        }
        
    }


    /// <summary>
    /// Destroys the previous model before the new load starts, so only the newest model remains.
    /// </summary>
    void LoadModel()
    {
        if (m_CurModel != null)
        {
            DestroyImmediate(m_CurModel.gameObject);
            m_CurModel = null;
        }

        StartCoroutine(ShowModle());
    }

    IEnumerator ShowModle()
    {
         float fVolume = StaticData.KUnitTableInfo.Get(iID).iModelShowHeight / 100f;
         string name = StaticData.KUnitTableInfo.Get(iID).sModelFile;

          // A "<model>_show" variant is preferred when it exists in the character resource group.
          // Otherwise the plain model file is used.
          string newModelFile = name + "_show";
          if (!ResourceManager.Instance.IsExistsFile(newModelFile, ResourceGroup.ResourceGroupCharacter))
          {
              newModelFile = name;
          }

         Logic.UnityObjectOutWrap unityObj;
         yield return SingletonBehaviourGO<LoadRealization>.Instance.CoroutineLoadCharacterRes(newModelFile, out unityObj);
         m_CurModel = unityObj.m_kUnityObjectWrap.m_kGO;
         // A failed load leaves nothing shown and skips the rest of the setup.
         if (m_CurModel == null)
         {
             Log.Debug("model is null :" + name);
             yield break;
         }

         m_CurModel.SetActive(true);
         NGUITools.SetLayer(m_CurModel, 12);

         // The "Cube" and "Origin Ref" children are hidden if present.
         if (m_CurModel.transform.Find("Cube") != null)
         {
             m_CurModel.transform.Find("Cube").gameObject.SetActive(false);
         }
         if (m_CurModel.transform.Find("Origin Ref") != null)
         {
             m_CurModel.transform.Find("Origin Ref").gameObject.SetActive(false);
         }

         Table.Unit unitTable = StaticData.KUnitTableInfo.Get(iID);
         // The unit table gives the model's position and the UI model camera's position. The model
         // is reset to unit scale and turned 180 degrees about Y.
         m_CurModel.transform.parent = UIModelMgr.Instance.GetGameObject().transform;
         m_CurModel.transform.localScale = Vector3.one;
         m_CurModel.transform.localPosition = new Vector3(unitTable.fModelPositionx, unitTable.fModelPositiony, unitTable.fModelPositionz);
         m_CurModel.transform.localEulerAngles = new Vector3(0, 180, 0);
         m_CurModel.GetComponent<AnimationControl>().PlayAction(Logic.UnitActionType.Stand, true);
         CameraManager.Instance.camUIModCamera.transform.localPosition = new Vector3(unitTable.fModelcamerax, unitTable.fModelcameray, unitTable.fModelcameraz);

         Transform tr = m_CurModel.transform.Find(name);

         // Uses the SetModel overload without a unit ID, so the rotation component plays Show with
         // model ID 0.
         UISystem.GetUI<ArmsIntoUI>().Model.SetModel(m_CurModel);
     }

    /// <summary>
    /// Move speed of 400 or more reads "fast", 351 to 399 "medium", and 350 or less "slow".
    /// Collision under 150 is small, 150 to 179 medium and 180 or more large. The size text goes
    /// into AttackCDLabel.
    /// </summary>
    void SetBaseAttribute()
    {
        string movespeed;
        string collision;

        if(StaticData.KUnitTableInfo.Get(iID).iMoveSpeed >= 400)
        {
            movespeed = "快";
        }
        else if(StaticData.KUnitTableInfo.Get(iID).iMoveSpeed > 350 && StaticData.KUnitTableInfo.Get(iID).iMoveSpeed < 400)
        {
            movespeed = "中";
        }
        else
        {
            movespeed = "慢";
        }
        
        int temp = StaticData.KUnitTableInfo.Get(iID).iCollision;
        if(temp < 150)
        {
            collision = "小型单位";
        }
        else if (temp >= 150 && temp < 180)
        {
            collision = "中型单位";
        }
        else
        {
            collision = "大型单位";
        }

        AttackCDLabel.text = collision;
        MoveLabel.text = movespeed;
    }

    public void SetLevel()
    {
        UnitLevelLabel.text = "" + iUnitLevel;
    }

    /// <summary>
    /// CardSkillNum must be a valid index into CardSkills. The call only makes the shared info
    /// panel visible.
    /// </summary>
    public void ShowCardSkillLabel(int CardSkillNum)
    {
        Vector3 pos = CardSkills[CardSkillNum].transform.localPosition;
        goCardSkillInfo.SetActive(true);
    }

    public void HideCardSkillLabel()
    {
        goCardSkillInfo.SetActive(false);
    }

    /// <summary>
    /// Keeps the model from staying under UIModelMgr after the panel goes away.
    /// </summary>
    void OnDisable()
    {
        if (m_CurModel != null)
        {
            DestroyImmediate(m_CurModel.gameObject);
            m_CurModel = null;
        }
    }
}
