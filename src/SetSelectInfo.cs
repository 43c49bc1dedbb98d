/*
 * Sets up a selection panel for hero, magic and troop cards. Initialization must run first: it
 * finds every child widget, wires the click handlers, creates five hidden card slots and
 * initializes the shared ChooseList. It then fills the troop cards and the current hero and magic
 * icons. The hero and skill buttons share that one ChooseList, and two flags record which list it
 * is showing. Clicking the same button again hides the list, while clicking the other button
 * switches its content. The barracks and magic-label clicks open other UIs and destroy
 * BuddySystemUI along the way.
 */
using System.Collections.Generic;
using Logic;
using UnityEngine;

/// <summary> 
/// UI选择信息管理器
/// </summary>
public class SetSelectInfo : MonoBehaviour
{
    #region 变量
    private ChooseList kChooseList;
    private UISprite spHeroIntoIcon;
    private UISprite spSkillBtn;
    private List<UISprite> spSelectCard = new List<UISprite>();
    private UIButton m_HeroButton;
    private UIButton m_MagicButton;
    private UIButton m_MagicLabel;
    private UISprite m_spBarracks;
    private UIButton m_Barrack;
    /// <summary>
    /// At most one of these two flags is true after a Show call, and HideGoodWnd clears both, so
    /// they tell which list content the shared ChooseList holds.
    /// </summary>
    private bool bShowMagicList = false;
    private bool bShowHeroList = false;
    #endregion
    /// <summary>
    /// Kept only so that ShowArmsInto can hand it to ArmsIntoUIData.
    /// </summary>
    private IChooseListHandler m_kIChooseListHandler = null;

    /// <summary>
    /// 初始化，查找各个引用
    /// </summary>
    public void Initialization(IChooseListHandler kIChooseListHandler)
    {
        m_kIChooseListHandler = kIChooseListHandler;

        m_Barrack = UISystem.FindChildInGameObject<UIButton>(gameObject, "BarrackIcon");
        UIEventListener.Get(m_Barrack.gameObject).onClick = ShowArmsInto;
        // The same "BarrackIcon" child is looked up twice, once as a button for the click and once
        // as a sprite for the icon that SetSelectCardShow changes.
        m_spBarracks = UISystem.FindChildInGameObject<UISprite>(gameObject, "BarrackIcon");
        m_HeroButton = UISystem.FindChildInGameObject<UIButton>(gameObject, "HeroIntoBtn");
        UIEventListener.Get(m_HeroButton.gameObject).onClick = ShowHeroList;
        spHeroIntoIcon = UISystem.FindChildInGameObject<UISprite>(gameObject, "HeroIntoIcon_T");
        m_MagicButton = UISystem.FindChildInGameObject<UIButton>(gameObject, "MagicBtn");
        UIEventListener.Get(m_MagicButton.gameObject).onClick = ShowSkillList;
        m_MagicLabel = UISystem.FindChildInGameObject<UIButton>(gameObject, "MagicLabel");
        UIEventListener.Get(m_MagicLabel.gameObject).onClick = ShowMagicInto;
        // Stays hidden unless InitHeroMaigc finds no magic to show.
        m_MagicLabel.gameObject.SetActive(false);

        spSkillBtn = UISystem.FindChildInGameObject<UISprite>(gameObject, "MagicIcon");

        // Exactly five slots are created and hidden; SetSelectCardShow later fills them and
        // reveals them by index.
        for (int i = 0; i < 5; i++)
        {
            UISprite kSp = UISystem.FindChildInGameObject<UISprite>(gameObject, "card" + i);
            spSelectCard.Add(kSp);
            spSelectCard[i].gameObject.SetActive(false);
        }

        kChooseList = UISystem.FindChildInGameObject<ChooseList>(gameObject, "GoodChooseList");
        // The list is initialized with BuddySystemChooseListHandler.Instance, not with the handler
        // passed to this method.
        kChooseList.Init(BuddySystemChooseListHandler.Instance);
        kChooseList.gameObject.SetActive(false);

        // Must come after the card loop, because it indexes spSelectCard.
        SetSelectCardShow();

        InitHeroMaigc();
    }

    /// <summary>
    /// 打开MagicPageUI界面
    /// </summary>
    /// <param name="go">引用对象</param>
    private void ShowMagicInto(GameObject go)
    {
        // With no magic owned, BuddySystemUI is destroyed before MagicPageUI opens. Otherwise
        // TownUI.SwithPVP is called with the clicked object first.
        if (Singleton<CharacterMagicMgr>.Instance.GetMagicCnt() == 0)
        {
            UISystem.DestroyUI<BuddySystemUI>();
            UISystem.ShowUI<MagicPageUI>();

            return;
        }

        UISystem.GetUI<TownUI>().SwithPVP(go);
        UISystem.ShowUI<MagicPageUI>();
    }

