using System.Linq;
using System.Threading;
using Protocol;
using UnityEngine;
using Xunit;

// Barracks, heroes, magic cards and super units, from town, against the stand-in server.
public class UnitsTests
{
    readonly NetworkFixture net;

    public UnitsTests()
    {
        net = NetworkFixture.InTown();
    }

    static string PathOf(GameObject go)
    {
        string path = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent)
        {
            path = t.name + "/" + path;
        }
        return path;
    }

    static void Click(GameObject go)
    {
        Program.Input("click " + PathOf(go));
    }

    static T Shown<T>() where T : UIBase
    {
        Assert.True(NetworkFixture.RunUntil(() => UISystem.IsUIExist<T>() && UISystem.GetUI<T>().IsVisible()));
        return UISystem.GetUI<T>();
    }

    [Fact]
    public void BarracksLevelsUpAUnitCard()
    {
        Click(UISystem.GetUI<TownUI>().FindChild("Btn_Barracks"));
        BarracksUI barracks = Shown<BarracksUI>();
        uint ua01 = (uint)Logic.BeSupport.IDStrToInt("UA01");
        BarracksCard card = barracks.GetComponentsInChildren<BarracksCard>().First(c => c.CurrentID == ua01);
        Assert.Equal("1", card.LVLabel.text);

        Click(card.transform.Find("Card").gameObject);
        ChooseArmInfoUI info = barracks.ChooseArmInfoUI;
        Assert.True(info.gameObject.activeInHierarchy);
        Assert.Equal("1", info.FindChild<UILabel>("UnitLevel").text);
        Click(info.FindChild("GoldUpdate_btn"));

        Assert.True(NetworkFixture.RunUntil(() => info.FindChild<UILabel>("UnitLevel").text == "2"));
        Assert.Contains((ushort)SeCLCmd.CMD_CL_LEVELUPUNIT, net.Server.Received());
        Assert.Equal(2, Singleton<PlayerUnitDataMgr>.Instance.GetLevelById(ua01));
        Assert.Equal("2", card.LVLabel.text);

        Click(info.FindChild("CloseBtn"));
        Assert.False(info.gameObject.activeInHierarchy);
        Click(barracks.FindChild("BarracksToMainUI_btn"));
        Shown<TownUI>();
    }

    [Fact]
    public void UnitAtThePlayersLevelIsNotLevelledUp()
    {
        Click(UISystem.GetUI<TownUI>().FindChild("Btn_Barracks"));
        BarracksUI barracks = Shown<BarracksUI>();
        uint ua02 = (uint)Logic.BeSupport.IDStrToInt("UA02");
        BarracksCard card = barracks.GetComponentsInChildren<BarracksCard>().First(c => c.CurrentID == ua02);
        Click(card.transform.Find("Card").gameObject);
        ChooseArmInfoUI info = barracks.ChooseArmInfoUI;
        int sent = net.Server.Received().Length;

        Click(info.FindChild("GoldUpdate_btn"));

        Assert.True(NetworkFixture.RunUntil(() => GameObject.Find("UI Root/Tips(Clone)/msg") != null));
        Assert.Equal("兵种等级不能超过角色等级", GameObject.Find("UI Root/Tips(Clone)/msg").GetComponent<UILabel>().text);
        Thread.Sleep(200);
        Assert.DoesNotContain((ushort)SeCLCmd.CMD_CL_LEVELUPUNIT, net.Server.Received().Skip(sent));
        Assert.Equal("3", info.FindChild<UILabel>("UnitLevel").text);

        Click(info.FindChild("CloseBtn"));
        Click(barracks.FindChild("BarracksToMainUI_btn"));
        Shown<TownUI>();
    }

    [Fact]
    public void HeroCardWithEnoughShardsRecruitsTheHero()
    {
        Click(UISystem.GetUI<TownUI>().FindChild("Btn_Hero"));
        HeroSystemUI heroes = Shown<HeroSystemUI>();
        uint ua04 = (uint)Logic.BeSupport.IDStrToInt("UA04");
        HeroProInro card = heroes.GetComponentsInChildren<HeroProInro>().First(c => c.pyHeroData.HeroID == ua04);
        Assert.True(card.spLock.gameObject.activeSelf);
        Assert.True(card.m_zhaoSprite.enabled);

        Click(card.transform.Find("HeroCard").gameObject);

        Click(Shown<RewardUI>().FindChild("Sure_T"));
        Assert.Contains((ushort)SeCLCmd.CMD_CL_COMPOSEHERO, net.Server.Received());
        Assert.Equal(1, Singleton<CharacterHeroMgr>.Instance.GetPlayerHeroByID(ua04).Level);
        Assert.False(card.spLock.gameObject.activeSelf);
        Assert.False(UISystem.IsUIExist<RewardUI>());

        Click(heroes.FindChild("closeBtn1"));
        Shown<TownUI>();
        Assert.False(UISystem.IsUIExist<HeroSystemUI>());
    }

    [Fact]
    public void MagicCardLevelsUp()
    {
        Click(UISystem.GetUI<TownUI>().FindChild("Btn_Magic"));
        MagicPageUI page = Shown<MagicPageUI>();
        MagicCardInfo card = page.GetComponentsInChildren<MagicCardInfo>().First(c => c.GetMagicID() == 1);
        UILabel name = card.transform.Find("LbName").GetComponent<UILabel>();
        Assert.EndsWith("LV.1", name.text);

        Click(card.transform.Find("UpLevelBtn").gameObject);

        Assert.True(NetworkFixture.RunUntil(() => name.text.EndsWith("LV.2")));
        Assert.Contains((ushort)SeCLCmd.CMD_CL_MAGICLEVELUP, net.Server.Received());
        Assert.Equal(2, Singleton<CharacterMagicMgr>.Instance.GetMagicLevelByID(1));

        Click(page.FindChild("CloseBtn"));
        Assert.True(NetworkFixture.RunUntil(() => !UISystem.IsUIExist<MagicPageUI>()));
    }

    [Fact]
    public void SuperUnitCardWithEnoughShardsUnlocksTheUnit()
    {
        // No town button leads here (the barracks' super-unit tab says it is not open yet); the town's
        // own handler opens the screen, as its prefab message would.
        TownUI town = UISystem.GetUI<TownUI>();
        town.SendMessage("OnOpenSuperUnitWnd", town.gameObject);
        SuperUnitUI page = Shown<SuperUnitUI>();
        int us01 = Logic.BeSupport.IDStrToInt("US01");
        SuperUnitCard card = page.GetComponentsInChildren<SuperUnitCard>().Single();
        Assert.Equal("至尊战士", card.m_NameLable.text);
        Assert.True(card.m_CallBtn.activeSelf);

        Click(card.m_spBg.gameObject);

        Click(Shown<RewardUI>().FindChild("Sure_T"));
        Assert.Contains((ushort)SeCLCmd.CMD_CL_UNLOCKSPUNIT, net.Server.Received());
        Assert.True(SuperUnitDataMgr.Instance.IsUnLockByID(us01));
        Assert.False(card.m_CallBtn.activeSelf);
        GameObject info = page.FindChild("UnitInfo");
        Assert.True(info.activeSelf);
        Assert.Equal("1", page.FindChild<UILabel>("UnitLevel").text);

        Click(info.transform.Find("CloseBtn").gameObject);
        Click(page.FindChild("BarracksToMainUI_btn"));
        Shown<TownUI>();
        Assert.False(UISystem.IsUIExist<SuperUnitUI>());
    }
}
