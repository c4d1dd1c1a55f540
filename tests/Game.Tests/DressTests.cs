/*
 * Drives the game client through scripted input sessions and checks what the dressing room, stage
 * grading, wardrobe and item detail print. Each session is a text script of click, type, wait and
 * show commands. Each show writes a screen dump of node paths with their label, sprite or button
 * lines, and every screen is introduced by a "--- screen" marker. Screens logs each session in as
 * alice, runs all sessions in one client run and splits the output at those markers. Assertions
 * then look for exact path-and-value lines in a chosen screen, so the screen indexes depend on how
 * many shows come earlier in the scripts.
 */
using System;
using Xunit;

/// <summary>
/// The dressing room, stage dressing and grading, the wardrobe and the item detail, as alice takes them from the Hall.
/// </summary>
public class DressTests
{
    /// <summary>
    /// Path prefixes shared by the clicks and the assertions, so a click target and its printed
    /// line use the same spelling.
    /// </summary>
    const string Items = "Bag/UI/Items/Grid/";
    const string Closet = "Wardrobe/Closet/";
    const string Detail = "Template_Detail/Detail/";

    /// <summary>
    /// Every session gets the login prefix and a trailing quit, and all sessions go through one
    /// run. The first split piece is the text before the first marker, so the first show is s[1],
    /// and the shows of later sessions carry on the count. In the fitting-room test the first
    /// session's four shows are s[1] to s[4] and the second session's only show is s[5].
    /// </summary>
    static string[] Screens(params string[] sessions)
    {
        for (int i = 0; i < sessions.Length; i++)
        {
            // The sessions array is rewritten in place, so the caller's params array ends up
            // holding the full scripts.
            sessions[i] = PlayerRun.LoginAs("alice", "alice123") + sessions[i] + "quit\n";
        }
        // StringSplitOptions.None keeps empty pieces, so two markers in a row still count as two
        // screens and the indexes stay in line with the shows.
        return PlayerRun.Run(sessions).Split(new[] { "--- screen" }, StringSplitOptions.None);
    }

    [Fact]
    public void FittingRoomPutsOnFromTheBagAndTheServerKeepsOutfitAndCustomSuit()
    {
        // The waits give the fitting room time to load and the Dress filter time to fill the grid
        // before the first show.
        const string Open = "click Hall/UI/FittingRoom\nwait 3\nclick Bag/UI/Filters/Dress\nwait 1\n";
        // The Red Dress is clicked three times: on for s[2], off for s[3], and on again, so it is
        // worn when the session ends. The second session logs in again and opens suit setting, so
        // s[5] shows only what survived the new login.
        string[] s = Screens(Open + "show\nclick " + Items + "Red Dress\nwait 1\nshow\nclick " + Items + "Red Dress\nwait 1\nshow\nclick " + Items + "Red Dress\nwait 1\n"
            + "click Bag/UI/SuitFunction/SuitSetting\nwait 0.5\nclick Bag/UI/SuitSlots/Slot3\nwait 1.5\ntype Bag/UI/SuitSettingUI/Name Night out\nclick Bag/UI/Save\nwait 1\nshow\n"
            + "click Bag/UI/SuitFunction/SuitSetting\nwait 0.5\nclick Bag/UI/SuitSlots/Slot1\nwait 1.5\ntype Bag/UI/SuitSettingUI/Name Night out\nclick Bag/UI/Save\nwait 1\n"
            + "click Template_Tips/Yes\nwait 0.5\nclick Bag/UI/Back\nwait 3\n",
            Open + "click Bag/UI/SuitFunction/SuitSetting\nwait 0.5\nshow\n");
        // The bag's dresses, the worn one marked; the Red Dress put on takes its place.
        Assert.Contains(Items + "Red Dress/Name: label \"Red Dress\"", s[1]);
        // The Used sprite line marks the worn dress, and the DoesNotContain checks confirm that
        // only one dress carries it.
        Assert.Contains(Items + "Blue Dress/Used: sprite", s[1]);
        Assert.DoesNotContain(Items + "Red Dress/Used", s[1]);
        Assert.Contains(Items + "Red Dress/Used: sprite", s[2]);
        Assert.DoesNotContain(Items + "Blue Dress/Used", s[2]);
        // Taken off again, the default dress comes back.
        Assert.Contains(Items + "Blue Dress/Used: sprite", s[3]);
        Assert.DoesNotContain(Items + "Red Dress/Used", s[3]);
        // The third suit slot needs VIP 2: the server refuses it.
        Assert.Contains("Template_SmallTips/Info: label \"The request failed.\"", s[4]);
        // After the next login the server's outfit is worn and the saved suit fills slot 1.
        Assert.Contains(Items + "Red Dress/Used: sprite", s[5]);
        // Slot 3 keeps its default name "Suit 3" because its save was refused, while slot 1
        // carries the name typed in the first session.
        Assert.Contains("Bag/UI/SuitSlots/Slot1/Name: label \"Night out\"", s[5]);
        Assert.Contains("Bag/UI/SuitSlots/Slot1/Icon: sprite Dress_2002", s[5]);
        Assert.Contains("Bag/UI/SuitSlots/Slot3/Name: label \"Suit 3\"", s[5]);
    }

