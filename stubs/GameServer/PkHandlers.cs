// Stand-in for the game's server: the PK duel (enter, opponent, start, end, buying attempts), the PK mall exchange, the
// PK and mini-game leaderboards, computed from the roles' PK state, the server's rows in seed.json ("pk", "gradePoints",
// "pkMall") and the client's ItemDB (the style grades of each item) and VipInfoDB.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Serialization;
using Protocols;
using static Protocols.Error;

namespace GameServerStandIn
{
    public class PkTheme
    {
        public string Name = "";
        public string Desc = "";
        // The weight of each style in this theme's score.
        public Dictionary<EItemNomarlStyle, int> Styles = new Dictionary<EItemNomarlStyle, int>();
    }

    public class PkResultRow
    {
        public int Grade;
        public int PkPoint;
        public int Gold;
    }

    public class PkRows
    {
        public int MaxTimes = 5;
        public int BuyMaxTimes = 3;
        public int BuyPrice = 20;
        public PkResultRow Win = new PkResultRow();
        public PkResultRow Lose = new PkResultRow();
        public List<PkTheme> Themes = new List<PkTheme>();
        // Title id -> the season points it starts at, as MatchTitleDB's Id/Grade.
        public Dictionary<int, int> Titles = new Dictionary<int, int>();
    }

    public partial class Role
    {
        // Season points, win streak, today's attempts left and bought, the outfit and theme of the last duel.
        public int PkGrade;
        public int PkCombo;
        public int PkTimes;
        public int PkBuyTimes;
        public DateTime PkDay;
        public List<int> PkEquips = new List<int>();
        public string PkTheme = "";
        // The best score per mini-game.
        public Dictionary<MiniGameType, int> MiniGameScores = new Dictionary<MiniGameType, int>();
        [JsonIgnore] public int PkPicks;
        [JsonIgnore] public Role PkOpponent;
        [JsonIgnore] public int[] PkDuel;
    }

    public partial class World
    {
        public PkRows Pk = new PkRows();
        // The points of an item's grade (ItemScoreGrade name) in one of its styles.
        public Dictionary<string, int> GradePoints = new Dictionary<string, int>();
        [JsonIgnore] public int PkRankVersion = 1;

        /// <summary>
        /// Each item adds the points of its grade in each of its styles (ItemDB styles/styleGrades; StyleType and
        /// EItemNomarlStyle share their numbers); items without grades add nothing.
        /// </summary>
        public Dictionary<EItemNomarlStyle, int> OutfitScores(IEnumerable<int> itemIds)
        {
            List<ItemData> rows = MallPayHandlers.Rows<ItemData>("ItemDB", "items");
            Dictionary<EItemNomarlStyle, int> sum = new Dictionary<EItemNomarlStyle, int>();
            foreach (ItemData item in itemIds.Select(id => rows.Find(r => r.id == id)).Where(r => r != null))
            {
                List<StyleType> styles = item.AllStyles;
                for (int i = 0; i < item.styleGrades.Count && i < styles.Count; i++)
                {
                    int v, points;
                    GradePoints.TryGetValue(item.styleGrades[i].ToString(), out points);
                    sum.TryGetValue((EItemNomarlStyle)styles[i], out v);
                    sum[(EItemNomarlStyle)styles[i]] = v + points;
                }
            }
            return sum;
        }

        public IEnumerable<Role> Roles
        {
            get { return Accounts.Where(a => a.Role != null && !a.Disabled).Select(a => a.Role); }
        }

        /// <summary>
        /// Roles with season points, best first (ties by id); with a role given, only it and its friends.
        /// </summary>
        public List<Role> PkRanking(Role friendsOf = null)
        {
            return Roles.Where(r => r.PkGrade > 0 && (friendsOf == null || r == friendsOf || friendsOf.Friends.Contains(r.Id)))
                .OrderByDescending(r => r.PkGrade).ThenBy(r => r.Id).ToList();
        }
    }

    public static class PkHandlers
    {
        public static void Register(GameServer server)
        {
            server.OnRole<EnterPkReq>((c, role, req) => c.Send(Enter(c.World, role)));
            server.OnRole<BuyPkTimesReq>(OnBuyTimes);
            server.OnRole<SelectOppoReq>(OnSelectOppo);
            server.OnRole<StartPkReq>(OnStart);
            server.OnRole<EndPkReq>(OnEnd);
            server.OnRole<CompetitionExchangeReq>(OnExchange);
            server.OnRole<GetMiniLeaderboardReq>(OnMiniLeaderboard);
        }

