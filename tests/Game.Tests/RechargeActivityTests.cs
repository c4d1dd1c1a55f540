using System;
using System.Linq;
using GameServerStandIn;
using Protocols;
using Xunit;
using static Protocols.Error;

/// <summary>
/// The recharge-linked activities from the Hall's activity centre (seed role alice: 8800 gold, 320 diamonds, nothing
/// paid; kate: the month card's daily quest) and the server stand-in's rules behind them. The SDK stand-in answers
/// unpaid; only a test's own MallPayHandlers.MarkPaidForTest pays.
/// </summary>
public class RechargeActivityTests
{
    /// <summary>
    /// Path prefix of the activity pages shown inside the Hall's activity centre view.
    /// </summary>
    const string Items = "Hall/UI_Activity/View/Items/";
    /// <summary>
    /// Closes the seven-day login panel that appears after login, then opens the activity centre.
    /// Every script that uses it expects that panel to be up.
    /// </summary>
    const string Centre = "click UI_SevenDayLogin/Bg/Close\nwait 1\nclick Hall/UI/Activity\nwait 2\n";
    /// <summary>
    /// Clicks away one reward popup. Scripts repeat it once for each reward granted, so that the
    /// next show sees the page underneath.
    /// </summary>
    const string Popup = "click AwardItem/Popup\nwait 1\n";

    /// <summary>
    /// Everything before the first "--- screen" lands in s[0], so the tests index screens starting
    /// at 1. The "--- restart" separators do not split, so numbering runs on across sessions.
    /// </summary>
    static string[] Screens(string output)
    {
        return output.Split(new[] { "--- screen" }, StringSplitOptions.None);
    }

    /// <summary>
    /// Clicks the activity row with that index and gives the page 2 seconds to open. In these tests
    /// 13 opens UI_FirstRecharge, 14 UI_AccRecharge, 15 UI_AccConsume, 18 UI_RedPacket and 20
    /// UI_RandomGiftBag.
    /// </summary>
    static string Open(int row)
    {
        return "click Row(Clone)#" + row + "\nwait 2\n";
    }

    /// <summary>
    /// Finds the first line of the form path: label "N" and returns N. First throws if no such line
    /// exists, and int.Parse throws if the label is not a number.
    /// </summary>
    static int Label(string screen, string path)
    {
        string line = screen.Split('\n').First(l => l.StartsWith(path + ": label \""));
        // The 9 skipped characters are the text ': label "' after the path. For a line ending in:
        // label "320", this leaves 320" and TrimEnd removes the final quote.
        return int.Parse(line.Substring(path.Length + 9).TrimEnd('"'));
    }

