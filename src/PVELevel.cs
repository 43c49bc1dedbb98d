/*
 * Drives one level node on the level map. It stores the level's table ID and map index and reads
 * the name, unlock level, battle type, chapter and map position from KBarrierTableInfo. From these
 * it sets the node's stars, reward icon, arrows, clouds, button state and the line to the previous
 * level. InitPVELevel must run first, because it caches the child widgets the other methods use. A
 * click checks PvP match state and the unlock level, then records the level as current in
 * LevelDataMgr and LevelChooseUI and opens TaskDescriptionUI.
 */
using UnityEngine;
using System.Collections.Generic;
using static Logic.StaticData;

/// <summary>
/// PVELevel每做一个Level，就是个View
/// 各种状态下的
/// </summary>
public class PVELevel : MonoBehaviour
{
    uint m_Level;   //每个关卡实例的关卡ID
    public uint Level 
    {
        get { return m_Level; }
    }

    List<UISprite> m_StarList;

    UILabel m_Namelabel;

    GameObject PVEArrows;

    List<string> ltCloudSprit;//云的名字

    int m_Index;//每个关卡的Index，对应着KBarrier的RowID
    public int MIndex
    {
        get { return m_Index; }
    }

    /// <summary>
    /// This field is static and shared by every PVELevel, so it holds the index of the last node
    /// clicked. It is set before the unlock check, so a click on a locked level still updates it.
    /// </summary>
    private static int m_SelectLevelIndex = 0; 
    public static int SelectLevelIndex
    {
        get { return m_SelectLevelIndex; }
    }

    GameObject m_TypeIcon;
    string[] BattleType;                    //关卡类型对应图标
    UISprite m_RewardTypeIcon;              //关卡奖励图标
    UISprite m_RewardUnitIcon;
    LineRenderer m_LevelLine;               //图元间连线

    /// <summary>
    /// The lists are built here so InitPVELevel can append the star sprites. ltCloudSprit holds
    /// three names to match Random.Range(0, 3) in SetCloud, and BattleType holds the prefixes that
    /// SetBattleTypeIcon extends with _p and _n.
    /// </summary>
    public PVELevel()
    {
        m_StarList = new List<UISprite>();
        List<string> ltCloud = new List<string>();//云的名字
        ltCloud.Add("cloud_1");
        ltCloud.Add("cloud_2");
        ltCloud.Add("cloud_3");
        ltCloudSprit = ltCloud;

        BattleType = new string[] { "button_guanqia", "button_guanqia2", "button_attack" };
    }

    public void OnClick()
    {
        //判断PVP匹配情况
        if (!PvpMatchMgr.Instance.JudgeCanEnter(PvpMatchMgr.TipsType.LEVEL)) { return; }

        m_SelectLevelIndex = m_Index;
        //判断是否可点击
        if (KBarrierTableInfo.Get(m_Level) != null && KBarrierTableInfo.Get(m_Level).iUnlockLevel > Singleton<CharacterDataMgr>.Instance.GetLevel())
        {
            // A locked level stops here with a tip naming the required level, so ShowLevelInfo and
            // TaskDescriptionUI are skipped.
            TextTip.Instance.ShowTextTips("等级不够,需要" + KBarrierTableInfo.Get(m_Level).iUnlockLevel + "级");
            return;
        }

        // The level is recorded as current before TaskDescriptionUI is opened, and the camera
        // index is pushed only when LevelChooseUI exists.
        ShowLevelInfo();
        UISystem.ShowUI<TaskDescriptionUI>();
        if (UISystem.IsUIExist<LevelChooseUI>())
        {
            UISystem.GetUI<LevelChooseUI>().SetCurCamaraIndex(m_Index);
        }
    }

    public void ShowJumpTaskInfo()
    {
        Log.Debug("ShowJumpTaskInfo");
        // Goes through the same PvP and unlock checks as a player click.
        OnClick();
    }

    //战前编辑界面数据填充，PEV，TaskDescription
    void ShowLevelInfo()
    {
        Singleton<ClientMain>.Instance.ETownState = TownState.TS_PVE_CHOOSE;    //完成选择关卡
        Singleton<LevelDataMgr>.Instance.ICurLevelID = (int)Level;    //点击设定当前关卡
        UISystem.GetUI<LevelChooseUI>().SetChooseMapID(this);
    }

