/*
 * Runs alice through the Hall's mail, daily quest and achievement screens and checks the printed
 * screens. One server-level test covers the VIP daily gift quest for the roles mia and kate. The
 * screen tests share Screens, which logs in, appends quit and splits the output so that s[1] is
 * the first show. Gold and diamond labels are checked against alice's seed of 8800 gold and 320
 * diamonds.
 */
using System;
using System.Linq;
using Protocols;
using Xunit;

/// <summary>
/// Mail, daily quests and achievements as a user takes them from the Hall, against the server stand-in's seed role alice.
/// </summary>
public class MailQuestAchievementTests
{
    /// <summary>
    /// These are the path prefixes of the mail popup, the quest list and the achievement detail
    /// cell; each assertion appends a node path to one of them.
    /// </summary>
    const string Mail = "Hall/UI/Common/UI_Mail/";
    const string Quest = "Hall/UI/Common/DailyQuest/Scroll/Wrap/";
    const string Items = "Achievement/Detail/Scroll/Grid/Template_AchiItem/";

    /// <summary>
    /// StringSplitOptions.None keeps empty parts, so index n stays the n-th show. Text after a
    /// show, including command echoes, lands in the same part until the next show.
    /// </summary>
    static string[] Screens(string commands)
    {
        string output = PlayerRun.Run(PlayerRun.LoginAs("alice", "alice123") + commands + "quit\n");
        return output.Split(new[] { "--- screen" }, StringSplitOptions.None);
    }

    [Fact]
    public void DrawingMailAttachmentsFillsBagAndBarAndASecondDrawIsRefused()
    {
        // Get is clicked twice with no wait between, and the second click's refusal appears in
        // s[3].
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
        // After the first draw only one mail is left, so the later Mail_0 click opens the former
        // Mail_1.
        Assert.Contains(Mail + "List/Count: label \"1\"", s[4]);
        Assert.DoesNotContain("Welcome gift", s[4]);
        // Both drawn mails together give 8800 + 500 = 9300 gold and 320 + 100 = 420 diamonds.
        Assert.Contains("PlayerInfoUI/Gold: label \"9300\"", s[5]);
        Assert.Contains("PlayerInfoUI/Diamond: label \"420\"", s[5]);
        Assert.DoesNotContain(Mail + "List/Scroll/Wrap/Mail_0", s[5]);
    }

    [Fact]
    public void DailyQuestsShowProgressClaimOnlyWhenReachedAndGoOpensTheSystem()
    {
        // The first Quest_0/Draw claims the sign-in. Claimed quests move down the list, so the
        // second Quest_0/Draw claims the VIP gift that sat at Quest_1.
        string[] s = Screens("click Hall/UI/DailyQuest\nwait 1\nshow\nclick Quest_2/Draw\nclick Quest_0/Draw\nwait 1\nclick AwardItem/Popup\nwait 1\n"
            + "click Quest_0/Draw\nwait 1.5\nshow\nclick AwardItem/Popup\nwait 1\nclick AwardItem/Popup\nwait 1\nshow\nclick Quest_0/Go\nwait 3\nshow\n");
        Assert.Contains(Quest + "Quest_0/Desc: label \"Sign in today\"", s[1]);
        Assert.Contains(Quest + "Quest_0/Reward: label \"Diamondsx20\"", s[1]);
        // Alice's VIP 1 daily gift, reached.
        Assert.Contains(Quest + "Quest_1/Reward: label \"VIP 1 daily gift\"", s[1]);
        Assert.Contains(Quest + "Quest_1/Daily: label \"Every day as VIP 1:\\n500 gold and 20 stamina\"", s[1]);
        Assert.Contains(Quest + "Quest_3/Progress/Count: label \"1/3\"", s[1]);
        Assert.Contains(Quest + "Quest_2/Draw: button disabled", s[1]);
        // The disabled button swallows the click. The runner's note lands in s[1] because it
        // follows that show.
        Assert.Contains("click not taken: Quest_2/Draw", s[1]);
        Assert.Contains("AwardItem/Popup/Name: label \"500Gold\"", s[2]);
        // 320 + 20 diamonds come from the sign-in, and 8800 + 500 gold from the VIP 1 gift.
        Assert.Contains("PlayerInfoUI/Diamond: label \"340\"", s[3]);
        Assert.Contains("PlayerInfoUI/Gold: label \"9300\"", s[3]);
        Assert.Contains("PlayerInfoUI/Stamina: label \"80\"", s[3]);
        Assert.Contains(Quest + "Quest_2/Desc: label \"Sign in today\"", s[3]);
        Assert.Contains(Quest + "Quest_2/Claimed: sprite", s[3]);
        Assert.Contains(Quest + "Quest_3/Reward: label \"VIP 1 daily gift\"", s[3]);
        Assert.Contains(Quest + "Quest_3/Claimed: sprite", s[3]);
        // Quest_0's Go leads to the achievement screen, whose first type shows 50%.
        Assert.Contains("Achievement/Classify/Scroll/Grid/Template_AchiType/Progress: label \"50%\"", s[4]);
    }