    [Fact]
    public void StageDressingIsScoredByTheServerAndGradedWithLevelUpRankUpAndReward()
    {
        // Erin, alice's friend, has 1800 on 1-1.
        string[] s = PlayerRun.Run(server => server.World.FindAccount("erin").Role.LevelScores[1001] = 1800, "#pause\n" + PlayerRun.LoginAs("alice", "alice123")
            + "click Hall/UI/Scenario\nwait 3\nclick Map/MapView/Levels/LevelItem_0\nwait 1\nclick Map/PlayView/Play\nwait 4\n"
            + "click Scenario/Next\nwait 1\nclick Scenario/Next\nwait 1\nclick Template_Tips/Yes\nwait 4\nshow\nclick Bag/UI/Save\nwait 11\nshow\n"
            + "click Grade/UI/Mark2\nwait 2\nshow\nclick Template_UpGround\nwait 0.5\nclick Grade/UI/Mark3\nwait 1\nshow\n"
            + "click Grade/RankUp/Self\nwait 0.5\nshow\nclick Grade/RankUp/Friend\nwait 0.5\nshow\n"
            + "click AwardItem/Popup\nwait 0.3\nclick AwardItem/Popup\nwait 0.3\nclick AwardItem/Popup\nwait 1\nclick Grade/UI/Mark4\nwait 3\nshow\nquit\n")
            .Split(new[] { "--- screen" }, StringSplitOptions.None);
        Assert.Contains("Bag/UI/LevelFunction/Theme: label \"First Day\"", s[1]);
        // Pure 700 + Grace 1200 = 1900 reaches S on 1-1; the comment is the grade's.
        Assert.Contains("Grade/UI/RightGrade: sprite S", s[2]);
        // Contains only needs one printed digit to match, so this checks that some digit of 1900
        // is a 9, not the whole number.
        Assert.Contains("Grade/UI/TotalScore/Grid/Digit(Clone): sprite score_9", s[2]);
        Assert.Contains("Grade/UI/SmallStyles/Style1/Score: label \"700\"", s[2]);
        Assert.Contains("Grade/UI/SmallStyles/Style2/Score: label \"1200\"", s[2]);
        Assert.Contains("Grade/UI/Comment: label \"Perfect! Everyone is looking at you.\"", s[2]);
        Assert.Contains("Grade/UI/Character/AddExp: label \"+50\"", s[3]);
        // The level-up panel opened by Mark2 has to be clicked away before Mark3 in the script.
        Assert.Contains("Template_UpGround/LevelAfter: label \"14\"", s[3]);
        // 1900 beats alice's best 1760: second behind Carol's 2400.
        Assert.Contains("Grade/RankUp/Self/Rank: label \"2\"", s[4]);
        // Then Erin passed: alice takes her place on the friends' board, Erin one down.
        Assert.Contains("Grade/RankUp/Friend/Anim/Me/Rank: label \"2\"", s[5]);
        Assert.Contains("Grade/RankUp/Friend/Anim/Passed/Name: label \"Erin\"", s[5]);
        Assert.Contains("Grade/RankUp/Friend/Anim/Passed/Rank: label \"3\"", s[5]);
        Assert.Contains("AwardItem/Popup/Name: label \"White Dress\"", s[6]);
        Assert.Contains("Scenario/Dialog/Content: label \"See you at the audition tomorrow!", s[7]);
    }