    /// <summary>
    /// 设置属于这一张ＬＥＶＥＬ
    /// </summary>
    public void InitPVELevel(int index, uint mapId)
    {
        // An ID of uint.MaxValue is rejected, which leaves the node uninitialised with its widget
        // fields still null.
        if (mapId == uint.MaxValue)
        {
            Log.Error("mapId非法");
            return;
        }

        //init UI PVELevel图片
        m_Level = mapId;
        m_Index = index;

        // The children LevelStar0 to LevelStar2 fill m_StarList in order, so bit 0 of the star
        // mask maps to LevelStar0.
        for (int i = 0; i < 3; i++)
        {
            UISprite star = UISystem.FindChildInGameObject<UISprite>(this.gameObject, "LevelStar" + i);
            m_StarList.Add(star);
        }

        m_Namelabel = UISystem.FindChildInGameObject<UILabel>(this.gameObject, "Label");

        m_TypeIcon = UISystem.FindChildInGameObject(gameObject, "RewardIconBG");
        m_RewardTypeIcon = UISystem.FindChildInGameObject<UISprite>(gameObject, "RewardTypeIcon");
        // Both reward icons start hidden, and SetRewardIcon turns on at most one of them.
        m_RewardTypeIcon.gameObject.SetActive(false);
        m_RewardUnitIcon = UISystem.FindChildInGameObject<UISprite>(gameObject, "RewardUnitIcon");
        m_RewardUnitIcon.gameObject.SetActive(false);

        PVEArrows = UISystem.FindChildInGameObject(gameObject, "PVEArrows");
        PVEArrows.SetActive(false);

        m_LevelLine = UISystem.FindChildInGameObject<LineRenderer>(this.gameObject, "LevelLine");

        // SetRewardIcon runs before SetBattleTypeIcon and may hide m_TypeIcon, which later decides
        // whether ShowArrows does anything.
        SetLevelLabelInfoAndPos();

        SetRewardIcon();

        SetBattleTypeIcon();
    }

    //根据配置表中的信息，战斗图片排列，以及level下方的名字排列
    void SetLevelLabelInfoAndPos()
    {
        m_Namelabel.text = KBarrierTableInfo.Get(Level).sMapName;
    }

    public void SetStarVisible(bool bShow)
    {
        for (int i = 0; i < m_StarList.Count; i++)
        {
            m_StarList[i].gameObject.SetActive(bShow);
        }
    }
    //更新PVELevel图片
    public void SetPVELevelStar(int StartCount)
    {
        // Hiding the type icon here also lets ShowArrows display the arrows afterwards.
        SetStarVisible(true);
        HideBattleTypeIcon();

        // StartCount is a bit mask with one bit per star: 5 (binary 101) lights stars 0 and 2 and
        // leaves star 1 on bottom_star.
        if ((StartCount & 1) != 0)
        {
                m_StarList[0].spriteName = "icon_star";
        }
        else
        {
            m_StarList[0].spriteName = "bottom_star";
        }
        if ((StartCount & 2) != 0)
        {
            m_StarList[1].spriteName = "icon_star";
        }
        else
        {
            m_StarList[1].spriteName = "bottom_star";
        }
        if ((StartCount & 4) != 0)
        {
            m_StarList[2].spriteName = "icon_star";
        }
        else
        {
            m_StarList[2].spriteName = "bottom_star";
        }
    }

    public void ShowArrows()
    {
        // Arrows are held back while the reward background is visible, so they appear only after
        // SetPVELevelStar or SetRewardIcon has hidden it.
        if (m_TypeIcon.activeSelf)
        {
            return;
        }
        PVEArrows.SetActive(true);
        PVEArrows.GetComponent<UISprite>().color = Color.white;
    }

    void HideArrows()
    {
        PVEArrows.SetActive(false);
    }

    //PVE关卡
    public void ShowPVEInfo()
    {
        Singleton<ClientMain>.Instance.EGameState = GameState.GS_PVE;
        UISystem.GetUI<LevelChooseUI>().SetChooseMapID(this);
    }

    void SetCantClick()
    {
        // Both the button logic and the component are switched off, and SetState with true applies
        // the disabled look at once.
        gameObject.GetComponent<UIButton>().isEnabled = false;
        gameObject.GetComponent<UIButton>().enabled = false;
        gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
    }

