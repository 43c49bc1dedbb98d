/*
 * Expedition map screen. Initialization looks up widgets, binds buttons, shows the remaining reset
 * count, sets the map type, rebuilds ExpeditionMap and updates the chest label. It also opens the
 * chest screen when ExpeditionMgr has flagged a newly reached chest. Handlers open the chest view,
 * a reset confirmation, help text, or return to town.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExpeditionUI : UIBase
{
    public static string GetUIName_Impl()
    {
        return "ExpeditionUI/ExpeditionUI";
    }
    public int MapWidth
    {
        get { return m_MapWidth; }
        set { m_MapWidth = value; }
    }
    public int MapHeight
    {
        get { return m_MapHeight; }
    }
    UIButton m_Btn_Return;
    UIButton m_ResetBtn;
    ExpeditionMap m_ExpeditionMap;
    UILabel m_CountLabel;

    //帮助信息
    GameObject m_HelpInfo;
    UIButton m_HelpInfoBtn;
    UIButton m_CloseHelpInfoBtn;
    UILabel m_TreasureChestLabel;
    UIButton m_TreasureChestBtn;
    int m_MapHeight;
    int m_MapWidth;
    public override void FirstInit(params object[] arg)
    {
        Initialization();
        // Entering the screen switches the client into the expedition-choosing town state. Return
        // sets it back to TS_NONE.
        Singleton<ClientMain>.Instance.ETownState = TownState.TS_EXPEDION_CHOOSE;
        UIMain.Instance.EUIState = UIMain.UIState.US_TOWN;
        AudioManager.instance.PlayBKSound("BackGround", true);
    }
    public override void Initialization()
    {
        m_Btn_Return = FindChild<UIButton>("Btn_Return");
        m_Btn_Return.ButtonSound = "UISound/BigButton";
        UIEventListener.Get(m_Btn_Return.gameObject).onClick = Return;
        //map
        m_MapHeight = FindChild<UISprite>("ExpeditionTexture").height;
        m_MapWidth = FindChild<UISprite>("ExpeditionTexture").width;
        m_ExpeditionMap = FindChild<ExpeditionMap>("ExpeditionMap");

        m_CountLabel = FindChild<UILabel>("CountLabel");
        m_ResetBtn = FindChild<UIButton>("ResetBtn");
        m_ResetBtn.ButtonSound = "UISound/BigButton";
        UIEventListener.Get(m_ResetBtn.gameObject).onClick = ClickResetBtn;
        m_TreasureChestLabel = FindChild<UILabel>("TreasureChestLabel");

        m_HelpInfo = FindChild("HelpInfo");
        m_HelpInfo.SetActive(false);
        m_HelpInfoBtn = FindChild<UIButton>("ShowHelpBtn");
        UIEventListener.Get(m_HelpInfoBtn.gameObject).onClick = ShowHelpInfo;
        m_HelpInfoBtn.ButtonSound = "UISound/BigButton";
        m_CloseHelpInfoBtn = FindChild<UIButton>("CloseHelpInfoBtn");
        UIEventListener.Get(m_CloseHelpInfoBtn.gameObject).onClick = HideHelpInfo;
        m_CloseHelpInfoBtn.ButtonSound = "UISound/BigButton";

        m_TreasureChestBtn = FindChild<UIButton>("TreasureChestBtn");
        UIEventListener.Get(m_TreasureChestBtn.gameObject).onClick = ClickTreasureCheatBtn;
        m_TreasureChestBtn.ButtonSound = "UISound/BigButton";

        m_CountLabel.text = "剩余次数：" + Singleton<ExpeditionMgr>.Instance.Data.SurplusCount.ToString();

        ShowMapInfo(EnumMapType.Map_Expedition);


        SetTreasureChestLabel();
        //显示新得到的藏宝
        if(Singleton<ExpeditionMgr>.Instance.BNeedShowGetTreasureCheat)
        {
            ShowGetTreasureCheatUI();
        }
    }
    void ClickTreasureCheatBtn(GameObject go)
    {
        // If the current level's chest has already been claimed, the screen is refused with a tip.
        if (ExpeditionMgr.Instance.GetTreasureChest(ExpeditionMgr.Instance.UCurrentLevelMapID))
        {
            TextTip.Instance.ShowTextTips("刷新后可再次装满宝箱");
            return;
        }
        UISystem.ShowUI<TreasureCheatUI>(null);
        Dictionary<uint, int> temp = new Dictionary<uint,int>();
        // The chest screen always shows the first chest barrier. An empty item map is passed when
        // that barrier has no entry, and the chest list must hold at least one barrier.
        if(ExpeditionMgr.Instance.LevelIDWithRanLib.ContainsKey(ExpeditionMgr.Instance.Treasurechest[0]))
        {
            temp = ExpeditionMgr.Instance.LevelIDWithRanLib[ExpeditionMgr.Instance.Treasurechest[0]];
        }
        UISystem.GetUI<TreasureCheatUI>().Init(temp,ExpeditionMgr.Instance.Treasurechest[0]);
    }
    void ShowGetTreasureCheatUI()
    {
        UISystem.ShowUI<TreasureCheatUI>(null);
        Dictionary<uint, int> temp = new Dictionary<uint, int>();
        if (ExpeditionMgr.Instance.LevelIDWithRanLib.ContainsKey(ExpeditionMgr.Instance.Treasurechest[0]))
        {
            temp = ExpeditionMgr.Instance.LevelIDWithRanLib[ExpeditionMgr.Instance.Treasurechest[0]];
        }
        UISystem.GetUI<TreasureCheatUI>().Init(temp, ExpeditionMgr.Instance.Treasurechest[0]);
        ExpeditionMgr.Instance.BNeedShowGetTreasureCheat = false;
    }
    void ShowHelpInfo(GameObject go)
    {
        m_HelpInfo.SetActive(true);
    }
    void HideHelpInfo(GameObject go)
    {
        m_HelpInfo.SetActive(false);
    }
    void Return(GameObject go)
    {
        // Town UI and player panel are shown before the state is reset and this screen is
        // destroyed.
        UISystem.ShowUI<TownUI>(null);
        UISystem.ShowUI<PlayerDateUI>(null);
        Singleton<ClientMain>.Instance.ETownState = TownState.TS_NONE;
        UISystem.GetUI<PlayerDateUI>().MoveHead(TargetUI.TARGET_TOWN);
        UISystem.DestroyUI<ExpeditionUI>();
    }
    void ClickResetBtn(GameObject go)
    {
        // A reset with no remaining count only shows a tip. Otherwise, a confirmation is shown
        // with SendRefreshExpeditionInfo as its confirm callback.
        if (ExpeditionMgr.Instance.Data.SurplusCount <= 0)
        {
            TextTip.Instance.ShowTextTips("当前已无可用的刷新次数，次日将会重置刷新次数");
        }
        else
        {
            UISystem.ShowUI<TopUpTips>(null);
            UISystem.GetUI<TopUpTips>().SetLabel("重置后，将会再次从第一层开始并且会刷新每层的固定阵容", Protocol.ExpeditionNetwork.Instance.SendRefreshExpeditionInfo, null, "好的", "不了");
            UISystem.GetUI<TopUpTips>().SetTitleLabel("是否重置历练模式?");
        }
    }

    void SetTreasureChestLabel()
    {
        uint TreasureID = ExpeditionMgr.Instance.Treasurechest[0];
        // If the first chest barrier is missing from the table, the label keeps its previous text.
        if (null == Logic.StaticData.KBarrierTableInfo.Get(TreasureID))
        {
            return;
        }
        string temptext;
        if(ExpeditionMgr.Instance.GetTreasureChest(TreasureID))
        {
            temptext = "刷新后可再次填满宝箱";
        }
        else
        {
            temptext = "通关" + Logic.StaticData.KBarrierTableInfo.Get(TreasureID).sMapName + "获得";
        }
        m_TreasureChestLabel.text = temptext;
    }
    public void ShowMapInfo(EnumMapType type)
    {
        // The map type is set on LevelDataMgr before the map rebuilds, and a missing map component
        // is skipped.
        Singleton<LevelDataMgr>.Instance.LevelData.MapType = type;

        if (m_ExpeditionMap != null) m_ExpeditionMap.Initialization();
    }
}
