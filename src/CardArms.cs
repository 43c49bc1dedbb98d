/*
 * Drives one unit card in the unit picker. Init caches the card's child objects, sets the base
 * layout coordinates and wires the card click to ChooseCard. SetCardInfoByID then loads the icon,
 * level, price, location sign, button colour and new-unit label from the unit id. A click toggles
 * the unit in ArmsIntoUI's list for its race, up to ArmsDataMgr.NeedCardNum per race, and asks
 * ArmsIntoUI to refresh. A card marked by SetCardDead refuses selection.
 */
using UnityEngine;
using Protocol;
using Logic;

/// <summary>
/// 可出战兵种或备战兵种的卡片
/// </summary>
public class CardArms : UICardBase
{

    public UISprite uiIcon; //兵种头像
    public UILabel MoneyLabel;      //兵种价格
    public UILabel LVLabel;     //兵种等级
    public UISprite m_SpSelect;
    public UISprite Sign;
    GameObject DeadBg; //死亡遮罩
    public int iIndex;  //备战或战车显示位置,当前选中的备战兵种
    public bool b_CardIsUsed; //兵种是否已经上阵
    GameObject m_FreeWeekLabel; //周免标签

    int tempIdex;  //放置头像目标位置
    string tempSpritename;
    UIButton m_CardBtn;
    GameObject m_NewUnitLabel;

    bool bEnabled = true;
    bool bCardDead = false;

    public float BarracksX;  //备战兵种相对父类的横坐标
    public float BarracksY;  //备战兵种相对父类的纵坐标
    public float BarracksXOffset = 300;    //备战兵种相对父类的横坐标偏移
    public float BarracksYOffset = -310;    //备战兵种相对父类的纵坐标偏移

    Vector2 m_PressPoint = new Vector2(0, 0);

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {
        base.Init();
        // These replace any values set in the inspector; InitCardPosition reads them, so Init must
        // run first.
        BarracksX = -755;
        BarracksY = 36f;
        

        DeadBg = UISystem.FindChildInGameObject(gameObject, "DeadBg");
        m_NewUnitLabel = UISystem.FindChild(gameObject, "NewUnitLabel").gameObject;
        m_NewUnitLabel.SetActive(false);

        //设置按钮事件
        m_CardBtn = gameObject.GetComponent<UIButton>();

        m_FreeWeekLabel = UISystem.FindChild(gameObject, "FreeWeekLabel").gameObject;


        // The click is handled on the card object itself and goes to ChooseCard.
        UIEventListener.Get(gameObject).onClick = ChooseCard;

        m_FreeWeekLabel.SetActive(false);

    }

    public void SetCardDead()
    {
        DeadBg.SetActive(true);
        bCardDead = true;
    }

    private void SetCardInfo()
    {
        Table.Unit tmpUnit = StaticData.KUnitTableInfo.Get(iID);

        if (tmpUnit == null || m_CardBtn == null)
        {
            return;
        }
    }

    /// <summary>
    /// 选择卡片
    /// </summary>
    private void ChooseCard(GameObject go)
    {

        // A dead card only shows a tip and leaves the lineup unchanged.
        if (bCardDead)
        {
            TextTip.Instance.ShowTextTips("单位已死亡，无法出战");
            return;
        }

        // Clicking clears the new-unit mark even when the add is then refused.
        HindNewUnitHint();

        var unitInfo = StaticData.KUnitTableInfo.Get(iID);
        if (unitInfo != null)
        {
            // Each race has its own list in ArmsIntoUI. A unit already in the list is removed;
            // otherwise it is added only while the list holds fewer than NeedCardNum ids. Example:
            // with NeedCardNum 4 and three humans chosen, a fourth is added; with four chosen, the
            // full tip shows and nothing is refreshed.
            switch (unitInfo.iUnitType)
            {
                case (int)ENUM_GENERAL_RACE.HUMAN:
                    if (UISystem.GetUI<ArmsIntoUI>().ArmsCurrentHuman.Contains(iID))
                    {
                        UISystem.GetUI<ArmsIntoUI>().RemoveHuamnId(iID);
                    }
                    else
                    {
                        if (Singleton<ArmsDataMgr>.Instance.NeedCardNum <= (UISystem.GetUI<ArmsIntoUI>().ArmsCurrentHuman.Count))
                        {
                            TextTip.Instance.ShowTextTips("上阵兵种已满");
                            return;
                        }
                        else
                        {
                            UISystem.GetUI<ArmsIntoUI>().ArmsCurrentHuman.Add(iID);

                        }
                    }
                    break;

                case (int)ENUM_GENERAL_RACE.ANIMAL:
                    if (UISystem.GetUI<ArmsIntoUI>().ArmsCurrentAnimal.Contains(iID))
                    {
                        UISystem.GetUI<ArmsIntoUI>().RemoveAnimalId(iID);

                    }
                    else
                    {
                        if (Singleton<ArmsDataMgr>.Instance.NeedCardNum <= (UISystem.GetUI<ArmsIntoUI>().ArmsCurrentAnimal.Count))
                        {
                            TextTip.Instance.ShowTextTips("上阵兵种已满");
                            return;
                        }
                        else
                        {
                            UISystem.GetUI<ArmsIntoUI>().ArmsCurrentAnimal.Add(iID);
                        }
                    }
                    break;

                case (int)ENUM_GENERAL_RACE.MONATER:
                    if (UISystem.GetUI<ArmsIntoUI>().ArmsCurrentMonster.Contains(iID))
                    {
                        UISystem.GetUI<ArmsIntoUI>().RemoveMonsterId(iID);

                    }
                    else
                    {
                        if (Singleton<ArmsDataMgr>.Instance.NeedCardNum <= (UISystem.GetUI<ArmsIntoUI>().ArmsCurrentMonster.Count))
                        {
                            TextTip.Instance.ShowTextTips("上阵兵种已满");
                            return;
                        }
                        else
                        {
                            UISystem.GetUI<ArmsIntoUI>().ArmsCurrentMonster.Add(iID);

                        }
                    }
                    break;
            }
        }
        else
        {
            // An id missing from the table is logged but still falls through to the refresh below.
            Log.Error(string.Format("ChooseCard id {0} is not in table", iID));
        }

        // Runs after every toggle, so the other cards and the stats panel reflect the new lineup.
        UISystem.GetUI<ArmsIntoUI>().RefreshCard();
        UISystem.GetUI<ArmsIntoUI>().ReSetStatPan();
    }


