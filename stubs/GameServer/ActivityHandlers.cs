// Stand-in for the game's server: the activities of the activity centre - each one's detail and notice, its claims
// (ActivityPutRewardReq by type, or its own request) and the state it keeps per role: seven-day login, daily sign-in,
// grade-up gifts, stage rewards, online stamina (by the server's clock), the treasure-box discount click, the level-fall
// exchange with its collectors' rank, select-clothes (outfit scoring, exchange, rank, buying picks), the full-server
// goals and the double drops' times (the level and PK handlers ask them). Rewards and rows are the client's own table prefabs; what only the server knows is in seed.json "activityRules".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using Protocols;
using static Protocols.Error;

namespace GameServerStandIn
{
    /// <summary>
    /// One activity's state for one role.
    /// </summary>
    public class ActivityState
    {
        // Claimed entries: seven-day indexes, grades, level ids, online windows (of Day), reach types.
        public List<int> Drawn = new List<int>();
        public int Days;
        public DateTime Day;
        public bool Clicked;
        // Level-fall: the pieces collected in levels; select-clothes: right picks, picks, picks left (-1: not started).
        public int Collected;
        public int Right;
        public int Total;
        public int Remain = -1;
        // Item id -> times exchanged.
        public Dictionary<int, int> Exchanged = new Dictionary<int, int>();
    }

    public class ActivityRules
    {
        // The seven-day login's item per day, the last one for the full seven days.
        public List<int> SevenDayItems = new List<int>();
        public SortedDictionary<int, List<RewardItem>> GradeUpGifts = new SortedDictionary<int, List<RewardItem>>();
        public List<RewardItem> SelectRightRewards = new List<RewardItem>();
    }

    public partial class Role
    {
        public Dictionary<int, ActivityState> ActivityStates = new Dictionary<int, ActivityState>();
        // The last day the role was counted for the day's activities (a new login day).
        public DateTime ActivityDay;

        public ActivityState ActivityState(int id)
        {
            ActivityState state;
            if (!ActivityStates.TryGetValue(id, out state))
            {
                state = new ActivityState();
                ActivityStates[id] = state;
            }
            return state;
        }
    }

    public partial class World
    {
        public ActivityRules ActivityRules = new ActivityRules();
        // The full-server goals' counts, server-wide.
        public Dictionary<EFSReachType, int> FullServerCounts = new Dictionary<EFSReachType, int>();
        // The server's clock (a test may set it).
        [JsonIgnore]
        public Func<DateTime> Clock = () => DateTime.Now;
    }

    public static class ActivityHandlers
    {
        const int RankSize = 20;

        public static void Register(GameServer server)
        {
            server.OnRole<ActivityClickBtnReq>(OnClickBtn);
            server.OnRole<ActivityClickTreasureBoxDiscountReq>((c, role, req) => role.ActivityState(req.id).Clicked = true);
            server.OnRole<DrawSignInRewardReq>(OnDrawSignIn);
            server.OnRole<LevelFallLeaderboardReq>(OnLevelFallRank);
            server.OnRole<SelectClothesExchangeReq>(OnSelectExchange);
            server.OnRole<SelectClothesBuySelectCountReq>(OnSelectBuy);
            server.OnRole<SelectClothesLeaderboardReq>(OnSelectRank);
            server.OnRole<ActivityFullServerReachInfoReq>((c, role, req) => c.Send(ReachInfo(c.World, req.activityid)));
            server.OnRole<ActivityDrawFullServerAwardReq>(OnDrawFullServer);
            MallPayHandlers.PutReward[ActivityType.SevenDayLogin] = OnSevenDayDraw;
            MallPayHandlers.PutReward[ActivityType.GradeUpGift] = OnGradeUpDraw;
            MallPayHandlers.PutReward[ActivityType.LevelReward] = OnLevelRewardDraw;
            MallPayHandlers.PutReward[ActivityType.OnlineReward] = OnOnlineDraw;
            MallPayHandlers.PutReward[ActivityType.LevelFallExchange] = OnLevelFallExchange;
            MallPayHandlers.PutReward[ActivityType.SelectClothes] = OnSelectPick;
            MallPayHandlers.AfterPutReward[ActivityType.SevenDayLogin] = (c, role, id) => c.Send(SevenDayDetail(c.World, role, id));
            MallPayHandlers.AfterPutReward[ActivityType.LevelReward] = (c, role, id) => c.Send(LevelRewardDetail(role, id));
        }