    [Fact]
    public void TheServerGivesTheVipDailyGiftOfTheGradeOnceADayAndNoneBelowVip1()
    {
        PlayerRun.LoggedIn("mia", "mia123", (server, role, stream) =>
        {
            // Quest 5 is the VIP daily gift. For mia its progress is 2, matching her VIP grade,
            // and it is already reached.
            QuestInfo gift = PlayerRun.Ask<QuestListRsp>(stream, new QuestListReq()).quests.Single(q => q.Id == 5);
            Assert.Equal(2, gift.Progress);
            Assert.Equal(QuestState.Reach, gift.State);
            // VIP 2's gift: 1000 gold, 30 stamina, 2 silk threads; a second claim the same day is refused.
            Assert.Equal(Error.ErrorID.Success, PlayerRun.Ask<QuestPutRewardRsp>(stream, new QuestPutRewardReq { questId = 5 }).error);
            Assert.Equal(new[] { 1600, 70, 2 }, new[] { role.Attr("Gold"), role.Attr("Stamina"), role.CountOf(101001) });
            Assert.Equal(Error.ErrorID.HasDrawed, PlayerRun.Ask<QuestPutRewardRsp>(stream, new QuestPutRewardReq { questId = 5 }).error);
            Assert.Equal(1600, role.Attr("Gold"));
            // The next day it is reached again.
            server.World.Clock = () => DateTime.Now.AddDays(1);
            Assert.Equal(QuestState.Reach, PlayerRun.Ask<QuestListRsp>(stream, new QuestListReq()).quests.Single(q => q.Id == 5).State);
        });
        PlayerRun.LoggedIn("kate", "kate123", (server, role, stream) =>
        {
            // kate's progress is 0. Her claim fails with the general error, not HasDrawed.
            Assert.Equal(0, PlayerRun.Ask<QuestListRsp>(stream, new QuestListReq()).quests.Single(q => q.Id == 5).Progress);
            Assert.Equal(Error.ErrorID.Failed, PlayerRun.Ask<QuestPutRewardRsp>(stream, new QuestPutRewardReq { questId = 5 }).error);
        });
    }

    [Fact]
    public void AchievementsShowProgressClaimOnceAndAReachedNoticeShowsTheTip()
    {
        // Award is clicked twice without a wait: the first click pays, and the second gets the
        // already-received tip.
        string[] s = Screens("click Hall/UI/Achievement\nwait 3\nshow\nclick Achievement/Classify/Scroll/Grid/Template_AchiType\nwait 0.5\nshow\n"
            + "click " + Items + "Award\nclick " + Items + "Award\nwait 1\nshow\n"
            + "click AwardItem/Popup\nwait 1\nclick Achievement/Detail/Back\nwait 0.5\nclick Achievement/Classify/Back\nwait 3\nclick Hall/UI/DailyQuest\nwait 1\nclick Quest_0/Draw\nwait 1\nshow\n");
        Assert.Contains("Template_AchiType/Progress: label \"50%\"", s[1]);
        Assert.Contains("Template_AchiType/Sign: sprite", s[1]);
        Assert.Contains("Template_AchiType/Progress: label \"0%\"", s[1]);
        Assert.Contains(Items + "Count: label \"1/1\"", s[2]);
        Assert.Contains(Items + "Award/CanGet: sprite", s[2]);
        Assert.Contains(Items + "Count: label \"1/10\"", s[2]);
        // 8800 + 300 gold comes from the one reached achievement.
        Assert.Contains("PlayerInfoUI/Gold: label \"9100\"", s[3]);
        Assert.Contains(Items + "Award/Got: sprite", s[3]);
        Assert.Contains("Template_SmallTips/Info: label \"Already received.\"", s[3]);
        // Drawing the sign-in quest completes an achievement. Its notice slides in on the quest
        // screen and marks the Hall's Achievement button.
        Assert.Contains("Template_Achievement/Tween/Achi/Title: label \"Diligent I\"", s[4]);
        Assert.Contains("Hall/UI/Achievement/Notice: sprite", s[4]);
    }
}
