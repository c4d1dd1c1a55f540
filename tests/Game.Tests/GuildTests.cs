using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using GameServerStandIn;
using Protocols;
using Xunit;
using static Protocols.Error;

/// <summary>
/// The guild as its members run it from the Hall's guild button: the seed guild "Rose Garden" (gwen
/// president, ivy vice president, jade member); alice has no guild.
/// </summary>
public class GuildTests
{
    /// <summary>
    /// Opens the guild panel from the Hall and waits 5 seconds for it. Every Session appends it,
    /// and tests reuse it wherever they reopen the guild in the middle of a session.
    /// </summary>
    const string Guild = "click Hall/UI/Sociaty\nwait 5\n";

    static string Session(string account, string commands)
    {
        // The password is the account name plus 123 (alice gives alice123), the same form LoginAs
        // is given elsewhere in these tests.
        return PlayerRun.LoginAs(account, account + "123") + Guild + commands + "quit\n";
    }

    static string[] Screens(params string[] sessions)
    {
        // Skip(1) drops everything before the first --- screen marker, so s[0] is the first show,
        // s[1] the second, and so on across all sessions in the order listed.
        return PlayerRun.Run(sessions).Split(new[] { "--- screen" }, StringSplitOptions.None).Skip(1).ToArray();
    }

    static string Label(string screen, string path)
    {
        // Matching is by substring, so a path given without its leading parents still finds the
        // full line; Grade/UI/Sociaty/Points, for example, matches the line that ends with it.
        string line = screen.Split('\n').FirstOrDefault(l => l.Contains(path + ": label \""));
        // 9 is the length of the marker : label " so the substring starts just after the opening
        // quote. The closing quote and any \r are trimmed, turning Name: label "Rose Garden" into
        // Rose Garden. A missing line gives null.
        return line != null ? line.Substring(line.IndexOf(": label \"") + 9).TrimEnd('\r', '"') : null;
    }