    [Fact]
    public void APaymentMarkedByTheTestLetsTheFirstRechargeSuitAndAReachedRechargeTierBeClaimedOnce()
    {
        const string First = Items + "UI_FirstRecharge/";
        const string Tier = Items + "UI_AccRecharge/Draw/Tiers/Grid/Tier_0/";
        string[] s = Screens(PlayerRun.Run(server => MallPayHandlers.MarkPaidForTest(server, "alice", 1),
            PlayerRun.LoginAs("alice", "alice123") + Centre + Open(14) + "show\nclick UI_AccRecharge/Model/Close\nwait 2\n" + Open(13) + "show\nclick UI_FirstRecharge/Recharge\nwait 2\nclick RechargePanel/View/Packs/Grid/PayItem_0\nwait 1.5\nshow\n#pause\n"
            + "wait 1\nclick RechargePanel/View/Close\nwait 1\nclick Hall/UI/Activity\nwait 2\n" + Open(13) + "show\nclick UI_FirstRecharge/Claim\nwait 1.5\nshow\n"
            + Popup + Popup + Popup + Popup + "show\nclick UI_FirstRecharge/Close\nwait 2\n" + Open(14) + "show\nclick UI_AccRecharge/Model/Rewards\nwait 2\nshow\nclick Tier_0/Draw\nwait 1.5\nshow\n" + Popup + Popup + "show\nquit\n"));
        // The recharge suit's page: the suit of the 300-diamond tier, unpaid and so unclaimed.
        const string Suit = Items + "UI_AccRecharge/Model/";
        Assert.Contains(Suit + "Suit: label \"Blue Garden\"", s[1]);
        Assert.Contains(Suit + "Des: label \"Recharge 300 diamonds in all for the whole Blue Garden suit.\"", s[1]);
        // Checks the three lines together to prove they appear in this order, with progress before
        // the requirement.
        Assert.Contains(Suit + "Progress/Count: label \"0\"\n" + Suit + "Need/Label: label \"Needed\"\n" + Suit + "Need/Count: label \"300\"", s[1]);
        Assert.DoesNotContain(Suit + "State", s[1]);
        Assert.Contains(First + "Price: label \"Recharge 6 RMB once to get the Rose Evening suit.\"", s[2]);
        Assert.Contains(First + "Pieces/Grid/Piece_3/Name: label \"Pearl Tiara\"", s[2]);
        Assert.Contains(First + "Recharge: button", s[2]);
        Assert.DoesNotContain(First + "Claim", s[2]);
        // The pack's pay call reached the SDK, which paid nothing: the diamonds are as they were.
        Assert.Contains("RechargePanel/View/Packs/Grid/PayItem_0/Price: label \"6 RMB\"", s[3]);
        Assert.Contains("PlayerInfoUI/Diamond: label \"320\"", s[3]);
        // Paid by the test: 60 diamonds and the suit's gift may be claimed, once.
        Assert.Contains("PlayerInfoUI/Diamond: label \"380\"", s[4]);
        Assert.Contains(First + "Claim: button", s[4]);
        Assert.DoesNotContain(First + "Recharge", s[4]);
        Assert.Contains("AwardItem/Popup/Name: label \"Black Bob\"", s[5]);
        Assert.Contains(First + "Claimed: sprite claimed", s[6]);
        Assert.DoesNotContain(First + "Claim:", s[6]);
        // The same 60 counts toward the recharge-suit total. It is still short of 300, so no State
        // sprite appears.
        Assert.Contains(Suit + "Progress/Count: label \"60\"", s[7]);
        Assert.DoesNotContain(Suit + "State", s[7]);
        Assert.Contains(Items + "UI_AccRecharge/Draw/Progress/Count: label \"60\"", s[8]);
        Assert.Contains(Tier + "Draw: button\n", s[8]);
        Assert.Contains(Items + "UI_AccRecharge/Draw/Tiers/Grid/Tier_1/Draw: button disabled", s[8]);
        Assert.Contains("AwardItem/Popup/Name: label \"2000Gold\"", s[9]);
        // 8800 starting gold plus the tier's 2000 gives 10800.
        Assert.Contains("PlayerInfoUI/Gold: label \"10800\"", s[9]);
        Assert.Contains(Tier + "Claimed: sprite claimed", s[10]);
        Assert.DoesNotContain(Tier + "Draw", s[10]);
    }

    [Fact]
    public void AfterTodaysRechargeTheRedPacketIsTakenDoubleAndItsPopupShowsTheDoubledDiamonds()
    {
        const string Packet = Items + "UI_RedPacket/Choose/";
        // The pause comes right after the login screen, so the payment is in place before the red
        // packet page is opened.
        string[] s = Screens(PlayerRun.Run(server => MallPayHandlers.MarkPaidForTest(server, "alice", 5), PlayerRun.LoginAs("alice", "alice123") + "show\n#pause\n" + Centre + Open(18)
            + "click UI_RedPacket/Get/Take\nwait 2\nclick UI_RedPacket/Open/Open\nwait 2\nshow\nclick UI_RedPacket/Choose/Double\nwait 2\nshow\nquit\n"));
        // The packet amount is random, so it is read from s[2] and the later screen is checked
        // against twice that.
        int gift = Label(s[2], Packet + "Diamonds");
        Assert.Contains("AwardItem/Popup/Name: label \"" + gift * 2 + "Diamonds\"", s[3]);
        Assert.Contains("PlayerInfoUI/Diamond: label \"" + (Label(s[2], "PlayerInfoUI/Diamond") + gift * 2) + "\"", s[3]);
    }

