/*
 * Shows a guide popup of what the player can do next, split into barracks, hero and equipment tabs
 * whose buttons refill the lists from GameGuideSystemMgr. The barracks and hero tabs share two
 * pooled rows in one grid, while the equipment tab keeps its own pool that grows to one row per
 * hero. HideInfoList hides both pools before any tab fills its rows. Initialization opens the
 * barracks rows and lights each tab's hint when that tab's manager lists are non-empty.
 */
using Logic;
using System.Collections.Generic;
using UnityEngine;

public class GameGuideSystemUI : UIBase
{
	/// <summary>
	/// Row titles passed to GameGuideItemInfo; the equipment title is appended to the hero's name.
	/// </summary>
	private const string m_BarrackUnitString = "当前可以合成的兵种";
	private const string m_BarrackUnitFeatureString = "当前可以解锁的特性";
	private const string m_UnlockHeroString = "当前可以召唤的英雄";
	private const string m_UpgradeStartHeroString = "当前可以升星的英雄";
	private const string m_UpgradeEquiString = "的装备可以升级";

	private UIButton m_CloseBtn;
	private UIButton m_MaskingBG;

	private UIButton m_BarrackGuideBtn;
	private UIButton m_EquipmentGuideBtn;
	private UIButton m_HeroGuideBtn;

	private GameObject m_InfoTemp;
	private GameObject m_EquipInfoTemp;

	/// <summary>
	/// Two rows reused by the barracks and hero tabs; they are never destroyed, only hidden.
	/// </summary>
	private List<GameObject> ltInfoTemp = new List<GameObject>();
	/// <summary>
	/// One row per hero with upgradable equipment; the pool grows as needed and surplus rows stay
	/// hidden.
	/// </summary>
	private List<GameObject> ltEquipInfoTemp = new List<GameObject>();

	private UIGrid m_EquipGride;
	private UIGrid m_Girde;
	private GameObject m_ScrollView;
	private GameObject m_EquipScrollView;
	private UILabel m_EquipNoneLabel;

	private GameObject m_BarrackGuideHint;
	private GameObject m_EquipmentGuideHint;
	private GameObject m_HeroGuideBtnHint;

	public override void FirstInit(params object[] arg)
	{
		Initialization();
	}

	public static string GetUIName_Impl()
	{
		return "TownUI/GameGuideSystemUI";
	}

	public override void Show()
	{
		// The blur is applied before the base show.
		ShowBlur();
		base.Show();
	}

	public override void Initialization()
	{
		base.Initialization();

		m_CloseBtn = FindChild<UIButton>("Close_btn");
		// The close button and the dark background both destroy the popup.
		UIEventListener.Get(m_CloseBtn.gameObject).onClick = CloseUI;
		m_CloseBtn.ButtonSound = "UISound/Close";

		m_MaskingBG = FindChild<UIButton>("BGBLACK");
		UIEventListener.Get(m_MaskingBG.gameObject).onClick = CloseUI;
		m_MaskingBG.ButtonSound = "UISound/Close";

		m_BarrackGuideBtn = FindChild<UIButton>("BarrackGuideBtn");
		UIEventListener.Get(m_BarrackGuideBtn.gameObject).onClick = ShowBarrackGuide;
		m_BarrackGuideBtn.ButtonSound = "UISound/Icon";

		m_EquipmentGuideBtn = FindChild<UIButton>("EquipmentGuideBtn");
		UIEventListener.Get(m_EquipmentGuideBtn.gameObject).onClick = ShowEquipmentGuide;
		m_EquipmentGuideBtn.ButtonSound = "UISound/Icon";

		m_HeroGuideBtn = FindChild<UIButton>("HeroGuideBtn");
		UIEventListener.Get(m_HeroGuideBtn.gameObject).onClick = ShowHeroGuideBtn;
		m_HeroGuideBtn.ButtonSound = "UISound/Icon";

		m_InfoTemp = FindChild("InfoTemp");
		// The template is hidden and clones copy that state, so each row is activated after it is
		// filled.
		m_InfoTemp.SetActive(false);
		m_Girde = FindChild<UIGrid>("ScrollViewGride");

		m_EquipInfoTemp = FindChild("EquipInfoTemp");
		m_EquipGride = FindChild<UIGrid>("EquipScrollViewGirde");

		m_ScrollView = FindChild("ScrollView");
		m_EquipScrollView = FindChild("EquipScrollView");

		m_BarrackGuideHint = FindChild("BarrackGuideHint");
		m_BarrackGuideHint.SetActive(false);
		m_EquipmentGuideHint = FindChild("EquipmentGuideHint");
		m_EquipmentGuideHint.SetActive(false);
		m_HeroGuideBtnHint = FindChild("HeroGuideBtnHint");
		m_HeroGuideBtnHint.SetActive(false);

		m_EquipNoneLabel = FindChild<UILabel>("EquipNoneLabel");
		m_EquipNoneLabel.gameObject.SetActive(false);

		// The barracks rows are filled on open; the hints start hidden and SetGuidHint turns on
		// only those with entries.
		InitBarrackGuide();
		SetGuidHint();
	}

