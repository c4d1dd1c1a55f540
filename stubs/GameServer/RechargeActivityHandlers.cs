// Stand-in for the game's server: the recharge-linked activities. First recharge, accumulated recharge, daily pay, the
// month card and the red packet's double count the payments the platform confirmed (here only a test's own, see
// MallPayHandlers.MarkPaidForTest); accumulated consume counts the diamonds spent anywhere; the lucky cat and the lucky
// bag take diamonds. Tiers, prices and rewards are the client's own table prefabs; what only the server knows (the cat's
// odds and the other players' draws, the red packet's gifts, a bag's contents) is in seed.json "rechargeRules".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using OtomeVipData;
using Protocols;
using static Protocols.Error;

namespace GameServerStandIn
{
    public class Payment
    {
        public int ProductId;
        public DateTime Time;
    }

    public class RechargeRules
    {
        // Lucky cat: a draw returns the grade's cost times one of these percentages; the draws of the server, newest first.
        public List<int> PlutusCatRates = new List<int>();
        public List<PlutusCatPost> PlutusCatPosts = new List<PlutusCatPost>();
        // Red packet: the gifts a packet may hold; a recharge lets it be drawn this many times over.
        public List<int> RedPacketGifts = new List<int>();
        public int RedPacketMultiple = 2;
        public int MonthCardDays = 30;
        public bool RandomGiftDiscount;
        // A lucky bag (item id) holds one of these, drawn when it is opened.
        public Dictionary<int, List<RewardItem>> RandomGiftPacks = new Dictionary<int, List<RewardItem>>();
    }

    public partial class Role
    {
        public List<Payment> Payments = new List<Payment>();
    }

    public partial class World
    {
        public RechargeRules RechargeRules = new RechargeRules();
        [JsonIgnore]
        public Random RechargeDice = new Random();
    }

    public static class RechargeActivityHandlers
    {
        const int PostCount = 30;
        const int Got = 1, Opened = 2, Direct = 3, Double = 4;
        static readonly ActivityType[] s_PaidTypes = { ActivityType.FirstRecharge, ActivityType.AccRecharge, ActivityType.DailyPay, ActivityType.RedPacket, ActivityType.MonthCard };

        public static void Register(GameServer server)
        {
            server.OnRole<ActivityFirstRechargeGiftReq>(OnFirstRechargeGift);
            server.OnRole<ActivityAccRechargeGiftReq>(OnAccRechargeGift);
            server.OnRole<ActivityAccConsumeGiftReq>(OnAccConsumeGift);
            server.OnRole<ActivityPlutusCatPostListReq>((c, role, req) => c.Send(new ActivityPlutusCatPostListRsp { id = req.id,
                ErrCode = Known(c.World, req.id, ActivityType.PlutusCat) ? ErrorID.Success : ErrorID.Failed, PostList = c.World.RechargeRules.PlutusCatPosts.Take(PostCount).ToList() }));
            server.OnRole<ActivityPlutusCatGiftReq>(OnPlutusCatGift);
            server.OnRole<ActivityRedPacketOpReq>(OnRedPacketOp);
            server.OnRole<ActivityMonthCardGiftReq>(OnMonthCardGift);
            server.OnRole<ActivityBuyRandomGiftBagReq>(OnBuyRandomGiftBag);
            MallPayHandlers.PutReward[ActivityType.RedPacket] = OnRedPacketDraw;
            MallPayHandlers.PutReward[ActivityType.DailyPay] = OnDailyPayDraw;
            MallPayHandlers.AfterPutReward[ActivityType.RedPacket] = (c, role, id) => c.Send(RedPacketDetail(c.World, role, id));
        }

        static bool Known(World w, int id, ActivityType type)
        {
            return w.Activities.Exists(a => a.Id == id && a.Type == type);
        }

        static List<PayItemInfoData> Packs()
        {
            return MallPayHandlers.Rows<PayItemInfoData>("PayInfoDB", "PayInfoDatas");
        }

