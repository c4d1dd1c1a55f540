using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using Protocols;
using Xunit;
using static Protocols.Error;

/// <summary>
/// The Hall, the player bar and profile, the settings and gift codes, and the forced guide, as a user runs them.
/// </summary>
public class HallProfileGuideTests
{
    [Fact]
    public void HallShowsTheMailTipAndItsButtonsReachTheirScreens()
    {
        // The three shows are the Hall, the mail popup one second after its click, and the screen
        // three seconds after the Scenario click.
        string output = PlayerRun.Run(PlayerRun.LoginAs("alice", "alice123")
            + "show\nclick Hall/UI/Mail\nwait 1\nshow\nclick Hall/UI/Scenario\nwait 3\nshow\nquit\n");
        string[] shows = output.Split("--- screen");
        // Alice has mail: the Hall slides the mail tip in.
        Assert.Contains("Hall/UI/Mail/Tips: sprite mail_new, at 0,0", shows[1]);
        // The mail popup opens under the Hall's common anchor.
        Assert.Contains("Hall/UI/Common/UI_Mail/", shows[2]);
        // After Scenario no Hall/UI node is left. The newline before Map/ ties the match to a
        // top-level path, so a Map node nested in another tree would not pass.
        Assert.DoesNotContain("Hall/UI/", shows[3]);
        Assert.Contains("\nMap/", shows[3]);
    }

    [Fact]
    public void ProfileSettingsAndGiftCodes()
    {
        // The settings button sits under the profile panel's path, so in each script open has to
        // run before settings.
        string open = "click PanelPlayerInfo/Avatar\nwait 1\n";
        string settings = "click UI_UserInfoPanel/Panel/Settings\nwait 1\n";
        // Each redeem attempt takes one show a second after Send, then waits two more seconds
        // before the next code is typed.
        string redeem = "click Setting/Redeem/Send\nwait 1\nshow\nwait 2\n";
        // Two scripts give two runs of the same account. The second run only reopens settings, so
        // the switch states it shows were kept from the first run.
        string[] runs = PlayerRun.Run(
            PlayerRun.LoginAs("alice", "alice123") + open + "show\n" + settings + "click Setting/Content/Music\nwait 0.5\nclick Setting/Content/Exchange\nwait 1\n"
                + "type Setting/Redeem/Input 123\n" + redeem + "type Setting/Redeem/Input 88880000000000000001\n" + redeem
                + "type Setting/Redeem/Input 88880000000000000001\n" + redeem + "quit\n",
            PlayerRun.LoginAs("alice", "alice123") + open + settings + "show\nquit\n").Split("--- restart");
        // shows[1] is the profile, shows[2] the three-digit code, shows[3] the first use of the
        // 20-digit code, and shows[4] that same code again.
        string[] shows = runs[0].Split("--- screen");
        Assert.Contains("UI_UserInfoPanel/Panel/Name: label \"Alice\"", shows[1]);
        Assert.Contains("UI_UserInfoPanel/Panel/ID: label \"110001\"", shows[1]);
        Assert.Contains("UI_UserInfoPanel/Panel/Level: label \"12\"", shows[1]);
        // "123" has 3 digits, so the length tip appears instead of a redeem result.
        Assert.Contains("Template_SmallTips/Info: label \"A gift code has 20 digits.\"", shows[2]);
        Assert.Contains("Template_SmallTips/Info: label \"Gift code redeemed.\"", shows[3]);
        Assert.Contains("PanelPlayerInfo/Diamond: label \"420\"", shows[3]);
        Assert.Contains("Template_SmallTips/Info: label \"This gift code has been used.\"", shows[4]);
        // The repeated code leaves the diamonds at 420, the value after the first redemption.
        Assert.Contains("PanelPlayerInfo/Diamond: label \"420\"", shows[4]);
        // The switch turned off in the first run is still off after the restart.
        Assert.Contains("Setting/Content/Music/Knob: sprite off", runs[1]);
        // Sound was never clicked, so it stays on while Music alone was switched off.
        Assert.Contains("Setting/Content/Sound/Knob: sprite on", runs[1]);
    }

