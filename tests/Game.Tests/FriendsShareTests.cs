using System;
using System.Linq;
using Xunit;

/// <summary>
/// Friends from the Hall's friends button and the share popup from the dressing room's share button, as a
/// user runs them against the server stand-in's seed (alice: friends Carol and Erin, Dora has applied, Mia is neither).
/// </summary>
public class FriendsShareTests
{
    const string Friends = "click Hall/UI/Friends\nwait 4\n";
    const string Rows = "Friends/Rank/List/Table/";

    static string[] Screens(string output)
    {
        return output.Split(new[] { "--- screen" }, StringSplitOptions.None).Skip(1).ToArray();
    }

    [Fact]
    public void FriendListOutfitStaminaGiftApplicationsAndSearchWork()
    {
        string[] s = Screens(PlayerRun.Run(PlayerRun.LoginAs("alice", "alice123") + Friends + "show\n"
            + "click " + Rows + "Friend_1\nwait 1\nclick Friends/Common/Info/Outfit\nwait 0.5\nshow\nclick Friends/Collocation/Back\n"
            + "click " + Rows + "Friend_1/Send/Button\nwait 1\nclick Friends/Common/Stamina\nwait 1.5\n"
            + "click Friends/Draw/Gifts/Template(Clone)\nwait 1\nshow\nclick AwardItem/Popup\nclick Friends/Draw/Close\n"
            + "click Friends/Switch/AddTab\nwait 1.5\nshow\n"
            + "click Friends/Add/Applies/List/Table/Apply_0/Yes\nwait 1\nclick Friends/Add/Recommends/List/Table/Recommend_0/Add\nwait 1\n"
            + "type Friends/Add/Search/Input 110005\nclick Friends/Add/Search/Go\nwait 1\nshow\n"
            + "click Friends/Switch/FriendsTab\nwait 1.5\nclick " + Rows + "Friend_2\nwait 1\nclick Friends/Rank/Delete\nwait 0.5\n"
            + "click Template_Tips/Yes\nwait 1\nshow\nquit\n"));
        Assert.Equal(6, s.Length);

        // The friend rank: the player first (by clothes), then by level; the player's own row shows the id to search by.
        Assert.Contains("Friends/Common/Num: label \"2/25\"", s[0]);
        Assert.Contains(Rows + "Friend_0/Name: label \"Alice\"", s[0]);
        Assert.Contains(Rows + "Friend_0/Id: label \"110001\"", s[0]);
        Assert.Contains(Rows + "Friend_1/Name: label \"Carol\"", s[0]);
        Assert.Contains(Rows + "Friend_1/Level: label \"Lv.20\"", s[0]);
        Assert.Contains(Rows + "Friend_1/Rank/Digit(Clone): sprite num_2", s[0]);
        Assert.Contains(Rows + "Friend_2/Name: label \"Erin\"", s[0]);
        Assert.Contains("Friends/Rank/Self/Id: label \"ID:110001\"", s[0]);

        // Carol's outfit.
        Assert.Contains("Friends/Common/Name: label \"Carol\"", s[1]);
        Assert.Contains("/Grid/Template_1/Name: label \"Pink Dress\"", s[1]);
        Assert.Contains("/Grid/Template_2/Name: label \"White Shoes\"", s[1]);

        // Stamina sent to Carol (cool-down), one gift drawn: 2 stamina, 2 of today's 4 left.
        Assert.Contains(Rows + "Friend_1/Send/CD: label \"02:59:", s[2]);
        Assert.Contains("PlayerInfoUI/Stamina: label \"62\"", s[2]);
        Assert.Contains("Friends/Draw/Remain: label \"2\"", s[2]);
        Assert.Equal(2, s[2].Split('\n').Count(l => l.StartsWith("Friends/Draw/Gifts/Template(Clone): label")));

        // Dora's application and Mia recommended.
        Assert.Contains("Friends/Add/Applies/List/Table/Apply_0/Name: label \"Dora\"", s[3]);
        Assert.Contains("Friends/Add/Recommends/List/Table/Recommend_0/Name: label \"Mia\"", s[3]);

        // Mia found by her id after applying to her: no second application.
        Assert.Contains("Friends/Add/Search/Result/Recommend(Clone)/Name: label \"Mia\"", s[4]);
        Assert.Contains("Friends/Add/Search/Result/Recommend(Clone)/Add/Label: label \"Applied\"", s[4]);

        // Dora accepted, then removed again.
        Assert.Contains("Friends/Common/Num: label \"2/25\"", s[5]);
        Assert.Contains(Rows + "Friend_2/Name: label \"Erin\"", s[5]);
        Assert.DoesNotContain("\"Dora\"", s[5]);
    }