    [Fact]
    public void AGuildlessRoleFindsGuildsAndCreatesOneForItsDiamonds()
    {
        const string Form = "SociatyDefault/View/Create/Form/";
        string[] s = Screens(Session("alice", "show\nclick SociatyDefault/View/Tabs/Search\nwait 1\n"
            + "type SociatyDefault/View/Search/Id 1005\nclick SociatyDefault/View/Search/Find\nwait 1\nshow\nclick Template_Tips/OK\n"
            + "click SociatyDefault/View/Tabs/Create\nwait 1\nclick " + Form + "Create\nwait 0.5\nshow\nwait 3\n"
            + "type " + Form + "Name Rose Garden\nclick " + Form + "Badge\nwait 0.5\nclick Badge(Clone)#3\nclick SociatyDefault/View/Create/Badges/Save\n"
            + "click " + Form + "Create\nwait 1\nshow\nclick Template_Tips/OK\n"
            + "type " + Form + "Name Lily Club\nclick " + Form + "Create\nwait 4\nshow\n"));
        // Five show commands give five screens: the browse list, the failed number search, the
        // empty-name create, the taken name, and the created guild.
        Assert.Equal(5, s.Length);
        Assert.Contains("Sociaty/SociatyDefault/View/Rank/List/Grid/Guild_0/Name: label \"Rose Garden\"", s[0]);
        Assert.Contains("Sociaty/SociatyDefault/View/Rank/List/Grid/Guild_0/Members: label \"3/10\"", s[0]);
        Assert.Contains("Template_Tips/Content: label \"No guild has that number.\"", s[1]);
        // An empty name is refused by the game's tip, a taken one by the server; nothing is paid.
        Assert.Contains("Template_SmallTips/Info: label \"Enter the guild's name.\"", s[2]);
        Assert.Contains("Template_Tips/Content: label \"That guild name is taken.\"", s[3]);
        // Still 320 after the taken name, the same amount that the later successful create starts
        // from.
        Assert.Contains("PlayerInfoUI/Diamond: label \"320\"", s[3]);
        Assert.Contains("Sociaty/Main/Name: label \"Lily Club\"", s[4]);
        Assert.Contains("Sociaty/Main/Id: label \"1002\"", s[4]);
        Assert.Contains("Sociaty/Main/Badge: sprite hz-3", s[4]);
        // 320 - 220 = 100 diamonds are paid once the name Lily Club is accepted, and the badge
        // picked as Badge(Clone)#3 shows as sprite hz-3.
        Assert.Contains("PlayerInfoUI/Diamond: label \"220\"", s[4]);
    }
    [Fact]
    public void AnAcceptedApplicationJoinsTheGuildAndPositionsQuittingAndDisbandingFollowThePermissions()
    {
        const string Members = "Sociaty/SociatyManage/List/Members/Info/List/Grid/";
        string[] s = Screens(
            Session("alice", "click Guild_0/Apply\nwait 1\nshow\n"),
            Session("ivy", "click Sociaty/Main/Manage\nwait 3\nclick Switch/AppliesTab\nwait 2\nshow\nclick Apply_0/Agree\nwait 1\n"
                + "click Switch/MembersTab\nwait 2\nclick Member_3\nwait 1\nshow\nclick MenuButton(Clone)#1\nwait 1\nshow\n"),
            Session("alice", "show\nclick Sociaty/Main/Council\nwait 2\ntype Info/Summary Hello\nwait 0.5\nshow\n"
                + "click Info/Quit\nwait 1\nclick Template_Tips/Yes\nwait 4\n" + Guild + "show\n"),
            // The president may not answer applications (SociatyNetDatas.CanHandleApply), the vice president does.
            Session("gwen", "click Sociaty/Main/Manage\nwait 3\nclick Switch/AppliesTab\nwait 0.5\nshow\nclick Frame/Back\nwait 1\n"
                + "click Sociaty/Main/Council\nwait 2\nclick Info/Disband\nwait 1\nclick Template_Tips/Yes\nwait 4\n" + Guild + "show\n"));
        // Nine screens: alice's first session gives s[0], ivy's three shows give s[1] to s[3],
        // alice's second session gives s[4] to s[6], and gwen's gives s[7] and s[8].
        Assert.Equal(9, s.Length);
        Assert.Contains("Guild_0/Apply: button disabled", s[0]);
        Assert.Contains("Guild_0/Applied: label \"Applied\"", s[0]);
        Assert.Contains("List/Applies/List/Grid/Apply_0/Name: label \"Alice\"", s[1]);
        Assert.Contains("List/Applies/Count: label \"1/20\"", s[1]);
        // A vice president may promote a member to elite or remove her, nothing else.
        Assert.Contains("List/Members/Info/Count: label \"4/10\"", s[2]);
        Assert.Contains(Members + "Member_3/Name: label \"Alice\"", s[2]);
        // The whole sequence of menu labels is compared in screen order, so an extra or reordered
        // option fails.
        Assert.Equal(new[] { "Promote to elite", "Remove from guild" }, s[2].Split('\n').Where(l => l.Contains("MenuButton(Clone)/Label")).Select(l => l.Split('"')[1]));
        // After ivy clicks MenuButton(Clone)#1, alice appears as Member_2 with the Elite position
        // instead of Member_3.
        Assert.Contains(Members + "Member_2/Name: label \"Alice\"", s[3]);
        Assert.Contains(Members + "Member_2/Position: label \"Elite\"", s[3]);
        // Alice is a member now: the guild's hub; an elite may not edit the summary.
        Assert.Contains("Sociaty/Main/Name: label \"Rose Garden\"", s[4]);
        Assert.Contains("Info/Summary: input \"Tea, roses and the guild map every day.\"", s[5]);
        Assert.Contains("Info/Quit: button", s[5]);
        Assert.DoesNotContain("Info/Disband", s[5]);
        // After leaving she browses guilds again; after the president disbanded it there is none.
        Assert.Contains("Guild_0/Members: label \"3/10\"", s[6]);
        // Gwen's click on the applications tab is answered by this tip.
        Assert.Contains("Template_SmallTips/Info: label \"You may not do that.\"", s[7]);
        // After the disband and the reopened guild panel, the browse list has no Guild_0 entry at
        // all.
        Assert.DoesNotContain("Guild_0", s[8]);
    }
    [Fact]
    public void TasksAreHandedInForTheirRewardAndRenewedForDiamondsAndMessagesGoOnTheBoard()
    {
        string[] s = Screens(Session("gwen", "click Sociaty/Main/MsgBoard\nwait 2\nshow\nclick Tasks/Refresh\nwait 0.5\nshow\nwait 3\n"
            + "click Tasks/List/Row(Clone)#1\nwait 1\nclick Tasks/List/Row(Clone)#2\nwait 1\nshow\nwait 3\nclick Tasks/Refresh\nwait 1\nshow\n"
            + "click Tabs/Board\nwait 1\ntype Board/Input Tea at five!\nclick Board/Send\nwait 1\nshow\n"));
        const string Rows = "Sociaty/SociatyMsgBoard/Tasks/List/Row(Clone): label ";
        // Five shows: the tasks, the refused early refresh, both tasks handed in, the renewed
        // tasks, and the board after sending.
        Assert.Equal(5, s.Length);
        // Gwen holds the silk thread and lace the two tasks ask for.
        Assert.Contains(Rows + "\"1 3/3 Reach\"", s[0]);
        Assert.Contains(Rows + "\"2 2/2 Reach\"", s[0]);
        Assert.Contains("Tasks/Refresh/Cost: label \"20\"", s[0]);
        Assert.Contains("Template_SmallTips/Info: label \"Hand in every task first.\"", s[1]);
        // Diamonds stay at 200, because the refused refresh is not charged.
        Assert.Contains("PlayerInfoUI/Diamond: label \"200\"", s[1]);
        Assert.Contains(Rows + "\"1 3/3 Finish\"", s[2]);
        Assert.Contains(Rows + "\"2 2/2 Finish\"", s[2]);
        Assert.Contains("PlayerInfoUI/Gold: label \"5300\"", s[2]);
        // New tasks for 20 diamonds; the silk thread handed in leaves 2 of 3.
        Assert.Contains("PlayerInfoUI/Diamond: label \"180\"", s[3]);
        Assert.Contains(Rows + "\"3 0/1 Running\"", s[3]);
        Assert.Contains(Rows + "\"1 2/3 Running\"", s[3]);
        Assert.Contains("Board/List/Row(Clone): label \"03-06 20:15 Ivy: Who plays the tea party level tonight?\"", s[4]);
        // Only the tail of Gwen's new row is matched, which leaves the time stamp in front of it
        // free.
        Assert.Contains("Gwen: Tea at five!\"", s[4]);
    }

