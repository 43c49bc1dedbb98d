using System.Linq;
using System.Threading;
using Protocol;
using UnityEngine;
using Xunit;
using static NetworkFixture;

// Barracks, heroes, magic cards and super units, from town, against the stand-in server: each step is paid
// from the record at its table cost, and refused without a request when the record is short.
[TestCaseOrderer("ByNameOrderer", "Game.Tests")]
public class UnitsTests
{
    readonly NetworkFixture net;

    public UnitsTests()
    {
        net = NetworkFixture.InTown();
    }

    static T Shown<T>() where T : UIBase
    {
        Assert.True(NetworkFixture.RunUntil(() => UISystem.IsUIExist<T>() && UISystem.GetUI<T>().IsVisible()));
        return UISystem.GetUI<T>();
    }

    static int Gold()
    {
        return Singleton<CharacterDataMgr>.Instance.GetGold();
    }

    static int Items(uint id)
    {
        return Client.ItemDataManager.GetItemNumFromIID(id);
    }

    static uint Id(string code)
    {
        return (uint)Logic.BeSupport.IDStrToInt(code);
    }

    // A tip with this text shows, and no request of this kind goes out.
    void Refused(string tip, SeCLCmd cmd)
    {
        int sent = net.Server.Received().Length;
        Assert.True(NetworkFixture.RunUntil(() => GameObject.Find("UI Root").transform.Cast<Transform>()
            .Any(t => t.name == "Tips(Clone)" && t.Find("msg").GetComponent<UILabel>().text == tip)));
        Thread.Sleep(200);
        Assert.DoesNotContain((ushort)cmd, net.Server.Received().Skip(sent));
    }

    static ChooseArmInfoUI OpenUnit(string code)
    {
        Click(UISystem.GetUI<TownUI>().FindChild("Btn_Barracks"));
        BarracksCard card = Shown<BarracksUI>().GetComponentsInChildren<BarracksCard>().First(c => c.CurrentID == Id(code));
        Click(card.transform.Find("Card").gameObject);
        return UISystem.GetUI<BarracksUI>().ChooseArmInfoUI;
    }

    // Back to the login screen through the settings' relogin, then in town as that account.
    static void Relogin(string account, string name)
    {
        NetworkFixture.Current.Relogin(account);
        Assert.True(NetworkFixture.RunUntil(() => UISystem.GetUI<TownUI>()?.IsVisible() == true && CharacterDataMgr.Instance.GetName() == name));
    }

    static void CloseBarracks()
    {
        Click(UISystem.GetUI<BarracksUI>().ChooseArmInfoUI.FindChild("CloseBtn"));
        Click(UISystem.GetUI<BarracksUI>().FindChild("BarracksToMainUI_btn"));
        Shown<TownUI>();
    }

    [Fact]
    public void A_UnitAtThePlayersLevelIsNotLevelledUpNorALockedUnitUnlockedShortOfDiamonds()
    {
        ChooseArmInfoUI info = OpenUnit("UA02");

        Click(info.FindChild("GoldUpdate_btn"));

        Refused("兵种等级不能超过角色等级", SeCLCmd.CMD_CL_LEVELUPUNIT);
        Assert.Equal("3", info.FindChild<UILabel>("UnitLevel").text);
        CloseBarracks();
        info = OpenUnit("UB12");
        Click(info.FindChild("GetWayToggleBtn4"));
        UnitMissionItem gem = info.FindChild("UnlockGetWay").transform.Find("WayInfoGem").GetComponent<UnitMissionItem>();
        Assert.Equal("花费200钻石解锁", gem.m_NameLabel.text);
        Click(gem.m_GoButton);
        Refused("钻石不足！", SeCLCmd.CMD_CL_UNLOCKUNIT);
        CloseBarracks();
    }

