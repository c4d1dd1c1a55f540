using System;
using System.Collections.Generic;
using System.Net.Sockets;
using GameServerStandIn;
using Protocols;
using Xunit;
using static Protocols.Error;

/// <summary>
/// The mall, buying gold, recharge, the VIP gifts and the reward popup as a user takes them from the Hall (seed role
/// alice: 8800 gold, 320 diamonds, VIP 1), and the server stand-in's rules behind them.
/// </summary>
public class MallPayVipTests
{
    /// <summary>
    /// These are the prefixes of the mall screen and of the VIP gift page under the Hall's activity
    /// view.
    /// </summary>
    const string M = "Mall/UI/";
    const string Vip = "Hall/UI_Activity/View/Items/UI_VipGiftBag/View/";

    /// <summary>
    /// This split does not log in, unlike the other test classes. Each test builds its own scripts,
    /// and two-run tests end up with both runs' screens in one array.
    /// </summary>
    static string[] Screens(string output)
    {
        return output.Split(new[] { "--- screen" }, StringSplitOptions.None);
    }

    [Fact]
    public void MallBuysNowAndByCartForThePriceRefusesWhatIsShortAndKeepsTheCart()
    {
        // Both runs open the mall the same way, so the second run can read the cart left by the
        // first.
        string login = PlayerRun.LoginAs("alice", "alice123") + "click Hall/UI/Mall\nwait 4\n";
        // The first run's six shows become s[1] to s[6]. The second run's output follows the
        // restart marker inside s[6], and its one show is s[7].
        string[] s = Screens(PlayerRun.Run(login + "show\nclick " + M + "Detail/BuyNow\nwait 0.5\nclick " + M + "BuyNow/Content/Sure\nwait 1\nshow\n"
            + "click " + M + "Items/Grid/Star Gown\nwait 0.5\nclick " + M + "Detail/BuyNow\nwait 1\nshow\nclick Template_Tips/No\n"
            + "click " + M + "Types/Grid/Material\nwait 0.5\nclick " + M + "Detail/AddToCart\nwait 0.5\nclick " + M + "CartButton\nwait 1\n"
            + "click " + M + "Cart/List/Wrap/CartItem_0/Add\nwait 0.3\nshow\nclick " + M + "Cart/Sure\nwait 1\nshow\n"
            + "click " + M + "Types/Grid/Shoes\nwait 0.5\nclick " + M + "Detail/AddToCart\nwait 0.5\n"
            + "click " + M + "Types/Grid/Gift\nwait 0.5\nclick " + M + "Items/Grid/Rose Bouquet\nwait 0.5\nshow\nclick " + M + "Back\nwait 3\nquit\n",
            login + "click " + M + "CartButton\nwait 1\nshow\nquit\n"));
        Assert.Contains(M + "Types/Grid/Material: button", s[1]);
        Assert.Contains(M + "Items/Grid/White Dress/Token/Price: label \"3000\"", s[1]);
        Assert.Contains(M + "Items/Grid/Star Gown/Token: sprite icon_diamond", s[1]);
        Assert.Contains(M + "Items/Grid/Star Gown/Icon: sprite Dress_2005", s[1]);
        // Bought now: the gold is taken, the dress (sold once) leaves the shelf.
        Assert.Contains("PlayerInfoUI/Gold: label \"5800\"", s[2]);
        Assert.Contains("Template_SmallTips/Info: label \"Bought.\"", s[2]);
        // 5800 is 8800 less the 3000 price, and no cell named White Dress remains.
        Assert.DoesNotContain("Grid/White Dress", s[2]);
        // 500 diamonds with 320: the recharge offer, nothing bought.
        Assert.Contains("Template_Tips/Content: label \"Not enough diamonds. Recharge now?\"", s[3]);
        Assert.Contains("PlayerInfoUI/Diamond: label \"320\"", s[3]);
        // Add raises the one material line to 2. At 200 gold each, the cart totals 400.
        Assert.Contains(M + "Cart/List/Wrap/CartItem_0/Count: label \"2\"", s[4]);
        Assert.Contains(M + "Cart/List/Wrap/CartItem_0/Icon: sprite Material_101001", s[4]);
        Assert.Contains(M + "Cart/Gold: label \"400\"", s[4]);
        // 5800 - 400 = 5400, and the detail's owned count reflects the purchase.
        Assert.Contains("PlayerInfoUI/Gold: label \"5400\"", s[5]);
        Assert.Contains(M + "Detail/Owned: label \"Owned: 7\"", s[5]);
        // After the tab switch the first cell (the shoes' selected cell before) is the Rose Bouquet, selected and shown.
        Assert.Contains(M + "Detail/Name: label \"Rose Bouquet\"", s[6]);
        Assert.Contains(M + "Items/Grid/Rose Bouquet/Selected: sprite", s[6]);
        // The next run finds the cart left behind.
        Assert.Contains(M + "Cart/List/Wrap/CartItem_0/Name: label \"White Shoes\"", s[7]);
        // The White Shoes line, never bought, carried into the second run with its 1500 gold.
        Assert.Contains(M + "Cart/Gold: label \"1500\"", s[7]);
    }