    [Fact]
    public void NewAccountRunsTheForcedGuideOnceAndItsSystemsOpenWithItsLevel()
    {
        // The same login lines serve the fresh account's first entry and its return in the second
        // run.
        string login = "type Login/Account nora\ntype Login/Password nora123\nclick Login/LoginBtn\nwait 6\n";
        // In order, the first run's shows are: the guide's welcome, the empty-name warning, a
        // random name, Bella in the bar with the menu tip, the guide gone after the menu, the
        // locked Friends tip, the pulsing button after AddExp 30, and the Friends add tab.
        string[] runs = PlayerRun.Run(
            PlayerRun.ToLoginForm + "click Login/RegisterBtn\nwait 0.5\ntype Register/Account nora\ntype Register/Password nora123\n"
                + "type Register/Confirm nora123\nclick Register/OkBtn\nwait 1.5\nclick Template_Tips/OK\nwait 0.5\n" + login
                + "show\nclick UI_NoviceGuide/Mask\nwait 1\nclick NamedView/Ok\nwait 1\nshow\nclick Template_Tips/OK\nwait 0.5\n"
                + "click NamedView/Random\nwait 1\nshow\ntype NamedView/Input Bella\nclick NamedView/Ok\nwait 1.5\nshow\n"
                + "click Hall/UI/RightMenu/Pendant\nwait 1\nclick UI_NoviceGuide/Mask\nwait 1\nshow\n"
                // A locked system tells its condition; reaching it opens the system, whose button pulses until its screen is used.
                + "click Hall/UI/Friends\nwait 1\nshow\nclick DebugUtilsController(Clone)/GMBtn\nwait 0.5\ntype DebugUtilsController(Clone)/GMMenu/Input AddExp 30\n"
                + "wait 1\nclick DebugUtilsController(Clone)/GMBtn\nwait 0.5\nshow\nclick Hall/UI/Friends\nwait 3\nclick Friends/Switch/AddTab\nwait 1\nshow\nquit\n",
            PlayerRun.ToLoginForm + login + "show\nquit\n").Split("--- restart");
        string[] shows = runs[0].Split("--- screen");
        Assert.Contains("UI_NoviceGuide/Tips1/Label: label \"Welcome to the studio! First, tell us your name.\"", shows[1]);
        Assert.Contains("Template_Tips/Content: label \"Please enter a name.\"", shows[2]);
        // Random fills the input with one of six names. The label part is left open by [^"]*.
        Assert.Matches("NamedView/Input: label \"[^\"]*\", input \"(Lily|Rose|Daisy|Iris|Violet|Camellia)\"", shows[3]);
        Assert.Contains("Hall/UI/PlayerInfo/PanelPlayerInfo/Name: label \"Bella\"", shows[4]);
        Assert.Contains("UI_NoviceGuide/Tips2/Label: label \"Tap here to open the menu.\"", shows[4]);
        Assert.DoesNotContain("UI_NoviceGuide", shows[5]);
        // The mail tip sits at 0,80 here, against 0,0 for alice in the Hall test.
        Assert.Contains("Hall/UI/Mail/Tips: sprite mail_new, at 0,80", shows[5]);
        Assert.Contains("Template_SmallTips/Info: label \"Friends open at level 2.\"", shows[6]);
        // The leading newline limits the check to the Friends screen's own top-level nodes, not
        // Hall/UI/Friends.
        Assert.DoesNotContain("\nFriends/", shows[6]);
        Assert.Contains("Hall/UI/Friends: pulsing, button", shows[7]);
        Assert.Contains("Friends/Add/Applies/Title: label \"Applications\"", shows[8]);
        // "Friends: button" with nothing in between rules out "pulsing". So the pulse ended once
        // the Friends screen was used, and it stayed off across the restart.
        Assert.Contains("Hall/UI/Friends: button", runs[1]);
        Assert.Contains("Hall/UI/PlayerInfo/PanelPlayerInfo/Name: label \"Bella\"", runs[1]);
        Assert.DoesNotContain("UI_NoviceGuide", runs[1]);
    }

