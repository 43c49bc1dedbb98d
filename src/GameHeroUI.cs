/*
 * Drives the hero portrait panel by polling the battle logic each time UpdateHeroInfo is called.
 * It keeps its own copy of the hero state and the skill state and acts only when the logic's value
 * changes. On those changes it swaps the portrait's enabled look, the reborn button and the skill
 * effect, and reads the cooldown start and length. Between changes, two fill sprites are redrawn
 * from game time: one drains while the hero is dead, one refills while the skill cools down.
 * Clicking the panel sends a skill use, and the reborn button sends a revive request.
 */
using UnityEngine;
using Logic;

public class GameHeroUI : MonoBehaviour
{    
    /// <summary>
    /// Local survival state; only Hero_Dead triggers the reborn cost refresh in UpdateHeroInfo.
    /// </summary>
    private enum HeroSurvive
    {
        Hero_Live,          // 活着
        Hero_DeadToLive,    // 由死到复活
        Hero_Dead,          // 死掉了
    }

    public UITexture m_HeroTexture;
    public UIButton m_StateBtn;
    public UIButton m_RebornBtn;
    public UILabel m_RebornLabel;
    public UISprite m_spRebornCD;
    public UISprite m_spSkillCD;
	public GameObject m_EffectTemplate;
	private GameObject m_EffectGo;

    /// <summary>
    /// Starts as InCD, so the first InBattle reading from the logic counts as a transition and runs
    /// the battle setup.
    /// </summary>
    BeHeroState m_eHeroState = BeHeroState.InCD;
    BeHeroSkillState m_SkillState = BeHeroSkillState.Ready;
    private AudioUIPlay m_Audio;


    private HeroSurvive m_EnumSurvive = HeroSurvive.Hero_Live;

    private int m_iCurrHeroID;                                      //就本局游戏来说，英雄ID基本是不取更改的（没有换英雄的功能...头大）
    #region 英雄复活倒计时数据
    /// <summary>
    /// Revive cooldown length and start time, read from the logic when the hero enters InCD; times
    /// are in the logic's game-time units.
    /// </summary>
    private int m_iCDTime;                      //这个就是经典的手机英雄复活了
    private int m_iHeroStartTime;               //冷却开始时间
    /// <summary>
    /// Skill cooldown start and length, read when the skill enters InCD.
    /// </summary>
    private int m_iSkillStartTime;
    private int m_CurCDTime;

    private int m_iSkillCDTime;
    #endregion
    /// <summary>
    /// Binds the portrait to the model render camera's texture and sets empty revive and full skill
    /// fills; the effect is cloned under this object and starts hidden.
    /// </summary>
    public void Init()
    {
        m_HeroTexture.mainTexture = CameraManager.Instance.m_ModelRDTCamera.targetTexture;
        m_iCurrHeroID = BeMain.KLogicMain.iCurHeroTypeID;
        m_Audio = gameObject.AddComponent<AudioUIPlay>();
        m_Audio.AddClip("UISound/BigButton");

        UIEventListener.Get(m_RebornBtn.gameObject).onClick = OnClickHeroRebornBtn;
        SetHeroCD(0);
        SetSkillCD(1);
		if (m_EffectTemplate != null && m_EffectGo == null)
		{
			m_EffectGo = GameObject.Instantiate(m_EffectTemplate) as GameObject;
			m_EffectGo.transform.parent = gameObject.transform;
			m_EffectGo.transform.localPosition = Vector3.zero;
			m_EffectGo.transform.localScale = Vector3.one; 
			SetEffectShow(false);
		}

        // The whole panel is the skill button.
        UIEventListener.Get(gameObject).onClick = OnUseHeroSkill;
    }

    /// <summary>
    /// Sends the request only while the local hero is in battle and its skill is ready.
    /// </summary>
    private void OnUseHeroSkill(GameObject go)
    {
        if (m_eHeroState == BeHeroState.InBattle && m_SkillState==BeHeroSkillState.Ready)
        {
            GeMain.Instance.SendUseHeroSkill(GeMain.Instance.iPvpLocalID);
        }
    }

