using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using GameServerStandIn;
using Protocols;
using Xunit;
using static Protocols.Error;

/// <summary>
/// The story map and its levels and the story played from it, as a user runs them from the Hall's story
/// button; and the server's rules for them.
/// </summary>
public class MapStoryTests
{
    const string Map = "click Hall/UI/Scenario\nwait 3\n";
    const string Levels = "Map/MapView/Levels/";

    static string[] Screens(string account, string commands, string open = Map)
    {
        return PlayerRun.Run(PlayerRun.LoginAs(account, account + "123") + open + commands + "quit\n")
            .Split(new[] { "--- screen" }, StringSplitOptions.None).Skip(1).ToArray();
    }

    [Fact]
    public void TheMapShowsTheLevelsAndSweepingOrBuyingAttemptsTakesStaminaAndDiamonds()
    {
        string[] s = Screens("alice", "show\nclick " + Levels + "LevelItem_0\nwait 1.5\nshow\nclick PlayView/Rank/FriendTab\nwait 0.5\nshow\n"
            + "click PlayView/Sweep/Once\nwait 4\nshow\nclick Map/QuickPass\nwait 1.5\nshow\nclick Template_UpGround\nwait 1\nclick PlayView/Sweep/Ten\nwait 0.5\nshow\n"
            + "click Map/MapView/Princess\nwait 1\nclick " + Levels + "LevelItem_0\nwait 1\nclick PlayView/Sweep/Once\nwait 4\n"
            + "click Map/QuickPass\nwait 1.5\nclick Template_UpGround\nwait 1\nclick UI_MiniPay/Close\nwait 1\nshow\nclick PlayView/Sweep/Once\nwait 1\nclick BuyTimes/Yes\nwait 1.5\nshow\n");
        Assert.Contains(Levels + "LevelItem_0/Name: label \"First Day\"", s[0]);
        Assert.Contains(Levels + "LevelItem_0/State: sprite passed", s[0]);
        Assert.Contains(Levels + "LevelItem_0/Grade: label \"A\"", s[0]);
        Assert.Contains(Levels + "LevelItem_1/State: sprite unlocked", s[0]);
        Assert.Contains(Levels + "LevelItem_2/State: sprite locked", s[0]);
        Assert.Contains("Map/PlayView/Name: label \"1-1  First Day\"", s[1]);
        Assert.Contains("Map/PlayView/Cost: label \"Stamina: 6\"", s[1]);
        Assert.Contains("Map/PlayView/Rewards/AwardItem_0/Name: label \"Silk Thread\"", s[1]);
        // The leaderboard: best grade first.
        int carol = s[1].IndexOf("Template_LeveTotalItem/Name: label \"Carol\"");
        int alice = s[1].IndexOf("Template_LeveTotalItem/Name: label \"Alice\"");
        Assert.True(carol >= 0 && alice > carol);
        // Her friends' tab: her friend Carol above her; Dora, no friend, not there.
        carol = s[2].IndexOf("Template_LevelFriendItem/Name: label \"Carol\"");
        Assert.True(carol >= 0 && s[2].IndexOf("Template_LevelFriendItem/Name: label \"Alice\"") > carol);
        Assert.DoesNotContain("Template_LevelFriendItem/Name: label \"Dora\"", s[2]);
        // One sweep: the stamina taken, the gold and experience of a pass at her grade A (a level up), the drop rolled
        // from the level's one drop added to the bag.
        Assert.Contains("PlayerInfoUI/Stamina: label \"54\"", s[3]);
        Assert.Contains("Map/QuickPass/Panel/Grid/QuickItem_0/Tokens/Gold: label \"140\"", s[3]);
        Assert.Contains("Map/QuickPass/Panel/Grid/QuickItem_0/Tokens/Exp: label \"40\"", s[3]);
        Assert.Contains("PlayerInfoUI/Gold: label \"8940\"", s[3]);
        Assert.Contains("Map/QuickPass/Panel/Grid/QuickItem_0/Items/AwardItem_0/Owned: label \"Owned: 6\"", s[3]);
        Assert.Contains("Template_UpGround/LevelAfter: label \"13\"", s[4]);
        Assert.Contains("Template_SmallTips/Info: label \"Sweeping several times needs VIP 2.\"", s[5]);
        // The princess level: its last attempt today swept (a level up to 15, which offers the mini recharge), then three
        // bought back for 20 diamonds. The spots without a princess level are nameless.
        Assert.Contains("Map/PlayView/Times/Label: label \"Attempts today: 0/3\"", s[6]);
        Assert.Contains("Template_LeveTotalItem/Name: label \"Mia\"\nMap/PlayView/Rank/Total/Grid/Template_LeveTotalItem/Score: label \"2000\"", s[6]);
        Assert.Contains("PlayerInfoUI/Stamina: label \"42\"", s[6]);
        Assert.Contains(Levels + "LevelItem_2/Name: label \"\"", s[6]);
        Assert.DoesNotContain("Can not find Const Value", s[6]);
        Assert.Contains("Map/PlayView/Times/Label: label \"Attempts today: 3/3\"", s[7]);
        Assert.Contains("PlayerInfoUI/Diamond: label \"300\"", s[7]);
    }

