// Stand-in for the game's server: the dressing room (saving an outfit, custom suits), the stage's score and the suits a
// changed bag completes. Outfit points come from World.OutfitScores (the client's ItemDB grades), the level's wanted
// styles from the client's LevelDB, the grade limits from its LevelGradeDB, the player levels from its LevelExpDB.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using Protocols;
using static Protocols.Error;

namespace GameServerStandIn
{
    public partial class Role
    {
        // Custom suits by slot (101...).
        public Dictionary<int, CustomSuit> CustomSuits = new Dictionary<int, CustomSuit>();
        // The completed suits the client was told of (set when it asks for the suit list on entering).
        [JsonIgnore]
        public List<int> KnownSuits;
    }

    public partial class World
    {
        // Custom suit slot -> the VIP grade that opens it.
        public Dictionary<int, int> CustomSuitSlots = new Dictionary<int, int>();
    }

    public static class DressHandlers
    {
        static readonly string[] Unworn = { "Skin", "Head", "Hand" };

        public static void Register(GameServer server)
        {
            server.OnRole<ItemBatchEquipReq>(OnBatchEquip);
            server.OnRole<CustomSuitListReq>(OnCustomSuitList);
            server.OnRole<SaveCustomSuitReq>(OnSaveCustomSuit);
            server.OnRole<EquipBestScoreReq>((c, role, req) => c.Send(new EquipBestScoreRsp()));
            server.OnRole<CalculateScoreReq>(OnCalculateScore);
            server.OnRole<BuyDressTipsReq>(OnBuyDressTips);
        }

        /// <summary>
        /// The items by slot name when every id is a wearable item of ItemDB the role may wear (owned, a default cloth
        /// or its skin), one per slot; null otherwise. Skin, head and hands are the body, not equipment.
        /// </summary>
        internal static Dictionary<string, int> Outfit(Connection c, Role role, IEnumerable<int> ids)
        {
            List<ItemData> items = MallPayHandlers.Rows<ItemData>("ItemDB", "items");
            List<DefaultDressData> defaults = MallPayHandlers.Rows<DefaultDressData>("DefaultEquipDB", "DefaultCloths");
            Dictionary<string, int> outfit = new Dictionary<string, int>();
            foreach (int id in ids)
            {
                ItemData item = items.Find(i => i.id == id);
                if (item == null || item.type >= ItemType.ItemPartCount)
                {
                    return null;
                }
                string slot = item.type.ToString();
                bool allowed = role.CountOf(id) > 0 || defaults.Exists(d => d.ItemId == id) || item.type == ItemType.Skin && role.Attr("Skin") == id;
                if (!allowed || outfit.ContainsKey(slot))
                {
                    return null;
                }
                if (Array.IndexOf(Unworn, slot) < 0)
                {
                    outfit[slot] = id;
                }
            }
            return outfit;
        }

        /// <summary>
        /// The outfit of the mode (0 free: keys by slot name, 1 stage: "Scenario" + slot name) becomes the request's;
        /// the changed equipment attributes go to the client.
        /// </summary>
        static void OnBatchEquip(Connection c, Role role, ItemBatchEquipReq req)
        {
            Dictionary<string, int> outfit = req.type == (int)PlayerEquipMode.Free || req.type == (int)PlayerEquipMode.Scenario ? Outfit(c, role, req.items.Select(i => i.itemId)) : null;
            if (outfit == null)
            {
                c.Send(new ItemBatchEquipRsp { errCode = ErrorID.Failed });
                return;
            }
            string prefix = req.type == (int)PlayerEquipMode.Scenario ? PlayerEquipMode.Scenario.ToString() : "";
            PlayerAttrClientNtf ntf = new PlayerAttrClientNtf();
            foreach (ItemType type in Enum.GetValues(typeof(ItemType)))
            {
                string slot = type.ToString();
                if (type >= ItemType.ItemPartCount || Array.IndexOf(Unworn, slot) >= 0)
                {
                    continue;
                }
                int now, was;
                outfit.TryGetValue(slot, out now);
                role.Equips.TryGetValue(prefix + slot, out was);
                if (now != was)
                {
                    ntf.SetAttr(prefix + slot, now);
                }
                if (now > 0)
                {
                    role.Equips[prefix + slot] = now;
                }
                else
                {
                    role.Equips.Remove(prefix + slot);
                }
            }
            ntf.Encode();
            c.Send(ntf);
            c.Send(new ItemBatchEquipRsp { errCode = ErrorID.Success });
        }

