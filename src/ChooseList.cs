/*
 * Shows a pop-up pick list of heroes, magics or super units, backed by a pool of ChooseSet items
 * cloned from a template. Init must run first: it finds the child widgets, builds a pool of ten
 * items under a hidden root and sends clicks on the background collider to the handler's hide
 * callback. SetShowList then fills the grid from the matching manager and sets the title. It also
 * refreshes the separate current-selection slot for heroes or magic. Item clicks reach the
 * IChooseListHandler that Init hands to the pooled items.
 */
using UnityEngine;
using Protocol;
using Logic;

public class ChooseList : MonoBehaviour
{
    /// <summary>
    /// Size of the pool Init builds; AddFreeWeekHero grows the pool by one when the free-week slot
    /// lies past its end.
    /// </summary>
    private const int MAX_COUNT = 10;
    private Enum_GoodType iShowType;

    public UISprite spBackground;
    private System.Collections.Generic.List<ChooseSet> m_GoodList = new System.Collections.Generic.List<ChooseSet>();
    private UIGrid m_Grid;
    /// <summary>
    /// Static, so all instances share one scroll view reference, and the last Init to run sets it.
    /// </summary>
    public static UIScrollView scroll;
    private GameObject m_ItemTemplate;
    private GameObject m_HideRoot;
    private ChooseSet myHero;
    private ChooseSet myMagic;
    private UIPanel m_GoodView;
    private GameObject m_CurrentPosGo;
    private UILabel m_TitleLabel;

    private IChooseListHandler m_kIChooseListHandler = null;

    public void SetChooseListHandler(IChooseListHandler kIChooseListHandler)
    {
        m_kIChooseListHandler = kIChooseListHandler;
    }

    public void Init(IChooseListHandler kIChooseListHandler)
    {
        SetChooseListHandler(kIChooseListHandler);
        m_Grid = UISystem.FindChildInGameObject<UIGrid>(this.gameObject, "GoodGrid");
        m_ItemTemplate = UISystem.FindChildInGameObject(this.gameObject, "CardTemplate");

        scroll = UISystem.FindChildInGameObject<UIScrollView>(this.gameObject, "GoodView");
        m_TitleLabel = UISystem.FindChildInGameObject<UILabel>(this.gameObject, "TitleLabel");

        // The template's button sound is set before cloning, so every clone carries it.
        if (m_ItemTemplate.GetComponent<UIButton>() != null)
        {
            m_ItemTemplate.GetComponent<UIButton>().ButtonSound = "UISound/BigButton";
        }
        m_HideRoot = UISystem.FindChildInGameObject(this.gameObject, "GoodRoot");
        m_GoodView = UISystem.FindChildInGameObject<UIPanel>(this.gameObject, "GoodView");
        myHero = UISystem.FindChildInGameObject<ChooseSet>(this.gameObject, "myHero");
        // Both current-selection slots use GoodType_Good, so clicking them only hides the list and
        // chooses nothing.
        myHero.iType = Enum_GoodType.GoodType_Good;
        myMagic = UISystem.FindChildInGameObject<ChooseSet>(this.gameObject,"MyMagic");
        myMagic.iType = Enum_GoodType.GoodType_Good;
        m_CurrentPosGo = UISystem.FindChildInGameObject(this.gameObject, "Goodbg");
        myHero.gameObject.SetActive(false);
        myMagic.gameObject.SetActive(false);

        // The pool is built only once; later Init calls reuse the existing items.
        if (m_GoodList.Count < 1)
        {
            for (int i = 0; i < MAX_COUNT; ++i)
            {
                GameObject dupNode = (GameObject)Instantiate(m_ItemTemplate);
                dupNode.transform.parent = m_HideRoot.transform;
                dupNode.transform.localScale = new Vector3(1, 1, 1);
                ChooseSet type = dupNode.GetComponent<ChooseSet>();
                if (type == null)
                {
                    Log.Error("怎么会缺少ChooseSet脚本");
                }
                type.SetChooseListHandler(m_kIChooseListHandler);
                m_GoodList.Add(type);
            }
        }

        GameObject colliderGameObject = UISystem.FindChildInGameObject(this.gameObject, "collider");
        UIEventListener.Get(colliderGameObject).onClick = OnHideList;
        
        // The template also moves under the hidden root, and deactivating that root keeps the
        // whole pool hidden until items are added to the grid.
        m_ItemTemplate.transform.parent = m_HideRoot.transform;
        m_HideRoot.SetActive(false);

        scroll.ResetPosition();
    }

    private void OnHideList(GameObject go)
    {
        if (m_kIChooseListHandler != null)
        {
            m_kIChooseListHandler.OnHideChooseList();
        }
    }
    
    private void SetTitleLabel(string s)
    {
        if (m_TitleLabel != null)
        {
            m_TitleLabel.text = s;
        }
    }