        static DateTime Today(World w)
        {
            return w.Clock().Date;
        }

        static List<ActivityRow> RowsOf(World w, ActivityType type)
        {
            return w.Activities.Where(a => a.Type == type).ToList();
        }

        /// <summary>
        /// The role's first activity query of a day counts one login day for the seven-day logins and one login for
        /// the full-server goals (a goal reached by it is told to the role).
        /// </summary>
        public static void NewDay(Connection c, Role role)
        {
            if (role.ActivityDay == Today(c.World))
            {
                return;
            }
            role.ActivityDay = Today(c.World);
            foreach (ActivityRow row in RowsOf(c.World, ActivityType.SevenDayLogin))
            {
                ActivityState state = role.ActivityState(row.Id);
                state.Days = Math.Min(c.World.ActivityRules.SevenDayItems.Count, state.Days + 1);
            }
            if (RowsOf(c.World, ActivityType.FullServerActive).Count > 0)
            {
                int count;
                c.World.FullServerCounts.TryGetValue(EFSReachType.Login, out count);
                c.World.FullServerCounts[EFSReachType.Login] = count + 1;
                foreach (ActivityRow row in RowsOf(c.World, ActivityType.FullServerActive))
                {
                    FullServerActData goal = Goals(row.Id).Find(g => g.ReachType == EFSReachType.Login);
                    if (goal != null && count + 1 == goal.TargetCount)
                    {
                        c.Send(new ActivityFullServerAwardCanDrawNtf { activityid = row.Id, reachType = EFSReachType.Login, targetCount = goal.TargetCount });
                    }
                }
            }
        }

        /// <summary>
        /// Whether the activity has something for the role now (the list's notice).
        /// </summary>
        public static bool NeedPrompt(Connection c, Role role, ActivityRow row)
        {
            ActivityState state = role.ActivityState(row.Id);
            switch (row.Type)
            {
                case ActivityType.SevenDayLogin:
                    return SevenDayDetail(c.World, role, row.Id).rewards.Exists(r => r.enable);
                case ActivityType.DailySignInReward:
                    return role.SignedDays < c.World.SignIn.Count && role.LastSignIn.Date != Today(c.World);
                case ActivityType.GradeUpGift:
                    return GradeUpDetail(c.World, role, row.Id).GradeUpRewards.Values.Any(g => g.CanDraw);
                case ActivityType.LevelReward:
                    LevelRewardDetailNtf levels = LevelRewardDetail(role, row.Id);
                    return levels.rewardsA.Concat(levels.rewardsB).Any(l => l.enable);
                case ActivityType.OnlineReward:
                    int window = Window(c.World, row.Type);
                    return window > 0 && !(state.Day == Today(c.World) && state.Drawn.Contains(window));
                case ActivityType.TreasureBoxDiscount:
                    return !state.Clicked;
                case ActivityType.LevelFallExchange:
                    return Exchanges(row.Type).Any(e => e.ConsumsList.Any(cost => cost > 0 && role.CountOf(e.ConsumeItemId) >= cost));
                case ActivityType.SelectClothes:
                    return SelectState(c.World, role, row.Id).Remain > 0;
                case ActivityType.FullServerActive:
                    return Goals(row.Id).Any(g => Count(c.World, g.ReachType) >= g.TargetCount && !state.Drawn.Contains((int)g.ReachType));
            }
            return RechargeActivityHandlers.NeedPrompt(c, role, row);
        }

