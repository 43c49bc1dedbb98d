/*
 * Drives the client's town screens through clicks against a fixture server, and checks that shop,
 * bag, mail, draw, task, top-up and stamina flows change item counts, gold, diamonds or stamina by
 * the amounts the tables and the server give. Each test opens a screen from town or the player bar
 * and uses RunUntil to wait for replies to land. It then compares the manager state, the labels
 * and the command ids the server received, and closes the screen again. Counting received ids is
 * how refused or disabled actions are shown to send nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Protocol;
using UnityEngine;
using Xunit;
using static NetworkFixture;

// Shop, items, mail, lucky draw and task rewards, each driven from town through the screens.
public class ShopTests
{
    /// <summary>
    /// xUnit builds a new instance of this class for every [Fact], so each test gets its own
    /// fixture from the constructor.
    /// </summary>
    readonly NetworkFixture net;

    public ShopTests()
    {
        net = NetworkFixture.InTown();
    }

    /// <summary>
    /// Assumes the town screen exists; finds the named child under it and clicks it.
    /// </summary>
    static void ClickInTown(string button)
    {
        Click(UISystem.GetUI<TownUI>().FindChild(button));
    }

    /// <summary>
    /// True if the command id was received at least once; tests that care how many times use Count
    /// on Received directly.
    /// </summary>
    bool Sent(SeCLCmd cmd)
    {
        return net.Server.Received().Contains((ushort)cmd);
    }

    /// <summary>
    /// Sums iCount over every bag entry with this id, so split stacks add up; 0 when the bag holds
    /// none.
    /// </summary>
    static int ItemCount(uint id)
    {
        return Client.ItemDataManager.AllItemList.Values.Where(i => i.uItemID == id).Sum(i => i.iCount);
    }

    static int Gold()
    {
        return Singleton<CharacterDataMgr>.Instance.GetGold();
    }

    static bool Tip(string text)
    {
        // GetComponentsInChildren skips inactive objects by default, so only a visible tip label
        // named "msg" with exactly this text matches.
        return UISystem.UIRootGameObject.GetComponentsInChildren<UILabel>().Any(l => l.name == "msg" && l.text == text);
    }

    // The screen a click opens, once shown for a frame (its widgets started), as a touch finds it.
    static T Open<T>(Action click) where T : UIBase
    {
        click();
        Assert.True(RunUntil(() => UISystem.IsUIExist<T>() && UISystem.GetUI<T>().IsVisible()));
        RunFrames(2);
        return UISystem.GetUI<T>();
    }

    static void RunFrames(int n)
    {
        // Each frame is followed by a 5 ms sleep; n of 0 runs no frame.
        for (int i = 0; i < n; i++)
        {
            PlayerLoop.RunFrame();
            Thread.Sleep(5);
        }
    }

    // The goods share one name, so Host's path reaches the first: bought, refused as bought, then
    // after a paid refresh refused as too dear.
    [Fact]
    public void PvpShopBuysGoodWithDragonCoinsRefreshesAndRefusesOneTooDear()
    {
        ClickInTown("Btn_PvpShop");
        // Waits for the two goods from the server as well as the visible screen, so the first
        // good's path exists.
        Assert.True(RunUntil(() => UISystem.IsUIExist<PvpShopSystem>() && UISystem.GetUI<PvpShopSystem>().IsVisible()
            && PvpShopMgr.Instance.PvpGoodInfoDic.Count == 2));
        PvpShopSystem shop = UISystem.GetUI<PvpShopSystem>();
        int coins = ItemCount(5001);
        // The coin counter must show the bag's count of item 5001.
        Assert.Equal(coins.ToString(), shop.FindChild<UILabel>("DragonNum").text);
        int before = ItemCount(301);
        // Built from the shop object's own name, so the path follows whatever that root object is
        // called.
        string first = "UI Root/" + shop.name + "/GoodGrid/PvpGood/RealGoodClick";

        Program.Input("click " + first);
        // A purchase first asks for confirmation; SkipToBtn accepts it.
        Assert.True(RunUntil(() => UISystem.IsUIExist<TopUpTips>() && UISystem.GetUI<TopUpTips>().IsVisible()));
        Click(UISystem.GetUI<TopUpTips>().FindChild("SkipToBtn"));
        // Good 1 flips to bought and 5 of item 301 arrive.
        Assert.True(RunUntil(() => PvpShopMgr.Instance.PvpGoodInfoDic[1].m_ePvpGoodState == PvpGoodState.Buys && ItemCount(301) == before + 5));
        // The good cost 60 coins, and the counter shows the remainder, e.g. 100 coins leave "40".
        Assert.Equal((coins - 60).ToString(), shop.FindChild<UILabel>("DragonNum").text);
        Assert.Equal("已购买", GameObject.Find(first).transform.parent.Find("NeedMoneyLabel").GetComponent<UILabel>().text);
        Assert.True(PvpShopMgr.Instance.bCanOperator);
        // A second click on a bought good only shows a tip; the buy count checked below proves no
        // request went out.
        Program.Input("click " + first);
        Assert.True(RunUntil(() => Tip("已经购买")));

        Click(shop.FindChild("RefreshBtn"));
        Assert.True(RunUntil(() => UISystem.IsUIExist<TopUpTips>() && UISystem.GetUI<TopUpTips>().IsVisible()));
        Click(UISystem.GetUI<TopUpTips>().FindChild("SkipToBtn"));
        // Measured from the coins before the purchase, so the refresh costs 20 on top of the 60
        // already spent.
        Assert.True(RunUntil(() => PvpShopMgr.Instance.PvpGoodInfoDic[1].m_ePvpGoodState != PvpGoodState.Buys && ItemCount(5001) == coins - 80));
        Program.Input("click " + first);
        // The refusal text is row 48 of the info table, not a fixed string.
        Assert.True(RunUntil(() => Tip(Logic.StaticData.KInfoTable.Get(48).sText)));
        RunFrames(5);
        // The refused buy must not raise the confirmation popup, even after a few frames.
        Assert.False(UISystem.IsUIExist<TopUpTips>() && UISystem.GetUI<TopUpTips>().IsVisible());

        // Three clicks on the good, one real purchase.
        Assert.Equal(1, net.Server.Received().Count(id => id == (ushort)SeCLCmd.CMD_CL_BUYPVPITEM));
        Click(shop.FindChild("Btn_Close"));
        Assert.True(RunUntil(() => !UISystem.IsUIExist<PvpShopSystem>()));
    }

    [Fact]
    public void VipGiftIsNotAskedForWhileNothingIsPaid()
    {
        ClickInTown("Btn_VIP");
        Assert.True(RunUntil(() => UISystem.IsUIExist<VIPUI>() && UISystem.GetUI<VIPUI>().IsVisible()));
        VIPUI vip = UISystem.GetUI<VIPUI>();
        Assert.Equal("VIP0", vip.FindChild<UILabel>("VipLevelLabel").text);
        // At VIP0 the gift button is disabled.
        Assert.False(vip.FindChild<UIButton>("GetGiftBtn").isEnabled);

        Click(vip.FindChild("GetGiftBtn"));
        RunFrames(10);
        // Clicking the disabled button sends no gift request, even ten frames later.
        Assert.False(Sent(SeCLCmd.CMD_CL_GETVIPGIFT));
        Click(vip.FindChild("ClolseBtn"));
        Assert.True(RunUntil(() => !UISystem.IsUIExist<VIPUI>()));
    }

    // Each click on Add (a tap: its press counts one up) adds one to the count sold.
    [Fact]
    public void ItemSellTakesTheSoldCountFromTheBagAndPaysItsPrice()
    {
        int before = ItemCount(301), gold = Gold();
        ItemsSystemUI bag = Open<ItemsSystemUI>(() => ClickInTown("Btn_ItemSystem"));
        // Slot 2 holds the item sold here, item 301.
        Assert.True(RunUntil(() => bag.m_ItemSlotArray.ContainsKey(2)));

        Click(bag.m_ItemSlotArray[2].FindChild("ItemSprite"));
        Assert.True(RunUntil(() => bag.FindChild("ItemInfoPanel").activeInHierarchy));
        Click(bag.FindChild("Btn_Sell"));
        Assert.True(RunUntil(() => bag.FindChild("SellUI").activeInHierarchy));
        Click(bag.FindChild("SellUI").transform.Find("SelectNum/Btn_Add").gameObject);
        Click(bag.FindChild("SellUI").transform.Find("SelectNum/Btn_Add").gameObject);
        // Two Add clicks give "3", so the sell count starts at 1.
        Assert.Equal("3", bag.FindChild<UILabel>("m_SellNumlabel").text);
        Click(bag.FindChild("Btn_ConfigSell"));
        // Gold rises by three times the table's sell price, e.g. a price of 10 adds 30.
        Assert.True(RunUntil(() => ItemCount(301) == before - 3 && Gold() == gold + 3 * Logic.StaticData.KItemsInfo.Get(301).iSellPrice));

        Assert.True(Sent(SeCLCmd.CMD_CL_ITEMSELL));
        // The player bar's gold label must follow the new gold.
        Assert.Equal(Gold().ToString(), UISystem.GetUI<PlayerDateUI>().FindChild<UILabel>("Lb_PlayerGold").text);
        // The slot's own count drops along with the bag data.
        Assert.Equal(before - 3, bag.m_ItemSlotArray[2].ItemCount);
        Click(bag.FindChild("Btn_Close"));
        Assert.True(RunUntil(() => !UISystem.IsUIExist<ItemsSystemUI>() || !UISystem.GetUI<ItemsSystemUI>().IsVisible()));
    }

    [Fact]
    public void ItemUseGivesTheTablesGoldAndAMaterialOpensItsDetailInstead()
    {
        Table.Item coin = Logic.StaticData.KItemsInfo.Get(5001);
        int before = ItemCount(5001), gold = Gold();
        ItemsSystemUI bag = Open<ItemsSystemUI>(() => ClickInTown("Btn_ItemSystem"));
        Assert.True(RunUntil(() => bag.m_ItemSlotArray.ContainsKey(1) && bag.m_ItemSlotArray.ContainsKey(4)));

        Click(bag.m_ItemSlotArray[1].FindChild("ItemSprite"));
        Assert.True(RunUntil(() => bag.FindChild("ItemInfoPanel").activeInHierarchy));
        Click(bag.FindChild("Btn_UseorIntro"));
        Assert.True(RunUntil(() => bag.FindChild("UseUI").activeInHierarchy));
        // The use panel starts at the table's iUseMax.
        Assert.Equal(coin.iUseMax.ToString(), bag.FindChild<UILabel>("m_UseNumlabel").text);
        Click(bag.FindChild("Btn_ConfigUse"));
        // Uses iUseMax coins and pays iUseToGetGold for each, e.g. 5 uses at 20 each adds 100
        // gold.
        Assert.True(RunUntil(() => ItemCount(5001) == before - coin.iUseMax && Gold() == gold + coin.iUseToGetGold * coin.iUseMax));

        // Slot 4 holds a material, so the same button shows its detail rather than using it.
        Click(bag.m_ItemSlotArray[4].FindChild("ItemSprite"));
        Click(bag.FindChild("Btn_UseorIntro"));
        Assert.True(RunUntil(() => bag.FindChild("DetailInfo").activeInHierarchy));
        RunFrames(10);
        // Only the coin use reached the server.
        Assert.Equal(1, net.Server.Received().Count(id => id == (ushort)SeCLCmd.CMD_CL_ITEMUSE));
        Click(bag.FindChild("Btn_Close"));
        Assert.True(RunUntil(() => !UISystem.IsUIExist<ItemsSystemUI>() || !UISystem.GetUI<ItemsSystemUI>().IsVisible()));
    }

    // ItemDetailDesc.xml: a material's 详细 lists where it comes from; a source's icon opens that screen.
    [Fact]
    public void MaterialDetailListsItsSourcesAndASourceOpensItsScreen()
    {
        ItemsSystemUI bag = Open<ItemsSystemUI>(() => ClickInTown("Btn_ItemSystem"));
        Assert.True(RunUntil(() => bag.m_ItemSlotArray.ContainsKey(3) && bag.m_ItemSlotArray.ContainsKey(4)));
        // The grid is fetched once and reused; its rows are rebuilt for each item shown, 3 for
        // slot 4 and then 1 for slot 3.
        Transform sources = bag.FindChild("AccessPanelGrid").transform;

        Click(bag.m_ItemSlotArray[4].FindChild("ItemSprite"));
        Click(bag.FindChild("Btn_UseorIntro"));
        Assert.True(RunUntil(() => sources.childCount == 3));
        Assert.Equal(new[] { "历练宝箱（历练5、10、15）", "每日签到（第5天）", "冲级奖励（15级）" },
            sources.GetComponentsInChildren<UILabel>().Select(l => l.text));

        Click(bag.m_ItemSlotArray[3].FindChild("ItemSprite"));
        Click(bag.FindChild("Btn_UseorIntro"));
        Assert.True(RunUntil(() => sources.childCount == 1));
        Assert.Equal("钻石抽奖", sources.GetComponentInChildren<UILabel>().text);
        // The source icon opens the draw screen and removes the bag.
        LuckDraw draw = Open<LuckDraw>(() => Click(sources.GetChild(0).Find("Btn_Icon").gameObject));
        Assert.False(UISystem.IsUIExist<ItemsSystemUI>());
        Click(draw.FindChild("return_Btn"));
        // Returning from the draw lands in town, not back in the bag.
        Assert.True(RunUntil(() => !UISystem.IsUIExist<LuckDraw>() && UISystem.GetUI<TownUI>().IsVisible()));
    }

    [Fact]
    public void MailIsReadAndDeletedAndOneWithRewardCollectedFirst()
    {
        int before = ItemCount(1002);
        ClickInTown("Btn_MailSystem");
        Assert.True(RunUntil(() => UISystem.IsUIExist<MailSystem>() && UISystem.GetUI<MailSystem>().IsVisible()
            && MailSystemMgr.Instance.MailDic.ContainsKey(MailSystemMgr.MailType.Mail_System)
            && MailSystemMgr.Instance.MailDic[MailSystemMgr.MailType.Mail_System].ContainsKey(7)));
        MailSystem mail = UISystem.GetUI<MailSystem>();
        // A reference to the manager's dictionary, so later reads see its removals for as long as
        // the manager keeps this dictionary.
        Dictionary<ulong, MailInfo> mails = MailSystemMgr.Instance.MailDic[MailSystemMgr.MailType.Mail_System];

        Assert.True(RunUntil(() => mail.FindChild("Mail8") != null));
        // Clicking mail 8's button opens it and marks it read.
        Click(mail.FindChild("Mail8").transform.Find("MailDrawBtn").gameObject);
        Assert.True(RunUntil(() => mails[8].m_eMailState == MailSystemMgr.MailState.Readed));
        Assert.Equal("Notice", mail.FindChild<UILabel>("MailContentName").text);
        Click(mail.FindChild("DeleteMail"));
        // Deleting removes the mail and hides the content panel.
        Assert.True(RunUntil(() => !mails.ContainsKey(8) && !mail.FindChild("Mailcontent").activeSelf));

        Click(mail.FindChild("DeleteAllMail"));
        // Checked with no wait, so the refusal tip appears during the click itself.
        Assert.True(Tip("有物品未领取"));
        // Two mail actions have gone out by now, counting the refused delete-all.
        Assert.Equal(2, net.Server.Received().Count(id => id == (ushort)SeCLCmd.CMD_CL_MAILACTION));
        Assert.True(RunUntil(() => mail.FindChild("Mail7") != null));
        Click(mail.FindChild("Mail7").transform.Find("MailDrawBtn").gameObject);
        // Collecting mail 7 pays 2 of item 1002 and removes the mail.
        Assert.True(RunUntil(() => ItemCount(1002) == before + 2
            && !MailSystemMgr.Instance.MailDic[MailSystemMgr.MailType.Mail_System].ContainsKey(7)));

        // Collecting accounts for two more actions, four in all.
        Assert.Equal(4, net.Server.Received().Count(id => id == (ushort)SeCLCmd.CMD_CL_MAILACTION));
        Click(mail.FindChild("Btn_Close"));
        Assert.True(RunUntil(() => !UISystem.IsUIExist<MailSystem>() || !UISystem.GetUI<MailSystem>().IsVisible()));
    }

    [Fact]
    public void FreeGoldDrawBringsTheServersRewardIntoTheBag()
    {
        int before = ItemCount(301), gold = Singleton<CharacterDataMgr>.Instance.GetGold();
        ClickInTown("Btn_LuckDraw");
        Assert.True(RunUntil(() => UISystem.IsUIExist<LuckDraw>() && UISystem.GetUI<LuckDraw>().IsVisible()));
        LuckDraw draw = UISystem.GetUI<LuckDraw>();
        // Draws only after at least two free-slot queries have been received.
        Assert.True(RunUntil(() => net.Server.Received().Count(id => id == (ushort)SeCLCmd.CMD_CL_FREESLOTQUERY) >= 2));
        RunFrames(5);

        Click(draw.FindChild("DrawBtn0"));
        // The server's single reward, 3 of item 301, lands in the bag.
        Assert.True(RunUntil(() => Client.LuckDrawMgr.Instance.LuckDrawGoodList.Count == 1 && ItemCount(301) == before + 3));

        Assert.Equal(1, net.Server.Received().Count(id => id == (ushort)SeCLCmd.CMD_CL_SLOTREQ));
        // One slot request and no gold spent, so the draw was free.
        Assert.Equal(gold, Singleton<CharacterDataMgr>.Instance.GetGold());
        // The reward panel's confirm button has to be dismissed before returning.
        GameObject sure = draw.FindChild("showPanel").transform.Find("panel/Sure_Btn").gameObject;
        Assert.True(RunUntil(() => sure.activeInHierarchy));
        Click(sure);
        Click(draw.FindChild("return_Btn"));
        Assert.True(RunUntil(() => !UISystem.IsUIExist<LuckDraw>() && UISystem.GetUI<TownUI>().IsVisible()));
    }

    [Fact]
    public void CompletedAchievementAndDailyPayTheirRewards()
    {
        ClickInTown("Btn_Achievement");
        Assert.True(RunUntil(() => UISystem.IsUIExist<AchievementUI>() && UISystem.GetUI<AchievementUI>().IsVisible()));
        AchievementUI tasks = UISystem.GetUI<AchievementUI>();
        int gold = Singleton<CharacterDataMgr>.Instance.GetGold();

        Click(tasks.FindChild("AchievementToggleBtn"));
        AchievementInfo glory = null;
        // The lambda assigns glory while polling, so the found row is kept for the clicks that
        // follow.
        Assert.True(RunUntil(() => (glory = tasks.FindChild("AchievenmentGrid").GetComponentsInChildren<AchievementInfo>()
            .FirstOrDefault(a => a.AchievementInfoData.uGloryID == 1 && a.AchievementInfoData.iIndex == 1)) != null));
        Click(glory.transform.Find("GetRewardBtn").gameObject);
        // The reward pays 100 gold and the row moves on to index 2.
        Assert.True(RunUntil(() => Singleton<CharacterDataMgr>.Instance.GetGold() == gold + 100 && glory.AchievementInfoData.iIndex == 2));

        Click(tasks.FindChild("DailyToggleBtn"));
        DailyInfo daily = null;
        Assert.True(RunUntil(() => (daily = tasks.FindChild("DailyGrid").GetComponentsInChildren<DailyInfo>().FirstOrDefault()) != null));
        Click(daily.transform.Find("GetRewardBtn").gameObject);
        // Gold is measured from before the achievement, so the daily adds another 100 and is
        // marked as awarded.
        Assert.True(RunUntil(() => Singleton<CharacterDataMgr>.Instance.GetGold() == gold + 200 && daily.TempData.iDailyTaskState == DailyState.HAS_AWARD));

        Assert.True(Sent(SeCLCmd.CMD_CL_GLORYAWARDGET) && Sent(SeCLCmd.CMD_CL_GETDAILYAWARD));
        Click(tasks.FindChild("Close_btn"));
        Assert.True(RunUntil(() => !UISystem.IsUIExist<AchievementUI>() || !UISystem.GetUI<AchievementUI>().IsVisible()));

        // 前往 on the next, unfinished row closes the screen and opens the adventure's level screen
        // (the rows' sLink ToBattle); its return leads back to town.
        tasks = Open<AchievementUI>(() => ClickInTown("Btn_Achievement"));
        Click(tasks.FindChild("AchievementToggleBtn"));
        // After reopening, the glory 1 row is the next, unfinished step.
        glory = tasks.FindChild("AchievenmentGrid").GetComponentsInChildren<AchievementInfo>().First(a => a.AchievementInfoData.uGloryID == 1);
        Assert.Equal(AchievementState.UNCOMPLETE, glory.AchievementInfoData.iAchievementState);
        // The go-to button closes the task screen and opens level choice.
        LevelChooseUI levels = Open<LevelChooseUI>(() => Click(glory.transform.Find("FulfilTaskBtn").gameObject));
        Assert.False(UISystem.IsUIExist<AchievementUI>());
        Click(levels.FindChild("Btn_Return"));
        Assert.True(RunUntil(() => UISystem.GetUI<TownUI>().IsVisible()));

        tasks = Open<AchievementUI>(() => ClickInTown("Btn_Achievement"));
        Click(tasks.FindChild("DailyToggleBtn"));
        // Daily row 2 is still unfinished.
        daily = tasks.FindChild("DailyGrid").GetComponentsInChildren<DailyInfo>().First(d => d.TempData.iIndex == 2);
        Assert.Equal(DailyState.UNCOMPLETE, daily.TempData.iDailyTaskState);
        levels = Open<LevelChooseUI>(() => Click(daily.transform.Find("FulfilTaskBtn").gameObject));
        Assert.False(UISystem.IsUIExist<AchievementUI>());
        Click(levels.FindChild("Btn_Return"));
        Assert.True(RunUntil(() => UISystem.GetUI<TownUI>().IsVisible()));
    }

    // The cards are listed from Good_Shop.xml; a card's click only logs: nothing is paid or granted.
    [Fact]
    public void GemShopListsItsCardsAndAClickPaysNothing()
    {
        int diamonds = Singleton<CharacterDataMgr>.Instance.GetDiamond();
        ShopUI shop = Open<ShopUI>(() => Click(UISystem.GetUI<PlayerDateUI>().FindChild("BuyGemBtnBG")));

        TopUpGemCardInfo[] cards = shop.FindChild("GemGrid").GetComponentsInChildren<TopUpGemCardInfo>();
        // Four cards; the first offers 60 gems for ￥ 6.
        Assert.Equal(4, cards.Length);
        Assert.Equal("60", UIBase.FindChild<UILabel>(cards[0].gameObject, "GetGemCountLabel").text);
        Assert.Equal("￥ 6", UIBase.FindChild<UILabel>(cards[0].gameObject, "NeedMoneyLabel").text);
        Click(cards[0].gameObject);
        RunFrames(10);
        // The click changes no diamonds.
        Assert.Equal(diamonds, Singleton<CharacterDataMgr>.Instance.GetDiamond());
        Click(shop.FindChild("Btn_Close"));
        Assert.True(RunUntil(() => !UISystem.IsUIExist<ShopUI>()));
    }

    // Money_Box.xml: 20 diamonds for 500 gold, then 40 for 1000; the record's 55 diamonds pay only the first.
    [Fact]
    public void SavingsPotPaysItsTableRowAndOffersTheShopWhenGemsLack()
    {
        int gold = Gold(), diamonds = Singleton<CharacterDataMgr>.Instance.GetDiamond();
        SavingPotUI pot = Open<SavingPotUI>(() => Click(UISystem.GetUI<PlayerDateUI>().FindChild("BuyGoldBtnBG")));
        // Waits for the first row to show: 20 diamonds for 500 gold.
        Assert.True(RunUntil(() => pot.FindChild<UILabel>("NeedGemLabel").text == "20"));
        Assert.Equal("500", pot.FindChild<UILabel>("GetGoldLabel").text);

        Click(pot.FindChild("GetMoneyBtn"));
        // After paying, the label moves to the next row's 40.
        Assert.True(RunUntil(() => Gold() == gold + 500 && pot.FindChild<UILabel>("NeedGemLabel").text == "40"));
        // 55 diamonds less 20 leaves 35, short of the next row's 40.
        Assert.Equal(diamonds - 20, Singleton<CharacterDataMgr>.Instance.GetDiamond());
        Assert.Equal("1", pot.FindChild<UILabel>("CanSavingCountLabel").text);

        // Lacking diamonds, the button opens the top-up prompt rather than sending a request.
        TopUpTips tips = Open<TopUpTips>(() => Click(pot.FindChild("GetMoneyBtn")));
        // Only the first, paid use reached the server.
        Assert.Equal(1, net.Server.Received().Count(id => id == (ushort)SeCLCmd.CMD_CL_USEMONEYBOX));
        Click(tips.FindChild("CancelBtn"));
        Click(pot.FindChild("CloseBtn"));
        Assert.True(RunUntil(() => !UISystem.IsUIExist<SavingPotUI>()));
    }

    [Fact]
    public void EatChickenGivesTheTablesStaminaOnce()
    {
        int power = Singleton<CharacterDataMgr>.Instance.GetPower();
        EatChickenUI meal = Open<EatChickenUI>(() => ClickInTown("Btn_EatChicken"));

        Click(meal.FindChild("ChongzhiBtn"));
        // Stamina rises by iPowercomplementary from the first row of the global table.
        Assert.True(RunUntil(() => Singleton<CharacterDataMgr>.Instance.GetPower() == power + Logic.StaticData.KGlobalTableInfo.At(0).iPowercomplementary));
        // The button label changes to "已补充" once claimed.
        Assert.True(RunUntil(() => meal.FindChild("ChongzhiBtn").transform.Find("Label").GetComponent<UILabel>().text == "已补充"));
        Click(meal.FindChild("ChongzhiBtn"));
        RunFrames(10);
        // The second click sends no second meal request.
        Assert.Equal(1, net.Server.Received().Count(id => id == (ushort)SeCLCmd.CMD_CL_EATLAUNCH));
        Click(meal.FindChild("ClolseBtn"));
        Assert.True(RunUntil(() => !UISystem.IsUIExist<EatChickenUI>()));

        // Reopened, the popup shows the meal as claimed.
        meal = Open<EatChickenUI>(() => ClickInTown("Btn_EatChicken"));
        Assert.Equal("已补充", meal.FindChild("ChongzhiBtn").transform.Find("Label").GetComponent<UILabel>().text);
        Click(meal.FindChild("ClolseBtn"));
        Assert.True(RunUntil(() => !UISystem.IsUIExist<EatChickenUI>()));
    }
}
