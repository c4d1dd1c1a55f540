/*
 * Tests the PK duel, the PK mall and the leaderboards in two ways. Scripted UI runs go through
 * PlayerRun.Run, and their output is split on the "--- screen" marker into one snapshot per "show"
 * command. Protocol exchanges go through PlayerRun.Serve, which hands the test the server and one
 * stream per client. Some runs first change a role on the server through a setup delegate, so that
 * later screens reflect that state. The last test loads its own JSON seed with tiny limits, so
 * each refusal rule is reached in a few requests.
 */
using System;
using System.Linq;
using System.Net.Sockets;
using GameServerStandIn;
using Protocols;
using Xunit;
using static Protocols.Error;

/// <summary>
/// The PK duel, the PK mall and the leaderboards as a user runs them from the Hall's PK button; and
/// the server's rules for them.
/// </summary>
public class PkRankTests
{
    /// <summary>
    /// Opens the PK screen from the Hall and waits for it to load. Every script here starts with
    /// it.
    /// </summary>
    const string Match = "click Hall/UI/PkMatch\nwait 4\n";

    static string[] Screens(string commands)
    {
        // Dropping the text before the first marker makes s[0] the first shown screen.
        return PlayerRun.Run(PlayerRun.LoginAs("alice", "alice123") + Match + commands + "quit\n")
            .Split(new[] { "--- screen" }, StringSplitOptions.None).Skip(1).ToArray();
    }

    [Fact]
    public void ADuelAgainstAnOpponentOfTheServersChoiceIsScoredByTheServerAndWithNoAttemptsLeftOneIsBoughtForDiamonds()
    {
        // At the pause Alice has used up today's attempts.
        string output = PlayerRun.Run(server =>
        {
            // The change is made under the same lock the server world is guarded with elsewhere in
            // these tests.
            lock (server.World)
            {
                server.World.FindAccount("alice").Role.PkTimes = 0;
            }
        }, PlayerRun.LoginAs("alice", "alice123") + Match
            + "show\nclick Main/Start\nwait 4\nshow\nclick Completion/Dressing\nwait 3\nshow\nclick Bag/UI/Save\nwait 8\nshow\n"
            + "click Show/Result\nwait 1.5\nshow\nclick Show/Result\nwait 0.5\nclick AwardItem/Popup\nwait 0.5\nclick AwardItem/Popup\nwait 0.5\n"
            + "click Show/Result\nwait 3\nshow\nclick Main/Back\nwait 3\n#pause\n" + Match
            + "show\nclick Main/Start\nwait 0.5\nshow\nclick Template_Tips/Yes\nwait 1\nshow\nquit\n");
        // s[0] to s[5] come from the first visit; s[6] to s[8] come after the pause, when the
        // attempts are zero.
        string[] s = output.Split(new[] { "--- screen" }, StringSplitOptions.None).Skip(1).ToArray();
        Assert.Contains("Match/Main/Rank: label \"2\"", s[0]);
        Assert.Contains("Match/Main/Points: label \"120\"", s[0]);
        Assert.Contains("Match/Main/Times: label \"5/5\"", s[0]);
        Assert.Contains("Match/Main/Theme: label \"Garden Party\"", s[0]);
        // The nearest in season points of the seed's other roles.
        Assert.Contains("Match/Main/Matching/Opponent/Infos/Name: label \"Dora\"", s[1]);
        Assert.Contains("Match/Main/Matching/Opponent/Infos/Points: label \"90\"", s[1]);
        Assert.Contains("Bag/UI/LevelFunction/Theme: label \"Garden Party\"", s[2]);
        // Alice's outfit (hair 1001, dress 2001, shoes 6001) against Dora's (1001, 2003, 6001) in the theme's styles.
        Assert.Contains("Match/Show/Result/Score: label \"110\"", s[3]);
        Assert.Contains("Match/Show/Result/Fail: label \"You lose.\"", s[3]);
        Assert.Contains("Match/Show/Result/Title/TitleObj/Points: label \"110\"", s[4]);
        Assert.Contains("Match/Show/Result/Title/TitleObj/PkPoint: label \"75\"", s[4]);
        // The lost duel lowers the season points from 120 to 110 and uses one attempt (5/5 to
        // 4/5).
        Assert.Contains("Match/Main/Points: label \"110\"", s[5]);
        Assert.Contains("Match/Main/Times: label \"4/5\"", s[5]);
        Assert.Contains("Match/Main/Times: label \"0/5\"", s[6]);
        Assert.Contains("Template_Tips/Content: label \"Buy 1 more match for 20 diamonds? Purchases left today: 3/3\"", s[7]);
        Assert.Contains("Match/Main/Times: label \"1/5\"", s[8]);
        Assert.Contains("PlayerInfoUI/Diamond: label \"300\"", s[8]);
    }

