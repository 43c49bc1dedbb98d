/*
 * A detail panel for one superunit. ShowUnit stores the ID, starts loading the 3D model, and fills
 * the name, level, the upgrade materials or unlock progress, and two spells. Init must run first:
 * it finds the child widgets, binds the clicks, places a light under UnitModel and subscribes to
 * "UpdateSuperUnit", which OnDestroy removes. On that broadcast, UpdateSuperUnit toggles the
 * level-up effect, reloads the model if the ID differs and refreshes the texts. The material
 * sprites are renamed to their slot index so a click can open HeroGetWayUI for that material.
 */
using System;
using System.Collections.Generic;
using Protocol;
using Table;
using Logic;
using UnityEngine;

/// <summary>
/// 超级兵具体信息显示界面
/// </summary>
public class SuperUnitShowUI : MonoBehaviour
{
    /// <summary>
    /// 超级兵名字
    /// </summary>
    private UILabel m_NameLabel;
    /// <summary>
    /// 超级兵等级
    /// </summary>
    private UILabel m_LevelLabel;
    /// <summary>
    /// 升级按钮
    /// </summary>
    private UIButton m_UpgradeBtn;
    /// <summary>
    /// 需要碎片数量
    /// </summary>
    private UILabel m_SuiPianLabel;
    /// <summary>
    /// 碎片滑动条
    /// </summary>
    private UISlider m_SuiPianSlider;
    /// <summary>
    /// 获取途径背景
    /// </summary>
    private GameObject m_GetWayBtn;

    /// <summary>
    /// 获取途径界面
    /// </summary>
    private HeroGetWayUI m_GetWayUI;
    /// <summary>
    /// 超级兵属性详细界面
    /// </summary>
    private GameObject m_UnitInfoWnd;

    /// <summary>
    /// 超级兵升级材料图片组
    /// </summary>
    private List<UISprite> m_UpgradeIconList = new List<UISprite>();

    /// <summary>
    /// 超级兵升级材料数量
    /// </summary>
    private List<UILabel> m_UpGradeNumList = new List<UILabel>();

    /// <summary>
    /// 超级兵魔法列表
    /// </summary>
    private List<SuperMagicUI> m_SuperMagicList = new List<SuperMagicUI>(); 
    /// <summary>
    /// 超级兵模型
    /// </summary>
    private GameObject m_CurModel;

    /// <summary>
    /// The shown unit's ID, used as the key into the unit table, the superunit table and
    /// SuperUnitDataMgr.
    /// </summary>
    private int m_ID;

