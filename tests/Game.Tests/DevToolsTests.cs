using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Otome;
using Otome.Import;
using Protocols;
using UnityEngine;
using Xunit;

/// <summary>
/// The GM panel as a tester uses it after login, and the import/export rules of the editor tooling.
/// </summary>
[Collection("EngineHost")]
public class DevToolsTests
{
    [Fact]
    public void GmCommandsTypedOrClickedChangeTheRoleAndTheBarShowsIt()
    {
        string gm = "DebugUtilsController(Clone)/GMMenu/";
        // Each "type <menu>Input <command>" line enters one GM command; "#6" picks one of the
        // cloned grid buttons. The malformed "AddGold lots" and "UnlockLevel -1" also run, so the
        // asserted values are what the screen shows after all of them.
        string output = PlayerRun.Run(PlayerRun.LoginAs("alice", "alice123") + "click DebugUtilsController(Clone)/GMBtn\nwait 0.5\n"
            + "type " + gm + "Input AddGold 1000\nclick " + gm + "Grid/Button(Clone)#6\ntype " + gm + "Input AddExp 30\n"
            + "type " + gm + "Input AddGold lots\ntype " + gm + "Input UnlockLevel -1\nwait 1\nshow\nclick Hall/UI/Scenario\nwait 3\nshow\nquit\n");
        // Element 0 is the output before the first "show", so s[1] is the screen before the map
        // opens and s[2] the map.
        string[] s = output.Split(new[] { "--- screen" }, System.StringSplitOptions.None);

        // Checks the label of the grid button the script clicked, the one whose stamina effect is
        // asserted below.
        Assert.Contains(gm + "Grid/Button(Clone)/Label: label \"减少体力100\"", s[1]);
        Assert.Contains("PlayerInfo/PanelPlayerInfo/Gold: label \"9800\"", s[1]);
        // The stamina button takes 100; the server stops at 0.
        Assert.Contains("PlayerInfo/PanelPlayerInfo/Stamina: label \"0\"", s[1]);
        Assert.Contains("PlayerInfo/PanelPlayerInfo/Level: label \"13\"", s[1]);
        // The map is opened only after the GM commands, so LevelItem_3's state shows their effect.
        Assert.Contains("Map/MapView/Levels/LevelItem_3/State: sprite unlocked", s[2]);
    }

    [Fact]
    public void GmButtonsOpenTheMallRaiseVipAndPkTimesAndPassEveryLevel()
    {
        // Each use of gm clicks the GM button again before the next clicks on the menu.
        string gm = "click DebugUtilsController(Clone)/GMBtn\nwait 0.5\n";
        // Builds the script lines that click grid button n and wait half a second; button 12 is
        // clicked twice below.
        System.Func<int, string> button = n => "click DebugUtilsController(Clone)/GMMenu/Grid/Button(Clone)#" + n + "\nwait 0.5\n";
        // The seven-day login popup is closed first, presumably so its Close button does not stay
        // over the GM button.
        string output = PlayerRun.Run(PlayerRun.LoginAs("alice", "alice123") + "click UI_SevenDayLogin/Bg/Close\nwait 1\n" + gm + button(16) + gm
            + "click Hall/UI/Mall\nwait 3\nclick Mall/UI/Types/Grid/Gift\nwait 1\nshow\nclick Mall/UI/Back\nwait 2\n"
            + gm + button(10) + button(11) + button(12) + button(12) + button(20) + gm + "click Hall/UI/DailyQuest\nwait 1\nshow\nclick DailyQuest/Close\nwait 1\n"
            + "click Hall/UI/Scenario\nwait 3\nclick Map/MapView/Princess\nwait 1\nclick Map/MapView/Levels/LevelItem_0\nwait 1\nshow\n"
            + "click Map/MapView/Back\nwait 3\nclick Hall/UI/PkMatch\nwait 3\nshow\nquit\n");
        // s[1] is the mall's gift tab, s[2] the daily quests, s[3] the princess level 1-1 and s[4]
        // the PK match screen.
        string[] s = output.Split(new[] { "--- screen" }, System.StringSplitOptions.None);

        // Unlocked goods: the music box behind 1-3 has no lock.
        Assert.Contains("Mall/UI/Items/Grid/Music Box/Token/Price: label \"30\"", s[1]);
        Assert.DoesNotContain("Music Box/Lock", s[1]);
        // 200 VIP exp more: VIP 2, whose daily gift the quests show.
        Assert.Contains("PanelPlayerInfo/VIP/Grid/Digit(Clone): sprite vip_2", s[2]);
        Assert.Contains("Quest_1/Reward: label \"VIP 2 daily gift\"", s[2]);
        // Every level passed, the princess level's attempts given back.
        Assert.Contains("Map/MapView/Levels/LevelItem_1/State: sprite passed", s[3]);
        Assert.Contains("Map/PlayView/Times/Label: label \"Attempts today: 3/3\"", s[3]);
        Assert.Contains("Match/Main/Times: label \"105/5\"", s[4]);
    }

