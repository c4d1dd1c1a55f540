// Stand-in for the game's server: the treasure box (draws from each wish kind's pool; free draws that recover over
// time) and its exchange malls (goods for tokens; clover fragments compounded into clovers).
using System;
using System.Collections.Generic;
using System.Linq;
using Protocols;
using static Protocols.Error;

namespace GameServerStandIn
{
    // What a draw of the client's TreasureBoxDB row (its cost and free draws) gives.
    public class TreasureBoxRow
    {
        public int LotteryType;
        public int Draws = 1;
        public TreasureTokenType TokenType;
        public int TokenValue;
    }

    public class TreasureMallRow
    {
        public TreasureMallType MallType;
        public ItemType ItemType;
        public int ItemId;
        public TreasureTokenType TokenType;
        public int Cost;
    }

    public class TreasureRows
    {
        public List<TreasureBoxRow> Boxes = new List<TreasureBoxRow>();
        // Wish type -> the items its draws come from (TreasureLimitDB).
        public Dictionary<int, List<int>> Pools = new Dictionary<int, List<int>>();
        public List<TreasureMallRow> Mall = new List<TreasureMallRow>();
        // Fragments per clover (ConstValueDB TreasureBoxFragmentCount).
        public int FragmentCount = 50;
    }

    public partial class World
    {
        public TreasureRows Treasure = new TreasureRows();
    }

    public partial class Role
    {
        // When the free draws of a lottery type began to recover; TreasureFreeTimes holds the count (none = full).
        public Dictionary<int, DateTime> TreasureRecoverFrom = new Dictionary<int, DateTime>();
    }

    public static class TreasureBoxHandlers
    {
        static readonly Random s_Dice = new Random();

        public static void Register(GameServer server)
        {
            server.OnRole<TreasureBoxLuckyDrawReq>(OnLuckyDraw);
            server.OnRole<TreasureBoxExchangeReq>(OnExchange);
            server.OnRole<TreasureBoxCompoundCloveReq>(OnCompoundClove);
        }

        public static TreasureBoxInfoRsp Info(World world, Role role)
        {
            TreasureBoxInfoRsp rsp = new TreasureBoxInfoRsp();
            foreach (TreasureBoxData row in MallPayHandlers.Rows<TreasureBoxData>("TreasureBoxDB", "TreasureBoxDatas"))
            {
                int coolDown;
                int free = FreeTimes(world, role, row, out coolDown);
                rsp.treasureBoxInfos[row.LotteryType] = new TreasureBoxInfoCustomer { RemainFreeTimes = free, RemainCoolDownTime = coolDown, DiscountCostValue = row.CostValue };
            }
            return rsp;
        }

        public static TreasureBoxMallListRsp MallList(World world, TreasureMallType mallType)
        {
            TreasureBoxMallListRsp rsp = new TreasureBoxMallListRsp { MallType = mallType };
            foreach (TreasureMallRow row in world.Treasure.Mall.Where(r => r.MallType == mallType))
            {
                List<TreasureBoxGoods> goods;
                if (!rsp.mallLists.TryGetValue((int)row.ItemType, out goods))
                {
                    goods = new List<TreasureBoxGoods>();
                    rsp.mallLists[(int)row.ItemType] = goods;
                }
                goods.Add(new TreasureBoxGoods { Id = row.ItemId, TokenType = row.TokenType, Cost = row.Cost });
            }
            return rsp;
        }

        /// <summary>
        /// Free draws left, with the recovery of whole periods since TreasureRecoverFrom; coolDown = seconds to the next.
        /// </summary>
        static int FreeTimes(World w, Role role, TreasureBoxData row, out int coolDown)
        {
            coolDown = 0;
            int free;
            if (!role.TreasureFreeTimes.TryGetValue(row.LotteryType, out free) || free >= row.MaxFreeTimes)
            {
                return row.MaxFreeTimes;
            }
            if (row.RecoveryTime <= 0)
            {
                return free;
            }
            int period = row.RecoveryTime * 60;
            DateTime from = role.TreasureRecoverFrom[row.LotteryType];
            int gained = (int)(w.Clock() - from).TotalSeconds / period;
            if (gained > 0)
            {
                free = Math.Min(row.MaxFreeTimes, free + gained);
                from = from.AddSeconds(gained * period);
                role.TreasureFreeTimes[row.LotteryType] = free;
                role.TreasureRecoverFrom[row.LotteryType] = from;
            }
            if (free < row.MaxFreeTimes)
            {
                coolDown = period - (int)(w.Clock() - from).TotalSeconds;
            }
            return free;
        }

        static string TokenAttr(TreasureTokenType type)
        {
            return type == TreasureTokenType.FourClove ? "TreasureBoxToken" : type == TreasureTokenType.Crown ? "TreasureCrown" : "TreasureBoxTokenFragment";
        }