    void SetLevelLine(bool pass)
    {
        uint prev = KBarrierTableInfo.Get(m_Level).uPrevID;

        // No line is drawn for a level whose prev ID is 0, or when the previous level lies in
        // another chapter.
        if (prev == 0 || KBarrierTableInfo.Get(prev).iChapter != KBarrierTableInfo.Get(m_Level).iChapter)
        {
            m_LevelLine.gameObject.SetActive(false);
        }
        else
        {
            Vector3 end = new Vector3(KBarrierTableInfo.Get(prev).iMapXPos, KBarrierTableInfo.Get(prev).iMapYPos, 10);
            // Moving the line under the node's parent puts both endpoints in map space: the line
            // starts at this node's local position and ends at the previous level's table
            // position, with z fixed at 10.
            m_LevelLine.transform.parent = this.gameObject.transform.parent;
            m_LevelLine.transform.localScale = Vector3.one;
            m_LevelLine.name = "Line" + m_Index;
            m_LevelLine.transform.localPosition = Vector3.zero;
            m_LevelLine.SetPosition(0, this.gameObject.transform.localPosition);
            m_LevelLine.SetPosition(1, end);

            // A passed link uses UnlockMaterial and a locked one uses LockMaterial.
            if (pass)
            {
                m_LevelLine.sharedMaterial = UISystem.GetUI<LevelChooseUI>().UnlockMaterial;
            }
            else
            {
                m_LevelLine.sharedMaterial = UISystem.GetUI<LevelChooseUI>().LockMaterial;
            }
            // sharedMaterial is the asset shared by every renderer that uses it, so this render
            // queue, two below the level root's, applies to all lines with that material.
            m_LevelLine.sharedMaterial.renderQueue = UISystem.GetUI<LevelChooseUI>().LevelRootRenderQueue - 2;
        }
    }

    public void SetLevelDisable()
    {
        SetCantClick();
        HideArrows();
        SetLevelLine(false);
    }

    public void SetLevelNormal()
    {
        gameObject.GetComponent<UIButton>().isEnabled = true;
        gameObject.GetComponent<UIButton>().enabled = true;
        gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
        // Adding a UISprite when one is missing lets RemoveCloud's depth change apply to this
        // node.
        if (gameObject.GetComponent<UISprite>() == null)
        {
            gameObject.AddComponent<UISprite>();
        }
        RemoveCloud();
        HideArrows();
        SetLevelLine(true);
    }

    void SetBattleTypeIcon()
    {
        //只显示下面括号内的关卡范畴
        if (KBarrierTableInfo.Get(m_Level).sBattleType == "Attack")
        {
            // Attack, Boss and Reward share the first prefix and Defense uses the second; any
            // other sBattleType leaves the button sprites as they are.
            gameObject.GetComponent<UIButton>().pressedSprite = BattleType[0] + "_p";
            gameObject.GetComponent<UIButton>().normalSprite = BattleType[0] + "_n";
        }
        else if (KBarrierTableInfo.Get(m_Level).sBattleType == "Defense")
        {
            gameObject.GetComponent<UIButton>().pressedSprite = BattleType[1] + "_p";
            gameObject.GetComponent<UIButton>().normalSprite = BattleType[1] + "_n";
        }
        else if (KBarrierTableInfo.Get(m_Level).sBattleType == "Boss")
        {
            gameObject.GetComponent<UIButton>().pressedSprite = BattleType[0] + "_p";
            gameObject.GetComponent<UIButton>().normalSprite = BattleType[0] + "_n";
        }
        else if (KBarrierTableInfo.Get(m_Level).sBattleType == "Reward")
        {
            gameObject.GetComponent<UIButton>().pressedSprite = BattleType[0] + "_p";
            gameObject.GetComponent<UIButton>().normalSprite = BattleType[0] + "_n";
        }
    }

    void SetRewardIcon()
    {
        int iUnlockTime = 0;
        int iLastItemID = 0;
        // Counts every KUnitReleaseTable row whose map is this level and keeps the unit ID of the
        // last match. For example, rows for units 12 and 30 give a count of 2 and use unit 30's
        // type.
        for (int i = 0; i < KUnitReleaseTable.GetSize(); i++)
        {
            if (KUnitReleaseTable.At(i).uMapID == m_Level)
            {
                iUnlockTime++;
                iLastItemID = (int)KUnitReleaseTable.At(i).uUnlockUnitID;
            }
        }

        if (iUnlockTime > 0)
        {
            // A single unlock shows that unit's own icon; several unlocks show a type icon
            // instead.
            if (iUnlockTime == 1)
            {
                string strIconName = KUnitTableInfo.Get(iLastItemID).sIcon;
                m_RewardUnitIcon.spriteName = strIconName;
                m_RewardUnitIcon.gameObject.SetActive(true);
                m_RewardTypeIcon.gameObject.SetActive(false);
            }
            else
            {
                int iType = KUnitTableInfo.Get(iLastItemID).iUnitType;
                // A type other than 1, 2 or 3 keeps the type icon's previous sprite name but still
                // shows it.
                if (iType == 1)
                {
                    m_RewardTypeIcon.spriteName = "button_shouhu_n";

                }
                else if (iType == 2)
                {
                    m_RewardTypeIcon.spriteName = "button_jinwei_n";
                }
                else if (iType == 3)
                {
                    m_RewardTypeIcon.spriteName = "button_yiwang_n";
                }
                m_RewardUnitIcon.gameObject.SetActive(false);
                m_RewardTypeIcon.gameObject.SetActive(true);
            }
        }
        else
        {
            // With no unlocks the whole reward background is hidden, which also lets ShowArrows
            // act.
            m_TypeIcon.SetActive(false);
        }
    }

