using System;
using System.Linq;
using Xunit;

/// <summary>
/// The guild (J32-J36) as its members run it from the Hall's guild button: the seed guild "Rose Garden" (gwen
/// president, ivy vice president, jade member); alice has no guild.
/// </summary>
public class GuildTests
{
    const string Guild = "click Hall/UI/Sociaty\nwait 5\n";

    static string Session(string account, string commands)
    {
        return PlayerRun.LoginAs(account, account + "123") + Guild + commands + "quit\n";
    }

    static string[] Screens(params string[] sessions)
    {
        return PlayerRun.Run(sessions).Split(new[] { "--- screen" }, StringSplitOptions.None).Skip(1).ToArray();
    }

    static string Label(string screen, string path)
    {
        string line = screen.Split('\n').FirstOrDefault(l => l.Contains(path + ": label \""));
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
        Assert.Equal(5, s.Length);
        Assert.Contains("Sociaty/SociatyDefault/View/Rank/List/Grid/Guild_0/Name: label \"Rose Garden\"", s[0]);
        Assert.Contains("Sociaty/SociatyDefault/View/Rank/List/Grid/Guild_0/Members: label \"3/10\"", s[0]);
        Assert.Contains("Template_Tips/Content: label \"No guild has that number.\"", s[1]);
        // An empty name is refused by the game's tip, a taken one by the server; nothing is paid.
        Assert.Contains("Template_SmallTips/Info: label \"Enter the guild's name.\"", s[2]);
        Assert.Contains("Template_Tips/Content: label \"That guild name is taken.\"", s[3]);
        Assert.Contains("PlayerInfoUI/Diamond: label \"320\"", s[3]);
        Assert.Contains("Sociaty/Main/Name: label \"Lily Club\"", s[4]);
        Assert.Contains("Sociaty/Main/Id: label \"1002\"", s[4]);
        Assert.Contains("Sociaty/Main/Badge: sprite hz-3", s[4]);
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
        Assert.Equal(9, s.Length);
        Assert.Contains("Guild_0/Apply: button disabled", s[0]);
        Assert.Contains("Guild_0/Applied: label \"Applied\"", s[0]);
        Assert.Contains("List/Applies/List/Grid/Apply_0/Name: label \"Alice\"", s[1]);
        Assert.Contains("List/Applies/Count: label \"1/20\"", s[1]);
        // A vice president may promote a member to elite or remove her, nothing else.
        Assert.Contains("List/Members/Info/Count: label \"4/10\"", s[2]);
        Assert.Contains(Members + "Member_3/Name: label \"Alice\"", s[2]);
        Assert.Equal(new[] { "Promote to elite", "Remove from guild" }, s[2].Split('\n').Where(l => l.Contains("MenuButton(Clone)/Label")).Select(l => l.Split('"')[1]));
        Assert.Contains(Members + "Member_2/Name: label \"Alice\"", s[3]);
        Assert.Contains(Members + "Member_2/Position: label \"Elite\"", s[3]);
        // Alice is a member now: the guild's hub; an elite's summary edit is refused and the summary stays.
        Assert.Contains("Sociaty/Main/Name: label \"Rose Garden\"", s[4]);
        Assert.Contains("Info/Summary: input \"Tea, roses and the guild map every day.\"", s[5]);
        Assert.Contains("Template_SmallTips/Info: label \"The request failed.\"", s[5]);
        Assert.Contains("Info/Quit: button", s[5]);
        Assert.DoesNotContain("Info/Disband", s[5]);
        // After leaving she browses guilds again; after the president disbanded it there is none.
        Assert.Contains("Guild_0/Members: label \"3/10\"", s[6]);
        Assert.Contains("Template_SmallTips/Info: label \"You may not do that.\"", s[7]);
        Assert.DoesNotContain("Guild_0", s[8]);
    }
}