    /// <summary>
    /// Instantiated once in Init under UnitModel.
    /// </summary>
    public GameObject m_LightTmp;
    /// <summary>
    /// UpdateSuperUnit turns this off and then on again; ShowUnit turns it off.
    /// </summary>
    public GameObject m_UpLevelEff;
    public void Init()
    {
        m_UpLevelEff.SetActive(false);
        m_NameLabel = UISystem.FindChildInGameObject<UILabel>(gameObject, "NameLabel");
        m_LevelLabel = UISystem.FindChildInGameObject<UILabel>(gameObject, "UnitLevel");
        m_UnitInfoWnd = UISystem.FindChildInGameObject(gameObject, "UnitInfoWnd");
        m_UpgradeBtn = UISystem.FindChildInGameObject<UIButton>(gameObject, "UpGradeBtn");
        UIEventListener.Get(m_UpgradeBtn.gameObject).onClick = OnClickUpgradeBtn;

        m_GetWayUI = UISystem.FindChildInGameObject<HeroGetWayUI>(gameObject, "getWayObj");
        m_GetWayUI.Init(OnClickCloseGetWayUI);
        m_GetWayBtn = UISystem.FindChildInGameObject(gameObject, "GetTroops");
        UIEventListener.Get(m_GetWayBtn).onClick = OnShowGetWayUI;

        m_SuiPianLabel = UISystem.FindChildInGameObject<UILabel>(gameObject, "UnitItemlabel");
        m_SuiPianSlider = UISystem.FindChildInGameObject<UISlider>(gameObject, "TotlecontSlider");

        // Slots MagicItem0 and MagicItem1 match iSpellID1 and iSpellID2. A missing slot is logged
        // and not added, so any later slot moves down one index.
        for (int i = 0; i < 2; ++i)
        {
            SuperMagicUI ui = UISystem.FindChildInGameObject<SuperMagicUI>(gameObject, "MagicItem" + i);
            if (ui == null)
            {
                Log.Error("cant find MagicItem " + i);
            }
            else
            {
                m_SuperMagicList.Add(ui);
            }
        }

        // Each of the three material slots has a count label "itemNumN" and a sprite "itemN", and
        // each is looked up and logged separately.
        for (int i = 0; i < 3; ++i)
        {
            UILabel label = UISystem.FindChildInGameObject<UILabel>(gameObject, "itemNum" + i);
            if (label == null)
            {
                Log.Error("cant find itemNum " + i);
            }
            else
            {
                m_UpGradeNumList.Add(label);
            }

            UISprite sprite = UISystem.FindChildInGameObject<UISprite>(gameObject, "item" + i);
            if (sprite == null)
            {
                Log.Error("cant find item" + i);
            }
            else
            {
                // Naming the sprite "0", "1" or "2" lets OnClickMaterialItem parse go.name back
                // into a slot index.
                sprite.name = i.ToString();
                UIEventListener.Get(sprite.gameObject).onClick = OnClickMaterialItem;
                m_UpgradeIconList.Add(sprite);
            }
        }
        GameObject obj = UISystem.FindChildInGameObject(gameObject, "CloseBtn");
        UIEventListener.Get(obj).onClick = OnCloseClick;
        obj = UISystem.FindChildInGameObject(gameObject, "UnitModel");
        // The get-way panel and its button start hidden. UpdateInfo shows the button only for
        // locked units.
        m_GetWayUI.gameObject.SetActive(false);
        m_GetWayBtn.SetActive(false);
        // The light is parented under UnitModel with unit scale and zero offset.
        GameObject lightGo = Instantiate(m_LightTmp) as GameObject;
        if (lightGo != null)
        {
            lightGo.transform.parent = obj.transform;
            lightGo.transform.localScale = Vector3.one;
            lightGo.transform.localPosition = Vector3.zero;
        }
        // This subscription is paired with RemoveListener in OnDestroy. Closing only deactivates
        // the panel, so the listener stays registered.
        Messenger.AddListener<uint>("UpdateSuperUnit", UpdateSuperUnit);
    }

    /// <summary>
    /// 查看材料信息
    /// </summary>
    /// <param name="go"></param>
    private void OnClickMaterialItem(GameObject go)
    {
        // The table is a per-unit dictionary keyed by level, and the row for the current level
        // gives the three material IDs.
        Dictionary<int, Superunit> table = StaticData.KSuperUnitTable.Get(m_ID);
        if (table == null)
        {
            return;
        }
        int lv = SuperUnitDataMgr.Instance.GetLevelByID(m_ID);

        List<int> listID = new List<int>();

        listID.Add(table[lv].iUpgradeItemID1);
        listID.Add(table[lv].iUpgradeItemID2);
        listID.Add(table[lv].iUpgradeItemID3);
        int item = 0;
        // For example, clicking sprite "2" opens the source of iUpgradeItemID3. A non-numeric name
        // or an index of 3 or more does nothing.
        if (go != null && int.TryParse(go.name,out item) && item < listID.Count)
        {
            m_GetWayUI.gameObject.SetActive(true);
            // The grandparent of the first material sprite is hidden while the get-way panel is
            // open, and OnClickCloseGetWayUI shows it again.
            m_UpgradeIconList[0].transform.parent.parent.gameObject.SetActive(false);
            m_GetWayUI.SetItemInfo((uint)listID[item]);
        }


    }

    /// <summary>
    /// 关闭获取途径界面
    /// </summary>
    /// <param name="go">Go.</param>
    private void OnClickCloseGetWayUI(GameObject go)
    {
       
        m_GetWayUI.gameObject.SetActive(false);
        m_UpgradeIconList[0].transform.parent.parent.gameObject.SetActive(true);
    }

    private void OnShowGetWayUI(GameObject go)
    {
        if (m_GetWayUI != null)
        {
            if (m_GetWayUI.gameObject.activeInHierarchy == false)
            {
                m_GetWayUI.gameObject.SetActive(true); 
            }
            Unit unitTable = StaticData.KUnitTableInfo.Get(m_ID);
            // This shows the source of the unlock item and hides UnitInfoWnd, which ShowUnit turns
            // back on.
            m_GetWayUI.SetItemInfo(unitTable.uUnlockItemID);
            m_UnitInfoWnd.SetActive(false);
        }
    }