    public void SetChooseListPos(Vector3 Pos)
    {
        m_CurrentPosGo.transform.localPosition = Pos;
    }

    public void SetShowList(Enum_GoodType iType)
    {
        iShowType = iType;
        // Super units set no title, so the label keeps its previous text.
        if (iType == Enum_GoodType.GoodType_Hero)
        {
            ShowListHero();
            SetTitleLabel("选择英雄");
        }
        else if (iType == Enum_GoodType.GoodType_Skill)
        {
            ShowListSkill();
            SetTitleLabel("选择魔法");
        }
        else if (iType == Enum_GoodType.GoodType_Super)
        {
            ShowListSuper();
        }

        // InitMyGood runs after the list is filled and reads the iShowType set above.
        InitMyGood();
    }

    private void SetGoodVisible(bool bShow)
    {
        myHero.gameObject.SetActive(bShow);
        // Shows exactly one of the two current-selection slots: true shows the hero slot and false
        // shows the magic slot.
        myMagic.gameObject.SetActive(!bShow);
    }

    private void InitMyGood()
    {
        // Resets the scroll panel to its origin each time the list is shown, before the current
        // slot is updated.
        m_GoodView.transform.localPosition = Vector3.zero;
        m_GoodView.clipOffset = new Vector2(0, 0);
        SpringPanel.Begin(m_GoodView.gameObject, Vector3.zero, 50.0f);
        
        if (iShowType == Enum_GoodType.GoodType_Hero)
        {
            SetGoodVisible(true);

            // In balanced PvP the hero stored for that mode is shown. If reading that id or its
            // unit entry throws, the current hero's id becomes the PvP hero and its icon is shown
            // instead.
            if (Singleton<PVPMatchUIDataMgr>.Instance.IsArmsBalPVP)
            {
                uint BalPvpHeroID;
                try
                {
                    BalPvpHeroID = Singleton<PVPMatchUIDataMgr>.Instance.BalPvpHeroID;
                    myHero.spIcon.spriteName = StaticData.KUnitTableInfo.Get((int)BalPvpHeroID).sIcon;
                }
                catch
                {
                    Singleton<PVPMatchUIDataMgr>.Instance.BalPvpHeroID = Singleton<GameUIDataMgr>.Instance.HeroInfo.HeroID;
                    myHero.spIcon.spriteName = StaticData.KUnitTableInfo.Get((int)Singleton<PVPMatchUIDataMgr>.Instance.BalPvpHeroID).sIcon;
                }
            }
            else if (Singleton<GameUIDataMgr>.Instance.HeroInfo.HeroID != 0)
            {
                // A nonzero HeroID is the current hero; if the unit table lacks it, the method
                // returns without setting an icon.
                if (StaticData.KUnitTableInfo.Get((int)Singleton<GameUIDataMgr>.Instance.HeroInfo.HeroID) == null)
                {
                    Log.Debug(Logic.BeSupport.IDIntToStr((int)Singleton<GameUIDataMgr>.Instance.HeroInfo.HeroID) + " 不在unit表！");
                    return;
                }
                myHero.spIcon.spriteName = StaticData.KUnitTableInfo.Get((int)Singleton<GameUIDataMgr>.Instance.HeroInfo.HeroID).sIcon;
            }
            else
            {
                // With no current hero, the first owned hero becomes current and its icon is
                // shown; with no hero owned or no unit entry, the icon is cleared.
                int iCount = Singleton<CharacterHeroMgr>.Instance.GetHeroCnt();
                int iHeroID = (int)Singleton<CharacterHeroMgr>.Instance.GetHeroTypeIDByIndex(0);
                if (iCount > 0 && StaticData.KUnitTableInfo.Get(iHeroID) != null)
                {
                    Singleton<GameUIDataMgr>.Instance.SetHeroTypeID((uint)StaticData.KHeroTableInfo.Get(iHeroID).iHeroID);
                    myHero.spIcon.spriteName = StaticData.KUnitTableInfo.Get(iHeroID).sIcon;
                }
                else
                {
                    myHero.spIcon.spriteName = string.Empty;
                }
            }
        }
        else if (iShowType == Enum_GoodType.GoodType_Skill)
        {
            SetGoodVisible(false);
            // A nonzero magic id is the current magic. Otherwise the first owned magic at its
            // level becomes current if its table lookup gives a uMagicID other than uint.MaxValue;
            // failing that, the icon is cleared.
            if (Singleton<GameUIDataMgr>.Instance.MagicData.uMagicID != 0)
            {
				myMagic.spIcon.spriteName = StaticData.KMagicalTableInfo.Get(Singleton<GameUIDataMgr>.Instance.MagicData.uMagicID,Singleton<GameUIDataMgr>.Instance.MagicData.iLevel).sMagicIcon;
            }
            else if((Singleton<CharacterMagicMgr>.Instance.GetMagicCnt() > 0) && StaticData.KMagicalTableInfo.Get(Singleton<CharacterMagicMgr>.Instance.GetMagicIDByIndex(0),Singleton<CharacterMagicMgr>.Instance.GetMagicLevel(0)).uMagicID != uint.MaxValue)
            {
                Singleton<GameUIDataMgr>.Instance.SetCurrentMagicData(Singleton<CharacterMagicMgr>.Instance.GetMagicDataByIndex(0));
                myMagic.spIcon.spriteName = StaticData.KMagicalTableInfo.Get(Singleton<CharacterMagicMgr>.Instance.GetMagicIDByIndex(0), Singleton<CharacterMagicMgr>.Instance.GetMagicLevel(0)).sMagicIcon;
            }
            else
            {
                myMagic.spIcon.spriteName = string.Empty;
            }
        }
    }