    [Fact]
    public void AtTheTopLevelAStageGivesNoExperienceAndItsGradeScreenEnds()
    {
        // Carol is level 20 with 570 experience, LevelExpDB's last row.
        string output = PlayerRun.Run(PlayerRun.LoginAs("carol", "carol123") + "click Hall/UI/Scenario\nwait 3\nclick Map/MapView/Levels/LevelItem_0\nwait 1\n"
            + "click Map/PlayView/Play\nwait 4\nclick Scenario/Next\nwait 1\nclick Scenario/Next\nwait 1\nclick Template_Tips/Yes\nwait 4\nclick Bag/UI/Save\nwait 11\n"
            + "click Grade/UI/Mark2\nwait 2\nclick Grade/UI/Mark3\nwait 1\nclick AwardItem/Popup\nwait 0.5\nclick AwardItem/Popup\nwait 1\nshow\nquit\n");
        // At the top level the experience gain prints as +0. The Mark4 button must still show,
        // which means the grade sequence reaches its last step.
        Assert.Contains("Grade/UI/Character/AddExp: label \"+0\"", output);
        Assert.Contains("Grade/UI/Mark4: button", output);
        // Any exception text printed during the run fails the test, not just a missing line.
        Assert.DoesNotContain("Exception", output);
        // No friend passed: the friends' rank-up stays hidden.
        Assert.DoesNotContain("You passed a friend!", output);
    }

    [Fact]
    public void StageTipBoughtWithGoldPutsItsPieceOnAndTheBetterOutfitGradesHigher()
    {
        // The tips popup is a cloned instance, so its printed paths include "(Clone)".
        const string Tips = "ScenarioBuyTips(Clone)/Panel/";
        // The script picks stage 1-2 with branch Choice1, opens the tips, buys the first tip, and
        // wears its piece through Tip1/Btn. It then cancels and refilters dresses, so s[3] shows
        // the Red Dress worn before saving for s[4].
        string[] s = Screens("click Hall/UI/Scenario\nwait 3\nclick Map/MapView/Levels/LevelItem_1\nwait 1\nclick Map/PlayView/Play\nwait 4\n"
            + "click Scenario/Next\nwait 1\nclick Scenario/Branch/Choice1\nwait 1\nclick Scenario/Next\nwait 1\nclick Template_Tips/Yes\nwait 4\n"
            + "click Bag/UI/LevelFunction/TipsBtn\nwait 1\nshow\nclick " + Tips + "preFirstTips\nwait 1.5\nshow\nclick " + Tips + "Tip1/Btn\nwait 1\n"
            + "click " + Tips + "Cancel\nwait 1\nclick Bag/UI/Filters/Dress\nwait 1\nshow\nclick Bag/UI/Save\nwait 11\nshow\n");
        Assert.Contains(Tips + "preFirstTips: label \"A hint for 200 gold\"", s[1]);
        // Before the purchase only the price offer is shown and no tip row exists.
        Assert.DoesNotContain(Tips + "Tip1/", s[1]);
        // The server took the gold and the hint names a dress alice owns, so it can be put on from here.
        Assert.Contains("PlayerInfoUI/Gold: label \"8600\"", s[2]);
        Assert.Contains(Tips + "Tip1/Name: label \"Try the Red Dress\"", s[2]);
        // The Puton sprite on the tip's button shows the hinted piece can be worn straight from
        // the popup.
        Assert.Contains(Tips + "Tip1/Btn: sprite Puton", s[2]);
        Assert.Contains(Items + "Red Dress/Used: sprite", s[3]);
        // Gorgeous 500 + Sexy 700 = 1200: B on 1-2 (alice's own outfit would be F).
        Assert.Contains("Grade/UI/RightGrade: sprite B", s[4]);
        Assert.Contains("Grade/UI/Comment: label \"Not bad, but it could match better.\"", s[4]);
    }