    [Fact]
    public void ServerChecksNamesChargesRenamesAndGivesEachGiftCodeOnce()
    {
        // New roles start with 150 diamonds and a rename costs 100. dot's role already holds the
        // name Dora, and both redeem codes share type 1.
        PlayerRun.Serve("{\"newRole\":{\"attrs\":{\"Diamond\":150}},\"renameCost\":100,"
            + "\"accounts\":[{\"account\":\"ann\",\"password\":\"pw\"},{\"account\":\"dot\",\"password\":\"pw\",\"role\":{\"id\":5,\"name\":\"Dora\"}}],"
            + "\"redeemCodes\":[{\"code\":\"1\",\"type\":1,\"rewards\":[{\"type\":\"Diamond\",\"value\":30,\"count\":1}]},{\"code\":\"2\",\"type\":1}]}", 1, (server, streams) =>
        {
            NetworkStream stream = streams[0];
            List<ProtoBody> seen = new List<ProtoBody>();
            PlayerRun.Ask<UserLoginRsp>(stream, new UserLoginReq { account = "ann", password = "pw" });
            // A blank name and a name held by another role both fail the name check.
            Assert.Equal(ErrorID.Filter_CheckFailed, PlayerRun.Ask<ChangeNameRsp>(stream, new ChangeNameReq { name = " ", IsIntroduction = true }).errorCode);
            Assert.Equal(ErrorID.Filter_CheckFailed, PlayerRun.Ask<ChangeNameRsp>(stream, new ChangeNameReq { name = "Dora", IsIntroduction = true }).errorCode);
            // The naming done with IsIntroduction set is not counted as a rename, so the next
            // rename is still free.
            Assert.Equal(ErrorID.Success, PlayerRun.Ask<ChangeNameRsp>(stream, new ChangeNameReq { name = "Cara", IsIntroduction = true }).errorCode);
            // The first rename is free, the next costs 100 diamonds, one more is refused.
            Assert.Equal(ErrorID.Success, PlayerRun.Ask<ChangeNameRsp>(stream, new ChangeNameReq { name = "Cora" }, seen).errorCode);
            // Diamonds run 150, then 150, then 50: the free rename charges nothing and the paid
            // one takes 100. With 50 left, the third rename is short.
            Assert.Equal(150, seen.OfType<PlayerAttrClientNtf>().Last().intDic["Diamond"]);
            Assert.Equal(ErrorID.Success, PlayerRun.Ask<ChangeNameRsp>(stream, new ChangeNameReq { name = "Coco" }, seen).errorCode);
            Assert.Equal(50, seen.OfType<PlayerAttrClientNtf>().Last().intDic["Diamond"]);
            Assert.Equal(ErrorID.DiamondNotEnough, PlayerRun.Ask<ChangeNameRsp>(stream, new ChangeNameReq { name = "Cici" }).errorCode);

            // Code 3 is not in the seed, so the draw fails with the general error. Code 1 pays 30
            // diamonds once: 50 + 30 = 80.
            Assert.Equal(ErrorID.Failed, PlayerRun.Ask<RedeemCodeDrawRsp>(stream, new RedeemCodeDrawReq { code = "3" }).error);
            Assert.Equal(ErrorID.Success, PlayerRun.Ask<RedeemCodeDrawRsp>(stream, new RedeemCodeDrawReq { code = "1" }, seen).error);
            Assert.Equal(80, seen.OfType<PlayerAttrClientNtf>().Last().intDic["Diamond"]);
            Assert.Equal(ErrorID.RedeemCodeIsused, PlayerRun.Ask<RedeemCodeDrawRsp>(stream, new RedeemCodeDrawReq { code = "1" }).error);
            // Code 2 was never drawn, yet it is refused because code 1 of the same type 1 was.
            Assert.Equal(ErrorID.RedeemCodeTypeIsused, PlayerRun.Ask<RedeemCodeDrawRsp>(stream, new RedeemCodeDrawReq { code = "2" }).error);
        });
    }

    [Fact]
    public void ServerOpensEachLockedSystemOnceWhenTheRoleReachesItsCondition()
    {
        // bob starts with DaysTask open and Friend closed.
        PlayerRun.LoggedIn("bob", "bob123", (server, role, stream) =>
        {
            Assert.False(SystemUnlockTools.GetSystemState(role.Attr("SystemState"), ESystemType.Friend));
            Assert.True(SystemUnlockTools.GetSystemState(role.Attr("SystemState"), ESystemType.DaysTask));
            // Level 3, then level 6: each system opens once, with its warn; Achievement waits for the pass of 1-1.
            List<ProtoBody> got = PlayerRun.Gm(stream, "AddExp 60");
            // Each level-up's unlocks arrive as one SystemUnlockNtf listing the systems in this
            // order, with one NoviceSystemStateUpdateNtf whose State is set for each system.
            Assert.Equal(new[] { ESystemType.Friend, ESystemType.Make, ESystemType.TreasureBox }, got.OfType<SystemUnlockNtf>().Single().SystemTypes);
            Assert.Equal(3, got.OfType<NoviceSystemStateUpdateNtf>().Count(n => n.State));
            got = PlayerRun.Gm(stream, "AddExp 90");
            Assert.Equal(new[] { ESystemType.Dye, ESystemType.Pk, ESystemType.Evolve, ESystemType.Guild }, got.OfType<SystemUnlockNtf>().Single().SystemTypes);
            // Exp beyond level 6 opens nothing further and sends no unlock notice.
            Assert.Empty(PlayerRun.Gm(stream, "AddExp 300").OfType<SystemUnlockNtf>());
            Assert.False(SystemUnlockTools.GetSystemState(role.Attr("SystemState"), ESystemType.Achievement));
            // The warn flag stays set on the role for a system opened by exp.
            Assert.True(role.SystemWarns[ESystemType.Guild]);
        });
    }
}