    [Fact]
    public void B_BarracksLevelsUpAUnitForItsTableCost()
    {
        int gold = Gold(), badges = Items(4001);
        ChooseArmInfoUI info = OpenUnit("UA01");
        BarracksCard card = UISystem.GetUI<BarracksUI>().GetComponentsInChildren<BarracksCard>().First(c => c.CurrentID == Id("UA01"));
        Assert.Equal("1", info.FindChild<UILabel>("UnitLevel").text);
        Assert.Equal("100", info.FindChild<UILabel>("NeedGold").text);

        Click(info.FindChild("GoldUpdate_btn"));

        Assert.True(NetworkFixture.RunUntil(() => info.FindChild<UILabel>("UnitLevel").text == "2"));
        Assert.Equal(2, Singleton<PlayerUnitDataMgr>.Instance.GetLevelById(Id("UA01")));
        Assert.Equal("2", card.LVLabel.text);
        Assert.True(NetworkFixture.RunUntil(() => Gold() == gold - 100 && Items(4001) == badges - 1));
        Assert.Equal((gold - 100).ToString(), UISystem.GetUI<BarracksUI>().FindChild<UILabel>("Lb_PlayerGold").text);
        Click(info.FindChild("GetWayToggleBtn4"));
        Assert.Equal(new[] { "钻石抽奖", "每日签到（第3天）", "冲级奖励（10级）" }, info.FindChild("UpdateGetWay").transform.Find("WayGrid")
            .GetComponentsInChildren<UnitMissionItem>().Select(m => m.m_NameLabel.text));
        CloseBarracks();
    }

    [Fact]
    public void C_RankUpIsPaidThenRankAndLevelShortOfBadgesAreRefused()
    {
        int gold = Gold(), badges = Items(4001);
        ChooseArmInfoUI info = OpenUnit("UA01");
        Click(info.FindChild("DegreeElevationBtn6"));
        Assert.Equal("+1", info.FindChild<UILabel>("NextLevelLabel").text);

        Click(info.FindChild("UnlockBtn"));

        Assert.True(NetworkFixture.RunUntil(() => Singleton<PlayerUnitDataMgr>.Instance.GetRankLevelByID(Id("UA01")) == 2));
        Assert.True(NetworkFixture.RunUntil(() => info.FindChild<UILabel>("CurrentLevelLabel").text == "+1"));
        Assert.True(info.FindChild("CurrentLevelLabel").activeInHierarchy);
        Assert.Equal("+2", info.FindChild<UILabel>("NextLevelLabel").text);
        Assert.True(NetworkFixture.RunUntil(() => Gold() == gold - 500 && Items(4001) == badges - 5));
        // The rank-up's popup: the old stats are those of the unit's level 2 (Unit_Level 440 HP) at rank 1.
        Assert.True(NetworkFixture.RunUntil(() => UISystem.IsUIExist<UnitRankLevelUpgradeUI>() && UISystem.GetUI<UnitRankLevelUpgradeUI>().IsVisible()));
        Assert.Equal("440", UISystem.GetUI<UnitRankLevelUpgradeUI>().FindChild<UILabel>("OldHPLabel").text);
        Click(info.FindChild("UnlockBtn"));
        Refused("升阶材料不足！", SeCLCmd.CMD_CL_STARUPUNIT);
        Click(info.FindChild("GoldUpdate_btn"));
        Refused("碎片不足！", SeCLCmd.CMD_CL_LEVELUPUNIT);
        Assert.Equal(2, Singleton<PlayerUnitDataMgr>.Instance.GetLevelById(Id("UA01")));
        CloseBarracks();
    }

