/*
 * Runs the sweep panel for one level: a one-sweep button, a multi-sweep button, a count adjusted
 * through DelegateM callbacks, and labels for remaining attempts and sweep cards. Initialization
 * must be called first. It binds everything through Init, then loads the level's attempt cap and
 * power cost and tints the buttons. The tint only signals availability: ClickMopUpBtn repeats the
 * checks on star value, cards, remaining attempts and power before sending the request, and a
 * short lock after each click blocks repeats. kBarrierDataUpdate reruns the label and tint updates
 * whenever level data changes.
 */
using Client;
using UnityEngine;

public class MopUpButton : UIBase
{
    UIButton m_MopUpBtn;
    UIButton m_MopUpTenBtn;
    UIButton m_AddCountBtn;
    UIButton m_SubtractCountBtn;
    UILabel m_MopCountLabel;
    UILabel m_MopUpCardCountLabel;
    UILabel m_MopUpTenLabel;
    /// <summary>
    /// Count shown by the add and subtract buttons; it is set to 0 when no sweep cards are held.
    /// </summary>
    int iMopUpCount = 1;
    /// <summary>
    /// Number of sweeps the multi button performs: the attempt cap limited to 10, set in
    /// SetMopUpLabel.
    /// </summary>
    int iMopUpTenCount;
    UILabel m_SurplusCountLabel;
    int iMopUpMaxCount;
    uint uLevelID;
    /// <summary>
    /// Together with fTime this forms a click lock: ClickMopUpBtn sets it and Update clears it
    /// after about 0.5 seconds.
    /// </summary>
    bool bClickMopUPBtn;

    int iNeedPowerCount;

    float fTime;
    uint MopUpCardId;

    public override void Breath()
    {
        base.Breath();
    }

    /// <summary>
    /// Removes the handlers this panel registered so the shared delegates stop calling into a
    /// destroyed object.
    /// </summary>
    void OnDestroy()
    {
        DelegateM.kSubTractCountDelegate = null;
        DelegateM.kBarrierDataUpdate -= SetLabel;
        DelegateM.kBarrierDataUpdate -= UpdateMopUpBtnState;
    }

    void Update()
    {
        if (bClickMopUPBtn)
        {
           
            // Adds frame time until 0.5 s is reached, then releases the lock; at 60 fps that is
            // about 30 frames.
            if (fTime < 0.5f)
            {
                fTime += Time.deltaTime;
            }
            else
            {
                fTime = 0;

                bClickMopUPBtn = false;
            }
            
        }
       
    }

    protected override void Init()
    {
        base.Init();

        m_MopUpBtn = FindChild<UIButton>("MopUpOneBtn");
        UIEventListener.Get(m_MopUpBtn.gameObject).onClick = ClickMopUpBtn;
        m_MopUpTenBtn = FindChild<UIButton>("MopUpTenBtn");
        UIEventListener.Get(m_MopUpTenBtn.gameObject).onClick = ClickMopUpBtn;
        m_MopUpTenBtn = FindChild<UIButton>("MopUpTenBtn");

        m_AddCountBtn = FindChild<UIButton>("AddCountBtn");
        DelegateM.kAddCountDelegate = ClickAddCountBtn;

        m_SubtractCountBtn = FindChild<UIButton>("SubtractCountBtn");
        DelegateM.kSubTractCountDelegate = ClickSubTractCountBtn;


        // Removing before adding keeps exactly one subscription each when Init runs again through
        // Initialization.
        DelegateM.kBarrierDataUpdate -= SetLabel;
        DelegateM.kBarrierDataUpdate -= UpdateMopUpBtnState;
        DelegateM.kBarrierDataUpdate += SetLabel;
        DelegateM.kBarrierDataUpdate += UpdateMopUpBtnState;

        m_MopUpBtn.ButtonSound = "UISound/BigButton";
        m_MopUpBtn.duration = 0.01f;
        m_MopUpTenBtn.duration = 0.01f;
        m_MopUpTenBtn.ButtonSound = "UISound/BigButton";
        m_AddCountBtn.ButtonSound = "UISound/BigButton";
        m_SubtractCountBtn.ButtonSound = "UISound/BigButton";


        m_SurplusCountLabel = FindChild<UILabel>("SurplusCountLabel");
        m_MopUpTenLabel = FindChild<UILabel>("MopUpTenLabel");
        m_MopCountLabel = FindChild<UILabel>("MopCountLabel");
        m_MopUpCardCountLabel = FindChild<UILabel>("MopUpCardCountLabel");
        m_MopUpCardCountLabel.gameObject.SetActive(false);

        // Row 0 of the global table gives the item id used as the sweep card.
        MopUpCardId = Logic.StaticData.KGlobalTableInfo.At(0).uMopUpItemID;
        if (Client.ItemDataManager.GetItemNumFromIID(MopUpCardId) == 0)
        {
            // With no cards the count becomes 0; otherwise it keeps its current value.
            iMopUpCount = 0;
        }
        m_MopCountLabel.text = iMopUpCount.ToString();
    }