    /// <summary>
    /// 显示英雄选择列表
    /// </summary>
    /// <param name="go"></param>
    private void ShowHeroList(GameObject go)
    {
        // On the first hero click the flag is false, so the list opens. A second click finds the
        // hero flag set and the magic flag clear, so it hides. If the skill list is open, the
        // click switches the content to heroes instead. A null go skips the scale reset.
        if (!bShowHeroList || true == bShowMagicList)
        {
            if (go != null)
            {

                kChooseList.transform.localScale = Vector3.one;
            }
            kChooseList.SetShowList(Enum_GoodType.GoodType_Hero);
            bShowHeroList = true;
            bShowMagicList = false;
        }
        else
        {
            HideGoodWnd();
        }
    }

    /// <summary>
    /// 显示技能选择列表
    /// </summary>
    /// <param name="go"></param>
    private void ShowSkillList(GameObject go)
    {
        // Mirrors ShowHeroList: it opens the list, switches it from heroes to skills, or hides it
        // on a repeat click.
        if (!bShowMagicList || true == bShowHeroList)
        {
            if (go != null)
            {
                kChooseList.transform.localScale = Vector3.one;
            }
            kChooseList.SetShowList(Enum_GoodType.GoodType_Skill);
            bShowMagicList = true;
            bShowHeroList = false;
        }
        else
        {
            HideGoodWnd();
        }
    }

    /// <summary>
    /// 初始化当前选择的魔法和英雄物品
    /// </summary>
    private void InitHeroMaigc()
    {
        // A stored nonzero hero ID must exist in the unit table. If it is missing, the method logs
        // and returns early, which also skips the whole magic setup below.
        if (0 != Singleton<GameUIDataMgr>.Instance.HeroInfo.HeroID)
        {
            if (null == StaticData.KUnitTableInfo.Get((int)Singleton<GameUIDataMgr>.Instance.HeroInfo.HeroID))
            {
                Log.Debug(BeSupport.IDIntToStr((int)Singleton<GameUIDataMgr>.Instance.HeroInfo.HeroID) + " 不在unit表！");
                return;
            }
            else
            {
                spHeroIntoIcon.spriteName = StaticData.KUnitTableInfo.Get((int)Singleton<GameUIDataMgr>.Instance.HeroInfo.HeroID).sIcon;
            }
        }
        else if ((Singleton<CharacterHeroMgr>.Instance.GetHeroCnt() > 0) && (null != StaticData.KUnitTableInfo.Get((int)Singleton<CharacterHeroMgr>.Instance.GetHeroDataByIndex(0).HeroID)))
        {
            // With no stored hero, the first owned hero becomes current. Its ID is taken from the
            // hero table's iHeroID, while its icon comes from the unit table.
            Singleton<GameUIDataMgr>.Instance.HeroInfo.HeroID = (uint)StaticData.KHeroTableInfo.Get((int)Singleton<CharacterHeroMgr>.Instance.GetHeroDataByIndex(0).HeroID).iHeroID;
            spHeroIntoIcon.spriteName = StaticData.KUnitTableInfo.Get((int)Singleton<CharacterHeroMgr>.Instance.GetHeroDataByIndex(0).HeroID).sIcon;
        }
        else
        {
            spHeroIntoIcon.spriteName = string.Empty;
        }

        if (0 != Singleton<GameUIDataMgr>.Instance.MagicData.uMagicID)
        {
            // A stored magic that is still unlocked gets its icon looked up by ID and level. A
            // locked one has both the current and previous magic IDs reset to 0, and the icon is
            // left as it was.
            if (Singleton<CharacterMagicMgr>.Instance.IsMagicUnLock(Singleton<GameUIDataMgr>.Instance.MagicData.uMagicID))
            {
                SetSkillIcon(StaticData.KMagicalTableInfo.Get(Singleton<GameUIDataMgr>.Instance.MagicData.uMagicID, Singleton<GameUIDataMgr>.Instance.MagicData.iLevel).sMagicIcon);
            }
            else
            {
                Singleton<GameUIDataMgr>.Instance.SetCurrentMagicID(0);
                Singleton<GameUIDataMgr>.Instance.SetPreMagicID(0);
            }
        }
        else if ((Singleton<CharacterMagicMgr>.Instance.GetMagicCnt() > 0) && (0 != Singleton<CharacterMagicMgr>.Instance.GetMagicDataByIndex(0).uMagicID))
        {
            Singleton<GameUIDataMgr>.Instance.SetCurrentMagicData(Singleton<CharacterMagicMgr>.Instance.GetMagicDataByIndex(0));
            SetSkillIcon(StaticData.KMagicalTableInfo.Get(Singleton<GameUIDataMgr>.Instance.MagicData.uMagicID, Singleton<GameUIDataMgr>.Instance.MagicData.iLevel).sMagicIcon);
        }
        else
        {
            // Reached when no magic is stored and none is owned with a nonzero ID; the label is
            // revealed and the icon is cleared.
            m_MagicLabel.gameObject.SetActive(true);
            SetSkillIcon(string.Empty);
        }
    }