        /// <summary>
        /// The detail message of one of these activities, or null.
        /// </summary>
        public static ProtoBody Detail(Connection c, Role role, ActivityRow row)
        {
            switch (row.Type)
            {
                case ActivityType.SevenDayLogin:
                    return SevenDayDetail(c.World, role, row.Id);
                case ActivityType.GradeUpGift:
                    return GradeUpDetail(c.World, role, row.Id);
                case ActivityType.LevelReward:
                    return LevelRewardDetail(role, row.Id);
                case ActivityType.LevelFallExchange:
                    return new ActivityLevelFallExchangeInfoRsp { id = row.Id, ExchangeGoods = ExchangeGoods(role, row) };
                case ActivityType.SelectClothes:
                    return new ActivitySelectClothesInfoRsp { id = row.Id, SelectClothes = SelectInfo(c.World, role, row.Id), ExchangeGoods = ExchangeGoods(role, row) };
                case ActivityType.FullServerActive:
                    return new ActivityFullServerInfoRsp { activityid = row.Id, setReachTypes = role.ActivityState(row.Id).Drawn.Select(t => (EFSReachType)t).ToList() };
            }
            return RechargeActivityHandlers.Detail(c, role, row);
        }

        static void OnClickBtn(Connection c, Role role, ActivityClickBtnReq req)
        {
            bool known = c.World.Activities.Exists(a => a.Id == req.activityid);
            if (known && !role.ClickedActivities.Contains(req.activityid))
            {
                role.ClickedActivities.Add(req.activityid);
            }
            c.Send(new ActivityClickBtnRsp { errorcode = known ? 0u : (uint)ErrorID.Failed });
        }

        #region Seven-day login, grade-up gifts, stage rewards, online stamina

        /// <summary>
        /// A day's item can be drawn once the role has logged in on that many days, once; the last item needs all days.
        /// </summary>
        static SevenDayLoginDetailNtf SevenDayDetail(World w, Role role, int id)
        {
            ActivityState state = role.ActivityState(id);
            List<int> items = w.ActivityRules.SevenDayItems;
            SevenDayLoginDetailNtf ntf = new SevenDayLoginDetailNtf { id = id, days = items.Count };
            for (int i = 0; i < items.Count; i++)
            {
                bool drawn = state.Drawn.Contains(i);
                SevenDayLoginRewardItem item = new SevenDayLoginRewardItem { itemId = items[i], isPut = drawn, enable = !drawn && i < state.Days };
                if (i < items.Count - 1)
                {
                    ntf.rewards.Add(item);
                }
                else
                {
                    ntf.lastReward = item;
                }
            }
            return ntf;
        }

        static void OnSevenDayDraw(Connection c, Role role, ActivityPutRewardReq req, ActivityPutRewardRsp rsp)
        {
            ActivityState state = role.ActivityState(req.id);
            List<int> items = c.World.ActivityRules.SevenDayItems;
            if (req.index < 0 || req.index >= items.Count || req.index >= state.Days)
            {
                return;
            }
            if (state.Drawn.Contains(req.index))
            {
                rsp.error = ErrorID.HasDrawed;
                return;
            }
            state.Drawn.Add(req.index);
            MallPayHandlers.Give(c, role, new[] { new RewardItem { type = RewardType.Item, value = items[req.index], count = 1 } });
            rsp.error = ErrorID.Success;
        }

        static ActivityGradeUpDetailNtf GradeUpDetail(World w, Role role, int id)
        {
            ActivityState state = role.ActivityState(id);
            ActivityGradeUpDetailNtf ntf = new ActivityGradeUpDetailNtf { id = id };
            foreach (var gift in w.ActivityRules.GradeUpGifts)
            {
                bool drawn = state.Drawn.Contains(gift.Key);
                ntf.GradeUpRewards[gift.Key] = new GradeUpRewardItem { Grade = gift.Key, GradeRewardItems = gift.Value, HasDraw = drawn, CanDraw = !drawn && role.Attr("Level") >= gift.Key };
            }
            return ntf;
        }

