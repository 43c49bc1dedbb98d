/*
 * Fills a hero detail panel from the static tables for the hero held in HeroSystemUI.HeroData. It
 * shows the level and name, description, HP and attack totals, speed and attack-rate words, and
 * the skill name, description and icon. Init must run first: it adds a light under m_ModelLink,
 * hides the "Com_loding" child, creates the hidden hero effect and subscribes to
 * "UpdateHeroSystemUI". That message refreshes the panel and then shows the effect, while OpenHero
 * refreshes without it. OnDestroy releases the model through LoadModelMgr and unsubscribes.
 */
using UnityEngine;
using DG.Tweening;
using Logic;

public class HeroDescription : MonoBehaviour
{
	/// <summary>
	/// Model that SetModelState toggles and SetModelVisible resets to the stand action; both skip
	/// it when null.
	/// </summary>
	private GameObject m_CurModelGo;
    public RotationModel m_RotationModel = null;
    public GameObject m_LightTmp = null;
	public UILabel m_NameLabel;
	public UILabel lbDesc;
	public UILabel lbLife;
	public UILabel lbAttack;
	public UILabel lbMoveSpeed;
	public UILabel lbAttackDistance;
	public UILabel lbHeroSKillLabel;
	public UILabel lbHeroSkillName;

	public GameObject m_ModelLink;

	private GameObject m_EffectGo;
	/// <summary>
	/// Instance made once from m_HeroEffectTmp; every refresh hides it, and only UpdateEquipInfo
	/// shows it.
	/// </summary>
	private GameObject m_HeroEffect;
	public GameObject m_HeroEffectTmp;
	public UISprite[] spSkillIcon;

	public void Init()
	{
		//超清界面模型的特效灯光
		GameObject lightEffectGo = GameObject.Instantiate(m_LightTmp) as GameObject;
		if(lightEffectGo != null)
		{
			lightEffectGo.transform.parent = m_ModelLink.transform;
			lightEffectGo.transform.localScale = Vector3.one;
			lightEffectGo.transform.localPosition = Vector3.zero;
		}
		// The found child is used at once, so the panel must contain a "Com_loding" child.
		m_EffectGo = UISystem.FindChildInGameObject(this.gameObject,"Com_loding");
		m_EffectGo.gameObject.SetActive(false);

		// Checking m_HeroEffect first keeps a second Init call from creating another instance.
		if(m_HeroEffect == null && m_HeroEffectTmp != null)
		{
			m_HeroEffect = GameObject.Instantiate(m_HeroEffectTmp) as GameObject;
			m_HeroEffect.transform.parent = m_RotationModel.transform.parent;
			m_HeroEffect.transform.localScale = Vector3.one;
			m_HeroEffect.transform.localPosition = new Vector3 (-270,0,0);
		}
		if(m_HeroEffect != null)
		{
			m_HeroEffect.gameObject.SetActive(false);
		}
		Messenger.AddListener("UpdateHeroSystemUI", UpdateEquipInfo);
	}
	
	//设置模型是否可见
	public void SetModelVisible(bool bShow)
	{
		if(null != m_ModelLink)
		{
			m_ModelLink.SetActive(bShow);

			// Once the model link is toggled, the current model is set back to its stand action.
			if(m_CurModelGo != null)
			{
				m_CurModelGo.GetComponent<AnimationControl>().PlayAction(UnitActionType.Stand,true);
			}
		}
	}

	//显示卡片主动技能
	public void ShowCardSkillDes()
	{
		int skillID = Logic.StaticData.KUnitTableInfo.Get((int)HeroSystemUI.HeroData.HeroID).iSkillTypeID;
		lbHeroSKillLabel.text = Logic.StaticData.KSkillTableInfo.Get(skillID).sSkillDesc;
		// "[-]" is NGUI label markup that closes a colour run; "(主动)" marks the skill as active.
		lbHeroSkillName.text = Logic.StaticData.KSkillTableInfo.Get(skillID).sSkillName + "(主动)[-]";
	}

	private void UpdateHeroState()
	{
		// Only re-shows a hidden model and never hides one.
		if (m_CurModelGo != null && m_CurModelGo.activeSelf == false)
		{
			SetModelState(true);
		}
	}

	//显示卡片3d模型
	public void ShowModel()
	{
		SingletonBehaviourGO<LoadModelMgr>.Instance.ShowModel(UISystem.GetUI<HeroSystemUI>().gameObject, 
            (int)HeroSystemUI.HeroData.HeroID,
            LoadModelMgr.LoadModelUIType.HeroUI, true);
	}

	//打开2D界面
	public void OpenHero()
	{
		UpdateHeroInfo();
	}