    [Fact]
    public void D_FeatureChosenOnTheTechnologyPageIsUnlockedForItsGold()
    {
        int gold = Gold();
        ChooseArmInfoUI info = OpenUnit("UA01");
        Click(info.FindChild("TechnologyToggleBtn2"));
        Assert.Equal("步兵强化", info.FindChild("UnitSkill1").transform.Find("SkillName").GetComponent<UILabel>().text);
        Click(info.FindChild("UnitSkill1"));
        Assert.True(info.FindChild("m_SkillName").activeInHierarchy);
        Assert.Equal("步兵强化", info.FindChild<UILabel>("m_SkillName").text);
        Assert.Equal("战斗中可将步兵升级为强化形态", info.FindChild<UILabel>("m_SkillText").text);
        Assert.Equal("300", info.FindChild<UILabel>("UnlockNeedGoldLabel").text);
        Assert.Equal("尚未解锁", info.FindChild<UILabel>("m_SkillUnlock").text);

        Click(info.FindChild("m_BtnSkillUnlock"));

        Assert.True(NetworkFixture.RunUntil(() => Singleton<PlayerUnitDataMgr>.Instance.GetUnitFeature(Id("UA01")) == 1));
        Assert.True(NetworkFixture.RunUntil(() => info.FindChild<UILabel>("m_SkillUnlock").text == "已解锁"));
        Assert.False(info.FindChild("UnlockNeedGoldLabel").activeInHierarchy);
        Assert.Contains((ushort)SeCLCmd.CMD_CL_UNLOCKUNITFEATURE, net.Server.Received());
        Assert.True(NetworkFixture.RunUntil(() => Gold() == gold - 300));
        CloseBarracks();
    }

    [Fact]
    public void E_LockedUnitIsUnlockedWithItsShards()
    {
        Assert.False(Singleton<ArmsDataMgr>.Instance.IsUnitUnLock((int)Id("UB07")));
        ChooseArmInfoUI info = OpenUnit("UB07");

        Assert.True(NetworkFixture.RunUntil(() => Singleton<ArmsDataMgr>.Instance.IsUnitUnLock((int)Id("UB07"))));
        Assert.Contains((ushort)SeCLCmd.CMD_CL_UNLOCKUNIT, net.Server.Received());
        Assert.True(NetworkFixture.RunUntil(() => Items(4002) == 0));
        Assert.True(NetworkFixture.RunUntil(() => info.gameObject.activeInHierarchy && info.IUnitID == (int)Id("UB07")));
        Assert.Equal(1, Singleton<PlayerUnitDataMgr>.Instance.GetRankLevelByID(Id("UB07")));
        CloseBarracks();
    }

    [Fact]
    public void F_HeroCardWithEnoughShardsRecruitsTheHero()
    {
        int shards = Items(2001);
        Click(UISystem.GetUI<TownUI>().FindChild("Btn_Hero"));
        HeroSystemUI heroes = Shown<HeroSystemUI>();
        HeroProInro card = heroes.GetComponentsInChildren<HeroProInro>().First(c => c.pyHeroData.HeroID == Id("UA04"));
        Assert.True(card.spLock.gameObject.activeSelf);
        Assert.True(card.m_zhaoSprite.enabled);

        Click(card.transform.Find("HeroCard").gameObject);

        Click(Shown<RewardUI>().FindChild("Sure_T"));
        Assert.Contains((ushort)SeCLCmd.CMD_CL_COMPOSEHERO, net.Server.Received());
        Assert.Equal(1, Singleton<CharacterHeroMgr>.Instance.GetPlayerHeroByID(Id("UA04")).Level);
        Assert.False(card.spLock.gameObject.activeSelf);
        Assert.False(card.m_zhaoSprite.enabled);
        Assert.Equal(shards - 10, Items(2001));
        Assert.False(UISystem.IsUIExist<RewardUI>());

        Click(heroes.FindChild("CloseBtn"));
        Click(heroes.FindChild("closeBtn1"));
        Shown<TownUI>();
        Assert.False(UISystem.IsUIExist<HeroSystemUI>());
    }

