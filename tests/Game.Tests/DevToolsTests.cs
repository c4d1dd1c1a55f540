using Otome;
using Otome.Import;
using UnityEngine;
using Xunit;

/// <summary>
/// The GM panel (J64) as a tester uses it after login, and the import/export rules of the editor tooling (J65).
/// </summary>
[Collection("EngineHost")]
public class DevToolsTests
{
    [Fact]
    public void GmCommandsTypedOrClickedChangeTheRoleAndTheBarShowsIt()
    {
        string gm = "DebugUtilsController(Clone)/GMMenu/";
        string output = PlayerRun.Run(PlayerRun.LoginAs("alice", "alice123") + "click DebugUtilsController(Clone)/GMBtn\nwait 0.5\n"
            + "type " + gm + "Input AddGold 1000\nclick " + gm + "Grid/Button(Clone)#6\ntype " + gm + "Input AddExp 30\n"
            + "type " + gm + "Input AddGold lots\ntype " + gm + "Input UnlockLevel -1\nwait 1\nshow\nclick Hall/UI/Scenario\nwait 3\nshow\nquit\n");
        string[] s = output.Split(new[] { "--- screen" }, System.StringSplitOptions.None);

        Assert.Contains(gm + "Grid/Button(Clone)/Label: label \"减少体力100\"", s[1]);
        Assert.Contains("PlayerInfo/PanelPlayerInfo/Gold: label \"9800\"", s[1]);
        // The stamina button takes 100; the server stops at 0.
        Assert.Contains("PlayerInfo/PanelPlayerInfo/Stamina: label \"0\"", s[1]);
        Assert.Contains("PlayerInfo/PanelPlayerInfo/Level: label \"13\"", s[1]);
        Assert.Contains("Map/MapView/Levels/LevelItem_3/State: sprite unlocked", s[2]);
    }

    [Fact]
    public void ScenarioImportNestsRecordsAppendsListsAndSkipsFieldsNoRecordHas()
    {
        TestProject.Init(new string[0]);
        ScenarioDB db = new GameObject("ScenarioDB").AddComponent<ScenarioDB>();
        ImporterImpl.Import(new CSVReader("Part|id:0|tag:start\nCharacter|Name:Nina|equips:Hair_1|equips:Dress_2|position:1,0,-2\n"
            + "Passage|id:0|speaker:Nina|mood:happy|content:Hi\nCommand:CommandWait|time:1.5\nPassage|id:1|backgroundIndex:4|isBreak:True\n"
            + "Part|id:1|tag:after\n"), db);

        Assert.Equal(2, db.Part.Count);
        DialogPart part = db.GetPartById(0);
        Assert.Equal(new[] { "Hair_1", "Dress_2" }, part.Character[0].equips.ToArray());
        Assert.Equal(new Vector3(1, 0, -2), part.Character[0].position);
        // A field no open record has is skipped; the cells after it still fill the same passage.
        Assert.Equal("Hi", part.Passage[0].content);
        Assert.Equal(1.5f, Assert.IsType<CommandWait>(part.Passage[0].Command[0]).time);
        // A field only the part has closes the passage: the cells after it go to the part.
        Assert.Equal(4, part.backgroundIndex);
        Assert.False(part.Passage[1].isBreak);
        Assert.Equal("after", db.GetPartById(1).tag);
    }

    [Fact]
    public void ExportedRecordsAndTablesImportBackTheSame()
    {
        TestProject.Init(new string[0]);
        DialogPart part = new DialogPart();
        part.Import(new CSVReader("id:3|tag:intro|mainRolePosition:0,0,-1\nPassage|id:0|speaker:Nina|content:Hello|isBreak:True\n"));
        ScenarioDB db = new GameObject("ScenarioDB").AddComponent<ScenarioDB>();
        ImporterImpl.Import(new CSVReader(part.Export("Part")), db);

        Assert.Equal(new Vector3(0, 0, -1), db.Part[0].mainRolePosition);
        Assert.Equal("intro", db.Part[0].tag);
        Assert.Equal("Hello", db.Part[0].Passage[0].content);
        Assert.True(db.Part[0].Passage[0].isBreak);

        BoyFriendArchiveDB archives = new GameObject("A").AddComponent<BoyFriendArchiveDB>();
        archives.ArchiveInfos.Add(new BoyFriendArchive { ArchiveId = 2, ArchiveName = "Hobby|Sport", ArchiveInfos = new[] { "Tennis", "Chess" } });
        CSVReader text = new CSVReader();
        archives.ExportData(text);
        BoyFriendArchiveDB copy = new GameObject("B").AddComponent<BoyFriendArchiveDB>();
        copy.ImportData(new CSVReader(text.ToString()));

        Assert.Equal(2, copy.ArchiveInfos[0].ArchiveId);
        Assert.Equal("Hobby|Sport", copy.ArchiveInfos[0].ArchiveName);
        Assert.Equal(new[] { "Tennis", "Chess" }, copy.ArchiveInfos[0].ArchiveInfos);
    }
}
