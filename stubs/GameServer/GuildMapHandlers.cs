// Stand-in for the game's server: the guild map beyond its level plays (GuildHandlers): the day's score rank of a
// guild's members with yesterday's and its salary, the level and chapter awards, each level's rank of players and the
// first guild to pass it, the quick finish, bought plays and the chapters' exchange. Rules read the client's
// SociatyRankAwardDB, SociatyMapSelfRankInfoDB, SociatyLevelAwardDB, SociatyMapAwardDB, SociatyChapterExchangeDB and
// ConstValueDB (SociatyBuyPassLevelCost, SociatyBuyPassLevelTimes).
using System;
using System.Collections.Generic;
using System.Linq;
using Otome.SocialDatas;
using Protocols;
using static Protocols.Error;

namespace GameServerStandIn
{
    public partial class Guild
    {
        // The guild day (ScoreDay; a seeded guild's is the first day the server runs) with each member's score on the
        // map that day and the day before; each level's best score of each member; when the guild passed a level.
        public DateTime ScoreDay;
        public Dictionary<ulong, int> DayScores = new Dictionary<ulong, int>();
        public Dictionary<ulong, int> YesterdayScores = new Dictionary<ulong, int>();
        public Dictionary<int, Dictionary<ulong, int>> LevelBest = new Dictionary<int, Dictionary<ulong, int>>();
        public Dictionary<int, DateTime> LevelPassed = new Dictionary<int, DateTime>();
    }

    public partial class Role
    {
        // The guild day the salary was drawn; the level and chapter awards drawn; plays bought on GuildMapBuyDay.
        public DateTime GuildSalaryDay;
        public Dictionary<GuildMapRewardType, List<int>> GuildMapAwards = new Dictionary<GuildMapRewardType, List<int>>();
        public DateTime GuildMapBuyDay;
        public int GuildMapBuys;
    }

    public static partial class GuildHandlers
    {
        public static void RegisterMap(GameServer server)
        {
            foreach (Guild g in server.World.Guilds.Where(g => g.ScoreDay == default(DateTime)))
            {
                g.ScoreDay = GuildToday;
            }
            server.OnRole<GuildDaysScoreRankReq>(OnDaysRank);
            server.OnRole<GuildGetDaysRankRewardReq>(OnSalary);
            server.OnRole<GuildGetLevelRewardInfoReq>((c, role, req) =>
            {
                Guild g = GuildOf(c.World, role);
                c.Send(new GuildGetLevelRewardInfoRsp { ErrCode = g != null ? ErrorID.Success : ErrorID.Failed, RewardType = req.RewardType, Rewards = Awards(g, role, req.RewardType) });
            });
            server.OnRole<GuildDrawLevelRewardReq>(OnDrawAwards);
            server.OnRole<GuildLevelRankReq>(OnLevelRank);
            server.OnRole<GuildPassLevelQuicklyReq>(OnPassQuickly);
            server.OnRole<GuildBuyPassLevelCountReq>(OnBuyPlays);
            server.OnRole<GuideLevelExchangeReq>(OnExchange);
        }

        /// <summary>
        /// A play's score counts for the member's day and her best on the level; the play that reaches the level's
        /// AccScore passes it for the guild.
        /// </summary>
        public static void MapPlayed(World w, Guild g, Role role, SociatyLevelData level, int before, int total)
        {
            NewScoreDay(g);
            g.DayScores[role.Id] = g.DayScores.GetValueOrDefault(role.Id) + total;
            if (!g.LevelBest.ContainsKey(level.Id))
            {
                g.LevelBest[level.Id] = new Dictionary<ulong, int>();
            }
            g.LevelBest[level.Id][role.Id] = Math.Max(total, g.LevelBest[level.Id].GetValueOrDefault(role.Id));
            if (before < level.AccScore && before + total >= level.AccScore)
            {
                g.LevelPassed[level.Id] = w.Clock();
            }
        }

        static void NewScoreDay(Guild g)
        {
            if (g.ScoreDay != GuildToday)
            {
                g.YesterdayScores = g.ScoreDay == GuildToday.AddDays(-1) ? g.DayScores : new Dictionary<ulong, int>();
                g.DayScores = new Dictionary<ulong, int>();
                g.ScoreDay = GuildToday;
            }
        }

        static List<SociatyRankAwardData> StarRows()
        {
            return MallPayHandlers.Rows<SociatyRankAwardData>("SociatyRankAwardDB", "Awards");
        }