        static void OnGradeUpDraw(Connection c, Role role, ActivityPutRewardReq req, ActivityPutRewardRsp rsp)
        {
            ActivityState state = role.ActivityState(req.id);
            List<RewardItem> gift;
            if (!c.World.ActivityRules.GradeUpGifts.TryGetValue(req.index, out gift) || role.Attr("Level") < req.index)
            {
                return;
            }
            if (state.Drawn.Contains(req.index))
            {
                rsp.error = ErrorID.HasDrawed;
                return;
            }
            state.Drawn.Add(req.index);
            MallPayHandlers.Give(c, role, gift);
            rsp.error = ErrorID.Success;
        }

        /// <summary>
        /// The client's LevelProgressDB rows (by level id) not yet drawn: normal levels in rewardsA, princess levels
        /// in rewardsB, each drawable once the level is passed.
        /// </summary>
        static LevelRewardDetailNtf LevelRewardDetail(Role role, int id)
        {
            ActivityState state = role.ActivityState(id);
            List<LevelData> levels = MallPayHandlers.Rows<LevelData>("LevelDB", "levels");
            LevelRewardDetailNtf ntf = new LevelRewardDetailNtf { id = id };
            foreach (LevelProgress row in MallPayHandlers.Rows<LevelProgress>("LevelProgressDB", "list").Where(r => !state.Drawn.Contains(r.Id)))
            {
                LevelData level = levels.Find(l => l.Id == row.Id);
                OtomeLevel played = role.Level(row.Id);
                LevelRewardItem item = new LevelRewardItem { level = row.Id, enable = played != null && played.LevelState == State.passed };
                (level != null && level.Difficulties == (int)EDifficulty.High ? ntf.rewardsB : ntf.rewardsA).Add(item);
            }
            return ntf;
        }

        static void OnLevelRewardDraw(Connection c, Role role, ActivityPutRewardReq req, ActivityPutRewardRsp rsp)
        {
            ActivityState state = role.ActivityState(req.id);
            LevelProgress row = MallPayHandlers.Rows<LevelProgress>("LevelProgressDB", "list").Find(r => r.Id == req.index);
            OtomeLevel played = role.Level(req.index);
            if (row == null || played == null || played.LevelState != State.passed)
            {
                return;
            }
            if (state.Drawn.Contains(req.index))
            {
                rsp.error = ErrorID.HasDrawed;
                return;
            }
            state.Drawn.Add(req.index);
            MallPayHandlers.Give(c, role, row.RewardInfoItems());
            rsp.error = ErrorID.Success;
        }

        static int Minutes(string hhmm)
        {
            string[] parts = (hhmm ?? "").Split(':');
            return parts.Length == 2 ? int.Parse(parts[0]) * 60 + int.Parse(parts[1]) : 0;
        }

        static OnLineRewardItemData OnlineRow(ActivityType type)
        {
            return MallPayHandlers.Rows<OnLineRewardItemData>("OnLineRewardDB", "localDatas").Find(r => r.ActivityType == (int)type);
        }

        /// <summary>
        /// The online window the server's clock is in (1 or 2), 0 outside both.
        /// </summary>
        static int Window(World w, ActivityType type)
        {
            OnLineRewardItemData row = OnlineRow(type);
            int now = (int)w.Clock().TimeOfDay.TotalMinutes;
            if (row == null)
            {
                return 0;
            }
            return Minutes(row.StartTime1) <= now && now < Minutes(row.EndTime1) ? 1 : Minutes(row.StartTime2) <= now && now < Minutes(row.EndTime2) ? 2 : 0;
        }