    /// <summary>
    /// 打开兵种铭文界面
    /// </summary>
    public void ShowUnitDescribeUI()
    {
        UISystem.GetUI<ArmsIntoUI>().SetUnitDescribeUI(true);
        UISystem.GetUI<ArmsIntoUI>().CSShowUnitDesc.SetiID(iID);
    }

    void TweenOnFinished()
    {
        bEnabled = true;
        // UITweener.current is the tween that just finished; its object is destroyed before the
        // icon is placed in slot tempIdex.
        DestroyImmediate(UITweener.current.gameObject);
        UISystem.GetUI<ArmsIntoUI>().SetChooseIcon(tempIdex, tempSpritename,iID);
        UISystem.GetUI<ArmsIntoUI>().RefreshCard();
    }

   
    //初始化位置
    void InitCardPosition()
    {
        // Two cards per column: iIndex 3 gives column 1 and row 1, so x = -755 + 300 = -455 and y
        // = 36 - 310 = -274.
        int iX = iIndex / 2;
        int iY = iIndex % 2;
        transform.localPosition = new Vector3(BarracksX + iX * BarracksXOffset, BarracksY + iY * BarracksYOffset, 0);
    }

    public override void SetCardInfoByID(int nID)
    {
        // iID is set first because every lookup below reads it.
        iID = nID;
        uiIcon.spriteName = StaticData.KUnitTableInfo.Get(iID).sIcon;
        SetCardInfo();
        if (Singleton<PVPMatchUIDataMgr>.Instance.IsArmsBalPVP)
        {
            // In arms-balanced PVP every card shows the unit level from match table row 1 instead
            // of the player's own level. The free-week label is only switched on here and never
            // off.
            int tmpLv = StaticData.KMatchTableInfo.Get(1).iUnitLevel;
            LVLabel.text = tmpLv.ToString();
            if (Singleton<PVPMatchUIDataMgr>.Instance.JudgeArmidInWeek((uint)nID))
            {
                m_FreeWeekLabel.SetActive(true);
            }
        }
        else
        {
            LVLabel.text = Singleton<PlayerUnitDataMgr>.Instance.GetLevelById((uint)iID).ToString();
        }

        MoneyLabel.text = StaticData.KUnitTableInfo.Get(iID).iNeedMoney.ToString();
        Sign.spriteName = StaticData.KUnitTableInfo.Get(iID).sUnitLocation;
        
        SetBtnColor();
        SetNewUnitlabel();
    }

    void SetBtnColor()
    {
        int nRankLv = Singleton<PlayerUnitDataMgr>.Instance.GetRankLevelByID((uint)iID);
        

        // Sprite names join the barrack background prefix, the colour of this unit's star entry at
        // the player's rank level, and _n for normal or _p for pressed.
        m_CardBtn.normalSprite = GameDefine.BARRACK_ICONBG + GameDefine.GetColorByColorLevel(StaticData.KUnitStarTable.Get(iID, nRankLv).iColor) + "_n";
        m_CardBtn.pressedSprite = GameDefine.BARRACK_ICONBG + GameDefine.GetColorByColorLevel(StaticData.KUnitStarTable.Get(iID, nRankLv).iColor) + "_p";
    }



    public override void SetSelectBgVisible(bool bShow)
    {
        if (m_SpSelect != null)
        {
            m_SpSelect.gameObject.SetActive(bShow);
        }
    }

    void SetNewUnitlabel()
    {
        // The label shows while ArmsDataMgr still lists this id as new; HindNewUnitHint removes
        // the id on the first click.
        if (Singleton<ArmsDataMgr>.Instance.GetNewUnit.Contains(iID))
        {
            m_NewUnitLabel.SetActive(true);
        }
        else
        {
            m_NewUnitLabel.SetActive(false);

        }
    }

    void HindNewUnitHint()
    {
        if (Singleton<ArmsDataMgr>.Instance.GetNewUnit.Contains(iID))
        {
            Singleton<ArmsDataMgr>.Instance.RemoveNewUnit(iID);
            m_NewUnitLabel.SetActive(false);
        }
    }

    public override void SetIcon(string name)
    {
        uiIcon.spriteName = name;
    }
}