    [Fact]
    public void TheLeaderChangesTheSummaryAndARedEnvelopeGivesTheShareTheServerSplit()
    {
        const string Rows = "Sociaty/SociatyCouncil/Envelopes/Page/List/Row(Clone)";
        string[] s = Screens(Session("gwen", "click Sociaty/Main/Council\nwait 2\ntype Info/Summary Roses every day.\nwait 1\nshow\n"
            + "click Tabs/Envelopes\nwait 1\nshow\nclick " + Rows + "\nwait 1\nclick AwardItem/Popup\nwait 1\nclick " + Rows + "\nwait 1\n"
            + "click Envelopes/Page/Records\nwait 1\nshow\n"));
        // Three shows: the edited summary with the guild log, the envelope list, and the records
        // after drawing.
        Assert.Equal(3, s.Length);
        Assert.Contains("Info/Summary: input \"Roses every day.\"", s[0]);
        Assert.Contains("Info/Log/LogRow(Clone): label \"03-01 10:00 Gwen founded the guild.\"", s[0]);
        // The row's share count drops from 4/5 to 3/5 after Gwen draws, so the first number is the
        // shares still left out of five.
        Assert.Contains(Rows + ": label \"Gwen 100 4/5\"", s[1]);
        Assert.Contains("Envelopes/Undrawn: label \"1\"", s[1]);
        // One share of the 80 diamonds left for four; drawn once only (the second click asks for nothing).
        string record = s[2].Split('\n').Single(l => l.Contains("Gwen <- Gwen"));
        int share = int.Parse(record.Split('"')[1].Split(' ').Last());
        // 77 is the largest one share can be while leaving at least 1 for each of the other three:
        // 80 - 3.
        Assert.InRange(share, 1, 77);
        // Gwen's 200 diamonds plus the drawn share; a share of 35, for example, gives 235.
        Assert.Contains("PlayerInfoUI/Diamond: label \"" + (200 + share) + "\"", s[2]);
        Assert.Contains(Rows + ": label \"Gwen 100 3/5\"", s[2]);
        Assert.DoesNotContain("Envelopes/Undrawn", s[2]);
    }

