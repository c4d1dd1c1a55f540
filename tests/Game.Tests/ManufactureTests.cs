using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using GameServerStandIn;
using Protocols;
using Xunit;
using static Protocols.Error;

/// <summary>
/// The workshop as a user runs it, from the Hall's workshop menu; and the server's rules for it.
/// </summary>
public class ManufactureTests
{
    /// <summary>
    /// Opens the workshop menu after login; every screen test starts from it.
    /// </summary>
    const string Workshop = "click Hall/UI/Workshop\nwait 1\n";

    /// <summary>
    /// Skip(1) drops the text before the first show, so s[0] is the first screen here, unlike the
    /// other test classes.
    /// </summary>
    static string[] Screens(string commands)
    {
        return PlayerRun.Run(PlayerRun.LoginAs("alice", "alice123") + Workshop + commands + "quit\n")
            .Split(new[] { "--- screen" }, StringSplitOptions.None).Skip(1).ToArray();
    }

    [Fact]
    public void MakingADressTakesItsMaterialsAndGoldAndAShortRecipeSendsNothing()
    {
        // Make is clicked twice, the second time after the popup is dismissed.
        string[] s = Screens("click Manufacture/Manufacture\nwait 4\nshow\nclick MakeShow/Make\nwait 2\nshow\n"
            + "click AwardItem/Popup\nwait 1\nclick MakeShow/Make\nwait 1\nshow\n");
        // Held over needed reads 5 of 3 and 2 of 2, enough for one dress.
        Assert.Contains("ClothManufacture/UI/MakeShow/Material1/Number: label \"5/3\"", s[0]);
        Assert.Contains("ClothManufacture/UI/MakeShow/Material2/Number: label \"2/2\"", s[0]);
        Assert.Contains("ClothManufacture/UI/MakeShow/CostGold: label \"500\"", s[0]);
        Assert.Contains("AwardItem/Popup/Name: label \"Lilac Dress\"", s[1]);
        // 8800 - 500 = 8300 gold. Materials drop to 5 - 3 = 2 and 2 - 2 = 0, short for a second
        // make.
        Assert.Contains("ClothManufacture/UI/Gold: label \"8300\"", s[2]);
        Assert.Contains("ClothManufacture/UI/ItemShow/Number: label \"1\"", s[2]);
        Assert.Contains("ClothManufacture/UI/MakeShow/Material1/Number: label \"2/3\"", s[2]);
        Assert.Contains("ClothManufacture/UI/MakeShow/Material2/Number: label \"0/2\"", s[2]);
        Assert.Contains("Template_SmallTips/Info: label \"Not enough materials.\"", s[2]);
        // Nothing was made, so no popup appears.
        Assert.DoesNotContain("AwardItem/Popup", s[2]);
    }

    [Fact]
    public void DyeingTakesTheDyeTheGoldAndTheRawDress()
    {
        // Dyeing the only copy of the raw dress asks first, and Yes goes ahead.
        string[] s = Screens("click Manufacture/Coloration\nwait 4\nshow\nclick MakeShow/Dye it\nwait 0.5\nshow\n"
            + "click Template_Tips/Yes\nwait 2\nshow\nclick AwardItem/Popup\nwait 1\nshow\n");
        Assert.Contains("ClothColouration/UI/MakeShow/Dye/Number: label \"2/2\"", s[0]);
        Assert.Contains("ClothColouration/UI/MakeShow/Cloth1/Pick: sprite picked", s[0]);
        Assert.Contains("Template_Tips/Content: label \"This is your only Sky Gown. Dye it anyway?\"", s[1]);
        Assert.Contains("AwardItem/Popup/Name: label \"Rose Gown\"", s[2]);
        // 8800 - 300 = 8500 gold. Both dyes and the one Sky Gown are gone, and one Rose Gown is
        // held.
        Assert.Contains("ClothColouration/UI/Gold: label \"8500\"", s[3]);
        Assert.Contains("ClothColouration/UI/ItemShow/Number: label \"1\"", s[3]);
        Assert.Contains("ClothColouration/UI/MakeShow/Dye/Number: label \"0/2\"", s[3]);
        Assert.Contains("ClothColouration/UI/MakeShow/Cloth1/Number: label \"0\"", s[3]);
    }

