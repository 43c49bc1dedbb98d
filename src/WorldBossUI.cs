/*
 * Shows the world boss's time left, HP, diamond cost and the player's total damage from
 * WorldBossNetwork, and fills a ranking grid of up to ten rows from PVPRankDataMrg's list. The
 * challenge button checks a one-shot flag, whether the boss is still there and the cooldown before
 * asking WorldBossNetwork to start the fight. WorldBossChooseListHandler routes the squad editor's
 * callbacks to the SetUnitInfoUI panel and reopens this screen when the editor saves or closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Protocol;
using Logic;

/// <summary>
/// World-boss menu: the boss's time left, HP and challenge cost, the damage ranking, the squad
/// panel and the challenge button.
/// </summary>
public class WorldBossUI : UIBase
{
    /// <summary>
    /// Set once the challenge is sent; further clicks send nothing until the screen is shown again.
    /// </summary>
    public bool bSendProtocol = false;

    private UILabel m_LeftTimeLabel;
    private UILabel m_BossHpLabel;
    private UILabel m_CostLabel;
    private UILabel m_SelfDamageLabel;
    private UIGrid m_RankGrid;
    private GameObject m_RankTemp;
    /// <summary>
    /// Number of ranking rows asked for and shown.
    /// </summary>
    private const int RankShowNum = 10;

    public static string GetUIName_Impl()
    {
        return "WorldBossUI/WorldBossUI";
    }

    public override void FirstInit(params object[] arg)
    {
        Init();
    }

    protected override void Init()
    {
        m_LeftTimeLabel = FindChild<UILabel>("LeftTimeLabel");
        m_BossHpLabel = FindChild<UILabel>("BossHpLabel");
        m_CostLabel = FindChild<UILabel>("CostLabel");
        m_SelfDamageLabel = FindChild<UILabel>("SelfDamageLabel");
        m_RankGrid = FindChild<UIGrid>("RankGrid");
        m_RankTemp = FindChild("RankTemp");
        m_RankTemp.SetActive(false);
        UIEventListener.Get(FindChild("ChallengeBtn")).onClick = OnClickChallenge;
        UIEventListener.Get(FindChild("CloseBtn")).onClick = OnClickClose;

        // The squad panel is set up once, in Init, with this screen's GameObject and the WorldBoss
        // handler type, not on every Show.
        UISystem.ShowUI<SetUnitInfoUI>();
        UISystem.GetUI<SetUnitInfoUI>().Init(new Vector3(231f, -21f, 0f), new Vector3(0.8f, 0.8f, 0.8f), gameObject, SetUnitInfoUI.HandlerType.WorldBoss);
    }

    public override void Show()
    {
        base.Show();
        // Cleared on each Show, so the challenge button works again after the screen comes back.
        bSendProtocol = false;
        SetBossInfo();
        // The list is appended to on every reply, so it is asked for only while empty; the squad
        // editor empties it before it destroys this screen.
        if (Singleton<PVPRankDataMrg>.Instance.PVPFightListData.Count == 0)
        {
            Singleton<PVPRankDataMrg>.Instance.SendQueryToplistByType(SeToplistType.STT_WORLDBOSS, 0, RankShowNum);
        }
        else
        {
            UpdateRankGrid();
        }
    }

    private void SetBossInfo()
    {
        WorldBossNetwork kBoss = WorldBossNetwork.Instance;
        int iTime = kBoss.GetCurBossLeftTime();
        // iTime is in seconds: 5400 gives 1 hour (时) and 30 minutes (分), and leftover seconds are
        // dropped.
        m_LeftTimeLabel.text = (iTime / 3600) + "时" + (iTime % 3600 / 60) + "分";
        m_BossHpLabel.text = kBoss.iBossHP.ToString();
        m_CostLabel.text = kBoss.iCostDiamond.ToString();
        m_SelfDamageLabel.text = kBoss.IAllBossDamage.ToString();
    }

    public void UpdateRankGrid()
    {
        // Rows are destroyed from the last child down; Destroy only takes effect at the end of the
        // frame.
        for (int i = m_RankGrid.transform.childCount - 1; i >= 0; i--)
        {
            GameObject.Destroy(m_RankGrid.transform.GetChild(i).gameObject);
        }
        List<PlayerPVPData> list = Singleton<PVPRankDataMrg>.Instance.PVPFightListData;
        // Shows at most RankShowNum rows even when the list holds more, and rank numbers start at
        // 1 for index 0.
        for (int i = 0; i < list.Count && i < RankShowNum; i++)
        {
            GameObject go = Instantiate(m_RankTemp);
            go.SetActive(true);
            go.name = "Rank" + i;
            go.transform.parent = m_RankGrid.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            UISystem.FindChildInGameObject<UILabel>(go, "RankLabel").text = (i + 1).ToString();
            UISystem.FindChildInGameObject<UILabel>(go, "NameLabel").text = list[i].sName;
            UISystem.FindChildInGameObject<UILabel>(go, "DamageLabel").text = list[i].iRankValue.ToString();
        }
        m_RankGrid.Reposition();
    }

    private void OnClickChallenge(GameObject go)
    {
        if (bSendProtocol)
        {
            return;
        }
        // The checks run in order, boss gone and then cooldown; either one shows a tip and sends
        // nothing.
        if (!WorldBossNetwork.Instance.GetCurBossValid())
        {
            TextTip.Instance.ShowTextTips("世界Boss已离开");
            return;
        }
        // kCDEnd is compared with local DateTime.Now, so the cooldown is judged by the device
        // clock.
        if (WorldBossNetwork.Instance.kCDEnd > DateTime.Now)
        {
            TextTip.Instance.ShowTextTips("挑战冷却中");
            return;
        }
        // The fight changes the ranking, so it is asked for again when this screen next shows.
        Singleton<PVPRankDataMrg>.Instance.PVPFightListData.Clear();
        WorldBossNetwork.Instance.ChallengeBossReq();
    }

    private void OnClickClose(GameObject go)
    {
        UISystem.DestroyUI<WorldBossUI>();
    }
}

/// <summary>
/// Squad-editor callbacks for the world-boss squad, reached through the shared static Instance.
/// </summary>
public class WorldBossChooseListHandler : IChooseListHandler
{
    public static WorldBossChooseListHandler Instance = new WorldBossChooseListHandler();
    public void OnHideChooseList()
    {
        if (UISystem.IsUIExist<SetUnitInfoUI>())
        {
            UISystem.GetUI<SetUnitInfoUI>().HideGoodWnd();
        }
    }

    public void OnSaveBarrackInfo()
    {
        // Saving and closing both destroy ArmsIntoUI and show WorldBossUI again, whose Show resets
        // the challenge flag and refreshes the boss info.
        UISystem.DestroyUI<ArmsIntoUI>();
        UISystem.ShowUI<WorldBossUI>();
    }

    public void OnArmsIntoUIClose()
    {
        UISystem.DestroyUI<ArmsIntoUI>();
        UISystem.ShowUI<WorldBossUI>();
    }

    public void OnSetHeroChoose(uint uHeroID, int heroLv = 0, int heroStar = 0)
    {
        // The hero's icon name comes from the unit table, looked up by the hero id.
        UISystem.GetUI<SetUnitInfoUI>().SetHeroIntoIcon(StaticData.KUnitTableInfo.Get((int)uHeroID).sIcon);
    }

    public void OnSetMagicChoose(uint uMagicID, int iLevel)
    {
        if (UISystem.IsUIExist<SetUnitInfoUI>())
        {
            // The magic icon is looked up by both the magic id and its level.
            UISystem.GetUI<SetUnitInfoUI>().SetMagicIcon(StaticData.KMagicalTableInfo.Get(uMagicID, iLevel).sMagicIcon);
        }
    }

    public void OnHideChooseSet()
    {
        if (UISystem.IsUIExist<SetUnitInfoUI>())
        {
            UISystem.GetUI<SetUnitInfoUI>().HideGoodWnd();
        }
    }

    public void OnSetSuperUnit(uint unitId)
    {
        if (UISystem.IsUIExist<SetUnitInfoUI>())
        {
            UISystem.GetUI<SetUnitInfoUI>().SetSuperIcon(unitId);
        }
    }
}
