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
}