    [Fact]
    public void TheServerCarriesOutEachGmCommandOnTheRoleAndItsGuild()
    {
        // LoggedIn hands over the server, the logged-in role and its stream; Gm sends one command
        // and returns the messages that came back.
        PlayerRun.LoggedIn("bob", "bob123", (server, role, stream) =>
        {
            // The new role's locked systems open, with their warns.
            Assert.Equal(8, PlayerRun.Gm(stream, "UnlockSystem 0").OfType<SystemUnlockNtf>().Single().SystemTypes.Count);
            // A second UnlockSystem finds nothing left locked, so no notice is sent.
            Assert.Empty(PlayerRun.Gm(stream, "UnlockSystem 0").OfType<SystemUnlockNtf>());
            PlayerRun.Gm(stream, "PassLevel 0");
            PlayerRun.Gm(stream, "SkipScenario 0");
            Assert.Equal(6, role.Maps[1].Levels.Count);
            Assert.All(role.Maps[1].Levels.Values, l => Assert.True(l.LevelState == State.passed && !l.IsFirstTimeScenario));
            Assert.Equal(1004, role.Attr("PassLevelId"));
            // The remainder is set straight on the role so the results below depend only on the
            // AddEnterLevelCount commands.
            role.Level(2001).DailyLimitRemainder = 3;
            PlayerRun.Gm(stream, "AddEnterLevelCount 1");
            Assert.Equal(2u, role.Level(2001).DailyLimitRemainder);
            PlayerRun.Gm(stream, "AddEnterLevelCount 0");
            Assert.Equal(0u, role.Level(2001).DailyLimitRemainder);
            Assert.Equal(8, PlayerRun.Gm(stream, "AddPKCount 3").OfType<PkTimesUpdateNtf>().Single().times);
            // Experience stops at LevelExpDB's top level (20 at 570).
            PlayerRun.Gm(stream, "AddExp 1000");
            Assert.Equal(new[] { 20, 570 }, new[] { role.Attr("Level"), role.Attr("Experience") });
            // VIP exp 100 reaches VIP 1 (60), whose daily gift is then reached.
            QuestInfo gift = PlayerRun.Gm(stream, "AddVipExp 100").OfType<QuestUpdateNtf>().Single().quests.Single();
            Assert.Equal(new[] { 1, 100, 1 }, new[] { gift.Progress, role.Attr("VIPExp"), role.Attr("VIPGrade") });
            Assert.Equal(QuestState.Reach, gift.State);
            // The first GetAllItem adds more than 40 kinds; a second one adds nothing, so no
            // update notice comes.
            Assert.True(PlayerRun.Gm(stream, "GetAllItem 0").OfType<ItemUpdateNtf>().Single().updateData.Count > 40);
            Assert.Empty(PlayerRun.Gm(stream, "GetAllItem 0").OfType<ItemUpdateNtf>());
            PlayerRun.Gm(stream, "UnlockGoods 0");
            PlayerRun.Gm(stream, "AddGuildPoint -5");
            PlayerRun.Gm(stream, "AddGuildStone 30");
            // AddGuildPoint -5 leaves GuildToken at 0, while AddGuildStone 30 is added as given.
            Assert.Equal(new[] { 1, 0, 30 }, new[] { role.Attr("GmUnlockMall"), role.Attr("GuildToken"), role.Attr("GuildStone") });
            // No guild: the score goes nowhere.
            PlayerRun.Gm(stream, "AddGuildLevelScore 100");
            // 400 is the score the first guild already holds, unchanged by bob's command.
            Assert.Equal(400, server.World.Guilds[0].LevelScores.Values.Sum());
        });
        // In gwen's guild the score goes to the open level (1-1 needs 1000 and has 400), then to the one it opens.
        PlayerRun.LoggedIn("gwen", "gwen123", (server, role, stream) =>
        {
            PlayerRun.Gm(stream, "AddGuildLevelScore 700");
            PlayerRun.Gm(stream, "AddGuildLevelScore 50");
            // Traced: 400 + 700 = 1100 reaches 1-1's 1000, which opens 1-2, so the next 50 goes to
            // level 102.
            Assert.Equal(new[] { 1100, 50 }, new[] { server.World.Guilds[0].LevelScores[101], server.World.Guilds[0].LevelScores[102] });
            // 1-1 is passed as a play passes it: the guild is its first and gwen's 700 is on its rank.
            GuildLevelRankRsp rank = PlayerRun.Ask<GuildLevelRankRsp>(stream, new GuildLevelRankReq { LevelId = 101 });
            Assert.Equal("Rose Garden", rank.FirstPassGuild.name);
            Assert.Equal(700, rank.SelfInfo.Score);
        });
    }