    /// <summary>
    /// 隐藏物品列表
    /// </summary>
    public void HideGoodWnd()
    {
        // Clearing both flags makes the next click on either button open the list again.
        bShowMagicList = false;
        bShowHeroList = false;

        kChooseList.gameObject.SetActive(false);
    }

    /// <summary>
    /// 设置英雄按钮上的显示图片
    /// </summary>
    /// <param name="name">图片名称</param>
    public void SetHeroIntoIcon(string name)
    {
        if (spHeroIntoIcon != null)
        {
            spHeroIntoIcon.spriteName = name;
        }
    }

    /// <summary>
    /// 设置技能按钮上的显示图片
    /// </summary>
    /// <param name="name">图片名称</param>
    public void SetSkillIcon(string name)
    {
        if (spSkillBtn != null)
        {
            spSkillBtn.spriteName = name;
        }
    }

    /// <summary>
    /// 隐藏选择武器列表，显示武器选择ui
    /// </summary>
    /// <param name="go">引用对象</param>
    private void ShowArmsInto(GameObject go)
    {
        // First opens ArmsIntoUI, then calls SwithPVP only while a PVPMatchUI exists. Next it
        // destroys BuddySystemUI, and last it passes the stored handler to ArmsIntoUIData.
        UISystem.ShowUI<ArmsIntoUI>();

        if (UISystem.IsUIExist<PVPMatchUI>())
        {
            UISystem.GetUI<TownUI>().SwithPVP(go);
        }

        UISystem.DestroyUI<BuddySystemUI>();

        ArmsIntoUIData.Instance.SetChooseListHandler(m_kIChooseListHandler);
    }

    /// <summary>
    /// 设置兵种牌显示
    /// </summary>
    private void SetSelectCardShow()
    {
        if (m_spBarracks != null)
        {
            if (Singleton<ArmsDataMgr>.Instance.SelectArmsList.Count > 0)
            {
                // The barracks icon follows the unit type of the first selected troop: types 1, 2
                // and 3 each set a normal and a pressed sprite pair, and any other type leaves the
                // icon unchanged.
                switch (Logic.StaticData.KUnitTableInfo.Get(Singleton<ArmsDataMgr>.Instance.SelectArmsList[0]).iUnitType)
                {
                    case 1:
                        m_spBarracks.spriteName = "button_shouhu_n";
                        m_spBarracks.GetComponent<UIButton>().normalSprite = "button_shouhu_n";
                        m_spBarracks.GetComponent<UIButton>().pressedSprite = "button_shouhu_h";
                        break;
                    case 2:
                        m_spBarracks.spriteName = "button_jinwei_n";
                        m_spBarracks.GetComponent<UIButton>().normalSprite = "button_jinwei_n";
                        m_spBarracks.GetComponent<UIButton>().pressedSprite = "button_jinwei_h";
                        break;
                    case 3:
                        m_spBarracks.spriteName = "button_yiwang_n";
                        m_spBarracks.GetComponent<UIButton>().normalSprite = "button_yiwang_n";
                        m_spBarracks.GetComponent<UIButton>().pressedSprite = "button_yiwang_h";
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // With no troops selected, only the sprite name is reset; the button's normal and
                // pressed sprites are left as they were.
                m_spBarracks.spriteName = "button_shouhu_n";
            }
        }

        // NeedCardNum is recomputed before the comparison. If more troops are selected than it
        // allows, no slot is touched and all stay hidden.
        Singleton<ArmsDataMgr>.Instance.SetNeedCardNum();
        if (Singleton<ArmsDataMgr>.Instance.SelectArmsList.Count <= Singleton<ArmsDataMgr>.Instance.NeedCardNum)
        {
            for (int i = 0; i < Singleton<ArmsDataMgr>.Instance.SelectArmsList.Count; i++)
            {
                spSelectCard[i].spriteName = Logic.StaticData.KUnitTableInfo.Get(Singleton<ArmsDataMgr>.Instance.SelectArmsList[i]).sIcon;
                spSelectCard[i].gameObject.SetActive(true);
            }
            // Slots from the selected count up to NeedCardNum are shown blank. With 2 selected and
            // NeedCardNum 4, slots 0 and 1 get unit icons, slots 2 and 3 are shown empty, and slot
            // 4 stays hidden.
            for (int i = Singleton<ArmsDataMgr>.Instance.SelectArmsList.Count; i < Singleton<ArmsDataMgr>.Instance.NeedCardNum; i++)
            {
                spSelectCard[i].spriteName = string.Empty;
                spSelectCard[i].gameObject.SetActive(true);
            }
        }
    }
}
