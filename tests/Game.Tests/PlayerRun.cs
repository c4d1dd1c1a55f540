using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using GameServerStandIn;

/// <summary>
/// Runs the game as a user does: the server stand-in on a loopback port with the repository's seed, the Player (a
/// process) fed commands; returns what the Player printed.
/// </summary>
public static class PlayerRun
{
    public const string ToLoginForm = "wait 5\nclick UserAgreementPanel/Sure\nwait 0.5\nclick Template_NoticeTips/Close\nwait 1.5\nclick ThirdLogin/Start\nwait 0.5\n";

    /// <summary>The commands that log in with a seed account and wait for the Hall.</summary>
    public static string LoginAs(string account, string password)
    {
        return ToLoginForm + "type Login/Account " + account + "\ntype Login/Password " + password + "\nclick Login/LoginBtn\nwait 6\n";
    }

    /// <summary>
    /// Several sessions run one after another against the same server and data folder (the Player restarted); their
    /// outputs are joined by a "--- restart" line.
    /// </summary>
    public static string Run(params string[] sessions)
    {
        return Run(null, sessions);
    }

    /// <summary>
    /// How the Player built beside this test (in the same configuration) starts, at the tests' speed, with the data
    /// folder whose config/Server.ini this writes for the server's port.
    /// </summary>
    public static ProcessStartInfo PlayerStart(string data, int port)
    {
        string root = TestProject.RepoRoot;
        Directory.CreateDirectory(Path.Combine(data, "config"));
        File.WriteAllText(Path.Combine(data, "config", "Server.ini"), "[Server]\nIP=127.0.0.1\nPort=" + port + "\n");
        string config = Path.GetFileName(Path.GetDirectoryName(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar)));
        string player = Path.Combine(root, "Player", "bin", config, "net10.0", "Player.dll");
        ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + player + "\" --quiet --speed 3 --root \"" + root + "\" --data \"" + data + "\"");
        info.RedirectStandardInput = true;
        info.RedirectStandardOutput = true;
        info.UseShellExecute = false;
        return info;
    }

    /// <summary>
    /// As Run; a session's line "#pause" holds the rest of its commands until the Player has printed the screens asked
    /// for before it, then atPause acts on the server (a test's own call) and the rest follows.
    /// </summary>
    public static string Run(Action<GameServer> atPause, params string[] sessions)
    {
        string root = TestProject.RepoRoot;
        string data = Path.Combine(Path.GetTempPath(), "StartTests-" + Guid.NewGuid().ToString("N"));
        GameServer server = GameServer.Run(0, Path.Combine(root, "stubs", "GameServer", "seed.json"));
        try
        {
            ProcessStartInfo info = PlayerStart(data, server.Port);
            string all = "";
            foreach (string commands in sessions)
            {
                using (Process p = Process.Start(info))
                {
                    int pause = atPause != null ? commands.IndexOf("#pause\n") : -1;
                    string held = "";
                    if (pause >= 0)
                    {
                        p.StandardInput.Write(commands.Substring(0, pause));
                        p.StandardInput.Flush();
                        int screens = commands.Substring(0, pause).Split('\n').Count(l => l.Trim() == "show");
                        System.Threading.Tasks.Task<string> shown = System.Threading.Tasks.Task.Run(() =>
                        {
                            string text = "", line;
                            while (screens > 0 && (line = p.StandardOutput.ReadLine()) != null)
                            {
                                text += line + "\n";
                                screens -= line == "---" ? 1 : 0;
                            }
                            return text;
                        });
                        if (!shown.Wait(60000))
                        {
                            p.Kill(true);
                            throw new TimeoutException("the Player did not reach the pause");
                        }
                        held = shown.Result;
                        atPause(server);
                    }
                    p.StandardInput.Write(pause >= 0 ? commands.Substring(pause) : commands);
                    p.StandardInput.Close();
                    System.Threading.Tasks.Task<string> output = p.StandardOutput.ReadToEndAsync();
                    if (!output.Wait(120000))
                    {
                        p.Kill(true);
                        throw new TimeoutException("the Player did not quit");
                    }
                    all += (all.Length > 0 ? "--- restart\n" : "") + held + output.Result;
                }
            }
            return all;
        }
        finally
        {
            server.Stop();
            Directory.Delete(data, true);
        }
    }


    /// <summary>
    /// The server stand-in with the repository's seed and one client logged in with the account; act gets the server,
    /// the account's role and the client's stream.
    /// </summary>
    public static void LoggedIn(string account, string password, Action<GameServer, Role, System.Net.Sockets.NetworkStream> act)
    {
        GameServer server = GameServer.Run(0, Path.Combine(TestProject.RepoRoot, "stubs", "GameServer", "seed.json"));
        try
        {
            using (System.Net.Sockets.TcpClient client = new System.Net.Sockets.TcpClient("127.0.0.1", server.Port))
            {
                System.Net.Sockets.NetworkStream stream = client.GetStream();
                Ask<Protocols.UserLoginRsp>(stream, new Protocols.UserLoginReq { account = account, password = password });
                act(server, server.World.FindAccount(account).Role, stream);
            }
        }
        finally
        {
            server.Stop();
        }
    }

    /// <summary>Sends the GM command and reads up to its answer: what the server sent for it.</summary>
    public static System.Collections.Generic.List<Protocols.ProtoBody> Gm(System.Net.Sockets.NetworkStream stream, string cmd)
    {
        new Protocols.Protocol(new Protocols.GmCommandReq { cmd = cmd }).Write(stream);
        System.Collections.Generic.List<Protocols.ProtoBody> got = new System.Collections.Generic.List<Protocols.ProtoBody>();
        do
        {
            got.Add(Protocols.Protocol.Read(stream).GetBody());
        }
        while (!(got[got.Count - 1] is Protocols.GmCommandRsp));
        return got;
    }

    /// <summary>Sends the request (if any) and reads up to the server's answer of type T, past the notices before it.</summary>
    public static T Ask<T>(System.Net.Sockets.NetworkStream stream, Protocols.ProtoBody request) where T : Protocols.ProtoBody
    {
        if (request != null)
        {
            new Protocols.Protocol(request).Write(stream);
        }
        while (true)
        {
            Protocols.ProtoBody body = Protocols.Protocol.Read(stream).GetBody();
            if (body is T)
            {
                return (T)body;
            }
        }
    }
}