    [Fact]
    public void AfterAPaidGuildEnvelopePackTheHallOffersTheEnvelopeWhichTheGuildSeesAndAnotherMemberDraws()
    {
        const string Rows = "Sociaty/SociatyCouncil/Envelopes/Page/List/Row(Clone)";
        const string Council = "click Sociaty/Main/Council\nwait 2\nclick Tabs/Envelopes\nwait 1\n";
        // The first argument gets the server and marks gwen as paid through
        // MallPayHandlers.MarkPaidForTest. The output is then split into screens the same way
        // Screens does it.
        string[] s = PlayerRun.Run(server => MallPayHandlers.MarkPaidForTest(server, "gwen", 3),
            PlayerRun.LoginAs("gwen", "gwen123") + "show\n#pause\nwait 1\nclick UI_SevenDayLogin/Bg/Close\nwait 1\nshow\n"
                + "click SociatySendRedPackage/Add\nclick SociatySendRedPackage/Add\nclick SociatySendRedPackage/Send\nwait 1\n" + Guild + Council + "show\nquit\n",
            Session("ivy", Council + "click " + Rows + "#2\nwait 1\nclick AwardItem/Popup\nwait 1\nclick Envelopes/Page/Records\nwait 1\nshow\n"))
            .Split(new[] { "--- screen" }, StringSplitOptions.None).Skip(1).ToArray();
        // Four shows: gwen after login, the envelope offer once the seven-day panel is closed, the
        // guild's envelope tab, and ivy's records.
        Assert.Equal(4, s.Length);
        Assert.Contains("SociatySendRedPackage/Diamond: label \"100\"", s[1]);
        Assert.Contains("SociatySendRedPackage/Count: label \"1\"", s[1]);
        // The count starts at 1 and two Add clicks make 3 shares, so the row shows 3/3 with none
        // drawn, and the offer panel is gone after sending.
        Assert.Contains(Rows + ": label \"Gwen 100 3/3\"", s[2]);
        Assert.DoesNotContain("SociatySendRedPackage", s[2]);
        // Last takes the latest Ivy <- Gwen record in case the list holds more than one.
        string record = s[3].Split('\n').Last(l => l.Contains("Ivy <- Gwen"));
        int share = int.Parse(record.Split('"')[1].Split(' ').Last());
        // With 100 diamonds in 3 shares, one share is at most 100 - 2 = 98, leaving at least 1 for
        // each of the other two.
        Assert.InRange(share, 1, 98);
        // Ivy's 40 diamonds plus her share, and one share fewer left, 2/3.
        Assert.Contains("PlayerInfoUI/Diamond: label \"" + (40 + share) + "\"", s[3]);
        Assert.Contains(Rows + ": label \"Gwen 100 2/3\"", s[3]);
    }

    [Fact]
    public void DonationsAndPrayerRaiseTheStatueAndTheMallsExchangeGuildTokensForGoods()
    {
        const string View = "Sociaty/SociatyGoddess/View/";
        string[] s = Screens(Session("gwen", "click Sociaty/Main/Goddess\nwait 2\nshow\nclick " + View + "Clean\nwait 1\nclick AwardItem/Popup\nwait 1\n"
            + "click " + View + "Clean\nwait 1\nclick AwardItem/Popup\nwait 1\nclick " + View + "Pray\nwait 1\n"
            + "click " + View + "DonateStone\nwait 0.5\nclick StoneDonate/Donate/Add\nclick StoneDonate/Donate/Confirm\nwait 1\nshow\n"
            + "click AwardItem/Popup\nwait 0.5\nclick " + View + "Back\nwait 1\nclick Sociaty/Main/Mall\nwait 2\nclick SociatyMall/Main/Page/Tao\nwait 2\n"
            + "click SociatyMall/Tao/Exchange\nwait 1\nshow\nclick AwardItem/Popup\nwait 0.5\nclick SociatyMall/Tao/Back\nwait 1\n"
            + "click SociatyMall/Main/Page/Jean\nwait 1\nclick Jean/List/Row(Clone)#2\nwait 1\nclick SociatyMall/Model/Exchange\nwait 0.5\nshow\nwait 3\n"
            + "click SociatyMall/Model/Back\nwait 1\nclick Jean/List/Row(Clone)#1\nwait 1\nclick SociatyMall/Model/Exchange\nwait 0.5\nclick Template_Tips/Yes\nwait 1\nshow\n"));
        // Five shows: the statue, the statue after cleaning, praying and donating, the Tao
        // exchange, the refused Jean suit, and the exchanged one.
        Assert.Equal(5, s.Length);
        Assert.Contains(View + "Stone: label \"60\"", s[0]);
        Assert.Contains(View + "Clean/Times: label \"0/3\"", s[0]);
        Assert.Contains(View + "Pray/Cost: label \"20\"", s[0]);
        // The first cleaning of the day is free, the second costs 1000 gold; the prayer 20 diamonds; 20 stones of 50.
        Assert.Contains("PlayerInfoUI/Gold: label \"4000\"", s[1]);
        Assert.Contains(View + "Clean/Times: label \"2/3\"", s[1]);
        Assert.Contains("PlayerInfoUI/Diamond: label \"180\"", s[1]);
        Assert.Contains(View + "Pray/Times: label \"1/1\"", s[1]);
        Assert.Contains(View + "Blessing: label", s[1]);
        // 60 + 20 donated stones = 80.
        Assert.Contains(View + "Stone: label \"80\"", s[1]);
        // Award names are written as the count followed by the name with no space, as in 10Guild
        // points.
        Assert.Contains("AwardItem/Popup/Name: label \"10Guild points\"", s[1]);
        Assert.Contains("Sociaty/SociatyMall/Tao/Detail/Own: label \"Owned: 6\"", s[2]);
        Assert.Contains("AwardItem/Popup/Name: label \"Silk Thread\"", s[2]);
        // The suit that needs more activity than Gwen has is refused; the other one is exchanged.
        Assert.Contains("Template_SmallTips/Info: label \"Unlocks at 1000 activity.\"", s[3]);
        // The second exchange, of Row(Clone)#1, goes through the Template_Tips Yes before its
        // award shows.
        Assert.Contains("AwardItem/Popup/Name: label \"Brown Long Hair\"", s[4]);
    }

