// Stand-in for the game's server: the workshop (make, dye, evolve, evolution wishes, dress effects, crystals), each
// request applied from the client's own tables (ManufactureMakeDB, ManufactureColorationDB, ManufactureEvolutionDB, EvolutionWishDB).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using Protocols;
using static Protocols.Error;

namespace GameServerStandIn
{
    public partial class World
    {
        [JsonIgnore]
        public Random EvolutionDice = new Random();
    }

    public static class ManufactureHandlers
    {
        public static void Register(GameServer server)
        {
            server.OnRole<ManufactureInfoReq>((c, role, req) => c.Send(new ManufactureInfoRsp { errCode = ErrorID.Success }));
            server.OnRole<ManufactureMakeDressReq>(OnMake);
            server.OnRole<ManufactureDyeDressReq>(OnDye);
            server.OnRole<ManufactureEvolveDressReq>(OnEvolve);
            server.OnRole<ManufactureBuyWishingReq>(OnBuyWishing);
        }

        /// <summary>
        /// The drawing paper must be held (it stays); the gold and the materials are taken, the dress added.
        /// </summary>
        static void OnMake(Connection c, Role role, ManufactureMakeDressReq req)
        {
            MakeData row = MallPayHandlers.Rows<MakeData>("ManufactureMakeDB", "MakeDatas").Find(m => m.ProductId == req.productDressId);
            ManufactureMakeDressRsp rsp = new ManufactureMakeDressRsp { productDressId = req.productDressId };
            Dictionary<int, int> take = row != null ? Needs(row.Materials) : null;
            rsp.errCode = row == null || role.CountOf(row.DrawingPaperId) < 1 ? ErrorID.Failed : Shortage(role, row.ConsumeGold, 0, take);
            if (rsp.errCode == ErrorID.Success)
            {
                Apply(c, role, -row.ConsumeGold, 0, take, new Dictionary<int, int> { { row.ProductId, 1 } });
            }
            c.Send(rsp);
        }

        /// <summary>
        /// The target is the recipe's product or one of its materials; the raw dress is one of the other two. The
        /// target's dye, the gold and the raw dress are taken, the dyed dress added.
        /// </summary>
        static void OnDye(Connection c, Role role, ManufactureDyeDressReq req)
        {
            ColorationData row = MallPayHandlers.Rows<ColorationData>("ManufactureColorationDB", "ColorationDatas").Find(m => m.Id == req.Id);
            ManufactureDyeDressRsp rsp = new ManufactureDyeDressRsp { Id = req.Id, productDressId = req.productDressId };
            int dye = 0;
            if (row != null)
            {
                int[] dresses = { row.ProductId, row.Material1Id, row.Material2Id };
                int[] dyes = { row.ProductDyeId, row.Material1DyeId, row.Material2DyeId };
                int target = Array.IndexOf(dresses, req.productDressId);
                if (target >= 0 && req.rawDressId != req.productDressId && Array.IndexOf(dresses, req.rawDressId) >= 0)
                {
                    dye = dyes[target];
                }
            }
            Dictionary<int, int> take = new Dictionary<int, int>();
            if (dye != 0)
            {
                take[dye] = row.DyeCount;
                take[req.rawDressId] = 1;
            }
            rsp.errCode = dye == 0 ? ErrorID.Failed : Shortage(role, row.CostGold, 0, take);
            if (rsp.errCode == ErrorID.Success)
            {
                Apply(c, role, -row.CostGold, 0, take, new Dictionary<int, int> { { req.productDressId, 1 } });
            }
            c.Send(rsp);
        }