    [Fact]
    public void AStartTheServerRefusesForAttemptsUsedUpWhileDressingLeadsBackToTheMainScreen()
    {
        // While Alice is dressing, the GM command AddPKCount -5 removes all five attempts. Save's
        // start is then refused, and the main screen shows 0/5 with its Back button.
        string[] s = Screens("click Main/Start\nwait 4\nclick Completion/Dressing\nwait 3\nclick DebugUtilsController(Clone)/GMBtn\nwait 0.5\n"
            + "type DebugUtilsController(Clone)/GMMenu/Input AddPKCount -5\nwait 1\nclick DebugUtilsController(Clone)/GMBtn\nwait 0.5\nclick Bag/UI/Save\nwait 8\nshow\n");
        Assert.Contains("Match/Main/Times: label \"0/5\"", s[0]);
        Assert.Contains("Match/Main/Back: button", s[0]);
    }

    [Fact]
    public void ThePkMallTakesPkPointsForItsGoodsAndShowsTheTipWhenTheyAreShort()
    {
        // With 150 PK points, the Pink Dress at 120 leaves 30 and drops out of the grid. The shoes
        // then cost more than 30, so only the tip appears and no confirm panel opens.
        string[] s = Screens("click Main/MallBtn\nwait 5\nshow\nclick Detail/BuyNow\nwait 1\nclick BuyNow/Content/Sure\nwait 1\nshow\n"
            + "click Types/Grid/Shoes\nwait 1\nclick Detail/BuyNow\nwait 1\nshow\n");
        Assert.Contains("MatchMall/UI/PkPoint: label \"150\"", s[0]);
        Assert.Contains("MatchMall/UI/Items/Grid/Pink Dress/Token/Price: label \"120\"", s[0]);
        Assert.Contains("Template_SmallTips/Info: label \"Exchanged.\"", s[1]);
        Assert.Contains("MatchMall/UI/PkPoint: label \"30\"", s[1]);
        Assert.DoesNotContain("Grid/Pink Dress", s[1]);
        Assert.Contains("Template_SmallTips/Info: label \"Not enough PK points.\"", s[2]);
        Assert.DoesNotContain("MatchMall/UI/BuyNow/Content", s[2]);
        Assert.Contains("MatchMall/UI/PkPoint: label \"30\"", s[2]);
    }

    [Fact]
    public void ThePkLeaderboardRanksTheRolesBySeasonPointsWithTheRolesOwnPlaceAndItsFriends()
    {
        // Carol has played a story level in the Blue Dress: that outfit stays out of her PK outfit.
        string output = PlayerRun.Run(server => server.World.FindAccount("carol").Role.Equips["ScenarioDress"] = 2001, "#pause\n" + PlayerRun.LoginAs("alice", "alice123")
            + Match + "click Main/RankBtn\nwait 3\nshow\nclick Rank/List/Grid/Template_Rank#3\nwait 2\nshow\nclick Rank/Friends\nwait 1\nshow\nquit\n");
        string[] s = output.Split(new[] { "--- screen" }, StringSplitOptions.None).Skip(1).ToArray();
        Assert.DoesNotContain("Exception", output);
        // Rows are in descending season points, and each Labels pair gives a name then a score.
        Assert.Equal("Carol 260 Alice 120 Dora 90 Erin 40", Labels(s[0], "Template_Rank/Name", "Template_Rank/Score"));
        Assert.Equal("Brown Long Hair Pink Dress White Shoes", Labels(s[0], "Template_MatchDressItem/Name"));
        Assert.Contains("Match/Rank/Self/Rank: label \"2\"", s[0]);
        Assert.Contains("Match/Rank/Self/Score: label \"120\"", s[0]);
        // The first row is shown: its theme and outfit.
        Assert.Contains("Match/Rank/Selected/Theme: label \"Garden Party\"", s[0]);
        // The clicked row is Dora's, with 90 points, and it shows her outfit.
        Assert.Contains("Match/Rank/Selected/Score: label \"90\"", s[1]);
        Assert.Contains("Template_MatchDressItem/Name: label \"White Dress\"", s[1]);
        // The friends tab keeps Alice's own row and drops Dora.
        Assert.Equal("Carol Alice Erin", Labels(s[2], "Template_Rank/Name"));
    }

