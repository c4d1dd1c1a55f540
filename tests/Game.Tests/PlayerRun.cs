using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using GameServerStandIn;
using Protocols;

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
        string data = Path.Combine(Path.GetTempPath(), "StartTests-" + Guid.NewGuid().ToString("N"));
        string all = "";
        Serve(null, 0, (server, none) =>
        {
            ProcessStartInfo info = PlayerStart(data, server.Port);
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
        }, () => Directory.Delete(data, true));
        return all;
    }


    /// <summary>
    /// The server stand-in on a loopback port with a seed (the repository's when seedJson is null, else that text) and
    /// that many clients connected to it; act gets the server and the clients' streams. After it all is stopped, and
    /// then cleanUp (if any) runs.
    /// </summary>
    public static void Serve(string seedJson, int clients, Action<GameServer, NetworkStream[]> act, Action cleanUp = null)
    {
        string seed = seedJson == null ? Path.Combine(TestProject.RepoRoot, "stubs", "GameServer", "seed.json")
            : Path.Combine(Path.GetTempPath(), "seed-" + Guid.NewGuid().ToString("N") + ".json");
        if (seedJson != null)
        {
            File.WriteAllText(seed, seedJson);
        }
        GameServer server = GameServer.Run(0, seed);
        List<TcpClient> connections = new List<TcpClient>();
        try
        {
            while (connections.Count < clients)
            {
                connections.Add(new TcpClient("127.0.0.1", server.Port));
            }
            act(server, connections.Select(c => c.GetStream()).ToArray());
        }
        finally
        {
            connections.ForEach(c => c.Dispose());
            server.Stop();
            if (seedJson != null)
            {
                File.Delete(seed);
            }
            if (cleanUp != null)
            {
                cleanUp();
            }
        }
    }

    /// <summary>
    /// The server stand-in with the repository's seed and one client logged in with the account; act gets the server,
    /// the account's role and the client's stream.
    /// </summary>
    public static void LoggedIn(string account, string password, Action<GameServer, Role, NetworkStream> act)
    {
        Serve(null, 1, (server, streams) =>
        {
            Ask<UserLoginRsp>(streams[0], new UserLoginReq { account = account, password = password });
            act(server, server.World.FindAccount(account).Role, streams[0]);
        });
    }

    /// <summary>Sends the GM command and reads up to its answer: what the server sent for it.</summary>
    public static List<ProtoBody> Gm(NetworkStream stream, string cmd)
    {
        List<ProtoBody> got = new List<ProtoBody>();
        Ask<GmCommandRsp>(stream, new GmCommandReq { cmd = cmd }, got);
        return got;
    }

    /// <summary>
    /// Sends the request (if any) and reads up to the server's answer of type T, past the notices before it; what it
    /// reads, the answer too, is added to seen (if given).
    /// </summary>
    public static T Ask<T>(NetworkStream stream, ProtoBody request, List<ProtoBody> seen = null) where T : ProtoBody
    {
        if (request != null)
        {
            new Protocol(request).Write(stream);
        }
        while (true)
        {
            ProtoBody body = Protocol.Read(stream).GetBody();
            if (seen != null)
            {
                seen.Add(body);
            }
            if (body is T)
            {
                return (T)body;
            }
        }
    }
}