    [Fact]
    public void ShortGoldOffersGoldForDiamondsByTheDaysTradesUpToTheVipLimit()
    {
        // Each buy waits one second for its result before the next show or buy.
        string buy = "click BuyGoldTips/Content/CanBuy/Buy\nwait 1\n";
        // At the pause the server's clock is a day on; the next heartbeat brings the new day.
        string[] s = Screens(PlayerRun.Run(server => server.World.Clock = () => DateTime.Now.AddDays(1),
            PlayerRun.LoginAs("alice", "alice123") + "click Hall/UI/Mall\nwait 4\nclick " + M + "Types/Grid/Dress\nwait 0.5\n"
            + "click " + M + "Items/Grid/Golden Ball Gown\nwait 0.5\nclick " + M + "Detail/BuyNow\nwait 1\nshow\n" + buy + "show\n" + buy + buy + "show\n"
            + "click BuyGoldTips/Content/Close\nclick " + M + "Detail/AddToCart\nwait 0.5\nclick " + M + "Types/Grid/Shoes\nwait 0.5\n"
            + "click " + M + "Detail/AddToCart\nwait 0.5\n#pause\nwait 12\nclick " + M + "CartButton\nwait 1\nclick " + M + "Cart/Sure\nwait 1\nshow\nquit\n"));
        // The three buys cost 10, 20 and 40 diamonds for 1000, 1200 and 1500 gold. After one buy:
        // 8800 + 1000 = 9800 gold and 320 - 10 = 310 diamonds. After three: 9800 + 1200 + 1500 =
        // 12500 gold and 310 - 20 - 40 = 250 diamonds.
        Assert.Contains("BuyGoldTips/Content/CanBuy/Des: label \"Spend 10 diamonds for 1000 gold?\"", s[1]);
        Assert.Contains("BuyGoldTips/Content/CanBuy/Times: label \"3 of 3 buys left today\"", s[1]);
        Assert.Contains("PlayerInfoUI/Gold: label \"9800\"", s[2]);
        Assert.Contains("PlayerInfoUI/Diamond: label \"310\"", s[2]);
        Assert.Contains("BuyGoldTips/Content/CanBuy/Des: label \"Spend 20 diamonds for 1200 gold?\"", s[2]);
        Assert.Contains("PlayerInfoUI/Gold: label \"12500\"", s[3]);
        Assert.Contains("PlayerInfoUI/Diamond: label \"250\"", s[3]);
        // VIP 1's privilege list adds one gold buy a day, and the limit here reads 3.
        Assert.Contains("BuyGoldTips/Content/CannotBuy/Des: label \"No more Gold buys today (0 of 3 left). A higher VIP grade buys more.\"", s[3]);
        // The next day the cart's 13500 gold opens the day's buys again.
        Assert.Contains("BuyGoldTips/Content/CanBuy/Times: label \"3 of 3 buys left today\"", s[4]);
    }