    [Fact]
    public void AGuildMapLevelIsPlayedInTheDressingRoomGradedAndCountsForTheGuild()
    {
        const string Levels = "Sociaty/SociatyMap/View/Levels/";
        string[] s = Screens(Session("gwen", "click Sociaty/Main/Map\nwait 3\nshow\nclick Level_1\nwait 0.5\nshow\nwait 3\n"
            + "click Level_0\nwait 6\nshow\nclick Bag/UI/Save\nwait 20\nclick Grade/UI/Mark2\nwait 3\nshow\n"
            + "click Grade/UI/Mark3\nwait 3\nshow\nclick AwardItem/Popup\nwait 1\nclick Grade/UI/Mark4\nwait 10\nshow\n"));
        // Six shows: the map, the locked-level tip, the dressing room, the grade screen, its award
        // popup, and the map again.
        Assert.Equal(6, s.Length);
        Assert.Contains("Sociaty/SociatyMap/View/Title: label \"Rose Path\"", s[0]);
        Assert.Contains("Sociaty/SociatyMap/View/Plays: label \"Plays left today: 5/5\"", s[0]);
        Assert.Contains(Levels + "Level_0/Score: label \"400\"", s[0]);
        Assert.Contains(Levels + "Level_0/Open: label", s[0]);
        // Level_1 has no Open label until Level_0 is passed, which s[5] checks.
        Assert.DoesNotContain(Levels + "Level_1/Open", s[0]);
        Assert.Contains("Template_SmallTips/Info: label \"This level opens when the one before it is passed. (1-2)\"", s[1]);
        Assert.Contains("Bag/UI/LevelFunction/Theme: label \"Rose Tea Party\"", s[2]);
        // Graded on the guild's table; the score adds to the guild's 400 on the level (1000 passes it).
        string points = Label(s[3], "Grade/UI/Sociaty/Points");
        // The guild's new score is the number before the slash in the label's last word, so Guild
        // score: 1400/1000 gives 1400.
        int guildScore = int.Parse(points.Split(' ').Last().Split('/')[0]);
        Assert.Equal("Guild score: " + guildScore + "/1000", points);
        // Tokens are the score gained over the level's 400 in whole hundreds: 1400 gives (1400 -
        // 400) / 100 = 10, and integer division turns a gain of 950 into 9.
        Assert.Equal(((guildScore - 400) / 100).ToString(), Label(s[3], "Grade/UI/Sociaty/Token"));
        Assert.Contains("Grade/UI/RightGrade: sprite S", s[3]);
        Assert.Equal("5", Label(s[3], "Grade/UI/Sociaty/Stone"));
        Assert.Contains("AwardItem/Popup/Name: label \"2Sun stones\"", s[4]);
        // Back on the map: the level passed, the next one open, one play used.
        Assert.Contains("Sociaty/SociatyMap/View/Plays: label \"Plays left today: 4/5\"", s[5]);
        // The map's Level_0 score must equal the guild score read from the grade screen.
        Assert.Contains(Levels + "Level_0/Score: label \"" + guildScore + "\"", s[5]);
        Assert.Contains(Levels + "Level_0/Passed: label", s[5]);
        Assert.Contains(Levels + "Level_1/Open: label", s[5]);
    }
    [Fact]
    public void TheServerKeepsTheGuildRules()
    {
        // Serve hands the callback the server and three NetworkStreams. By their logins below, j
        // is jade, g is gwen and a is alice, and alice logs in only for the envelope checks.
        PlayerRun.Serve(null, 3, (server, streams) =>
        {
            NetworkStream j = streams[0], g = streams[1], a = streams[2];
        PlayerRun.Ask<UserLoginRsp>(j, new UserLoginReq { account = "jade", password = "jade123" });
        PlayerRun.Ask<UserLoginRsp>(g, new UserLoginReq { account = "gwen", password = "gwen123" });
        // A member changes no position, answers no application and disbands nothing; the president does not quit.
        Assert.Equal(ErrorID.Failed, PlayerRun.Ask<GuildAdjustPositionRsp>(j, new GuildAdjustPositionReq { roleId = 10007, pos = GuildPosition.Member }).error);
        Assert.Equal(ErrorID.Failed, PlayerRun.Ask<DisbandGuildRsp>(j, new DisbandGuildReq()).error);
        Assert.Equal(ErrorID.Failed, PlayerRun.Ask<QuitGuildRsp>(g, new QuitGuildReq()).error);
        // Gwen already belongs to a guild, so a valid name and emblem still get AlreadyInGuild
        // rather than Failed.
        Assert.Equal(ErrorID.AlreadyInGuild, PlayerRun.Ask<CreateGuildRsp>(g, new CreateGuildReq { name = "Second", emblem = 1 }).error);
        // An envelope is drawn once a role.
        Assert.Equal(ErrorID.Success, PlayerRun.Ask<GuildDrawRedEnvelopeRsp>(j, new GuildDrawRedEnvelopeReq { id = "1" }).error);
        Assert.Equal(ErrorID.Failed, PlayerRun.Ask<GuildDrawRedEnvelopeRsp>(j, new GuildDrawRedEnvelopeReq { id = "1" }).error);
        // One is sent only as a paid pack offered it: its diamonds, in 1 to 10 shares (the guild's size), once; a
        // guildless buyer is offered none.
        GuildSendRedEnvelopeReq send = new GuildSendRedEnvelopeReq { diamond = 100, count = 11 };
        // With no paid pack yet, the send is refused.
        Assert.Equal(ErrorID.Failed, PlayerRun.Ask<GuildSendRedEnvelopeRsp>(j, send).error);
        MallPayHandlers.MarkPaidForTest(server, "jade", 3);
        // The offer notification's count, 10, is the bound the next two sends are checked against.
        Assert.Equal(10, PlayerRun.Ask<GuildRedEnvelopeNtf>(j, null).count);
        // Paid now, but 11 shares exceed the 10 offered, so the send still fails.
        Assert.Equal(ErrorID.Failed, PlayerRun.Ask<GuildSendRedEnvelopeRsp>(j, send).error);
        send.count = 10;
        Assert.Equal(ErrorID.Success, PlayerRun.Ask<GuildSendRedEnvelopeRsp>(j, send).error);
        // The same valid send made a second time is refused, because one paid pack allows one
        // envelope.
        Assert.Equal(ErrorID.Failed, PlayerRun.Ask<GuildSendRedEnvelopeRsp>(j, send).error);
        PlayerRun.Ask<UserLoginRsp>(a, new UserLoginReq { account = "alice", password = "alice123" });
        MallPayHandlers.MarkPaidForTest(server, "alice", 3);
        // Alice is marked paid too, but with no guild her offer's count is 0.
        Assert.Equal(0, PlayerRun.Ask<GuildRedEnvelopeNtf>(a, null).count);
        // Guild map plays: a locked level, clothes not held, then five plays a day.
        List<int> outfit = new List<int> { 1001, 2001, 6001 };
        Assert.Equal(ErrorID.Failed, PlayerRun.Ask<GuildPassLevelRsp>(g, new GuildPassLevelReq { LevelId = 201, CurEquips = outfit }).ErrCode);
        // Level 101 is open but item 2002 is not held. The refusal uses no play, as the five
        // successes that follow show.
        Assert.Equal(ErrorID.Failed, PlayerRun.Ask<GuildPassLevelRsp>(g, new GuildPassLevelReq { LevelId = 101, CurEquips = new List<int> { 2002 } }).ErrCode);
        for (int i = 0; i < 5; i++)
        {
            Assert.Equal(ErrorID.Success, PlayerRun.Ask<GuildPassLevelRsp>(g, new GuildPassLevelReq { LevelId = 101, CurEquips = outfit }).ErrCode);
        }
        // The sixth play gets LevelLimitationReached, a different code from the Failed given for
        // the locked level 201.
        Assert.Equal(ErrorID.LevelLimitationReached, PlayerRun.Ask<GuildPassLevelRsp>(g, new GuildPassLevelReq { LevelId = 102, CurEquips = outfit }).ErrCode);
        // Removing a member tells her.
        Assert.Equal(ErrorID.Success, PlayerRun.Ask<GuildAdjustPositionRsp>(g, new GuildAdjustPositionReq { roleId = 10008, pos = GuildPosition.None }).error);
        // The stream j receives GuildQuitNtf with reason Kick.
        Assert.Equal(GuildQuitReason.Kick, PlayerRun.Ask<GuildQuitNtf>(j, null).reason);
        });
    }