        /// <summary>
        /// The members by their score, each with the guild's stars: how many SociatyRankAwardDB StarMinScore the
        /// members' sum reaches.
        /// </summary>
        static List<ScorePlayer> DayRanks(World w, Dictionary<ulong, int> scores)
        {
            DaysRankStar star = (DaysRankStar)StarRows().Count(r => scores.Values.Sum() >= r.StarMinScore);
            return scores.Where(s => s.Value > 0).OrderByDescending(s => s.Value).ThenBy(s => s.Key).Select((s, i) => new ScorePlayer
            {
                RoleId = s.Key, RoleName = w.FindRole(s.Key).Name, Rank = i + 1, Score = s.Value, RankStar = star,
            }).ToList();
        }

        /// <summary>
        /// Yesterday's ranks begin with the role's own entry (the client's yesterday view reads it first) and are
        /// empty when she scored nothing yesterday.
        /// </summary>
        static void OnDaysRank(Connection c, Role role, GuildDaysScoreRankReq req)
        {
            Guild g = GuildOf(c.World, role);
            GuildDaysScoreRankRsp rsp = new GuildDaysScoreRankRsp { ErrCode = g != null ? ErrorID.Success : ErrorID.Failed };
            if (g != null)
            {
                NewScoreDay(g);
                rsp.TodayRanks = DayRanks(c.World, g.DayScores);
                rsp.CurAccScore = g.DayScores.Values.Sum();
                rsp.TotalScore = StarRows().Max(r => r.StarMinScore);
                rsp.YestodayAccScore = g.YesterdayScores.Values.Sum();
                rsp.SelfInfo = rsp.TodayRanks.Find(p => p.RoleId == role.Id) ?? rsp.SelfInfo;
                List<ScorePlayer> yesterday = DayRanks(c.World, g.YesterdayScores);
                ScorePlayer self = yesterday.Find(p => p.RoleId == role.Id);
                if (self != null)
                {
                    rsp.YesterdayRanks.Add(self);
                    rsp.YesterdayRanks.AddRange(yesterday);
                }
            }
            c.Send(rsp);
        }

        /// <summary>
        /// Yesterday's salary, once a day for a member who scored yesterday: the SociatyMapSelfRankInfoDB tier of her
        /// rank and the SociatyRankAwardDB row of the guild's stars.
        /// </summary>
        static void OnSalary(Connection c, Role role, GuildGetDaysRankRewardReq req)
        {
            Guild g = GuildOf(c.World, role);
            if (g != null)
            {
                NewScoreDay(g);
            }
            ScorePlayer self = g != null ? DayRanks(c.World, g.YesterdayScores).Find(p => p.RoleId == role.Id) : null;
            ErrorID error = self == null ? ErrorID.Failed : role.GuildSalaryDay == GuildToday ? ErrorID.HasDrawed : ErrorID.Success;
            if (error == ErrorID.Success)
            {
                role.GuildSalaryDay = GuildToday;
                SociatySelfRankAwarData tier = MallPayHandlers.Rows<SociatySelfRankAwarData>("SociatyMapSelfRankInfoDB", "Awards").Where(t => t.Id <= self.Rank).OrderBy(t => t.Id).LastOrDefault();
                SociatyRankAwardData stars = StarRows().Find(r => r.TaskId == (int)self.RankStar);
                MallPayHandlers.Give(c, role, (tier != null ? tier.GetRewardItemInfo : new RewardItem[0]).Concat(stars != null ? stars.GetRewardItemInfo : new RewardItem[0]));
            }
            c.Send(new GuildGetDaysRankRewardRsp { ErrCode = error });
        }

        /// <summary>
        /// The awards the role has not drawn: SociatyLevelAwardDB's for each level the guild passed, SociatyMapAwardDB's
        /// for each chapter whose levels it all passed.
        /// </summary>
        static List<GuildMapReward> Awards(Guild g, Role role, GuildMapRewardType type)
        {
            if (g == null || type == GuildMapRewardType.Null)
            {
                return new List<GuildMapReward>();
            }
            List<SociatyLevelData> levels = MallPayHandlers.Rows<SociatyLevelData>("SociatyLevelDB", "Levels");
            Dictionary<int, State> states = LevelStates(g, levels);
            IEnumerable<int> passed = type == GuildMapRewardType.Level
                ? levels.Where(l => states[l.Id] == State.passed).Select(l => l.Id)
                : levels.GroupBy(l => l.ChapterID).Where(ch => ch.All(l => states[l.Id] == State.passed)).Select(ch => ch.Key);
            Dictionary<int, (RewardItem[] Rewards, int GuildExp)> rows = AwardRows(type);
            List<int> drawn = role.GuildMapAwards.GetValueOrDefault(type) ?? new List<int>();
            return passed.Where(id => rows.ContainsKey(id) && !drawn.Contains(id)).Select(id => new GuildMapReward { Id = id, Rewards = rows[id].Rewards.ToList() }).ToList();
        }