        static void OnCustomSuitList(Connection c, Role role, CustomSuitListReq req)
        {
            CustomSuitListRsp rsp = new CustomSuitListRsp { ErrCode = ErrorID.Success };
            foreach (var suit in role.CustomSuits)
            {
                rsp.suits[suit.Key] = suit.Value;
            }
            c.Send(rsp);
        }

        /// <summary>
        /// A named outfit into an open slot (the role's VIP grade reaches the slot's).
        /// </summary>
        static void OnSaveCustomSuit(Connection c, Role role, SaveCustomSuitReq req)
        {
            int vip;
            bool open = c.World.CustomSuitSlots.TryGetValue(req.pos, out vip) && role.Attr("VIPGrade") >= vip;
            if (!open || req.suit == null || string.IsNullOrWhiteSpace(req.suit.name) || req.suit.equips.Count == 0 || Outfit(c, role, req.suit.equips) == null)
            {
                c.Send(new SaveCustomSuitRsp { error = ErrorID.Failed });
                return;
            }
            role.CustomSuits[req.pos] = new CustomSuit { name = req.suit.name.Trim(), equips = new List<int>(req.suit.equips), UnlockVipGrade = vip };
            c.Send(new SaveCustomSuitRsp { error = ErrorID.Success });
        }

        /// <summary>
        /// The stage outfit of the level being played, scored in the level's main and secondary style (ten per point of
        /// World.OutfitScores); the grade is the first LevelGradeDB limit (S, A, B, C) it reaches, else F. Gold = a tenth
        /// of the score, experience = 10 per grade step; an S also gives the level's SR reward items (twice while the double drops run). A score above the
        /// role's best on the level gets its new rank, with the friends it passes.
        /// </summary>
        static void OnCalculateScore(Connection c, Role role, CalculateScoreReq req)
        {
            LevelData level = MallPayHandlers.Rows<LevelData>("LevelDB", "levels").Find(l => l.Id == role.PlayingLevel);
            if (level == null)
            {
                c.Send(new CalculateScoreRsp { ErrCode = ErrorID.Failed });
                return;
            }
            string prefix = PlayerEquipMode.Scenario.ToString();
            Dictionary<EItemNomarlStyle, int> points = c.World.OutfitScores(role.Equips.Where(e => e.Key.StartsWith(prefix)).Select(e => e.Value));
            CalculateScoreRsp rsp = new CalculateScoreRsp { ErrCode = ErrorID.Success };
            int total = 0;
            foreach (StyleType style in new[] { level.MainStyle, level.SecondaryStyle }.Distinct())
            {
                int v;
                points.TryGetValue((EItemNomarlStyle)style, out v);
                rsp.Scores[(EItemNomarlStyle)style] = 10 * v;
                total += 10 * v;
            }
            rsp.Scores[EItemNomarlStyle.All] = total;
            LevelGradeData limits = MallPayHandlers.Rows<LevelGradeData>("LevelGradeDB", "LevelGrades").Find(g => g.LevelId == level.Id);
            int reached = limits != null ? Array.FindIndex(limits.MinScores, min => total >= min) : -1;
            rsp.Grade = reached >= 0 ? (ScoreGrade)((int)ScoreGrade.S - reached) : ScoreGrade.F;
            rsp.Gold = PassGold(total);
            rsp.Exp = PassExp(rsp.Grade);
            rsp.Rewards.Add(0);
            Dictionary<int, int> items = new Dictionary<int, int>();
            if (rsp.Grade == ScoreGrade.S)
            {
                int twice = ActivityHandlers.Doubled(c.World, LevelTimesRewardDB.LevelTimesRewardType.Scenario, level.ChapterId, level.Difficulties);
                foreach (int id in level.SRrewardItems.Where(id => id != 0))
                {
                    rsp.Rewards.AddRange(Enumerable.Repeat(id, twice));
                    items[id] = twice;
                }
            }
            int best;
            role.LevelScores.TryGetValue(level.Id, out best);
            LevelRankUpdateNtf rank = new LevelRankUpdateNtf { rank = -1, percent = -1, score = total };
            if (total > best && total > role.PlayingScore)
            {
                List<int> others = c.World.Accounts.Where(a => a.Role != null && a.Role != role).Select(a => a.Role.LevelScores.ContainsKey(level.Id) ? a.Role.LevelScores[level.Id] : 0).ToList();
                rank.rank = 1 + others.Count(s => s > total);
                rank.percent = others.Count == 0 ? 100 : 100 * others.Count(s => s < total) / others.Count;
                rsp.Ranking = rank.rank;
                // The friends just passed, best first, with the place each held on the role's and her friends' board.
                int old = Math.Max(best, role.PlayingScore);
                List<Role> board = c.World.Accounts.Select(a => a.Role).Where(r => r == role || (r != null && role.Friends.Contains(r.Id) && r.LevelScores.ContainsKey(level.Id)))
                    .OrderByDescending(r => r == role ? old : r.LevelScores[level.Id]).ToList();
                for (int i = 0; i < board.Count; i++)
                {
                    int score = board[i].LevelScores.GetValueOrDefault(level.Id);
                    if (board[i] != role && score >= old && score < total)
                    {
                        rank.friends.Add(new FriendRankInfo { rank = i + 1, name = board[i].Name, score = score });
                    }
                }
            }
            role.PlayingScore = Math.Max(role.PlayingScore, total);
            if (rsp.Grade > role.PlayingGrade)
            {
                role.PlayingGrade = rsp.Grade;
            }
            Dictionary<string, int> attrs = PassAttrs(role, rsp.Gold, rsp.Exp);
            rsp.Exp = attrs["Experience"];
            MallPayHandlers.Apply(c, role, attrs, items);
            c.Send(rsp);
            c.Send(rank);
        }