        /// <summary>
        /// Each window's stamina once a day; the amount by the window and whether the day is a weekend day.
        /// </summary>
        static void OnOnlineDraw(Connection c, Role role, ActivityPutRewardReq req, ActivityPutRewardRsp rsp)
        {
            ActivityState state = role.ActivityState(req.id);
            OnLineRewardItemData row = OnlineRow(ActivityType.OnlineReward);
            int window = Window(c.World, ActivityType.OnlineReward);
            if (window == 0)
            {
                return;
            }
            if (state.Day != Today(c.World))
            {
                state.Day = Today(c.World);
                state.Drawn.Clear();
            }
            if (state.Drawn.Contains(window))
            {
                rsp.error = ErrorID.HasDrawed;
                return;
            }
            int day = (int)c.World.Clock().DayOfWeek;
            bool weekend = (row.Weekend ?? "").Split(';').Contains((day == 0 ? 7 : day).ToString());
            int amount = weekend ? (window == 1 ? row.WeekendCount1 : row.WeekendCount2) : (window == 1 ? row.WorkTimeCount1 : row.WorkTimeCount2);
            state.Drawn.Add(window);
            MallPayHandlers.Give(c, role, new[] { new RewardItem { type = (RewardType)row.RewardType, value = amount, count = 1 } });
            rsp.error = ErrorID.Success;
        }

        /// <summary>
        /// The next sign-in day (after the days signed), once a day; the extra rewards are not offered.
        /// </summary>
        static void OnDrawSignIn(Connection c, Role role, DrawSignInRewardReq req)
        {
            List<SignInRewardData> days = c.World.SignIn.OrderBy(r => r.Id).ToList();
            bool next = !req.IsExtraReward && role.SignedDays < days.Count && days[role.SignedDays].Id == req.Id;
            if (!next || role.LastSignIn.Date == Today(c.World))
            {
                c.Send(new DrawSignInRewardRsp { errCode = ErrorID.Failed });
                return;
            }
            SignInRewardData day = days[role.SignedDays];
            role.SignedDays++;
            role.LastSignIn = c.World.Clock();
            MallPayHandlers.Give(c, role, new[] { new RewardItem { type = day.Type, value = day.Value, count = day.Count } });
            MailQuestAchievementHandlers.Advance(c, role, "SignIn");
            c.Send(new DrawSignInRewardRsp { errCode = ErrorID.Success });
        }

        #endregion

        #region Level-fall exchange and select-clothes

        static List<SuitExchangeData> Exchanges(ActivityType type)
        {
            return MallPayHandlers.Rows<SuitExchangeData>("ActivitySuitExchangeDB", "SuitExchangeDataList").Where(e => e.Type == type).ToList();
        }

        static Dictionary<int, List<ActivitySuitExchange>> ExchangeGoods(Role role, ActivityRow row)
        {
            ActivityState state = role.ActivityState(row.Id);
            Dictionary<int, List<ActivitySuitExchange>> goods = new Dictionary<int, List<ActivitySuitExchange>>();
            foreach (SuitExchangeData suit in Exchanges(row.Type))
            {
                goods[suit.SuitId] = suit.ItemsList.Where(i => state.Exchanged.ContainsKey(i)).Select(i => new ActivitySuitExchange { ItemId = i, ExchangeCount = state.Exchanged[i] }).ToList();
            }
            return goods;
        }

        /// <summary>
        /// count pieces of a suit's item for its price in the activity's token (ActivitySuitExchangeDB); nothing is
        /// taken when the tokens are short.
        /// </summary>
        static ErrorID Exchange(Connection c, Role role, ActivityRow row, int suitId, int itemId, int count)
        {
            SuitExchangeData suit = Exchanges(row.Type).Find(e => (suitId == 0 || e.SuitId == suitId) && e.ItemsList.Contains(itemId));
            if (suit == null || count <= 0)
            {
                return ErrorID.Failed;
            }
            int cost = suit.GetConsumeItems(itemId) * count;
            if (role.CountOf(suit.ConsumeItemId) < cost)
            {
                return ErrorID.Failed;
            }
            ActivityState state = role.ActivityState(row.Id);
            int done;
            state.Exchanged.TryGetValue(itemId, out done);
            state.Exchanged[itemId] = done + count;
            Dictionary<int, int> items = new Dictionary<int, int> { { suit.ConsumeItemId, -cost } };
            items[itemId] = (items.ContainsKey(itemId) ? items[itemId] : 0) + count;
            MallPayHandlers.Apply(c, role, new Dictionary<string, int>(), items);
            return ErrorID.Success;
        }