    private void AddFreeWeekHero()
    {
        uint id = Singleton<PVPMatchUIDataMgr>.Instance.PVPFreeWeekData.uHeroID;
        // The free hero is added only when the player does not already own it.
        if (Singleton<CharacterHeroMgr>.Instance.GetPlayerHeroByID(id) == null)
        {
            int iCnt = Singleton<CharacterHeroMgr>.Instance.GetHeroCnt();
            // The free hero goes into the pool slot just after the owned heroes, so with 3 heroes
            // it uses item 3. The pool gets one more item when that slot does not exist yet.
            if (iCnt >= m_GoodList.Count)
            {
                GameObject dupNode = (GameObject)Instantiate(m_ItemTemplate);
                dupNode.transform.parent = m_HideRoot.transform;
                dupNode.transform.localScale = new Vector3(1, 1, 1);
                ChooseSet type = dupNode.GetComponent<ChooseSet>();
                type.SetChooseListHandler(m_kIChooseListHandler);
                m_GoodList.Add(type);
            }
            // Must run after the owned heroes are added, since it takes the pool item whose index
            // equals the owned count.
            m_Grid.AddChild(m_GoodList[iCnt].transform, false);
            m_GoodList[iCnt].SetHeroWeekFree((int)id, iShowType);
        }
    }

    private void ShowListHero()
    {
        int iCnt = Singleton<CharacterHeroMgr>.Instance.GetHeroCnt();
        // The grid is cleared before filling; with no heroes the whole list is hidden and nothing
        // more is done.
        m_Grid.RemoveAllChild(m_HideRoot.transform);
        if (iCnt == 0)
        {
            this.gameObject.SetActive(false);
            return;
        }

        // Item index follows hero index, so a hero missing from the unit table leaves its pool
        // item out of the grid instead of shifting later heroes down.
        for (int i = 0; i < iCnt; i++)
        {
            int iHeroID = (int)Singleton<CharacterHeroMgr>.Instance.GetHeroTypeIDByIndex(i);
            if (StaticData.KUnitTableInfo.Get(iHeroID) == null)
            {
                Log.Debug(Logic.BeSupport.IDIntToStr(iHeroID) + " 不在unit表！");
                continue;
            }
            m_Grid.AddChild(m_GoodList[i].transform, false);
            m_GoodList[i].SetHeroItem(i, iShowType);
        }

        // Free-week heroes are offered only in balanced PvP.
        if (Singleton<PVPMatchUIDataMgr>.Instance.IsArmsBalPVP)
        {
            AddFreeWeekHero();
        }

        this.gameObject.SetActive(true);
    }

    private void ShowListSuper()
    {
        int iCnt = Singleton<SuperUnitDataMgr>.Instance.UnLockUnitTable.Count;
        m_Grid.RemoveAllChild(m_HideRoot.transform);
        if (iCnt == 0)
        {
            this.gameObject.SetActive(false);
            return;
        }

        int index = 0;
        // Null entries are skipped and use no pool item, so items stay packed together: entries A,
        // null, B fill items 0 and 1.
        foreach (var pair in Singleton<SuperUnitDataMgr>.Instance.UnLockUnitTable)
        {
            if (pair.Value != null)
            {
                m_Grid.AddChild(m_GoodList[index].transform, false);
                m_GoodList[index].SetSuperItem(pair.Value.uUintID, iShowType);
                index++;
            }
        }

        this.gameObject.SetActive(true);
    }

    private void ShowListSkill()
    {
        int iCnt = Singleton<CharacterMagicMgr>.Instance.GetMagicCnt();
        m_Grid.RemoveAllChild(m_HideRoot.transform);
        if (iCnt == 0)
        {
            this.gameObject.SetActive(false);
            return;
        }
        // Each owned magic takes the pool item with the same index.
        for (int i = 0; i < iCnt; i++)
        {
            m_Grid.AddChild(m_GoodList[i].transform,false);
            if (i < iCnt)
            {
                m_GoodList[i].SetMagicItem(i, iShowType);
            }
        }

        this.gameObject.SetActive(true);
    }
}
