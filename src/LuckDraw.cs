/*
 * Runs the lottery screen: it finds its child widgets, binds four draw buttons, plays the reveal
 * animation for a draw result, and then hands the result to LuckDrawShowGood. A result runs
 * through ShowLuckDrawResult, then FirstLuckDrawShow, which plays the blue or yellow launch
 * effect, then SecondLuckDrawShow, which fires one ShowMissile clone per won good, clears them and
 * calls LuckDrawDropOutShow. SkipLuckShow cuts this chain short and goes straight to the drop-out
 * display. Client.LuckDrawMgr.Instance.eCurrDrawTpye is the shared state. Init, CancelCharge and
 * ToChargeCurrency set it to None, and CloseUI destroys the window only while it is None.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LuckDrawSpace;

/// <summary>
/// 抽奖界面  ( 一期： 钻石抽奖 + 金币抽奖)
/// </summary>
public class LuckDraw : UIBase
{
    /// <summary>
    /// Keyed 0 to 3, matching the child names DrawBtn0 to DrawBtn3, and filled once in Init. Add
    /// throws on a duplicate key, so Init must not run twice on the same instance.
    /// </summary>
    Dictionary<int, LuckDrawBtn> m_LuckDrawBtnDic = new Dictionary<int, LuckDrawBtn>();
    private LuckDrawShowGood m_kLuckDrawShowGood;
    private bool m_bPauseInstGoods;
    /// <summary>
    /// Set in Init to the ItemslotInfo UI's game object, which is hidden right after.
    /// </summary>
    public GameObject m_kItemslot;

    /// <summary>
    /// Holds the missile clones made by ShowMissile until ClearShowMissile destroys them.
    /// </summary>
    List<GameObject> m_ShowMissileLt = new List<GameObject>();
    #region get set

    public LuckDrawShowGood kLuckDrawShowGood { get { return m_kLuckDrawShowGood; } }
    public Dictionary<int, LuckDrawBtn> LuckDrawBtnDic { get { return m_LuckDrawBtnDic; } }

    public bool bPauseInstGoods
    {
        get { return m_bPauseInstGoods; }
        set { m_bPauseInstGoods = value; }
    }
    #endregion

    #region 初始化：包括场景内子对象查找 + 事件绑定

    private UIButton m_Return_Btn;

    private UILabel m_PlayerGoldLb;
    private UILabel m_PlayerDiamondLb;

    private GameObject m_MainPanel;
    private GameObject m_MainPanelBg;
    private GameObject m_MainChildPanel;
    private GameObject m_PowerRelease;
    private GameObject m_PowerShow;

    private GameObject m_ShowMissile;
    private GameObject m_YellowHit;
    private GameObject m_YellowMissile;

    private GameObject m_BuleHit;
    private GameObject m_BlueMissile;

    private UIButton m_ClickShow;

    private UIButton m_SkipBtn;
    private UILabel m_DiaLotteryLb;
    private UILabel m_GoldLotteryLb;
    public static string GetUIName_Impl()
    {
        return "TownUI/LuckDraw";
    }

    /// <summary>
    /// Init resets the draw type to None so CloseUI can destroy the window before any draw starts.
    /// The button dictionary must be filled before UpdateShow and UpdateAfterBuy iterate it.
    /// </summary>
    protected override void Init()
    {
        m_DiaLotteryLb = this.FindChild<UILabel>("DiaLotteryLabel");
        m_GoldLotteryLb = this.FindChild<UILabel>("JinbiLotteryLabel");
        m_MainPanelBg = this.FindChild("bg");
        m_MainChildPanel = this.FindChild("mainChirldPanel");
        m_PowerRelease = this.FindChild("yikongjian_ks");
        m_PowerShow = this.FindChild("yikongjian_bz");

        m_ClickShow = this.FindChild<UIButton>("ManuallyDuang");
        UIEventListener.Get(m_ClickShow.gameObject).onClick = ShowClick;

        m_ShowMissile = this.FindChild("yikongjian_missile03");

        m_BlueMissile = this.FindChild("yikongjian_missile01");
        m_BuleHit = this.FindChild("yikongjian_hit01");

        m_YellowMissile = this.FindChild("yikongjian_missile02");
        m_YellowHit = this.FindChild("yikongjian_hit02");

        m_MainPanel = this.FindChild("mainPanel");
        m_PlayerDiamondLb = this.FindChild<UILabel>("Lb_Diamond");
        m_PlayerGoldLb = this.FindChild<UILabel>("Lb_PlayerGold");
        Client.LuckDrawMgr.Instance.eCurrDrawTpye = Client.DrawType.None;
        m_Return_Btn = this.FindChild<UIButton>("return_Btn");
        m_Return_Btn.ButtonSound = "UISound/BigButton";
        UIEventListener.Get(m_Return_Btn.gameObject).onClick = CloseUI;

        m_SkipBtn = this.FindChild<UIButton>("SkipBtn");
        UIEventListener.Get(m_SkipBtn.gameObject).onClick = SkipLuckShow;

        m_Return_Btn.ButtonSound = "UISound/SmallButton";

        // The index i serves both as the child-name suffix and as the input to SwitchDrawType,
        // which gives each button its draw type.
        for (int i = 0; i < 4; i++)
        {
            var luckDrawbtn = this.FindChild<LuckDrawBtn>("DrawBtn" + i);
            luckDrawbtn.Initialize(Client.LuckDrawMgr.Instance.SwitchDrawType(i));
            m_LuckDrawBtnDic.Add(i, luckDrawbtn);
        }

        m_kLuckDrawShowGood = this.FindChild<LuckDrawShowGood>("showPanel");
        m_kLuckDrawShowGood.Init(this);

        m_kLuckDrawShowGood.AgainBtnShow(false);
        m_kItemslot = UISystem.GetUI<ItemslotInfo>().gameObject;
        m_kItemslot.SetActive(false);

        LuckDrawEventMgr.ShowLuckDrawWnd();

        UpdateShow();
        foreach (var item in m_LuckDrawBtnDic)
        {
            item.Value.UpdateAfterBuy();
        }

        updateCurrencyShow();
    }

    public override void FirstInit(params object[] arg)
    {
        Init();
    }

    public override void Show()
    {
        base.Show();
    }

    /// <summary>
    /// True shows the main panel and its background and hides the animation panel. False does the
    /// reverse and also hides the power effect, while true leaves that effect as it is.
    /// </summary>
    public void SetShowObjState(bool bState)
    {
        m_MainPanel.SetActive(bState);
        m_MainPanelBg.SetActive(bState);
        m_MainChildPanel.SetActive(!bState);
        if (bState == false)
        {
            m_PowerShow.SetActive(bState);
        }
    }

    /// <summary>
    /// Diamond draw types write to the diamond label and gold types to the gold label. Any other
    /// type, including None, changes nothing.
    /// </summary>
    public void SetLotteryLabel(Client.DrawType eDrawType, string szDes)
    {
        switch (eDrawType)
        {
            case Client.DrawType.DiaOne:
            case Client.DrawType.DiaTen:
                m_DiaLotteryLb.text = szDes;
                break;
            case Client.DrawType.GoldOne:
            case Client.DrawType.GoldTen:
                m_GoldLotteryLb.text = szDes;
                break;
            default:
                break;
        }

    }
    /// <summary>
    /// The window is destroyed only when no draw is in progress, but the town state is restored
    /// whenever TownUI exists, whether or not the window is destroyed.
    /// </summary>
    public void CloseUI(GameObject go)
    {
        LuckDrawEventMgr.ClickLuckBackTownBtn();
        if (Client.LuckDrawMgr.Instance.eCurrDrawTpye == Client.DrawType.None)
        {
            UISystem.DestroyUI<LuckDraw>();
        }
        if (UISystem.IsUIExist<TownUI>())
        {
            UISystem.GetUI<TownUI>().SetTownState(true);
        }
    }
    #endregion

    //金币不够  设置文本
    public void LackCurrency(String szDes)
    {
        // eCurrDrawTpye must be a key in BuyInfoDic here. The two branches differ only in the
        // confirm-button text, and for any other currency the popup is shown without a label being
        // set.
        UISystem.ShowUI<TopUpTips>();
        if (Client.LuckDrawMgr.Instance.BuyInfoDic[Client.LuckDrawMgr.Instance.eCurrDrawTpye].m_eCurrencyType == Client.CurrencyType.Gold)
        {
            UISystem.GetUI<TopUpTips>().SetLabel(szDes, ToChargeCurrency, CancelCharge, "去存钱罐","不了");
        }
        else if (Client.LuckDrawMgr.Instance.BuyInfoDic[Client.LuckDrawMgr.Instance.eCurrDrawTpye].m_eCurrencyType == Client.CurrencyType.Dia)
        {
            UISystem.GetUI<TopUpTips>().SetLabel(szDes, ToChargeCurrency, CancelCharge, "去商城","不了");
        }
    }
    
    public void CancelCharge()
    {
        // Closes the show panel and resets the draw type, so a later CloseUI will destroy the
        // window.
        m_kLuckDrawShowGood.CancelLuckDrawShowPanel(gameObject);
        Client.LuckDrawMgr.Instance.eCurrDrawTpye = Client.DrawType.None;
    }

    //去充值按钮
    public void ToChargeCurrency()
    {

        // Both currency branches show the same tip and reset the draw type to None before CloseUI,
        // so CloseUI destroys the window.
        if (Client.LuckDrawMgr.Instance.BuyInfoDic[Client.LuckDrawMgr.Instance.eCurrDrawTpye].m_eCurrencyType == Client.CurrencyType.Gold)
        {
			TextTip.Instance.ShowTextTips("该功能暂未开放");
			Client.LuckDrawMgr.Instance.eCurrDrawTpye = Client.DrawType.None;
			CloseUI(gameObject);
        }
        else if (Client.LuckDrawMgr.Instance.BuyInfoDic[Client.LuckDrawMgr.Instance.eCurrDrawTpye].m_eCurrencyType == Client.CurrencyType.Dia)
        {
            TextTip.Instance.ShowTextTips("该功能暂未开放");
            Client.LuckDrawMgr.Instance.eCurrDrawTpye = Client.DrawType.None;
            CloseUI(gameObject);
        }
       
    }
    /// <summary>
    /// The periodic refresh updates only the draw buttons. The currency labels change only through
    /// updateCurrencyShow.
    /// </summary>
    public override void Breath()
    {
        UpdateShow();
    }

    public void updateCurrencyShow()
    {
        // The null check covers calls made before Init has found the labels.
        if (m_PlayerGoldLb != null && m_PlayerDiamondLb != null)
        {

            m_PlayerGoldLb.text = Singleton<CharacterDataMgr>.Instance.GetGold().ToString();
            m_PlayerDiamondLb.text = Singleton<CharacterDataMgr>.Instance.GetDiamond().ToString();
        }
    }

    public void UpdateShow()
    {
        foreach (var item in m_LuckDrawBtnDic)
        {
            item.Value.UpdateShow();
        }
    }

    #region 测试当前免费 给一个物品
    void Test()
    {
        Client.LuckDrawMgr.Instance.LuckDrawGoodList.Clear();
        Client.LuckDrawMgr.Instance.LuckDrawGoodList.Add(new Client.LuckDrawGood(3, (uint)2001, Client.RewardGoodType.Item, false));
        Client.LuckDrawMgr.Instance.SuccessLuckDraw();

    }
    #endregion

    #region 功能函数
    #region 幻灯片展示
    public void ShowLuckDrawResult()
    {
        // An empty list only logs a message. The animation still plays, with no missiles fired.
        if(Client.LuckDrawMgr.Instance.LuckDrawGoodList.Count == 0)
        {
            Log.Debug("没东西怎么会有表现");
        }
        StartCoroutine(FirstLuckDrawShow());
    }

    IEnumerator FirstBlueLuckDrawStateSet()
    {
        SetSkipBtnState(true);
        SetShowObjState(false);
        m_PowerShow.SetActive(false);

        // Turning the missile off and back on restarts its effect from the beginning. The hit
        // effect appears 1.5 seconds later.
        m_BuleHit.SetActive(false);
        m_BlueMissile.SetActive(false);
        m_BlueMissile.SetActive(true);

        m_YellowHit.SetActive(false);
        m_YellowMissile.SetActive(false);

        yield return new WaitForSeconds(1.5f);

        m_BuleHit.SetActive(true);
    }

    IEnumerator FirstYellowLuckDrawStateSet()
    {
        SetSkipBtnState(true);
        SetShowObjState(false);
        m_PowerShow.SetActive(false);

        // Mirrors the blue sequence with the yellow objects and hides the blue ones.
        m_YellowHit.SetActive(false);
        m_YellowMissile.SetActive(false);
        m_YellowMissile.SetActive(true);

        m_BuleHit.SetActive(false);
        m_BlueMissile.SetActive(false);
        yield return new WaitForSeconds(1.5f);

        m_YellowHit.SetActive(true);
    }

    /// <summary>
    /// 一次次的炸出
    /// </summary>
    /// <returns></returns>
    IEnumerator FirstLuckDrawShow()
    {
        #region 炸弹爆炸
        // Diamond draws play the blue effect, and every other draw type, None included, plays the
        // yellow one.
        if (Client.LuckDrawMgr.Instance.eCurrDrawTpye == Client.DrawType.DiaOne || Client.LuckDrawMgr.Instance.eCurrDrawTpye == Client.DrawType.DiaTen)
        {
            yield return StartCoroutine(FirstBlueLuckDrawStateSet());
        }
        else
        {
            yield return StartCoroutine(FirstYellowLuckDrawStateSet());
        }
        #endregion

        //还要等一会
        yield return new WaitForSeconds(0.2f);

        // Started without being yielded, so this coroutine ends while the second stage runs on its
        // own.
        StartCoroutine(SecondLuckDrawShow());

    }

    /// <summary>
    /// Starts the second stage by hand. SecondLuckDrawShow hides the button it belongs to.
    /// </summary>
    void ShowClick(GameObject go)
    {
        StartCoroutine(SecondLuckDrawShow());
    }

    IEnumerator SecondLuckDrawShow()
    {
        m_PowerShow.SetActive(false);
        m_PowerShow.SetActive(true);

        m_ClickShow.gameObject.SetActive(false);
        #region 顺次发出物品

        // ShowVectorInit must run before the GetShowVector calls in the loop, which take one
        // target per good.
        LuckDrawSpace.LuckDrawShowVector.ShowVectorInit();

        foreach (var v in Client.LuckDrawMgr.Instance.LuckDrawGoodList)
        {
            StartCoroutine(ShowMissile(LuckDrawSpace.LuckDrawShowVector.GetShowVector(), Vector3.zero, 0.5f));
            // The 0.1 s stagger spreads out the launches. With ten goods they launch at 0 to 0.9
            // s, the loop ends at 1.0 s and clearing happens at 2.0 s, well after the last 0.5 s
            // flight ends at 1.4 s.
            yield return new WaitForSeconds(0.1f);

        }


        #endregion

        yield return new WaitForSeconds(1.0f);
        
        ClearShowMissile();
        m_kLuckDrawShowGood.LuckDrawDropOutShow();
    }

    IEnumerator ShowMissile(Vector3 to, Vector3 from, float iDuration)
    {

        #region 一个item 运动过去
        // Each call clones the template missile under the animation panel, starting at local zero
        // with unit scale, and tweens it from the given start point to the given target.
        var go = Instantiate(m_ShowMissile) as GameObject;
        if(go == null)
        {
            Log.Debug("居然不存在ShowMissile");
        }
        go.SetActive(true);
        go.transform.parent = m_MainChildPanel.gameObject.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;


        go.name = "Missile";
        TweenPosition tp = go.GetComponent<TweenPosition>();
        if (tp == null)
        {
            tp = go.AddComponent<TweenPosition>();
        }
        tp.to = to;
        tp.from = from;

        tp.duration = iDuration;
        tp.PlayForward();

        // The clone is recorded before the wait, so ClearShowMissile or a skip that happens
        // mid-flight still destroys it.
        m_ShowMissileLt.Add(go);
        #endregion
        yield return new WaitForSeconds(iDuration);
        // When its flight ends the clone is only hidden. It stays in the list until
        // ClearShowMissile runs.
        go.SetActive(false);
    }

    void ClearShowMissile()
    {
        foreach (var v in m_ShowMissileLt)
        {
            // DestroyImmediate removes each clone at once, and the list is then emptied so no
            // destroyed object stays referenced.
            GameObject.DestroyImmediate(v);
        }

        m_ShowMissileLt.Clear();
    }
    public void SkipLuckShow(GameObject go)
    {
        // StopAllCoroutines halts every coroutine on this behaviour, including the staged
        // animation and any flying ShowMissile. The skip then clears the clones and shows the
        // results directly.
        StopAllCoroutines();
        SetSkipBtnState(false);
        ClearShowMissile();
        m_kLuckDrawShowGood.LuckDrawDropOutShow();
    }
    #endregion
    /// <summary>
    /// Shown at the start of either launch effect and hidden when the show is skipped.
    /// </summary>
    public void SetSkipBtnState(bool bState)
    {
        m_SkipBtn.gameObject.SetActive(bState);
    }
    #endregion


}
