using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using GameServerStandIn;
using Xunit;

/// <summary>
/// The boyfriend module as a user takes it from the Hall (seed role alice: Leon and Ethan unlocked, 8800 gold, 320
/// diamonds, 3 roses and 2 chocolates, 3 dates left): the hub, his work, gifts, the dating map and its two mini-games.
/// </summary>
public class BoyfriendTests
{
    const string Leon = "click Hall/UI/BoyFriend\nwait 3\nclick _BoyFriend_1\nwait 1\n";
    const string Chess = "ChessGame(Clone)/Game/";

    static string[] Screens(string output)
    {
        return output.Split(new[] { "--- screen" }, StringSplitOptions.None);
    }

    [Fact]
    public void HubShowsHisFavourStageAndLoveNoteAndBackGoesToTheHall()
    {
        string[] s = Screens(PlayerRun.Run(PlayerRun.LoginAs("alice", "alice123") + "click Hall/UI/BoyFriend\nwait 3\nshow\nclick _BoyFriend_1\nwait 1\nshow\n"
            + "click Show/Buttons/Note\nwait 0.5\nshow\nclick LoveNote/Tabs/Ability\nwait 0.3\nshow\nclick LoveNote/Back\nwait 0.3\nclick Show/Buttons/Back\n"
            + "wait 0.3\nclick _BoyFriend_2\nwait 1\nshow\nclick Show/Buttons/Back\nwait 0.3\nclick Select/Back\nwait 3\nshow\nquit\n"));
        Assert.Contains("_BoyFriend_1: button", s[1]);
        Assert.Contains("_BoyFriend_2: button", s[1]);
        Assert.Contains("BoyFriend/Show/Info/Name: label \"Leon\"", s[2]);
        // 150 favour: level 2 (from 100 of 300), stage Acquaintance.
        Assert.Contains("BoyFriend/Show/Info/Level: label \"LV2\"", s[2]);
        Assert.Contains("BoyFriend/Show/Info/Favor: slider 0.25", s[2]);
        Assert.Contains("BoyFriend/Show/Info/Stage: sprite favor_stage_1", s[2]);
        Assert.Contains("BoyFriend/Show/Greeting: label \"Fresh from the oven, just for you.\"", s[2]);
        // The archive: his country, the birthday he told, the rest unknown.
        Assert.Contains("Archive/Grid/Archive_0/Value: label \"France\"", s[3]);
        Assert.Contains("Archive/Grid/Archive_1/Value: label \"June 3\"", s[3]);
        Assert.Contains("Archive/Grid/Archive_2/Value: label \"Unknown\"", s[3]);
        Assert.Contains("Ability/Grid/Ability_1/Range: label \"Favour level 3-4\"", s[4]);
        Assert.Contains("Ability/Grid/Ability_1/Content: label \"Bakes a cake with your name on it.\"", s[4]);
        Assert.Contains("BoyFriend/Show/Info/Name: label \"Ethan\"", s[5]);
        Assert.Contains("BoyFriend/Show/Info/Level: label \"LV1\"", s[5]);
        Assert.Contains("Hall/UI/BoyFriend: button", s[6]);
    }

    [Fact]
    public void WorkTakesGoldPaysItsIncomeWhenTheServerTimeIsUpAndHurryingTakesDiamonds()
    {
        string[] s = Screens(PlayerRun.Run(PlayerRun.LoginAs("alice", "alice123") + Leon + "click Show/Buttons/Work\nwait 0.5\nclick Work/Idle/Goods\nwait 0.3\n"
            + "click Work/Idle/Ensure\nwait 1\nshow\nwait 8\nshow\nclick Work/Incoming/Sure\nwait 1\nshow\nclick AwardItem/Popup\nwait 0.5\n"
            + "click Work/Back\nwait 0.3\nclick Show/Buttons/Back\nwait 0.3\nclick _BoyFriend_2\nwait 1\nclick Show/Buttons/Work\nwait 0.5\n"
            + "click Work/Idle/Jewelry\nwait 0.3\nclick Work/Idle/Ensure\nwait 1\nclick Work/Busy/Quicken\nwait 1\nshow\nquit\n"));
        Assert.Contains("PlayerInfoUI/Gold: label \"8000\"", s[1]);
        Assert.Matches("Work/Busy/Countdown: label \"00:00:0[5-7]\"", s[1]);
        Assert.DoesNotContain("Work/Incoming", s[1]);
        Assert.Contains("Work/Incoming/Grid/Award_0/Name: label \"Rose Bouquet\"", s[2]);
        Assert.Contains("Work/Incoming/Grid/Award_0/Count: label \"2\"", s[2]);
        Assert.Contains("AwardItem/Popup/Name: label \"Rose Bouquet\"", s[3]);
        Assert.Contains("AwardItem/Popup/Count: label \"x 2\"", s[3]);
        // Ethan's work is hurried: 5 diamonds, his income at once.
        Assert.Contains("PlayerInfoUI/Gold: label \"7200\"", s[4]);
        Assert.Contains("PlayerInfoUI/Diamond: label \"315\"", s[4]);
        Assert.Contains("Work/Incoming/Grid/Award_0/Name: label \"Music Box\"", s[4]);
    }