	void CloseUI(GameObject go)
	{
		UISystem.DestroyUI<GameGuideSystemUI>();
	}

	void ShowBarrackGuide(GameObject go)
	{
		InitBarrackGuide();
		SetScrollViewOrEquipScrollView(true);
	}

	void ShowHeroGuideBtn(GameObject go)
	{
		InitHeroGuide();
		SetScrollViewOrEquipScrollView(true);
	}

	void ShowEquipmentGuide(GameObject go)
	{
		InitHeroEquipmentGudie();
		SetScrollViewOrEquipScrollView(false);
	}

	/// <summary>
	/// Slot 0 lists unlockable features and slot 1 unlockable units, each created on first use.
	/// </summary>
	void InitBarrackGuide()
	{
		HideInfoList();

		if (ltInfoTemp.Count==0)
		{
			ltInfoTemp.Add(Instantiate(m_InfoTemp) as GameObject);
			ltInfoTemp[0].transform.parent = m_Girde.transform;
			ltInfoTemp[0].transform.localScale = Vector3.one;
			ltInfoTemp[0].transform.localPosition = Vector3.zero;
		}
		ltInfoTemp[0].name = "BarrackInfo";
		ltInfoTemp[0].SetActive(true);
		ltInfoTemp[0].GetComponent<GameGuideItemInfo>().Initialization(Singleton<GameGuideSystemMgr>.Instance.LtCanUnlockUnitFeatures, m_BarrackUnitFeatureString, GameGuideSystemMgr.GameGuideSystemType.UnlockUnitFeatures);

		if (ltInfoTemp.Count== 1)
		{
			ltInfoTemp.Add(Instantiate(m_InfoTemp) as GameObject);
			ltInfoTemp[1].transform.parent = m_Girde.transform;
			ltInfoTemp[1].transform.localScale = Vector3.one;
			ltInfoTemp[1].transform.localPosition = Vector3.zero;
		}
		ltInfoTemp[1].name = "BarrackInfo1";
		ltInfoTemp[1].SetActive(true);
		ltInfoTemp[1].GetComponent<GameGuideItemInfo>().Initialization(Singleton<GameGuideSystemMgr>.Instance.LtCanUnlockUnit, m_BarrackUnitString, GameGuideSystemMgr.GameGuideSystemType.UnlockUnit);

		// Deactivating and reactivating the grid after Reposition makes Unity run OnDisable and
		// OnEnable on it and its active rows.
		m_Girde.Reposition();
		m_Girde.gameObject.SetActive(false);
		m_Girde.gameObject.SetActive(true);
	}

	/// <summary>
	/// Reuses the same two slots as the barracks tab, for summonable heroes and star-upgradable
	/// heroes.
	/// </summary>
	void InitHeroGuide()
	{
		HideInfoList();

		if (ltInfoTemp.Count == 0)
		{
			ltInfoTemp.Add(Instantiate(m_InfoTemp) as GameObject);
			ltInfoTemp[0].transform.parent = m_Girde.transform;
			ltInfoTemp[0].transform.localScale = Vector3.one;
			ltInfoTemp[0].transform.localPosition = Vector3.zero;
		}
		ltInfoTemp[0].name = "UnlockHeroInfo";
		ltInfoTemp[0].SetActive(true);
		ltInfoTemp[0].GetComponent<GameGuideItemInfo>().Initialization(Singleton<GameGuideSystemMgr>.Instance.LtCanUnlockHero, m_UnlockHeroString, GameGuideSystemMgr.GameGuideSystemType.UnlcokHero);

		if (ltInfoTemp.Count == 1)
		{
			ltInfoTemp.Add(Instantiate(m_InfoTemp) as GameObject);
			ltInfoTemp[1].transform.parent = m_Girde.transform;
			ltInfoTemp[1].transform.localScale = Vector3.one;
			ltInfoTemp[1].transform.localPosition = Vector3.zero;
		}
		ltInfoTemp[1].name = "UpgradeHeroStarInfo";
		ltInfoTemp[1].SetActive(true);
		ltInfoTemp[1].GetComponent<GameGuideItemInfo>().Initialization(Singleton<GameGuideSystemMgr>.Instance.LtCanUpgradeHero, m_UpgradeStartHeroString, GameGuideSystemMgr.GameGuideSystemType.UpgradeHeroStar);

		m_Girde.Reposition();
		m_Girde.gameObject.SetActive(false);
		m_Girde.gameObject.SetActive(true);
	}