    [Fact]
    public void TheGuildMapsViewsShowTheServersAnswersAndIvyPlaysInWhatSheWears()
    {
        const string Map = "Sociaty/SociatyMap/";
        string[] s = Screens(Session("ivy", "click Sociaty/Main/Map\nwait 3\nclick View/QuickFinish\nwait 10\nshow\nclick QuickFinish/Close\nwait 4\n"
            + "click View/DailyRank\nwait 2\nshow\nclick DailyRank/Yesterday\nwait 2\nclick Yesterday/Draw\nwait 2\nshow\n"
            + "click AwardItem/Popup\nwait 1\nclick AwardItem/Popup\nwait 1\nclick Yesterday/Close\nwait 2\nclick DailyRank/Rules\nwait 2\nshow\n"
            + "click Rules/Close\nwait 2\nclick DailyRank/Close\nwait 2\nclick View/LevelRank\nwait 2\nshow\n"
            + "click LevelRank/Close\nwait 2\nclick View/Awards/Level\nwait 2\nclick Awards/Draw\nwait 2\nshow\n"
            + "click AwardItem/Popup\nwait 1\nclick AwardItem/Popup\nwait 1\nclick View/BuyPlay\nwait 1\nclick Template_Tips/Yes\nwait 2\n"
            + "click View/Suits\nwait 2\nclick Suit_0\nwait 2\nclick ExItem_0/Exchange\nwait 2\nshow\n"
            + "click AwardItem/Popup\nwait 1\nclick SuitExchange/Close\nwait 1\nclick Exchange/Close\nwait 1\n"
            + "click Level_1\nwait 6\nclick Bag/UI/Filters/Dress\nwait 1\nshow\nclick Bag/UI/Save\nwait 20\nshow\n"));
        // Nine shows, one for each view: quick finish, daily rank, yesterday, rules, level rank,
        // awards, suit exchange, dressing room, and grade.
        Assert.Equal(9, s.Length);
        // Her five plays at once, in what she wears: each gives 2 sun stones, 45 guild tokens and 5 guild stones.
        Assert.Contains(Map + "QuickFinish/Level: label \"Rose Tea Party\"", s[0]);
        // Run_4 is the fifth of the five runs made by the quick finish.
        Assert.Contains(Map + "QuickFinish/Runs/Grid/Run_4/Tokens/Token_1/Count: label \"45\"", s[0]);
        Assert.Contains(Map + "DailyRank/Progress/Label: label \"Guild score today: 20,000/3000\"", s[1]);
        Assert.Contains(Map + "DailyRank/List/Wrap/Row_0/Score: label \"22500\"", s[1]);
        // Yesterday (seed: Ivy 250, Jade 150): rank 1 of a one-star guild; the salary's first reward.
        Assert.Contains(Map + "Yesterday/Score: label \"Yesterday the guild scored 400: 1 stars.\"", s[2]);
        Assert.Contains(Map + "Yesterday/List/Grid/Row_1/Name: label \"Jade\"", s[2]);
        Assert.Contains("AwardItem/Popup/Name: label \"30Guild points\"", s[2]);
        Assert.Contains(Map + "Rules/Guild/RuleRow_2/Score: label \"3000\"", s[3]);
        Assert.Contains(Map + "LevelRank/First/Guild: label \"Rose Garden\"", s[4]);
        Assert.Contains(Map + "LevelRank/List/Wrap/RankRow_0/Des: label \"Ivy (Rose Garden): 4500\"", s[4]);
        Assert.Contains(Map + "Awards/List/Wrap/Award_0/Title: label \"Rose Tea Party\"", s[5]);
        Assert.Contains("AwardItem/Popup/Name: label \"15Guild points\"", s[5]);
        // A bought play; Black Bob for 3 of her 10 sun stones.
        Assert.Contains(Map + "View/Plays: label \"Plays left today: 1/5\"", s[6]);
        Assert.Contains(Map + "Exchange/Sun: label \"10\"", s[6]);
        Assert.Contains("AwardItem/Popup/Name: label \"Black Bob\"", s[6]);
        // The next level's dressing room shows her white dress worn, and she passes in it.
        Assert.Contains("Bag/UI/Items/Grid/White Dress/Used: sprite item_used", s[7]);
        Assert.Contains("Grade/UI/RightGrade: sprite S", s[8]);
    }