    public void Initialization(uint uBarrierID, int iNeedPowerNumber)
    {
        Init();

        uLevelID = uBarrierID;

        // The cap must be loaded before SetMopUpLabel, which derives the multi-sweep count from
        // it, and iNeedPowerCount must be set before UpdateMopUpBtnState, which compares it with
        // current power.
        iMopUpMaxCount = Logic.StaticData.KBarrierTableInfo.Get(uLevelID).iTimeMax;

        SetMopUpLabel();

        iNeedPowerCount = iNeedPowerNumber;

        UpdateMopUpBtnState();

    }

    void SetLabel()
    {
        SetMopUpLabel();
    }

    void SetMopUpLabel()
    {
        // Shows remaining over cap: a cap of 5 with 2 used today shows 3/5.
        m_SurplusCountLabel.text = (iMopUpMaxCount - Singleton<MopUpDataMgr>.Instance.GetMopUpCount(uLevelID) ).ToString() + "/" + iMopUpMaxCount.ToString();

        // A cap of 5 gives 5 sweeps; a cap of 20 gives 10.
        iMopUpTenCount = iMopUpMaxCount > 10 ? 10 : iMopUpMaxCount;

        m_MopUpTenLabel.text = "扫荡" + iMopUpTenCount +  "次";

        // The card count label is shown only in the PVE choose town state; Init hides it
        // otherwise.
        if (Singleton<ClientMain>.Instance.ETownState == TownState.TS_PVE_CHOOSE)
        {
            m_MopUpCardCountLabel.gameObject.SetActive(true);
            m_MopUpCardCountLabel.text = "扫荡卡剩余数量：" + Client.ItemDataManager.GetItemNumFromIID(301);
        }
    }

    /// <summary>
    /// True means too few attempts remain: with cap 5, 3 used and 3 requested, 2 is less than 3, so
    /// it returns true and the sweep is blocked.
    /// </summary>
    bool bMopUpCountNotEnough(int MopUpCount)
    {
        int iCount = Singleton<MopUpDataMgr>.Instance.GetMopUpCount(uLevelID);
        if (iMopUpMaxCount - iCount < MopUpCount)
        {
            return true;
        }
        return false;
    }

    void UpdateMopUpBtnState()
    {
        SetMopUpBtnState();
        SetMopUpTenBtn();
    }

    /// <summary>
    /// Tints the one-sweep button white only when the level has a record, its star value is 7, at
    /// least one card is held, power covers one sweep and one attempt remains; otherwise it is
    /// tinted black.
    /// </summary>
    void SetMopUpBtnState()
    {
        if (Singleton<LevelDataMgr>.Instance.BarrierData.ContainsKey(uLevelID))
        {
            if (Singleton<LevelDataMgr>.Instance.BarrierData[uLevelID].iStar != 7 
                ||  Client.ItemDataManager.GetItemNumFromIID(MopUpCardId) < 1 
                ||  iNeedPowerCount > Singleton<CharacterDataMgr>.Instance.GetPower()
                || bMopUpCountNotEnough(1))
            {
                ChangeButtonColor(m_MopUpBtn, false);
            }
            else
            {
                ChangeButtonColor(m_MopUpBtn, true);
            }
        }
        else
        {
            ChangeButtonColor(m_MopUpBtn, false);
        }
    }

    /// <summary>
    /// The same test for the multi button, scaled by iMopUpTenCount: a power cost of 6 with 10
    /// sweeps needs 60 power, plus 10 cards and 10 remaining attempts.
    /// </summary>
    void SetMopUpTenBtn()
    {
        if (Singleton<LevelDataMgr>.Instance.BarrierData.ContainsKey(uLevelID))
        {
            if (Singleton<LevelDataMgr>.Instance.BarrierData[uLevelID].iStar != 7
                || Client.ItemDataManager.GetItemNumFromIID(MopUpCardId) < iMopUpTenCount
                || iNeedPowerCount * iMopUpTenCount > Singleton<CharacterDataMgr>.Instance.GetPower() 
                || bMopUpCountNotEnough(iMopUpTenCount))
            {
                ChangeButtonColor(m_MopUpTenBtn, false);
            }
            else
            {
                ChangeButtonColor(m_MopUpTenBtn, true);
            }
        }
        else
        {
            ChangeButtonColor(m_MopUpTenBtn, false);
        }
    }

