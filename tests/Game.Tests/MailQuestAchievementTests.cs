using System;
using Xunit;

/// <summary>
/// Mail, daily quests and achievements as a user takes them from the Hall, against the server stand-in's seed role alice.
/// </summary>
public class MailQuestAchievementTests
{
    const string Mail = "Hall/UI/Common/UI_Mail/";
    const string Quest = "Hall/UI/Common/DailyQuest/Scroll/Wrap/";
    const string Items = "Achievement/Detail/Scroll/Grid/Template_AchiItem/";

    static string[] Screens(string commands)
    {
        string output = PlayerRun.Run(PlayerRun.LoginAs("alice", "alice123") + commands + "quit\n");
        return output.Split(new[] { "--- screen" }, StringSplitOptions.None);
    }

    [Fact]
    public void DrawingMailAttachmentsFillsBagAndBarAndASecondDrawIsRefused()
    {
        string[] s = Screens("click Hall/UI/Mail\nwait 1\nshow\nclick Mail_0\nwait 0.5\nshow\nclick Detail/Get\nclick Detail/Get\nwait 1\nshow\n"
            + "click AwardItem/Popup\nwait 1\nshow\nclick Mail_0\nwait 0.5\nclick Detail/Get\nwait 1\nclick AwardItem/Popup\nwait 1\nclick AwardItem/Popup\nwait 1\nshow\n");
        Assert.Contains(Mail + "List/Scroll/Wrap/Mail_0/Title: label \"Welcome gift\"", s[1]);
        Assert.Contains(Mail + "List/Scroll/Wrap/Mail_1/Title: label \"Maintenance\"", s[1]);
        Assert.Contains(Mail + "List/Scroll/Wrap/Mail_1/Remainder: label \"7 days left\"", s[1]);
        Assert.Contains(Mail + "Detail/Content: label \"　　A dress for your first week.\"", s[2]);
        Assert.Contains(Mail + "Detail/Rewards/Reward(Clone)/Name: label \"White Dress\"", s[2]);
        // The dress came into the bag as a new item; the second draw got the server's refusal.
        Assert.Contains("AwardItem/Popup/Name: label \"White Dress\"", s[3]);
        Assert.Contains("AwardItem/Popup/New: sprite", s[3]);
        Assert.Contains("Template_SmallTips/Info: label \"Receiving failed.\"", s[3]);
        Assert.Contains(Mail + "List/Count: label \"1\"", s[4]);
        Assert.DoesNotContain("Welcome gift", s[4]);
        Assert.Contains("PlayerInfoUI/Gold: label \"9300\"", s[5]);
        Assert.Contains("PlayerInfoUI/Diamond: label \"420\"", s[5]);
        Assert.DoesNotContain(Mail + "List/Scroll/Wrap/Mail_0", s[5]);
    }

    [Fact]
    public void DailyQuestsShowProgressClaimOnlyWhenReachedAndGoOpensTheSystem()
    {
        string[] s = Screens("click Hall/UI/DailyQuest\nwait 1\nshow\nclick Quest_1/Draw\nclick Quest_0/Draw\nwait 1\nclick AwardItem/Popup\nwait 1\nshow\n"
            + "click Quest_0/Go\nwait 3\nshow\n");
        Assert.Contains(Quest + "Quest_0/Desc: label \"Sign in today\"", s[1]);
        Assert.Contains(Quest + "Quest_0/Reward: label \"Diamondsx20\"", s[1]);
        Assert.Contains(Quest + "Quest_2/Progress/Count: label \"1/3\"", s[1]);
        Assert.Contains(Quest + "Quest_1/Draw: button disabled", s[1]);
        Assert.Contains("click not taken: Quest_1/Draw", s[1]);
        Assert.Contains("PlayerInfoUI/Diamond: label \"340\"", s[2]);
        Assert.Contains(Quest + "Quest_2/Desc: label \"Sign in today\"", s[2]);
        Assert.Contains(Quest + "Quest_2/Claimed: sprite", s[2]);
        Assert.Contains("Achievement/Classify/Scroll/Grid/Template_AchiType/Progress: label \"50%\"", s[3]);
    }

    [Fact]
    public void AchievementsShowProgressClaimOnceAndAReachedNoticeShowsTheTip()
    {
        string[] s = Screens("click Hall/UI/Achievement\nwait 3\nshow\nclick Achievement/Classify/Scroll/Grid/Template_AchiType\nwait 0.5\nshow\n"
            + "click " + Items + "Award\nclick " + Items + "Award\nwait 1\nshow\n"
            + "click AwardItem/Popup\nwait 1\nclick Achievement/Detail/Back\nwait 0.5\nclick Achievement/Classify/Back\nwait 3\nclick Hall/UI/DailyQuest\nwait 1\nclick Quest_0/Draw\nwait 1\nshow\n");
        Assert.Contains("Template_AchiType/Progress: label \"50%\"", s[1]);
        Assert.Contains("Template_AchiType/Sign: sprite", s[1]);
        Assert.Contains("Template_AchiType/Progress: label \"0%\"", s[1]);
        Assert.Contains(Items + "Count: label \"1/1\"", s[2]);
        Assert.Contains(Items + "Award/CanGet: sprite", s[2]);
        Assert.Contains(Items + "Count: label \"1/10\"", s[2]);
        Assert.Contains("PlayerInfoUI/Gold: label \"9100\"", s[3]);
        Assert.Contains(Items + "Award/Got: sprite", s[3]);
        Assert.Contains("Template_SmallTips/Info: label \"Already received.\"", s[3]);
        Assert.Contains("Template_Achievement/Tween/Achi/Title: label \"Diligent I\"", s[4]);
        Assert.Contains("Hall/UI/Achievement/Notice: sprite", s[4]);
    }
}
