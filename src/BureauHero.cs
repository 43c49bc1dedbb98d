/*
 * Drives the hero button in battle: it mirrors the logic layer's hero state and lets the player
 * place the hero on the map. Placement ends with a spawn request once a dropped preview model
 * reaches the ground. An outside loop calls GUpdate each tick, which polls BeMain.KLogicMain for
 * state changes, advances the drop and lights up to twenty cooldown bulbs in turn. Tap placement
 * goes OnClick, then two mouse releases in Update; drag placement goes OnDrag, then DoPressUp. The
 * preview objects goUnit, goHeroPoint, goUnabledPoint and goThrowHeroHand are shared, and Cancel,
 * ModelClear and the fall code destroy them and set them to null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Logic;

public class BureauHero : MonoBehaviour
{
    public UISprite spCD;
    public UISprite spIcon;
    public GameObject HeroEffect;
    //英雄待机特效
    public GameObject m_Effect;
    /// <summary>
    /// Stays -1 until InitEnterCD copies the hero's death time, and UpdataHeroCD lights no bulb
    /// while it is -1.
    /// </summary>
    private int m_iHeroStartTime = -1;
    private BeHeroState m_eHeroState = BeHeroState.InCD;
    //是否拖动
    private bool bDrag = false;
    //获取英雄预设
    private GameObject goUnit;
    public UIButton m_HeroBtn;
    private GameObject goUnabledPoint;
    private GameObject goHeroPoint;
    //抛出英雄的手的效果
    private GameObject goThrowHeroHand;
    /// <summary>
    /// Forward z shift, in world units, applied to the dragged model and its ground markers so that
    /// they sit ahead of the pointer.
    /// </summary>
    private float iOffset = 2;
    //英雄CD的开始时间
    private int m_iCDTime;
    private float fFreeStartTime;
    private bool bFreeFall = false;
    private bool bFindNavMesh;
    private bool bClick = false;
    private AudioUIPlay asAudio;
    private Vector3 vcPoint = new Vector3();

    /// <summary>
    /// Edge band in screen pixels used by ScCameraDrag: a pointer within 80 pixels of a screen edge
    /// scrolls the camera.
    /// </summary>
    int iDistance = 80;
    float iHeroDropHeight = 20.0f;
    /// <summary>
    /// Tap placement stage. OnClick sets bClick, the first mouse release moves this from UPDATE_NO
    /// to UPDATE_WAIT, and only a release in UPDATE_WAIT places the hero.
    /// </summary>
    private UPDATE_G m_PressUupdate = UPDATE_G.UPDATE_NO;

    //是否按下
    private bool bPressH = false;

    private UISprite m_Back_Sp;
    public UISprite Back_Sp
    {
        get { return m_Back_Sp; }
        set { m_Back_Sp = value; }
    }

    //关闭英雄界面的孵化器按钮
    private GameObject m_CloseHero;
    public GameObject CloseHero
    {
        get { return m_CloseHero; }
        set { m_CloseHero = value; }
    }

    enum HeroSurvive
    {
        Hero_Live,
        Hero_DeadToLive,
        Hero_Dead,
    }
    /// <summary>
    /// Tracks the respawn cycle: OnEnterCD sets Hero_Dead, OnReady sets Hero_DeadToLive, and
    /// UpdateHeroAction sets Hero_Live once the model animation has finished.
    /// </summary>
    HeroSurvive m_EnumSurvive = HeroSurvive.Hero_Live;

    //英雄重生按钮
    private UIButton m_kRebornBtn;
    private UILabel m_kRebornLb;

    private int m_iCurrHeroTypeID;

    private List<GameObject> m_LightList = new List<GameObject>();
    private int m_CurrentLightIndex;
    private float m_IntervalTime;
    private int m_CurrentCDTime;
    //召唤状态
    public enum PlayerCallHero
    {
        CALL_NONE = 0,	// 0 没有召唤	    
        CALL_NOSHOW,	// 1	大厅召唤没有看广告	   
        CALL_SHOW,		// 2	大厅召唤并且看广告
    }

    /// <summary>
    /// Must run before GUpdate or Update, because later code assumes the reborn widgets, close
    /// button, audio and bulb list set up here.
    /// </summary>
    public void Initialization()
    {
        m_iCurrHeroTypeID = BeMain.KLogicMain.iCurHeroTypeID;
        m_Effect.SetActive(false);

        //找到头标预设
        spIcon.spriteName = StaticData.KUnitTableInfo.Get(m_iCurrHeroTypeID).sIcon;

        asAudio = gameObject.AddComponent<AudioUIPlay>();
        asAudio.AddClip("UISound/BigButton");

        m_Back_Sp = m_HeroBtn.GetComponent<UISprite>();

        m_CloseHero = UISystem.FindChild(gameObject, "Btn_CloseHero").gameObject;
        UIEventListener.Get(CloseHero).onClick = DoClose;

        m_kRebornBtn = UISystem.FindChild<UIButton>(gameObject, "HeroReborn");
        UIEventListener.Get(m_kRebornBtn.gameObject).onClick = HeroReborn;

        m_kRebornLb = UISystem.FindChild<UILabel>(gameObject, "HeroReborn/Label");

        // Bulbs are looked up by the names LightBulb_0 to LightBulb_19, so the list order is the
        // order in which UpdataHeroCD lights them.
        for (int i = 0; i < 20; ++i)
        {
            GameObject curLight = UISystem.FindChild(gameObject, "CountdownLight/LightBulb_" + i).gameObject;
            if (curLight != null)
            {
                m_LightList.Add(curLight);
            }
        }
    }

    public void HeroReborn(GameObject go)
    {
        // The revive request is sent only when the player's money is at least the price reported
        // by the logic layer; otherwise a text tip is shown.
        if (Singleton<ClientMain>.Instance.m_mLogic.ICurPlayerMoney < BeMain.KLogicMain.ICurPlayerHeroRebornNeedMoney)
        {
            TextTip.Instance.ShowTextTips("魔晶不足，无法复活英雄");
        }
        else
        {
            GeMain.Instance.SendHeroReborn(GeMain.Instance.iPvpLocalID);
        }
    }

    public void SetHeroRebornBtnState(bool bEnable)
    {
        m_kRebornBtn.gameObject.SetActive(bEnable);
        if (bEnable)
        {
            // Price shown = ECurPlayerHeroCD / 1000 * 5 + 50 + (revive count - 1) * 50. For
            // example, a CD of 30000 on the first revive gives 30 * 5 + 50 + 0 = 200, and the
            // second revive gives 250. Integer division drops any remainder below 1000.
            m_kRebornLb.text = "复活魔晶：" + (BeMain.KLogicMain.ECurPlayerHeroCD / 1000 * 5 + 50 + (BeMain.KLogicMain.ICurPlayerHeroRebornTimes - 1) * 50);
        }
    }

    private void SetRebornLbDes()
    {
        if (m_kRebornBtn.gameObject.activeSelf == false)
        {
            return;
        }

        // The label takes the logic layer's price only while it is a multiple of 5 below 5000; any
        // other value leaves the previous text in place.
        if (BeMain.KLogicMain.ICurPlayerHeroRebornNeedMoney % 5 == 0 && BeMain.KLogicMain.ICurPlayerHeroRebornNeedMoney < 5000)
        {
            m_kRebornLb.text = "复活魔晶：" + BeMain.KLogicMain.ICurPlayerHeroRebornNeedMoney;
        }
    }

    private void DoClose(GameObject go)
    {
        m_CloseHero.SetActive(false);
        bClick = false;
        // Resetting both flags disarms tap placement, so the next mouse release in Update places
        // nothing.
        m_PressUupdate = UPDATE_G.UPDATE_NO;
        Cancel();
    }

    public enum UPDATE_G
    {
        UPDATE_NO,		// 没有操作    
        UPDATE_WAIT,	// 等待
        UPDATE_UP,	// 抬起   
    };
    /// <summary>
    /// Order matters: the state sync runs before FreeFallUpdate and UpdataHeroCD, so both see this
    /// tick's hero state. Edge scrolling is skipped while the pointer is over the hero button or
    /// the close button.
    /// </summary>
    public void GUpdate(int iDealTime)
    {
        //进行拖动操作更新地图位置
        if (bDrag && !GetOnCancelButton())
        {
            ScCameraDrag();
        }
        //更新英雄的状态：死亡，战斗状态等等
        UpdateHeroState();
        //英雄掉落更新计算
        FreeFallUpdate();

        UpdateHeroAction();

		UpdataHeroCD();

        if (m_EnumSurvive == HeroSurvive.Hero_Dead)
        {
            SetRebornLbDes();
        }
    }

    void UpdateHeroAction()
    {
        // Waits for the model animation from OnReady to end before playing the UI_Trans action, so
        // the two never overlap.
        if (m_eHeroState == BeHeroState.Ready && m_EnumSurvive == HeroSurvive.Hero_DeadToLive && CameraManager.Instance.IsModelAnimationPlay() == false)
        {
            m_EnumSurvive = HeroSurvive.Hero_Live;
            CameraManager.Instance.SetModelRDTAction(UnitActionType.UI_Trans, true);
        }
    }

    /// <summary>
    /// 判断是否在英雄的UI上
    /// </summary>
    /// <returns></returns>
    private bool GetOnCancelButton()
    {
        GameObject go = Back_Sp.gameObject;

        if (UICamera.GetMouseORTOuch[0].current == go || UICamera.hoveredObject == go
            || UICamera.GetMouseORTOuch[0].current == CloseHero || UICamera.hoveredObject == CloseHero)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 取消
    /// </summary>
    private void Cancel()
    {
        DestroyImmediate(goUnit);
        goUnit = null;
        DestroyImmediate(goHeroPoint);
        DestroyImmediate(goUnabledPoint);
        DestroyImmediate(goThrowHeroHand);//删除抛出英雄的手部效果

        goUnabledPoint = null;
        goHeroPoint = null;
        goThrowHeroHand = null;

        bFindNavMesh = false;
    }

    public void Update()
    {
        if (Camera.main == null)
        {
            return;
        }

        // Pointing at the button clears bPressH, which DoPressUp reads to decide whether to hide
        // the close button.
        if (UICamera.GetMouseORTOuch[0].current == gameObject || UICamera.hoveredObject == gameObject)
        {
            bPressH = false;
        }

        // The release that ends the arming click lands here and is used up, so the hero is placed
        // by the following release.
        if (Input.GetMouseButtonUp(0) && (bClick == true && m_PressUupdate == UPDATE_G.UPDATE_NO))
        {
            m_PressUupdate = UPDATE_G.UPDATE_WAIT;
            return;
        }

        if (Input.GetMouseButtonUp(0) && bClick == true && m_eHeroState == BeHeroState.Ready && m_PressUupdate == UPDATE_G.UPDATE_WAIT)
        {
            // On Android only the hovered object is checked, while other platforms also check
            // touch 0's current object; either way a release over the button places nothing.
            if (Application.platform == RuntimePlatform.Android)
            {
                if (UICamera.hoveredObject == this.gameObject)
                {
                    return;
                }
            }
            else
            {
                if (UICamera.GetMouseORTOuch[0].current == this.gameObject || UICamera.hoveredObject == this.gameObject)
                {
                    return;
                }
            }

            //可用
            GameObject goPoint = SingletonBehaviourGO<LoadRealization>.Instance.LoadUI("Widgets/NavMeshPoint", false);
            goPoint.transform.parent = Singleton<ClientMain>.Instance.GoSceneRoot.transform;
            bool bIs = false;
            int iSave = 0;
            RaycastHit vcHit;
            Ray vcRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Layer mask 1 limits hits to the first layer, and the loop takes the nearest hit that
            // is not an animated unit, so units standing in the way do not block the ground point.
            RaycastHit[] hits = Physics.RaycastAll(vcRay, 100.0f, 1);

            for (int i = 0; i < hits.Length; ++i)
            {
                if (hits[i].transform.GetComponent<AnimationControl>() == null)
                {
                    iSave = i;
                    bIs = true;
                    break;
                }
            }

            if (bIs)
            {
                vcHit = hits[iSave];
                Vector3 vcRalPos = new Vector3(vcRay.GetPoint(vcHit.distance).x, 0.0f, vcRay.GetPoint(vcHit.distance).z);
                goPoint.transform.position = new Vector3(vcRalPos.x, 0, vcRalPos.z);

                NavMeshAgent navMesh = goPoint.GetComponent<NavMeshAgent>();
                navMesh.enabled = true;
                NavMeshHit hit;
                // The flattened hit point counts as placeable only if a NavMesh position lies
                // within 1 unit of it.
                bool isPath = NavMesh.SamplePosition(goPoint.transform.position, out hit, 1.0f, -1);

                if (isPath)
                {
                    if (goUnit == null)
                    {
                        string path = StaticData.KUnitTableInfo.Get(m_iCurrHeroTypeID).sModelFile;
                        goUnit = SingletonBehaviourGO<LoadRealization>.Instance.LoadCharacterRes(path);
                    }

                    // The agent stays off while the model is positioned and dropped, so the
                    // NavMesh does not move it.
                    goUnit.GetComponent<NavMeshAgent>().enabled = false;
                    goUnit.transform.parent = Singleton<ClientMain>.Instance.GoSceneRoot.transform;
                    goUnit.transform.position = goPoint.transform.position;
                    m_PressUupdate = UPDATE_G.UPDATE_NO;

                    bClick = false;
                    DestroyImmediate(goPoint);
                    //英雄释放以后开始执行英雄的掉落： 并判断是否可用
                    SetFreeFall();
                }
            }
        }
    }
    /// <summary>
    /// Does the same destruction as Cancel but leaves bFindNavMesh unchanged.
    /// </summary>
    public void ModelClear()
    {
        DestroyImmediate(goHeroPoint);
        DestroyImmediate(goUnit);
        DestroyImmediate(goUnabledPoint);
        DestroyImmediate(goThrowHeroHand);
        goHeroPoint = null;
        goUnabledPoint = null;
        goThrowHeroHand = null;
        goUnit = null;
    }

    /// <summary>
    /// 更新英雄的状态
    /// </summary>
    public void UpdateHeroState()
    {
        // State handlers run only on a change. Because the field starts as InCD, a first poll that
        // reads InCD calls no handler.
        BeHeroState ePreHeroState = m_eHeroState;
        m_eHeroState = BeMain.KLogicMain.ECurPlayerHeroState;
        if (ePreHeroState == m_eHeroState)
        {
            return;
        }

        switch (m_eHeroState)
        {
            case BeHeroState.InCD:
                OnEnterCD();
                break;

            case BeHeroState.InBattle:
                OnToBattle();
                break;

            case BeHeroState.Ready:
                OnReady();
                break;

            default:
                break;

        }
    }

    void OnReady()
    {
        SetHeroRebornBtnState(false);

        m_EnumSurvive = HeroSurvive.Hero_DeadToLive;
        CameraManager.Instance.SetModelState(true);
        // The Color components here are raw 255 values rather than 0 to 1, and OnEnterCD uses (0,
        // 0, 0) for the darkened icon.
        spIcon.color = new Color(255, 255, 255);
        m_HeroBtn.SetState(UIButtonColor.State.Normal, true);
        m_HeroBtn.enabled = true;
        m_HeroBtn.isEnabled = true;
        SetLightVisible(true);

        asAudio.Play();

        m_Effect.SetActive(true);
        HeroEffect.SetActive(true);

        // Invoke finds the method by its name string, so renaming SetEffectFalse would stop
        // HeroEffect from being hidden after 2 seconds.
        Invoke("SetEffectFalse", 2.0f);

        m_HeroBtn.normalSprite = "framehero_q_n";
        // Hero map dragging is switched on only when a current magic exists and allows scene
        // dragging.
        if (FighterView.Instance.GameUIInstance.kBtnSkill.MagicCurrent == null)
        {
            return;
        }
        if (FighterView.Instance.GameUIInstance.kBtnSkill.MagicCurrent.GetScenceDragEnabled == true)
        {
            CameraControlMgr.Instance.SetDragState(CameraControlMgr.MapDragType.DRAG_HERO, true);
        }
    }

    void OnToBattle()
    {
        if (CameraControlMgr.Instance.WhichDragEnabled(CameraControlMgr.MapDragType.DRAG_HERO) == false)
        {
            CameraControlMgr.Instance.SetDragState(CameraControlMgr.MapDragType.DRAG_HERO, true);
        }
        m_HeroBtn.SetState(UIButtonColor.State.Normal, true);
        m_HeroBtn.enabled = true;
        m_HeroBtn.isEnabled = true;

        m_HeroBtn.normalSprite = "framehero_q_n";

        m_CloseHero.SetActive(false);

        m_Effect.SetActive(false);

        if (goUnit != null)
        {
            // Entering battle discards any preview model that is still being placed.
            ModelClear();
        }

        SetHeroRebornBtnState(false);
    }

    void SetLightVisible(bool bShow)
    {
        for (int i = 0; i < m_LightList.Count; ++i)
        {
            if (m_LightList[i].activeInHierarchy != bShow)
            {
                m_LightList[i].SetActive(bShow);
            }
        }
    }

    void OnEnterCD()
    {
        m_EnumSurvive = HeroSurvive.Hero_Dead;
        Table.Hero kMonsterTable = StaticData.KHeroTableInfo.Get(m_iCurrHeroTypeID);
        // A missing hero table entry is logged and stops the method; m_EnumSurvive is already
        // Hero_Dead, but the button, bulbs and icon are left unchanged.
        if (kMonsterTable == null)
        {
            Log.Error("不存在的英雄ID " + BeSupport.IDIntToStr(m_iCurrHeroTypeID));
            return;
        }

        m_HeroBtn.SetState(UIButtonColor.State.Disabled, true);
        m_HeroBtn.enabled = false;
        m_HeroBtn.isEnabled = false;

        InitEnterCD();

        SetLightVisible(false);

        spIcon.color = new Color(0, 0, 0);

        CameraManager.Instance.SetModelState(false);

        m_Effect.SetActive(false);
        SetHeroRebornBtnState(true);
    }

    public void SetEffectFalse()
    {
        HeroEffect.SetActive(false);
    }

    /// <summary>
    /// 取消
    /// </summary>
    public void HeroCancel()
    {
        // Does nothing when no hero is selected in the UI data or no preview model exists.
        if (Singleton<GameUIDataMgr>.Instance.HeroInfo.HeroID == 0 || goUnit == null)
        {
            return;
        }
        ModelClear();
        bFreeFall = false;
        bDrag = false;
        CameraControlMgr.Instance.SetDragState(CameraControlMgr.MapDragType.DRAG_HERO, true);
    }

    private void OnDrag(Vector2 delta)
    {
        if (Camera.main == null)
            return;
        if (bDrag == true)
        {
            if (goUnit != null)
            {
				// The model, kept hidden by SetModelVisible while it loads, is shown on the first
				// drag frame, playing the stand action and turned 90 degrees around y.
				if (goUnit.activeSelf == false)
				{
					goUnit.SetActive(true);
					goUnit.GetComponent<AnimationControl>().PlayAction(UnitActionType.Stand, true);
                    Vector3 vcAngle = Vector3.zero;
                    vcAngle.Set(0, 90, 0);
                    goUnit.transform.localEulerAngles = vcAngle; 
					
				}

                if (Back_Sp != null)
                {
                    if (Back_Sp.spriteName != "framehero_q_n")
                    {
                        Back_Sp.spriteName = "framehero_q_n";
                    }
                }

                bool bIs = false;
                int iSave = 0;
                RaycastHit vcHit;
                Ray vcRay = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit[] hits = Physics.RaycastAll(vcRay, 100.0f, 1);

                for (int i = 0; i < hits.Length; ++i)
                {
                    if (hits[i].transform.GetComponent<AnimationControl>() == null)
                    {
                        iSave = i;
                        bIs = true;
                        break;
                    }
                }

                if (bIs)
                {
                    vcHit = hits[iSave];
                    Vector3 vcRalPos = new Vector3(vcRay.GetPoint(vcHit.distance).x, 0, vcRay.GetPoint(vcHit.distance).z);
                    // The model floats 1.5 units above the ground point and iOffset ahead in z;
                    // the markers below use the same x and z at a height of 0.05.
                    goUnit.transform.position = new Vector3(vcRalPos.x, vcRalPos.y + 1.5f, vcRalPos.z + iOffset);

                    if (goThrowHeroHand != null && goUnit != null)
                    {
                        if (goUnit != null)
                        {
                            goThrowHeroHand.SetActive(true);
                        }
                        else
                        {
                            goThrowHeroHand.SetActive(false);
                        }
                    }

                    NavMeshAgent navMesh = goUnit.GetComponent<NavMeshAgent>();
                    NavMeshHit hit;
                    // The NavMesh is sampled within 2 units, which is wider than the 1 unit used
                    // by tap placement. The result chooses which marker shows and is read again by
                    // DoPressUp.
                    bFindNavMesh = NavMesh.SamplePosition(goUnit.transform.position, out hit, 2.0f, -1);
                    if (goHeroPoint != null)
                    {
                        goHeroPoint.SetActive(bFindNavMesh);
                        goHeroPoint.transform.position = new Vector3(vcRalPos.x, 0.05f, vcRalPos.z + iOffset);
                    }

                    if (goUnabledPoint != null)
                    {
                        goUnabledPoint.SetActive(!bFindNavMesh);
                        goUnabledPoint.transform.position = new Vector3(vcRalPos.x, 0.05f, vcRalPos.z + iOffset);
                    }
                }
            }
        }
        else
        {
            if (goUnit != null)
            {
                goUnit.GetComponent<NavMeshAgent>().enabled = true;
                goUnit.GetComponent<NavMeshAgent>().radius = 0.100f;
            }
        }
    }

    /// <summary>
    /// Ends a drag. Release over the hero button or the close button discards the model. Release
    /// elsewhere drops the model if the last drag position was on the NavMesh; otherwise it
    /// discards the model and sets bClick for a later tap. The markers and hand effect are
    /// destroyed in every case.
    /// </summary>
    private void DoPressUp()
    {
        if (m_iCurrHeroTypeID == 0 || goUnit == null)
        {
            return;
        }

        goUnit.GetComponent<NavMeshAgent>().enabled = true;
        if ((UICamera.GetMouseORTOuch[0].current == this.gameObject || UICamera.hoveredObject == this.gameObject))
        {
            DestroyImmediate(goUnit);

            if (bPressH == false)
            {
                m_CloseHero.SetActive(false);
            }

            bFindNavMesh = false;
            goUnit = null;
        }
        else if (UICamera.GetMouseORTOuch[0].current == m_CloseHero.gameObject || UICamera.hoveredObject == m_CloseHero.gameObject)
        {
            DestroyImmediate(goUnit);
            goUnit = null;
            if (bPressH == false)
            {
                m_CloseHero.SetActive(false);
            }
        }
        else
        {
            if (bFindNavMesh == true)
            {
                goUnit.GetComponent<NavMeshAgent>().enabled = false;
                //英雄释放以后开始执行英雄的掉落： 并判断是否可用
                SetFreeFall();
            }
            else
            {
                bClick = true;
                DestroyImmediate(goUnit);
                goUnit = null;
            }
        }

        DestroyImmediate(goHeroPoint);
        DestroyImmediate(goUnabledPoint);
        DestroyImmediate(goThrowHeroHand);//删除抛出英雄的手部效果

        goUnabledPoint = null;
        goHeroPoint = null;
        goThrowHeroHand = null;
    }

    private void OnClick()
    {
        if (!GuideVariable.CanHeroOperator())
        {
            return;
        }

        if (m_eHeroState != BeHeroState.Ready)
        {
            return;
        }

        if (UICamera.GetMouseORTOuch[0].current == m_CloseHero.gameObject || UICamera.hoveredObject == m_CloseHero.gameObject)
        {
            //这里保证了只能点击孵化器图案才可以关闭，点击空白状态没有效果，不可关闭！！！
            bClick = false;
            return;
        }

        m_CloseHero.SetActive(true);
        bClick = true;
    }

    public void ScCameraDrag()
    {
        float fSpeed = 0.5f;

        // Edge scrolling stays off until guide step 1 is done. At a corner both the horizontal and
        // vertical checks fire, so the camera moves diagonally.
        if (GuideManager.Instance.GetStepDone(1) == false)
        {
            return;
        }

        if (Input.mousePosition.x < iDistance)
        {
            CameraManager.Instance.ScCameraMove(-fSpeed, 0);
        }

        if (Input.mousePosition.x > Screen.width - iDistance)
        {
            CameraManager.Instance.ScCameraMove(fSpeed, 0);
        }

        if (Input.mousePosition.y < iDistance)
        {
            CameraManager.Instance.ScCameraMove(0, -fSpeed);
        }
        if (Input.mousePosition.y > Screen.height - iDistance)
        {
            CameraManager.Instance.ScCameraMove(0, fSpeed);
        }
    }

    private void LoadThrowHeroHand()
    {
        StartCoroutine(ShowThrowHeroHand());
    }

    IEnumerator ShowThrowHeroHand()
    {
        UnityObjectOutWrap kUnityObj;
        // The loader fills kUnityObj through the out parameter; the object is read only after the
        // yield resumes.
        yield return SingletonBehaviourGO<LoadRealization>.Instance.CoroutineLoadEffectRes("Throw Hero Hand", out kUnityObj);
        goThrowHeroHand = kUnityObj.m_kUnityObjectWrap.m_kGO;
        GameObject BackRef = Utils.FindChildInGameObject(goUnit, "Back Ref");

        if (BackRef != null)
        {
            goThrowHeroHand.transform.parent = BackRef.transform;
            goThrowHeroHand.transform.localPosition = Vector3.zero;
            // The hand effect is attached at the model's Back Ref child at zero local offset; a
            // model without that child only logs a message, and the effect stays unattached.
            SetModelVisible(false);
        }
        else
        {
            Log.Debug("这个英雄没有Back Ref这个挂点！！");
        }
    }

    private void LoadHeroPoint()
    {
        StartCoroutine(ShowHeroPoint());
    }

    IEnumerator ShowHeroPoint()
    {
        UnityObjectOutWrap kUnityObj;
        yield return SingletonBehaviourGO<LoadRealization>.Instance.CoroutineLoadEffectRes("hero_arrow_base", out kUnityObj);
        goHeroPoint = kUnityObj.m_kUnityObjectWrap.m_kGO;

        if (goHeroPoint != null && goHeroPoint.animation != null)
        {
            goHeroPoint.animation.wrapMode = WrapMode.Loop;
        }

        SetModelVisible(false);
    }


    private void LoadUnabledPoint()
    {
        StartCoroutine(ShowUnabledPoint());
    }

    IEnumerator ShowUnabledPoint()
    {
        UnityObjectOutWrap kUnityObj;
        yield return SingletonBehaviourGO<LoadRealization>.Instance.CoroutineLoadEffectRes("hero_arrow02_base", out kUnityObj);
        goUnabledPoint = kUnityObj.m_kUnityObjectWrap.m_kGO;
        goUnabledPoint.animation.wrapMode = WrapMode.Loop;
        goUnabledPoint.SetActive(false);
        SetModelVisible(false);
    }

    private void LoadModel()
    {
        StartCoroutine(ShowModel());
    }

    IEnumerator ShowModel()
    {
        // UZ03 is the model used when the logic layer's hero type is 0.
        string ResFile = "UZ03";
        if (BeMain.KLogicMain.iCurHeroTypeID != 0)
        {
            ResFile = StaticData.KUnitTableInfo.Get(m_iCurrHeroTypeID).sModelFile;
        }

        UnityObjectOutWrap kUnityObj;
        yield return SingletonBehaviourGO<LoadRealization>.Instance.CoroutineLoadCharacterRes(ResFile, out kUnityObj);
        goUnit = kUnityObj.m_kUnityObjectWrap.m_kGO;
        goUnit.GetComponent<NavMeshAgent>().enabled = false;
        goUnit.transform.parent = Singleton<ClientMain>.Instance.GoSceneRoot.transform;

        // If dragging has already stopped when loading ends, the model is destroyed at once; the
        // zero-delta OnDrag call then positions it, or does nothing if it is gone.
        if (bDrag == false)
        {
            ModelClear();
        }

        OnDrag(new Vector2(0, 0));

        SetModelVisible(false);
    }

    /// <summary>
    /// Deactivates each of the four preview objects that exists.
    /// </summary>
    void SetModelVisible(bool bShow)
    {
        if (goUnit != null)
        {
            goUnit.SetActive(false);
        }

        if (goHeroPoint != null)
        {
            goHeroPoint.SetActive(false);
        }

        if (goUnabledPoint != null)
        {
            goUnabledPoint.SetActive(false);
        }

        if (goThrowHeroHand != null)
        {
            goThrowHeroHand.SetActive(false);
        }
    }

    private void PositionToHero()
    {
        FreeList listunit = BeMain.KLogicMain.GetAllUnitList();
        for (int i = 0; i < listunit.Count; i++)
        {
            BeUnit unit = (BeUnit)listunit[i].v;

            if (null == unit)
                continue;


            // Only the local player's unit of the current hero type is used; logic positions are
            // divided by 100 to get world coordinates for the camera's centre ray.
            if (unit.KAttr.iUnitTypeID != m_iCurrHeroTypeID ||
                unit.KAttr.iPlayerIndex != GeMain.Instance.iPvPLocalIndex)
                continue;

            float heigh = (unit.KAttr.iPosY / 100) - CameraManager.Instance.goScCamera.transform.position.y;
            if (LevelCameraFollow.Instance.bParallelMove)
            {
                heigh = LevelCameraFollow.Instance.iRealZOnParallel / 100;
            }

            Vector3 vcPosition = new Vector3((unit.KAttr.iPosX / 100), 0, heigh);
            CameraManager.Instance.goScCamera.GetComponent<CameraBase>().RayCenterPos = vcPosition;

            //防止被拉出
            CameraControlMgr.Instance.ClearVcDragTar();
        }
    }

    public void InitEnterCD()
    {
        m_iCDTime = BeMain.KLogicMain.ECurPlayerHeroCD;
        m_iHeroStartTime = BeMain.KLogicMain.ICurPlayerHeroDeadTime;
        m_CurrentCDTime = m_iHeroStartTime;
        // The cooldown is split evenly across 20 bulbs. For example, a CD of 30000 gives an
        // interval of 1500 per bulb.
        m_IntervalTime = m_iCDTime / 20f; // 20个灯泡
        m_CurrentLightIndex = 0;
    }

    public void UpdataHeroCD()
    {
        // A bulb lights each time the game time has advanced by at least one interval since the
        // last bulb, counting from the death time. With death at 10000 and an interval of 1500,
        // the first bulb lights once the game time reaches 11500. Indexes past the list are
        // ignored by SetLightVisibleByIndex.
        if (m_iHeroStartTime != -1 && m_eHeroState == BeHeroState.InCD && Singleton<ClientMain>.Instance.m_mLogic.IGameTime - m_CurrentCDTime >= m_IntervalTime)
        {
            m_CurrentCDTime = Singleton<ClientMain>.Instance.m_mLogic.IGameTime;
            SetLightVisibleByIndex(m_CurrentLightIndex);
            m_CurrentLightIndex++;
        }
    }

    void SetLightVisibleByIndex(int index)
    {
        if (index >= 0 && index < m_LightList.Count)
        {
            if (m_LightList[index].gameObject.activeInHierarchy == false)
            {
                m_LightList[index].SetActive(true);
            }
        }
    }

    private void SetFreeFall()
    {
        // The model is lifted by iHeroDropHeight (20) local units, and FreeFallUpdate lowers it
        // back to ground level.
        goUnit.transform.localPosition = new Vector3(goUnit.transform.localPosition.x, goUnit.transform.localPosition.y + iHeroDropHeight, goUnit.transform.localPosition.z);
        fFreeStartTime = 0.0f;
        bFreeFall = true;
        m_CloseHero.gameObject.SetActive(false);
    }

    private void FreeFallUpdate()
    {
        if (bFreeFall == false || goUnit == null)
        {
            return;
        }

        // The fall speeds up with each call: the drop = (20 / 1500) * deltaTime + 0.1 * call
        // count. For example, a first call with a deltaTime of 33 moves the model down about 0.44
        // + 0.1 = 0.54 units.
        fFreeStartTime += 1.0f;
        float DropSpeed = iHeroDropHeight / 1500.0f;
        float fDown = DropSpeed * GeTimer.Instance.GetDeltaTime + 0.1f * fFreeStartTime;
        float yHigh = goUnit.transform.localPosition.y - fDown;

        if (yHigh > 0.0f)
        {
            goUnit.transform.localPosition = new Vector3(goUnit.transform.localPosition.x, yHigh, goUnit.transform.localPosition.z);
        }
        else
        {
            // On landing, the model is snapped to y = 0 and the add-hero request is sent with its
            // local x and z. The preview model is then destroyed, which also ends the fall.
            goUnit.transform.localPosition = new Vector3(goUnit.transform.localPosition.x, 0.0f, goUnit.transform.localPosition.z);
            vcPoint = new Vector3(goUnit.transform.position.x, 1.0f, goUnit.transform.position.z);
            GeMain.Instance.SendAddHero(GeMain.Instance.iPvpLocalID, goUnit.transform.localPosition.x, goUnit.transform.localPosition.z);
            DestroyImmediate(goUnit);
            goUnit = null;
            bFreeFall = false;
        }
    }
}