    /// <summary>
    /// Revive requests are refused before the game begins and while the hero is Ready or InBattle.
    /// </summary>
    private void OnClickHeroRebornBtn(GameObject go)
    {
        if (!BeMain.KLogicMain.BGameBegin)
        {
             return;
        }

        if (BeMain.KLogicMain.ECurPlayerHeroState == BeHeroState.Ready)
        {
            return;
        }
        if (BeMain.KLogicMain.ECurPlayerHeroState == BeHeroState.InBattle)
        {
            return;
        }

        // Too little money shows a tip instead of sending the request.
        if (ClientMain.Instance.m_mLogic.ICurPlayerMoney < BeMain.KLogicMain.ICurPlayerHeroRebornNeedMoney)
        {
            TextTip.Instance.ShowTextTips("魔晶不足，无法复活英雄");
        }
        else
        {
            GeMain.Instance.SendHeroReborn(GeMain.Instance.iPvpLocalID);
        }
    }

    /// <summary>
    /// State transitions are applied before the fills are redrawn, so a change takes effect in the
    /// same call.
    /// </summary>
    public void UpdateHeroInfo()
    {
        UpdateHeroState();
        UpdateSkillState();
        UpdateHeroCD();
        UpdateSkillCD();
        
        if (m_EnumSurvive == HeroSurvive.Hero_Dead)
        {
            UpdateRebornInfo();
        }
    }

    private void UpdateRebornInfo()
    {
        if (m_RebornBtn.gameObject.activeInHierarchy)
        {
            // Cost is 5 per whole second of remaining cooldown plus 50, plus 50 for each earlier
            // revive; for example, a 10000 cooldown with 4000 elapsed on the second revive gives
            // 6*5+50+50 = 130.
            m_RebornLabel.text = "复活魔晶：" + ((m_iCDTime - (ClientMain.Instance.m_mLogic.IGameTime - m_iHeroStartTime)) / 1000 * 5 + 50 + (BeMain.KLogicMain.ICurPlayerHeroRebornTimes - 1) * 50);
        }
    }
    

    #region 更新英雄状态
    /// <summary>
    /// Compares the logic's hero state with the cached one; states other than InCD and InBattle are
    /// cached but change no UI.
    /// </summary>
    private void UpdateHeroState()
    {
        BeHeroState eLastHeroState = m_eHeroState;
        m_eHeroState = BeMain.KLogicMain.ECurPlayerHeroState;

        if (eLastHeroState == m_eHeroState)
        {
            return;
        }
        switch (m_eHeroState)
        {
            // InCD is treated as dead and waiting to revive.
            case BeHeroState.InCD:
                SetHeroCD(1);
                SetSkillCD(0);
                SetEffectShow(false);
                InitHeroDeadCDData();
                OnEnterHeroDeadCD();
                break;
            case BeHeroState.InBattle:
                SetEffectShow(true);                                             //技能可用时，启动技能特效
                SetHeroCD(0);
                SetSkillCD(1);
                ResetHeroBattleState();
                break;
        }

    }

    /// <summary>
    /// A null sprite is tolerated, so the panel works without the fill images.
    /// </summary>
    private void SetHeroCD(float rate)
    {
        if(m_spRebornCD != null)
            m_spRebornCD.fillAmount = rate;
    }

    private void SetSkillCD(float rate)
    {
        if (m_spSkillCD != null)
            m_spSkillCD.fillAmount = rate;
    }

    private void ResetHeroBattleState()
    {
        m_EnumSurvive = HeroSurvive.Hero_Live;
        m_eHeroState = BeHeroState.InBattle;
        if (!CameraManager.Instance.IsModelAnimationPlay())
        {
            CameraManager.Instance.SetModelRDTAction(UnitActionType.UI_Action, true);
        }
        CameraManager.Instance.SetModelState(true);
        m_StateBtn.SetState(UIButtonColor.State.Normal, true);
        m_StateBtn.enabled = true;
        m_StateBtn.isEnabled = true;
        SetRebornBtnShow(false);
    }

    private void UpdateHeroCD()
    {
        if (m_eHeroState == BeHeroState.InCD)
        {
            // Skipped while the start time is -1.
            if (m_iHeroStartTime != -1)
            {
                if (ClientMain.Instance.m_mLogic.IGameTime - m_CurCDTime <= m_iCDTime)
                {
                    // The fill drains from 1 to 0 as the cooldown runs; for example, 2500 elapsed
                    // of 10000 gives 0.75. Past the end the last value stays.
                    SetHeroCD(1 - (float)(ClientMain.Instance.m_mLogic.IGameTime - m_CurCDTime) / (float)m_iCDTime); 
                }
            }
        }
    }

