/*
 * Runs the money-box panel. It shows the remaining uses and the gem cost and gold reward of the
 * next use from SavingPotMgr, and sends a use request when the player has enough diamonds. Show
 * asks the server for the current use count. SavingPotMgr.SetSavingPotCount calls UpdateInfo while
 * the panel is open, which recomputes the allowed count and redraws the labels and button state.
 */
using DG.Tweening;
using Logic;
using Client;
using UnityEngine;

public class SavingPotUI : UIBase
{
    //Close button 
    private UIButton m_CloseBtn;
    private GameObject m_MaskBg;
    //Can Yaoqian count
    private UILabel m_CanSavingCountLabel;
    //yaoqian need gem 
    private UILabel m_NeedGemLabel;
    private UILabel m_GetGoldLabel;

    private UIButton m_GetMoneyBtn;

    private GameObject m_EffectPanel;

    public static string GetUIName_Impl()
    {
        return "SavingPotUI";
    }

    public override void FirstInit(params object[] arg)
    {
        Init();
    }

    public override void Show()
    {
        //query data from server
        NetSend.Instance.SendQueryMoneyBoxTimes();
        ShowBlur();
        base.Show();
    }

    public void CloseUI(GameObject go)
    {
        UISystem.DestroyUI<SavingPotUI>();
    }

    protected override void Init()
    {
        m_CloseBtn = FindChild<UIButton>("CloseBtn");
        m_CloseBtn.ButtonSound = "UISound/SmallButton";
        UIEventListener.Get(m_CloseBtn.gameObject).onClick = CloseUI;

        m_MaskBg = FindChild("MaskingBG");
        UIEventListener.Get(m_MaskBg).onClick = CloseUI; 

        m_CanSavingCountLabel = FindChild<UILabel>("CanSavingCountLabel");
        // Each SavingPotMgr.Instance access also recomputes the allowed count from the current VIP
        // level before the value is read.
        m_CanSavingCountLabel.text = SavingPotMgr.Instance.GetRemainingSavingCout().ToString();

        m_NeedGemLabel = FindChild<UILabel>("NeedGemLabel");
        m_NeedGemLabel.text = SavingPotMgr.Instance.GetNeedGem().ToString();

        m_GetGoldLabel = FindChild<UILabel>("GetGoldLabel");
        m_GetGoldLabel.text = SavingPotMgr.Instance.GetGainGold().ToString();

        m_GetMoneyBtn = FindChild<UIButton>("GetMoneyBtn");
        m_GetMoneyBtn.ButtonSound = "UISound/SmallButton";
        UIEventListener.Get(m_GetMoneyBtn.gameObject).onClick = ClickGetMoneyBtn;

        m_EffectPanel = FindChild("EffectPanel");

        SetGetMoneyBtnState();
    }


    void ShowEffect()
    {
        // Turning an already visible panel off and on again re-enables its children, so the effect
        // starts again on every successful click.
        if(m_EffectPanel.activeSelf)
        {
            m_EffectPanel.SetActive(false);
            m_EffectPanel.SetActive(true);
        }
        else
        {
            m_EffectPanel.SetActive(true);
        }
    }

    void ClickGetMoneyBtn(GameObject go)
    {
		// Once all uses are spent the cost is 0, so this check passes and the click falls through
		// to the no-uses-left tip.
		if (Singleton<CharacterDataMgr>.Instance.GetDiamond() < SavingPotMgr.Instance.GetNeedGem())
        {
            UISystem.ShowUI<TopUpTips>();
            UISystem.GetUI<TopUpTips>().SetLabel(TopUpTipsDes.szLackDia, UISystem.GetUI<TopUpTips>().GoToShopUI, null, "好的", "不了");
            return;
        }
        else
        {
            if (SavingPotMgr.Instance.bMoneyCanClick())
            {
                // The reward in the tip is read right after the request is sent, from the row at
                // the current used count; that count changes only when SetSavingPotCount is
                // called.
                NetSend.Instance.SendUseMoneyBox();
                ShowEffect();
                TextTip.Instance.ShowTextTips("获得了" + SavingPotMgr.Instance.GetGainGold().ToString() + "金币");
            }
            else
            {
                TextTip.Instance.ShowTextTips("今天已取完啦，明天再来吧！");
            }
        }
    }

    //Vip level uopdate 
    public void UpdateInfo()
    {
		// The allowed count is recomputed first so the labels and button reflect the new VIP
		// level.
		SavingPotMgr.Instance.InitSavingData(Singleton<CharacterDataMgr>.Instance.GetVipLevel());
        ResetAllLabel();
        SetGetMoneyBtnState();
    }

    public void SetGetMoneyBtnState()
    {
        if (SavingPotMgr.Instance.bMoneyCanClick())
        {
            // Disabling the component blocks clicks, and the state call switches the button to its
            // disabled look immediately.
            m_GetMoneyBtn.enabled = true;
            m_GetMoneyBtn.SetState(UIButtonColor.State.Normal, true);
        }
        else
        {
            m_GetMoneyBtn.enabled = false;
            m_GetMoneyBtn.SetState(UIButtonColor.State.Disabled, true);
        }
    }

    public void ResetAllLabel()
    {
        m_CanSavingCountLabel.text = SavingPotMgr.Instance.GetRemainingSavingCout().ToString();
        m_NeedGemLabel.text = SavingPotMgr.Instance.GetNeedGem().ToString();
        m_GetGoldLabel.text = SavingPotMgr.Instance.GetGainGold().ToString();

    }
}
