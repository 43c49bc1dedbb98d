/*
 * Page for one card's feature skills. Initialization binds the three unlock-material slots and the
 * buttons. It maps each "UnitSkill<n>" child to slot number n and subscribes to the
 * "UnLockUnitFeature" message; GoOnDestroy removes that subscription. InitAllSkill picks the slots
 * that have a feature row for the card, marks each one learnt or unlearnt, and shows the
 * innate-skill panel. ShowSkillInfo records the selected slot and fills the skill panel. The
 * unlock button checks materials and gold, then only sends a request. The message handler marks
 * the stored slot learnt and plays the unlock effects.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic;

public class TechnologyUI : CardInfoPageUI
{
    public UILabel    m_SkillText;
    public UILabel    m_SkillUnlock;
    public UISprite   m_SkillIcon;
    public UILabel    m_SkillName;
    public UIButton   m_BtnSkillUnlock;
    private UnitSkillState m_state = UnitSkillState.Unit_UnLearn;
    /// <summary>
    /// Every slot component, keyed by the number parsed from its child name.
    /// </summary>
    private Dictionary<int, CardsSkillInfo> kAllCardSkills = new Dictionary<int, CardsSkillInfo>();    
    /// <summary>
    /// Subset of kAllCardSkills with a feature row for the current card. It is rebuilt by
    /// InitAllSkill.
    /// </summary>
    private Dictionary<int, CardsSkillInfo> kCurCardSkills = new Dictionary<int, CardsSkillInfo>();
    /// <summary>
    /// While false, the unlock button shows a "not enough materials" tip and sends nothing.
    /// </summary>
    private bool m_ItemIsEnough = true;
    private UILabel m_GuideLabel;
    private GameObject m_GaoDunBingGo;
    private GameObject m_DogGo;
    private GameObject m_TuTuBingGo;

    private int m_ID;
    private int m_Index;
	/// <summary>
	/// Three material slots, bound in order to "UnlockMat0" through "UnlockMat2".
	/// </summary>
	private TechnologyUI.UnlockItem[] m_UnlockItems = new TechnologyUI.UnlockItem[]	{
		new TechnologyUI.UnlockItem(),
		new TechnologyUI.UnlockItem(),
		new TechnologyUI.UnlockItem()
	};

    private GameObject m_SkillUnlockEffect;
    private GameObject m_UnlockEffect;

    private UILabel m_SelfSkillName;
    private UISprite m_SelfSkillIcon;
    private UISprite m_SelfIcon;
    private UILabel m_SelfInfoSkillName;
    private UILabel m_SelfSkillText;
    private UILabel m_UnlockNeedGoldLabel;
    private GameObject m_SelfSkillInfo;
    private GameObject m_UnLockText;
    private GameObject m_SkillInfo;

    private UIButton m_SelfSkillBtn;
    /// <summary>
    /// Gold price of the selected slot's level-1 feature row. It is 0 when that row is missing.
    /// </summary>
    private int m_UnlockNeedMoney;

    public int CurIndex { get { return m_Index; } }
     
    public override void Initialization()
    {
        base.Initialization();

		// Every "SkillInfo/ItemGrid/UnlockMat<i>" path must exist. Find returns null otherwise and
		// the GetComponent call throws.
		for (int i = 0; i < this.m_UnlockItems.Length; i++)
		{
			TechnologyUI.UnlockItem unlockItem = this.m_UnlockItems[i];
            unlockItem.itemIcon = base.transform.Find("SkillInfo/ItemGrid/UnlockMat" + i + "/Icon").GetComponent<UISprite>();
            unlockItem.itemNumLabel = base.transform.Find("SkillInfo/ItemGrid/UnlockMat" + i + "/Label_All").GetComponent<UILabel>();
            unlockItem.itemHasNumLabel = base.transform.Find("SkillInfo/ItemGrid/UnlockMat" + i + "/Label_Have").GetComponent<UILabel>();
		}

        UIEventListener.Get(m_BtnSkillUnlock.gameObject).onClick = BtnSkillUnlock_OnClick;

        m_GaoDunBingGo = UISystem.FindChildInGameObject(this.transform.parent.gameObject, "Guide_UB03");
        m_DogGo = UISystem.FindChildInGameObject(this.transform.parent.gameObject, "Guide_UB09");
        m_TuTuBingGo = UISystem.FindChildInGameObject(this.transform.parent.gameObject, "Guide_UB18");
        m_UnlockEffect = FindChild(this.transform.parent.gameObject, "UnLockEffect");
        m_GaoDunBingGo.gameObject.SetActive(false);
        m_DogGo.gameObject.SetActive(false);
        m_TuTuBingGo.gameObject.SetActive(false);
        m_UnLockText = FindChild("UnLockText");
        m_SkillUnlockEffect = FindChild("SkillUnlockEffect");
        m_SkillUnlockEffect.SetActive(false);

        m_SelfSkillName = FindChild<UILabel>("SelfSkillName");
        m_SelfSkillIcon = FindChild<UISprite > ("SelfSkillIcon"); 
        m_SelfIcon = FindChild<UISprite > ("SelfIcon");
        m_SelfInfoSkillName = FindChild<UILabel>("SelfInfoSkillName");
        m_SelfSkillText = FindChild<UILabel>("SelfSkillText");
        m_SelfSkillInfo = FindChild("SelfSkillInfo");

        m_SkillInfo = FindChild("SkillInfo");
        m_SelfSkillBtn = FindChild<UIButton>("SelfSkillBtn");
        m_UnlockNeedGoldLabel = FindChild<UILabel>("UnlockNeedGoldLabel");
        UIEventListener.Get(m_SelfSkillBtn.gameObject).onClick = SelfSkillBtnClick;

        InitSkill();

        // Each Initialization adds a listener, so GoOnDestroy must run before this object goes
        // away.
        Messenger.AddListener<int>("UnLockUnitFeature", UnLockUnitFeature);
    }

    public void GoOnDestroy()
    {
        Messenger.RemoveListener<int>("UnLockUnitFeature", UnLockUnitFeature);
    }

    public void SetSkillUnlocEffect(bool Show)
    {
        m_SkillUnlockEffect.SetActive(Show);
    }

    private void InitSkill()
    {
        GameObject TempObj = UISystem.FindChildInGameObject(this.gameObject, "UnitSkill");
        if (TempObj == null)
        {
            Log.Error("cant find UnitSkill GameObject");
            return;
        }

        for (int i = 0; i < TempObj.transform.childCount; i++)
        {
            Transform trans = TempObj.transform.GetChild(i);
            // Child names must be "UnitSkill" followed by an integer, for example "UnitSkill3"
            // maps to 3. Other names make int.Parse throw, and a repeated number makes Add throw.
            int iIndex = int.Parse(trans.name.Substring("UnitSkill".Length));
            CardsSkillInfo cs = trans.GetComponent<CardsSkillInfo>(); 
            cs.Init(this);
            kAllCardSkills.Add(iIndex, cs);
        }
    }

	public void InitAllSkill(uint CardID)
	{
        m_UnlockEffect.SetActive(false);
        m_ID = (int)CardID;
        // The card's own skills are the slots its Unit_Feature rows name; those up to its feature index are learnt.
        kCurCardSkills.Clear();
        int iFeatureIndex = Singleton<PlayerUnitDataMgr>.Instance.GetUnitFeature(CardID);
        foreach (int iIndex in kAllCardSkills.Keys)
        {
            if (StaticData.KUnitFeatureTableInfo.Get(m_ID, iIndex) != null)
            {
                kCurCardSkills[iIndex] = kAllCardSkills[iIndex];
                // With a feature index of 2, slots 1 and 2 are learnt and slot 3 and above are
                // unlearnt.
                kCurCardSkills[iIndex].SetSkillInfo(iIndex <= iFeatureIndex ? UnitSkillState.Unit_LearnSkill : UnitSkillState.Unit_UnLearn, m_ID, iIndex);
            }
        }
        SetSelfSkillInfo();
    }

    public void UnLockUnitFeature(int UnitID)
    {
        // The guide background updates on every unlock message, even one for another unit.
        ShowGuideBG();
        if (UnitID != m_ID)
        {
            return;
        }

        // Turning the effect off first makes the next activation a fresh enable, so an effect that
        // is already showing starts again.
        m_UnlockEffect.SetActive(false);
        if (m_UnlockEffect != null && !m_UnlockEffect.gameObject.activeInHierarchy)
        {
            m_UnlockEffect.SetActive(true);
        }

        UnlockUnitFeature();
    }

    /// <summary>
    /// Acts on m_Index, the slot last recorded by ShowSkillInfo. That is the slot the request was
    /// sent for, unless another slot was selected before the reply. The slot must be in
    /// kCurCardSkills, or the lookup throws.
    /// </summary>
    private void UnlockUnitFeature()
    {
        kCurCardSkills[m_Index].SetSkillInfo(UnitSkillState.Unit_LearnSkill, m_ID, m_Index, true);
        ShowSkillInfo(UnitSkillState.Unit_LearnSkill, m_ID, m_Index);
        ShowSkillUnlockEffect(m_Index);
    }


    /// <summary>
    /// The one shared effect is moved under the slot's parent, placed at the slot and scaled to
    /// one. It is then toggled so it replays there.
    /// </summary>
    private void ShowSkillUnlockEffect(int Idex)
    {
        m_SkillUnlockEffect.SetActive(false);
        m_SkillUnlockEffect.transform.parent = this.kCurCardSkills[Idex].transform.parent;
        m_SkillUnlockEffect.transform.localPosition = kCurCardSkills[Idex].transform.localPosition;
        m_SkillUnlockEffect.transform.localScale = Vector3.one;
        m_SkillUnlockEffect.SetActive(true);
    }

    public void HideGuideBg()
    {
        m_DogGo.gameObject.SetActive(false);
        m_GaoDunBingGo.gameObject.SetActive(false);
        m_TuTuBingGo.gameObject.SetActive(false);
    }

    /// <summary>
    /// Works only while the guide background shows. Three unit IDs each pick one of the guide
    /// objects, and other IDs leave all three as they are. ShowUnlockDescBg runs for every unit
    /// once the check passes.
    /// </summary>
    private void ShowGuideBG()
    {
        if (!GuideManager.Instance.IsGuideBGShow()) return;

        if(Logic.BeSupport.IDIntToStr(m_ID) == "UB06")
        {
            m_DogGo.gameObject.SetActive(true);
            m_GaoDunBingGo.gameObject.SetActive(false);
            m_TuTuBingGo.gameObject.SetActive(false);
        }
        else if(Logic.BeSupport.IDIntToStr(m_ID) == "UB07")
        {
            m_DogGo.gameObject.SetActive(true);
            m_GaoDunBingGo.gameObject.SetActive(false);
            m_TuTuBingGo.gameObject.SetActive(false);
        }
        else if(Logic.BeSupport.IDIntToStr(m_ID) == "UG34")
        {
            m_DogGo.gameObject.SetActive(false);
            m_GaoDunBingGo.gameObject.SetActive(false);
            m_TuTuBingGo.gameObject.SetActive(true);
        }
        BarrackEventMgr.ShowUnlockDescBg();
    }

    /// <summary>
    /// Fills the innate-skill panel from the born-feature config. A missing entry is logged and the
    /// panel still opens with its old text.
    /// </summary>
    void SetSelfSkillInfo()
    {
        if (StaticData.KUnitBornFeatureConfig.Get(m_ID) != null)
        {
            m_SelfSkillName.text = StaticData.KUnitBornFeatureConfig.Get(m_ID).acName;
            m_SelfSkillIcon.spriteName = StaticData.KUnitBornFeatureConfig.Get(m_ID).sFeatureIcon;
            m_SelfIcon.spriteName = StaticData.KUnitBornFeatureConfig.Get(m_ID).sFeatureIcon;
            m_SelfInfoSkillName.text = StaticData.KUnitBornFeatureConfig.Get(m_ID).acName;
            m_SelfSkillText.text = StaticData.KUnitBornFeatureConfig.Get(m_ID).acDesc;
        }
        else
        {
            Log.Error("ID :" + m_ID + " 在KUnitBornFeatureConfig不存在！！！");
        }
        ShowSelfSkillInfo(true);
    }
    void SelfSkillBtnClick(GameObject go)
    {
        ShowSelfSkillInfo(true);
    }

    /// <summary>
    /// The innate-skill panel and the skill panel never show at the same time.
    /// </summary>
    void ShowSelfSkillInfo(bool show)
    {
        m_SelfSkillInfo.SetActive(show);
        m_SkillInfo.SetActive(!show);
    }

#region Skill info

    /// <summary>
    /// Overwrites m_ID and m_Index, which the unlock request and the later unlock handler both use.
    /// </summary>
    public void ShowSkillInfo(UnitSkillState state, int iID, int index)
    {
        m_state = state;
        m_ID = iID;
        m_Index = index;

        // The slot's feature row shows in the skill panel; the unlock text, price and button only while unlearnt.
        ShowSelfSkillInfo(false);
        bool bUnLearn = state == UnitSkillState.Unit_UnLearn;
        m_UnLockText.SetActive(bUnLearn);
        m_UnlockNeedGoldLabel.gameObject.SetActive(bUnLearn);
        m_BtnSkillUnlock.gameObject.SetActive(bUnLearn);
        m_SkillUnlock.text = bUnLearn ? "尚未解锁" : "已解锁";
        // The slot's level-1 feature row supplies the price, name, text and icon. Without it the
        // price is 0 and the text stays as before.
        Table.UnitFeature kFeature = StaticData.KUnitFeatureTableInfo.Get(iID, index, 1);
        m_UnlockNeedMoney = kFeature == null ? 0 : kFeature.iNeedGold;
        m_UnlockNeedGoldLabel.text = m_UnlockNeedMoney.ToString();
        if (kFeature != null)
        {
            m_SkillName.text = kFeature.acName;
            m_SkillText.text = kFeature.acDesc;
            m_SkillIcon.spriteName = kFeature.sFeatureIcon;
        }
    }
#endregion

    /// <summary>
    /// Checks run in order: materials, then gold, where a shortfall opens the top-up dialog.
    /// Nothing changes here on success; the state updates when the "UnLockUnitFeature" message
    /// comes back.
    /// </summary>
    private void BtnSkillUnlock_OnClick(GameObject go)
    {
         if (!m_ItemIsEnough)
        {
            TextTip.Instance.ShowTextTips("升级材料不足！");
            return;
        }

        if (m_UnlockNeedMoney > Singleton<CharacterDataMgr>.Instance.GetGold())
        {
            UISystem.ShowUI<TopUpTips>();
            UISystem.GetUI<TopUpTips>().SetLabel(TopUpTipsDes.szLackGold, UISystem.GetUI<TopUpTips>().GoToSavePotUI, null, "好的", "不了");
            return;
        }
        NetSend.Instance.UnLockUnitFeature((uint)m_ID, (uint)m_Index);
    }

    private void OnShowGetWay(GameObject go)
    {
        // The last character of the clicked object's name is read as a digit. A name ending in "2"
        // opens the source list for the third material.
        int num = int.Parse(go.name.Substring(go.name.Length - 1));
        if (UISystem.IsUIExist<BarracksUI>())
        {
            UISystem.GetUI<BarracksUI>().ShowGetWay(this.m_UnlockItems[num].itemID);
        }
    }

    /// <summary>
    /// One unlock-material slot: item ID, required and owned counts, and the widgets that show
    /// them.
    /// </summary>
    private class UnlockItem
    {
        public uint itemID;
        public int itemNum;
        public int itemHasNum;
        public UISprite itemIcon;
        public UILabel itemNumLabel;
        public UILabel itemHasNumLabel;
    }
}
