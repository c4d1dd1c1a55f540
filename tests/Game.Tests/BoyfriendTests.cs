/*
 * Drives the built Player through scripted input against a seeded server and checks what its
 * printed screens show for the boyfriend hub, his work, gifts, the dating map and its card and
 * eyesight mini-games. One further test asks the server directly. Most tests send a whole command
 * script to PlayerRun.Run and cut its output into screens. The mini-game tests use Session
 * instead: it keeps the Player running and returns one screen per call, so the next clicks can
 * depend on what was shown. PlayCards and PlayEyesight read card faces and item icons off those
 * screens and choose their clicks from them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Protocols;
using Xunit;
using static Protocols.Error;

/// <summary>
/// The boyfriend module as a user takes it from the Hall (seed role alice: Leon and Ethan unlocked, 8800 gold, 320
/// diamonds, 3 roses and 2 chocolates, 3 dates left): the hub, his work, gifts, the dating map and its two mini-games.
/// </summary>
public class BoyfriendTests
{
    /// <summary>
    /// Script fragment that opens the boyfriend hub from the Hall and picks the first boyfriend;
    /// tests append it right after logging in.
    /// </summary>
    const string Leon = "click Hall/UI/BoyFriend\nwait 3\nclick _BoyFriend_1\nwait 1\n";
    /// <summary>
    /// Path prefix of the card game's board, shared by PlayCards, Face and the timer regex.
    /// </summary>
    const string Chess = "ChessGame(Clone)/Game/";

    /// <summary>
    /// Splitting on the screen marker leaves index 0 to the output before the first screen, so s[1]
    /// is the first show in the script.
    /// </summary>
    static string[] Screens(string output)
    {
        return output.Split(new[] { "--- screen" }, StringSplitOptions.None);
    }

    [Fact]
    public void HubShowsHisFavourStageAndLoveNoteAndBackGoesToTheHall()
    {
        // Six shows, read below as s[1] to s[6]: the hub list, the first boyfriend, his love note,
        // its ability tab, the second boyfriend and the Hall after backing out.
        string[] s = Screens(PlayerRun.Run(PlayerRun.LoginAs("alice", "alice123") + "click Hall/UI/BoyFriend\nwait 3\nshow\nclick _BoyFriend_1\nwait 1\nshow\n"
            + "click Show/Buttons/Note\nwait 0.5\nshow\nclick LoveNote/Tabs/Ability\nwait 0.3\nshow\nclick LoveNote/Back\nwait 0.3\nclick Show/Buttons/Back\n"
            + "wait 0.3\nclick _BoyFriend_2\nwait 1\nshow\nclick Show/Buttons/Back\nwait 0.3\nclick Select/Back\nwait 3\nshow\nquit\n"));
        Assert.Contains("_BoyFriend_1: button", s[1]);
        Assert.Contains("_BoyFriend_2: button", s[1]);
        Assert.Contains("BoyFriend/Show/Info/Name: label \"Leon\"", s[2]);
        // 150 favour: level 2 (from 100 of 300), stage Acquaintance.
        Assert.Contains("BoyFriend/Show/Info/Level: label \"LV2\"", s[2]);
        // The slider is the share of the level's span: (150 - 100) / (300 - 100) = 0.25.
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
        // The work takes 8 s of the server's clock: 27 s of game time (9 s) at the tests' --speed 3.
        string[] s = Screens(PlayerRun.Run(PlayerRun.LoginAs("alice", "alice123") + Leon + "click Show/Buttons/Work\nwait 0.5\nclick Work/Idle/Goods\nwait 0.3\n"
            + "click Work/Idle/Ensure\nwait 1\nshow\nwait 27\nshow\nclick Work/Incoming/Sure\nwait 1\nshow\nclick AwardItem/Popup\nwait 0.5\n"
            + "click Work/Back\nwait 0.3\nclick Show/Buttons/Back\nwait 0.3\nclick _BoyFriend_2\nwait 1\nclick Show/Buttons/Work\nwait 0.5\n"
            + "click Work/Idle/Jewelry\nwait 0.3\nclick Work/Idle/Ensure\nwait 1\nclick Work/Busy/Quicken\nwait 1\nshow\nquit\n"));
        // Starting the goods work took 800 of the seed's 8800 gold. The countdown regex allows 5
        // to 7 of the 8 seconds, so the time the script itself takes cannot fail the test.
        Assert.Contains("PlayerInfoUI/Gold: label \"8000\"", s[1]);
        Assert.Matches("Work/Busy/Countdown: label \"00:00:0[5-7]\"", s[1]);
        // No income panel while the work is running.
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
        // One gift round: confirm, let the scenario open, then step past its dialog; the show
        // after it reads his answer and the favour digits.
        const string give = "wait 0.5\nclick Gift/Confirm/Sure\nwait 1\nclick Scenario(Clone)/Next\nwait 1.2\n";
        // Screens in order: the bag, after two chocolates, the bag again, after a rose, the hub,
        // the love note's gift tab, the out-of-gifts tip, after buying one more, and the mall.
        string[] s = Screens(PlayerRun.Run(PlayerRun.LoginAs("alice", "alice123") + Leon + "click Show/Buttons/Gift\nwait 0.5\nshow\n"
            + "click Gift/Select/Grid/Item_1\nwait 0.5\nclick Gift/Confirm/Plus\n" + give + "show\nwait 2\nclick Gift/Block\nwait 0.5\nshow\n"
            + "click Gift/Select/Grid/Item_0\n" + give + "show\nwait 2\nclick Gift/Block\nwait 0.5\n"
            + "click Gift/Select/Back\nwait 0.3\nshow\nclick Show/Buttons/Note\nwait 0.3\nclick LoveNote/Tabs/Gift\nwait 0.3\nshow\n"
            + "click LoveNote/Back\nwait 0.3\nclick Show/Buttons/Gift\nwait 0.5\nclick Gift/Select/Grid/Item_0\nwait 0.5\nclick Gift/Confirm/Sure\nwait 0.5\nshow\nclick Template_Tips/OK\n"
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
        // The chocolate slot is gone once both were given, so the three roses now sit in Item_0.
        Assert.Contains("Gift/Select/Grid/Item_0/Count: label \"3\"", s[3]);
        // A rose straight after, a gift he doesn't note: its own story and +20.
        Assert.Contains("Dialog/Content: label \"Thank you, that's sweet of you.", s[4]);
        // Checked over every screen, not only the rose's.
        Assert.DoesNotContain("couldn't be started", string.Concat(s));
        Assert.Contains("FavorTips/Grid/Digit(Clone): sprite favor_num_2", s[4]);
        // 150 + 60 + 20 = 230 favour, and (230 - 100) / 200 = 0.65 of level 2.
        Assert.Contains("BoyFriend/Show/Info/Favor: slider 0.65", s[5]);
        Assert.Contains("LoveNote/Gifts/Slot0/Note(Clone)/Name: label \"Chocolate Box\"", s[6]);
        Assert.Contains("LoveNote/Gifts/Slot0/Note(Clone)/New: sprite note_new", s[6]);
        // No gift left for today: the tip; one more bought for 10 diamonds.
        Assert.Contains("Template_Tips/Content: label \"No gifts left to give today.\"", s[7]);
        // 320 - 10 diamonds for the extra gift.
        Assert.Contains("PlayerInfoUI/Diamond: label \"310\"", s[8]);
        Assert.Contains("Gift/Confirm/Times: label \"1\"", s[8]);
        // The mall button opens the mall on its gift tab.
        Assert.Contains("Mall/UI/Types/Grid/Gift/Selected: sprite tab_selected", s[9]);
        Assert.Contains("Mall/UI/Items/Grid/Music Box/Token/Price: label \"30\"", s[9]);
    }

    [Fact]
    public void CardGameWonByItsRulesOpensHisDatePaidOnceLostItGivesFavourOnlyAndDatesAreBought()
    {
        Session.Play(game =>
        {
            // The map before any date: three dates left, the cinema at 0% and the second area
            // locked.
            string map = game.Show(PlayerRun.LoginAs("alice", "alice123") + Leon + "click Show/Buttons/Date\nwait 0.5\n");
            Assert.Contains("DateMap/Map/Times: label \"3\"", map);
            Assert.Contains("DateMap/Map/Grid/Area_1/Name: label \"Cinema\"", map);
            Assert.Contains("DateMap/Map/Grid/Area_1/Progress: label \"0%\"", map);
            Assert.Contains("DateMap/Map/Grid/Area_2/Locked: sprite date_locked", map);
            // Entering the cinema area asks for a confirmation before the card game's intro
            // appears.
            game.Show("click DateMap/Map/Grid/Area_1\nwait 0.5\nclick Template_Tips/Yes\nwait 1\n");
            // All four boards cleared: 3 pairs x (5 + 10 + 15 + 20) = 150, grade S; its favour and rose, then his date.
            Assert.Contains("Template_Tips/Content: label \"S\"", PlayCards(game, true));
            string favour = game.Show("click Template_Tips/OK\nwait 0.5\n");
            Assert.Contains("FavorTips/Grid/Digit(Clone): sprite favor_num_3", favour);
            Assert.Contains("AwardItem/Popup/Name: label \"Rose Bouquet\"", game.Show("wait 2\n"));
            Assert.Contains("Dialog/Content: label \"I did not fall asleep.", game.Show("click AwardItem/Popup\nwait 3\n"));
            string reward = game.Show("click Scenario(Clone)/Next\nwait 3.5\n");
            // 320 plus the 10-diamond award gives 330.
            Assert.Contains("PlayerInfoUI/Diamond: label \"330\"", reward);
            Assert.Contains("AwardItem/Popup/Name: label \"10Diamonds\"", reward);
            Assert.Contains("AwardItem/Popup/Name: label \"Music Box\"", game.Show("click AwardItem/Popup\nwait 0.5\n"));
            map = game.Show("click AwardItem/Popup\nwait 0.5\nclick DateMap/Block\nwait 0.5\n");
            Assert.Contains("DateMap/Map/Times: label \"2\"", map);
            Assert.Contains("DateMap/Map/Grid/Area_1/Progress: label \"100%\"", map);
            // Buying a date back: 330 - 25 = 305 diamonds, and the times go from 2 to 3.
            map = game.Show("click DateMap/Map/BuyTimes\nwait 0.5\nclick Template_Tips/Yes\nwait 1\n");
            Assert.Contains("DateMap/Map/Times: label \"3\"", map);
            Assert.Contains("PlayerInfoUI/Diamond: label \"305\"", map);
            // Again: one board, then the time runs out: grade F, favour only.
            game.Show("click DateMap/Map/Grid/Area_1\nwait 0.5\nclick Template_Tips/Yes\nwait 1\n");
            // The lost run plays only the first board, reads the seconds left off the game's Time
            // label and waits two seconds past them, so the clock runs out.
            string left = Regex.Match(PlayCards(game, false), Regex.Escape(Chess) + "Time: label \"(\\d+)\"").Groups[1].Value;
            string lost = game.Show("wait " + (int.Parse(left) + 2) + "\n");
            Assert.Contains("Template_Tips/Content: label \"F\"", lost);
            Assert.Contains("FavorTips/Grid/Digit(Clone): sprite favor_num_5", game.Show("click Template_Tips/OK\nwait 0.5\n"));
            map = game.Show("wait 2.5\n");
            // A lost game brings no award and no date scenario, yet it still uses up a date.
            Assert.DoesNotContain("AwardItem/", map);
            Assert.DoesNotContain("Scenario(Clone)/Dialog", map);
            Assert.Contains("DateMap/Map/Times: label \"2\"", map);
            // The history: his cinema date, played now, and the mall's first one (seed) are unmasked; the second is not played.
            const string Dates = "BoyFriend/Scenarios/List/Grid/Scenario_";
            string history = game.Show("click DateMap/Map/History\nwait 0.5\nclick History/Grid/Area_1\nwait 0.5\n");
            Assert.Contains(Dates + "0/Name: label \"Movie night\"", history);
            Assert.DoesNotContain(Dates + "0/Mask", history);
            history = game.Show("click Scenarios/List/Back\nwait 0.5\nclick History/Grid/Area_0\nwait 0.5\n");
            Assert.Contains(Dates + "0/Name: label \"Window shopping\"", history);
            Assert.DoesNotContain(Dates + "0/Mask", history);
            Assert.Contains(Dates + "1/Mask: sprite date_not_yet", history);
        });
    }

    [Fact]
    public void EyesightGameWonOpensHisDateLostGivesFavourOnlyPassingCostsDiamondsAndTheRankShows()
    {
        Session.Play(game =>
        {
            // Area_0 is the mall's eyesight game; its intro offers a rank button before Start.
            game.Show(PlayerRun.LoginAs("alice", "alice123") + Leon + "click Show/Buttons/Date\nwait 0.5\nclick DateMap/Map/Grid/Area_0\nwait 0.5\nclick Template_Tips/Yes\nwait 1\n");
            string rank = game.Show("click EyesightGame(Clone)/Intro/Rank\nwait 1\n");
            Assert.Contains("DateMap/Rank/Area: label \"Shopping Mall\"", rank);
            Assert.Contains("DateMap/Rank/Grid/Rank_0/Name: label \"Dora\"", rank);
            Assert.Contains("DateMap/Rank/Grid/Rank_2/Name: label \"Alice\"", rank);
            // 1500 is the seed role's best in this area; the server test expects it to stay after
            // a lower score.
            Assert.Contains("DateMap/Rank/Grid/Rank_2/Score: label \"1500\"", rank);
            // Four right picks (10 each on level 1), then the clock runs out: 40 is grade A.
            game.Show("click DateMap/Rank/Close\nwait 0.3\n");
            PlayEyesight(game, 4, 0);
            // All three hints used up: the hint button goes, and comes back with the count in the next game.
            Assert.DoesNotContain("EyesightGame(Clone)/Game/Hint", game.Show(string.Concat(Enumerable.Repeat("click EyesightGame(Clone)/Game/Hint\nwait 0.1\n", 3))));
            // The 16 s wait lets the round's clock run out, which ends the game with its grade.
            Assert.Contains("Template_Tips/Content: label \"You got A!\"", game.Show("wait 16\n"));
            Assert.Contains("FavorTips/Grid/Digit(Clone): sprite favor_num_2", game.Show("click Template_Tips/OK\nwait 0.5\n"));
            string award = game.Show("wait 2\n");
            Assert.Contains("AwardItem/Popup/Name: label \"400Gold\"", award);
            // 8800 + 400 = 9200 gold.
            Assert.Contains("PlayerInfoUI/Gold: label \"9200\"", award);
            Assert.Contains("Dialog/Content: label \"The rain caught us both.", game.Show("click AwardItem/Popup\nwait 3\n"));
            Assert.Contains("AwardItem/Popup/Name: label \"300Gold\"", game.Show("click Scenario(Clone)/Next\nwait 3.5\n"));
            string map = game.Show("click AwardItem/Popup\nwait 0.5\nclick AwardItem/Popup\nwait 0.5\nclick DateMap/Block\nwait 0.5\n");
            Assert.Contains("DateMap/Map/Grid/Area_0/Progress: label \"100%\"", map);
            // Three wrong picks: no life left, score 0, grade F.
            game.Show("click DateMap/Map/Grid/Area_0\nwait 0.5\nclick Template_Tips/Yes\nwait 1\n");
            // Three wrong picks and none right: the lives run out, and the hint count is back to 3
            // in this new game.
            string lost = PlayEyesight(game, 0, 3);
            Assert.Contains("EyesightGame(Clone)/Game/Lives: label \"0\"", lost);
            Assert.Contains("EyesightGame(Clone)/Game/Hint/Count: label \"3\"", lost);
            Assert.Contains("Template_Tips/Content: label \"You got F!\"", lost);
            Assert.Contains("FavorTips/Grid/Digit(Clone): sprite favor_num_5", game.Show("click Template_Tips/OK\nwait 0.5\n"));
            Assert.DoesNotContain("AwardItem/", game.Show("wait 2.5\n"));
            // Paying to pass: 10 diamonds, grade S.
            game.Show("click DateMap/Map/Grid/Area_0\nwait 0.5\nclick Template_Tips/Yes\nwait 1\nclick EyesightGame(Clone)/Intro/Start\nwait 1\n");
            // Perfect asks for payment; Yes passes the game at once.
            string passed = game.Show("click EyesightGame(Clone)/Game/Perfect\nwait 0.5\nclick Template_Tips/Yes\nwait 1\n");
            Assert.Contains("Template_Tips/Content: label \"You got S!\"", passed);
            // 320 - 10 = 310, the only diamonds spent in this test.
            Assert.Contains("PlayerInfoUI/Diamond: label \"310\"", passed);
            map = game.Show("click Template_Tips/OK\nwait 2.5\nclick AwardItem/Popup\nwait 1\n");
            // The three dates went to the win, the loss and the paid pass.
            Assert.Contains("DateMap/Map/Times: label \"0\"", map);
            Assert.Contains("Template_Tips/Content: label \"No dates left today.\"", game.Show("click DateMap/Map/Grid/Area_0\nwait 0.5\n"));
        });
    }

    /// <summary>
    /// The card game played by its rules: each board's pairs found by turning cards over and remembering their faces,
    /// through the last board (a win), or only the first board (the time then runs out).
    /// </summary>
    static string PlayCards(Session game, bool win)
    {
        // Starting the game shows the first board, and its screen gives the card count.
        string screen = game.Show("click ChessGame(Clone)/Intro/Start\nwait 1\n");
        // Four boards for a win, one for the lost run, which then leaves the clock to run out.
        for (int level = 0; level < (win ? 4 : 1); level++)
        {
            // faces holds each card's face once it has been seen, and matched holds the cards
            // already paired; both are reset for each board.
            Dictionary<int, string> faces = new Dictionary<int, string>();
            HashSet<int> matched = new HashSet<int>();
            // One Card_n line per card on this board.
            int cards = Regex.Matches(screen, Regex.Escape(Chess) + @"Grid/Card_\d+: ").Count;
            // Empty for the first click of a board; afterwards a 0.4 s wait comes before each new
            // pair's first click.
            string settle = "";
            while (matched.Count < cards)
            {
                // A card not seen yet (or one whose pair is known), then its pair if known, else another unseen one.
                int a = Enumerable.Range(0, cards).First(i => !matched.Contains(i) && (!faces.ContainsKey(i) || faces.Count(f => f.Value == faces[i] && !matched.Contains(f.Key)) > 1));
                screen = game.Show(settle + "click " + Chess + "Grid/Card_" + a + "\nwait 0.2\n");
                // The face is read from the screen just after the click, while the card is turned
                // up.
                faces[a] = Face(screen, a);
                // An unmatched partner already seen, or -1 if there is none.
                int b = faces.Where(f => f.Key != a && f.Value == faces[a] && !matched.Contains(f.Key)).Select(f => f.Key).DefaultIfEmpty(-1).First();
                bool known = b >= 0;
                // Without a known partner, b is the first card never turned; the guess may miss,
                // and then it only records that card's face.
                b = known ? b : Enumerable.Range(0, cards).First(i => i != a && !matched.Contains(i) && !faces.ContainsKey(i));
                screen = game.Show("click " + Chess + "Grid/Card_" + b + "\nwait 0.2\n");
                // The last pair of the game ends it at once: the board is gone.
                faces[b] = known || !screen.Contains(Chess + "Grid/") ? faces[a] : Face(screen, b);
                // A miss leaves both faces recorded, so a later round can pair them.
                if (faces[a] == faces[b])
                {
                    matched.Add(a);
                    matched.Add(b);
                    // Only in the lost run, and only after its first pair.
                    if (!win && matched.Count == 2)
                    {
                        // A matched pair takes no more clicks: turning it up again adds nothing to the score bar.
                        string bar = Regex.Escape(Chess) + "Progress: progressbar .*";
                        // Reads the score bar once the pair has settled, before the repeat clicks.
                        string before = Regex.Match(game.Show("wait 0.4\n"), bar).Value;
                        screen = game.Show("click " + Chess + "Grid/Card_" + a + "\nwait 0.2\nclick " + Chess + "Grid/Card_" + b + "\nwait 0.6\n");
                        // The bar must have been on the screen for the comparison to mean
                        // anything.
                        Assert.NotEqual("", before);
                        Assert.Equal(before, Regex.Match(screen, bar).Value);
                    }
                }
                settle = "wait 0.4\n";
            }
            // Gives the next board time to appear, or the end of the game time to show.
            screen = game.Show("wait 0.8\n");
        }
        // After a win this is the result screen; after a loss, the board still running.
        return screen;
    }

    [Fact]
    public void ServerRefusesGiftsDatesAndResultsTheRoleCannotHaveAndTakesNothing()
    {
        // Talks to the server directly as the seed role and checks both the error codes and the
        // role's state after refused requests.
        PlayerRun.LoggedIn("alice", "alice123", (server, alice, stream) =>
        {
            BoyFriend leon = alice.Boyfriends[1];
            // The first three requests are refused and leave favour at 150; this one asks for
            // three of 130002 while the role holds two.
            Assert.Equal(ErrorID.Failed, PlayerRun.Ask<SendGiftRsp>(stream, new SendGiftReq { BoyfriendId = 1, GiftId = 130002, Count = 3 }).ErrCode);
            Assert.Equal(ErrorID.Failed, PlayerRun.Ask<SendGiftRsp>(stream, new SendGiftReq { BoyfriendId = 1, GiftId = 2001, Count = 1 }).ErrCode);
            Assert.Equal(ErrorID.Failed, PlayerRun.Ask<SendGiftRsp>(stream, new SendGiftReq { BoyfriendId = 3, GiftId = 130001, Count = 1 }).ErrCode);
            Assert.Equal(150, leon.FavorDegree);
            // Three of 130001 raise favour from 150 to 210, 20 each, and use up that gift; the
            // next gift is refused although two of 130002 remain.
            Assert.Equal(ErrorID.Success, PlayerRun.Ask<SendGiftRsp>(stream, new SendGiftReq { BoyfriendId = 1, GiftId = 130001, Count = 3 }).ErrCode);
            Assert.Equal(ErrorID.Failed, PlayerRun.Ask<SendGiftRsp>(stream, new SendGiftReq { BoyfriendId = 1, GiftId = 130002, Count = 1 }).ErrCode);
            Assert.Equal(210, leon.FavorDegree);
            Assert.Equal(0, alice.CountOf(130001));
            Assert.Equal(2, alice.CountOf(130002));
            // With 25 diamonds one extra gift is bought, leaving 15; both the next gift purchase
            // and a date purchase are then refused for diamonds.
            alice.Attrs["Diamond"] = 25;
            Assert.Equal(ErrorID.Success, PlayerRun.Ask<BuySendGiftCountRsp>(stream, new BuySendGiftCountReq { BoyfriendId = 1 }).ErrCode);
            Assert.Equal(ErrorID.DiamondNotEnough, PlayerRun.Ask<BuySendGiftCountRsp>(stream, new BuySendGiftCountReq { BoyfriendId = 1 }).ErrCode);
            Assert.Equal(ErrorID.DiamondNotEnough, PlayerRun.Ask<BuyDatingCountRsp>(stream, new BuyDatingCountReq()).ErrCode);
            Assert.Equal(1, leon.SendGiftCount);
            Assert.Equal(15, alice.Attr("Diamond"));
            // A result before any map is entered is refused; map 3 cannot be entered, map 1 can.
            Assert.Equal(ErrorID.Failed, PlayerRun.Ask<MiniGameRsltRsp>(stream, new MiniGameRsltReq { boyFriendID = 1, miniGameType = MiniGameType.MallPicky, score = 60 }).errorCode);
            Assert.Equal(ErrorID.Failed, PlayerRun.Ask<EnterDatingMapRsp>(stream, new EnterDatingMapReq { MapId = 3 }).ErrCode);
            Assert.Equal(ErrorID.Success, PlayerRun.Ask<EnterDatingMapRsp>(stream, new EnterDatingMapReq { MapId = 1 }).ErrCode);
            // After entering map 1 a CinemaMatchy result is refused, while the MallPicky result
            // below is taken.
            Assert.Equal(ErrorID.Failed, PlayerRun.Ask<MiniGameRsltRsp>(stream, new MiniGameRsltReq { boyFriendID = 1, miniGameType = MiniGameType.CinemaMatchy, score = 150 }).errorCode);
            alice.Attrs["Diamond"] = 5;
            // With 5 diamonds the paid pass is refused.
            Assert.Equal(ErrorID.DiamondNotEnough, PlayerRun.Ask<MiniGameRsltRsp>(stream, new PayPassMiniGameReq { boyFriendID = 1, miniGameType = MiniGameType.MallPicky }).errorCode);
            // A score of 5 grades F and opens no date; a second result for the same entry is
            // refused, and so are the rewards for scenarios 101 and 102.
            MiniGameRsltRsp result = PlayerRun.Ask<MiniGameRsltRsp>(stream, new MiniGameRsltReq { boyFriendID = 1, miniGameType = MiniGameType.MallPicky, score = 5 });
            Assert.Equal(ScoreGrade.F, result.grade);
            Assert.False(result.isTrigerTheDate);
            Assert.Equal(ErrorID.Failed, PlayerRun.Ask<MiniGameRsltRsp>(stream, new MiniGameRsltReq { boyFriendID = 1, miniGameType = MiniGameType.MallPicky, score = 60 }).errorCode);
            Assert.Equal(ErrorID.Failed, PlayerRun.Ask<GetDatingRewardRsp>(stream, new GetDatingRewardReq { BoyFriendId = 1, CurrentScenarioId = 102 }).ErrCode);
            Assert.Equal(ErrorID.Failed, PlayerRun.Ask<GetDatingRewardRsp>(stream, new GetDatingRewardReq { BoyFriendId = 1, CurrentScenarioId = 101 }).ErrCode);
            // Map 2 and map 1 can be entered, then map 1 again hits LevelLimitationReached.
            Assert.Equal(ErrorID.Success, PlayerRun.Ask<EnterDatingMapRsp>(stream, new EnterDatingMapReq { MapId = 2 }).ErrCode);
            Assert.Equal(ErrorID.Success, PlayerRun.Ask<EnterDatingMapRsp>(stream, new EnterDatingMapReq { MapId = 1 }).ErrCode);
            Assert.Equal(ErrorID.LevelLimitationReached, PlayerRun.Ask<EnterDatingMapRsp>(stream, new EnterDatingMapReq { MapId = 1 }).ErrCode);
            // The stored best stays 1500 after the score of 5, and the F grade added 5 favour, 210
            // to 215.
            Assert.Equal(1500, alice.MiniGameScores[MiniGameType.MallPicky]);
            Assert.Equal(215, leon.FavorDegree);
            // 700 gold is below the 800 that the goods work took in the UI test; the work stays
            // idle and no gold is taken.
            alice.Attrs["Gold"] = 700;
            PlayerRun.Ask<BoyFriendWorkRsp>(stream, new BoyFriendWorkReq { BoyfriendId = 1, workType = EBoyFriendWorkType.purchaseGoods });
            Assert.Equal(EBoyFriendWorkState.Idle, leon.WorkInfo.WorkState);
            Assert.Equal(700, alice.Attr("Gold"));
        });
    }

    /// <summary>
    /// Icons of the pieces the role wears; PlayEyesight counts these as the right picks.
    /// </summary>
    static readonly string[] WornPieces = { "Earring_19001", "Necklace_20001", "Bangle_21001", "Headwear_7001" };

    /// <summary>
    /// The eyesight game by its rules: each round the piece she wears (the level table's right items) is picked among
    /// the shown ones, or another piece for a wrong pick (a life lost).
    /// </summary>
    static string PlayEyesight(Session game, int right, int wrong)
    {
        // Starting the game shows the first round.
        string screen = game.Show("click EyesightGame(Clone)/Intro/Start\nwait 1\n");
        for (int i = 0; i < right + wrong; i++)
        {
            MatchCollection items = Regex.Matches(screen, @"EyesightGame\(Clone\)/Game/Grid/(Item_\d+)/Icon: sprite (\S+)");
            // < binds before ==, so the pick is an icon in WornPieces while i < right and an icon
            // outside it afterwards. First throws if the round shows no such icon.
            Match pick = items.Cast<Match>().First(m => WornPieces.Contains(m.Groups[2].Value) == i < right);
            // Each pick's resulting screen supplies the next round's icons.
            screen = game.Show("click EyesightGame(Clone)/Game/Grid/" + pick.Groups[1].Value + "\nwait 0.5\n");
        }
        return screen;
    }

    static string Face(string screen, int card)
    {
        // Captures the sprite name between "sprite " and the comma. The colon right after the
        // index keeps Card_1 from matching Card_10.
        return Regex.Match(screen, Regex.Escape(Chess) + "Grid/Card_" + card + @": sprite (\S+),").Groups[1].Value;
    }

    /// <summary>
    /// The Player driven step by step (a game read from the screen) against the server stand-in with the seed.
    /// </summary>
    sealed class Session
    {
        /// <summary>
        /// Show writes commands to this process's input and reads the screens from its output.
        /// </summary>
        readonly Process m_Player;

        Session(Process player)
        {
            m_Player = player;
        }

        /// <summary>Starts the Player against the server stand-in with the seed; act drives it, then it quits.</summary>
        public static void Play(Action<Session> act)
        {
            // A fresh data folder per session under the temp path, deleted by the cleanup passed
            // last to Serve.
            string data = Path.Combine(Path.GetTempPath(), "BoyfriendTests-" + Guid.NewGuid().ToString("N"));
            PlayerRun.Serve(null, 0, (server, none) =>
            {
                // The Player connects to the test server's port and uses this session's own data
                // folder.
                Session game = new Session(Process.Start(PlayerRun.PlayerStart(data, server.Port)));
                try
                {
                    act(game);
                }
                finally
                {
                    // Runs even when act throws: quit, close the input, and kill the whole process
                    // tree after 10 s so a stuck Player cannot outlive the test.
                    game.m_Player.StandardInput.Write("quit\n");
                    game.m_Player.StandardInput.Close();
                    if (!game.m_Player.WaitForExit(10000))
                    {
                        game.m_Player.Kill(true);
                    }
                }
            }, () => Directory.Delete(data, true));
        }

        /// <summary>Runs the commands, then shows: what the Player printed up to the end of that screen.</summary>
        public string Show(string commands)
        {
            // Every call ends with show, so each call returns one screen.
            m_Player.StandardInput.Write(commands + "show\n");
            m_Player.StandardInput.Flush();
            Task<string> read = Task.Run(() =>
            {
                string text = "", line;
                // A line of exactly "---" closes the screen; the end of the output also stops the
                // read, keeping what was gathered.
                while ((line = m_Player.StandardOutput.ReadLine()) != null && line != "---")
                {
                    text += line + "\n";
                }
                return text;
            });
            // Reading on another task lets a Player that never prints the screen's end fail the
            // test after 60 s, with the commands named, instead of blocking it.
            if (!read.Wait(60000))
            {
                throw new TimeoutException("no screen after " + commands);
            }
            return read.Result;
        }
    }
}