    [Fact]
    public void RechargeReachesTheUnpaidSdkAndOnlyAPaymentMarkedByTheTestGivesDiamonds()
    {
        // This is one pack cell. Its path without the trailing slash is the node that gets
        // clicked.
        const string Pack = "RechargePanel/View/Packs/Grid/PayItem_1/";
        // MarkPaidForTest takes effect at #pause. The show before it sees the unpaid order, and
        // the show after it sees the payment land.
        string[] s = Screens(PlayerRun.Run(server => MallPayHandlers.MarkPaidForTest(server, "alice", 2),
            PlayerRun.LoginAs("alice", "alice123") + "click Hall/UI/PlayerInfo/PanelPlayerInfo/VIP\nwait 2\nclick " + Vip + "Top/Recharge\nwait 1\n"
            + "click " + Pack.TrimEnd('/') + "\nwait 1.5\nshow\n#pause\nwait 1\nshow\nclick RechargePanel/View/VIP/ToVip\nwait 2\nshow\nquit\n"));
        Assert.Contains(Pack + "Diamonds: label \"300Diamonds\"", s[1]);
        Assert.Contains(Pack + "Price: label \"30 RMB\"", s[1]);
        Assert.Contains(Pack + "Bonus: label \"+30 bonus diamonds\"", s[1]);
        // Choosing a pack alone gives nothing: diamonds stay at the seed's 320.
        Assert.Contains("PlayerInfoUI/Diamond: label \"320\"", s[1]);
        Assert.DoesNotContain("Bought.", s[1]);
        Assert.Contains("Template_SmallTips/Info: label \"Bought.\"", s[2]);
        // 320 + 300 + 30 bonus = 650 diamonds, and the grade rises to VIP 2.
        Assert.Contains("PlayerInfoUI/Diamond: label \"650\"", s[2]);
        Assert.Contains("RechargePanel/View/VIP/Now/Ten: sprite v2", s[2]);
        // Back to the VIP page (opened a second time), now at VIP 2.
        Assert.Contains(Vip + "Top/Now/Ten: sprite v2", s[3]);
        // After the rise to VIP 2, the gift page still opens on the VIP 1 gift.
        Assert.Contains(Vip + "Gift/Title: label \"VIP 1 gift\"", s[3]);
    }

    [Fact]
    public void VipGiftOfTheRolesGradeIsClaimedOnceAndItsGiftPackOpensInThePopup()
    {
        // Each popup click brings the next reward, shown after 0.8 seconds.
        string next = "click AwardItem/Popup\nwait 0.8\n";
        // The shows in order are: the page, the first reward, the pack's gold, its silk threads,
        // the VIP 2 page after Next, and a second Draw on VIP 1 after Prev.
        string[] s = Screens(PlayerRun.Run(PlayerRun.LoginAs("alice", "alice123") + "click Hall/UI/PlayerInfo/PanelPlayerInfo/VIP\nwait 2\nshow\n"
            + "click " + Vip + "Gift/NoSuit/Draw\nwait 1.5\nshow\n" + next + "show\n" + next + "show\n" + next + "click " + Vip + "Gift/Next\nwait 0.5\nshow\n"
            + "click " + Vip + "Gift/Prev\nwait 0.5\nclick " + Vip + "Gift/NoSuit/Draw\nwait 1\nshow\nquit\n"));
        Assert.Contains(Vip + "Gift/Title: label \"VIP 1 gift\"", s[1]);
        Assert.Contains(Vip + "Privileges/List/Text: label \"Buy gold 1 more time a day\\nBuy stamina 1 more time a day\"", s[1]);
        Assert.Contains(Vip + "Gift/NoSuit/Items/Grid/Item_1/Name: label \"Small Gift Pack\"", s[1]);
        Assert.Contains(Vip + "Gift/NoSuit/Draw: sprite OnButtonGetTrue, button", s[1]);
        // The gift: 500 gold, then the pack's contents (opened on the server) instead of the pack.
        Assert.Contains("AwardItem/Popup/Name: label \"500Gold\"", s[2]);
        Assert.Contains(Vip + "Gift/NoSuit/Draw: sprite OnButtonGetFalse, button disabled", s[2]);
        // 8800 + 500 + 300: the pack's gold is already counted by the first popup.
        Assert.Contains("PlayerInfoUI/Gold: label \"9600\"", s[2]);
        Assert.Contains("AwardItem/Popup/Name: label \"300Gold\"", s[3]);
        Assert.Contains("AwardItem/Popup/Name: label \"Silk Thread\"", s[4]);
        Assert.Contains("AwardItem/Popup/Count: label \"x 2\"", s[4]);
        Assert.DoesNotContain("AwardItem/Popup/Name: label \"Small Gift Pack\"", string.Join("", s));
        Assert.DoesNotContain("AwardItem/", s[5]);
        Assert.Contains(Vip + "Gift/Title: label \"VIP 2 gift\"", s[5]);
        // VIP 2 is not reached, so the button shows OnButtonGetNo and is disabled.
        Assert.Contains(Vip + "Gift/NoSuit/Draw: sprite OnButtonGetNo, button disabled", s[5]);
        Assert.DoesNotContain("AwardItem/", s[6]);
        // The second Draw changes nothing: gold stays at 9600 and no popup appears.
        Assert.Contains("PlayerInfoUI/Gold: label \"9600\"", s[6]);
    }