    [Fact]
    public void EvolvingTakesTheMaterialsABoughtWishRaisesTheChanceAndAFailureUsesTheCharm()
    {
        // At the pause the server's dice turn against the next roll.
        string[] s = PlayerRun.Run(server => server.World.EvolutionDice = new HighRolls(), PlayerRun.LoginAs("alice", "alice123") + Workshop
            + "click Manufacture/Evolution\nwait 4\nclick EvolutionShow/WishSlot\nwait 1\nclick Wish1/Buy/Add\nwait 0.3\nshow\n"
            + "click Wish/List/Close\nwait 1\nclick EvolutionShow/Evolve\nwait 3\nshow\n"
            + "click Evolution/UI/Result\nwait 1\nclick AwardItem/Popup\nwait 1\nshow\n"
            + "click Evolution/UI/Next\nwait 0.5\nclick EvolutionShow/WishSlot\nwait 1\nclick Wish1/Buy/BuyBtn\nwait 1\n"
            + "click Wish/Sure/Yes\nwait 1.5\nclick Wish1/Use/UseBtn\nwait 0.3\nclick Wish/List/Close\nwait 1\nshow\n"
            + "click EvolutionShow/UsedItem\nwait 0.5\nclick Template_Tips/Yes\nwait 1\nshow\n#pause\n"
            + "click EvolutionShow/Evolve\nwait 3\nshow\nclick Evolution/UI/Result\nwait 1\nclick Result/Return/Close\nwait 1\nshow\nquit\n")
            .Split(new[] { "--- screen" }, StringSplitOptions.None).Skip(1).ToArray();
        // The first evolution runs at 100% before the pause, so the dice swap cannot affect it.
        Assert.Contains("Evolution/UI/EvolutionShow/Cloth/Count: label \"1/1\"", s[0]);
        Assert.Contains("Evolution/UI/EvolutionShow/Chance/Low: label \"100%\"", s[0]);
        // The level-2 page's wishes (EvolutionWishDB level 1): two of the gold one cost 600.
        Assert.Contains("Evolution/UI/EvolutionShow/Wish/List/Wish1/Name: label \"Wish Feather\"", s[0]);
        // 600 is the cost for the count raised by Add. Nothing is bought here, as the later gold
        // label shows.
        Assert.Contains("Evolution/UI/EvolutionShow/Wish/List/Wish1/Buy/Cost: label \"600\"", s[0]);
        Assert.Contains("Evolution/UI/Result/Success/ItemName: label \"Star Skirt II\"", s[1]);
        // 8800 - 400 for the evolution, with no wish bought. The raw dress is used up (0/1) and
        // one Star Skirt II is held.
        Assert.Contains("Evolution/UI/Gold: label \"8400\"", s[2]);
        Assert.Contains("Evolution/UI/ItemShow/Number: label \"1\"", s[2]);
        Assert.Contains("Evolution/UI/EvolutionShow/Material1/Count: label \"3/2\"", s[2]);
        Assert.Contains("Evolution/UI/EvolutionShow/Cloth/Count: label \"0/1\"", s[2]);
        // Level 3 with a bought wish: 40% and the wish's half of it.
        Assert.Contains("Evolution/UI/EvolutionShow/Chance/Base: label \"40%\"", s[3]);
        Assert.Contains("Evolution/UI/EvolutionShow/Chance/Wish: label \"20%\"", s[3]);
        // 320 - 20 = 300 diamonds, for the wish bought on the level-3 page.
        Assert.Contains("Evolution/UI/Diamond: label \"300\"", s[3]);
        // The charm, missing, bought in place.
        Assert.Contains("Evolution/UI/EvolutionShow/UsedItem/Count: label \"x 1\"", s[4]);
        // 300 - 30 = 270 diamonds, for the charm.
        Assert.Contains("Evolution/UI/Diamond: label \"270\"", s[4]);
        // The failed roll used the charm up; the dress came back.
        Assert.Contains("Evolution/UI/Result/Failed/Comment: label \"The evolution failed; the charm kept your dress safe.\"", s[5]);
        // The charm went from 1 to 0, and the raw dress count is back at 1/1.
        Assert.Contains("Evolution/UI/EvolutionShow/UsedItem/Count: label \"x 0\"", s[6]);
        Assert.Contains("Evolution/UI/EvolutionShow/Cloth/Count: label \"1/1\"", s[6]);
    }

    /// <summary>
    /// These dice always roll high: Next(100) returns 99, the top of the range. Only this one Next
    /// overload is replaced.
    /// </summary>
    class HighRolls : Random
    {
        public override int Next(int maxValue)
        {
            return maxValue - 1;
        }
    }