    [Fact]
    public void G_HeroIsLevelledAndStarredUpThenShortOfShards()
    {
        int gold = Gold(), shards = Items(2001);
        Click(UISystem.GetUI<TownUI>().FindChild("Btn_Hero"));
        HeroSystemUI heroes = Shown<HeroSystemUI>();
        Click(heroes.GetComponentsInChildren<HeroProInro>().First(c => c.pyHeroData.HeroID == Id("UA04")).transform.Find("HeroCard").gameObject);
        Click(heroes.FindChild("UpLevelTab"));
        Assert.Equal("200", heroes.FindChild("UpLevel").transform.Find("m_MoneyLabel").GetComponent<UILabel>().text);

        Click(heroes.FindChild("m_UpBtn"));
        Assert.True(NetworkFixture.RunUntil(() => HeroSystemUI.HeroData.Level == 2 && Gold() == gold - 200));
        Click(heroes.FindChild("UpStarTab"));
        Click(heroes.FindChild("m_UpStarBtn"));
        Assert.True(NetworkFixture.RunUntil(() => HeroSystemUI.HeroData.Rank == 2 && Gold() == gold - 1200 && Items(2001) == shards - 10));

        Click(heroes.FindChild("m_UpStarBtn"));
        Refused("材料不足", SeCLCmd.CMD_CL_STARUPHERO);
        Assert.Equal(2, Singleton<CharacterHeroMgr>.Instance.GetPlayerHeroByID(Id("UA04")).Rank);
        Click(heroes.FindChild("MaterialSlot"));
        Assert.Equal("钻石抽奖", heroes.FindChild<HeroGetWayUI>("StarGetWay").m_getWarRoot.GetComponentInChildren<MaterialItemUI>().m_nameLabel.text);
        Click(heroes.FindChild("closeBtn1"));
        Shown<TownUI>();

        // Friend has no gold: an equipment refine shows its notice, which offers the savings pot.
        Relogin("friend", "Friend");
        Click(UISystem.GetUI<TownUI>().FindChild("Btn_Hero"));
        heroes = Shown<HeroSystemUI>();
        Click(heroes.GetComponentsInChildren<HeroProInro>().First(c => c.pyHeroData.HeroID == Id("UA04")).transform.Find("HeroCard").gameObject);
        Click(heroes.FindChild("Equip0"));
        int sent = net.Server.Received().Length;
        Click(heroes.FindChild("m_upLevelBtn"));
        GameObject notice = Shown<MessageBoxUI>().FindChild("ErrorInfoPanel");
        Assert.Equal("金币不足，无法强化装备。", notice.transform.Find("LbTitle").GetComponent<UILabel>().text);
        Assert.DoesNotContain((ushort)SeCLCmd.CMD_CL_REFINEHEROEQUIP, net.Server.Received().Skip(sent));
        Click(notice.transform.Find("Btn_Center").gameObject);
        Click(Shown<SavingPotUI>().FindChild("CloseBtn"));
        Relogin("tester", "Tester");
    }

    [Fact]
    public void H_MagicCardLevelsUpThenShortOfScrollsIsRefused()
    {
        int gold = Gold();
        Click(UISystem.GetUI<TownUI>().FindChild("Btn_Magic"));
        MagicPageUI page = Shown<MagicPageUI>();
        MagicCardInfo card = page.GetComponentsInChildren<MagicCardInfo>().First(c => c.GetMagicID() == 1);
        UILabel name = card.transform.Find("LbName").GetComponent<UILabel>();
        Assert.EndsWith("LV.1", name.text);

        Click(card.transform.Find("UpLevelBtn").gameObject);

        Assert.True(NetworkFixture.RunUntil(() => name.text.EndsWith("LV.2")));
        Assert.Equal(2, Singleton<CharacterMagicMgr>.Instance.GetMagicLevelByID(1));
        Assert.True(NetworkFixture.RunUntil(() => Gold() == gold - 500 && Items(3001) == 0));
        Click(card.transform.Find("UpLevelBtn").gameObject);
        Refused("升级条件不足~", SeCLCmd.CMD_CL_MAGICLEVELUP);

        Click(page.FindChild("CloseBtn"));
        Assert.True(NetworkFixture.RunUntil(() => !UISystem.IsUIExist<MagicPageUI>()));
    }