    /// <summary>
    /// Sets all four button state colours and every child sprite, so the tint holds in any button
    /// state; clicks still reach ClickMopUpBtn either way.
    /// </summary>
    void ChangeButtonColor(UIButton _button, bool bShow)
    {
        if (!bShow)
        {
            _button.defaultColor = Color.black;
            _button.disabledColor = Color.black;
            _button.hover = Color.black;
            _button.pressed = Color.black;
             UISprite[] sprites = _button.gameObject.GetComponentsInChildren<UISprite>();

            foreach (UISprite sp in sprites)
            {
                sp.color = Color.black;
            }
        }
        else
        {
            _button.defaultColor = UnityEngine.Color.white;
            _button.disabledColor = Color.white;
            _button.hover = Color.white;
            _button.pressed = Color.white;

            UISprite[] sprites = _button.gameObject.GetComponentsInChildren<UISprite>();

            foreach(UISprite sp in sprites)
            {
                sp.color = Color.white;
            }

        }
    }

    void ClickMopUpBtn(GameObject go)
    {
        if (bClickMopUPBtn)
            return;
        int iCount = 1;
        int iNeedPower = iNeedPowerCount;
        // Both buttons share this handler and are told apart by GameObject name, so a renamed
        // MopUpTenBtn would sweep only once.
        if(go.name == "MopUpTenBtn")
        {
            iCount = iMopUpTenCount;
            iNeedPower *= iMopUpTenCount;
        }
        // The lock is taken before validation, so a rejected click also blocks further clicks for
        // 0.5 s.
        bClickMopUPBtn = true;
        // Checks run in this order: stars, cards, attempts, power. The first failure shows its tip
        // and no request is sent. A level with no record gets the same tip as too few stars.
        if (Singleton<LevelDataMgr>.Instance.BarrierData.ContainsKey(uLevelID))
        {
            if (Singleton<LevelDataMgr>.Instance.BarrierData[uLevelID].iStar != 7)
            {
                TextTip.Instance.ShowTextTips("通关并达到三星后才可以扫荡！");
                return;
            }
            
            if (Client.ItemDataManager.GetItemNumFromIID(MopUpCardId) < iCount)
            {
                TextTip.Instance.ShowTextTips("扫荡卡不足，无法进行这么多次的扫荡！");
                return;
            }

            if (bMopUpCountNotEnough(iCount))
            {
                TextTip.Instance.ShowTextTips("当前关卡剩余挑战次数不足，请等待次日刷新！！");
                return;
            }
            if (iNeedPower > Singleton<CharacterDataMgr>.Instance.GetPower())
            {
                TextTip.Instance.ShowTextTips("体力不足 无法开始扫荡！");
                return;
            }
        }
        else
        {
            TextTip.Instance.ShowTextTips("通关并达到三星后才可以扫荡！");
            return;
        }

        Protocol.MopUpNetWork.Instance.SendMopUp(uLevelID, iCount);
    }

    void ClickAddCountBtn()
    {
        if (Client.ItemDataManager.GetItemNumFromIID(MopUpCardId) == 0)
        {
            TextTip.Instance.ShowTextTips("扫荡卡不够，无法增加次数啦！");
            return;
        }
        // Caps the count at the number of cards held: with 3 cards it goes 1, 2, 3 and then
        // refuses.
        if (Client.ItemDataManager.GetItemNumFromIID(MopUpCardId) == iMopUpCount )
        {
            TextTip.Instance.ShowTextTips("不能进行更多的扫荡次数了！");
            return;
        }
        iMopUpCount++;

        m_MopCountLabel.text = iMopUpCount.ToString();
    }

    void ClickSubTractCountBtn()
    {

        // The floor is 1, so a count of 0, set when no cards were held, stays at 0.
        if (iMopUpCount <= 1)
        {
            return;
        }
        iMopUpCount--;
        m_MopCountLabel.text = iMopUpCount.ToString();
    }

    /// <summary>
    /// 首先检查是否满足扫荡条件
    /// </summary>
    bool CanClickMopUpBtn()
    {
        bool bIsPassed = false;
       
        if (Singleton<LevelDataMgr>.Instance.GetBarrierStar().ContainsKey(uLevelID))
        {
            int iStarNum = Singleton<LevelDataMgr>.Instance.GetBarrierStar()[uLevelID];

            if (iStarNum == 7)
            {
                bIsPassed = true;
            }
            else
            {
                bIsPassed = false;
            }
        }
        return bIsPassed;

    }


}
