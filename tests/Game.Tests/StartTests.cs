using System;
using System.Diagnostics;
using System.IO;
using GameServerStandIn;
using Xunit;

/// <summary>
/// The start as a user runs it: the server stand-in on a loopback port, the Player (a process) fed commands.
/// </summary>
public class StartTests
{
    const string ToLoginForm = "wait 5\nclick UserAgreementPanel/Sure\nwait 0.5\nclick Template_NoticeTips/Close\nwait 1.5\nclick ThirdLogin/Start\nwait 0.5\n";

    [Fact]
    public void LoginWithTheSeedAccountShowsTheRoleInTheHall()
    {
        string output = RunPlayer(ToLoginForm + "type Login/Account alice\ntype Login/Password alice123\nclick Login/LoginBtn\nwait 6\nshow\nquit\n");
        Assert.Contains("Hall/UI/PlayerInfo/PanelPlayerInfo/Name: label \"Alice\"", output);
        Assert.Contains("Hall/UI/PlayerInfo/PanelPlayerInfo/Gold: label \"8800\"", output);
    }

    [Fact]
    public void WrongPasswordShowsTheLoginError()
    {
        string output = RunPlayer(ToLoginForm + "type Login/Account alice\ntype Login/Password wrong\nclick Login/LoginBtn\nwait 1.5\nshow\nquit\n");
        Assert.Contains("Template_Tips/Content: label \"Login failed: wrong password\"", output);
        Assert.DoesNotContain("Hall/", output);
    }

    static string RunPlayer(string commands)
    {
        string root = TestProject.RepoRoot;
        string data = Path.Combine(Path.GetTempPath(), "StartTests-" + Guid.NewGuid().ToString("N"));
        GameServer server = GameServer.Run(0, Path.Combine(root, "stubs", "GameServer", "seed.json"));
        try
        {
            Directory.CreateDirectory(Path.Combine(data, "config"));
            File.WriteAllText(Path.Combine(data, "config", "Server.ini"), "[Server]\nIP=127.0.0.1\nPort=" + server.Port + "\n");
            // The Player built beside this test, in the same configuration.
            string config = Path.GetFileName(Path.GetDirectoryName(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar)));
            string player = Path.Combine(root, "Player", "bin", config, "net10.0", "Player.dll");
            ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + player + "\" --quiet --root \"" + root + "\" --data \"" + data + "\"");
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            info.UseShellExecute = false;
            using (Process p = Process.Start(info))
            {
                p.StandardInput.Write(commands);
                p.StandardInput.Close();
                System.Threading.Tasks.Task<string> output = p.StandardOutput.ReadToEndAsync();
                if (!output.Wait(60000))
                {
                    p.Kill(true);
                    throw new TimeoutException("the Player did not quit");
                }
                return output.Result;
            }
        }
        finally
        {
            server.Stop();
            Directory.Delete(data, true);
        }
    }
}