        static ActivityLocalData LocalRow(int id)
        {
            return MallPayHandlers.Rows<ActivityLocalData>("ActivityLocalDB", "localActivityDatas").Find(r => r.Id == id);
        }

        static bool Paid(Role role, int productId)
        {
            return role.Payments.Exists(p => p.ProductId == productId);
        }

        /// <summary>
        /// What a pack hands out besides its diamonds (PayInfoDB Gift* columns; the gift suit's pieces one each).
        /// </summary>
        static List<RewardItem> Gifts(PayItemInfoData pack)
        {
            List<RewardItem> gifts = new List<RewardItem>();
            foreach (var token in new[] { Tuple.Create(RewardType.PKPoint, pack.GiftPK), Tuple.Create(RewardType.Stamina, pack.GiftStamina),
                Tuple.Create(RewardType.Gold, pack.GiftGold), Tuple.Create(RewardType.Diamond, pack.GiftDiamond) }.Where(t => t.Item2 > 0))
            {
                gifts.Add(new RewardItem { type = token.Item1, value = token.Item2, count = 1 });
            }
            string[] ids = (pack.GiftItem ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            string[] counts = (pack.ItemCount ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < ids.Length && ids.Length == counts.Length; i++)
            {
                if (int.Parse(ids[i]) != 0)
                {
                    gifts.Add(new RewardItem { type = RewardType.Item, value = int.Parse(ids[i]), count = Math.Max(1, int.Parse(counts[i])) });
                }
            }
            SuitData suit = MallPayHandlers.Rows<SuitData>("SuitDataDB", "SuitDataList").Find(s => s.SuitId == pack.GiftSuit);
            gifts.AddRange((suit != null ? suit.SuitIds : new List<int>()).Select(i => new RewardItem { type = RewardType.Item, value = i, count = 1 }));
            return gifts;
        }

        /// <summary>
        /// A payment the platform confirmed: kept for the activities that count payments, the month card's days when the
        /// pack is the month card (priced as ActivityMonthCardDB's card), a mini pack's gifts; the activities hear of it.
        /// </summary>
        public static void Paid(Connection c, Role role, PayItemInfoData pack)
        {
            role.Payments.Add(new Payment { ProductId = pack.ProductID, Time = c.World.Clock() });
            ActivityMonthCardData card = MallPayHandlers.Rows<ActivityMonthCardData>("ActivityMonthCardDB", "activityMonthCardData").FirstOrDefault();
            foreach (ActivityRow row in c.World.Activities)
            {
                ActivityLocalData local = LocalRow(row.Id);
                if (row.Type == ActivityType.MonthCard && card != null && pack.RBMPrice == card.Price)
                {
                    ActivityState state = role.ActivityState(row.Id);
                    state.Days += c.World.RechargeRules.MonthCardDays;
                    state.Total += c.World.RechargeRules.MonthCardDays;
                    MonthCardQuest(c, role, QuestState.Reach);
                }
                if (row.Type == ActivityType.MiniRecharge && local != null && local.Param1 == pack.ProductID.ToString())
                {
                    MallPayHandlers.Give(c, role, Gifts(pack));
                }
                if (Array.IndexOf(s_PaidTypes, row.Type) >= 0)
                {
                    c.Send(Detail(c, role, row));
                }
            }
        }

        /// <summary>
        /// Diamonds the role spent (MallPayHandlers.Apply): counted by each accumulated-consume activity.
        /// </summary>
        public static void Spent(World w, Role role, int diamonds)
        {
            foreach (ActivityRow row in w.Activities.Where(a => a.Type == ActivityType.AccConsume))
            {
                role.ActivityState(row.Id).Collected += diamonds;
            }
        }

        public static bool NeedPrompt(Connection c, Role role, ActivityRow row)
        {
            ActivityState state = role.ActivityState(row.Id);
            switch (row.Type)
            {
                case ActivityType.FirstRecharge:
                    return FirstRechargeDetail(c.World, role, row.Id).GiftStatus.ContainsValue(FirstRechargeGiftStatus.Acceptable);
                case ActivityType.AccRecharge:
                    return RechargeTiers().Any(t => t.Recharge <= Recharged(role) && !state.Drawn.Contains(t.ID));
                case ActivityType.AccConsume:
                    return ConsumeTiers().Any(t => t.Consume <= state.Collected && !state.Drawn.Contains(t.ID));
                case ActivityType.PlutusCat:
                    return state.Drawn.Count < CatGrades().Count;
                case ActivityType.RedPacket:
                    RedPacketInfo packet = RedPacketDetail(c.World, role, row.Id).RedPacket;
                    return !packet.HasDrawDirect && !packet.HasDrawDouble;
                case ActivityType.DailyPay:
                    return DailyPayDetail(c.World, role, row.Id).states.ContainsValue(EDrawState.Enable);
                case ActivityType.MonthCard:
                    return state.Days > 0 && state.Day != c.World.Clock().Date;
                case ActivityType.RandomGiftBag:
                    ActivityRandomGiftData bag = Bag(row.Id);
                    return bag != null && role.CountOf(bag.GiftBagId) > 0;
            }
            return false;
        }

        public static ProtoBody Detail(Connection c, Role role, ActivityRow row)
        {
            ActivityState state = role.ActivityState(row.Id);
            switch (row.Type)
            {
                case ActivityType.FirstRecharge:
                    return FirstRechargeDetail(c.World, role, row.Id);
                case ActivityType.MiniRecharge:
                    // The mini pack (ActivityLocalDB Param1) in the first-recharge detail's form: open until paid, when
                    // its gifts came; the packs' doubles as there.
                    ActivityFirstRechargeInfoRsp mini = FirstRechargeDetail(c.World, role, row.Id);
                    ActivityLocalData local = LocalRow(row.Id);
                    mini.GiftStatus = Packs().Where(p => local != null && p.ProductID.ToString() == local.Param1)
                        .ToDictionary(p => p.ProductID, p => Paid(role, p.ProductID) ? FirstRechargeGiftStatus.Closed : FirstRechargeGiftStatus.Available);
                    return mini;
                case ActivityType.AccRecharge:
                    return new ActivityAccRechargeInfoRsp { id = row.Id, AccDiamond = Recharged(role), AcceptedGift = state.Drawn.ToList() };
                case ActivityType.AccConsume:
                    return new ActivityAccConsumeInfoRsp { id = row.Id, AccConsumeDiamond = state.Collected, AcceptedGifts = state.Drawn.ToList() };
                case ActivityType.PlutusCat:
                    return new ActivityPlutusCatInfoRsp { id = row.Id, CurPlutusCatGrade = state.Drawn.Count + 1 };
                case ActivityType.RedPacket:
                    return RedPacketDetail(c.World, role, row.Id);
                case ActivityType.DailyPay:
                    return DailyPayDetail(c.World, role, row.Id);
                case ActivityType.MonthCard:
                    return new ActivityMonthCardInfoRsp { id = row.Id, RemainTimes = state.Days, AllAmount = state.Total };
                case ActivityType.RandomGiftBag:
                    return new ActivityRandomGiftBagInfoRsp { activityid = row.Id, bDiscount = c.World.RechargeRules.RandomGiftDiscount };
            }
            return null;
        }

        #region First recharge, accumulated recharge and consume

        /// <summary>
        /// Each pack with a gift suit has a first-recharge gift: Available until the pack is paid, then Acceptable until
        /// drawn, then Closed. Packs with DoubleDiamond double until first paid.
        /// </summary>
        static ActivityFirstRechargeInfoRsp FirstRechargeDetail(World w, Role role, int id)
        {
            ActivityState state = role.ActivityState(id);
            ActivityFirstRechargeInfoRsp rsp = new ActivityFirstRechargeInfoRsp { id = id };
            foreach (PayItemInfoData pack in Packs())
            {
                if (pack.GiftSuit != 0)
                {
                    rsp.GiftStatus[pack.ProductID] = state.Drawn.Contains(pack.ProductID) ? FirstRechargeGiftStatus.Closed
                        : Paid(role, pack.ProductID) ? FirstRechargeGiftStatus.Acceptable : FirstRechargeGiftStatus.Available;
                }
                if (pack.DoubleDiamond > 0 && !Paid(role, pack.ProductID))
                {
                    rsp.AvailableDoubleDiamond.Add(pack.ProductID);
                }
            }
            return rsp;
        }

        static void OnFirstRechargeGift(Connection c, Role role, ActivityFirstRechargeGiftReq req)
        {
            PayItemInfoData pack = Packs().Find(p => p.ProductID == req.ProductID);
            FirstRechargeGiftStatus status = FirstRechargeGiftStatus.Invailable;
            if (Known(c.World, req.id, ActivityType.FirstRecharge))
            {
                FirstRechargeDetail(c.World, role, req.id).GiftStatus.TryGetValue(req.ProductID, out status);
            }
            ErrorID error = status == FirstRechargeGiftStatus.Acceptable ? ErrorID.Success : status == FirstRechargeGiftStatus.Closed ? ErrorID.HasDrawed : ErrorID.Failed;
            if (error == ErrorID.Success)
            {
                role.ActivityState(req.id).Drawn.Add(req.ProductID);
                MallPayHandlers.Give(c, role, Gifts(pack));
                c.Send(FirstRechargeDetail(c.World, role, req.id));
            }
            c.Send(new ActivityFirstRechargeGiftRsp { id = req.id, ProductID = req.ProductID, ErrorCode = (int)error });
        }

        static int Recharged(Role role)
        {
            List<PayItemInfoData> packs = Packs();
            return role.Payments.Sum(p => packs.Where(k => k.ProductID == p.ProductId).Select(k => k.Recharge).FirstOrDefault());
        }

        static List<PayAccountRechargeData> RechargeTiers()
        {
            return MallPayHandlers.Rows<PayAccountRechargeData>("PayAccRechargeDB", "PayCountDatas");
        }

        static List<ActivityAccConsumeData> ConsumeTiers()
        {
            return MallPayHandlers.Rows<ActivityAccConsumeData>("ActivityAccConsumeDB", "activityAccConsumeDatas");
        }

        /// <summary>
        /// A tier reached (the diamonds recharged or spent) is drawn once; the new detail goes before the answer.
        /// </summary>
        static ErrorID DrawTier(Connection c, Role role, ActivityRow row, int tier, int need, int reached, List<RewardItem> rewards)
        {
            ActivityState state = role.ActivityState(row.Id);
            ErrorID error = need < 0 || reached < need ? ErrorID.Failed : state.Drawn.Contains(tier) ? ErrorID.HasDrawed : ErrorID.Success;
            if (error == ErrorID.Success)
            {
                state.Drawn.Add(tier);
                MallPayHandlers.Give(c, role, rewards);
                c.Send(Detail(c, role, row));
            }
            return error;
        }

        static void OnAccRechargeGift(Connection c, Role role, ActivityAccRechargeGiftReq req)
        {
            ActivityRow row = c.World.Activities.Find(a => a.Id == req.id && a.Type == ActivityType.AccRecharge);
            PayAccountRechargeData tier = row != null ? RechargeTiers().Find(t => t.ID == req.AccRechargeID) : null;
            ErrorID error = tier == null ? ErrorID.Failed : DrawTier(c, role, row, tier.ID, tier.Recharge, Recharged(role), tier.AwardRewardItems);
            c.Send(new ActivityAccRechargeGiftRsp { id = req.id, AccRechargeID = req.AccRechargeID, ErrorCode = (int)error });
        }

        static void OnAccConsumeGift(Connection c, Role role, ActivityAccConsumeGiftReq req)
        {
            ActivityRow row = c.World.Activities.Find(a => a.Id == req.id && a.Type == ActivityType.AccConsume);
            ActivityAccConsumeData tier = row != null ? ConsumeTiers().Find(t => t.ID == req.AccConsumeID) : null;
            ErrorID error = tier == null ? ErrorID.Failed : DrawTier(c, role, row, tier.ID, tier.Consume, role.ActivityState(row.Id).Collected, tier.AwardRewardItems);
            c.Send(new ActivityAccConsumeGiftRsp { id = req.id, ErrorCode = error });
        }

        #endregion

        #region Lucky cat and lucky bag

        static List<ActivityPlutusCatData> CatGrades()
        {
            return MallPayHandlers.Rows<ActivityPlutusCatData>("ActivityPlutusCatDB", "activityPlutusCatDatas");
        }

        /// <summary>
        /// The grades in turn, each once: its cost in diamonds, back its cost times a drawn rate; the draw is posted.
        /// </summary>
        static void OnPlutusCatGift(Connection c, Role role, ActivityPlutusCatGiftReq req)
        {
            ActivityState state = role.ActivityState(req.id);
            ActivityPlutusCatData grade = CatGrades().Find(g => g.GradeId == req.CurPlutusCatGrade);
            ErrorID error = !Known(c.World, req.id, ActivityType.PlutusCat) || grade == null || grade.GradeId != state.Drawn.Count + 1 ? ErrorID.Failed
                : role.Attr("Diamond") < grade.ConsumeDiamond ? ErrorID.DiamondNotEnough : ErrorID.Success;
            ActivityPlutusCatGiftRsp rsp = new ActivityPlutusCatGiftRsp { id = req.id, ErrorCode = (int)error, CurPlutusCatGrade = req.CurPlutusCatGrade };
            if (error == ErrorID.Success)
            {
                List<int> rates = c.World.RechargeRules.PlutusCatRates;
                rsp.RewardDiamond = grade.ConsumeDiamond * rates[c.World.RechargeDice.Next(rates.Count)] / 100;
                state.Drawn.Add(grade.GradeId);
                c.World.RechargeRules.PlutusCatPosts.Insert(0, new PlutusCatPost { RoleName = role.Name, ConsumeDiamond = grade.ConsumeDiamond, RewardDiamond = rsp.RewardDiamond });
            }
            c.Send(rsp);
            if (error == ErrorID.Success)
            {
                MallPayHandlers.Apply(c, role, new Dictionary<string, int> { { "Diamond", -grade.ConsumeDiamond } }, new Dictionary<int, int>());
                MallPayHandlers.Apply(c, role, new Dictionary<string, int> { { "Diamond", rsp.RewardDiamond } }, new Dictionary<int, int>());
                c.Send(new ActivityPlutusCatInfoRsp { id = req.id, CurPlutusCatGrade = state.Drawn.Count + 1 });
            }
        }

        static ActivityRandomGiftData Bag(int id)
        {
            return MallPayHandlers.Rows<ActivityRandomGiftData>("ActivityRandomGiftDB", "randomGiftDatas").Find(b => b.Id == id);
        }

        /// <summary>
        /// count bags for ActivityRandomGiftDB's price (the discounted one while the discount runs) in its currency.
        /// </summary>
        static void OnBuyRandomGiftBag(Connection c, Role role, ActivityBuyRandomGiftBagReq req)
        {
            ActivityRandomGiftData bag = Known(c.World, req.activityid, ActivityType.RandomGiftBag) ? Bag(req.activityid) : null;
            ErrorID error = bag == null || req.count <= 0 ? ErrorID.Failed : ErrorID.Success;
            if (error == ErrorID.Success)
            {
                string key = bag.CostType == RewardType.Gold ? "Gold" : "Diamond";
                int cost = (c.World.RechargeRules.RandomGiftDiscount ? bag.DiscountPrice : bag.Price) * req.count;
                error = role.Attr(key) >= cost ? ErrorID.Success : key == "Gold" ? ErrorID.GoldNotEnough : ErrorID.DiamondNotEnough;
                if (error == ErrorID.Success)
                {
                    MallPayHandlers.Apply(c, role, new Dictionary<string, int> { { key, -cost } }, new Dictionary<int, int> { { bag.GiftBagId, req.count } });
                }
            }
            c.Send(new ActivityBuyRandomGiftBagRsp { activityid = req.activityid, errorcode = (uint)error });
        }

        /// <summary>
        /// What count lucky bags give: one entry of the bag's contents drawn per bag (GiftPackOpenReq).
        /// </summary>
        public static List<RewardItem> DrawBags(World w, List<RewardItem> contents, int count)
        {
            List<RewardItem> drawn = new List<RewardItem>();
            for (int i = 0; i < count; i++)
            {
                RewardItem r = contents[w.RechargeDice.Next(contents.Count)];
                drawn.Add(new RewardItem { type = r.type, value = r.value, count = r.count });
            }
            return drawn;
        }

        #endregion

        #region Red packet, daily pay, month card

        /// <summary>
        /// A packet a day: got, then opened (its gift drawn), then drawn directly and/or, after a recharge of the red
        /// packet's pack that day, MultipleCount times over (less what was drawn directly).
        /// </summary>
        static ActivityRedPacketInfoRsp RedPacketDetail(World w, Role role, int id)
        {
            ActivityState state = role.ActivityState(id);
            DateTime today = w.Clock().Date;
            if (state.Day != today)
            {
                state.Day = today;
                state.Drawn.Clear();
                state.Collected = 0;
            }
            PayItemInfoData pack = Packs().Find(p => p.RedPacketId != 0);
            ActivityLocalData local = LocalRow(id);
            return new ActivityRedPacketInfoRsp
            {
                id = id,
                CurRedPacketDay = local != null ? (today - local.StartDateTime.Date).Days + 1 : 1,
                MultipleCount = w.RechargeRules.RedPacketMultiple,
                RechargeMoney = pack != null ? pack.RBMPrice : 0,
                RedPacket = new RedPacketInfo
                {
                    RedPacketGift = state.Collected,
                    HasGetRedPacket = state.Drawn.Contains(Got),
                    HasOpenRedPacket = state.Drawn.Contains(Opened),
                    HasDrawDirect = state.Drawn.Contains(Direct),
                    HasDrawDouble = state.Drawn.Contains(Double),
                    CanDrawDouble = pack != null && role.Payments.Exists(p => p.ProductId == pack.ProductID && p.Time.Date == today),
                },
            };
        }

        static void OnRedPacketOp(Connection c, Role role, ActivityRedPacketOpReq req)
        {
            ActivityRedPacketInfoRsp info = RedPacketDetail(c.World, role, req.id);
            ActivityState state = role.ActivityState(req.id);
            bool get = req.OpType == ERedPacketOpType.Get && !info.RedPacket.HasGetRedPacket;
            bool open = req.OpType == ERedPacketOpType.Open && info.RedPacket.HasGetRedPacket && !info.RedPacket.HasOpenRedPacket && c.World.RechargeRules.RedPacketGifts.Count > 0;
            if (!Known(c.World, req.id, ActivityType.RedPacket) || !get && !open)
            {
                info.ErrCode = ErrorID.Failed;
                c.Send(info);
                return;
            }
            state.Drawn.Add(get ? Got : Opened);
            if (open)
            {
                List<int> gifts = c.World.RechargeRules.RedPacketGifts;
                state.Collected = gifts[c.World.RechargeDice.Next(gifts.Count)];
            }
            c.Send(RedPacketDetail(c.World, role, req.id));
        }

        static void OnRedPacketDraw(Connection c, Role role, ActivityPutRewardReq req, ActivityPutRewardRsp rsp)
        {
            RedPacketInfo packet = RedPacketDetail(c.World, role, req.id).RedPacket;
            int multiple = c.World.RechargeRules.RedPacketMultiple;
            bool direct = req.index == (int)ERedPacketType.DirectDraw && !packet.HasDrawDirect;
            bool twice = req.index == (int)ERedPacketType.DoubleDraw && packet.CanDrawDouble;
            if (!packet.HasOpenRedPacket || packet.HasDrawDouble || !direct && !twice)
            {
                rsp.error = packet.HasDrawDouble || packet.HasDrawDirect && req.index == (int)ERedPacketType.DirectDraw ? ErrorID.HasDrawed : ErrorID.Failed;
                return;
            }
            int diamonds = direct ? packet.RedPacketGift : packet.RedPacketGift * (packet.HasDrawDirect ? multiple - 1 : multiple);
            role.ActivityState(req.id).Drawn.Add(direct ? Direct : Double);
            MallPayHandlers.Give(c, role, new[] { new RewardItem { type = RewardType.Diamond, value = diamonds, count = 1 } });
            rsp.error = ErrorID.Success;
        }

        /// <summary>
        /// Day n's award (DailyPayDB Id n) once the role has recharged on n days; today's time left is the span.
        /// </summary>
        static DailyPayDetailNtf DailyPayDetail(World w, Role role, int id)
        {
            ActivityState state = role.ActivityState(id);
            DateTime now = w.Clock();
            int days = role.Payments.Select(p => p.Time.Date).Distinct().Count();
            DailyPayDetailNtf ntf = new DailyPayDetailNtf { id = id, amount = days, span = now.Date.AddDays(1) - now };
            ntf.currentDay = days + (role.Payments.Exists(p => p.Time.Date == now.Date) ? 0 : 1);
            foreach (DailyPay day in MallPayHandlers.Rows<DailyPay>("DailyPayDB", "Datas"))
            {
                ntf.states[day.Id] = state.Drawn.Contains(day.Id) ? EDrawState.HasDraw : days >= day.Id ? EDrawState.Enable : EDrawState.Disable;
            }
            return ntf;
        }

        static void OnDailyPayDraw(Connection c, Role role, ActivityPutRewardReq req, ActivityPutRewardRsp rsp)
        {
            DailyPay day = MallPayHandlers.Rows<DailyPay>("DailyPayDB", "Datas").Find(d => d.Id == req.index);
            EDrawState state;
            if (day == null || !DailyPayDetail(c.World, role, req.id).states.TryGetValue(day.Id, out state) || state != EDrawState.Enable)
            {
                rsp.error = day != null && role.ActivityState(req.id).Drawn.Contains(day.Id) ? ErrorID.HasDrawed : ErrorID.Failed;
                return;
            }
            role.ActivityState(req.id).Drawn.Add(day.Id);
            MallPayHandlers.Give(c, role, (day.Awards ?? new List<RewardItem>()).Concat(day.Bonus ?? new List<RewardItem>()));
            rsp.error = ErrorID.Success;
        }

        /// <summary>
        /// The month card's daily diamonds (ActivityMonthCardDB RewardDiamond), once a day while days are left.
        /// </summary>
        static void OnMonthCardGift(Connection c, Role role, ActivityMonthCardGiftReq req)
        {
            ActivityState state = role.ActivityState(req.id);
            ActivityMonthCardData card = MallPayHandlers.Rows<ActivityMonthCardData>("ActivityMonthCardDB", "activityMonthCardData").FirstOrDefault();
            ErrorID error = !Known(c.World, req.id, ActivityType.MonthCard) || card == null || state.Days <= 0 ? ErrorID.Failed
                : state.Day == c.World.Clock().Date ? ErrorID.HasDrawed : ErrorID.Success;
            if (error == ErrorID.Success)
            {
                state.Days--;
                state.Day = c.World.Clock().Date;
                MallPayHandlers.Give(c, role, new[] { new RewardItem { type = RewardType.Diamond, value = card.RewardDiamond, count = 1 } });
                MonthCardQuest(c, role, QuestState.Finish);
            }
            c.Send(new ActivityMonthCardGiftRsp { id = req.id, ErrCode = error });
        }

        /// <summary>
        /// The role's daily quest of the month card (the quest row of condition "MonthCard"), if it has one.
        /// </summary>
        static void MonthCardQuest(Connection c, Role role, QuestState state)
        {
            GoalRow row = c.World.QuestRows.Find(r => r.Condition == "MonthCard");
            QuestInfo quest = row != null ? role.Quests.Find(q => q.Id == row.Id) : null;
            if (quest != null)
            {
                quest.State = state;
                quest.Progress = quest.Boundary;
                QuestUpdateNtf ntf = new QuestUpdateNtf();
                ntf.quests.Add(quest);
                c.Send(ntf);
            }
        }

        #endregion
    }
}