    [Fact]
    public void EachRoleOpensTheLevelsHerPassesOpenAndTheBoardScoresEveryRoleThatPassed()
    {
        string output = PlayerRun.Run(PlayerRun.LoginAs("gwen", "gwen123") + Map + "show\nclick " + Levels + "LevelItem_0\nwait 1.5\nshow\nquit\n",
            PlayerRun.LoginAs("ivy", "ivy123") + Map + "show\nquit\n");
        string[] s = output.Split(new[] { "--- screen" }, StringSplitOptions.None).Skip(1).ToArray();
        Assert.DoesNotContain("Cannot find Map Id", output);
        // Gwen passed 1-1, so 1-2 is open; the board has Kate's B with its score.
        Assert.Contains(Levels + "LevelItem_0/State: sprite passed", s[0]);
        Assert.Contains(Levels + "LevelItem_1/State: sprite unlocked", s[0]);
        Assert.Contains("Template_LeveTotalItem/Name: label \"Kate\"\nMap/PlayView/Rank/Total/Grid/Template_LeveTotalItem/Score: label \"1200\"", s[1]);
        // Ivy has passed nothing: 1-1 is open, 1-2 locked.
        Assert.Contains(Levels + "LevelItem_0/State: sprite unlocked", s[2]);
        Assert.Contains(Levels + "LevelItem_1/State: sprite locked", s[2]);
    }

    [Fact]
    public void ItemSourcesOfOpenLevelsLeadThereLockedLevelsTellTheirConditionTenSweepsStopAtTheStamina()
    {
        const string Detail = "Template_Detail/Detail/", Dresses = "Wardrobe/Closet/Items/Grid/Template_WardrobeItem_";
        string[] s = Screens("mia", "click " + Dresses + "1\nwait 1\nclick " + Detail + "OriginTab\nwait 0.5\nshow\nclick " + Detail + "Block\nwait 1\n"
            + "click " + Dresses + "3\nwait 1\nclick " + Detail + "OriginTab\nwait 0.5\nclick " + Detail + "Origin/Grid/Template(Clone)\nwait 4\nshow\nclick PlayView/Close\n"
            + "click " + Levels + "LevelItem_3\nwait 1\nshow\nclick Unlock/Close\nclick " + Levels + "LevelItem_2\nwait 0.5\nshow\n"
            + "click " + Levels + "LevelItem_0\nwait 1\nclick PlayView/Sweep/Ten\nwait 10\nshow\nclick Map/QuickPass\nwait 1.5\n"
            + "click Map/MapView/Princess\nwait 1\nclick " + Levels + "LevelItem_0\nwait 1\nclick PlayView/Times/Add\nwait 1\nclick BuyTimes/Yes\nwait 1\nshow\n",
            "click Hall/UI/Wardrobe\nwait 3\nclick Wardrobe/Closet/Filters/Dress\nwait 1\n");
        // The Pink Dress's princess 1-2 is not open for her; the Red Dress's 1-2 is, and its click selects 1-2 on the map.
        Assert.Contains(Detail + "Origin/Grid/Template(Clone): button\n" + Detail + "Origin/Grid/Template(Clone)/Icon: sprite src_map\n"
            + Detail + "Origin/Grid/Template(Clone)/Name: label \"1-1(Princess)\"", s[0]);
        Assert.Contains(Detail + "Origin/Grid/Template(Clone): button disabled\n" + Detail + "Origin/Grid/Template(Clone)/Icon: sprite src_map\n"
            + Detail + "Origin/Grid/Template(Clone)/Name: label \"1-2(Princess)\"", s[0]);
        Assert.Contains("Map/PlayView/Name: label \"1-2  The Audition\"", s[1]);
        Assert.Contains(Levels + "LevelItem_1/Selected: sprite", s[1]);
        Assert.Contains("Map/Unlock/Title: label \"Reach player level 15\"", s[2]);
        Assert.Contains("Map/Unlock/Progress: label \"8  /  15\"", s[2]);
        Assert.Contains("Template_SmallTips/Info: label \"Pass the level before this one first.\"", s[3]);
        // 40 stamina, 6 a run: six runs.
        Assert.Contains("PlayerInfoUI/Stamina: label \"4\"", s[4]);
        Assert.Contains("Map/QuickPass/Panel/Grid/QuickItem_5/Items/AwardItem_0/Owned: label \"Owned: 6\"", s[4]);
        Assert.DoesNotContain("QuickItem_6", s[4]);
        // The game's not-enough-diamonds tip (offering a recharge) instead of the purchase.
        Assert.Contains("Template_Tips/Content: label", s[5]);
        Assert.Contains("PlayerInfoUI/Diamond: label \"10\"", s[5]);
    }