    [Fact]
    public void DailyDrawCapSelfRemovalUnknownIdAndRefusalAreHandled()
    {
        string[] s = Screens(PlayerRun.Run(PlayerRun.LoginAs("alice", "alice123") + Friends
            + "click Friends/Rank/SendAll\nwait 1\nclick Friends/Common/Stamina\nwait 1.5\n"
            + "click Friends/Draw/Gifts/Template(Clone)\nwait 1\nclick AwardItem/Popup\nclick Friends/Draw/Gifts/Template(Clone)\nwait 1\n"
            + "click AwardItem/Popup\nclick Friends/Draw/Gifts/Template(Clone)\nwait 1\nshow\nclick Friends/Draw/Close\n"
            + "click " + Rows + "Friend_0\nwait 1\nclick Friends/Rank/Delete\nwait 0.5\nshow\n"
            + "click Friends/Switch/AddTab\nwait 1.5\ntype Friends/Add/Search/Input 123456\nclick Friends/Add/Search/Go\nwait 1\nshow\n"
            + "click Friends/Add/Search/Back\nwait 0.5\nclick Friends/Add/Applies/List/Table/Apply_0/No\nwait 1\n"
            + "click Friends/Common/Exit\nwait 3\n" + Friends + "show\nclick Friends/Switch/AddTab\nwait 1.5\nshow\nquit\n"));
        Assert.Equal(5, s.Length);

        // Sent to every friend (VIP); two gifts drawn, the third is over today's cap.
        Assert.Contains(Rows + "Friend_1/Send/CD", s[0]);
        Assert.Contains(Rows + "Friend_2/Send/CD", s[0]);
        Assert.Contains("PlayerInfoUI/Stamina: label \"64\"", s[0]);
        Assert.Contains("Friends/Draw/Remain: label \"0\"", s[0]);
        Assert.Contains("Template_SmallTips/Info: label \"No more stamina from friends today.\"", s[0]);

        Assert.Contains("Template_SmallTips/Info: label \"You can't remove yourself.\"", s[1]);
        Assert.Contains("Template_SmallTips/Info: label \"No player has this ID.\"", s[2]);

        // Back in the scene: the server kept the gifts' cool-downs, Dora's refused application is gone.
        Assert.Contains(Rows + "Friend_1/Send/CD", s[3]);
        Assert.Contains("PlayerInfoUI/Stamina: label \"64\"", s[3]);
        Assert.Contains("Friends/Add/Applies/None: label \"No applications yet.\"", s[4]);
        Assert.DoesNotContain("\"Dora\"", s[4]);
    }

    [Fact]
    public void ShareFromTheDressingRoomGivesTheRewardOnceADay()
    {
        const string Bag = "click Hall/UI/FittingRoom\nwait 4\n";
        string output = PlayerRun.Run(
            PlayerRun.LoginAs("alice", "alice123") + Bag + "click Bag/UI/Share\nwait 1\nshow\nclick PopupView/SharePopup/Qzone\nwait 1\nshow\nquit\n",
            PlayerRun.LoginAs("alice", "alice123") + Bag + "show\nclick Bag/UI/Share\nwait 1\nclick PopupView/SharePopup/Moments\nwait 1\nshow\nquit\n");
        string[] s = Screens(output);
        Assert.Equal(4, s.Length);

        // The button shows today's reward; the popup offers the targets.
        Assert.Contains("Bag/UI/Share/Award/Count: label \"20\"", s[0]);
        Assert.Contains("PopupView/SharePopup/Qzone: button", s[0]);

        // The SDK's share reported done: the reward is drawn, the popup closed, the button's reward mark gone.
        Assert.Contains("AwardItem/Popup/Describe: label \"You got 20!\"", s[1]);
        Assert.Contains("PlayerInfoUI/Diamond: label \"340\"", s[1]);
        Assert.DoesNotContain("PopupView/SharePopup/", s[1]);
        Assert.DoesNotContain("Bag/UI/Share/Award", s[1]);

        // Logged in again the same day: no reward is offered and another share gives nothing.
        Assert.DoesNotContain("Bag/UI/Share/Award", s[2]);
        Assert.Contains("PlayerInfoUI/Diamond: label \"340\"", s[3]);
        Assert.DoesNotContain("AwardItem/Popup", s[3]);
    }
}