    // Three skills: four turns left come a full round past one turn, to the same page marker.
    [Fact]
    public void H_MagicPageTurnedLeftAFullRoundMoreMarksWhatOneTurnMarked()
    {
        Click(UISystem.GetUI<TownUI>().FindChild("Btn_Magic"));
        MagicPageUI page = Shown<MagicPageUI>();
        System.Func<string> marked = () => string.Join(",", page.FindChild("PageTagRoot").GetComponentsInChildren<UISprite>().Select(t => t.color == Color.white));
        Click(page.FindChild("LeftBtn"));
        string once = marked();
        for (int i = 0; i < 3; i++)
        {
            Click(page.FindChild("LeftBtn"));
        }
        Assert.Equal(once, marked());

        Click(page.FindChild("CloseBtn"));
        Assert.True(NetworkFixture.RunUntil(() => !UISystem.IsUIExist<MagicPageUI>()));
    }

    [Fact]
    public void I_SuperUnitOpenedFromTownIsUnlockedWithItsShards()
    {
        Click(UISystem.GetUI<TownUI>().FindChild("Btn_SuperUnit"));
        SuperUnitUI page = Shown<SuperUnitUI>();
        SuperUnitCard card = page.GetComponentsInChildren<SuperUnitCard>().Single();
        Assert.Equal("至尊战士", card.m_NameLable.text);
        Assert.True(card.m_CallBtn.activeSelf);

        Click(card.m_spBg.gameObject);

        Click(Shown<RewardUI>().FindChild("Sure_T"));
        Assert.True(SuperUnitDataMgr.Instance.IsUnLockByID(Logic.BeSupport.IDStrToInt("US01")));
        Assert.Equal(0, Items(6001));
        Assert.False(card.m_CallBtn.activeSelf);
        GameObject info = page.FindChild("UnitInfo");
        Assert.True(info.activeSelf);
        Assert.Equal("1", page.FindChild<UILabel>("UnitLevel").text);
        Click(page.FindChild("UpGradeBtn"));
        Refused("材料不足，请点击图标查看来源", SeCLCmd.CMD_CL_LEVELUPSPUNIT);

        Click(info.transform.Find("CloseBtn").gameObject);
        Click(page.FindChild("BarracksToMainUI_btn"));
        Shown<TownUI>();
        Assert.False(UISystem.IsUIExist<SuperUnitUI>());

        // Friend's 9 of 10 shards: no request, the panel stays with the count and the way to more.
        Relogin("friend", "Friend");
        Click(UISystem.GetUI<TownUI>().FindChild("Btn_SuperUnit"));
        page = Shown<SuperUnitUI>();
        int sent = net.Server.Received().Length;
        Click(page.GetComponentsInChildren<SuperUnitCard>().Single().m_spBg.gameObject);
        info = page.FindChild("UnitInfo");
        Assert.True(info.activeInHierarchy);
        Assert.Equal("9/10", page.FindChild<UILabel>("UnitItemlabel").text);
        Assert.True(page.FindChild("GetTroops").activeInHierarchy);
        Assert.DoesNotContain((ushort)SeCLCmd.CMD_CL_UNLOCKSPUNIT, net.Server.Received().Skip(sent));
        Click(page.FindChild("GetTroops"));
        Assert.Equal("钻石抽奖", page.FindChild<HeroGetWayUI>("getWayObj").m_getWarRoot.GetComponentInChildren<MaterialItemUI>().m_nameLabel.text);
        Click(info.transform.Find("CloseBtn").gameObject);
        Click(page.FindChild("BarracksToMainUI_btn"));
        Relogin("tester", "Tester");
    }
}