    [Fact]
    public void TheStoryPlaysItsLinesAndChoiceAndItsDressingStagePassesTheLevel()
    {
        string[] s = Screens("alice", "click " + Levels + "LevelItem_1\nwait 1\nclick PlayView/Play\nwait 4\nshow\n"
            + "click Scenario/Buttons/Comment\nwait 0.3\ntype BarrageUI/SendPanel/Input So exciting!\nclick BarrageUI/SendPanel/Send\nwait 0.3\nshow\n"
            + "click Scenario/Next\nwait 2.5\nshow\nclick Scenario/Branch/Choice0\nwait 2.5\nshow\nclick Scenario/Next\nwait 2.5\n"
            // The dressing stage (Bag, Grade): a dress that reaches C on this level, then through the grade screen.
            + "click Template_Tips/Yes\nwait 3\nclick Bag/UI/Filters/Dress\nwait 1\nclick Bag/UI/Items/Grid/Red Dress\nwait 1\nclick Bag/UI/Save\nwait 12\n"
            + "click Grade/UI/Mark2\nwait 2\nclick Template_UpGround\nwait 1\nclick Grade/UI/Mark3\nwait 2\nclick Grade/RankUp/Self\nwait 1\n"
            + "click AwardItem/Popup\nwait 1\nclick AwardItem/Popup\nwait 1\nclick AwardItem/Popup\nwait 1\nclick Grade/UI/Mark4\nwait 5\nshow\n"
            + "click Scenario/Next\nwait 4\nshow\n");
        Assert.Contains("Scenario/Title: label \"1-2  The Audition\"", s[0]);
        Assert.Contains("Scenario/Dialog/Speaker: label \"Coach Mei\"", s[0]);
        Assert.Contains("Scenario/Dialog/Content: label \"Welcome to the audition, Alice. The judges are waiting.\\n\"", s[0]);
        Assert.Contains("Scenario/Barrage/Items/Item(Clone): label \"Good luck at the audition!\"", s[0]);
        Assert.Contains("Scenario/Barrage/Items/Item(Clone): label \"So exciting!\"", s[1]);
        Assert.Contains("Scenario/Branch/Choice0/Label: label \"Warm up first\"", s[2]);
        Assert.Contains("Scenario/Branch/Choice1/Label: label \"Go straight on\"", s[2]);
        Assert.Contains("Scenario/Dialog/Content: label \"Alice stretches and hums her favourite song.\\n\"", s[3]);
        // Back from the stage the story goes on, and at its end the map shows the level passed and the next one open.
        Assert.Contains("Scenario/Dialog/Content: label \"You were amazing out there, Alice!\\n\"", s[4]);
        Assert.Contains(Levels + "LevelItem_1/State: sprite passed", s[5]);
        Assert.Contains(Levels + "LevelItem_1/Grade: label \"B\"", s[5]);
        Assert.Contains(Levels + "LevelItem_2/State: sprite unlocked", s[5]);
    }

    [Fact]
    public void AnotherChoiceSkipsItsLinesAndADeclinedOrQuitStageLeavesTheLevelUnpassed()
    {
        string[] s = Screens("alice", "click " + Levels + "LevelItem_1\nwait 1\nclick PlayView/Play\nwait 5\nclick Scenario/Next\nwait 3\n"
            + "click Scenario/Branch/Choice1\nwait 3\nshow\nclick Template_Tips/No\nwait 4\nshow\n"
            + "click " + Levels + "LevelItem_1\nwait 1\nclick PlayView/Play\nwait 5\nclick Scenario/Buttons/Skip\nwait 0.5\nshow\n"
            + "click Template_Tips/Yes\nwait 4\nshow\nclick Bag/UI/Back\nwait 4\nshow\n");
        Assert.Contains("Scenario/Dialog/Content: label \"Show them a look that stands out!\\n\"", s[0]);
        Assert.DoesNotContain("Alice stretches", s[0]);
        Assert.Contains("Template_Tips/Content: label \"Accept the styling challenge?\"", s[0]);
        // Declined: back on the map, the level not passed, its stamina spent.
        Assert.Contains(Levels + "LevelItem_1/State: sprite unlocked", s[1]);
        Assert.Contains(Levels + "LevelItem_2/State: sprite locked", s[1]);
        Assert.Contains("PlayerInfoUI/Stamina: label \"54\"", s[1]);
        // Skipping asks, then ends the story at the dressing stage; leaving the stage passes nothing.
        Assert.Contains("Template_Tips/Content: label \"Skip to the next choice?\"", s[2]);
        Assert.Contains("Bag/UI/LevelFunction/Theme: label \"The Audition\"", s[3]);
        Assert.DoesNotContain("Scenario/", s[3]);
        Assert.Contains(Levels + "LevelItem_1/State: sprite unlocked", s[4]);
        Assert.Contains("PlayerInfoUI/Stamina: label \"48\"", s[4]);
    }