        /// <summary>
        /// Item id -> how many times the list names it.
        /// </summary>
        static Dictionary<int, int> Counts(IEnumerable<int> itemIds)
        {
            return itemIds.GroupBy(id => id).ToDictionary(g => g.Key, g => g.Count());
        }

        /// <summary>
        /// A free draw when one is left, else the row's cost; each draw is an item picked at random from the pool.
        /// </summary>
        static void OnLuckyDraw(Connection c, Role role, TreasureBoxLuckyDrawReq req)
        {
            TreasureBoxData row = MallPayHandlers.Rows<TreasureBoxData>("TreasureBoxDB", "TreasureBoxDatas").Find(r => r.LotteryType == req.treasureBoxId);
            TreasureBoxRow gives = c.World.Treasure.Boxes.Find(r => r.LotteryType == req.treasureBoxId);
            List<int> pool;
            if (row == null || gives == null || !c.World.Treasure.Pools.TryGetValue(row.WishType, out pool) || pool.Count == 0)
            {
                c.Send(new TreasureBoxLuckyDrawRsp { errCode = ErrorID.Failed });
                return;
            }
            int coolDown;
            int free = FreeTimes(c.World, role, row, out coolDown);
            string costAttr = row.CostType == RewardType.Diamond ? "Diamond" : "Gold";
            if (free <= 0 && role.Attr(costAttr) < row.CostValue)
            {
                c.Send(new TreasureBoxLuckyDrawRsp { errCode = row.CostType == RewardType.Diamond ? ErrorID.DiamondNotEnough : ErrorID.GoldNotEnough });
                return;
            }
            Dictionary<string, int> attrs = new Dictionary<string, int>();
            if (free > 0)
            {
                if (free >= row.MaxFreeTimes)
                {
                    role.TreasureRecoverFrom[row.LotteryType] = c.World.Clock();
                }
                role.TreasureFreeTimes[row.LotteryType] = free - 1;
            }
            else
            {
                attrs[costAttr] = -row.CostValue;
            }
            TreasureBoxLuckyDrawRsp rsp = new TreasureBoxLuckyDrawRsp { RewardTokenType = (int)gives.TokenType, RewardTokenValue = gives.TokenValue };
            attrs[TokenAttr(gives.TokenType)] = gives.TokenValue;
            List<int> drawn = new List<int>();
            for (int i = 0; i < gives.Draws; i++)
            {
                drawn.Add(pool[s_Dice.Next(pool.Count)]);
                rsp.treasureBoxRewards.Add(new TreasureBoxReward { itemId = drawn[i], Count = 1 });
            }
            MallPayHandlers.Apply(c, role, attrs, Counts(drawn));
            c.Send(rsp);
        }

        /// <summary>
        /// goods: item id -> count, priced by the mall's rows; the tokens of every kind must cover the whole order.
        /// </summary>
        static void OnExchange(Connection c, Role role, TreasureBoxExchangeReq req)
        {
            Dictionary<string, int> cost = new Dictionary<string, int>();
            List<int> items = new List<int>();
            foreach (var goods in req.goods)
            {
                TreasureMallRow row = c.World.Treasure.Mall.Find(r => r.MallType == req.MallType && r.ItemId == goods.Key);
                if (row == null || goods.Value <= 0)
                {
                    c.Send(new TreasureBoxExchangeRsp { errCode = ErrorID.Failed });
                    return;
                }
                string attr = TokenAttr(row.TokenType);
                int sum;
                cost.TryGetValue(attr, out sum);
                cost[attr] = sum + row.Cost * goods.Value;
                items.AddRange(Enumerable.Repeat(row.ItemId, goods.Value));
            }
            if (items.Count == 0 || cost.Any(k => role.Attr(k.Key) < k.Value))
            {
                c.Send(new TreasureBoxExchangeRsp { errCode = items.Count == 0 ? ErrorID.Failed : ErrorID.TreasureBoxTokenNotEnough });
                return;
            }
            MallPayHandlers.Apply(c, role, cost.ToDictionary(k => k.Key, k => -k.Value), Counts(items));
            c.Send(new TreasureBoxExchangeRsp { goodsIds = req.goods.Keys.ToList() });
        }

        /// <summary>
        /// Every FragmentCount fragments become one clover; the rest stay.
        /// </summary>
        static void OnCompoundClove(Connection c, Role role, TreasureBoxCompoundCloveReq req)
        {
            int clovers = role.Attr("TreasureBoxTokenFragment") / c.World.Treasure.FragmentCount;
            if (clovers <= 0)
            {
                c.Send(new TreasureBoxCompoundCloveRsp { errCode = ErrorID.TreasureBoxTokenNotEnough });
                return;
            }
            MallPayHandlers.Apply(c, role, new Dictionary<string, int> { { "TreasureBoxTokenFragment", -clovers * c.World.Treasure.FragmentCount },
                { "TreasureBoxToken", clovers } }, new Dictionary<int, int>());
            c.Send(new TreasureBoxCompoundCloveRsp());
        }
    }
}