    /// <summary>
    /// Redrawn only while the skill is in cooldown and the hero is in battle.
    /// </summary>
    private void UpdateSkillCD()
    {
        if (m_SkillState == BeHeroSkillState.InCD)
        {
            if (m_iSkillStartTime != -1)
            {
                if (m_eHeroState!=BeHeroState.InBattle)
                {
                    return;
                }
                if (ClientMain.Instance.m_mLogic.IGameTime - m_iSkillStartTime <= m_iSkillCDTime)
                {
                    // Unlike the revive fill, this one rises from 0 toward 1 as the skill
                    // recharges.
                    SetSkillCD((float)(ClientMain.Instance.m_mLogic.IGameTime - m_iSkillStartTime) / (float)m_iSkillCDTime);
                }
            }
        }
    }
    
    /// <summary>
    /// The cached skill state is set to Ready so that the next skill change after revive is
    /// compared against Ready.
    /// </summary>
    private void OnEnterHeroDeadCD()
    {
        m_SkillState = BeHeroSkillState.Ready;
        m_EnumSurvive = HeroSurvive.Hero_Dead;
        m_StateBtn.SetState(UIButtonColor.State.Disabled, true);
        m_StateBtn.enabled = false;
        m_StateBtn.isEnabled = false;

        CameraManager.Instance.SetModelState(false);
        SetRebornBtnShow(true);

    }

    private void OnEnterHeroSkillCD()
    {
        m_StateBtn.SetState(UIButtonColor.State.Disabled, true);
        m_StateBtn.enabled = false;
        m_StateBtn.isEnabled = false;

    }

    /// <summary>
    /// Both start values take the logic's death time; UpdateHeroCD measures elapsed time from
    /// m_CurCDTime.
    /// </summary>
    private void InitHeroDeadCDData()
    {
        m_iCDTime = BeMain.KLogicMain.ECurPlayerHeroCD;
        m_iHeroStartTime = BeMain.KLogicMain.ICurPlayerHeroDeadTime;
        m_CurCDTime = m_iHeroStartTime;
    }

    private void InitSkillCDData()
    {
        m_iSkillCDTime = BeMain.KLogicMain.ICurPlayerHeroSkillCDTime;
        m_iSkillStartTime = BeMain.KLogicMain.ICurPlayerHeroSkillTime;
    }

    private void ResetSkillToReadyState()
    {
        m_StateBtn.SetState(UIButtonColor.State.Normal, true);
        m_StateBtn.enabled = true;
        m_StateBtn.isEnabled = true;
        SetRebornBtnShow(false);
    }

    /// <summary>
    /// When shown, the label gets the full-cooldown cost; for example, a 10000 cooldown on the
    /// first revive gives 10*5+50 = 100.
    /// </summary>
    private void SetRebornBtnShow(bool bEnable)
    {
        m_RebornBtn.gameObject.SetActive(bEnable);
        if (bEnable)
        {
            m_RebornLabel.text = "复活魔晶：" + (BeMain.KLogicMain.ECurPlayerHeroCD / 1000 * 5 + 50 + (BeMain.KLogicMain.ICurPlayerHeroRebornTimes - 1) * 50);
        }
    }
    #endregion
    /// <summary>
    /// Skill changes are tracked only in battle; InCD disables the portrait and hides the effect,
    /// and Ready enables it and shows the effect again.
    /// </summary>
    private void UpdateSkillState()
    {
        if (m_eHeroState!=BeHeroState.InBattle)
        {
            return;
        }
        BeHeroSkillState eLastHeroSkillState = m_SkillState;
        eLastHeroSkillState = BeMain.KLogicMain.ECurPlayerHeroSkillState;
        if (eLastHeroSkillState == m_SkillState)
        {
            return;
        }
        m_SkillState = eLastHeroSkillState;
        switch (m_SkillState)
        {
            case BeHeroSkillState.InCD:
                SetEffectShow(false);
                SetSkillCD(0f);
                InitSkillCDData();
                OnEnterHeroSkillCD();
                break;
            case BeHeroSkillState.Ready:
                SetEffectShow(true);
                SetSkillCD(1);
                ResetSkillToReadyState();
                break;
        }
    }

    #region 特效显示设置
    /// <summary>
    /// No effect is shown when no template was assigned.
    /// </summary>
    private void SetEffectShow(bool isShow)
    {
		if (m_EffectGo != null)
			m_EffectGo.SetActive(isShow);
    }
    #endregion 
}