    /// <summary>
    /// 超级兵升级
    /// </summary>
    private void OnClickUpgradeBtn(GameObject go)
    {
        int lv = SuperUnitDataMgr.Instance.GetLevelByID(m_ID);
        Dictionary<int, Superunit> table = StaticData.KSuperUnitTable.Get(m_ID);
        if (table == null)
        {
            return;
        }
        // The needItem values are counts owned, so each label reads owned/required, e.g. "4/10".
        int needItem1 = Client.ItemDataManager.GetItemNumFromIID((uint)table[lv].iUpgradeItemID1 );
        int needItem2 = Client.ItemDataManager.GetItemNumFromIID((uint)table[lv].iUpgradeItemID2 );
        int needItem3 = Client.ItemDataManager.GetItemNumFromIID((uint)table[lv].iUpgradeItemID3 );
        m_UpGradeNumList[0].text = needItem1 + "/" + table[lv].iUpgradeItemNum1;
        m_UpGradeNumList[1].text = needItem2 + "/" + table[lv].iUpgradeItemNum2;
        m_UpGradeNumList[2].text = needItem3 + "/" + table[lv].iUpgradeItemNum3;
        bool bCanUp = false;
        // All three must be met. For example, 10/10, 5/5 and 2/3 fails.
        if (needItem1 >= table[lv].iUpgradeItemNum1 && needItem2 >= table[lv].iUpgradeItemNum2 && needItem3 >= table[lv].iUpgradeItemNum3)
        {
            bCanUp = true;
        }
        if (bCanUp == false)
        {
            TextTip.Instance.ShowTextTips("材料不足，请点击图标查看来源");
        }
        else
        {
            // No level changes here. The server reply comes back through SetUpdateSuperUnit and
            // the "UpdateSuperUnit" broadcast to refresh this panel.
            Singleton<SuperUnitNetWork>.Instance.SendLevelUpSuperUnit((uint)m_ID);
        }
        
    }

    /// <summary>
    /// 关闭超兵升级界面
    /// </summary>
    /// <param name="go"></param>
    private void OnCloseClick(GameObject go)
    {
        // The model is destroyed and the SuperUnitUI root restored. The panel is hidden, not
        // destroyed.
        DestroyModel();
        UISystem.GetUI<SuperUnitUI>().SetSuperUnitRoot(true);
        gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener<uint>("UpdateSuperUnit", UpdateSuperUnit);
    }
 
    private void UpdateSuperUnit(uint id)
    {
        m_UpLevelEff.SetActive(false);
        // The model is reloaded only for a different unit, and the same unit keeps its model.
        if (m_ID != (int)id)
        {
            m_ID = (int)id;
            ShowModel();
        }
        m_UpLevelEff.SetActive(true);

        UpdateInfo();
    }
    private void UpdateInfo()
    {
        // Each refresh closes the get-way panel.
        m_GetWayUI.gameObject.SetActive(false);
        bool isUnlock = SuperUnitDataMgr.Instance.IsUnLockByID(m_ID);
        int lv = SuperUnitDataMgr.Instance.GetLevelByID(m_ID);
        Unit unitTable = StaticData.KUnitTableInfo.Get(m_ID);
        if (unitTable == null)
        {
            return;
        }
        m_NameLabel.text = unitTable.sName;
        m_LevelLabel.text = lv.ToString();
        Dictionary<int, Superunit> table = StaticData.KSuperUnitTable.Get(m_ID);
        if (table == null)
        {
            return;
        }
        
        if (isUnlock)
        {
           
            // Materials are shown only below level 10. At level 10 and above the material row is
            // hidden.
            if (lv < 10)
            {
                m_UpgradeIconList[0].transform.parent.gameObject.SetActive(true);
                
                // Icons come from the item table row of each material ID.
                m_UpgradeIconList[0].spriteName = StaticData.KItemsInfo.Get((uint)(table[lv].iUpgradeItemID1)).acIcon;
                m_UpgradeIconList[1].spriteName = StaticData.KItemsInfo.Get((uint)(table[lv].iUpgradeItemID2)).acIcon;
                m_UpgradeIconList[2].spriteName = StaticData.KItemsInfo.Get((uint)(table[lv].iUpgradeItemID3)).acIcon;
                int needItem1 = Client.ItemDataManager.GetItemNumFromIID((uint)table[lv].iUpgradeItemID1);
                int needItem2 = Client.ItemDataManager.GetItemNumFromIID((uint)table[lv].iUpgradeItemID2);
                int needItem3 = Client.ItemDataManager.GetItemNumFromIID((uint)table[lv].iUpgradeItemID3);
                m_UpGradeNumList[0].text = needItem1 + "/" + table[lv].iUpgradeItemNum1;
                m_UpGradeNumList[1].text = needItem2 + "/" + table[lv].iUpgradeItemNum2;
                m_UpGradeNumList[2].text = needItem3 + "/" + table[lv].iUpgradeItemNum3;
            }
            else
            {
                m_UpgradeIconList[0].transform.parent.gameObject.SetActive(false);
            }
            m_GetWayBtn.gameObject.SetActive(false);
        }
        else
        {
            // A locked unit shows unlock progress instead of materials. For example, 12 of 30
            // gives "12/30" and a slider value of 0.4.
            m_UpgradeIconList[0].transform.parent.gameObject.SetActive(false);
            int itemCounts = (int)unitTable.uUnlockItemNum;
            int itemnums = Client.ItemDataManager.GetItemNumFromIID(unitTable.uUnlockItemID);
            m_SuiPianLabel.text = itemnums + "/" + itemCounts;
            m_SuiPianSlider.value = (float)itemnums / itemCounts;
            m_GetWayBtn.gameObject.SetActive(true);
        }

        // The row for the current level supplies the two spell IDs, in slot order.
        Dictionary<int, Superunit> propertyTable = StaticData.KSuperUnitTable.Get(m_ID);
        if (propertyTable == null)
        {
            return;
        }

        if (propertyTable[lv] != null)
        {
            m_SuperMagicList[0].Init(propertyTable[lv].iSpellID1);
            m_SuperMagicList[1].Init(propertyTable[lv].iSpellID2);
        }
    }