    [Fact]
    public void PaidActivitiesReachThePayCallOrTheRechargePanelAndStayUnclaimedWhileTheRedPacketIsTakenDirectly()
    {
        const string Packet = Items + "UI_RedPacket/Choose/";
        // Three sessions in a row: alice, then kate, then alice again. Alice's second session
        // starts with what her first one left behind.
        string[] s = Screens(PlayerRun.Run(PlayerRun.LoginAs("alice", "alice123") + Centre + Open(18)
            + "click UI_RedPacket/Get/Take\nwait 2\nclick UI_RedPacket/Open/Open\nwait 2\nclick UI_RedPacket/Choose/Double\nwait 2\nshow\nclick Template_Tips/Yes\nwait 2\nshow\n"
            + "click UI_RedPacket/Choose/Direct\nwait 2\nshow\n" + Popup + "click UI_RedPacket/Close\nwait 2\n" + Open(16) + "click UI_MiniPay/Buy\nwait 2\nshow\n"
            + "click UI_MiniPay/Close\nwait 2\n" + Open(19) + "click Day(Clone)#1\nwait 1\nshow\nclick UI_DailyPay/Recharge\nwait 2\nshow\n"
            + "click RechargePanel/View/Close\nwait 1\nclick Hall/UI/Activity\nwait 2\n" + Open(21) + "show\nquit\n",
            PlayerRun.LoginAs("kate", "kate123") + "click Hall/UI/DailyQuest\nwait 1\nshow\nclick Quest_1/Go\nwait 2\nshow\nquit\n",
            PlayerRun.LoginAs("alice", "alice123") + "click UI_SevenDayLogin/Bg/Close\nwait 1\nclick DebugUtilsController(Clone)/GMBtn\nwait 0.5\n"
            + "type DebugUtilsController(Clone)/GMMenu/Input AddExp 80\nwait 1\nclick DebugUtilsController(Clone)/GMBtn\nwait 0.5\nclick Hall/UI/Scenario\nwait 3\n"
            + "click Map/MapView/Levels/LevelItem_1\nwait 1\nclick PlayView/Play\nwait 5\nclick Scenario/Next\nwait 3\nclick Scenario/Branch/Choice1\nwait 3\n"
            + "click Template_Tips/No\nwait 5\nshow\nclick UI_MiniPay/Buy\nwait 2\nclick UI_MiniPay/Close\nwait 2\nshow\nquit\n"));
        // The offer's text is checked against the amount shown on the same screen. No payment
        // exists yet, so Double only asks.
        int gift = Label(s[1], Packet + "Diamonds");
        Assert.Contains("Template_Tips/Content: label \"Recharge 6 RMB today to take " + gift * 2 + " diamonds instead of " + gift + "?\"", s[1]);
        // Yes paid nothing: the packet is still to be taken.
        Assert.Contains(Packet + "Double: sprite (none), button", s[2]);
        Assert.DoesNotContain(Packet + "Taken", s[2]);
        Assert.Contains("PlayerInfoUI/Diamond: label \"320\"", s[2]);
        // Direct then gives the plain amount and marks the packet taken.
        Assert.Contains("AwardItem/Popup/Name: label \"" + gift + "Diamonds\"", s[3]);
        Assert.Contains("PlayerInfoUI/Diamond: label \"" + (320 + gift) + "\"", s[3]);
        Assert.Contains(Packet + "Taken: label \"Taken\"", s[3]);
        // The mini pack's pay call went to the SDK; its stamina and silk thread did not come.
        Assert.Contains(Items + "UI_MiniPay/Title: label \"Only 1 RMB\"", s[4]);
        Assert.Contains(Items + "UI_MiniPay/Items/Grid/Reward_0/Count: label \"x60\"", s[4]);
        // Stamina is unchanged, because the mini pack's payment never happened.
        Assert.Contains("PlayerInfoUI/Stamina: label \"60\"", s[4]);
        Assert.Contains(Items + "UI_DailyPay/View/Paid/Count: label \"0\"", s[5]);
        Assert.Contains(Items + "UI_DailyPay/View/Suit: label \"Snow Party\"", s[5]);
        Assert.Contains("Template_SmallTips/Info: label \"Recharge on more days to claim this.\"", s[5]);
        Assert.Contains("RechargePanel/View/Packs/Grid/PayItem_0/Price: label \"6 RMB\"", s[6]);
        Assert.Contains("RechargePanel/View/Packs/Grid/PayItem_3/MonthCard: sprite month_card", s[7]);
        // kate's month card quest: the card's text until it is bought; Go leads to the recharge panel.
        Assert.Contains("Quest_1/Desc: label \"100 diamonds a day for 30 days\"", s[8]);
        Assert.Contains("Quest_1/Draw: button disabled", s[8]);
        Assert.Contains("RechargePanel/View/Close: button", s[9]);
        // Back on the map from a level at level 15 (MiniPurchaseConditionDB grades 15;20), the mini pack is pushed; its
        // pay call pays nothing.
        Assert.Contains("Map/UI_Activity/View/Items/UI_MiniPay/Title: label \"Only 1 RMB\"", s[10]);
        Assert.DoesNotContain("UI_MiniPay", s[11]);
        // The unpaid mini pack added no stamina, so the 54 reflects only what the level took from
        // the starting 60.
        Assert.Contains("PlayerInfoUI/Stamina: label \"54\"", s[11]);
    }