        public static void NewDay(World w, Role role)
        {
            if (role.PkDay != DateTime.Today)
            {
                role.PkDay = DateTime.Today;
                role.PkTimes = w.Pk.MaxTimes;
                role.PkBuyTimes = 0;
            }
        }

        // A season is a week from Monday; the theme changes with it.
        static DateTime SeasonBegin()
        {
            return DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7));
        }

        static PkTheme Theme(World w)
        {
            int week = ISOWeek.GetWeekOfYear(DateTime.Today);
            return w.Pk.Themes.Count > 0 ? w.Pk.Themes[week % w.Pk.Themes.Count] : new PkTheme();
        }

        static int Title(World w, int grade)
        {
            return w.Pk.Titles.Where(t => t.Value <= grade).OrderByDescending(t => t.Value).Select(t => t.Key).FirstOrDefault();
        }

        // Rank 0 = not ranked; percent = the share of ranked roles at or above it.
        static void Rank(World w, Role role, out int rank, out int percent)
        {
            List<Role> ranking = w.PkRanking();
            rank = ranking.IndexOf(role) + 1;
            percent = rank > 0 ? (rank * 100 + ranking.Count - 1) / ranking.Count : 0;
        }

        // The attempts the role's VIP grade may buy on top (the client's VipInfoDB).
        static int Vip(Role role)
        {
            OtomeVipData.VipPrivilegeData vip = MallPayHandlers.Rows<OtomeVipData.VipPrivilegeData>("VipInfoDB", "VipDatas")
                .Find(v => v.VipGrade == role.Attr("VIPGrade"));
            return vip != null ? vip.AddBuyPkTimes : 0;
        }

        static List<int> Outfit(Role role)
        {
            return role.PkEquips.Count > 0 ? role.PkEquips : role.Worn();
        }

        // The share of the clothes (items with style grades) that the role holds.
        static int ItemPercent(World w, Role role)
        {
            List<ItemData> clothes = MallPayHandlers.Rows<ItemData>("ItemDB", "items").Where(r => r.styleGrades.Count > 0).ToList();
            return clothes.Count == 0 ? 0 : clothes.Count(r => role.CountOf(r.id) > 0) * 100 / clothes.Count;
        }

        // The theme's styles, each the outfit's points in it times its weight.
        static Dictionary<EItemNomarlStyle, int> ThemeScores(World w, PkTheme theme, IEnumerable<int> equips)
        {
            Dictionary<EItemNomarlStyle, int> all = w.OutfitScores(equips);
            Dictionary<EItemNomarlStyle, int> scores = new Dictionary<EItemNomarlStyle, int>();
            foreach (var s in theme.Styles.Where(s => s.Value > 0))
            {
                int v;
                all.TryGetValue(s.Key, out v);
                scores[s.Key] = v * s.Value;
            }
            return scores;
        }

        static EnterPkRsp Enter(World w, Role role)
        {
            NewDay(w, role);
            PkTheme theme = Theme(w);
            EnterPkRsp rsp = new EnterPkRsp
            {
                theme = theme.Name,
                themeDesc = theme.Desc,
                seasonBegin = SeasonBegin(),
                seasonEnd = SeasonBegin().AddDays(6),
                title = Title(w, role.PkGrade),
                grade = role.PkGrade,
                itemPercent = ItemPercent(w, role),
                combo = role.PkCombo,
                pkTimes = role.PkTimes,
                pkMaxTimes = w.Pk.MaxTimes,
                buyTimes = role.PkBuyTimes,
                buyMaxTimes = w.Pk.BuyMaxTimes,
                buyPrice = w.Pk.BuyPrice,
                equips = new List<int>(role.PkEquips),
            };
            Rank(w, role, out rsp.rank, out rsp.percent);
            return rsp;
        }

        /// <summary>
        /// One more attempt for the price in diamonds, within the day's buying limit (plus the VIP's).
        /// </summary>
        static void OnBuyTimes(Connection c, Role role, BuyPkTimesReq req)
        {
            World w = c.World;
            NewDay(w, role);
            ErrorID error = role.PkBuyTimes >= w.Pk.BuyMaxTimes + Vip(role) ? ErrorID.LevelLimitationReached
                : role.Attr("Diamond") < w.Pk.BuyPrice ? ErrorID.DiamondNotEnough : ErrorID.Success;
            if (error == ErrorID.Success)
            {
                role.PkBuyTimes++;
                role.PkTimes++;
                MallPayHandlers.Apply(c, role, new Dictionary<string, int> { { "Diamond", -w.Pk.BuyPrice } }, new Dictionary<int, int>());
                c.Send(new PkTimesUpdateNtf { times = role.PkTimes, buyTimes = role.PkBuyTimes });
            }
            c.Send(new BuyPkTimesRsp { error = error });
        }

        /// <summary>
        /// The next of the other roles, nearest in season points first; each call moves on to the next.
        /// </summary>
        static void OnSelectOppo(Connection c, Role role, SelectOppoReq req)
        {
            List<Role> others = c.World.Roles.Where(r => r != role).OrderBy(r => Math.Abs(r.PkGrade - role.PkGrade)).ThenBy(r => r.Id).ToList();
            if (others.Count == 0)
            {
                c.Send(new SelectOppoRsp { error = ErrorID.Failed });
                return;
            }
            Role oppo = others[role.PkPicks++ % others.Count];
            role.PkOpponent = oppo;
            c.Send(new SelectOppoRsp { error = ErrorID.Success, opponent = oppo.Name, equips = Outfit(oppo), grade = oppo.PkGrade,
                percent = ItemPercent(c.World, oppo) });
        }

        /// <summary>
        /// Takes an attempt and scores both outfits in the theme's styles; only the clothes the role holds count.
        /// </summary>
        static void OnStart(Connection c, Role role, StartPkReq req)
        {
            World w = c.World;
            NewDay(w, role);
            if (role.PkOpponent == null || role.PkTimes <= 0)
            {
                c.Send(new StartPkRsp { error = ErrorID.Failed });
                return;
            }
            PkTheme theme = Theme(w);
            List<int> equips = req.equips.Where(id => role.CountOf(id) > 0).ToList();
            StartPkRsp rsp = new StartPkRsp
            {
                error = ErrorID.Success,
                opponent = role.PkOpponent.Name,
                selfScores = ThemeScores(w, theme, equips),
                opponentScores = ThemeScores(w, theme, Outfit(role.PkOpponent)),
                // The show may be skipped once the role has a duel behind it.
                canSkip = role.PkEquips.Count > 0,
            };
            role.PkTimes--;
            role.PkEquips = equips;
            role.PkTheme = theme.Name;
            role.PkDuel = new[] { rsp.selfScores.Values.Sum(), rsp.opponentScores.Values.Sum() };
            c.Send(new PkTimesUpdateNtf { times = role.PkTimes, buyTimes = role.PkBuyTimes });
            c.Send(rsp);
        }

        /// <summary>
        /// The started duel's result: a tie or better wins. Season points, streak and the rewards change by it (a win's PK
        /// points twice while the double points run).
        /// </summary>
        static void OnEnd(Connection c, Role role, EndPkReq req)
        {
            World w = c.World;
            if (role.PkDuel == null)
            {
                GameServer.Log("EndPkReq without a started duel");
                return;
            }
            int[] duel = role.PkDuel;
            role.PkDuel = null;
            role.PkOpponent = null;
            bool win = duel[0] >= duel[1];
            PkResultRow row = win ? w.Pk.Win : w.Pk.Lose;
            int points = row.PkPoint * (win ? ActivityHandlers.Doubled(w, LevelTimesRewardDB.LevelTimesRewardType.Match, 0, 0) : 1);
            List<Role> friends = w.PkRanking(role);
            int old = role.PkGrade;
            role.PkGrade = Math.Max(0, role.PkGrade + row.Grade);
            role.PkCombo = win ? role.PkCombo + 1 : 0;
            w.PkRankVersion++;
            MallPayHandlers.Apply(c, role, new Dictionary<string, int> { { "PkPoint", points }, { "Gold", row.Gold } }, new Dictionary<int, int>());
            EndPkRsp rsp = new EndPkRsp { selfScore = duel[0], score = duel[1], title = Title(w, role.PkGrade), grade = role.PkGrade };
            rsp.rewards.Add(new RewardItem { type = RewardType.PKPoint, value = points, count = 1 });
            rsp.rewards.Add(new RewardItem { type = RewardType.Gold, value = row.Gold, count = 1 });
            // The friends just passed, best first, with the place each held.
            for (int i = 0; i < friends.Count; i++)
            {
                if (friends[i] != role && friends[i].PkGrade >= old && friends[i].PkGrade < role.PkGrade)
                {
                    rsp.friends.Add(new FriendRankInfo { rank = i + 1, name = friends[i].Name, score = friends[i].PkGrade });
                }
            }
            Rank(w, role, out rsp.rank, out rsp.percent);
            c.Send(rsp);
        }

        /// <summary>
        /// The goods for PK points, all or nothing: unknown goods, clothes held already or bought twice refuse it,
        /// so do too few points.
        /// </summary>
        static void OnExchange(Connection c, Role role, CompetitionExchangeReq req)
        {
            List<ItemData> rows = MallPayHandlers.Rows<ItemData>("ItemDB", "items");
            List<PKGoods> goods = req.goods.Keys.Select(id => c.World.PkMall.Find(g => g.Id == id)).ToList();
            Func<PKGoods, bool> once = g => rows.Any(r => r.id == g.ItemId && r.type < ItemType.ItemPartBegin);
            ErrorID error = req.goods.Count == 0 || goods.Contains(null) || req.goods.Values.Any(n => n <= 0)
                || goods.Any(g => once(g) && (req.goods[g.Id] > 1 || role.CountOf(g.ItemId) > 0)) ? ErrorID.Failed : ErrorID.Success;
            int price = error == ErrorID.Success ? goods.Sum(g => g.Price * req.goods[g.Id]) : 0;
            if (error == ErrorID.Success && role.Attr("PkPoint") < price)
            {
                error = ErrorID.PkPointNotEnough;
            }
            if (error == ErrorID.Success)
            {
                MallPayHandlers.Apply(c, role, new Dictionary<string, int> { { "PkPoint", -price } }, goods.ToDictionary(g => g.ItemId, g => req.goods[g.Id]));
            }
            c.Send(new CompetitionExchangeRsp { error = error });
        }

        // The leaderboard's version changes with any season points and with the role's friends.
        public static string LeaderboardVersion(World w, Role role)
        {
            return w.Version(w.PkRankVersion) + "." + string.Join("-", role.Friends);
        }

        /// <summary>
        /// The GetVersionDataReq "Match" data: the ranked roles, and the role with its friends, with the outfit and theme
        /// of their last duel.
        /// </summary>
        public static PkLeaderboardInfo Leaderboard(World w, Role role)
        {
            PkLeaderboardInfo info = new PkLeaderboardInfo();
            List<Role> ranking = w.PkRanking();
            for (int i = 0; i < ranking.Count && i < 50; i++)
            {
                Role r = ranking[i];
                info.ranks.Add(new RankEx { rank = i + 1, name = r.Name, grade = r.PkGrade, theme = r.PkTheme, equips = Outfit(r) });
            }
            List<Role> friends = w.PkRanking(role);
            for (int i = 0; i < friends.Count; i++)
            {
                Role r = friends[i];
                info.friendRanks.Add(new RankEx { rank = i + 1, name = r.Name, grade = r.PkGrade, theme = r.PkTheme, equips = Outfit(r) });
            }
            return info;
        }

        /// <summary>
        /// The roles with a score in the mini-game, best first; a role without one is not ranked (100%).
        /// </summary>
        static void OnMiniLeaderboard(Connection c, Role role, GetMiniLeaderboardReq req)
        {
            MiniGameType type = (MiniGameType)req.type;
            List<Role> ranking = c.World.Roles.Where(r => r.MiniGameScores.ContainsKey(type))
                .OrderByDescending(r => r.MiniGameScores[type]).ThenBy(r => r.Id).ToList();
            GetMiniLeaderboardRsp rsp = new GetMiniLeaderboardRsp();
            for (int i = 0; i < ranking.Count && i < 50; i++)
            {
                rsp.ranks.Add(new MiniRank { rank = i + 1, name = ranking[i].Name, score = ranking[i].MiniGameScores[type] });
            }
            int place = ranking.IndexOf(role) + 1;
            rsp.selfRank = place > 0 && place <= 50 ? place : 0;
            rsp.percent = place > 0 ? (place * 100 + ranking.Count - 1) / ranking.Count : 100;
            c.Send(rsp);
        }
    }
}
