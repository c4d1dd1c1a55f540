/*
 * Drives a logged-in client through text scripts of click, wait and show commands via PlayerRun,
 * then checks labelled widget paths in the printed screen that each show produced. Other tests
 * skip the UI and send protocol requests straight over the NetworkStream with PlayerRun.Ask, then
 * read the role's state. Code that writes that state goes inside a lock on server.World, because
 * the server reads the world from its own thread. Replacing server.World.Clock fixes the current
 * time, so time-window rules give the same result on every run. The static helpers at the end wrap
 * the request and response pairs the server tests repeat.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using GameServerStandIn;
using Protocols;
using Xunit;
using static Protocols.Error;

/// <summary>
/// The activity centre and its activities as a user takes them from the Hall (seed role alice: level 12, 8800 gold, 320
/// diamonds, 60 stamina, two seven-day days drawn, two sign-in days signed, 40 candies, 3 fashion tickets), and the
/// server stand-in's rules behind them.
/// </summary>
public class ActivityTests
{
    /// <summary>
    /// Path prefix under which the centre shows the panel of the opened activity.
    /// </summary>
    const string Items = "Hall/UI_Activity/View/Items/";
    /// <summary>
    /// Login brings up the seven-day login panel over the Hall, so scripts that need the Hall close
    /// it first.
    /// </summary>
    const string CloseSevenDayLogin = "click UI_SevenDayLogin/Bg/Close\nwait 1\n";
    /// <summary>
    /// Closes the seven-day panel, then opens the activity centre and waits two seconds for its
    /// list.
    /// </summary>
    const string Centre = CloseSevenDayLogin + "click Hall/UI/Activity\nwait 2\n";
    /// <summary>
    /// Dismisses the award popup that each successful claim shows, so the next click reaches the
    /// panel behind it.
    /// </summary>
    const string Popup = "click AwardItem/Popup\nwait 1\n";

    /// <summary>
    /// The output is split on each show's marker, so s[0] holds the text before the first show and
    /// s[n] holds the n-th show. An index therefore counts show commands in the script, not clicks.
    /// </summary>
    static string[] Screens(string output)
    {
        return output.Split(new[] { "--- screen" }, StringSplitOptions.None);
    }

    /// <summary>
    /// Clicks the row-th cloned row, counting from 1: rows[0] in the first test is the seven-day
    /// login and rows[11] is All-server goals, which Open(12) opens as UI_FullServerAct.
    /// </summary>
    static string Open(int row)
    {
        return "click Row(Clone)#" + row + "\nwait 2\n";
    }

    /// <summary>
    /// The trailing quit ends the player once the script has run, so Run returns its whole output.
    /// </summary>
    static string Run(string commands)
    {
        return PlayerRun.Run(PlayerRun.LoginAs("alice", "alice123") + commands + "quit\n");
    }

    [Fact]
    public void HallPushesTheSevenDayLoginWhoseNewDayIsDrawnOnceThenTheCentreListsTheOpenActivities()
    {
        List<int> clicked = null;
        // ToList copies ClickedActivities while the lock is held, so the assertion at the end
        // reads a snapshot and not the server's live list.
        string[] s = Screens(PlayerRun.Run(server => { lock (server.World) { clicked = server.World.FindAccount("alice").Role.ClickedActivities.ToList(); } },
            PlayerRun.LoginAs("alice", "alice123") + "show\nclick Grid/Day(Clone)#3\nwait 1.5\nshow\n" + Popup + "show\n"
            + Centre + "show\n#pause\nquit\n"));
        // Every Day(Clone) slot shares this path, so each check pairs the button line with the
        // line after it to pin down one particular slot.
        const string Day = Items + "UI_SevenDayLogin/Bg/Rewards/Grid/Day(Clone)";
        Assert.Contains(Items + "UI_SevenDayLogin/Bg/Title: label \"Seven-day login\"", s[1]);
        // An enabled day button with Pants_4001 is the next day to draw; disabled Headwear_7001
        // and the claimed Black Bob are days the seed role has already drawn.
        Assert.Contains(Day + ": button\n" + Day + "/Icon: sprite Pants_4001", s[1]);
        Assert.Contains(Day + ": button disabled\n" + Day + "/Icon: sprite Headwear_7001", s[1]);
        Assert.Contains(Day + "/Name: label \"Black Bob\"\n" + Day + "/Claimed: sprite claimed", s[1]);
        Assert.Contains(Day + "/Days: label \"7 days\"", s[1]);
        // s[2] comes after clicking day 3: the award popup names White Trousers.
        Assert.Contains("AwardItem/Popup/Name: label \"White Trousers\"", s[2]);
        // Once the popup is closed (s[3]), the same slot is disabled and marked claimed, so a day
        // can be drawn only once.
        Assert.Contains(Day + ": button disabled\n" + Day + "/Icon: sprite Pants_4001\n" + Day + "/Name: label \"White Trousers\"\n" + Day + "/Claimed: sprite claimed", s[3]);
        string[] rows = s[4].Split('\n').Where(l => l.StartsWith("Hall/UI_Activity/View/Entrance/Grid/Row(Clone): label")).ToArray();
        // s[4] is the centre: 21 open activities, with the seven-day login first and its label
        // showing the 7-day length.
        Assert.Equal(21, rows.Length);
        Assert.Equal("Hall/UI_Activity/View/Entrance/Grid/Row(Clone): label \"Seven-day login 7 days\", button", rows[0]);
        Assert.Contains("\"VIP gifts \"", rows[4]);
        Assert.Contains("\"All-server goals \"", rows[11]);
        Assert.DoesNotContain("Spring double return", s[4]);
        // The seven-day login was shown and its click recorded.
        Assert.Contains(101, clicked);
    }

    [Fact]
    public void SignInDrawsTheNextDayAndGradeUpGiftsClaimTheReachedLevelAndTipTheOthers()
    {
        const string Sign = Items + "UI_DailySignIn/Rewards/Grid/";
        const string Gift = Items + "UI_GradeUpGift/Scroll/Wrap/";
        string[] s = Screens(Run(Centre + Open(2) + "show\nclick UI_DailySignIn/Rewards/Grid/3\nwait 1.5\nshow\n" + Popup + "show\n"
            + "click UI_DailySignIn/Close\nwait 2\n" + Open(3) + "show\nclick Gift_1/Draw\nwait 1\nshow\nclick Gift_0/Draw\nwait 1.5\nshow\n" + Popup + Popup + "show\n"));
        Assert.Contains(Sign + "2/Signed: sprite signed", s[1]);
        // The seed role has signed two days, so day 2 is marked and day 3, worth 30 stamina, is
        // the one offered next.
        Assert.DoesNotContain(Sign + "3/Signed", s[1]);
        Assert.Contains(Sign + "3/Item/Count: label \"30\"", s[1]);
        Assert.Contains("AwardItem/Popup/Name: label \"30Stamina\"", s[2]);
        // Signing day 3 adds 30 to the seed 60 stamina, giving 90.
        Assert.Contains("PlayerInfoUI/Stamina: label \"90\"", s[2]);
        Assert.Contains(Sign + "3/Signed: sprite signed", s[3]);
        // After the sign, day 3 is marked and day 4 is not, so one sign moves the mark on by
        // exactly one day.
        Assert.DoesNotContain(Sign + "4/Signed", s[3]);
        Assert.Contains(Gift + "Gift_0/Grade: label \"10\"", s[4]);
        Assert.Contains(Gift + "Gift_1/Grade: label \"15\"", s[4]);
        // The role is level 12, so the level-10 gift can be drawn and the level-15 gift shows the
        // locked sprite.
        Assert.Contains(Gift + "Gift_1/Locked: sprite locked", s[4]);
        Assert.DoesNotContain(Gift + "Gift_0/Locked", s[4]);
        // s[5] follows the click on the level-15 gift: only the tip appears, and diamonds stay at
        // the seed 320.
        Assert.Contains("Template_SmallTips/Info: label \"Not reached yet.\"", s[5]);
        Assert.Contains("PlayerInfoUI/Diamond: label \"320\"", s[5]);
        Assert.Contains("AwardItem/Popup/Name: label \"30Diamonds\"", s[6]);
        // The level-10 gift pays 30 diamonds: 320 + 30 = 350.
        Assert.Contains("PlayerInfoUI/Diamond: label \"350\"", s[6]);
        // The claimed gift leaves the list, so the level-15 gift moves up into the Gift_0 slot and
        // Gift_1 is gone.
        Assert.Contains(Gift + "Gift_0/Grade: label \"15\"", s[7]);
        Assert.DoesNotContain(Gift + "Gift_1", s[7]);
    }
    [Fact]
    public void StageRewardsOnlineStaminaByTheServersClockAndTheDisplayActivities()
    {
        const string Level = Items + "UI_LevelReward/CanDraw/Scroll/Grid/";
        const string Online = Items + "UI_OnLineReward/";
        // The clock is fixed at 12:30 today, inside the 12:00-14:00 online-stamina window that
        // s[5] shows.
        string[] s = Screens(PlayerRun.Run(server => server.World.Clock = () => DateTime.Today.AddHours(12.5), "#pause\n" + PlayerRun.LoginAs("alice", "alice123")
            + Centre + Open(4) + "show\nclick Level_1/Draw\nwait 1\nshow\nclick Level_0/Draw\nwait 1.5\nshow\n" + Popup + "show\nclick UI_LevelReward/Close\nwait 2\n"
            + Open(6) + "show\nclick UI_OnLineReward/Draw\nwait 1.5\nshow\n" + Popup + "click UI_OnLineReward/Draw\nwait 1\nshow\nclick UI_OnLineReward/Close\nwait 2\n"
            + Open(7) + "show\nclick UI_DoubleReturn/Close\nwait 2\n" + Open(10) + "show\nquit\n"));
        Assert.Contains(Level + "Level_0/Level: label \"1001\"", s[1]);
        Assert.Contains(Level + "Level_0/Rewards/Reward0/Count: label \"500\"", s[1]);
        // Stage 1001 is passed and can be drawn, 1002 is locked, and the Girls tab's red dot marks
        // that a reward is waiting.
        Assert.DoesNotContain(Level + "Level_0/Locked", s[1]);
        Assert.Contains(Level + "Level_1/Level: label \"1002\"", s[1]);
        Assert.Contains(Level + "Level_1/Locked: sprite locked", s[1]);
        Assert.Contains(Items + "UI_LevelReward/Tabs/Girls/New: sprite red_dot", s[1]);
        Assert.Contains("Template_SmallTips/Info: label \"Not reached yet.\"", s[2]);
        Assert.Contains("AwardItem/Popup/Name: label \"500Gold\"", s[3]);
        // Stage 1001 pays 500 gold: 8800 + 500 = 9300.
        Assert.Contains("PlayerInfoUI/Gold: label \"9300\"", s[3]);
        Assert.Contains(Level + "Level_0/Level: label \"1002\"", s[4]);
        Assert.DoesNotContain(Level + "Level_1", s[4]);
        // After the claim, 1002 moves to Level_0 and the red dot goes away, since nothing else can
        // be drawn.
        Assert.DoesNotContain("UI_LevelReward/Tabs/Girls/New", s[4]);
        Assert.Contains(Online + "Times/First: label \"12:00-14:00\"", s[5]);
        // At 12:30 the first window is open, so the panel offers 30 stamina and the draw button
        // shows the claim sprite.
        Assert.Contains(Online + "Now: label \"30Stamina\"", s[5]);
        Assert.Contains(Online + "Draw/Text: sprite zi-lingqutili\n", s[5]);
        Assert.Contains("AwardItem/Popup/Name: label \"30Stamina\"", s[6]);
        Assert.Contains("PlayerInfoUI/Stamina: label \"90\"", s[6]);
        Assert.Contains("Template_SmallTips/Info: label \"Already claimed in this time slot.\"", s[7]);
        // A second draw in the same window brings only the tip, and stamina stays at 60 + 30 = 90.
        Assert.Contains("PlayerInfoUI/Stamina: label \"90\"", s[7]);
        // Rows 7 and 10 are display-only activities; the checks read their text alone.
        Assert.Contains(Items + "UI_DoubleReturn/Content: label \"Every recharge this week\\nreturns double diamonds.\"", s[8]);
        Assert.Contains(Items + "UI_DoubleReturn/Title1: label \"Double diamonds\"", s[8]);
        Assert.Contains(Items + "UI_LevelTimesReward/Scroll/Table/Content: label \"Story stages drop twice this weekend.\\nPK wins give double points.\"", s[9]);
    }
    [Fact]
    public void TheDoubleDropsBadgeShowsOnThePrincessMapAndThePkScreenOpensTheActivityAndASweepThereDropsTwice()
    {
        const string Badge = "Map/MapView/Double/Badge";
        string[] s = Screens(Run(CloseSevenDayLogin + "click Hall/UI/Scenario\nwait 3\nshow\nclick Map/MapView/Princess\nwait 1\nshow\nclick Map/MapView/Levels/LevelItem_0\nwait 1\n"
            + "click PlayView/Sweep/Once\nwait 4\nshow\nclick Map/QuickPass\nwait 1.5\nclick " + Badge + "\nwait 2\nshow\nclick UI_LevelTimesReward/Close\nwait 1\n"
            + "click Map/MapView/Back\nwait 3\nclick Hall/UI/PkMatch\nwait 4\nshow\n"));
        // LevelTimesRewardDB: the chapter's princess stages and PK, until the end of 2099.
        Assert.DoesNotContain(Badge, s[1]);
        // The end time is many years away, so the countdown's hour field runs to at least six
        // digits before the minutes and seconds.
        Assert.Matches(Badge + "/Time: label \"\\d{6,}:\\d\\d:\\d\\d\"", s[2]);
        Assert.Contains(Badge + ": sprite double_drops, button", s[2]);
        // Level 2001 drops the Pink Dress: two of it from one sweep.
        Assert.Contains("Map/QuickPass/Panel/Grid/QuickItem_0/Items/AwardItem_0/Name: label \"Pink Dress\"\n"
            + "Map/QuickPass/Panel/Grid/QuickItem_0/Items/AwardItem_0/Owned: label \"Owned: 2\"", s[3]);
        // Clicking the badge opens the same double-drops activity, here inside the Map scene's own
        // UI_Activity.
        Assert.Contains("Map/UI_Activity/View/Items/UI_LevelTimesReward/Scroll/Table/Content: label \"Story stages drop twice", s[4]);
        Assert.Contains("Match/Main/Double/Badge: sprite double_points, button", s[5]);
    }

    [Fact]
    public void ServerDoublesThePrincessStagesDropsAndPkWinPointsOnlyWhileTheDoubleDropsRun()
    {
        PlayerRun.LoggedIn("alice", "alice123", (server, alice, stream) =>
        {
            // Level 2001 is a princess stage, so one sweep gives 2 of item 2004; level 1001 is
            // not, and gives 1 of item 101001.
            Assert.Equal(2, PlayerRun.Ask<PassLevelOneTimeRsp>(stream, new PassLevelOneTimeReq { levelId = 2001 }).rewarditem.items[2004]);
            Assert.Equal(1, PlayerRun.Ask<PassLevelOneTimeRsp>(stream, new PassLevelOneTimeReq { levelId = 1001 }).rewarditem.items[101001]);
            Assert.Equal(200, WonPkPoints(server, alice, stream));
            // Moving the clock outside the double-drops period halves the next win's points from
            // 200 to 100.
            server.World.Clock = () => new DateTime(2023, 12, 31, 23, 0, 0);
            Assert.Equal(100, WonPkPoints(server, alice, stream));
            // The seed PkPoint is 150; the two wins add 200 + 100 = 300.
            Assert.Equal(150 + 300, alice.Attr("PkPoint"));
        });
    }

    /// <summary>
    /// Sets the role's duel scores to 120 against 110, then ends the duel with EndPkReq. Single
    /// throws unless the response holds exactly one PKPoint reward, and the method returns that
    /// reward's value.
    /// </summary>
    static int WonPkPoints(GameServer server, Role alice, NetworkStream stream)
    {
        lock (server.World)
        {
            // Written under the world lock because the server thread reads the role when it
            // handles EndPkReq.
            alice.PkDuel = new[] { 120, 110 };
        }
        return PlayerRun.Ask<EndPkRsp>(stream, new EndPkReq()).rewards.Single(r => r.type == RewardType.PKPoint).value;
    }

    [Fact]
    public void FullServerGoalReachedByTheLoginIsDrawnCandiesExchangeForSuitPiecesAndTheSaleJumpsToTheJewelBoxes()
    {
        const string Goals = Items + "UI_FullServerAct/Panel/View/Goals/Goal(Clone): label ";
        const string Ex = Items + "UI_LevelFallExchange/Exchange/";
        const string Rank = Items + "UI_LevelFallExchange/Rank/";
        string[] s = Screens(Run(Centre + Open(12) + "wait 1\nshow\nclick Goal(Clone)#2\nwait 1\nclick Goal(Clone)#1\nwait 1.5\nshow\n" + Popup
            + "click UI_FullServerAct/Panel/Close\nwait 2\n" + Open(9) + "click Table/Suit_0\nwait 1\nclick Suit_0/Detail/Grid/Piece1\nwait 1\nshow\n"
            + "click Template_Tips/Yes\nwait 1.5\n" + Popup + "click Suit_0/Detail/Grid/Piece2\nwait 1\nshow\nclick Exchange/RankBtn\nwait 2\nshow\n"
            + "click Rank/Close\nwait 1\nclick Exchange/Close\nwait 2\n" + Open(8) + "show\nclick UI_TreasureBoxDiscount/Box\nwait 4\nshow\n"));
        Assert.Contains(Items + "UI_FullServerAct/Panel/View/Time: label \"1/1 0:00 - 12/31 23:59\"", s[1]);
        // The login goal stands at 1000/1000 and can be drawn; the stages goal, at 4200/5000,
        // cannot.
        Assert.Contains(Goals + "\"Login 1000/1000 Enable\"", s[1]);
        Assert.Contains(Goals + "\"CompleteLevel 4200/5000 Disable\"", s[1]);
        Assert.Contains(Goals + "\"Login 1000/1000 HasDraw\"", s[2]);
        // s[2] follows clicks on both goals: the stages goal is still Disable, and only the login
        // goal has turned HasDraw.
        Assert.Contains(Goals + "\"CompleteLevel 4200/5000 Disable\"", s[2]);
        Assert.Contains("AwardItem/Popup/Name: label \"50Diamonds\"", s[2]);
        // The login goal pays 50 diamonds: 320 + 50 = 370.
        Assert.Contains("PlayerInfoUI/Diamond: label \"370\"", s[2]);
        Assert.Contains(Ex + "Collected/Count: label \"40\"", s[3]);
        // The candy's icon from the "Item" atlas.
        Assert.Contains(Ex + "Collected/Icon: sprite Special_190001", s[3]);
        Assert.Contains(Ex + "Suits/Table/Suit_0/Detail/Grid/Piece1/Token: sprite Special_190001", s[3]);
        Assert.Contains(Ex + "Suits/Table/Suit_0/Name: label \"Rose Evening\"", s[3]);
        Assert.Contains(Ex + "Suits/Table/Suit_0/Detail/Grid/Piece1/Cost: label \"30\"", s[3]);
        // Clicking a piece first asks for confirmation, naming the candy cost: 30 of the 40 held.
        Assert.Contains("Template_Tips/Content: label \"Spend 30 Candy on Red Dress\"", s[3]);
        Assert.Contains(Ex + "Collected/Count: label \"10\"", s[4]);
        // After Yes: 40 - 30 = 10 candies left and 2 Red Dresses owned.
        Assert.Contains(Ex + "Suits/Table/Suit_0/Detail/Grid/Piece1/Owned: label \"Owned 2\"", s[4]);
        Assert.Contains("Template_SmallTips/Info: label \"Not enough to exchange.\"", s[4]);
        // Piece2 costs more than the 10 candies left, so only the tip shows and no confirm dialog
        // opens.
        Assert.DoesNotContain("Template_Tips/Content", s[4]);
        // Alice's 40 candies rank her second, behind Carol's 65 and ahead of Dora, hence the
        // second-place medal.
        Assert.Contains(Rank + "Mine/Medal: sprite paiming-2", s[5]);
        Assert.Contains(Rank + "Mine/Count: label \"40\"", s[5]);
        Assert.Contains(Rank + "List/Grid/Row_0/Name: label \"Carol\"\n" + Rank + "List/Grid/Row_0/Count: label \"65\"", s[5]);
        Assert.Contains(Rank + "List/Grid/Row_1/Name: label \"Alice\"", s[5]);
        Assert.Contains(Rank + "List/Grid/Row_2/Name: label \"Dora\"", s[5]);
        Assert.Contains(Items + "UI_TreasureBoxDiscount/Time: label \"1/1 10:00 - 12/31 22:00\"", s[6]);
        // The discount's Box button leaves the centre for the TreasureBox screen, so the discount
        // panel is gone from s[7].
        Assert.Contains("TreasureBox/UI/Buttons/Single: button", s[7]);
        Assert.DoesNotContain("UI_TreasureBoxDiscount", s[7]);
    }

    [Fact]
    public void SelectClothesScoresBothOutfitsBuysPicksForDiamondsExchangesTicketsAndRanks()
    {
        const string Sel = Items + "UI_SelectClothes/Select/View/";
        const string Ex = Items + "UI_SelectClothes/Exchange/";
        string[] s = Screens(Run(Centre + Open(11) + "wait 1\nshow\nclick UI_SelectClothes/Exchange/OpenSelect\nwait 2\nshow\nclick Select/View/0\nwait 4\nshow\n"
            + Popup + "click Select/View/1\nwait 4\nshow\nclick Select/View/Buy\nwait 1\nclick Template_SelectBuyCount/Panel/One\nwait 1\nshow\nclick Template_SelectBuyCount/Panel/Close\nwait 1\n"
            + "click Select/View/Return\nwait 2\nclick Table/Suit_0\nwait 1\nclick Suit_0/Detail/Grid/Piece0\nwait 1\nclick Template_Tips/Yes\nwait 1.5\nshow\n"
            + Popup + "click UI_SelectClothes/Exchange/RankBtn\nwait 2\nshow\n"));
        Assert.Contains(Ex + "Des: label \"Pick the outfit that scores higher on the theme; right picks earn Fashion Tickets.\"", s[1]);
        Assert.Contains(Ex + "Tickets/Count: label \"3\"", s[1]);
        Assert.Contains(Ex + "Tickets/Icon: sprite Special_190002", s[1]);
        // The seed role holds 3 Fashion Tickets and has made no picks yet, so the right-pick ratio
        // is 0%.
        Assert.Contains(Ex + "Ratio: label \"0%\"", s[1]);
        Assert.Contains(Sel + "Theme: label \"Afternoon Tea\"", s[2]);
        Assert.Contains(Sel + "Remain: label \"Picks: 5/5\"", s[2]);
        // Blue Garden scores 120 and Snow Party 110 on Grace; which model wears which is random, so the result is
        // right exactly when the picked model (0) shows the win.
        string picked = s[3].Contains(Sel + "Score0/Victory: sprite win") ? "Victory" : "Fail";
        Assert.Contains(Sel + "Score" + (picked == "Victory" ? 1 : 0) + "/Fail: sprite lose", s[3]);
        // Takes the last character of every score digit sprite, in screen order: three digits for
        // each model's score.
        string[] digits = s[3].Split('\n').Where(l => l.Contains("/Grid/Digit(Clone): sprite num_")).Select(l => l.Substring(l.Length - 1)).ToArray();
        // When model 0 won, the digits read 120 then 110. Otherwise they read 110120, and Skip(3)
        // plus Take(3) swaps the halves back to 120110.
        Assert.Equal("120110", picked == "Victory" ? string.Concat(digits) : string.Concat(digits.Skip(3)) + string.Concat(digits.Take(3)));
        Assert.Contains(Sel + "Result/" + picked, s[3]);
        // The Fashion Ticket popup appears only after a right pick.
        Assert.Equal(picked == "Victory", s[3].Contains("AwardItem/Popup/Name: label \"Fashion Ticket\""));
        // The other model: after a wrong pick the same round, whose other outfit is right; after a right one the next round's.
        int rights = (picked == "Victory" ? 1 : 0) + (s[4].Contains(Sel + "Result/Victory") ? 1 : 0);
        // After a wrong first pick, the second pick in the same round must be the victory.
        Assert.Contains(Sel + "Result/" + (picked == "Victory" ? "" : "Victory"), s[4]);
        // One extra pick costs 10 diamonds: 320 - 10 = 310. The picks left go 5 - 2 + 1 = 4.
        Assert.Contains("PlayerInfoUI/Diamond: label \"310\"", s[5]);
        Assert.Contains(Sel + "Remain: label \"Picks: 4/5\"", s[5]);
        Assert.Contains("AwardItem/Popup/Name: label \"Brown Long Hair\"", s[6]);
        // Each right pick adds 2 tickets to the seed 3, so the count is 3, 5 or 7.
        Assert.Contains(Ex + "Tickets/Count: label \"" + (3 + 2 * rights) + "\"", s[6]);
        Assert.Contains(Ex + "Right: label \"" + rights + "\"", s[6]);
        // Two picks were made, so each right pick is worth 50% of the ratio.
        Assert.Contains(Ex + "Ratio: label \"" + rights * 50 + "%\"", s[6]);
        Assert.Contains(Items + "UI_SelectClothes/Rank/List/Grid/Row_0/Name: label \"Carol\"", s[7]);
        Assert.Contains(Items + "UI_SelectClothes/Rank/Mine/Count: label \"" + rights + "\"", s[7]);
    }
    [Fact]
    public void ServerGivesEachClaimOnceAndOnlyWhenReachedByTheRolesStateAndItsClock()
    {
        // Serves one client without logging it in, so the login below is the first of the day and
        // the first activity query counts it.
        PlayerRun.Serve(null, 1, (server, streams) =>
        {
            DateTime now = DateTime.Today.AddHours(10);
            server.World.Clock = () => now;
            Role alice = server.World.FindAccount("alice").Role;
            NetworkStream stream = streams[0];
            PlayerRun.Ask<UserLoginRsp>(stream, new UserLoginReq { account = "alice", password = "alice123" });
            // The day's first query counts the login: seven-day day 3 and the full-server login goal are reached.
            Dictionary<int, bool> prompts = PlayerRun.Ask<ActivityListRsp>(stream, new ActivityListReq()).activities.ToDictionary(a => a.id, a => a.needPrompt);
            Assert.True(prompts[101]);
            Assert.False(prompts[105]);
            Assert.True(prompts[111]);
            // Day indexes start at 0: indexes 0 and 1 were drawn by the seed, 2 is the third day
            // and can be drawn, and 3 is not yet reached.
            Assert.Equal(ErrorID.Failed, Put(stream, 101, 3));
            Assert.Equal(ErrorID.HasDrawed, Put(stream, 101, 1));
            Assert.Equal(ErrorID.Success, Put(stream, 101, 2));
            Assert.Equal(ErrorID.HasDrawed, Put(stream, 101, 2));
            // A second list query on the same day does not count another login, so Days stays 3.
            PlayerRun.Ask<ActivityListRsp>(stream, new ActivityListReq());
            Assert.Equal(3, alice.ActivityState(101).Days);
            // The third day's reward is item 4001, the White Trousers.
            Assert.Equal(1, alice.CountOf(4001));
            // Grade-up gifts by the role's level (12); stage rewards by passed levels.
            Assert.Equal(ErrorID.Failed, Put(stream, 103, 15));
            // Index 15 is above the role's level 12; the level-5 gift was already drawn in the
            // seed.
            Assert.Equal(ErrorID.HasDrawed, Put(stream, 103, 5));
            Assert.Equal(ErrorID.Failed, Put(stream, 104, 1002));
            Assert.Equal(ErrorID.Success, Put(stream, 104, 2001));
            Assert.Equal(ErrorID.HasDrawed, Put(stream, 104, 2001));
            // Stage 2001's reward brings the seed 320 diamonds to 360.
            Assert.Equal(360, alice.Attr("Diamond"));
            // Online stamina by the server's clock: outside the windows nothing, then each window once.
            Assert.Equal(ErrorID.Failed, Put(stream, 105, 0));
            now = DateTime.Today.AddHours(12.5);
            // 12:30 falls in the midday window; the repeat is refused in the same window, and
            // 18:30 opens the next one.
            Assert.Equal(ErrorID.Success, Put(stream, 105, 0));
            Assert.Equal(ErrorID.HasDrawed, Put(stream, 105, 0));
            now = DateTime.Today.AddHours(18.5);
            Assert.Equal(ErrorID.Success, Put(stream, 105, 0));
            // Two windows drawn: 60 + 30 + 30 = 120 stamina.
            Assert.Equal(120, alice.Attr("Stamina"));
            // Sign-in: only the next day, once a day.
            Assert.Equal(ErrorID.Failed, PlayerRun.Ask<DrawSignInRewardRsp>(stream, new DrawSignInRewardReq { Id = 4 }).errCode);
            Assert.Equal(ErrorID.Success, PlayerRun.Ask<DrawSignInRewardRsp>(stream, new DrawSignInRewardReq { Id = 3 }).errCode);
            Assert.Equal(ErrorID.Failed, PlayerRun.Ask<DrawSignInRewardRsp>(stream, new DrawSignInRewardReq { Id = 4 }).errCode);
            Assert.Equal(3, alice.SignedDays);
            // Full-server goals: the stages goal (4200 of 5000) is not reached; a level passed counts one more.
            Assert.Equal(ErrorID.Failed, DrawGoal(stream, EFSReachType.CompleteLevel));
            Assert.Equal(ErrorID.Success, DrawGoal(stream, EFSReachType.Login));
            Assert.Equal(ErrorID.HasDrawed, DrawGoal(stream, EFSReachType.Login));
            // The login goal adds 50: 360 + 50 = 410 diamonds.
            Assert.Equal(410, alice.Attr("Diamond"));
            // A level passed with A drops 1002's candies for A (5), counted as collected.
            Assert.Equal(ErrorID.Success, PlayerRun.Ask<EnterLevelRsp>(stream, new EnterLevelReq { levelId = 1002 }).errCode);
            lock (server.World)
            {
                // The grade is set under the world lock, between entering the level and leaving
                // it, so that leaving scores the pass as A.
                alice.PlayingGrade = ScoreGrade.A;
            }
            // LeaveLevelReq is answered by a MapListUpdataNtf, so the test waits for that message
            // type.
            PlayerRun.Ask<MapListUpdataNtf>(stream, new LeaveLevelReq());
            Assert.Equal(45, alice.CountOf(190001));
            // The A pass drops 5 candies onto the seed 40, making 45, and the activity counts them
            // as collected too.
            Assert.Equal(45, alice.ActivityState(108).Collected);
            // The same pass adds one to the stages goal: 4200 + 1 = 4201.
            Assert.Equal(4201, PlayerRun.Ask<ActivityFullServerReachInfoRsp>(stream, new ActivityFullServerReachInfoReq { activityid = 111 }).lstInfos.Find(g => g.reachType == EFSReachType.CompleteLevel).currentCount);
        });
    }

    [Fact]
    public void ServerExchangesForTheTokensItHasScoresPicksAndSellsOnlyTheOfferedPickCounts()
    {
        PlayerRun.LoggedIn("alice", "alice123", (server, alice, stream) =>
        {
            // Candies: the Red Dress (30 of 40), then the Pearl Tiara (20) is short and nothing is taken.
            Assert.Equal(ErrorID.Success, Put(stream, 108, 2002));
            Assert.Equal(ErrorID.Failed, Put(stream, 108, 7001));
            Assert.Equal(ErrorID.Failed, Put(stream, 108, 2001));
            Assert.Equal(10, alice.CountOf(190001));
            Assert.Equal(0, alice.CountOf(7001));
            Assert.Equal(2, alice.CountOf(2002));
            // Detail returns the exchange list, and the entry under key 2 holds only the Red
            // Dress.
            Assert.Equal(new[] { 2002 }, ((ActivityLevelFallExchangeInfoRsp)Detail(stream, 108)).ExchangeGoods[2].Select(g => g.ItemId));
            // Picks: round 1 is Blue Garden (120) against Snow Party (110) on Grace; only this round's outfits count.
            Assert.Equal(new[] { 1, 2 }, Round(stream).Images);
            // Outfit 3 does not belong to the current round {1, 2}, so it cannot be picked.
            Assert.Equal(ErrorID.Failed, Put(stream, 110, 3));
            ActivitySelectClothesRewardRsp right = Pick(stream, 1);
            Assert.Equal(120, right.SelectClothesResults[1]);
            Assert.Equal(110, right.SelectClothesResults[2]);
            // The right pick adds 2 tickets to the seed 3, and the next round offers outfits 3 and
            // 4.
            Assert.Equal(5, alice.CountOf(190002));
            Assert.Equal(new[] { 3, 4 }, right.SelectClothes.Images);
            // A wrong pick keeps the round (the client still shows it), so its other outfit is scored next.
            ActivitySelectClothesRewardRsp wrong = Pick(stream, 4);
            Assert.Empty(wrong.Rewards);
            Assert.Equal(1, wrong.SelectClothes.RightCount);
            Assert.Equal(2, wrong.SelectClothes.TotalCount);
            Assert.Equal(new[] { 3, 4 }, wrong.SelectClothes.Images);
            // Picking 3, the round's other outfit, is right and moves on to outfits 1 and 2.
            Assert.Equal(new[] { 1, 2 }, Pick(stream, 3).SelectClothes.Images);
            Pick(stream, 2);
            Pick(stream, 1);
            // Five picks in all (1, 4, 3, 2, 1) use up the five free picks, so any further pick
            // fails.
            Assert.Equal(0, Round(stream).RemainSelectCount);
            Assert.Equal(ErrorID.Failed, Put(stream, 110, 3));
            // More picks: only the one- and ten-pick offers, for their diamonds.
            Assert.Equal(ErrorID.Failed, PlayerRun.Ask<SelectClothesBuySelectCountRsp>(stream, new SelectClothesBuySelectCountReq { id = 110, BuyCount = 3 }).Errcode);
            Assert.Equal(ErrorID.Success, PlayerRun.Ask<SelectClothesBuySelectCountRsp>(stream, new SelectClothesBuySelectCountReq { id = 110, BuyCount = 10 }).Errcode);
            // Ten picks cost 90 diamonds: 320 - 90 = 230.
            Assert.Equal(230, alice.Attr("Diamond"));
            Assert.Equal(10, Round(stream).RemainSelectCount);
            lock (server.World)
            {
                // Diamonds are cut to 5 under the world lock, below the 10 that a single pick
                // costs.
                alice.Attrs["Diamond"] = 5;
            }
            Assert.Equal(ErrorID.DiamondNotEnough, PlayerRun.Ask<SelectClothesBuySelectCountRsp>(stream, new SelectClothesBuySelectCountReq { id = 110, BuyCount = 1 }).Errcode);
            // Tickets (2 a right pick): a piece of another suit fails, the Blue Dress costs 4.
            int tickets = alice.CountOf(190002);
            // Item 2001 belongs to suit 1, so asking for it under suit 2 fails; under suit 1 it
            // costs 4 tickets.
            Assert.Equal(ErrorID.Failed, PlayerRun.Ask<SelectClothesExchangeRsp>(stream, new SelectClothesExchangeReq { id = 110, SuitId = 2, ItemId = 2001, Count = 1 }).Errcode);
            Assert.Equal(ErrorID.Success, PlayerRun.Ask<SelectClothesExchangeRsp>(stream, new SelectClothesExchangeReq { id = 110, SuitId = 1, ItemId = 2001, Count = 1 }).Errcode);
            Assert.Equal(tickets - 4, alice.CountOf(190002));
            SelectClothesLeaderboardRsp rank = PlayerRun.Ask<SelectClothesLeaderboardRsp>(stream, new SelectClothesLeaderboardReq { id = 110 });
            Assert.Equal(new[] { "Carol", "Alice", "Dora" }, rank.RankList.Select(p => p.Name));
            // Alice is second on the pick board, after Carol.
            Assert.Equal(2, rank.SelfInfo.Rank);
        });
    }

    /// <summary>
    /// Claims reward index on activity id through ActivityPutRewardReq and returns the response's
    /// error. What the index means depends on the activity: a day, a level, a stage id or an item
    /// id.
    /// </summary>
    static ErrorID Put(NetworkStream stream, int id, int index)
    {
        return PlayerRun.Ask<ActivityPutRewardRsp>(stream, new ActivityPutRewardReq { id = id, index = index }).error;
    }

    /// <summary>
    /// Draws the full-server goal of the given reach type on activity 111.
    /// </summary>
    static ErrorID DrawGoal(NetworkStream stream, EFSReachType type)
    {
        return PlayerRun.Ask<ActivityDrawFullServerAwardRsp>(stream, new ActivityDrawFullServerAwardReq { activityid = 111, reachType = (int)type }).errorcode;
    }

    /// <summary>
    /// Sends the detail request and reads messages until one of the two detail responses arrives,
    /// discarding any other message in between. It returns only those two types, and blocks until
    /// one comes.
    /// </summary>
    static ProtoBody Detail(NetworkStream stream, int id)
    {
        new Protocol(new ActivityDetailReq { id = id }).Write(stream);
        while (true)
        {
            ProtoBody body = Protocol.Read(stream).GetBody();
            if (body is ActivityLevelFallExchangeInfoRsp || body is ActivitySelectClothesInfoRsp)
            {
                return body;
            }
        }
    }

    /// <summary>
    /// Reads the current pick round of activity 110: its outfit ids, picks left and right and total
    /// counts.
    /// </summary>
    static SelectClothesInfo Round(NetworkStream stream)
    {
        return ((ActivitySelectClothesInfoRsp)Detail(stream, 110)).SelectClothes;
    }

    /// <summary>
    /// A pick reuses ActivityPutRewardReq on activity 110, with the outfit id as index, but waits
    /// for the select-clothes reward response instead of the plain reward one.
    /// </summary>
    static ActivitySelectClothesRewardRsp Pick(NetworkStream stream, int theme)
    {
        return PlayerRun.Ask<ActivitySelectClothesRewardRsp>(stream, new ActivityPutRewardReq { id = 110, index = theme });
    }
}
