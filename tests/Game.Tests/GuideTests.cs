/*
 * Drives the novice guide end to end on guide tables built in memory: one ForceGuide system whose
 * group 1 holds a click step and then a dialog step with tips 1. StartGuide in the Hall begins the
 * group. A click sent to the GameObject named by the first operation's EventTargetPath moves the
 * guide to the dialog step, which shows tips box 1 and the mask. A click on the mask then ends the
 * group, so no guide is running and the current group is 0.
 */
using UnityEngine;
using Xunit;

[Collection("EngineHost")]
public class GuideTests
{
    [Fact]
    public void GuideStepAdvancesOnItsEventAndCompletesTheGroup()
    {
        TestProject.Init(new[] { "UI_NoviceGuide" },
            "NoviceSystemDB", TestProject.Table("NoviceSystemDB", "\"Systems\":[{\"System\":\"ForceGuide\",\"StartGroup\":1,\"BreakStartGroup\":1,\"FinishGroup\":1,\"LastGroup\":1,\"TriggerScene\":\"Hall\",\"IsOpen\":true}]"),
            "NoviceGroupDB", TestProject.Table("NoviceGroupDB", "\"Groups\":[{\"GroupId\":1,\"System\":\"ForceGuide\",\"SingleSteps\":[1001,1002],\"GroupFinishStep\":1002}]"),
            "NoviceStepDB", TestProject.Table("NoviceStepDB", "\"Steps\":[{\"StepId\":1001,\"OperationId\":1,\"Scene\":\"Hall\"},{\"StepId\":1002,\"OperationId\":2,\"Scene\":\"Hall\",\"TipsId\":1}]"),
            "NoviceOperationDB", TestProject.Table("NoviceOperationDB", "\"Operations\":[{\"Id\":1,\"GuideType\":\"Click\",\"EventTargetPath\":\"GuideTarget\"},{\"Id\":2,\"GuideType\":\"Dialog\"}]"),
            "NoviceTipsDB", TestProject.Table("NoviceTipsDB", "\"Tipses\":[{\"Id\":1,\"TipsPos\":1,\"Tips\":\"Well done\"}]"));
        // NoviceMgr is a singleton, so destroying it here and again at the end keeps one test's
        // guide state out of the next.
        NoviceMgr.Destroy();
        SceneManager.CurScene = GameScene.Hall;
        GameObject target = new GameObject("GuideTarget");

        NoviceMgr.Instance.StartGuide();
        EngineHost.RunFor(0.5f);
        NoviceGuideController ui = NoviceMgr.Instance.UICtrl;
        Assert.True(NoviceMgr.Instance.IsNoviceRuning);
        Assert.False(ui.TipsBoxes[1].activeSelf);

        // The click step waits for its target; the dialog step shows its tips on the mask.
        target.SendMessage("OnClick");
        EngineHost.RunFor(0.5f);
        Assert.Equal(1, NoviceMgr.Instance.CurGroupId);
        Assert.True(ui.TipsBoxes[1].activeSelf);
        Assert.Equal("Well done", ui.TipsLabels[1].text);
        Assert.True(ui.Mask.activeSelf);

        ui.Mask.SendMessage("OnClick");
        EngineHost.RunFor(0.5f);
        Assert.False(NoviceMgr.Instance.IsNoviceRuning);
        Assert.Equal(0, NoviceMgr.Instance.CurGroupId);
        Assert.False(ui.Mask.activeSelf);
        NoviceMgr.Destroy();
    }
}