    void HideBattleTypeIcon()
    {
        m_TypeIcon.SetActive(false);
    }

    public void SetCloud()
    {
        // Random.Range with int bounds excludes the upper bound, so rand1 is 0, 1 or 2, one of the
        // three names in ltCloudSprit.
        int rand1 = Random.Range(0, 3);

        Vector3 v = this.transform.position;

        // m_SpCloud1 and m_SpCloud2 are taken from the Cloud1 and Cloud2 children that RemoveCloud
        // destroys.
        m_SpCloud1 = this.transform.Find("Cloud1").GetComponent<UISprite>();
        m_SpCloud2 = this.transform.Find("Cloud2").GetComponent<UISprite>();
        m_SpCloud1.gameObject.SetActive(true);
        m_SpCloud1.spriteName = ltCloudSprit[rand1];
        // The clouds are placed 0.2 world units above and below the node, and ResetCloudPosition
        // may then flip them vertically to keep them inside the map.
        m_SpCloud1.transform.position = new Vector3(v.x, v.y + 0.2f, v.z);
        m_SpCloud1.width *= 8;
        m_SpCloud1.height *= 8;
        m_SpCloud1.MakePixelPerfect();
        m_SpCloud1.gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        ResetCloudPosition(m_SpCloud1);

        rand1 = Random.Range(0, 3);

        m_SpCloud2.gameObject.SetActive(true);
        m_SpCloud2.spriteName = ltCloudSprit[rand1];
        m_SpCloud2.transform.position = new Vector3(v.x, v.y - 0.2f, v.z);
        
        m_SpCloud2.width *= 8;
        m_SpCloud2.height *= 8;
        m_SpCloud2.MakePixelPerfect();
        m_SpCloud2.gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        ResetCloudPosition(m_SpCloud2); 
    }

    UISprite m_SpCloud1;
    UISprite m_SpCloud2;

    public void SetDragEnable(bool bDrag)
    {
        // Nodes without a UIDragScrollView ignore this call.
        if (gameObject.GetComponent<UIDragScrollView>() != null)
        {
            gameObject.GetComponent<UIDragScrollView>().enabled = bDrag;
        }
    }

    void ResetCloudPosition(UISprite spCloud)
    {
        int Height = UISystem.GetUI<LevelChooseUI>().MapHeight;
        // If the cloud's y plus the node's y plus half the cloud height exceeds half the map
        // height in size, the cloud's y is mirrored and lowered by half its height. For example,
        // with Height 1000, node y 400, cloud y 100 and cloud height 200: 100 + 400 + 100 = 600 >
        // 500, so y becomes -200.
        if (Mathf.Abs(spCloud.transform.localPosition.y + this.transform.localPosition.y + spCloud.height / 2) > Height / 2)
        {
            spCloud.transform.localPosition = new Vector3(spCloud.transform.localPosition.x, -spCloud.transform.localPosition.y - spCloud.height / 2, spCloud.transform.localPosition.z);
            
        }

    }

    //云消失
    public void RemoveCloud()
    {
        //确保region不被云遮住
        if (this.gameObject.GetComponent<UISprite>())
        {
            this.gameObject.GetComponent<UISprite>().depth = 15;
        }

        Transform cloud1 = this.transform.Find("Cloud1");
        if (cloud1)
        {
            // DestroyImmediate removes the children at once, so a later Find in the same frame no
            // longer sees them.
            GameObject.DestroyImmediate(cloud1.gameObject);
        }
        Transform cloud2 = this.transform.Find("Cloud2");
        if (cloud2)
        {
            GameObject.DestroyImmediate(cloud2.gameObject);
        }
    }
}