	//更新英雄信息
	public void UpdateHeroInfo()
	{
		// Hidden here so a plain refresh leaves the effect off; UpdateEquipInfo turns it on
		// afterwards.
		if (m_HeroEffect != null)
		{
			m_HeroEffect.gameObject.SetActive (false);
		}

		UpdateHeroState();
		// No separator between level and name, so level 5 gives "Lv.5" followed directly by the
		// name.
		m_NameLabel.text = "Lv."+HeroSystemUI.HeroData.Level +Logic.StaticData.KUnitTableInfo.Get((int)HeroSystemUI.HeroData.HeroID).sName;
		lbDesc.text = Logic.StaticData.KUnitTableInfo.Get((int)HeroSystemUI.HeroData.HeroID).sDesc;
		ShowHeroAttr();

        ShowEquipInfo();
		ShowCardSkillDes();
	}

    //刷新装备技能
    private void ShowEquipInfo()
    {
        int skillID = Logic.StaticData.KUnitTableInfo.Get((int)HeroSystemUI.HeroData.HeroID).iSkillTypeID;
        // Only the first icon slot is set.
        spSkillIcon[0].spriteName = Logic.StaticData.KSkillTableInfo.Get(skillID).sSkillIcon;
    }

    //设置模型是否可见
    public void SetModelState(bool bShow)
    {
        if (m_CurModelGo != null)
        {
            m_CurModelGo.SetActive(bShow);
        }
    }

    //显示英雄的各种属性
    private void ShowHeroAttr()
    {
        //获取人物基本信息
        Table.Hero hero = StaticData.KHeroTableInfo.Get((int)HeroSystemUI.HeroData.HeroID);
        Table.Unit unit = StaticData.KUnitTableInfo.Get((int)HeroSystemUI.HeroData.HeroID);

        //获取英雄等级信息
        Table.UnitLevel unitLevel = StaticData.KUnitLevelTableInfo.Get((int)HeroSystemUI.HeroData.HeroID, HeroSystemUI.HeroData.Level);
        // Returning here writes no labels, so values from the previous hero stay on screen.
        if (unitLevel == null)
        {
            Log.Debug("该英雄已升到最大等级");
            return;
        }

        //获取英雄星级信息
        Table.HeroRank heroRank = StaticData.KHeroRankTableInfo.Get((int)HeroSystemUI.HeroData.HeroID, HeroSystemUI.HeroData.Rank);
        if (heroRank == null)
        {
            Log.Debug("英雄星级数据出错");
            return;
        }

        int iHP = 0;
        int iAttackNum = 0;

        // Totals start at the level base, then add the rank prop and each equipped item's prop;
        // for example, HP 1000 + 200 + 50 gives 1250.
        iHP = unitLevel.iHp;
        iAttackNum = unitLevel.iAttackNum;

        Table.Prop heroRankProp = StaticData.KPropTableInfo.Get(heroRank.uPropID);
        if (heroRankProp != null)
        {
            iAttackNum += heroRankProp.iAttackNum;
            iHP += heroRankProp.iHp;
        }

        //遍历英雄4个装备位
        for (int i = 0; i < 4; i++)
        {
			// Skills needs at least four entries, and 0 marks an empty slot.
			uint skill = HeroSystemUI.HeroData.Skills[i];
			if(skill == 0)
				continue;

			// Each non-zero id needs both an equip row and a prop row, because the results are
			// dereferenced without a check.
			uint equipPropID = StaticData.KHeroEquipTableInfo.Get(skill).uPropID;


			Table.Prop prop = StaticData.KPropTableInfo.Get(equipPropID);
			iHP += prop.iHp;
			iAttackNum += prop.iAttackNum;
        }


        lbLife.text = iHP.ToString();
        lbAttack.text = iAttackNum.ToString();

		int iMoveSpeed =  unit.iMoveSpeed;
		// Buckets: up to 350 is slow, 351–399 medium, 400 or more fast; 380 gives "中".
		if(iMoveSpeed <= 350)
		{
			lbMoveSpeed.text = "慢";
		}
		else if(350< iMoveSpeed && iMoveSpeed<400)
		{
			lbMoveSpeed.text = "中";
		}
		else
		{
			lbMoveSpeed.text = "快";
		}
		
		// Attack cooldown is shown in lbAttackDistance, where a lower value means faster: up to
		// 1000 is fast, 1001–1299 medium, 1300 or more slow.
		int iAttackCD = unit.iAttackCD; 
		if(iAttackCD <= 1000)
		{
			lbAttackDistance.text = "快";
		}
		else if(1000< iAttackCD && iAttackCD<1300)
		{
			lbAttackDistance.text = "中";
		}
		else
		{
			lbAttackDistance.text = "慢";
		}

    }

	void OnDestroy()
	{
		// 销毁Model
		SingletonBehaviourGO<LoadModelMgr>.Instance.DestoryModel();
		Messenger.RemoveListener("UpdateHeroSystemUI", UpdateEquipInfo);
	}

	/// <summary>
	/// Handles "UpdateHeroSystemUI"; the effect is shown after the refresh because UpdateHeroInfo
	/// hides it first.
	/// </summary>
	private void UpdateEquipInfo()
	{
		UpdateHeroInfo();
		if(m_HeroEffect != null)
		{
			m_HeroEffect.gameObject.SetActive(true);
		}
    }
}