	/// <summary>
	/// Each dictionary entry fills one row, its key looked up in the unit table for the title and
	/// its uint list passed on; e.g. after three heroes and then one, rows 1 and 2 stay hidden.
	/// </summary>
	void InitHeroEquipmentGudie()
	{
		HideInfoList();

		int iIndex = 0;
		foreach (KeyValuePair<int, List<uint>> pair in Singleton<GameGuideSystemMgr>.Instance.LtCanUpgradeHeroEquipment)
		{
			if (ltEquipInfoTemp.Count < (iIndex + 1))
			{
				ltEquipInfoTemp.Add(Instantiate(m_EquipInfoTemp) as GameObject);
				ltEquipInfoTemp[iIndex].transform.parent = m_EquipGride.transform;
				ltEquipInfoTemp[iIndex].transform.localScale = Vector3.one;
				ltEquipInfoTemp[iIndex].transform.localPosition = Vector3.zero;
			}

			ltEquipInfoTemp[iIndex].name = "UnlockHeroInfo";
			ltEquipInfoTemp[iIndex].SetActive(true);
			string heroName = StaticData.KUnitTableInfo.Get(pair.Key).sName + m_UpgradeEquiString;
			ltEquipInfoTemp[iIndex].GetComponent<GameGuideItemInfo>().Initialization(pair.Key, pair.Value, heroName, GameGuideSystemMgr.GameGuideSystemType.UpgradeHeroEqui);

			++iIndex;
		}

		// With no entries, the empty-list label replaces the rows.
		if (iIndex == 0)
		{
			m_EquipNoneLabel.gameObject.SetActive(true);
		}
		else
		{
			m_EquipNoneLabel.gameObject.SetActive(false);
		}

		m_EquipGride.Reposition();
		m_EquipGride.gameObject.SetActive(false);
		m_EquipGride.gameObject.SetActive(true);
	}

	/// <summary>
	/// true shows the shared list and false the equipment list; the equipment grid is repositioned
	/// once its view is active.
	/// </summary>
	void SetScrollViewOrEquipScrollView(bool bScorllView)
	{
		m_EquipScrollView.SetActive(!bScorllView);
		if(!bScorllView)
		{
			m_EquipGride.Reposition();
		}
		m_ScrollView.SetActive(bScorllView);
	}

	/// <summary>
	/// Hides both pools so a tab never shows rows left over from another.
	/// </summary>
	void HideInfoList()
	{
		for (int i = 0; i < ltInfoTemp.Count; ++i)
		{
			ltInfoTemp[i].SetActive(false);
		}

		for (int i = 0; i < ltEquipInfoTemp.Count; ++i)
		{
			ltEquipInfoTemp[i].SetActive(false);
		}
	}

	/// <summary>
	/// Hints are only ever switched on here; they were hidden in Initialization.
	/// </summary>
	private void SetGuidHint()
	{
		if (Singleton<GameGuideSystemMgr>.Instance.LtCanUnlockUnitFeatures.Count > 0 || Singleton<GameGuideSystemMgr>.Instance.LtCanUnlockUnit.Count > 0)
		{
			m_BarrackGuideHint.SetActive(true);
		}

		if (Singleton<GameGuideSystemMgr>.Instance.LtCanUnlockHero.Count > 0 || Singleton<GameGuideSystemMgr>.Instance.LtCanUpgradeHero.Count > 0)
		{
			m_HeroGuideBtnHint.SetActive(true);
		}

		if (Singleton<GameGuideSystemMgr>.Instance.LtCanUpgradeHeroEquipment.Count > 0)
		{
			m_EquipmentGuideHint.SetActive(true);
		}
	}
}
