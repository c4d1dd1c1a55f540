// Stand-in for the game's server: the mall (PlayerBuyMerchandiseReq), buying gold and stamina with diamonds, gift
// packs, activity rewards (ActivityPutRewardReq, dispatched by the activity's type) with the VIP gift bags, and a
// payment that only a test can mark as made. Prices, packs and VIP rows are the client's own table prefabs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using OtomeVipData;
using Protocols;
using static Protocols.Error;

namespace GameServerStandIn
{
    public partial class Role
    {
        // The day GoldTradeTimes and StaminaTradeTimes count for.
        public DateTime TradeDay;
        public List<int> VipGiftsDrawn = new List<int>();
    }

    public partial class World
    {
        // What a gift pack (an item id) holds, per pack.
        public Dictionary<int, List<RewardItem>> GiftPackContents = new Dictionary<int, List<RewardItem>>();
    }

    public static class MallPayHandlers
    {
        public delegate void PutRewardHandler(Connection c, Role role, ActivityPutRewardReq req, ActivityPutRewardRsp rsp);

        /// <summary>
        /// ActivityPutRewardReq by the activity's type: set rsp.error (and give the reward); the dispatcher sends rsp.
        /// </summary>
        public static readonly Dictionary<ActivityType, PutRewardHandler> PutReward = new Dictionary<ActivityType, PutRewardHandler>();

        /// <summary>
        /// What follows a successful ActivityPutRewardRsp of the type (e.g. the activity's new detail), by activity id.
        /// </summary>
        public static readonly Dictionary<ActivityType, Action<Connection, Role, int>> AfterPutReward = new Dictionary<ActivityType, Action<Connection, Role, int>>();

        static readonly JsonSerializerOptions s_Json = new JsonSerializerOptions
        {
            IncludeFields = true,
            PropertyNameCaseInsensitive = true,
            Converters = { new JsonStringEnumConverter() },
        };
        static string s_Prefabs;

        public static void Register(GameServer server)
        {
            server.OnRole<PlayerBuyMerchandiseReq>(OnBuy);
            server.OnRole<GoldTradeReq>((c, role, req) => c.Send(new GoldTradeRsp { error = Trade(c, role, RewardType.Gold) }));
            server.OnRole<StaminaTradeReq>((c, role, req) => c.Send(new StaminaTradeRsp { error = Trade(c, role, RewardType.Stamina) }));
            server.OnRole<GiftPackOpenReq>(OnGiftPackOpen);
            server.OnRole<ActivityPutRewardReq>(OnPutReward);
            PutReward[ActivityType.VipGiftBag] = OnVipGift;
        }