        static void OnLevelFallExchange(Connection c, Role role, ActivityPutRewardReq req, ActivityPutRewardRsp rsp)
        {
            rsp.error = Exchange(c, role, c.World.Activities.Find(a => a.Id == req.id), 0, req.index, 1);
        }

        /// <summary>
        /// The pieces a level drops while a level-fall exchange runs (LevelFallCandyDB: the most of FallNumList whose
        /// RequiredScoreGrade the stage's grade reaches), counted as collected; and one more level for the full-server
        /// goal. The level handlers call it when a level is passed.
        /// </summary>
        public static void LevelPassed(Connection c, Role role, int levelId, ScoreGrade grade)
        {
            int count;
            c.World.FullServerCounts.TryGetValue(EFSReachType.CompleteLevel, out count);
            c.World.FullServerCounts[EFSReachType.CompleteLevel] = count + 1;
            Dictionary<int, int> items = new Dictionary<int, int>();
            foreach (LevelFallCandyData fall in MallPayHandlers.Rows<LevelFallCandyData>("LevelFallCandyDB", "LevelFallCandyList").Where(f => f.LevelId == levelId))
            {
                if (!c.World.Activities.Exists(a => a.Id == fall.ActivityId))
                {
                    continue;
                }
                int n = 0;
                for (int i = 0; i < fall.ScoreList.Count && i < fall.FallNumList.Count; i++)
                {
                    n = (int)grade >= fall.ScoreList[i] ? Math.Max(n, fall.FallNumList[i]) : n;
                }
                if (n > 0)
                {
                    role.ActivityState(fall.ActivityId).Collected += n;
                    items[fall.FallItemId] = (items.ContainsKey(fall.FallItemId) ? items[fall.FallItemId] : 0) + n;
                }
            }
            if (items.Count > 0)
            {
                MallPayHandlers.Apply(c, role, new Dictionary<string, int>(), items);
            }
        }

        /// <summary>
        /// 2 while the double-drops activity runs for this kind of play (a LevelTimesRewardDB row of the type, for story
        /// stages of the chapter and difficulty, whose times hold the server's clock), else 1.
        /// </summary>
        public static int Doubled(World w, LevelTimesRewardDB.LevelTimesRewardType type, int chapter, int difficulty)
        {
            DateTime now = w.Clock();
            return RowsOf(w, ActivityType.LevelTimesReward).Count > 0 && MallPayHandlers.Rows<LevelTimesRewardData>("LevelTimesRewardDB", "levelTimesRewardList").Any(r =>
                r.LevelType == (int)type && (type != LevelTimesRewardDB.LevelTimesRewardType.Scenario || r.Chapter == chapter && r.Difficulty == difficulty)
                && DateTime.TryParse(r.TimeStart, out DateTime start) && DateTime.TryParse(r.TimeEnd, out DateTime end) && start < now && now < end) ? 2 : 1;
        }

        /// <summary>
        /// Roles by how many pieces they collected (then by id); a role not on the board has rank 0.
        /// </summary>
        static void OnLevelFallRank(Connection c, Role role, LevelFallLeaderboardReq req)
        {
            ActivityRow row = RowsOf(c.World, ActivityType.LevelFallExchange).FirstOrDefault();
            LevelFallLeaderboardRsp rsp = new LevelFallLeaderboardRsp();
            if (row == null)
            {
                rsp.ErrCode = ErrorID.Failed;
                c.Send(rsp);
                return;
            }
            List<Role> board = Board(c.World, r => r.ActivityState(row.Id).Collected);
            rsp.RankList = board.Select(r => new LevelFallPlayer { Name = r.Name, ItemCount = r.ActivityState(row.Id).Collected, VipGrade = r.Attr("VIPGrade") }).ToList();
            rsp.SelfInfo = new LevelFallSelfInfo { Rank = board.IndexOf(role) + 1, ItemCount = role.ActivityState(row.Id).Collected };
            c.Send(rsp);
        }