    [Fact]
    public void ServerRefusesWhatTheRoleCannotPayOrHasHadAndTakesNothing()
    {
        PlayerRun.LoggedIn("alice", "alice123", (server, alice, stream) =>
        {
            // 2005 costs diamonds alice lacks. 2003 sells once, so a count of 2 fails, one
            // succeeds and a repeat fails. 999 is not a known goods id.
            Assert.Equal(ErrorID.DiamondNotEnough, Buy(stream, 2005, 1));
            Assert.Equal(ErrorID.Failed, Buy(stream, 2003, 2));
            Assert.Equal(ErrorID.Success, Buy(stream, 2003, 1));
            Assert.Equal(ErrorID.Failed, Buy(stream, 2003, 1));
            Assert.Equal(ErrorID.Failed, Buy(stream, 999, 1));
            // Only the one 3000-gold buy went through: 8800 - 3000 = 5800 gold, diamonds
            // untouched, and no 2005 held.
            Assert.Equal(5800, alice.Attr("Gold"));
            Assert.Equal(320, alice.Attr("Diamond"));
            Assert.Equal(0, alice.CountOf(2005));
            // Three gold trades is the VIP 1 daily limit, so the fourth fails.
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(ErrorID.Success, PlayerRun.Ask<GoldTradeRsp>(stream, new GoldTradeReq()).error);
            }
            Assert.Equal(ErrorID.Failed, PlayerRun.Ask<GoldTradeRsp>(stream, new GoldTradeReq()).error);
            Assert.Equal(ErrorID.Success, PlayerRun.Ask<StaminaTradeRsp>(stream, new StaminaTradeReq()).error);
            // The gold trades take 320 - 10 - 20 - 40 = 250 diamonds, and the stamina trade's 20
            // leaves 230.
            Assert.Equal(230, alice.Attr("Diamond"));
            Assert.Equal(120, alice.Attr("Stamina"));
            // No 120001 is held yet, so opening it fails.
            Assert.Equal(ErrorID.Failed, PlayerRun.Ask<GiftPackOpenRsp>(stream, new GiftPackOpenReq { giftId = 120001, giftCount = 1 }).error);
            // Activity 501 refuses index 2 for this role. Index 1 pays once and puts one 120001 in
            // the bag.
            Assert.Equal(ErrorID.Failed, PlayerRun.Ask<ActivityPutRewardRsp>(stream, new ActivityPutRewardReq { id = 501, index = 2 }).error);
            Assert.Equal(ErrorID.Success, PlayerRun.Ask<ActivityPutRewardRsp>(stream, new ActivityPutRewardReq { id = 501, index = 1 }).error);
            Assert.Equal(ErrorID.HasDrawed, PlayerRun.Ask<ActivityPutRewardRsp>(stream, new ActivityPutRewardReq { id = 501, index = 1 }).error);
            Assert.Equal(1, alice.CountOf(120001));
            // Opening two packs with one held fails. Opening one empties the bag of it and leaves
            // 7 of 101001.
            Assert.Equal(ErrorID.Failed, PlayerRun.Ask<GiftPackOpenRsp>(stream, new GiftPackOpenReq { giftId = 120001, giftCount = 2 }).error);
            Assert.Equal(ErrorID.Success, PlayerRun.Ask<GiftPackOpenRsp>(stream, new GiftPackOpenReq { giftId = 120001, giftCount = 1 }).error);
            Assert.Equal(0, alice.CountOf(120001));
            Assert.Equal(7, alice.CountOf(101001));
        });
    }

    /// <summary>
    /// Sends an instant-settlement order with a single goods line and returns only the response's
    /// error.
    /// </summary>
    static ErrorID Buy(NetworkStream stream, int goods, int count)
    {
        PlayerBuyMerchandiseReq req = new PlayerBuyMerchandiseReq { SettlementType = ESettlementType.Instant };
        req.items.Add(new BuyGoodsItem { id = goods, count = count });
        return PlayerRun.Ask<PlayerBuyMerchandiseRsp>(stream, req).error;
    }
}