        /// <summary>
        /// What a level's pass gives: gold a tenth of the score, experience 10 per grade step.
        /// </summary>
        public static int PassGold(int score)
        {
            return score / 10;
        }

        public static int PassExp(ScoreGrade grade)
        {
            return 10 * (int)grade;
        }

        /// <summary>
        /// The lowest score of a grade (S, A, B or C) on the level (LevelGradeDB), else 0.
        /// </summary>
        public static int GradeScore(int levelId, ScoreGrade grade)
        {
            LevelGradeData limits = MallPayHandlers.Rows<LevelGradeData>("LevelGradeDB", "LevelGrades").Find(g => g.LevelId == levelId);
            int index = (int)ScoreGrade.S - (int)grade;
            return limits != null && index < limits.MinScores.Length ? limits.MinScores[index] : 0;
        }

        /// <summary>
        /// The gold and experience given, and the player levels that the experience reaches (LevelExpDB). The experience
        /// stops at the top level's UpLevelTotalExp: the client has no row for a level above it.
        /// </summary>
        public static Dictionary<string, int> PassAttrs(Role role, int gold, int exp)
        {
            List<UpgradeData> levels = MallPayHandlers.Rows<UpgradeData>("LevelExpDB", "UpgradeDatas");
            exp = Math.Min(exp, Math.Max(0, levels.Select(u => u.UpLevelTotalExp).DefaultIfEmpty(int.MaxValue).Max() - role.Attr("Experience")));
            Dictionary<string, int> attrs = new Dictionary<string, int> { { "Gold", gold }, { "Experience", exp } };
            int total = role.Attr("Experience") + exp;
            int reachedLevel = levels.Where(u => u.UpLevelTotalExp <= total).Select(u => u.Level).DefaultIfEmpty(role.Attr("Level")).Max();
            if (reachedLevel > role.Attr("Level"))
            {
                attrs["Level"] = reachedLevel - role.Attr("Level");
            }
            return attrs;
        }