    [Fact]
    public void WardrobeShowsOwnedAndMissingClothesAndANewItemCompletingASuitShowsTheTip()
    {
        const string Dresses = "click Hall/UI/Wardrobe\nwait 3\nclick " + Closet + "Filters/Dress\nwait 1\n";
        // Block closes the detail before Back leaves the wardrobe. The mail reward is then
        // collected, and the wardrobe is reopened for s[4]. The final Back returns to the Hall for
        // s[5].
        string[] s = Screens(Dresses + "show\nclick " + Closet + "Items/Grid/Template_WardrobeItem_3\nwait 1\nshow\nclick " + Detail + "OriginTab\nwait 0.5\nshow\n"
            + "click " + Detail + "Block\nwait 1\nclick Wardrobe/Back\nwait 3\n"
            + "click Hall/UI/Mail\nwait 1\nclick Mail_0\nwait 0.5\nclick Detail/Get\nwait 1\nclick AwardItem/Popup\nwait 0.5\n"
            + Dresses + "show\nclick Wardrobe/Back\nwait 3\nshow\n");
        Assert.Contains(Closet + "TypeProgress/Name: label \"Dresses\"", s[1]);
        Assert.Contains(Closet + "TypeProgress/Progress: label \"2/4\"", s[1]);
        Assert.Contains(Closet + "Items/Grid/Template_WardrobeItem_3/Name: label \"White Dress\"", s[1]);
        Assert.Contains(Closet + "Items/Grid/Template_WardrobeItem_3/Lock: sprite", s[1]);
        // Its detail: text, styles and grades from ItemDB, then where to get it from SourceDB.
        Assert.Contains(Detail + "Name: label \"White Dress\"", s[2]);
        // The Number label reads 0 while the White Dress is still locked.
        Assert.Contains(Detail + "Number: label \"0\"", s[2]);
        Assert.Contains(Detail + "Introduction/Text: label \"A white dress with lace.\"", s[2]);
        Assert.Contains(Detail + "Style1/Name: label \"Pure\"", s[2]);
        Assert.Contains(Detail + "Introduction/Main1/Grade: sprite grade_s", s[2]);
        Assert.Contains(Detail + "Origin/Grid/Template(Clone)/Name: label \"Shop\"", s[3]);
        // Each source row prints its own Template(Clone) line, so the same path is asserted with
        // two different labels.
        Assert.Contains(Detail + "Origin/Grid/Template(Clone)/Name: label \"1-1(Girl)\"", s[3]);
        // The mail's White Dress is owned now and completes Snow Party; the Hall shows the tip.
        Assert.Contains(Closet + "TypeProgress/Progress: label \"3/4\"", s[4]);
        // Once owned, the White Dress is expected in slot 0 rather than slot 3, with no Lock line.
        Assert.Contains(Closet + "Items/Grid/Template_WardrobeItem_0/Name: label \"White Dress\"", s[4]);
        Assert.DoesNotContain(Closet + "Items/Grid/Template_WardrobeItem_0/Lock", s[4]);
        Assert.Contains("Template_Achievement/Tween/Suit/Title: label \"Suit completed!\"", s[5]);
        Assert.Contains("Template_Achievement/Tween/Suit/Text: label \"Snow Party\"", s[5]);
    }

    [Fact]
    public void ItemDetailSourceOpensTheShop()
    {
        // The first source row listed for the Pink Dress is the match shop. Clicking it loads the
        // Mall, which gets a three-second wait before the show.
        string[] s = Screens("click Hall/UI/Wardrobe\nwait 3\nclick " + Closet + "Filters/Dress\nwait 1\nclick " + Closet + "Items/Grid/Template_WardrobeItem_2\nwait 1\n"
            + "click " + Detail + "OriginTab\nwait 0.5\nshow\nclick " + Detail + "Origin/Grid/Template(Clone)\nwait 3\nshow\n");
        Assert.Contains(Detail + "Name: label \"Pink Dress\"", s[1]);
        Assert.Contains(Detail + "Origin/Grid/Template(Clone)/Name: label \"Match shop\"", s[1]);
        Assert.Contains("Mall/UI/Items/Grid/Pink Dress/Name: label \"Pink Dress\"", s[2]);
    }
}
