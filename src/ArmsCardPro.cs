/*
 * Drives one unit card in the battle hand: SetCardInfo fills or empties the slot from the current
 * player's card list and flips the card face up or down, LateUpdate decides every frame whether
 * the card may be played, and OnClickCard sends a create-unit request once every gate passes. Init
 * must run before SetCardInfo, because the flip coroutine uses the eye icon found there and
 * SetPopulation reads the card at m_Index rather than the index passed in. m_bCanCreateUnit is
 * shared by the flip coroutine, LateUpdate, SetBtnState and the press and click handlers, and
 * while it is false every state request ends as Disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Logic;
using static Logic.BeMain;

public class ArmsCardPro : MonoBehaviour
{
	public UILabel m_NumLabel;
	public UISprite m_SpIcon;
	public UILabel m_GoldLabel;
	public UILabel m_PopulationLabel;
	/// <summary>
	/// Population cost of the current card; 0 skips every population check in LateUpdate and
	/// OnClickCard.
	/// </summary>
	private int m_NeedPopulation;
	/// <summary>
	/// Gold cost shown on the label, or -1 for an empty slot, which makes SetGoldText blank the
	/// label.
	/// </summary>
	private int m_NeedMoney;

	/// <summary>
	/// -1 marks an empty slot, and OnClickCard ignores clicks while it holds.
	/// </summary>
	private int m_UnitID = -1;
	private bool m_bCardExsit;
	/// <summary>
	/// Cleared during the flip wait and before the start-wait time ends; while false, presses and
	/// clicks do nothing and SetBtnState forces Disabled.
	/// </summary>
	private bool m_bCanCreateUnit = true;
	private TweenRotation m_Shake;
	private GameObject m_EyeIcon;

	/// <summary>
	/// Slot in KLogicMain.KCurPlayerCard; it is sent with the create request and used to refresh
	/// the cost and population.
	/// </summary>
	private int m_Index;

	/// <summary>
	/// Highlight shown only while the card is playable; SetBtnState and SetCardState switch it
	/// together with the icon tint.
	/// </summary>
	public GameObject CanClickEff;
	private bool bHasLearn;


	private void Awake()
	{
		AudioUIPlay audio = gameObject.AddComponent<AudioUIPlay>();
		audio.AddClip("UISound/ClickCard");

		m_Shake = gameObject.GetComponent<TweenRotation>();
		SetNumText("0");
	}

	/// <summary>
	/// Waits one second, then rotates the card face up (z 0) or face down (z 180, with the eye icon
	/// shown); unit creation is blocked during the wait.
	/// </summary>
	IEnumerator Tween(bool bshow)
	{
		m_bCanCreateUnit = false;
		yield return new WaitForSeconds(1.0f);
		if (bshow)
		{
			m_Shake.style = UITweener.Style.Once;
			m_Shake.to = new Vector3(0, 0, 0);
			m_Shake.PlayForward();
			m_Shake.AddOnFinished(IconTween);

			m_SpIcon.gameObject.SetActive(true);
			m_NumLabel.gameObject.SetActive(true);
			m_GoldLabel.gameObject.SetActive(true);
			m_EyeIcon.SetActive(false);
			//新手引导数据接口
			GuideEventMgr.ShowUnitFinger();
		}
		else
		{
			m_Shake.style = UITweener.Style.Once;
			m_Shake.to = new Vector3(0, 0, 180);
			m_Shake.PlayForward();
			m_EyeIcon.SetActive(true);
		}
		m_bCanCreateUnit = true;
	}
    
	/// <summary>
	/// Runs when the face-up flip finishes; the TweenPosition on the icon is optional.
	/// </summary>
	void IconTween()
	{
		m_SpIcon.gameObject.SetActive(true);
		if(m_SpIcon.GetComponent<TweenPosition>() != null)
		{
			m_SpIcon.GetComponent<TweenPosition>().PlayForward();
		}
	}
    
	public void SetCardInfo(int iIndex, bool bShow)
	{
		// Coroutines can't start on an inactive object, so a hidden card gets no flip and is
		// simply shown by ShowCard below.
		bool bFlip = gameObject.activeInHierarchy;
		if (bFlip == true)
		{
			StartCoroutine(Tween(bShow));
		}
        
		if (bShow)
		{
			m_UnitID = KLogicMain.KCurPlayerCard[iIndex].iUnitTypeID;

			ShowCard(true);
			SetCardExist(true);
			SetBtnState(UIButtonColor.State.Normal);
			SetGoldText(KLogicMain.KCurPlayerCard[iIndex].iNeedMoney);
			// Without a table row for the unit, the icon and population keep their previous
			// values.
			Table.Unit mTableUnit = StaticData.KUnitTableInfo.Get(m_UnitID);
			if (mTableUnit != null)
			{
				SetIconName(mTableUnit.sIcon);
				// With a flip, the icon stays hidden until the flip finishes and IconTween shows it.
				m_SpIcon.gameObject.SetActive(!bFlip);
				SetPopulation();
			}
		}
		else
		{
			// Empty slot: cost -1 clears the gold label and the button is disabled, but the card
			// object stays active.
			m_UnitID = -1;
			ShowCard(true);
			SetCardExist(false);
			SetBtnState(UIButtonColor.State.Disabled);
			SetGoldText(-1);
			m_SpIcon.gameObject.SetActive(false);
		}
		CanClickEff.SetActive(false);
	}
    
	public void Init(int index)
	{
		m_Index = index;
		// Tween toggles this child, so Init must come before the first flip.
		m_EyeIcon = UISystem.FindChildInGameObject(gameObject, "EyeIcon");
	}
    
	private void LateUpdate()
	{
		// Cards whose gold label is hidden skip all per-frame checks and keep their current state.
		if (!m_GoldLabel.gameObject.activeInHierarchy)
			return;

		if (Singleton<ClientMain>.Instance == null || Singleton<ClientMain>.Instance.m_mLogic == null)
			return;

		// Before the start-wait time the card is forced dark and unplayable.
		if (KLogicMain.IGameTime < KLogicMain.IStartWaitTime)
			m_bCanCreateUnit = false;
		else
			m_bCanCreateUnit = true;

		SetCardState(m_bCanCreateUnit);

		if (!m_bCanCreateUnit)
			return;

		if (FighterView.Instance.GameUIInstance == null)
		{
			Log.Debug("ArmsCardPro 32 UIComponents.Instance.UIGame = null");
			return;
		}
		//人满
		if (m_NeedPopulation != 0 && KLogicMain.IMaxPopulation < m_NeedPopulation + Singleton<ClientMain>.Instance.m_mLogic.ICurPlayerPopulation)
		{
			SetBtnState(UIButtonColor.State.Disabled);
			return;
		}

		// While game buttons are locked, the state is written only when it changes, not every
		// frame.
		if (FighterView.Instance.GameUIInstance.bGameButtonCanClick == false)
		{
			if (GetComponent<UIButton>().state != UIButtonColor.State.Disabled)
			{
				SetBtnState(UIButtonColor.State.Disabled);
			}
			return;
		}

		if (m_NeedPopulation != 0 && KLogicMain.IMaxPopulation == Singleton<ClientMain>.Instance.m_mLogic.ICurPlayerPopulation)
		{
			if (GetComponent<UIButton>().state == UIButtonColor.State.Normal)
			{
				GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
			}
			return;
		}

		// Refreshes the cost each frame because the card in this slot may change; SetGoldText
		// returns early when the value is unchanged.
		SetGoldText(KLogicMain.KCurPlayerCard[m_Index].iNeedMoney);
		if (Singleton<ClientMain>.Instance.m_mLogic.ICurTurn > Singleton<ClientMain>.Instance.m_mLogic.ActGetMaxTurn)
		{
			GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
			return;
		}

		// e.g. money 50 and cost 60 disable the card, while money 60 enables it; an empty slot is
		// left untouched.
		if (Singleton<ClientMain>.Instance.m_mLogic.ICurPlayerMoney >= m_NeedMoney && m_bCardExsit)
		{
			SetBtnState(UIButtonColor.State.Normal);
		}
		else if (Singleton<ClientMain>.Instance.m_mLogic.ICurPlayerMoney < m_NeedMoney && m_bCardExsit)
		{
			SetBtnState(UIButtonColor.State.Disabled);
		}

		// The guide check comes last, so it overrides the money result.
		if (!GuideVariable.CanCardOperator())
		{
			SetBtnState(UIButtonColor.State.Disabled);
		}
	}

	/// <summary>
	/// Only an existing card is changed; the button moves between Normal and Disabled only from the
	/// opposite state, so pressed or hover states are kept.
	/// </summary>
	public void SetCardState( bool bNormal )
	{
		m_bCanCreateUnit = bNormal;
		if( m_bCardExsit )
		{
			if ( bNormal )
			{
			    if ( GetComponent<UIButton>().state == UIButtonColor.State.Disabled)
			    {

			        GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
			    }
			    m_SpIcon.color = new Color(255, 255, 255);
			    CanClickEff.SetActive(true);
			}
			else
			{
			    if (GetComponent<UIButton>().state == UIButtonColor.State.Normal)
			    {

			        GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
			    }

			    m_SpIcon.color = new Color(0, 0, 0);
			    CanClickEff.SetActive(false);
			}
		}
		
	}

	/// <summary>
	/// Scales the card to 0.9 on press and back to 1 on release over 0.2 s, but only while the card
	/// can create units.
	/// </summary>
	void OnPress(bool bPress)
	{
		if (!m_bCanCreateUnit)
			return;
		WarUnitCenter.FirstOnClick = true;
		PressScale(bPress);
	}

	void PressScale(bool bPress)
	{
		TweenScale tweenScale = gameObject.GetComponent<TweenScale>();
		if (tweenScale == null)
		{
			tweenScale = gameObject.AddComponent<TweenScale>();
		}
		// Reset before the range is set, so each press or release plays from its start.
		tweenScale.ResetToBeginning();

		if (bPress)
		{
			tweenScale.from = new Vector3(1, 1, 1);
			tweenScale.to = new Vector3(0.9f, 0.9f, 0.9f);

		}
		else
		{
			tweenScale.to = new Vector3(1, 1, 1);
			tweenScale.from = new Vector3(0.9f, 0.9f, 0.9f);
		}

		tweenScale.duration = 0.2f;
		tweenScale.PlayForward();
	}

	/// <summary>
	/// Loads a floating Tween widget under the card, hides its gold part and shows msg;
	/// UIMain.TweenEnd is called when the widget's position tween finishes.
	/// </summary>
	public void ShowTips(string msg, Vector3 pos)
	{
		GameObject tween = SingletonBehaviourGO<LoadRealization>.Instance.LoadUI("Widgets/Tween");
		if (tween == null)
		{
			return;
		}

		tween.transform.parent = transform;
		// The widget takes the card's layer so that the card's UI camera draws it.
		NGUITools.SetLayer(tween, transform.gameObject.layer);
		tween.transform.localPosition = new Vector3(-40, 0, 0);
		tween.transform.localScale = Vector3.one;

		Utils.FindChildInGameObject(tween, "GoldTween").SetActive(false);
		GameObject obj = Utils.FindChildInGameObject(tween, "MaxTips");
		obj.GetComponent<UILabel>().text = msg;
		obj.SetActive(true);


		tween.GetComponent<TweenAlpha>().PlayForward();
		tween.GetComponent<TweenPosition>().PlayForward();

		EventDelegate.Add(tween.GetComponent<TweenPosition>().onFinished, Singleton<ClientMain>.Instance.m_UIMain.TweenEnd);

	}

	public void SetCardExist(bool bHave)
	{
		m_bCardExsit = bHave;
	}

	void OnClick()
	{
		OnClickCard(gameObject);
	}
	/// <summary>
	/// Gates, in order: non-empty slot, creation allowed, guide permits card use, turn limit not
	/// passed, game buttons clickable, population room, enough money.
	/// </summary>
	void OnClickCard(GameObject o)
	{
		if (m_UnitID == -1)
			return;

		if (!m_bCanCreateUnit)
			return;

		if (!GuideVariable.CanCardOperator())
		{
			return;
		}

		if (Singleton<ClientMain>.Instance.m_mLogic.ICurTurn > Singleton<ClientMain>.Instance.m_mLogic.ActGetMaxTurn)
			return;

		if (!FighterView.Instance.GameUIInstance.bGameButtonCanClick)
		{
			return;
		}

		// e.g. max 10, current 8 and cost 3 show the population tip and play the click effect
		// without creating a unit.
		if (m_NeedPopulation != 0)
		{
			if (KLogicMain.IMaxPopulation < m_NeedPopulation + Singleton<ClientMain>.Instance.m_mLogic.ICurPlayerPopulation)
			{
				string msg = "人口不足";
				ShowTips(msg, new Vector3(-40, 0, 0));
				ClickCardEff(gameObject);
				return;
			}
			else if (KLogicMain.IMaxPopulation == Singleton<ClientMain>.Instance.m_mLogic.ICurPlayerPopulation)
			{
				string msg = "人口已满";
				ShowTips(msg, new Vector3(-40, 0, 0));
				ClickCardEff(gameObject);
				return;
			}
		}

		if (Singleton<ClientMain>.Instance.m_mLogic.ICurPlayerMoney < m_NeedMoney)
		{
			string msg = "金钱不足";
			ShowTips(msg, new Vector3(-40, 0, 0));
			ClickCardEff(gameObject);
			return;
		}
		else
		{
			ClickCardEff(gameObject);
		}

		// Sends the slot index, not the unit id, together with the local player id.
		GeMain.Instance.SendCreateUnit(GeMain.Instance.iPvpLocalID, m_Index);

		// During the guide demo a "+1" tip marks the new unit.
		if(!GuideManager.Instance.IsGuideDemoFinish())
		{
			ShowTips("+1", new Vector3(-40, 0, 0));
		}

		//数据接口
		GuideEventMgr.CreateDog();
		GuideEventMgr.CreateGaoDunBing();
		GuideEventMgr.CreateGaoDunBingAgain();
		GuideEventMgr.CreateTuTuBing();
		GuideEventMgr.FinishCreateTuTuUnit();
	}

	/// <summary>
	/// Needs the child path Click_Eff/Dianji_blue01; the null check covers only a missing
	/// ParticleSystem, not missing children.
	/// </summary>
	public void ClickCardEff(GameObject Card)
	{
		var ClickEff = Card.transform.Find("Click_Eff").transform.Find("Dianji_blue01").GetComponent<ParticleSystem>();
		if (ClickEff != null) ClickEff.Play();
	}

	/// <summary>
	/// Shows a floating "-cost" label under the card, which ends through UIMain.TweenEnd like
	/// ShowTips.
	/// </summary>
	public void showTween()
	{
		GameObject obj = SingletonBehaviourGO<LoadRealization>.Instance.LoadUI("Widgets/Tween");
		if (obj == null)
		{
			return;
		}
		obj.transform.parent = transform;
		obj.transform.localPosition = new Vector3(0, 0, 0);
		obj.transform.localScale = new Vector3(1, 1, 1);
		Utils.FindChildInGameObject(obj, "GoldTweenLabel").GetComponent<UILabel>().text = "-" + m_NeedMoney;
		obj.GetComponent<TweenPosition>().PlayForward();
		obj.GetComponent<TweenAlpha>().PlayForward();

		EventDelegate.Add(obj.GetComponent<TweenPosition>().onFinished, Singleton<ClientMain>.Instance.m_UIMain.TweenEnd);
	}

	void showTweenFinish()
	{
		DestroyImmediate(UITweener.current.gameObject);
	}

	/// <summary>
	/// The count label reads "x" followed by text, e.g. "x3".
	/// </summary>
	public void SetNumText(string text)
	{
		if (m_NumLabel != null)
		{
			m_NumLabel.text = "x" + text;
		}
	}

	/// <summary>
	/// Skips when the cost is unchanged; -1 blanks the label, and any other value is shown.
	/// </summary>
	private void SetGoldText(int nMoney)
	{
		if (m_NeedMoney == nMoney)
			return;

		m_NeedMoney = nMoney;
		if (m_GoldLabel != null)
		{
			if (nMoney == -1)
			{
				m_GoldLabel.text = string.Empty;
			}
			else
			{
				m_GoldLabel.text = m_NeedMoney.ToString();
			}
		}
	}

	private void SetPopulation()
	{
		// Reads the card at m_Index, so the index given to Init must match the one given to
		// SetCardInfo.
		m_NeedPopulation = StaticData.KUnitTableInfo.Get(KLogicMain.KCurPlayerCard[m_Index].iUnitTypeID).iNeedPopulation;
		m_PopulationLabel.text = m_NeedPopulation.ToString();
	}

	/// <summary>
	/// A card that can't create units is forced Disabled and dark, whatever state is asked for.
	/// </summary>
	private void SetBtnState(UIButtonColor.State state)
	{
		if (m_bCanCreateUnit == false)
		{
			gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
			m_SpIcon.color = new Color(0, 0, 0);
			CanClickEff.SetActive(false);
		}
		else
		{
			gameObject.GetComponent<UIButton>().SetState(state, true);
			if (state == UIButtonColor.State.Disabled)
			{
				m_SpIcon.color = new Color(0, 0, 0);
				CanClickEff.SetActive(false);
			}
			else
			{
				m_SpIcon.color = new Color(255, 255, 255);
				CanClickEff.SetActive(true);
			}
		}
	}

	private void SetIconName(string name)
	{
		if (m_SpIcon != null)
		{
			m_SpIcon.spriteName = name;
		}
	}

	private void ShowCard(bool bShow)
	{
		gameObject.SetActive(bShow);
	}

	private void SetBtnEnable(bool bEnable)
	{
		gameObject.GetComponent<UIButton>().isEnabled = bEnable;
	}

	/// <summary>
	/// True when the count label differs from "x" plus text, i.e. the count changed; false when it
	/// matches or there is no label.
	/// </summary>
	public  bool IsTweenBegin(string text)
	{
		if (m_NumLabel != null)
		{
			if(m_NumLabel.text == ("x" + text))
			{
				return false;
			}
			else
			{
				return true;
			}
		}
		return false;
	}
}
