/*
 * One icon button inside a guide row: SetID stores the id, type and icon id and picks the unit or
 * hero sprite, and a click closes the guide popup and opens the screen that matches the type.
 * SetID must run before a click, since OnClick reads the stored id and type.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Logic;

public class ItemInfoCardBtn : UIBase
{
	private int iID;
	private uint IconID;
	private UISprite m_UnitIcon;
	private UISprite m_HeroIcon;
	private GameGuideSystemMgr.GameGuideSystemType Type;

	public void SetID(int ID, GameGuideSystemMgr.GameGuideSystemType itype, uint iIconID = 0)
	{
		m_UnitIcon = FindChild<UISprite>("ItemIcon");
		m_UnitIcon.gameObject.SetActive(false);

		m_HeroIcon = FindChild<UISprite>("HeroIcon");
		m_HeroIcon.gameObject.SetActive(false);

		// An icon id of 0 falls back to ID, e.g. SetID(7, UnlockUnit) uses 7 for both the icon and
		// the navigation.
		if (iIconID == 0)
		{
			IconID = (uint)ID;
		}
		else
		{
			IconID = iIconID;
		}

		iID = ID;
		Type = itype;
		SetIcon(Type);
		
		gameObject.GetComponent<UIButton>().ButtonSound = "UISound/ClickCard";
	}

	void SetIcon(GameGuideSystemMgr.GameGuideSystemType itype)
	{
		// Equipment icons come from the equipment table and use the unit sprite; other types use
		// the unit table, with hero types drawn on the hero sprite.
		if (itype == GameGuideSystemMgr.GameGuideSystemType.UpgradeHeroEqui)
		{
			if(StaticData.KHeroEquipTableInfo.Get(IconID) != null)
			{
				ShowUnitIconOrHeroIcon(true, StaticData.KHeroEquipTableInfo.Get(IconID).acIcon);
				m_UnitIcon.MakePixelPerfect();
			}
			else
			{
				Log.Error("StaticData.KHeroEquipTableInfo.Get({0}).sIcon; is NULL" + iID);
			}
		}
		else
		{
			if (StaticData.KUnitTableInfo.Get((int)IconID) != null)
			{
				if(itype == GameGuideSystemMgr.GameGuideSystemType.UnlcokHero || itype == GameGuideSystemMgr.GameGuideSystemType.UpgradeHeroStar)
				{
					ShowUnitIconOrHeroIcon(false, StaticData.KUnitTableInfo.Get((int)IconID).sIcon);
				}
				else
				{
					ShowUnitIconOrHeroIcon(true, StaticData.KUnitTableInfo.Get((int)IconID).sIcon);
				}
			}
			else
			{
				Log.Error("StaticData.KUnitTableInfo.Get({0}).sIcon; is NULL" + IconID);
			}
		}
	}

	/// <summary>
	/// Shows exactly one of the two sprites and sets the name only on that one.
	/// </summary>
	void ShowUnitIconOrHeroIcon(bool bShow, string sName)
	{
		m_UnitIcon.gameObject.SetActive(bShow);
		m_HeroIcon.gameObject.SetActive(!bShow);

		if (bShow)
		{
			m_UnitIcon.spriteName = sName;
		}
		else
		{
			m_HeroIcon.spriteName = sName;
		}
	}

	void OnClick()
	{
		// The popup is closed before navigating; a type without a case only closes it.
		if(UISystem.IsUIExist<GameGuideSystemUI>())
		{
			UISystem.DestroyUI<GameGuideSystemUI>();
		}
		switch (Type)
		{
			case GameGuideSystemMgr.GameGuideSystemType.UnlockUnit:
				Singleton<GameGuideSystemLink>.Instance.ToBarracksToggleByID(iID);
				break;
			case GameGuideSystemMgr.GameGuideSystemType.UnlockUnitFeatures:
				Singleton<GameGuideSystemLink>.Instance.ToBarracksFromID(iID);
				break;
			case GameGuideSystemMgr.GameGuideSystemType.UnlcokHero:
				Singleton<GameGuideSystemLink>.Instance.ToHeroUI();
				break;
			case GameGuideSystemMgr.GameGuideSystemType.UpgradeHeroStar:
			case GameGuideSystemMgr.GameGuideSystemType.UpgradeHeroEqui:
				Singleton<GameGuideSystemLink>.Instance.ToHeroFromID(iID);
				break;
		}
	}
}