    [Fact]
    public void DiamondsSpentOnTheLuckyCatAndALuckyBagRaiseTheConsumeProgressWhoseReachedTierAndSuitAreClaimed()
    {
        const string Cat = Items + "UI_PlutusCat/";
        const string Bag = Items + "UI_RandomGiftBag/Bag/";
        const string Consume = Items + "UI_AccConsume/Draw/";
        const string Suit = Items + "UI_AccConsume/Model/";
        string[] s = Screens(PlayerRun.Run(PlayerRun.LoginAs("alice", "alice123") + Centre + Open(15) + "show\nclick UI_AccConsume/Model/Close\nwait 2\n"
            + Open(17) + "show\nclick UI_PlutusCat/Draw\nwait 3\nshow\n" + Popup + "click UI_PlutusCat/Draw\nwait 3\n" + Popup + "click UI_PlutusCat/Close\nwait 2\n" + Open(20)
            + "click UI_RandomGiftBag/Bag/BuyBtn\nwait 1.5\ntype UI_RandomGiftBag/Buy/Input 120\nwait 0.5\nshow\ntype UI_RandomGiftBag/Buy/Input 1\nclick UI_RandomGiftBag/Buy/Sure\nwait 2\n" + Popup + "show\nclick UI_RandomGiftBag/Bag/Open\nwait 2\n"
            + "click Template_OpenGift/Content/Open\nwait 2\nshow\n" + Popup + "show\nclick UI_RandomGiftBag/Close\nwait 2\n" + Open(15) + "show\nclick UI_AccConsume/Model/Rewards\nwait 2\n"
            + "show\nclick Tier_0/Draw\nwait 1.5\n" + Popup + "click Tier_1/Draw\nwait 1.5\n" + Popup + Popup + Popup + "show\nclick UI_AccConsume/Draw/Close\nwait 2\nshow\nquit\n"));
        // The consume suit's page: the suit of the 100-diamond tier, nothing spent yet.
        Assert.Contains(Suit + "Suit: label \"Snow Party\"", s[1]);
        Assert.Contains(Suit + "Progress/Count: label \"0\"\n" + Suit + "Need/Label: label \"Needed\"\n" + Suit + "Need/Count: label \"100\"", s[1]);
        Assert.DoesNotContain(Suit + "State", s[1]);
        Assert.Contains(Cat + "Cost: label \"Costs 20 diamonds\"", s[2]);
        Assert.Contains(Cat + "Remain: label \"5 tries left\"", s[2]);
        // 20 diamonds paid, back 20 times one of the server's rates (120, 150, 200 or 300 percent).
        int won = Label(s[3], "PlayerInfoUI/Diamond") - 300;
        Assert.Contains(won, new[] { 24, 30, 40, 60 });
        Assert.Contains("AwardItem/Popup/Name: label \"" + won + "Diamonds\"", s[3]);
        Assert.Contains(Cat + "Cost: label \"Costs 50 diamonds\"", s[3]);
        Assert.Contains(Cat + "Remain: label \"4 tries left\"", s[3]);
        Assert.Contains("/Name: label \"Alice\"", s[3]);
        // A typed count, held to 99; then one typed and bought.
        Assert.Contains(Items + "UI_RandomGiftBag/Buy/Count: label \"99\"", s[4]);
        Assert.Contains(Items + "UI_RandomGiftBag/Buy/Cost: label \"2970\"", s[4]);
        Assert.Contains(Bag + "Count: label \"Owned: 1\"", s[5]);
        // Buying one bag costs 30 diamonds.
        Assert.Equal(Label(s[4], "PlayerInfoUI/Diamond") - 30, Label(s[5], "PlayerInfoUI/Diamond"));
        Assert.Contains("AwardItem/Popup: sprite (none), button", s[6]);
        Assert.Contains(Bag + "Count: label \"Owned: 0\"", s[7]);
        // 20 + 50 + 30 spent: the suit may be claimed, and so may the first tier.
        Assert.Contains(Suit + "Progress/Count: label \"100\"", s[8]);
        Assert.Contains(Suit + "State: sprite keduihuan", s[8]);
        Assert.Contains(Suit + "Rewards/New: sprite red_dot", s[8]);
        Assert.Contains(Consume + "Progress/Count: label \"100\"", s[9]);
        Assert.Contains(Consume + "Tiers/Grid/Tier_0/Draw: button\n", s[9]);
        Assert.Contains(Consume + "Tiers/Grid/Tier_1/Draw: button\n", s[9]);
        Assert.Contains(Consume + "Tiers/Grid/Tier_1/Suit/Label: label \"A piece of Snow Party\"", s[9]);
        // The tier gives 1000 gold (the bag may have given 500 of its own); the suit tier its three pieces.
        Assert.Equal(Label(s[9], "PlayerInfoUI/Gold") + 1000, Label(s[10], "PlayerInfoUI/Gold"));
        Assert.Contains(Consume + "Tiers/Grid/Tier_0/Claimed: sprite claimed", s[10]);
        Assert.Contains(Consume + "Tiers/Grid/Tier_1/Claimed: sprite claimed", s[10]);
        Assert.Contains(Consume + "Tiers/Grid/Tier_2/Draw: button disabled", s[10]);
        Assert.Contains(Suit + "State: sprite yiduihuan", s[11]);
    }