    [Fact]
    public void ScenarioImportNestsRecordsAppendsListsAndSkipsFieldsNoRecordHas()
    {
        // Sets up the test project with no arguments before components are created.
        TestProject.Init(new string[0]);
        ScenarioDB db = new GameObject("ScenarioDB").AddComponent<ScenarioDB>();
        // Each line is one record: its type, then "field:value" cells split by '|'.
        // "Command:CommandWait" adds a CommandWait to the open passage, and a repeated field such
        // as equips appends to a list.
        ImporterImpl.Import(new CSVReader("Part|id:0|tag:start\nCharacter|Name:Nina|equips:Hair_1|equips:Dress_2|position:1,0,-2\n"
            + "Passage|id:0|speaker:Nina|mood:happy|content:Hi\nCommand:CommandWait|time:1.5\nPassage|id:1|backgroundIndex:4|isBreak:True\n"
            + "Part|id:1|tag:after\n"), db);

        // Two Part lines give two parts; the Character and Passage records nest in the part opened
        // before them.
        Assert.Equal(2, db.Part.Count);
        DialogPart part = db.GetPartById(0);
        Assert.Equal(new[] { "Hair_1", "Dress_2" }, part.Character[0].equips.ToArray());
        Assert.Equal(new Vector3(1, 0, -2), part.Character[0].position);
        // A field no open record has is skipped; the cells after it still fill the same passage.
        Assert.Equal("Hi", part.Passage[0].content);
        Assert.Equal(1.5f, Assert.IsType<CommandWait>(part.Passage[0].Command[0]).time);
        // A field only the part has closes the passage: the cells after it go to the part.
        Assert.Equal(4, part.backgroundIndex);
        // isBreak:True follows backgroundIndex, which only the part has, so it is set on the part,
        // not on the passage.
        Assert.False(part.Passage[1].isBreak);
        Assert.Equal("after", db.GetPartById(1).tag);
        // A part that nothing holds any more is collected.
        WeakReference dropped = ImportedAndDropped();
        GC.Collect();
        GC.WaitForPendingFinalizers();
        Assert.False(dropped.IsAlive);
    }

    /// <summary>
    /// NoInlining stops the JIT from merging this method into its caller, where the part could stay
    /// alive in the caller's frame.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    static WeakReference ImportedAndDropped()
    {
        DialogPart part = new DialogPart();
        // Without a leading record name, the first line's cells fill the part itself.
        part.Import(new CSVReader("id:5|tag:gone\nPassage|id:0|speaker:Nina|content:Bye\n"));
        return new WeakReference(part);
    }

    [Fact]
    public void ExportedRecordsAndTablesImportBackTheSame()
    {
        TestProject.Init(new string[0]);
        DialogPart part = new DialogPart();
        part.Import(new CSVReader("id:3|tag:intro|mainRolePosition:0,0,-1\nPassage|id:0|speaker:Nina|content:Hello|isBreak:True\n"));
        ScenarioDB db = new GameObject("ScenarioDB").AddComponent<ScenarioDB>();
        // Export("Part") starts the text with a Part record, so ImporterImpl adds it to db as a
        // part.
        ImporterImpl.Import(new CSVReader(part.Export("Part")), db);

        Assert.Equal(new Vector3(0, 0, -1), db.Part[0].mainRolePosition);
        Assert.Equal("intro", db.Part[0].tag);
        Assert.Equal("Hello", db.Part[0].Passage[0].content);
        Assert.True(db.Part[0].Passage[0].isBreak);

        BoyFriendArchiveDB archives = new GameObject("A").AddComponent<BoyFriendArchiveDB>();
        // The '|' in ArchiveName is the cell separator, so the round trip checks that such a name
        // comes back whole.
        archives.ArchiveInfos.Add(new BoyFriendArchive { ArchiveId = 2, ArchiveName = "Hobby|Sport", ArchiveInfos = new[] { "Tennis", "Chess" } });
        CSVReader text = new CSVReader();
        archives.ExportData(text);
        BoyFriendArchiveDB copy = new GameObject("B").AddComponent<BoyFriendArchiveDB>();
        // The CSVReader the export wrote into gives its text through ToString, which a new reader
        // then imports.
        copy.ImportData(new CSVReader(text.ToString()));

        Assert.Equal(2, copy.ArchiveInfos[0].ArchiveId);
        Assert.Equal("Hobby|Sport", copy.ArchiveInfos[0].ArchiveName);
        Assert.Equal(new[] { "Tennis", "Chess" }, copy.ArchiveInfos[0].ArchiveInfos);
    }
}