        /// <summary>
        /// A tip of the level being played, once: the hint for the level's FuzzyTipsCostGold gold, the other two for their
        /// diamonds (nothing taken when short).
        /// </summary>
        static void OnBuyDressTips(Connection c, Role role, BuyDressTipsReq req)
        {
            LevelData level = MallPayHandlers.Rows<LevelData>("LevelDB", "levels").Find(l => l.Id == role.PlayingLevel);
            OtomeLevel state = role.Level(role.PlayingLevel);
            BuyDressTipsRsp rsp = new BuyDressTipsRsp { tipsType = req.tipsType, errCode = ErrorID.Failed };
            if (level != null && state != null)
            {
                bool fuzzy = req.tipsType == EDressTipsType.Fuzzy, primary = req.tipsType == EDressTipsType.Primary;
                bool bought = fuzzy ? state.HasBuyFuzzyTips : primary ? state.HasBuyPrimaryTips : state.HasBuyAdvancedTips;
                string token = fuzzy ? "Gold" : "Diamond";
                int cost = fuzzy ? level.FuzzyTipsCostGold : primary ? level.PrimaryTipCostDiamond : level.AdvancedTipCostDiamond;
                if (!bought && role.Attr(token) < cost)
                {
                    rsp.errCode = fuzzy ? ErrorID.GoldNotEnough : ErrorID.DiamondNotEnough;
                }
                else if (!bought)
                {
                    state.HasBuyFuzzyTips |= fuzzy;
                    state.HasBuyPrimaryTips |= primary;
                    state.HasBuyAdvancedTips |= req.tipsType == EDressTipsType.Advanced;
                    MallPayHandlers.Apply(c, role, new Dictionary<string, int> { { token, -cost } }, new Dictionary<int, int>());
                    rsp.errCode = ErrorID.Success;
                }
            }
            c.Send(rsp);
        }

        /// <summary>
        /// The completed suits (asked on entering the game); from now on the client hears of newly completed ones.
        /// </summary>
        public static void OnSuitList(Connection c, Role role, SuitListReq req)
        {
            role.KnownSuits = c.World.CompletedSuits(role);
            c.Send(new SuitListRsp { suits = role.KnownSuits });
            CountClothes(c, role);
        }

        /// <summary>
        /// The ClothesCount attribute: how many of the wardrobe's clothes (ItemDB isInCloset) the role owns.
        /// </summary>
        static void CountClothes(Connection c, Role role)
        {
            int count = MallPayHandlers.Rows<ItemData>("ItemDB", "items").Count(i => i.isInCloset && i.type < ItemType.ItemPartBegin && role.CountOf(i.id) > 0);
            if (count != role.Attr("ClothesCount"))
            {
                role.Attrs["ClothesCount"] = count;
                PlayerAttrClientNtf ntf = new PlayerAttrClientNtf();
                ntf.SetAttr("ClothesCount", count);
                ntf.Encode();
                c.Send(ntf);
            }
        }

        /// <summary>
        /// After any bag change: the clothes count, and the suits completed since the client was last told (SuitUpdateNtf
        /// with every completed suit, a SuitStateUpdateNtf per new one, which the Hall shows as the suit-complete tip).
        /// </summary>
        public static void BagChanged(Connection c)
        {
            Role role = c.Role;
            if (role == null || role.KnownSuits == null)
            {
                return;
            }
            CountClothes(c, role);
            List<int> completed = c.World.CompletedSuits(role);
            if (completed.SequenceEqual(role.KnownSuits))
            {
                return;
            }
            List<int> added = completed.Except(role.KnownSuits).ToList();
            role.KnownSuits = completed;
            c.Send(new SuitUpdateNtf { suits = completed });
            foreach (int suit in added)
            {
                c.Send(new SuitStateUpdateNtf { suit = suit, state = (int)SuitStatus.COMPLETED });
            }
        }
    }
}