    [Fact]
    public void ServerRefusesUnpaidUnreachedAndSecondClaimsAndDrawsTheRoleCannotPayFor()
    {
        // Skips the Player and sends requests straight to the server. Alice's Role object is
        // changed directly, and the server's answers reflect those changes.
        PlayerRun.LoggedIn("alice", "alice123", (server, alice, stream) =>
        {
            ActivityFirstRechargeGiftReq suit = new ActivityFirstRechargeGiftReq { id = 201, ProductID = 1 };
            // Before any payment is marked, both the first-recharge suit and the first recharge
            // tier are refused.
            Assert.Equal((int)ErrorID.Failed, PlayerRun.Ask<ActivityFirstRechargeGiftRsp>(stream, suit).ErrorCode);
            Assert.Equal((int)ErrorID.Failed, PlayerRun.Ask<ActivityAccRechargeGiftRsp>(stream, new ActivityAccRechargeGiftReq { id = 202, AccRechargeID = 1 }).ErrorCode);
            PlayerRun.Ask<ActivityRedPacketInfoRsp>(stream, new ActivityRedPacketOpReq { id = 206, OpType = ERedPacketOpType.Get });
            PlayerRun.Ask<ActivityRedPacketInfoRsp>(stream, new ActivityRedPacketOpReq { id = 206, OpType = ERedPacketOpType.Open });
            // The red packet is fetched and opened first, so that only the missing recharge of the
            // day causes the double draw to fail.
            Assert.Equal(ErrorID.Failed, PlayerRun.Ask<ActivityPutRewardRsp>(stream, new ActivityPutRewardReq { id = 206, index = (int)ERedPacketType.DoubleDraw }).error);
            Assert.Equal(ErrorID.Failed, PlayerRun.Ask<ActivityPutRewardRsp>(stream, new ActivityPutRewardReq { id = 207, index = 1 }).error);
            // None of the refused requests changed alice's diamonds.
            Assert.Equal(320, alice.Attr("Diamond"));
            int tiaras = alice.CountOf(7001);
            MallPayHandlers.MarkPaidForTest(server, "alice", 1);
            Assert.Equal((int)ErrorID.Success, PlayerRun.Ask<ActivityFirstRechargeGiftRsp>(stream, suit).ErrorCode);
            // A repeated claim gives HasDrawed, not Failed, which shows the server records the
            // first claim.
            Assert.Equal((int)ErrorID.HasDrawed, PlayerRun.Ask<ActivityFirstRechargeGiftRsp>(stream, suit).ErrorCode);
            Assert.Equal((int)ErrorID.Failed, PlayerRun.Ask<ActivityAccRechargeGiftRsp>(stream, new ActivityAccRechargeGiftReq { id = 202, AccRechargeID = 2 }).ErrorCode);
            // Claiming the suit added exactly one item 7001.
            Assert.Equal(tiaras + 1, alice.CountOf(7001));
            // The recharge suit's tier (300) only after the test pays 300 more; once. The mini pack is open until paid.
            ActivityAccRechargeGiftReq recharged = new ActivityAccRechargeGiftReq { id = 202, AccRechargeID = 4 };
            // Product 1 alone does not reach the tier with ID 4, so the claim is refused until
            // products 2 and 6 are also marked.
            Assert.Equal((int)ErrorID.Failed, PlayerRun.Ask<ActivityAccRechargeGiftRsp>(stream, recharged).ErrorCode);
            Assert.Equal(FirstRechargeGiftStatus.Available, MiniPack(stream));
            MallPayHandlers.MarkPaidForTest(server, "alice", 2);
            MallPayHandlers.MarkPaidForTest(server, "alice", 6);
            Assert.Equal((int)ErrorID.Success, PlayerRun.Ask<ActivityAccRechargeGiftRsp>(stream, recharged).ErrorCode);
            Assert.Equal((int)ErrorID.HasDrawed, PlayerRun.Ask<ActivityAccRechargeGiftRsp>(stream, recharged).ErrorCode);
            // After those two marks, the mini pack's status reads Closed.
            Assert.Equal(FirstRechargeGiftStatus.Closed, MiniPack(stream));
            // Spending: a grade out of turn, then short of diamonds for the cat and the bag; 50 spent reach the first tier, drawn once.
            Assert.Equal((int)ErrorID.Failed, PlayerRun.Ask<ActivityPlutusCatGiftRsp>(stream, new ActivityPlutusCatGiftReq { id = 205, CurPlutusCatGrade = 2 }).ErrorCode);
            Assert.Equal(ErrorID.Failed, PlayerRun.Ask<ActivityAccConsumeGiftRsp>(stream, new ActivityAccConsumeGiftReq { id = 203, AccConsumeID = 1 }).ErrorCode);
            // Setting 25 diamonds is below the bag's 30 but covers the cat's 20.
            alice.Attrs["Diamond"] = 25;
            Assert.Equal((uint)ErrorID.DiamondNotEnough, PlayerRun.Ask<ActivityBuyRandomGiftBagRsp>(stream, new ActivityBuyRandomGiftBagReq { activityid = 208, count = 1 }).errorcode);
            // The refused purchase added no bag.
            Assert.Equal(0, alice.CountOf(120002));
            ActivityPlutusCatGiftRsp cat = PlayerRun.Ask<ActivityPlutusCatGiftRsp>(stream, new ActivityPlutusCatGiftReq { id = 205, CurPlutusCatGrade = 1 });
            Assert.Equal(2, PlayerRun.Ask<ActivityPlutusCatInfoRsp>(stream, null).CurPlutusCatGrade);
            // Grade 1 took 20, and the reward reported in the response was added: 25 − 20 +
            // reward.
            Assert.Equal(25 - 20 + cat.RewardDiamond, alice.Attr("Diamond"));
            // Setting 49 is one short of grade 2's cost of 50, but enough for one bag.
            alice.Attrs["Diamond"] = 49;
            Assert.Equal((int)ErrorID.DiamondNotEnough, PlayerRun.Ask<ActivityPlutusCatGiftRsp>(stream, new ActivityPlutusCatGiftReq { id = 205, CurPlutusCatGrade = 2 }).ErrorCode);
            Assert.Equal((uint)ErrorID.Success, PlayerRun.Ask<ActivityBuyRandomGiftBagRsp>(stream, new ActivityBuyRandomGiftBagReq { activityid = 208, count = 1 }).errorcode);
            // 49 − 30 = 19.
            Assert.Equal(19, alice.Attr("Diamond"));
            // 20 spent on the cat plus 30 on the bag makes 50, which reaches consume tier 1 but
            // not tier 2.
            Assert.Equal(ErrorID.Success, PlayerRun.Ask<ActivityAccConsumeGiftRsp>(stream, new ActivityAccConsumeGiftReq { id = 203, AccConsumeID = 1 }).ErrorCode);
            Assert.Equal(ErrorID.HasDrawed, PlayerRun.Ask<ActivityAccConsumeGiftRsp>(stream, new ActivityAccConsumeGiftReq { id = 203, AccConsumeID = 1 }).ErrorCode);
            Assert.Equal(ErrorID.Failed, PlayerRun.Ask<ActivityAccConsumeGiftRsp>(stream, new ActivityAccConsumeGiftReq { id = 203, AccConsumeID = 2 }).ErrorCode);
        });
    }

    // The mini pack's state in activity 204's detail (the first-recharge detail's form).
    static FirstRechargeGiftStatus MiniPack(System.Net.Sockets.NetworkStream stream)
    {
        // The request is written here rather than through Ask, because replies must be filtered by
        // the activity ID.
        new Protocol(new ActivityDetailReq { id = 204 }).Write(stream);
        ActivityFirstRechargeInfoRsp rsp;
        // Skips any first-recharge detail responses for other activities until the one for 204
        // arrives. Ask also skips past messages of other types on the way.
        while ((rsp = PlayerRun.Ask<ActivityFirstRechargeInfoRsp>(stream, null)).id != 204)
        {
        }
        // The mini pack's status is read from the entry at index 6 of this detail's GiftStatus
        // list.
        return rsp.GiftStatus[6];
    }
}
