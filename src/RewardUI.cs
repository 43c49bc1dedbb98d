/*
 * Shows a popup announcing a newly gained barracks unit, hero, magic or super unit, with its name
 * and description. For unit types it also loads a 3D model asynchronously onto a reward anchor.
 * InitRewardUI fills the popup per type and shows nothing while the lucky-draw panel exists,
 * unless called through LuckDrawRewardUI. Closing walks the ArmsDataMgr queue of new cards,
 * reusing the same popup for the next card, and destroys it only when the queue is empty.
 * m_iLoadSeq makes only the latest model load take effect, and OnDestroy releases the model and
 * restores the camera depth.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Client;
using Logic;
using Protocol;
using UnityEngine;

public class RewardUI : UIBase
{
    public enum RewardType
    {
        BARRACK,
        HERO,
        MAGIC,
        SuperUnit,
    };
    public UILabel RewardSortLabel;
    public UILabel RewardName;
    public UILabel RewardDes;

    //model场景
    public GameObject Model;
    public GameObject UnitModel;

    //当前展示对象的id
    private int iID;

    //模型加载序号，只有最新一次加载的结果会被使用
    private int m_iLoadSeq;

    //魔法效果
    private GameObject m_MagicEffect;

    //其他效果
    private GameObject m_OtherEffect;

    //魔法icon
    private UISprite m_MagicIcon;

    //左右翅膀动画
    private Animation m_MagicAnimationL;
    private Animation m_MagicAnimationR;

    private RewardType Type; 

    public static string GetUIName_Impl()
    {
        return "RewardUI";
    }
    public override void FirstInit(params object[] arg)
    {
        Initialization();
    }

    protected override void Init()
    {
        base.Init();

        GameObject trueBtn = FindChild("Sure_T");
        UIEventListener.Get(trueBtn).onClick = HideRewardUI;

        m_MagicEffect = FindChild("MagicEffect");
        m_OtherEffect = FindChild("gain");

        m_MagicIcon = FindChild<UISprite>("MagicIcon");

        m_MagicAnimationL = FindChild<Animation>("chibang_L");
        m_MagicAnimationR = FindChild<Animation>("chibang_R");

        trueBtn.GetComponent<UIButton>().ButtonSound = "UISound/BigButton";
    }

    public override void Initialization()
    {
        base.Initialization();

        // The model camera depth is changed for the popup's lifetime and restored by
        // RecoverModelCameraDepth in OnDestroy.
        CameraManager.Instance.SetModelCameraDepth(6f);
        UIModelMgr.Instance.GetGameObject().SetActive(false); 

        Init();

        InitState();
    }

    private void InitState()
    {
        // Optional widgets start hidden and each reward type turns on what it needs, so widgets
        // from an earlier reward shown in the same popup are hidden again.
        m_OtherEffect.SetActive(false);
        RewardSortLabel.gameObject.SetActive(false);
        m_MagicIcon.gameObject.SetActive(false);
        RewardDes.gameObject.SetActive(false);
    }

    public void LuckDrawRewardUI(RewardType iType, uint uID, string szRewardDes = "")
    {
        InitRewardUI(iType, uID, szRewardDes, true);
    }

    public void InitRewardUI(RewardType iType, uint uID, string szRewardDes = "",bool bLuckDrawShow = false)
    {
        if (UISystem.IsUIExist<LuckDraw>())
        {
            if (!bLuckDrawShow)   //出自抽卡的额外调用的时候不屏蔽
            {
                return;
            }
        }
        InitState();
        Show();
        iID = (int)uID;
        Type = iType;
        if (iType == RewardType.BARRACK)
        {
            // The name is prefixed with the colour text of the unit's star entry, looked up by
            // unit ID and the unit's iInitRank.
            string Color = GameDefine.GetNewUnitRankLevelDes(Logic.StaticData.KUnitStarTable.Get(iID, Logic.StaticData.KUnitTableInfo.Get(iID).iInitRank).iColor);
            RewardName.text = Color + Logic.StaticData.KUnitTableInfo.Get(iID).sName;
            // Set for unit types but stays hidden, because InitState hid it, unless szRewardDes is
            // passed.
            RewardDes.text = Logic.StaticData.KUnitTableInfo.Get(iID).sDesc;
            m_MagicEffect.SetActive(false);
            RewardSortLabel.gameObject.SetActive(true);
            m_OtherEffect.SetActive(true);
            RewardSortLabel.text = "你获得了一个新的兵种";
            LoadModel();
            AudioManager.instance.PlayCommonSound("Get_Arms", false);
        }
        else if (iType == RewardType.HERO)
        {
            if (UISystem.IsUIExist<HeroSystemUI>())
            {
                if (UISystem.GetUI<HeroSystemUI>().HeroModelUI != null)
                {
                    UISystem.GetUI<HeroSystemUI>().HeroModelUI.SetModelVisible(false);
                }              
            }

            m_MagicEffect.SetActive(false);
            m_OtherEffect.SetActive(true);
            RewardSortLabel.gameObject.SetActive(true);
            RewardName.text = Logic.StaticData.KUnitTableInfo.Get((int)uID).sName;
            RewardDes.text = Logic.StaticData.KUnitTableInfo.Get((int)uID).sDesc;
            RewardSortLabel.text = "你获得了一个新的英雄";
            LoadModel();
        }
        else if (iType == RewardType.MAGIC)
        {
            // Magic reads the table entry for this ID with second key 1, shows its icon and
            // description, and loads no model.
            RewardName.text = Logic.StaticData.KMagicalTableInfo.Get(uID, 1).acMagicName;
            RewardDes.text = Logic.StaticData.KMagicalTableInfo.Get(uID, 1).acMaDescription;
            m_MagicIcon.gameObject.SetActive(true);
            RewardDes.gameObject.SetActive(true);
            m_MagicIcon.spriteName = Logic.StaticData.KMagicalTableInfo.Get(uID, 1).sMagicIcon;
        }
        else if (iType == RewardType.SuperUnit)
        {
            m_MagicEffect.SetActive(false);
            m_OtherEffect.SetActive(true);
            RewardSortLabel.gameObject.SetActive(true);
            RewardName.text = Logic.StaticData.KUnitTableInfo.Get( iID ).sName;
            RewardDes.text = Logic.StaticData.KUnitTableInfo.Get( iID ).sDesc;
            RewardSortLabel.text = "你获得了一个新的超级兵";
            LoadModel();
        }

        // A non-empty szRewardDes replaces the table description and makes it visible for every
        // type.
        if (szRewardDes != string.Empty)
        {
            RewardDes.gameObject.SetActive(true);
            RewardDes.text = szRewardDes;
        }
    }

    private void HideRewardUI(GameObject go)
    {
        // If the front of the new-card queue is the card just shown, it is removed. Any card still
        // queued is then shown in this same popup and removed at once, so each close advances the
        // queue by one card.
        if (Singleton<ArmsDataMgr>.Instance.HasNewCardLock() && Singleton<ArmsDataMgr>.Instance.NewLockData[0] == iID)
        {
            Singleton<ArmsDataMgr>.Instance.RemoveNewLockCard();
        }

        if (Singleton<ArmsDataMgr>.Instance.HasNewCardLock())
        {
            InitRewardUI(RewardUI.RewardType.BARRACK, Singleton<ArmsDataMgr>.Instance.NewLockData[0]);
            Singleton<ArmsDataMgr>.Instance.RemoveNewLockCard();
        }
        else
        {
            // Only on the final close are the barracks model for this ID and the hero model
            // restored and the popup destroyed.
            if (UISystem.IsUIExist<BarracksUI>())
            {
                SingletonBehaviourGO<LoadModelMgr>.Instance.ShowModel(UISystem.GetUI<BarracksUI>().gameObject,
                 iID, LoadModelMgr.LoadModelUIType.ChooseArmInfoUI);
            }
            if (UISystem.IsUIExist<HeroSystemUI>())
            {
                if (UISystem.GetUI<HeroSystemUI>().HeroModelUI != null)
                {
                    UISystem.GetUI<HeroSystemUI>().HeroModelUI.SetModelVisible(true);
                }
            }
            DestroyUI();
        }
        // These calls run on every close, whether the popup stays for a queued card or is
        // destroyed.
        HeroProInro.WaitGetNewHero();
        BarracksCard.WaitGetNewUnit();

        if (UISystem.IsUIExist<SuperUnitUI>())
        {
            UISystem.GetUI<SuperUnitUI>().UnLockUnit(iID);
        }
        LuckDrawMgr.Instance.ToContinueInstGood();
    }

    //异步加载模型
    private IEnumerator ShowModel()
    {
        string name = Logic.StaticData.KUnitTableInfo.Get(iID).sModelFile;
        // Each load takes a new number. If LoadModel runs twice before the first load returns
        // (numbers 1 and 2), load 1 finds m_iLoadSeq at 2 and destroys its own object.
        int iLoadSeq = ++m_iLoadSeq;

        Logic.UnityObjectOutWrap kUnityObjectOutWrap;
        yield return SingletonBehaviourGO<LoadRealization>.Instance.CoroutineLoadCharacterRes(name, out kUnityObjectOutWrap);

        // A newer load has started meanwhile; its result replaces this one.
        if (iLoadSeq != m_iLoadSeq)
        {
            if (kUnityObjectOutWrap.m_kUnityObjectWrap.m_kGO != null)
            {
                DestroyImmediate(kUnityObjectOutWrap.m_kUnityObjectWrap.m_kGO);
            }
            yield break;
        }

        // A model that appeared after LoadModel cleared it is destroyed before the new one takes
        // its place.
        if (Model != null)
        {
            DestroyImmediate(Model.gameObject);
            Model = null;
            Log.Debug("Model  clear");
        }

        Model = kUnityObjectOutWrap.m_kUnityObjectWrap.m_kGO;               
        float fVolume = Logic.StaticData.KUnitTableInfo.Get(iID).iModelShowHeight / 100f;

        // Passing true includes inactive children, so every part of the model is moved to layer
        // 12.
        Transform[] tranArray = (Model.GetComponentsInChildren<Transform>(true));
        for (int i = 0; i < tranArray.Length; i++)
        {
            Transform tran = tranArray[i];
            tran.gameObject.layer = 12;
        }
        
        Model.transform.parent = UIModelMgr.Instance.GetRewardLink().transform;

        // Children named Cube and Origin Ref are hidden when present; models without them are
        // unaffected.
        if (Model.transform.Find("Cube") != null)
        {
            Model.transform.Find("Cube").gameObject.SetActive(false);
        }
        if (Model.transform.Find("Origin Ref") != null)
        {
            Model.transform.Find("Origin Ref").gameObject.SetActive(false);
        }

		Table.Unit unitTable = Logic.StaticData.KUnitTableInfo.Get(iID);
        // Both the position under the anchor and the model camera offset come from the unit's
        // table row, so each unit is framed by its own data.
        Model.transform.localPosition = new Vector3(unitTable.fModelPositionx, unitTable.fModelPositiony, unitTable.fModelPositionz);
        Model.transform.localScale = Vector3.one; 
        CameraManager.Instance.camUIModCamera.transform.localPosition = new Vector3(0, unitTable.fCameraMoveY, unitTable.fCameraMoveZ);

        UIModelMgr.Instance.SetPosition(UnitModel);

        Model.SetActive(true);
        // The model is turned 180 degrees about Y and set to loop the Stand action.
        Model.transform.localEulerAngles = new Vector3(0, 180, 0);
        Model.GetComponent<AnimationControl>().PlayAction(UnitActionType.Stand, true);
    }

    /// <summary>
    /// 加载模型
    /// </summary>
    private void LoadModel()
    {
        if (Model != null)
        {
            DestroyImmediate(Model.gameObject); //先销毁在载入，再次载入会随机出现销毁不掉，require人物不在的bug，调式了1天至今不知原因
            Model = null;
        }

        // The previous model was destroyed synchronously above, so no old model stays visible
        // while the coroutine waits for the new one.
        StartCoroutine(ShowModel());
    }

    void OnDestroy()
    {
        // Cleans up the model and restores the camera depth, then shows the gold exit button,
        // removes this popup's town command and makes the guide call.
        if (Model != null)
        {
            DestroyImmediate(Model.gameObject);
            Model = null;
        }

        CameraManager.Instance.RecoverModelCameraDepth();
        LuckDrawEventMgr.ShowGoldExitBtn();
		TownCmdMrg.Instance.RemoveCmd (TownCmdMrg.PriorityEnum.RewardUI);

		GuideManager.Instance.ForceCall(24, 1, true, false, true);
    }
}