        /// <summary>
        /// Takes the gold, the wish (if one is used) and the materials; the chance is the row's percent plus the
        /// wish's share of it (as EvolutionShow shows it). Success adds the evolved dress. A failure takes them too,
        /// the raw dress (the last material) with them, unless the role holds the level's charm (the Evolution screen's
        /// EvolutionShow.UsedItems): then the charm is used up and the dress comes back (EvolutionResult's failed
        /// comment with the charm, EvolutionReturnShow).
        /// </summary>
        static void OnEvolve(Connection c, Role role, ManufactureEvolveDressReq req)
        {
            EvolutionData row = MallPayHandlers.Rows<EvolutionData>("ManufactureEvolutionDB", "EvolutionDatas").Find(m => m.Id == req.productDressId);
            EvolutionWishData wish = req.supplicationId != 0 ? MallPayHandlers.Rows<EvolutionWishData>("EvolutionWishDB", "WishData").Find(w => w.Id == req.supplicationId) : null;
            ManufactureEvolveDressRsp rsp = new ManufactureEvolveDressRsp();
            Dictionary<int, int> take = row != null ? Needs(row.Materials) : null;
            if (wish != null && take != null)
            {
                take[wish.Id] = take.ContainsKey(wish.Id) ? take[wish.Id] + 1 : 1;
            }
            rsp.errCode = row == null || row.EvolveLevel < 2 ? ErrorID.Failed
                : req.supplicationId != 0 && (wish == null || wish.EvolveLevel != row.EvolveLevel - 1) ? ErrorID.Failed
                : Shortage(role, row.CostGold, 0, take);
            if (rsp.errCode == ErrorID.Success)
            {
                int percent = row.Percent + (wish != null ? wish.Percent * row.Percent / 100 : 0);
                bool success = c.World.EvolutionDice.Next(100) < percent;
                Dictionary<int, int> give = new Dictionary<int, int>();
                if (success)
                {
                    rsp.result = EEvolveResult.success;
                    rsp.productDressId = row.Id;
                    give[row.Id] = 1;
                }
                else
                {
                    rsp.result = EEvolveResult.failed;
                    int charm = MallPayHandlers.ClientTable("Scenes/Evolution", "UI/EvolutionShow", "EvolutionShow").GetProperty("UsedItems").EnumerateArray()
                        .Where(u => u.GetProperty("UsedLevel").GetInt32() == row.EvolveLevel).Select(u => u.GetProperty("ItemId").GetInt32()).FirstOrDefault();
                    if (role.CountOf(charm) > 0)
                    {
                        MaterialEntry raw = row.Materials[row.Materials.Count - 1];
                        take[raw.ItemId] -= raw.Count;
                        take[charm] = take.GetValueOrDefault(charm) + 1;
                    }
                }
                Apply(c, role, -row.CostGold, 0, take, give);
            }
            c.Send(rsp);
        }

        /// <summary>
        /// Buys evolution wishes at the row's price each: diamonds when it has one, else gold.
        /// </summary>
        static void OnBuyWishing(Connection c, Role role, ManufactureBuyWishingReq req)
        {
            EvolutionWishData wish = MallPayHandlers.Rows<EvolutionWishData>("EvolutionWishDB", "WishData").Find(w => w.Id == req.itemId);
            ManufactureBuyWishingRsp rsp = new ManufactureBuyWishingRsp();
            int diamond = wish != null && wish.Diamond > 0 ? wish.Diamond * req.itemCount : 0;
            int gold = wish != null && wish.Diamond <= 0 ? wish.Gold * req.itemCount : 0;
            rsp.errorCode = wish == null || req.itemCount <= 0 || diamond + gold <= 0 ? ErrorID.Failed
                : Shortage(role, gold, diamond, null);
            if (rsp.errorCode == ErrorID.Success)
            {
                Apply(c, role, -gold, -diamond, null, new Dictionary<int, int> { { wish.Id, req.itemCount } });
            }
            c.Send(rsp);
        }

        static Dictionary<int, int> Needs(List<MaterialEntry> materials)
        {
            Dictionary<int, int> needs = new Dictionary<int, int>();
            foreach (MaterialEntry m in materials)
            {
                needs[m.ItemId] = (needs.ContainsKey(m.ItemId) ? needs[m.ItemId] : 0) + m.Count;
            }
            return needs;
        }

        static ErrorID Shortage(Role role, int gold, int diamond, Dictionary<int, int> items)
        {
            if (role.Attr("Gold") < gold)
            {
                return ErrorID.GoldNotEnough;
            }
            if (role.Attr("Diamond") < diamond)
            {
                return ErrorID.DiamondNotEnough;
            }
            return items != null && items.Any(i => role.CountOf(i.Key) < i.Value) ? ErrorID.Failed : ErrorID.Success;
        }

        /// <summary>
        /// Changes gold/diamonds and the bag (an item both taken and given counts once, netted) through MallPayHandlers.Apply,
        /// which tells the client.
        /// </summary>
        static void Apply(Connection c, Role role, int gold, int diamond, Dictionary<int, int> take, Dictionary<int, int> give)
        {
            Dictionary<int, int> deltas = new Dictionary<int, int>();
            foreach (var t in take ?? new Dictionary<int, int>())
            {
                deltas[t.Key] = -t.Value;
            }
            foreach (var g in give ?? new Dictionary<int, int>())
            {
                deltas[g.Key] = (deltas.ContainsKey(g.Key) ? deltas[g.Key] : 0) + g.Value;
            }
            Dictionary<string, int> attrs = new Dictionary<string, int> { { "Gold", gold }, { "Diamond", diamond } };
            MallPayHandlers.Apply(c, role, attrs.Where(a => a.Value != 0).ToDictionary(a => a.Key, a => a.Value),
                deltas.Where(d => d.Value != 0).ToDictionary(d => d.Key, d => d.Value));
        }
    }
}