    [Fact]
    public void TheServerKeepsTheGuildMapRules()
    {
        // All of ivy's requests below go over the stream i, and server gives direct access to the
        // world's guilds.
        PlayerRun.LoggedIn("ivy", "ivy123", (server, ivy, i) =>
        {
            // Yesterday's salary is drawn once; nothing passed yet, so no level award; the locked level is not played.
            Assert.Equal(ErrorID.Success, PlayerRun.Ask<GuildGetDaysRankRewardRsp>(i, new GuildGetDaysRankRewardReq()).ErrCode);
            Assert.Equal(ErrorID.HasDrawed, PlayerRun.Ask<GuildGetDaysRankRewardRsp>(i, new GuildGetDaysRankRewardReq()).ErrCode);
            // Failed here because no level is passed yet; the same request succeeds after the
            // quick finish below.
            Assert.Equal(ErrorID.Failed, PlayerRun.Ask<GuildDrawLevelRewardRsp>(i, new GuildDrawLevelRewardReq { RewardType = GuildMapRewardType.Level }).ErrCode);
            Assert.Equal(ErrorID.Failed, PlayerRun.Ask<GuildPassLevelQuicklyRsp>(i, new GuildPassLevelQuicklyReq { LevelId = 102 }).ErrCode);
            // Plays are bought only when none are left; the quick finish uses them all and passes the level.
            Assert.Equal(ErrorID.Failed, PlayerRun.Ask<GuildBuyPassLevelCountRsp>(i, new GuildBuyPassLevelCountReq()).ErrCode);
            Assert.Equal(5, PlayerRun.Ask<GuildPassLevelQuicklyRsp>(i, new GuildPassLevelQuicklyReq { LevelId = 101 }).Runs.Count);
            // The experience is read just before the draw, so the +20 below comes from the award
            // alone.
            int experience = server.World.Guilds[0].Experience;
            Assert.Equal(ErrorID.Success, PlayerRun.Ask<GuildDrawLevelRewardRsp>(i, new GuildDrawLevelRewardReq { RewardType = GuildMapRewardType.Level }).ErrCode);
            // The drawn award gives the guild its RewardGuildExp (SociatyLevelAwardDB: 20 for the first level).
            Assert.Equal(experience + 20, server.World.Guilds[0].Experience);
            Assert.Equal(ErrorID.HasDrawed, PlayerRun.Ask<GuildDrawLevelRewardRsp>(i, new GuildDrawLevelRewardReq { RewardType = GuildMapRewardType.Level }).ErrCode);
            // The map award is refused even after the level award is drawn.
            Assert.Equal(ErrorID.Failed, PlayerRun.Ask<GuildDrawLevelRewardRsp>(i, new GuildDrawLevelRewardReq { RewardType = GuildMapRewardType.Map }).ErrCode);
            // An exchange item waits for its level (the tiara for the second), and clothes held are not exchanged again.
            Assert.Equal(ErrorID.Failed, PlayerRun.Ask<GuideLevelExchangeRsp>(i, new GuideLevelExchangeReq { ExchangeId = 2, ItemId = 7001 }).ErrCode);
            Assert.Equal(ErrorID.Success, PlayerRun.Ask<GuideLevelExchangeRsp>(i, new GuideLevelExchangeReq { ExchangeId = 2, ItemId = 1002 }).ErrCode);
            Assert.Equal(ErrorID.Failed, PlayerRun.Ask<GuideLevelExchangeRsp>(i, new GuideLevelExchangeReq { ExchangeId = 2, ItemId = 1002 }).ErrCode);
        });
    }
}
