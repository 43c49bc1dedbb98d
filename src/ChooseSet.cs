/*
 * One clickable entry of the pick list, reused from a pool. SetHeroItem, SetHeroWeekFree,
 * SetSuperItem or SetMagicItem loads its icon and data and sets iType. A click then dispatches on
 * iType: it records the choice in GameUIDataMgr (and in the PvP data for heroes), notifies the
 * IChooseListHandler and asks it to hide the list. Entries of type GoodType_Good only ask for
 * hiding. Because items are reused, SetHeroItem and SetMagicItem first hide the free-week label
 * that SetHeroWeekFree may have shown.
 */
using UnityEngine;

using Protocol;
using Logic;


public class ChooseSet : MonoBehaviour
{
    public UISprite spIcon;
    public Enum_GoodType iType;
    public PlayerMagicData iMagicID;
    public GameObject NewHeroHint = null;
    /// <summary>
    /// SetHeroItem replaces this object. SetHeroWeekFree changes only its HeroID, so Level and Rank
    /// keep whatever this object held before.
    /// </summary>
    private PlayerHeroData pyHeroData = new PlayerHeroData();
    private GameObject m_FreeWeekLabel = null;

    private IChooseListHandler m_kIChooseListHandler = null;
    /// <summary>
    /// Set only by SetSuperItem, and only when the unit exists in the unit table; otherwise the
    /// earlier id stays.
    /// </summary>
    private uint	m_SuperUnitID = 0;

    public void SetChooseListHandler(IChooseListHandler kIChooseListHandler)
    {
        m_kIChooseListHandler = kIChooseListHandler;
    }

    /// <summary>
    /// Reached through NGUI's OnClick message on this object; iType holds a single value, so at
    /// most one branch runs.
    /// </summary>
    void OnClick()
    {
        if (iType == Enum_GoodType.GoodType_Hero)
        {
            SetHeroChoose();
        }
        if (iType == Enum_GoodType.GoodType_Skill)
        {
            SetMagicChoose();
        }
        if (iType == Enum_GoodType.GoodType_Good)
        {
            HideWnd();
        }
        if (iType == Enum_GoodType.GoodType_Super)
        {
            SetSuperChoose();
        }
    }

    void HideWnd()
    {
        if (m_kIChooseListHandler != null)
        {
            m_kIChooseListHandler.OnHideChooseSet();
        }
    }

    /// <summary>
    /// 选择英雄之后，对其进行一个处理
    /// </summary>
    void SetHeroChoose()
    {
        if (Singleton<PVPMatchUIDataMgr>.Instance.IsArmsBalPVP)
        {
            // The PvP hero is recorded even for a free-week hero the player does not own, while
            // the general hero info is set only for owned heroes.
            Singleton<PVPMatchUIDataMgr>.Instance.BalPvpHeroID = pyHeroData.HeroID;
        }
        
        if(Singleton<CharacterHeroMgr>.Instance.GetPlayerHeroByID(pyHeroData.HeroID) != null)
            Singleton<GameUIDataMgr>.Instance.SetHeroInfo(pyHeroData);

        if (m_kIChooseListHandler != null) 
        {
            // The handler receives id, level and rank from pyHeroData as it stands.
            m_kIChooseListHandler.OnSetHeroChoose(pyHeroData.HeroID, pyHeroData.Level, pyHeroData.Rank);
        }

        // The hero choice is saved after the state above is updated.
        Singleton<PersistenceDataMgr>.Instance.WriteUserData(WriteDateType.WDT_Hero);

        //如果是新解锁出来的英雄的话。
        if (Singleton<CharacterHeroMgr>.Instance.GetNewHero.Contains((int)pyHeroData.HeroID))
        {
            // Picking a newly unlocked hero clears its new flag and hides its hint.
            Singleton<CharacterHeroMgr>.Instance.RemoveNewHero((int)pyHeroData.HeroID);
            NewHeroHint.SetActive(false);
        }

        // The list hides after every hero choice, whether or not the hero is owned.
        HideWnd();
    }

    //是否选中了超级兵
    void SetSuperChoose()
    {
        // The super unit is looked up again by id at click time; if the manager no longer has it,
        // only a debug line is logged and the list still hides.
        SuperUnitData SuperData = Singleton<SuperUnitDataMgr>.Instance.GetSuperDataByID(m_SuperUnitID);
        if (SuperData != null)
        {
            Singleton<GameUIDataMgr>.Instance.SetCurrentSuperData(SuperData);
            if (m_kIChooseListHandler != null)
            {
                m_kIChooseListHandler.OnSetSuperUnit(SuperData.uUintID);
            }
        }
        else
        {
            Log.Debug("cant find " + Logic.BeSupport.IDIntToStr((int)m_SuperUnitID) + "in 解锁超级兵");
        }

        HideWnd();
    }