        static List<Role> Board(World w, Func<Role, int> points)
        {
            return w.Roles.Where(r => points(r) > 0).OrderByDescending(points).ThenBy(r => r.Id).Take(RankSize).ToList();
        }

        /// <summary>
        /// The select-clothes state, started with the free picks; each day tops the picks up to the free count.
        /// </summary>
        static ActivityState SelectState(World w, Role role, int id)
        {
            ActivityState state = role.ActivityState(id);
            SelectClothesInfoData info = MallPayHandlers.Rows<SelectClothesInfoData>("SelectClothesInfoDB", "selectClothesInfoDatas").FirstOrDefault();
            if (info != null && state.Day != Today(w))
            {
                state.Day = Today(w);
                state.Remain = Math.Max(state.Remain, info.FreeCount);
            }
            return state;
        }

        /// <summary>
        /// The two outfits of the round: the theme rows taken two by two, the next pair after each right pick (the client
        /// keeps showing the round after a wrong one, its other outfit still to pick).
        /// </summary>
        static SelectClothesInfo SelectInfo(World w, Role role, int id)
        {
            ActivityState state = SelectState(w, role, id);
            List<SelectClothesThemeData> themes = MallPayHandlers.Rows<SelectClothesThemeData>("SelectClothesThemeDB", "selectClothesThemeDatas");
            SelectClothesInfo info = new SelectClothesInfo { RightCount = state.Right, TotalCount = state.Total, RemainSelectCount = Math.Max(0, state.Remain) };
            if (themes.Count >= 2)
            {
                int first = state.Right % (themes.Count / 2) * 2;
                info.Images.Add(themes[first].Id);
                info.Images.Add(themes[first + 1].Id);
            }
            return info;
        }

        /// <summary>
        /// An outfit's score on its theme: the points of its items in the theme's style (ThemeId, a StyleType).
        /// </summary>
        static int Score(World w, SelectClothesThemeData theme)
        {
            int score;
            w.OutfitScores(theme.ThemeItems).TryGetValue((EItemNomarlStyle)theme.ThemeId, out score);
            return score;
        }

        /// <summary>
        /// A pick (index = the outfit's theme row) of this round: both outfits are scored, the pick is right when it
        /// scores no less than the other (the reward, and the next round comes).
        /// </summary>
        static void OnSelectPick(Connection c, Role role, ActivityPutRewardReq req, ActivityPutRewardRsp rsp)
        {
            ActivityState state = SelectState(c.World, role, req.id);
            SelectClothesInfo round = SelectInfo(c.World, role, req.id);
            if (state.Remain <= 0 || !round.Images.Contains(req.index))
            {
                return;
            }
            List<SelectClothesThemeData> themes = MallPayHandlers.Rows<SelectClothesThemeData>("SelectClothesThemeDB", "selectClothesThemeDatas");
            ActivitySelectClothesRewardRsp result = new ActivitySelectClothesRewardRsp { id = req.id };
            foreach (int image in round.Images)
            {
                result.SelectClothesResults[image] = Score(c.World, themes.Find(t => t.Id == image));
            }
            bool right = result.SelectClothesResults[req.index] >= result.SelectClothesResults.Values.Max();
            state.Remain--;
            state.Total++;
            if (right)
            {
                state.Right++;
                result.Rewards = c.World.ActivityRules.SelectRightRewards;
                MallPayHandlers.Give(c, role, result.Rewards);
            }
            result.SelectClothes = SelectInfo(c.World, role, req.id);
            c.Send(result);
            rsp.error = ErrorID.Success;
        }

        static void OnSelectExchange(Connection c, Role role, SelectClothesExchangeReq req)
        {
            ActivityRow row = c.World.Activities.Find(a => a.Id == req.id && a.Type == ActivityType.SelectClothes);
            c.Send(new SelectClothesExchangeRsp { Errcode = row == null ? ErrorID.Failed : Exchange(c, role, row, req.SuitId, req.ItemId, req.Count) });
        }