    public void ShowUnit(int id)
    {
        m_ID = id;
        m_UpLevelEff.SetActive(false);
        m_UnitInfoWnd.SetActive(true);
        ShowModel();
        UpdateInfo();
    }

    private void DestroyModel()
    {
        if (m_CurModel != null)
        {
            // DestroyImmediate removes the model at once rather than at the end of the frame.
            DestroyImmediate(m_CurModel.gameObject);
            m_CurModel = null;
        }
    }
    private void ShowModel()
    {
        // The old model goes first. m_CurModel is set again only when the coroutine finishes
        // loading.
        DestroyModel();
        StartCoroutine(LoadModel());
    }

    private System.Collections.IEnumerator LoadModel()
    {
        Unit unitTable = StaticData.KUnitTableInfo.Get(m_ID);
        string name = unitTable.sModelFile;
        // The table stores this in hundredths, so 150 gives 1.5.
        float fVolume = unitTable.iModelShowHeight / 100.0f;
        string newModelFile = name + "_show";
        // The "_show" variant is used when it exists in the character resource group; otherwise
        // the plain model file is used.
        if (!ResourceManager.Instance.IsExistsFile(newModelFile, ResourceGroup.ResourceGroupCharacter))
        {
            newModelFile = name;
        }
        UnityObjectOutWrap unityObjectOutWrap;
        yield return SingletonBehaviourGO<LoadRealization>.Instance.CoroutineLoadCharacterRes(newModelFile, out unityObjectOutWrap);
        // The out wrapper is read only after the yield has resumed.
        m_CurModel = unityObjectOutWrap.m_kUnityObjectWrap.m_kGO;
        // NGUITools.SetLayer applies the layer to the model and all its children.
        NGUITools.SetLayer(m_CurModel, 12);
        // Each of the Cube and Origin Ref children is hidden if present.
        if (m_CurModel.transform.Find("Cube") != null)
        {
            m_CurModel.transform.Find("Cube").gameObject.SetActive(false);
        }
        if (m_CurModel.transform.Find("Origin Ref") != null)
        {
            m_CurModel.transform.Find("Origin Ref").gameObject.SetActive(false);
        }
        // The model is parented under UIModelMgr's object and turned 180 degrees about Y. Its
        // position and the UI model camera both come from the unit's table row.
        m_CurModel.transform.parent = UIModelMgr.Instance.GetGameObject().transform;
        m_CurModel.transform.localScale = Vector3.one;
        m_CurModel.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
        m_CurModel.transform.localPosition = new Vector3(unitTable.fModelPositionx, unitTable.fModelPositiony, unitTable.fModelPositionz);
        CameraManager.Instance.camUIModCamera.transform.localPosition = new Vector3(unitTable.fModelcamerax, unitTable.fModelcameray, unitTable.fModelcameraz);
        m_CurModel.SetActive(true);
        AnimationControl kAnimationControl = m_CurModel.GetComponent<AnimationControl>();
        kAnimationControl.PlayAction(UnitActionType.Stand, true);
    }
}
