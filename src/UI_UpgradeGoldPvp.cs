/*
 * Drives the entry window for a balanced 1v1 PVP battle. On setup it opens SetUnitInfoUI at a
 * marker transform's position so the player can choose a hero, magic and units. The start button
 * checks that the feature is switched on and that all unit slots are filled. It then writes the
 * match settings into the data managers and asks the client to start.
 * UpgradeGoldPvpChooseListHandler is one shared handler that passes choices from the choose lists
 * back to SetUnitInfoUI and reopens this window when ArmsIntoUI closes.
 */
using UnityEngine;

public class UpgradeGoldPvp : UIBase {
    UIButton m_kStartPvp;
    UIButton m_kCloseBtn;
    Transform m_kTransform;
    public static string GetUIName_Impl() {
        return "PVPUI/UpgradeGoldPvp";
    }

    public override void FirstInit(params object[] arg) {
        base.FirstInit(arg);
        // Init runs inside Initialization, so the buttons and the marker transform are bound
        // before SetUnitInfoUI is positioned.
        Initialization();
    }

    protected override void Init() {
        m_kStartPvp = this.FindChild<UIButton>("StartBtn");
        UIEventListener.Get(m_kStartPvp.gameObject).onClick = OnClick;

        m_kCloseBtn = this.FindChild<UIButton>("CloseBtn");
        UIEventListener.Get(m_kCloseBtn.gameObject).onClick = CloseUI;

        m_kTransform = this.FindChild<Transform>("Trans");
    }

    public override void Initialization() {
        Init();
        // ShowUI comes first so that GetUI returns the opened instance. It is then given the
        // marker's local position, this window as owner, and the UpgradePvp handler type.
        UISystem.ShowUI<SetUnitInfoUI>();
        UISystem.GetUI<SetUnitInfoUI>().Init(m_kTransform.localPosition, Vector3.one,base.gameObject, SetUnitInfoUI.HandlerType.UpgradePvp);
    }

    public void OnClick(GameObject go) {
        // When OccupySchedule is switched off, its description is shown as a tip and nothing else
        // happens.
        if (!OccupySchedule.bOn) {
            TextTip.Instance.ShowTextTips(OccupySchedule.szDes);
            return;
        }
        if (Singleton<ArmsDataMgr>.Instance.IsCardFull()) {
            // Copies the selected units, battle type and PVP type, and sets the town state, all
            // before SendSartGame is called. This window is destroyed only after the start request
            // is sent.
            Singleton<PVPMatchUIDataMgr>.Instance.SelectArmsList = Singleton<ArmsDataMgr>.Instance.SelectArmsList;
            Singleton<PVPMatchUIDataMgr>.Instance.PVPMathBattleType = PVPBattleType.BalanceBattle;
            Singleton<LevelDataMgr>.Instance.PVPType = LevelDataMgr.PVPTYPE.PVPST_NEW1V1;
            Singleton<ClientMain>.Instance.ETownState = TownState.TS_PVP_CHOOSE;
            Singleton<ClientMain>.Instance.SendSartGame();
            UISystem.DestroyUI<UpgradeGoldPvp>();
        } else {
            // With any empty slot, a tip is shown and the window stays open.
            TextTip.Instance.ShowTextTips("有空的槽位，请配满上阵兵种");
        }
    }
    public void CloseUI(GameObject go)
    {
        UISystem.DestroyUI<UpgradeGoldPvp>();
    }
}


public class UpgradeGoldPvpChooseListHandler : IChooseListHandler {
    /// <summary>
    /// One static instance serves every caller. It keeps no state of its own.
    /// </summary>
    public static UpgradeGoldPvpChooseListHandler Instance = new UpgradeGoldPvpChooseListHandler();

    public void OnHideChooseList() {
        if (UISystem.IsUIExist<SetUnitInfoUI>()) {
            UISystem.GetUI<SetUnitInfoUI>().HideGoodWnd();
        }
    }

    public void OnSaveBarrackInfo() {
        // Saving and closing both replace ArmsIntoUI with this window.
        UISystem.DestroyUI<ArmsIntoUI>();
        UISystem.ShowUI<UpgradeGoldPvp>();
    }

    public void OnArmsIntoUIClose() {
        UISystem.DestroyUI<ArmsIntoUI>();
        UISystem.ShowUI<UpgradeGoldPvp>();
    }

    public void OnSetHeroChoose(uint uHeroID, int heroLv = 0, int heroStar = 0) {
        // Reads the hero's unit row and its skill row. Only the unit icon name is passed on to
        // SetUnitInfoUI.
        Table.Skill kSkill = Logic.StaticData.KSkillTableInfo.Get(Logic.StaticData.KUnitTableInfo.Get((int)uHeroID).iSkillTypeID);
        UISystem.GetUI<SetUnitInfoUI>().SetHeroIntoIcon(Logic.StaticData.KUnitTableInfo.Get((int)uHeroID).sIcon);
    }

    public void OnSetMagicChoose(uint uMagicID, int iLevel) {
        // The existence check makes these calls do nothing when SetUnitInfoUI is not open.
        if (UISystem.IsUIExist<SetUnitInfoUI>()) {
            UISystem.GetUI<SetUnitInfoUI>().SetMagicIcon(Logic.StaticData.KMagicalTableInfo.Get(uMagicID, iLevel).sMagicIcon);
        }
    }

    public void OnHideChooseSet() {
        if (UISystem.IsUIExist<SetUnitInfoUI>()) {
            UISystem.GetUI<SetUnitInfoUI>().HideGoodWnd();
        }
    }

    public void OnSetSuperUnit(uint id) {
        // 跳转到SetUnitInfoUI.cs里的相关处理
        if (UISystem.IsUIExist<SetUnitInfoUI>()) {
            UISystem.GetUI<SetUnitInfoUI>().SetSuperIcon(id);
        }
    }
}