    /// <summary>
    /// Ann has 1600 gold and 10 diamonds, one 102002, four 105001 and two 105002 stones, two raw
    /// dresses 2302, one wish 104001 and one 104002.
    /// </summary>
    const string Seed = @"{""accounts"":[{""account"":""ann"",""password"":""pw"",""role"":{""id"":1,""name"":""Ann"",
        ""attrs"":{""Gold"":1600,""Diamond"":10},""items"":[{""itemId"":102002,""count"":1},{""itemId"":105001,""count"":4},{""itemId"":105002,""count"":2},
        {""itemId"":2302,""count"":2},{""itemId"":104001,""count"":1},{""itemId"":104002,""count"":1}]}}]}";

    [Fact]
    public void TheServerRefusesWhatTheRoleCannotAffordAndAFailedEvolutionTakesTheDressUnlessACharmKeepsIt()
    {
        PlayerRun.Serve(Seed, 1, (server, streams) =>
        {
            // The dice are set before any request, so every evolution below fails.
            server.World.EvolutionDice = new HighRolls();
            NetworkStream stream = streams[0];
            List<ProtoBody> seen = new List<ProtoBody>();
            // The bag's updates on the way, as item:count.
            Func<IEnumerable<string>> bag = () => seen.OfType<ItemUpdateNtf>().SelectMany(n => n.updateData).Select(i => i.ItemId + ":" + i.Count).OrderBy(x => x);
            Assert.Equal(ErrorID.Success, PlayerRun.Ask<UserLoginRsp>(stream, new UserLoginReq { account = "ann", password = "pw" }, seen).errorCode);
            // Making, dyeing a dress into itself, evolving into 2302 and buying a wish with 10
            // diamonds all fail. The empty bag shows none of them took anything.
            Assert.Equal(ErrorID.Failed, PlayerRun.Ask<ManufactureMakeDressRsp>(stream, new ManufactureMakeDressReq { productDressId = 2101 }, seen).errCode);
            Assert.Equal(ErrorID.Failed, PlayerRun.Ask<ManufactureDyeDressRsp>(stream, new ManufactureDyeDressReq { Id = 1, productDressId = 2201, rawDressId = 2201 }, seen).errCode);
            Assert.Equal(ErrorID.Failed, PlayerRun.Ask<ManufactureEvolveDressRsp>(stream, new ManufactureEvolveDressReq { productDressId = 2302, supplicationId = 104001 }, seen).errCode);
            Assert.Equal(ErrorID.DiamondNotEnough, PlayerRun.Ask<ManufactureBuyWishingRsp>(stream, new ManufactureBuyWishingReq { itemId = 104001, itemCount = 1 }, seen).errorCode);
            Assert.Empty(bag());
            // A failed roll takes the gold, the wish and the stones; the charm held is used up and the raw dress stays.
            ManufactureEvolveDressRsp evolve = PlayerRun.Ask<ManufactureEvolveDressRsp>(stream, new ManufactureEvolveDressReq { productDressId = 2303, supplicationId = 104001 }, seen);
            Assert.Equal(ErrorID.Success, evolve.errCode);
            Assert.Equal(EEvolveResult.failed, evolve.result);
            // A failed result names no product dress.
            Assert.Equal(0, evolve.productDressId);
            // Stones go 4 to 2 and 2 to 1, and the wish and 104002 go to 0. 2302 is absent, so the
            // raw dress was not touched.
            Assert.Equal(new[] { "104001:0", "104002:0", "105001:2", "105002:1" }, bag());
            // With no charm left the raw dress goes with the stones.
            seen.Clear();
            Assert.Equal(EEvolveResult.failed, PlayerRun.Ask<ManufactureEvolveDressRsp>(stream, new ManufactureEvolveDressReq { productDressId = 2303 }, seen).result);
            // Stones go 2 to 0 and 1 to 0, and the raw dress goes 2 to 1.
            Assert.Equal(new[] { "105001:0", "105002:0", "2302:1" }, bag());
            // After two evolutions the remaining gold no longer covers making 2102.
            Assert.Equal(ErrorID.GoldNotEnough, PlayerRun.Ask<ManufactureMakeDressRsp>(stream, new ManufactureMakeDressReq { productDressId = 2102 }, seen).errCode);
        });
    }
}