        /// <summary>
        /// Each award of the type by id (SociatyLevelAwardDB for levels, SociatyMapAwardDB for chapters): its rewards and
        /// the guild experience it gives.
        /// </summary>
        static Dictionary<int, (RewardItem[] Rewards, int GuildExp)> AwardRows(GuildMapRewardType type)
        {
            return type == GuildMapRewardType.Level
                ? MallPayHandlers.Rows<SociatyLevelAwardData>("SociatyLevelAwardDB", "Awards").ToDictionary(r => r.Id, r => (r.GetRewardItemInfo, r.RewardGuildExp))
                : MallPayHandlers.Rows<SociatyMapAwardData>("SociatyMapAwardDB", "Awards").ToDictionary(r => r.Id, r => (r.GetRewardItemInfo, r.RewardGuildExp));
        }

        /// <summary>
        /// The role takes the awards' rewards and the guild their RewardGuildExp.
        /// </summary>
        static void OnDrawAwards(Connection c, Role role, GuildDrawLevelRewardReq req)
        {
            Guild g = GuildOf(c.World, role);
            List<GuildMapReward> awards = Awards(g, role, req.RewardType);
            List<int> drawn = role.GuildMapAwards.GetValueOrDefault(req.RewardType);
            ErrorID error = awards.Count > 0 ? ErrorID.Success : drawn != null ? ErrorID.HasDrawed : ErrorID.Failed;
            if (error == ErrorID.Success)
            {
                role.GuildMapAwards[req.RewardType] = (drawn ?? new List<int>()).Concat(awards.Select(a => a.Id)).ToList();
                MallPayHandlers.Give(c, role, awards.SelectMany(a => a.Rewards));
                Dictionary<int, (RewardItem[] Rewards, int GuildExp)> rows = AwardRows(req.RewardType);
                g.Experience += awards.Sum(a => rows[a.Id].GuildExp);
            }
            c.Send(new GuildDrawLevelRewardRsp { ErrCode = error, RewardType = req.RewardType });
        }

        /// <summary>
        /// Every guild's members by their best score on the level, the role's own entry, and the guild that passed it
        /// first.
        /// </summary>
        static void OnLevelRank(Connection c, Role role, GuildLevelRankReq req)
        {
            bool known = MallPayHandlers.Rows<SociatyLevelData>("SociatyLevelDB", "Levels").Exists(l => l.Id == req.LevelId);
            GuildLevelRankRsp rsp = new GuildLevelRankRsp { ErrCode = known ? ErrorID.Success : ErrorID.Failed };
            var best = c.World.Guilds.SelectMany(g => g.LevelBest.GetValueOrDefault(req.LevelId, new Dictionary<ulong, int>()).Select(b => new { g, b.Key, b.Value }))
                .OrderByDescending(b => b.Value).ThenBy(b => b.Key).ToList();
            for (int i = 0; known && i < best.Count; i++)
            {
                rsp.RankInfos.Add(new GuildLevelPlayer { Rank = i + 1, RoleName = c.World.FindRole(best[i].Key).Name, GuildName = best[i].g.Name, Score = best[i].Value });
                rsp.SelfInfo = best[i].Key == role.Id ? rsp.RankInfos[i] : rsp.SelfInfo;
            }
            Guild first = c.World.Guilds.Where(g => g.LevelPassed.ContainsKey(req.LevelId)).OrderBy(g => g.LevelPassed[req.LevelId]).FirstOrDefault();
            if (known && first != null)
            {
                rsp.FirstPassGuild = new FirstPassLevelGuild
                {
                    id = first.Id, name = first.Name, emblem = first.Emblem, President = Detail(c.World, first, role).president, PassLevelTime = first.LevelPassed[req.LevelId],
                };
            }
            c.Send(rsp);
        }