    [Fact]
    public void TheServerKeepsTheLevelRulesAndAPassedStageUnlocksTheNextLevel()
    {
        PlayerRun.Serve(null, 1, (server, streams) =>
        {
            NetworkStream stream = streams[0];
        List<ProtoBody> seen = new List<ProtoBody>();
        PlayerRun.Ask<UserLoginRsp>(stream, new UserLoginReq { account = "alice", password = "alice123" }, seen);
        // Sweeping needs the level passed with A; ten at once needs the VIP grade VipInfoDB names (2).
        Assert.Equal(ErrorID.Failed, PlayerRun.Ask<PassLevelOneTimeRsp>(stream, new PassLevelOneTimeReq { levelId = 1002 }, seen).errCode);
        Assert.Equal(ErrorID.Failed, PlayerRun.Ask<PassLevelTenTimeRsp>(stream, new PassLevelTenTimeReq { levelId = 1001 }, seen).errCode);
        Assert.Equal(ErrorID.Failed, PlayerRun.Ask<EnterLevelRsp>(stream, new EnterLevelReq { levelId = 1003 }, seen).errCode);
        // The princess level: one attempt left, then none; a normal level has no attempts to buy; two resets a day.
        // Its pass at grade A (LevelGradeDB: 1900) gives 190 gold and 40 experience.
        PassLevelTenTimesRewardItem run = PlayerRun.Ask<PassLevelOneTimeRsp>(stream, new PassLevelOneTimeReq { levelId = 2001 }, seen).rewarditem;
        Assert.Equal(new[] { 190, 40 }, new[] { run.gold, run.exp });
        Assert.Equal(380, server.World.FindAccount("alice").Role.Attr("Experience"));
        Assert.Equal(ErrorID.LevelLimitationReached, PlayerRun.Ask<PassLevelOneTimeRsp>(stream, new PassLevelOneTimeReq { levelId = 2001 }, seen).errCode);
        Assert.Equal(ErrorID.Failed, PlayerRun.Ask<ExpandValuePurchaseRsp>(stream, new ExpandValuePurchaseReq { PurchasePurpose = 1001, PurchaseAmount = 1 }, seen).errState);
        Assert.Equal(3, PlayerRun.Ask<ExpandValuePurchaseRsp>(stream, new ExpandValuePurchaseReq { PurchasePurpose = 2001, PurchaseAmount = 1 }, seen).AddedAmount);
        PlayerRun.Ask<ExpandValuePurchaseRsp>(stream, new ExpandValuePurchaseReq { PurchasePurpose = 2001, PurchaseAmount = 1 }, seen);
        Assert.Equal(ErrorID.Failed, PlayerRun.Ask<ExpandValuePurchaseRsp>(stream, new ExpandValuePurchaseReq { PurchasePurpose = 2001, PurchaseAmount = 1 }, seen).errState);
        // A stage graded B in 1002 passes it and unlocks 1003, whose story is new.
        Assert.Equal(ErrorID.Success, PlayerRun.Ask<EnterLevelRsp>(stream, new EnterLevelReq { levelId = 1002 }, seen).errCode);
        lock (server.World)
        {
            server.World.FindAccount("alice").Role.PlayingGrade = ScoreGrade.B;
        }
        UnlockLevelNtf unlock = PlayerRun.Ask<UnlockLevelNtf>(stream, new LeaveLevelReq(), seen);
        Assert.Equal(new[] { 1003 }, unlock.LevelIds);
        OtomeMapData map = seen.OfType<MapListUpdataNtf>().Last().mapDatas[1];
        Assert.Equal(State.passed, map.Levels[1002].LevelState);
        Assert.Equal(ScoreGrade.B, map.Levels[1002].Grade);
        Assert.Equal(State.unlocked, map.Levels[1003].LevelState);
        Assert.True(map.Levels[1003].IsFirstTimeScenario);
        });
    }
}