    [Fact]
    public void GiftsLeaveTheBagRaiseFavourNoteWhatHeLovesAndMoreGiftsCostDiamonds()
    {
        const string give = "wait 0.5\nclick Gift/Confirm/Sure\nwait 1\nclick Scenario(Clone)/Next\nwait 1.2\n";
        string[] s = Screens(PlayerRun.Run(PlayerRun.LoginAs("alice", "alice123") + Leon + "click Show/Buttons/Gift\nwait 0.5\nshow\n"
            + "click Gift/Select/Grid/Item_1\nwait 0.5\nclick Gift/Confirm/Plus\n" + give + "show\nwait 2\nclick Gift/Block\nwait 0.5\nshow\n"
            + "click Gift/Select/Back\nwait 0.3\nshow\nclick Show/Buttons/Note\nwait 0.3\nclick LoveNote/Tabs/Gift\nwait 0.3\nshow\n"
            + "click LoveNote/Back\nwait 0.3\nclick Show/Buttons/Gift\nwait 0.5\nclick Gift/Select/Grid/Item_0\n" + give + "show\nwait 2\nclick Gift/Block\n"
            + "wait 0.5\nclick Gift/Select/Grid/Item_0\nwait 0.5\nclick Gift/Confirm/Sure\nwait 0.5\nshow\nclick Template_Tips/OK\n"
            + "wait 0.5\nclick Gift/Select/Grid/Item_0\nwait 0.5\nclick Gift/Confirm/BuyTimes\nwait 0.5\nclick Template_Tips/Yes\nwait 1\nshow\n"
            + "click Gift/Confirm/Cancel\nwait 0.5\nclick Gift/Select/Mall\nwait 4\nshow\nquit\n"));
        Assert.Contains("Gift/Select/Grid/Item_1/Name: label \"Chocolate Box\"", s[1]);
        Assert.Contains("Gift/Select/Grid/Item_1/Count: label \"2\"", s[1]);
        Assert.Contains("Gift/Select/Grid/Item_0/Favor: label \"Favour +20\"", s[1]);
        // Two chocolates, the gift he loves: his happy answer and +60 favour.
        Assert.Contains("Dialog/Content: label \"For me? This is exactly what I wanted!", s[2]);
        Assert.Contains("BoyFriend/FavorTips/Plus: sprite favor_plus", s[2]);
        Assert.Contains("FavorTips/Grid/Digit(Clone): sprite favor_num_6", s[2]);
        Assert.DoesNotContain("Chocolate Box", s[3]);
        Assert.Contains("Gift/Select/Grid/Item_0/Count: label \"3\"", s[3]);
        Assert.Contains("BoyFriend/Show/Info/Favor: slider 0.55", s[4]);
        Assert.Contains("LoveNote/Gifts/Slot0/Note(Clone)/Name: label \"Chocolate Box\"", s[5]);
        Assert.Contains("LoveNote/Gifts/Slot0/Note(Clone)/New: sprite note_new", s[5]);
        Assert.Contains("Dialog/Content: label \"Thank you, that's sweet of you.", s[6]);
        // No gift left for today: the tip; one more bought for 10 diamonds.
        Assert.Contains("Template_Tips/Content: label \"No gifts left to give today.\"", s[7]);
        Assert.Contains("PlayerInfoUI/Diamond: label \"310\"", s[8]);
        Assert.Contains("Gift/Confirm/Times: label \"1\"", s[8]);
        Assert.Contains("Mall/UI/Types/Grid/Gift/Selected: sprite tab_selected", s[9]);
        Assert.Contains("Mall/UI/Items/Grid/Music Box/Token/Price: label \"30\"", s[9]);
    }