    // The texts of the labels whose paths end so, in screen order.
    static string Labels(string screen, params string[] paths)
    {
        // Keeps each line whose text contains a path followed by ': label "', and takes what
        // follows those seven characters without the closing quote. For example,
        // 'Template_Rank/Name: label "Carol"' gives Carol.
        return string.Join(" ", screen.Split('\n').Where(l => paths.Any(p => l.Contains(p + ": label \"")))
            .Select(l => l.Substring(l.IndexOf("label \"") + 7).TrimEnd('"')));
    }

    /// <summary>
    /// Ann holds 30 diamonds and 150 PK points and has Bea as a friend; Bea's season points of 60
    /// are ahead of Ann's 50. The rules allow one match a day and one purchase at 20 diamonds, a
    /// win adds 20 season points and 100 PK points, and grade points are S=50, A=40, B=30.
    /// </summary>
    const string Seed = @"{""accounts"":[
        {""account"":""ann"",""password"":""pw"",""role"":{""id"":1,""name"":""Ann"",""pkGrade"":50,""friends"":[2],""attrs"":{""Diamond"":30,""PkPoint"":150},
          ""items"":[{""itemId"":1001,""count"":1},{""itemId"":2003,""count"":1}],""miniGameScores"":{""MallPicky"":700}}},
        {""account"":""bea"",""password"":""pw"",""role"":{""id"":2,""name"":""Bea"",""pkGrade"":60,""equips"":{""Dress"":2001},""miniGameScores"":{""MallPicky"":900}}},
        {""account"":""cat"",""password"":""pw"",""role"":{""id"":3,""name"":""Cat"",""attrs"":{""Diamond"":5}}}],
      ""pkMall"":[{""id"":2004,""itemId"":2004,""assItemId"":2004,""price"":100},{""id"":6002,""itemId"":6002,""assItemId"":6002,""price"":60}],
      ""pk"":{""maxTimes"":1,""buyMaxTimes"":1,""buyPrice"":20,""win"":{""grade"":20,""pkPoint"":100,""gold"":200},""lose"":{""grade"":-10,""pkPoint"":75,""gold"":100},
        ""themes"":[{""name"":""Pure"",""styles"":{""Purity"":1}}],""titles"":{""1"":0,""2"":100}},
      ""gradePoints"":{""S"":50,""A"":40,""B"":30}}";

    [Fact]
    public void TheServerScoresDuelsRanksRolesAndRefusesWhatTheRuleDoesNotAllow()
    {
        PlayerRun.Serve(Seed, 2, (server, streams) =>
        {
            NetworkStream ann = streams[0], cat = streams[1];
        PlayerRun.Ask<UserLoginRsp>(ann, new UserLoginReq { account = "ann", password = "pw" });
        PlayerRun.Ask<UserLoginRsp>(cat, new UserLoginReq { account = "cat", password = "pw" });
        EnterPkRsp enter = PlayerRun.Ask<EnterPkRsp>(ann, new EnterPkReq());
        Assert.Equal(new[] { 2, 100, 1 }, new[] { enter.rank, enter.percent, enter.pkTimes });
        // A start with no outfit, sent before any opponent is chosen, is refused.
        Assert.Equal(ErrorID.Failed, PlayerRun.Ask<StartPkRsp>(ann, new StartPkReq()).error);
        // Successive picks give Bea, Cat, Bea, so the duel below is against Bea.
        Assert.Equal("Bea", PlayerRun.Ask<SelectOppoRsp>(ann, new SelectOppoReq()).opponent);
        Assert.Equal("Cat", PlayerRun.Ask<SelectOppoRsp>(ann, new SelectOppoReq()).opponent);
        Assert.Equal("Bea", PlayerRun.Ask<SelectOppoRsp>(ann, new SelectOppoReq()).opponent);
        // Only the clothes Ann holds count: hair 1001 (Pure B) and dress 2003 (Pure S) against Bea's 2001 (Pure A).
        StartPkRsp start = PlayerRun.Ask<StartPkRsp>(ann, new StartPkReq { equips = { 1001, 2003, 6002 } });
        Assert.Equal(80, start.selfScores[EItemNomarlStyle.Purity]);
        Assert.Equal(40, start.opponentScores[EItemNomarlStyle.Purity]);
        EndPkRsp end = PlayerRun.Ask<EndPkRsp>(ann, new EndPkReq());
        // After the win, Ann's season points are 50 + 20 = 70, which puts her first, ahead of
        // Bea's 60.
        Assert.Equal(new[] { 80, 40, 70, 1, 50 }, new[] { end.selfScore, end.score, end.grade, end.rank, end.percent });
        Assert.Equal(100, end.rewards.Single(r => r.type == RewardType.PKPoint).value);
        // The friend just passed, at the place she held.
        Assert.Equal(new[] { "1 Bea 60" }, end.friends.Select(f => f.rank + " " + f.name + " " + f.score));
        // The one daily match is used, so later starts are refused, even with a chosen opponent
        // and a held item.
        Assert.Equal(ErrorID.Failed, PlayerRun.Ask<StartPkRsp>(ann, new StartPkReq()).error);
        PlayerRun.Ask<SelectOppoRsp>(ann, new SelectOppoReq());
        Assert.Equal(ErrorID.Failed, PlayerRun.Ask<StartPkRsp>(ann, new StartPkReq { equips = { 1001 } }).error);
        // Ann's 30 diamonds cover one purchase at 20. A second purchase passes buyMaxTimes, and
        // Cat's 5 diamonds are too few.
        Assert.Equal(ErrorID.Success, PlayerRun.Ask<BuyPkTimesRsp>(ann, new BuyPkTimesReq()).error);
        Assert.Equal(ErrorID.LevelLimitationReached, PlayerRun.Ask<BuyPkTimesRsp>(ann, new BuyPkTimesReq()).error);
        Assert.Equal(ErrorID.DiamondNotEnough, PlayerRun.Ask<BuyPkTimesRsp>(cat, new BuyPkTimesReq()).error);
        enter = PlayerRun.Ask<EnterPkRsp>(ann, new EnterPkReq());
        Assert.Equal(new[] { 1, 1 }, new[] { enter.pkTimes, enter.buyTimes });
        // 250 PK points: the dress and the shoes together (160) are taken, the dress again is refused.
        Assert.Equal(ErrorID.Failed, PlayerRun.Ask<CompetitionExchangeRsp>(ann, new CompetitionExchangeReq { goods = { { 9, 1 } } }).error);
        // Ann now has 150 + 100 = 250 PK points, and the two goods cost 100 + 60 = 160.
        Assert.Equal(ErrorID.Success, PlayerRun.Ask<CompetitionExchangeRsp>(ann, new CompetitionExchangeReq { goods = { { 2004, 1 }, { 6002, 1 } } }).error);
        Assert.Equal(ErrorID.Failed, PlayerRun.Ask<CompetitionExchangeRsp>(ann, new CompetitionExchangeReq { goods = { { 2004, 1 } } }).error);
        // Cat has no PK points for the 60-point shoes.
        Assert.Equal(ErrorID.PkPointNotEnough, PlayerRun.Ask<CompetitionExchangeRsp>(cat, new CompetitionExchangeReq { goods = { { 6002, 1 } } }).error);
        GetMiniLeaderboardRsp mini = PlayerRun.Ask<GetMiniLeaderboardRsp>(ann, new GetMiniLeaderboardReq { type = (int)MiniGameType.MallPicky });
        Assert.Equal(new[] { "1 Bea 900", "2 Ann 700" }, mini.ranks.Select(r => r.rank + " " + r.name + " " + r.score));
        Assert.Equal(2, mini.selfRank);
        mini = PlayerRun.Ask<GetMiniLeaderboardRsp>(cat, new GetMiniLeaderboardReq { type = (int)MiniGameType.MallPicky });
        // Cat has no MallPicky score, so her own rank is 0.
        Assert.Equal(new[] { 0, 100 }, new[] { mini.selfRank, mini.percent });
        });
    }
}