    //是否选中了魔法
    void SetMagicChoose()
    {

        // iMagicID holds the whole magic data, so id and level reach the handler together.
        Singleton<GameUIDataMgr>.Instance.SetCurrentMagicData(iMagicID);
        if (m_kIChooseListHandler != null)
        {
            m_kIChooseListHandler.OnSetMagicChoose(iMagicID.uMagicID, iMagicID.iLevel);
        }

        HideWnd();
    }


    public void SetHeroWeekFree(int uIDType, Enum_GoodType iShowType)
    {
        // Shows the free-week label that SetHeroItem and SetMagicItem hide when the item is
        // reused.
        m_FreeWeekLabel = UISystem.FindChild(this.gameObject, "FreeWeekLabel").gameObject;
        m_FreeWeekLabel.SetActive(true);
        
        spIcon.spriteName = Logic.StaticData.KUnitTableInfo.Get(uIDType).sIcon;
        spIcon.MakePixelPerfect();
        // Hero icons use a 0.7 scale with a small upward offset, while super and magic icons use
        // 1.1 at the origin.
        spIcon.transform.localScale = new Vector3(0.7f,0.7f,1);
        spIcon.transform.localPosition = new Vector3(-1,22,0);
        pyHeroData.HeroID = (uint)uIDType;
        iType = iShowType;

        this.gameObject.GetComponent<UIButton>().ButtonSound = "UISound/BigButton";
    }
    
    public void SetHeroItem(int index, Enum_GoodType iShowType)
    {
        // The label is hidden first, because this item may have held the free-week hero last time.
        var temp = UISystem.FindChild(this.gameObject, "FreeWeekLabel"); 
        if (temp != null)
        {
            temp.gameObject.SetActive(false);
        }
        uint uIDType = Singleton<CharacterHeroMgr>.Instance.GetHeroTypeIDByIndex(index);

        spIcon.spriteName = Logic.StaticData.KUnitTableInfo.Get((int)uIDType).sIcon;
        spIcon.MakePixelPerfect();
        spIcon.transform.localScale = new Vector3(0.7f, 0.7f, 1);
        spIcon.transform.localPosition = new Vector3(-1, 22, 0);
        pyHeroData = Singleton<CharacterHeroMgr>.Instance.GetHeroDataByIndex(index);
        iType = iShowType;

        this.gameObject.GetComponent<UIButton>().ButtonSound = "UISound/BigButton";

        if (Singleton<CharacterHeroMgr>.Instance.GetNewHero.Contains((int)uIDType))
        {
            NewHeroHint.SetActive(true);
        }
        else
        {
            NewHeroHint.SetActive(false);
        }

        // Outside balanced PvP the label stays hidden; inside it, an owned hero that is also this
        // week's free hero shows the label.
        if (!Singleton<PVPMatchUIDataMgr>.Instance.IsArmsBalPVP)
        {
            return;
        }
        //如果是微竞技的话则秀出来该英雄的数据
        if (uIDType == Singleton<PVPMatchUIDataMgr>.Instance.PVPFreeWeekData.uHeroID && temp != null)
        {
            temp.gameObject.SetActive(true);
        }
        return;
    }

    public void SetSuperItem(uint id, Enum_GoodType iShowType)
    {
        Table.Unit temp = StaticData.KUnitTableInfo.Get((int)id);
        if (temp != null)
        {
            m_SuperUnitID = id;
            spIcon.spriteName = temp.sIcon;
            spIcon.MakePixelPerfect();
            spIcon.transform.localScale = new Vector3(1.1f, 1.1f, 1);
            spIcon.transform.localPosition = new Vector3(0, 0, 0);
            iType = iShowType;

            this.gameObject.GetComponent<UIButton>().ButtonSound = "UISound/BigButton";
        }
        // Super units never show the new-hero hint, even when the unit lookup fails.
        NewHeroHint.SetActive(false);
        return;
    }

    public void SetMagicItem(int index, Enum_GoodType iShowType)
    {
        var temp = UISystem.FindChild(this.gameObject, "FreeWeekLabel");
        if (temp != null)
        {
            temp.gameObject.SetActive(false);
        }

        // Stores the magic data at this index, which SetMagicChoose later records and passes on.
        iMagicID = Singleton<CharacterMagicMgr>.Instance.GetMagicDataByIndex(index);

       spIcon.spriteName = StaticData.KMagicalTableInfo.Get(iMagicID.uMagicID,iMagicID.iLevel).sMagicIcon;
       spIcon.MakePixelPerfect();
       spIcon.transform.localScale = new Vector3(1.1f, 1.1f, 1);
       spIcon.transform.localPosition = new Vector3(0, 0, 0);
       iType = iShowType;

       this.gameObject.GetComponent<UIButton>().ButtonSound = "UISound/BigButton";
       NewHeroHint.SetActive(false);
    }
}