    [Fact]
    public void CardGameWonOpensHisDate()
    {
        using (Session game = new Session())
        {
            game.Show(PlayerRun.LoginAs("alice", "alice123") + Leon + "click Show/Buttons/Date\nwait 0.5\nclick DateMap/Map/Grid/Area_1\nwait 0.5\nclick Template_Tips/Yes\nwait 1\n");
            string won = PlayCards(game, true);
            string a = game.Show("click Template_Tips/OK\nwait 0.5\n");
            string b = game.Show("wait 2\n");
            string c = game.Show("click AwardItem/Popup\nwait 1.5\n");
            string d = game.Show("click Scenario(Clone)/Next\nwait 1.5\n");
            string e = game.Show("wait 2\n");
            File.WriteAllText("/tmp/bf/chess.txt", string.Join("\n=====\n", won, a, b, c, d, e));
        }
    }

    /// <summary>
    /// The card game played by its rules: each level's pairs found by turning cards over and remembering their faces,
    /// through the last level (a win), or only the first level and then the time runs out (a loss).
    /// </summary>
    static string PlayCards(Session game, bool win)
    {
        string screen = game.Show("click ChessGame(Clone)/Intro/Start\nwait 1\n");
        for (int level = 0; level < (win ? 4 : 1); level++)
        {
            Dictionary<int, string> faces = new Dictionary<int, string>();
            HashSet<int> matched = new HashSet<int>();
            int cards = Regex.Matches(screen, Regex.Escape(Chess) + @"Grid/Card_\d+: ").Count;
            while (matched.Count < cards)
            {
                int a = Enumerable.Range(0, cards).First(i => !matched.Contains(i) && (!faces.ContainsKey(i) || faces.Count(f => f.Value == faces[i] && !matched.Contains(f.Key)) > 1));
                screen = game.Show("click " + Chess + "Grid/Card_" + a + "\nwait 0.2\n");
                faces[a] = Face(screen, a);
                int b = faces.Where(f => f.Key != a && f.Value == faces[a] && !matched.Contains(f.Key)).Select(f => f.Key).DefaultIfEmpty(-1).First();
                if (b < 0)
                {
                    b = Enumerable.Range(0, cards).First(i => i != a && !matched.Contains(i) && !faces.ContainsKey(i));
                }
                screen = game.Show("click " + Chess + "Grid/Card_" + b + "\nwait 0.2\n");
                faces[b] = Face(screen, b);
                if (faces[a] == faces[b])
                {
                    matched.Add(a);
                    matched.Add(b);
                }
                screen = game.Show("wait 0.4\n");
            }
            screen = game.Show("wait 0.5\n");
        }
        return screen;
    }

    static string Face(string screen, int card)
    {
        return Regex.Match(screen, Regex.Escape(Chess) + "Grid/Card_" + card + @": sprite (\S+),").Groups[1].Value;
    }

    /// <summary>
    /// The Player driven step by step (a game read from the screen) against the server stand-in with the seed.
    /// </summary>
    sealed class Session : IDisposable
    {
        readonly GameServer m_Server;
        readonly Process m_Player;
        readonly string m_Data = Path.Combine(Path.GetTempPath(), "BoyfriendTests-" + Guid.NewGuid().ToString("N"));

        public Session()
        {
            string root = TestProject.RepoRoot;
            m_Server = GameServer.Run(0, Path.Combine(root, "stubs", "GameServer", "seed.json"));
            Directory.CreateDirectory(Path.Combine(m_Data, "config"));
            File.WriteAllText(Path.Combine(m_Data, "config", "Server.ini"), "[Server]\nIP=127.0.0.1\nPort=" + m_Server.Port + "\n");
            string config = Path.GetFileName(Path.GetDirectoryName(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar)));
            string player = Path.Combine(root, "Player", "bin", config, "net10.0", "Player.dll");
            ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + player + "\" --quiet --root \"" + root + "\" --data \"" + m_Data + "\"");
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            info.UseShellExecute = false;
            m_Player = Process.Start(info);
        }

        /// <summary>Runs the commands, then shows: what the Player printed up to the end of that screen.</summary>
        public string Show(string commands)
        {
            m_Player.StandardInput.Write(commands + "show\n");
            m_Player.StandardInput.Flush();
            Task<string> read = Task.Run(() =>
            {
                string text = "", line;
                while ((line = m_Player.StandardOutput.ReadLine()) != null && line != "---")
                {
                    text += line + "\n";
                }
                return text;
            });
            if (!read.Wait(60000))
            {
                throw new TimeoutException("no screen after " + commands);
            }
            return read.Result;
        }

        public void Dispose()
        {
            try
            {
                m_Player.StandardInput.Write("quit\n");
                m_Player.StandardInput.Close();
                if (!m_Player.WaitForExit(10000))
                {
                    m_Player.Kill(true);
                }
            }
            finally
            {
                m_Server.Stop();
                Directory.Delete(m_Data, true);
            }
        }
    }
}