        /// <summary>
        /// The serialized fields of the table component in the client's Assets/Resources/Prefabs/NAME.prefab; with a path
        /// and a type, of that component on the child at the path (as the prefab's refs name it).
        /// </summary>
        public static JsonElement ClientTable(string name, string path = "", string type = null)
        {
            if (s_Prefabs == null)
            {
                foreach (string start in new string[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                {
                    for (string dir = Path.GetFullPath(start); dir != null && s_Prefabs == null; dir = Path.GetDirectoryName(dir))
                    {
                        if (Directory.Exists(Path.Combine(dir, "Assets", "Resources", "Prefabs")))
                        {
                            s_Prefabs = Path.Combine(dir, "Assets", "Resources", "Prefabs");
                        }
                    }
                }
            }
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(Path.Combine(s_Prefabs, name + ".prefab"))))
            {
                JsonElement node = doc.RootElement;
                foreach (string child in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
                {
                    node = node.GetProperty("children").EnumerateArray().First(n => n.GetProperty("name").GetString() == child);
                }
                return node.GetProperty("components").EnumerateArray().First(c => type == null || c.GetProperty("type").GetString() == type).GetProperty("fields").Clone();
            }
        }

        public static List<T> Rows<T>(string table, string field)
        {
            JsonElement rows;
            return ClientTable(table).TryGetProperty(field, out rows) ? rows.Deserialize<List<T>>(s_Json) : new List<T>();
        }

        static string AttrKey(RewardType type)
        {
            switch (type)
            {
                case RewardType.Exp: return "Experience";
                case RewardType.PKPoint: return "PkPoint";
                case RewardType.FourClove: return "TreasureBoxToken";
                case RewardType.FourCloveFragment: return "TreasureBoxTokenFragment";
                case RewardType.Crown: return "TreasureCrown";
                case RewardType.Grade: return "Level";
                default: return type.ToString();
            }
        }

        /// <summary>
        /// Changes attributes and bag counts (item id -> change) and tells the client: ItemUpdateNtf, PlayerAttrClientNtf (and
        /// the systems that a new level or pass opens, the VIP daily gift of a new VIP grade).
        /// </summary>
        public static void Apply(Connection c, Role role, Dictionary<string, int> attrs, Dictionary<int, int> items)
        {
            ItemUpdateNtf itemNtf = new ItemUpdateNtf();
            foreach (var change in items)
            {
                GridItem item = role.Items.Find(i => i.ItemId == change.Key);
                if (item == null)
                {
                    item = new GridItem { ItemId = change.Key };
                    role.Items.Add(item);
                }
                item.Count += change.Value;
                item.UpdateTime = DateTime.Now;
                itemNtf.updateData.Add(item);
            }
            if (itemNtf.updateData.Count > 0)
            {
                role.BagVersion++;
                itemNtf.version = c.World.Version(role.BagVersion);
                c.Send(itemNtf);
            }
            if (attrs.Count > 0)
            {
                PlayerAttrClientNtf attrNtf = new PlayerAttrClientNtf();
                foreach (var change in attrs)
                {
                    if (change.Key == "Diamond" && change.Value < 0)
                    {
                        RechargeActivityHandlers.Spent(c.World, role, -change.Value);
                    }
                    role.Attrs[change.Key] = role.Attr(change.Key) + change.Value;
                    attrNtf.SetAttr(change.Key, role.Attrs[change.Key]);
                }
                attrNtf.Encode();
                c.Send(attrNtf);
                if (attrs.ContainsKey("Level") || attrs.ContainsKey("PassLevelId"))
                {
                    SystemUnlockHandlers.Check(c, role);
                }
                if (attrs.ContainsKey("VIPGrade"))
                {
                    MailQuestAchievementHandlers.VipDaysGift(c, role, true);
                }
            }
        }

        /// <summary>
        /// Gives rewards: items (value = item id) into the bag, other kinds value x count (each at least 1, as the
        /// reward popup counts them) onto their attribute.
        /// </summary>
        public static void Give(Connection c, Role role, IEnumerable<RewardItem> rewards)
        {
            Dictionary<string, int> attrs = new Dictionary<string, int>();
            Dictionary<int, int> items = new Dictionary<int, int>();
            foreach (RewardItem r in rewards)
            {
                if (r.type == RewardType.Item)
                {
                    items[r.value] = (items.ContainsKey(r.value) ? items[r.value] : 0) + r.count;
                }
                else
                {
                    string key = AttrKey(r.type);
                    attrs[key] = (attrs.ContainsKey(key) ? attrs[key] : 0) + Math.Max(1, r.value) * Math.Max(1, r.count);
                }
            }
            Apply(c, role, attrs, items);
        }

        /// <summary>
        /// The goods are the client's ItemMallDB rows (by Id); the price is the row's, discounted when it is on
        /// discount, in gold (PayType 0) or diamonds. Clothes are sold once; nothing is taken unless all is affordable.
        /// </summary>
        static void OnBuy(Connection c, Role role, PlayerBuyMerchandiseReq req)
        {
            List<ItemMallData> goods = Rows<ItemMallData>("ItemMallDB", "MallDatas");
            List<ItemData> itemRows = Rows<ItemData>("ItemDB", "items");
            int gold = 0, diamond = 0;
            Dictionary<int, int> items = new Dictionary<int, int>();
            ErrorID error = req.items.Count == 0 ? ErrorID.Failed : ErrorID.Success;
            foreach (BuyGoodsItem buy in req.items)
            {
                ItemMallData row = goods.Find(g => g.Id == buy.id);
                ItemData item = row != null ? itemRows.Find(i => i.id == row.ItemId) : null;
                bool once = item != null && item.type < ItemType.ItemPartBegin;
                if (item == null || !row.IsActive(DateTime.Now) || buy.count <= 0 || items.ContainsKey(row.ItemId)
                    || once && (buy.count > 1 || role.CountOf(row.ItemId) > 0))
                {
                    error = ErrorID.Failed;
                    break;
                }
                int price = row.IsOnDiscount && row.Discount > 0 && row.Discount < 100 ? (int)(row.Price / 100f * row.Discount + 0.5f) : row.Price;
                if (row.PayType == 0)
                {
                    gold += price * buy.count;
                }
                else
                {
                    diamond += price * buy.count;
                }
                items[row.ItemId] = buy.count;
            }
            if (error == ErrorID.Success)
            {
                error = role.Attr("Gold") < gold ? ErrorID.GoldNotEnough : role.Attr("Diamond") < diamond ? ErrorID.DiamondNotEnough : ErrorID.Success;
            }
            if (error == ErrorID.Success)
            {
                Apply(c, role, new Dictionary<string, int> { { "Gold", -gold }, { "Diamond", -diamond } }, items);
            }
            c.Send(new PlayerBuyMerchandiseRsp { req = req, error = error });
        }

        /// <summary>
        /// On the role's first login, heartbeat or trade of a day (the world's clock) the day's trade counts go back to
        /// 0; a client in the game is sent the counts and told of the new day.
        /// </summary>
        public static void NewDay(Connection c, Role role, bool inGame)
        {
            if (role.TradeDay == c.World.Clock().Date)
            {
                return;
            }
            role.TradeDay = c.World.Clock().Date;
            Dictionary<string, int> reset = new Dictionary<string, int> { { "GoldTradeTimes", -role.Attr("GoldTradeTimes") }, { "StaminaTradeTimes", -role.Attr("StaminaTradeTimes") } };
            if (inGame)
            {
                Apply(c, role, reset, new Dictionary<int, int>());
                c.Send(new NewDayNtf());
            }
            else
            {
                role.Attrs["GoldTradeTimes"] = 0;
                role.Attrs["StaminaTradeTimes"] = 0;
            }
        }

        /// <summary>
        /// The day's n-th trade (from 0) costs and gives what BuyGoldCostDB's row of that Time says (past the rows: the
        /// last one); the day allows ConstValueDB's NormalBuy*Times plus the VIP grade's AddBuy*Times.
        /// </summary>
        static ErrorID Trade(Connection c, Role role, RewardType type)
        {
            NewDay(c, role, true);
            bool gold = type == RewardType.Gold;
            string timesKey = gold ? "GoldTradeTimes" : "StaminaTradeTimes";
            int times = role.Attr(timesKey);
            JsonElement consts = ClientTable("ConstValueDB").GetProperty("ConstValuedata");
            int max = consts.EnumerateArray().Where(e => e.GetProperty("Key").GetString() == (gold ? "NormalBuyGoldTimes" : "NormalBuyStaminaTimes"))
                .Select(e => e.GetProperty("Value").GetInt32()).FirstOrDefault();
            VipPrivilegeData vip = Rows<VipPrivilegeData>("VipInfoDB", "VipDatas").Find(v => v.VipGrade == role.Attr("VIPGrade"));
            if (vip != null)
            {
                max += gold ? vip.AddBuyGoldTimes : vip.AddBuyStaminaTimes;
            }
            int cost = 0, gain = 0;
            if (gold)
            {
                List<BuyGoldCostInfo> rows = Rows<BuyGoldCostInfo>("BuyGoldCostDB", "buyGoldInfos");
                BuyGoldCostInfo row = rows.Find(r => r.Time == times);
                row = rows.Exists(r => r.Time == times) || rows.Count <= 1 ? row : rows[rows.Count - 1];
                cost = row.CostDiamondValue;
                gain = row.CanGetGoldValeu;
            }
            else
            {
                List<BuyStaminaCostInfo> rows = Rows<BuyStaminaCostInfo>("BuyGoldCostDB", "buyStaminaInfos");
                BuyStaminaCostInfo row = rows.Find(r => r.Time == times);
                row = rows.Exists(r => r.Time == times) || rows.Count <= 1 ? row : rows[rows.Count - 1];
                cost = row.CostDiamondValue;
                gain = row.GetStaminaValue;
            }
            if (times >= max || gain <= 0)
            {
                return ErrorID.Failed;
            }
            if (role.Attr("Diamond") < cost)
            {
                return ErrorID.DiamondNotEnough;
            }
            Apply(c, role, new Dictionary<string, int> { { "Diamond", -cost }, { type.ToString(), gain }, { timesKey, 1 } }, new Dictionary<int, int>());
            return ErrorID.Success;
        }

        /// <summary>
        /// Takes giftCount packs from the bag and gives their contents that many times (a lucky bag: one drawn entry each).
        /// </summary>
        static void OnGiftPackOpen(Connection c, Role role, GiftPackOpenReq req)
        {
            List<RewardItem> contents, pool;
            GiftPackOpenRsp rsp = new GiftPackOpenRsp();
            bool lucky = c.World.RechargeRules.RandomGiftPacks.TryGetValue(req.giftId, out pool);
            if (req.giftCount <= 0 || role.CountOf(req.giftId) < req.giftCount || !c.World.GiftPackContents.TryGetValue(req.giftId, out contents) && !lucky)
            {
                rsp.error = ErrorID.Failed;
                c.Send(rsp);
                return;
            }
            Apply(c, role, new Dictionary<string, int>(), new Dictionary<int, int> { { req.giftId, -req.giftCount } });
            foreach (RewardItem r in lucky ? new List<RewardItem>() : contents)
            {
                rsp.lstAwards.Add(new RewardItem { type = r.type, value = r.value, count = Math.Max(1, r.count) * req.giftCount });
            }
            rsp.lstAwards.AddRange(lucky ? RechargeActivityHandlers.DrawBags(c.World, pool, req.giftCount) : new List<RewardItem>());
            Give(c, role, rsp.lstAwards);
            c.Send(rsp);
        }

        static void OnPutReward(Connection c, Role role, ActivityPutRewardReq req)
        {
            ActivityRow row = c.World.Activities.Find(a => a.Id == req.id);
            PutRewardHandler handler;
            ActivityPutRewardRsp rsp = new ActivityPutRewardRsp { id = req.id, req = req, error = ErrorID.Failed };
            if (row != null && PutReward.TryGetValue(row.Type, out handler))
            {
                handler(c, role, req, rsp);
            }
            c.Send(rsp);
            Action<Connection, Role, int> after;
            if (rsp.error == ErrorID.Success && AfterPutReward.TryGetValue(row.Type, out after))
            {
                after(c, role, req.id);
            }
        }

        /// <summary>
        /// Each VIP grade's gift (VipTreasureBoxDB) can be drawn once the role has the grade, and only once.
        /// </summary>
        public static ActivityVipDetailNtf VipDetail(Role role, int id)
        {
            ActivityVipDetailNtf ntf = new ActivityVipDetailNtf { id = id };
            SortedDictionary<int, GiftBagRewardState> states = new SortedDictionary<int, GiftBagRewardState>();
            foreach (VipTreasureBoxData box in Rows<VipTreasureBoxData>("VipTreasureBoxDB", "AllVipTreasureBoxDatas"))
            {
                bool drawn = role.VipGiftsDrawn.Contains(box.VipGrade);
                states[box.VipGrade] = new GiftBagRewardState { CanDraw = !drawn && box.VipGrade <= role.Attr("VIPGrade"), HasDraw = drawn };
            }
            ntf.VipGiftBagStates[VipGiftBagType.GradeGiftBag] = states;
            return ntf;
        }

        static void OnVipGift(Connection c, Role role, ActivityPutRewardReq req, ActivityPutRewardRsp rsp)
        {
            VipTreasureBoxData box = Rows<VipTreasureBoxData>("VipTreasureBoxDB", "AllVipTreasureBoxDatas").Find(b => b.VipGrade == req.index);
            if (box == null || req.index < 1 || req.index > role.Attr("VIPGrade"))
            {
                return;
            }
            if (role.VipGiftsDrawn.Contains(req.index))
            {
                rsp.error = ErrorID.HasDrawed;
                return;
            }
            List<RewardItem> rewards = new List<RewardItem>();
            for (int i = 0; i < box.RewardTypes.Count && i < box.RewardCounts.Count; i++)
            {
                bool item = box.RewardTypes[i] == RewardType.Item;
                rewards.Add(new RewardItem { type = box.RewardTypes[i], value = item && i < box.RewardIds.Count ? box.RewardIds[i] : 1, count = box.RewardCounts[i] });
            }
            role.VipGiftsDrawn.Add(req.index);
            Give(c, role, rewards);
            c.Send(VipDetail(role, req.id));
            rsp.error = ErrorID.Success;
        }

        /// <summary>
        /// The VIP grade that this much VIP exp reaches (VipInfoDB NeedExp).
        /// </summary>
        public static int VipGrade(int exp)
        {
            return Rows<VipPrivilegeData>("VipInfoDB", "VipDatas").Where(v => v.NeedExp <= exp).Select(v => v.VipGrade).DefaultIfEmpty(0).Max();
        }

        /// <summary>
        /// ONLY TESTS CALL THIS: records the pay pack (PayInfoDB ProductID) as paid for the account, as the payment
        /// platform would tell the server. Gives the pack's diamonds and VIP exp (VIP grade by VipInfoDB NeedExp), offers
        /// its guild red envelope and sends TradeRsp to the role's connection. Nothing in the normal run reaches it.
        /// </summary>
        public static void MarkPaidForTest(GameServer server, string account, int productId)
        {
            lock (server.World)
            {
                Role role = server.World.FindAccount(account).Role;
                Connection c = server.ConnectionOf(role);
                PayItemInfoData pack = Rows<PayItemInfoData>("PayInfoDB", "PayInfoDatas").Find(p => p.ProductID == productId);
                int exp = role.Attr("VIPExp") + pack.Recharge;
                int grade = VipGrade(exp);
                Apply(c, role, new Dictionary<string, int> { { "Diamond", pack.Recharge + pack.ExtraDiamond }, { "VIPExp", pack.Recharge },
                    { "VIPGrade", Math.Max(0, grade - role.Attr("VIPGrade")) } }, new Dictionary<int, int>());
                RechargeActivityHandlers.Paid(c, role, pack);
                GuildHandlers.OfferEnvelope(c, role, pack);
                c.Send(new TradeRsp { RoleID = role.Id.ToString(), locOrderID = DateTime.Now.Ticks.ToString("x"), isSuccess = ErrorID.Success, orderInfo = productId.ToString() });
            }
        }
    }
}
