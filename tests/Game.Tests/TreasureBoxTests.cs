using System;
using System.Linq;
using System.Text;
using Xunit;

/// <summary>
/// The treasure box and its exchange mall as a user runs them, from the Hall's jewel button.
/// </summary>
public class TreasureBoxTests
{
    static readonly string[] DreamPool = { "Star Earrings", "Ruby Necklace", "Jade Bangle" };

    static string[] Screens(string output)
    {
        return output.Split(new[] { "--- screen" }, StringSplitOptions.None).Skip(1).ToArray();
    }

    static string PopupName(string screen)
    {
        string line = screen.Split('\n').FirstOrDefault(l => l.StartsWith("AwardItem/Popup/Name: label "));
        return line != null ? line.Substring("AwardItem/Popup/Name: label ".Length).Trim('"', '\r') : null;
    }

    [Fact]
    public void FreeSingleAndPaidTenDrawsShowTheDrawnItemsAndAShortDrawIsRefused()
    {
        StringBuilder cmds = new StringBuilder(PlayerRun.LoginAs("alice", "alice123") + "click Hall/UI/TreasureBox\nwait 4\nshow\n");
        cmds.Append("click TreasureBox/UI/Buttons/Single\nwait 2\n");
        for (int i = 0; i < 2; i++)
        {
            cmds.Append("show\nclick AwardItem/Popup\nwait 0.5\n");
        }
        cmds.Append("click TreasureBox/UI/Buttons/Ten\nwait 2\n");
        for (int i = 0; i < 11; i++)
        {
            cmds.Append("show\nclick AwardItem/Popup\nwait 0.5\n");
        }
        cmds.Append("show\nclick TreasureBox/UI/Buttons/Ten\nwait 1\nshow\nquit\n");
        string[] screens = Screens(PlayerRun.Run(cmds.ToString()));
        Assert.Equal(16, screens.Length);

        // The dream wish (diamonds) with its free single draw.
        Assert.Contains("TreasureBox/UI/Buttons/Single/FreeNumber: label \"Free 1/1\"", screens[0]);
        Assert.Contains("TreasureBox/UI/Buttons/Ten/Cost/Value: label \"180\"", screens[0]);
        Assert.Contains("TreasureBox/UI/Limit: label \"Dream jewels still to win: 3/3\"", screens[0]);

        // Free single: the crown and one item of the pool; no diamonds taken.
        Assert.Equal("1Crown", PopupName(screens[1]));
        Assert.Contains(PopupName(screens[2]), DreamPool);
        Assert.Contains("PlayerInfoUI/Diamond: label \"320\"", screens[2]);

        // Ten draw: 180 diamonds, ten crowns and ten items of the pool.
        Assert.Equal("10Crown", PopupName(screens[3]));
        for (int i = 4; i < 14; i++)
        {
            Assert.Contains(PopupName(screens[i]), DreamPool);
        }
        Assert.Contains("PlayerInfoUI/Diamond: label \"140\"", screens[14]);
        Assert.Contains("TreasureBox/UI/Buttons/Single/FreeNumber: label \"Free 0/1\"", screens[14]);
        Assert.Contains("TreasureBox/UI/Buttons/Single/CoolDown: label \"Free again in 23:59:", screens[14]);
        Assert.DoesNotContain("AwardItem/Popup/Name", screens[14]);

        // A second ten draw with 140 diamonds: the recharge question, nothing drawn.
        Assert.Contains("Template_Tips/Content: label \"Not enough diamonds. Recharge now?\"", screens[15]);
        Assert.Contains("PlayerInfoUI/Diamond: label \"140\"", screens[15]);
        Assert.DoesNotContain("AwardItem/Popup/Name", screens[15]);
    }

    [Fact]
    public void ExchangeTakesCloversAndCompoundTurnsFragmentsIntoClovers()
    {
        string[] screens = Screens(PlayerRun.Run(PlayerRun.LoginAs("alice", "alice123") +
            "click Hall/UI/TreasureBox\nwait 4\nclick TreasureBox/UI/LeftArrow\nwait 1\nclick TreasureBox/UI/Mall\nwait 4\nshow\n" +
            "click TreasureBoxMall/UI/Types/Grid/Necklace\nwait 1\nshow\nclick TreasureBoxMall/UI/Types/Grid/Earring\nwait 1\n" +
            "click TreasureBoxMall/UI/Detail/BuyNow\nwait 1\nclick TreasureBoxMall/UI/BuyNow/Content/Sure\nwait 1\nshow\n" +
            "click TreasureBoxMall/UI/Token\nwait 1\nclick TreasureBoxMall/UI/Compose/Compose\nwait 1\nshow\n" +
            "click TreasureBoxMall/UI/Compose/Close\nwait 1\nclick TreasureBoxMall/UI/Types/Grid/Necklace\nwait 1\nclick TreasureBoxMall/UI/Detail/BuyNow\nwait 1\nshow\n" +
            "click TreasureBoxMall/UI/Back\nwait 4\nshow\nquit\n"));
        Assert.Equal(6, screens.Length);

        Assert.Contains("TreasureBoxMall/UI/Name: label \"Clover Exchange\"", screens[0]);
        Assert.Contains("TreasureBoxMall/UI/Token/Count: label \"3\"", screens[0]);
        Assert.Contains("TreasureBoxMall/UI/Items/Grid/Pearl Earrings/Token/Price: label \"2\"", screens[0]);
        Assert.Contains("TreasureBoxMall/UI/Items/Grid/Pearl Earrings/Icon: sprite Earring_19001", screens[0]);
        // The necklaces' tab: its first necklace selected and in the detail, not the earrings selected before.
        Assert.Contains("TreasureBoxMall/UI/Detail/Name: label \"Silver Necklace\"", screens[1]);

        // Two clovers for the earrings, which leave the list of goods.
        Assert.Contains("TreasureBoxMall/UI/Token/Count: label \"1\"", screens[2]);
        Assert.DoesNotContain("Items/Grid/Pearl Earrings", screens[2]);

        // 60 fragments: one clover, ten fragments left.
        Assert.Contains("TreasureBoxMall/UI/Token/Count: label \"2\"", screens[3]);
        Assert.Contains("TreasureBoxMall/UI/Compose/Fragments: label \"Clover fragments: 10\"", screens[3]);

        // The necklace costs three: refused before the confirmation.
        Assert.Contains("TreasureBoxMall/UI/Token/Count: label \"2\"", screens[4]);
        Assert.Contains("Template_SmallTips/Info", screens[4]);
        Assert.DoesNotContain("TreasureBoxMall/UI/BuyNow/Content/Sure", screens[4]);

        // Back on the clover wish, the earrings count as won.
        Assert.Contains("TreasureBox/UI/Limit: label \"Clover jewels still to win: 2/3\"", screens[5]);
    }
}
