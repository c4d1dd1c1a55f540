using Xunit;

/// <summary>
/// The start as a user runs it: the server stand-in on a loopback port, the Player (a process) fed commands.
/// </summary>
public class StartTests
{
    [Fact]
    public void LoginWithTheSeedAccountShowsTheRoleInTheHall()
    {
        string output = PlayerRun.Run(PlayerRun.ToLoginForm + "type Login/Account alice\ntype Login/Password alice123\nclick Login/LoginBtn\nwait 6\nshow\nquit\n");
        Assert.Contains("Hall/UI/PlayerInfo/PanelPlayerInfo/Name: label \"Alice\"", output);
        Assert.Contains("Hall/UI/PlayerInfo/PanelPlayerInfo/Gold: label \"8800\"", output);
    }

    [Fact]
    public void WrongPasswordShowsTheLoginError()
    {
        string output = PlayerRun.Run(PlayerRun.ToLoginForm + "type Login/Account alice\ntype Login/Password wrong\nclick Login/LoginBtn\nwait 1.5\nshow\nquit\n");
        Assert.Contains("Template_Tips/Content: label \"Login failed: wrong password\"", output);
        Assert.DoesNotContain("Hall/", output);
    }

    [Fact]
    public void ARememberedAccountLogsInAfterARestartWithItsSeedStateSensible()
    {
        string[] runs = PlayerRun.Run(PlayerRun.ToLoginForm + "click Login/Record\ntype Login/Account kate\ntype Login/Password kate123\nclick Login/LoginBtn\nwait 6\n"
                + "click Hall/UI/Scenario\nwait 3\nshow\nquit\n",
            PlayerRun.ToLoginForm + "show\nclick Login/LoginBtn\nwait 6\nclick PanelPlayerInfo/Avatar\nwait 1\nshow\nquit\n").Split("--- restart");
        // Kate's pass of 1-1 shows on her map, with 1-2 open.
        Assert.Contains("Map/MapView/Levels/LevelItem_0/State: sprite passed", runs[0]);
        Assert.Contains("Map/MapView/Levels/LevelItem_1/State: sprite unlocked", runs[0]);
        Assert.Contains("Login/Account: input \"kate\"", runs[1]);
        Assert.Contains("Login/Password: input \"kate123\"", runs[1]);
        // Level 10 with the experience it needs: none yet toward level 11.
        Assert.Contains("UI_UserInfoPanel/Panel/Name: label \"Kate\"", runs[1]);
        Assert.Contains("UI_UserInfoPanel/Panel/Exp/Label: label \"0/30\"", runs[1]);
    }
}
