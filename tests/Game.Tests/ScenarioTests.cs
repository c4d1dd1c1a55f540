using UnityEngine;
using Xunit;

[Collection("EngineHost")]
public class ScenarioTests
{
    // Part 0 waits, then asks left or right; right switches to part 1, left would stay in part 0.
    const string Script =
        "Part|id:0|tag:start\n" +
        "Passage|id:0|isAuto:True\n" +
        "Command:CommandWait|type:Wait|time:0.2\n" +
        "Passage|id:1\n" +
        "Command:CommandInsertBrance|type:InsertBranch|choices:Go left;Go right|tags:left;right\n" +
        "Passage|id:2|tag:left\n" +
        "Passage|id:3|tag:right\n" +
        "Command:CommandSwitchToTag|type:SwitchToTag|tag:end\n" +
        "Part|id:1|tag:end\n" +
        "Passage|id:0\n";

    const string ScenarioPrefab =
        "{\"name\":\"TestScenario\",\"components\":[{\"type\":\"ScenarioController\"}," +
        "{\"type\":\"UI_ScenarioController\",\"fields\":{\"RoleImageCtrl\":null,\"BranchDialog\":{\"ref\":\"Branch\",\"component\":\"UI_BranchDialog\"}}}]," +
        "\"children\":[{\"name\":\"Branch\",\"active\":false,\"components\":[{\"type\":\"UI_BranchDialog\",\"fields\":{" +
        "\"ChoiceButtons\":[{\"ref\":\"Branch/Choice0\"},{\"ref\":\"Branch/Choice1\"}]," +
        "\"ChoiceLabels\":[{\"ref\":\"Branch/Choice0\",\"component\":\"UILabel\"},{\"ref\":\"Branch/Choice1\",\"component\":\"UILabel\"}]}}]," +
        "\"children\":[{\"name\":\"Choice0\",\"components\":[{\"type\":\"UILabel\"},{\"type\":\"BoxCollider\"}]}," +
        "{\"name\":\"Choice1\",\"components\":[{\"type\":\"UILabel\"},{\"type\":\"BoxCollider\"}]}]}]}";

    [Fact]
    public void CommandsRunInOrderAndTheChosenBranchIsTaken()
    {
        TestProject.Init(new string[0], "TestScenario", ScenarioPrefab,
            "BarrageUI", "{\"name\":\"BarrageUI\",\"components\":[{\"type\":\"BarrageController\"}],\"children\":[{\"name\":\"SendPanel\"}]}");
        new GameObject("Audio").AddComponent<AudioController>();
        new GameObject("Loading").AddComponent<LoadingManager>();
        SceneManager.CurScene = GameScene.Scenario;
        ScenarioController sc = ResourceMgr.LoadAsset<ScenarioController>(ResourcesType.Prefabs, "TestScenario");
        EngineHost.RunFor(0.1f);
        sc.UpdateScenarioContent(Script);
        sc.IsDebugMode = true;
        sc.Characters.Add(new GameObject("girl"));

        sc.StartPart(0);
        EngineHost.RunFor(1f);
        Assert.Equal(0, sc.PassageId);
        // The wait ends, the auto passage moves on and the branch command offers its choices.
        EngineHost.RunFor(3f);
        Assert.Equal(1, sc.PassageId);
        UI_BranchDialog branch = sc.UICtrl.BranchDialog;
        Assert.True(branch.gameObject.activeSelf);
        Assert.Equal("Go right", branch.ChoiceLabels[1].text);

        branch.ChoiceButtons[1].SendMessage("OnClick");
        EngineHost.RunFor(1f);
        Assert.False(branch.gameObject.activeSelf);
        // The right passage's command switched to the part tagged "end" (a new part clears the
        // answer); the left passage has no command and would have stayed in part 0.
        Assert.Equal(1, sc.PartId);
        Assert.Equal(0, sc.PassageId);
    }
}