        /// <summary>
        /// More picks for diamonds: the one-time or the ten-time offer of SelectClothesInfoDB.
        /// </summary>
        static void OnSelectBuy(Connection c, Role role, SelectClothesBuySelectCountReq req)
        {
            SelectClothesInfoData info = MallPayHandlers.Rows<SelectClothesInfoData>("SelectClothesInfoDB", "selectClothesInfoDatas").FirstOrDefault();
            SelectClothesBuySelectCountRsp rsp = new SelectClothesBuySelectCountRsp { id = req.id, Errcode = ErrorID.Failed };
            int cost = info == null ? 0 : req.BuyCount == info.BuyOneTimeAddCount ? info.BuyOneTimeCostDiamond : req.BuyCount == info.BuyTenTimeAddCount ? info.BuyTenTimeCostDiamond : 0;
            if (cost > 0 && c.World.Activities.Exists(a => a.Id == req.id && a.Type == ActivityType.SelectClothes))
            {
                rsp.Errcode = role.Attr("Diamond") < cost ? ErrorID.DiamondNotEnough : ErrorID.Success;
            }
            if (rsp.Errcode == ErrorID.Success)
            {
                SelectState(c.World, role, req.id).Remain += req.BuyCount;
                MallPayHandlers.Apply(c, role, new Dictionary<string, int> { { "Diamond", -cost } }, new Dictionary<int, int>());
            }
            c.Send(rsp);
        }

        static void OnSelectRank(Connection c, Role role, SelectClothesLeaderboardReq req)
        {
            List<Role> board = Board(c.World, r => r.ActivityState(req.id).Right);
            c.Send(new SelectClothesLeaderboardRsp
            {
                id = req.id,
                ErrCode = c.World.Activities.Exists(a => a.Id == req.id) ? ErrorID.Success : ErrorID.Failed,
                RankList = board.Select(r => new SelectClothesPlayer { Name = r.Name, RightCount = r.ActivityState(req.id).Right, VipGrade = r.Attr("VIPGrade") }).ToList(),
                SelfInfo = new SelectClothesSelfInfo { Rank = board.IndexOf(role) + 1, RightCount = role.ActivityState(req.id).Right },
            });
        }

        #endregion

        #region Full-server goals

        static List<FullServerActData> Goals(int activityId)
        {
            return MallPayHandlers.Rows<FullServerActData>("FullServerActDB", "Datas").Where(g => g.ActivityId == activityId).ToList();
        }

        static int Count(World w, EFSReachType type)
        {
            int count;
            w.FullServerCounts.TryGetValue(type, out count);
            return count;
        }

        static ActivityFullServerReachInfoRsp ReachInfo(World w, int activityId)
        {
            ActivityFullServerReachInfoRsp rsp = new ActivityFullServerReachInfoRsp { activityid = activityId };
            foreach (FullServerActData goal in Goals(activityId))
            {
                rsp.lstInfos.Add(new FullReachStateInfo { reachType = goal.ReachType, targetCount = goal.TargetCount, currentCount = Math.Min(goal.TargetCount, Count(w, goal.ReachType)) });
            }
            return rsp;
        }

        /// <summary>
        /// A goal's awards, once, after the server-wide count reached its target.
        /// </summary>
        static void OnDrawFullServer(Connection c, Role role, ActivityDrawFullServerAwardReq req)
        {
            FullServerActData goal = Goals(req.activityid).Find(g => (int)g.ReachType == req.reachType);
            ActivityState state = role.ActivityState(req.activityid);
            ErrorID error = goal == null || Count(c.World, goal.ReachType) < goal.TargetCount ? ErrorID.Failed : state.Drawn.Contains(req.reachType) ? ErrorID.HasDrawed : ErrorID.Success;
            if (error == ErrorID.Success)
            {
                state.Drawn.Add(req.reachType);
                MallPayHandlers.Give(c, role, goal.Awards.Select(a => new RewardItem { type = a.type, value = a.value, count = a.count }));
            }
            c.Send(new ActivityDrawFullServerAwardRsp { activityid = req.activityid, errorcode = error });
        }

        #endregion
    }
}