        /// <summary>
        /// The level played as a play of it is, in the role's best outfit on it (else in what she wears), once for each
        /// play left today; each run's guild tokens, stones and guild stones are listed by amount.
        /// </summary>
        static void OnPassQuickly(Connection c, Role role, GuildPassLevelQuicklyReq req)
        {
            GuildLevel own = role.GuildLevels.GetValueOrDefault(req.LevelId);
            List<int> outfit = own != null && own.BestEquips.Count > 0 ? own.BestEquips : role.Worn();
            GuildPassLevelQuicklyRsp rsp = new GuildPassLevelQuicklyRsp { LevelId = req.LevelId };
            while (true)
            {
                GuildPassLevelRsp run = PassLevel(c, role, new GuildPassLevelReq { LevelId = req.LevelId, CurEquips = outfit });
                if (run.ErrCode != ErrorID.Success)
                {
                    rsp.ErrCode = rsp.Runs.Count > 0 ? ErrorID.Success : run.ErrCode;
                    break;
                }
                List<RewardItem> got = run.Rewards.Concat(new[] { new RewardItem { type = RewardType.GuildToken, value = run.RewardToken }, new RewardItem { type = RewardType.GuildStone, value = run.RewardStone } })
                    .Where(r => r.value > 0).Select(r => new RewardItem { type = r.type, count = r.value }).ToList();
                rsp.Runs.Add(new GuildMapReward { Id = rsp.Runs.Count + 1, Rewards = got });
            }
            c.Send(rsp);
        }

        /// <summary>
        /// Once the day's plays are used up, a play more for SociatyBuyPassLevelCost diamonds, SociatyBuyPassLevelTimes
        /// times a day.
        /// </summary>
        static void OnBuyPlays(Connection c, Role role, GuildBuyPassLevelCountReq req)
        {
            NewDay(c.World, role);
            if (role.GuildMapBuyDay != GuildToday)
            {
                role.GuildMapBuyDay = GuildToday;
                role.GuildMapBuys = 0;
            }
            int limit = Const("SociatyDailyPassLevelTimes"), cost = Const("SociatyBuyPassLevelCost");
            ErrorID error = GuildOf(c.World, role) == null || role.GuildMapPlays < limit ? ErrorID.Failed
                : role.GuildMapBuys >= Const("SociatyBuyPassLevelTimes") ? ErrorID.LevelLimitationReached
                : role.Attr("Diamond") < cost ? ErrorID.DiamondNotEnough : ErrorID.Success;
            if (error == ErrorID.Success)
            {
                role.GuildMapBuys++;
                role.GuildMapPlays--;
                MallPayHandlers.Apply(c, role, new Dictionary<string, int> { { "Diamond", -cost } }, new Dictionary<int, int>());
            }
            c.Send(new GuildBuyPassLevelCountRsp
            {
                ErrCode = error, RemainPassLevelCount = Math.Max(0, limit - role.GuildMapPlays), RemainBuyPassLevelCount = Const("SociatyBuyPassLevelTimes") - role.GuildMapBuys,
            });
        }

        /// <summary>
        /// An item of a chapter's exchange row, once its unlocking level is passed by the guild, for the sun, moon and
        /// star stones it costs; clothes the role holds are not exchanged again.
        /// </summary>
        static void OnExchange(Connection c, Role role, GuideLevelExchangeReq req)
        {
            Guild g = GuildOf(c.World, role);
            SociatyChapterExchangeData row = MallPayHandlers.Rows<SociatyChapterExchangeData>("SociatyChapterExchangeDB", "Exchanges").Find(r => r.Id == req.ExchangeId);
            List<SociatyChapterExItemData> items = row != null ? row.GetClotheItemDatas() : new List<SociatyChapterExItemData>();
            SociatyChapterExItemData item = items.Find(i => i.ItemId == req.ItemId);
            Dictionary<string, int> cost = new Dictionary<string, int> { { "SunStone", -item.Token1Cost }, { "MoonStone", -item.Token2Cost }, { "StarStone", -item.Token3Cost } };
            State unlock = g != null ? LevelStates(g, MallPayHandlers.Rows<SociatyLevelData>("SociatyLevelDB", "Levels")).GetValueOrDefault(item.UnlockCondition) : State.locked;
            ErrorID error = item.ItemId == 0 || unlock != State.passed || role.CountOf(item.ItemId) > 0 || cost.Any(s => role.Attr(s.Key) < -s.Value) ? ErrorID.Failed : ErrorID.Success;
            if (error == ErrorID.Success)
            {
                MallPayHandlers.Apply(c, role, cost, new Dictionary<int, int> { { item.ItemId, 1 } });
            }
            c.Send(new GuideLevelExchangeRsp { ErrCode = error, ItemId = req.ItemId });
        }
    }
}
