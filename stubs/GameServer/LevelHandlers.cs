// Stand-in for the game's server: the story map and its levels (sweeping, bought attempts, leaderboard) and the level
// being played (enter, story records, player subtitles, leave with the stage's result), by the client's LevelDB,
// LevelUnlockConditonDB, ConstValueDB and VipInfoDB rows.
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
        // Players' subtitles per level.
        public Dictionary<int, List<SubtitleInfo>> Subtitles = new Dictionary<int, List<SubtitleInfo>>();
        [JsonIgnore]
        public Random LevelDice = new Random();
    }

    public partial class Role
    {
        // Best stage score per level, for the leaderboard.
        public Dictionary<int, int> LevelScores = new Dictionary<int, int>();
        public bool SubtitleSent;
        // The level entered (EnterLevelReq) and the stage's result so far (CalculateScoreReq), until LeaveLevelReq.
        [JsonIgnore]
        public int PlayingLevel;
        [JsonIgnore]
        public ScoreGrade PlayingGrade;
        [JsonIgnore]
        public int PlayingScore;

        public OtomeLevel Level(int levelId)
        {
            return Maps.Values.Select(m => m.GetOtomeLevel(levelId)).FirstOrDefault(l => l != null);
        }
    }

    public static class LevelHandlers
    {
        static LevelData Row(int levelId)
        {
            return MallPayHandlers.Rows<LevelData>("LevelDB", "levels").Find(l => l.Id == levelId);
        }

        static bool Limited(LevelData row)
        {
            return row.Difficulties == (int)EDifficulty.High || row.IsBranch;
        }

        static int Const(string key)
        {
            OtomeConstValue row = MallPayHandlers.Rows<OtomeConstValue>("ConstValueDB", "ConstValuedata").Find(v => v.Key == key);
            return row != null ? row.Value : 0;
        }

        static OtomeVipData.VipPrivilegeData Vip(Role role)
        {
            return MallPayHandlers.Rows<OtomeVipData.VipPrivilegeData>("VipInfoDB", "VipDatas").Find(v => v.VipGrade == role.Attr("VIPGrade"));
        }

        public static void Register(GameServer server)
        {
            server.OnRole<LevelLeaderboardReq>(OnLeaderboard);
            server.OnRole<PassLevelOneTimeReq>((c, role, req) =>
            {
                List<PassLevelTenTimesRewardItem> runs;
                ErrorID error = Sweep(c, role, req.levelId, 1, out runs);
                c.Send(new PassLevelOneTimeRsp { errCode = error, rewarditem = runs.FirstOrDefault() });
            });
            server.OnRole<PassLevelTenTimeReq>((c, role, req) =>
            {
                List<PassLevelTenTimesRewardItem> runs = null;
                ErrorID error = Vip(role) == null || !Vip(role).IsCanQuickPassLevel ? ErrorID.Failed : Sweep(c, role, req.levelId, 10, out runs);
                c.Send(new PassLevelTenTimeRsp { errCode = error, rewards = error == ErrorID.Success ? runs : new List<PassLevelTenTimesRewardItem>() });
            });
            server.OnRole<ExpandValuePurchaseReq>(OnBuyAttempts);
            server.OnRole<EnterLevelReq>(OnEnterLevel);
            server.OnRole<RecordFirstScenarioReq>((c, role, req) => Seen(role, l => l.IsFirstTimeScenario = false));
            server.OnRole<RecordSecondScenarioReq>((c, role, req) => Seen(role, l => l.IsFirstTimeRemainScenario = false));
            server.OnRole<SkipScenario>((c, role, req) =>
            {
                OtomeLevel level = role.Level(req.level);
                if (level != null)
                {
                    level.IsFirstTimeScenario = false;
                }
            });
            server.OnRole<AddSubtitleReq>(OnAddSubtitle);
            server.OnRole<LeaveLevelReq>(OnLeaveLevel);
        }

        static void Seen(Role role, Action<OtomeLevel> record)
        {
            OtomeLevel level = role.Level(role.PlayingLevel);
            if (level != null)
            {
                record(level);
            }
        }

        /// <summary>
        /// Every role graded on the level, best grade then best score first; the friends' list the same, of the role and its
        /// friends only.
        /// </summary>
        static void OnLeaderboard(Connection c, Role role, LevelLeaderboardReq req)
        {
            LevelLeaderboardRsp rsp = new LevelLeaderboardRsp();
            List<Role> graded = c.World.Accounts.Select(a => a.Role)
                .Where(r => r != null && r.Level(req.level) != null && r.Level(req.level).Grade != ScoreGrade.Null)
                .OrderByDescending(r => r.Level(req.level).Grade).ThenByDescending(r => Score(r, req.level)).ToList();
            List<Role> friends = graded.Where(r => r == role || role.Friends.Contains(r.Id)).ToList();
            foreach (List<Role> board in new[] { graded, friends })
            {
                for (int i = 0; i < board.Count; i++)
                {
                    (board == graded ? rsp.grossList : rsp.friendList).Add(new LevelRankItem { rank = i + 1, name = board[i].Name, score = Score(board[i], req.level), grade = board[i].Level(req.level).Grade, percent = (i + 1) * 100 / board.Count });
                }
            }
            c.Send(rsp);
        }

        static int Score(Role role, int levelId)
        {
            int score;
            return role.LevelScores.TryGetValue(levelId, out score) ? score : -1;
        }

        /// <summary>
        /// Up to `times` runs of a level passed with grade A or better, as many as the stamina (and a limited level's
        /// attempts left today) allow; each run takes the stamina and an attempt, gives the gold and experience of a
        /// pass with the role's grade on the level (at the grade's lowest score), and rolls one of the level's drops
        /// (and one of its S drops on grade S), twice over while the double drops run.
        /// </summary>
        static ErrorID Sweep(Connection c, Role role, int levelId, int times, out List<PassLevelTenTimesRewardItem> runs)
        {
            runs = new List<PassLevelTenTimesRewardItem>();
            LevelData row = Row(levelId);
            OtomeLevel level = role.Level(levelId);
            if (row == null || level == null || level.LevelState != State.passed || level.Grade < ScoreGrade.A || row.CostStamina <= 0)
            {
                return ErrorID.Failed;
            }
            int count = Math.Min(times, role.Attr("Stamina") / row.CostStamina);
            if (Limited(row))
            {
                int left = Math.Max(0, row.DailyPassLevelTimes - (int)level.DailyLimitRemainder);
                if (left == 0)
                {
                    return ErrorID.LevelLimitationReached;
                }
                count = Math.Min(count, left);
            }
            if (count == 0)
            {
                return ErrorID.Failed;
            }
            Dictionary<int, int> items = new Dictionary<int, int>();
            int twice = ActivityHandlers.Doubled(c.World, LevelTimesRewardDB.LevelTimesRewardType.Scenario, row.ChapterId, row.Difficulties);
            for (int i = 0; i < count; i++)
            {
                PassLevelTenTimesRewardItem run = new PassLevelTenTimesRewardItem { gold = DressHandlers.PassGold(DressHandlers.GradeScore(levelId, level.Grade)), exp = DressHandlers.PassExp(level.Grade) };
                Drop(c.World, row.PerhapGetItems, run.items);
                if (level.Grade == ScoreGrade.S)
                {
                    Drop(c.World, row.SRrewardItems, run.items);
                }
                foreach (var item in run.items.ToList())
                {
                    run.items[item.Key] = item.Value * twice;
                    items[item.Key] = (items.ContainsKey(item.Key) ? items[item.Key] : 0) + item.Value * twice;
                }
                runs.Add(run);
            }
            if (Limited(row))
            {
                level.DailyLimitRemainder += (uint)count;
            }
            Dictionary<string, int> attrs = DressHandlers.PassAttrs(role, runs.Sum(r => r.gold), runs.Sum(r => r.exp));
            attrs["Stamina"] = -count * row.CostStamina;
            MallPayHandlers.Apply(c, role, attrs, items);
            return ErrorID.Success;
        }

        static void Drop(World world, int[] table, Dictionary<int, int> into)
        {
            List<int> ids = table.Where(id => id != 0).ToList();
            if (ids.Count > 0)
            {
                int id = ids[world.LevelDice.Next(ids.Count)];
                into[id] = (into.ContainsKey(id) ? into[id] : 0) + 1;
            }
        }

        /// <summary>
        /// More attempts today for a limited level: the diamonds are taken, the used attempts go down by the rule's
        /// number (no further than 0), a few times a day.
        /// </summary>
        static void OnBuyAttempts(Connection c, Role role, ExpandValuePurchaseReq req)
        {
            LevelData row = Row(req.PurchasePurpose);
            int cost = Const("ResetBuyPassLevelCost");
            int resets = Const("ResetBuyLevelTimes") + (Vip(role) != null ? Vip(role).AddBuyPrincessLevelEnterTimes : 0);
            OtomeLevel level = role.Level(req.PurchasePurpose);
            int amount = Math.Max(1, req.PurchaseAmount);
            ExpandValuePurchaseRsp rsp = new ExpandValuePurchaseRsp();
            if (row == null || level == null || !Limited(row) || level.RecoverEnterLevelCount + amount > resets)
            {
                rsp.errState = ErrorID.Failed;
            }
            else if (role.Attr("Diamond") < cost * amount)
            {
                rsp.errState = ErrorID.DiamondNotEnough;
            }
            else
            {
                rsp.AddedAmount = (int)Math.Min(level.DailyLimitRemainder, (uint)(Const("ResetLevelTimesValue") * amount));
                level.DailyLimitRemainder -= (uint)rsp.AddedAmount;
                level.RecoverEnterLevelCount += (uint)amount;
                MallPayHandlers.Apply(c, role, new Dictionary<string, int> { { "Diamond", -cost * amount } }, new Dictionary<int, int>());
            }
            c.Send(rsp);
        }

        /// <summary>
        /// An unlocked level: its stamina (and a limited level's attempt) is taken, the level is the one being played;
        /// the players' subtitles of the level follow.
        /// </summary>
        static void OnEnterLevel(Connection c, Role role, EnterLevelReq req)
        {
            LevelData row = Row(req.levelId);
            OtomeLevel level = role.Level(req.levelId);
            EnterLevelRsp rsp = new EnterLevelRsp();
            if (row == null || level == null || level.LevelState == State.locked)
            {
                rsp.errCode = ErrorID.Failed;
            }
            else if (Limited(row) && level.DailyLimitRemainder >= row.DailyPassLevelTimes)
            {
                rsp.errCode = ErrorID.LevelLimitationReached;
            }
            else if (role.Attr("Stamina") < row.CostStamina)
            {
                rsp.errCode = ErrorID.Failed;
            }
            else
            {
                if (Limited(row))
                {
                    level.DailyLimitRemainder++;
                }
                role.PlayingLevel = row.Id;
                role.PlayingGrade = ScoreGrade.Null;
                role.PlayingScore = 0;
                if (row.CostStamina > 0)
                {
                    MallPayHandlers.Apply(c, role, new Dictionary<string, int> { { "Stamina", -row.CostStamina } }, new Dictionary<int, int>());
                }
            }
            c.Send(rsp);
            SubtitleFetchRsp subtitles = new SubtitleFetchRsp { ScenarioID = req.levelId };
            List<SubtitleInfo> list;
            if (c.World.Subtitles.TryGetValue(req.levelId, out list))
            {
                foreach (SubtitleInfo info in list)
                {
                    uint key = (uint)(info.PartID << 16) | info.PassageID;
                    if (!subtitles.Subtitles.ContainsKey(key))
                    {
                        subtitles.Subtitles[key] = new List<SubtitleInfo>();
                    }
                    subtitles.Subtitles[key].Add(info);
                }
            }
            c.Send(subtitles);
        }

        /// <summary>
        /// A subtitle on the level being played is kept and shown to the others playing it.
        /// </summary>
        static void OnAddSubtitle(Connection c, Role role, AddSubtitleReq req)
        {
            SubtitleInfo info = req.Subtitle;
            AddSubtitleRsp rsp = new AddSubtitleRsp { Subtitle = info };
            if (info == null || string.IsNullOrWhiteSpace(info.Subtitle) || role.PlayingLevel == 0 || info.ScenarioID != role.PlayingLevel)
            {
                rsp.ErrCode = ErrorID.Failed;
                c.Send(rsp);
                return;
            }
            info.Subtitle = info.Subtitle.Trim();
            if (!c.World.Subtitles.ContainsKey(info.ScenarioID))
            {
                c.World.Subtitles[info.ScenarioID] = new List<SubtitleInfo>();
            }
            c.World.Subtitles[info.ScenarioID].Add(info);
            rsp.IsFirstSendSubtitle = !role.SubtitleSent;
            role.SubtitleSent = true;
            c.Send(rsp);
            foreach (UserAccount account in c.World.Accounts)
            {
                Connection other = account.Role != null && account.Role != role && account.Role.PlayingLevel == info.ScenarioID ? c.Server.ConnectionOf(account.Role) : null;
                if (other != null)
                {
                    other.Send(new AppendSubtitleNtf { Subtitle = info });
                }
            }
        }

        /// <summary>
        /// A stage graded above F passes the level (the best grade and score kept) and unlocks the next one when its
        /// player level is reached; a map whose levels of that difficulty are all passed is passed.
        /// </summary>
        static void OnLeaveLevel(Connection c, Role role, LeaveLevelReq req)
        {
            LevelData row = Row(role.PlayingLevel);
            OtomeLevel level = role.Level(role.PlayingLevel);
            role.PlayingLevel = 0;
            if (row == null || level == null || role.PlayingGrade <= ScoreGrade.F)
            {
                return;
            }
            level.LevelState = State.passed;
            level.Progress = LevelProgressState.Pass;
            if (role.PlayingGrade > level.Grade)
            {
                level.Grade = role.PlayingGrade;
            }
            if (role.PlayingScore > Score(role, row.Id))
            {
                role.LevelScores[row.Id] = role.PlayingScore;
            }
            OtomeMapData map = role.Maps[row.ChapterId];
            List<int> unlocked = new List<int>();
            LevelData next = Row(row.NextId);
            if (next != null && role.Level(next.Id) == null && Unlocks(role, next.UnLockLevelConditionID))
            {
                OtomeMapData nextMap;
                if (!role.Maps.TryGetValue(next.ChapterId, out nextMap))
                {
                    nextMap = new OtomeMapData { MaidenState = State.unlocked };
                    role.Maps[next.ChapterId] = nextMap;
                }
                nextMap.Levels[next.Id] = new OtomeLevel { ID = next.Id, LevelNo = next.LevelId, MapID = next.ChapterId, BranchID = next.BranchLevelId, Difficulties = next.Difficulties, LevelState = State.unlocked, IsFirstTimeScenario = true, IsFirstTimeRemainScenario = true };
                unlocked.Add(next.Id);
            }
            if (MallPayHandlers.Rows<LevelData>("LevelDB", "levels").Where(l => l.ChapterId == row.ChapterId && l.Difficulties == row.Difficulties).All(l => role.Level(l.Id) != null && role.Level(l.Id).LevelState == State.passed))
            {
                if (row.Difficulties == (int)EDifficulty.High)
                {
                    map.PrincessState = State.passed;
                }
                else
                {
                    map.MaidenState = State.passed;
                }
            }
            Dictionary<string, int> attrs = new Dictionary<string, int>();
            if (row.Difficulties == (int)EDifficulty.Normal && !row.IsBranch && row.Id > role.Attr("PassLevelId"))
            {
                attrs["PassLevelId"] = row.Id - role.Attr("PassLevelId");
            }
            MallPayHandlers.Apply(c, role, attrs, new Dictionary<int, int>());
            c.Send(new MapListUpdataNtf { mapDatas = role.Maps });
            if (unlocked.Count > 0)
            {
                c.Send(new UnlockLevelNtf { LevelIds = unlocked });
            }
            ActivityHandlers.LevelPassed(c, role, row.Id, role.PlayingGrade);
        }

        /// <summary>
        /// A level's unlock condition (LevelUnlockConditonDB): none, a player level, or owning enough of the listed items.
        /// </summary>
        static bool Unlocks(Role role, int conditionId)
        {
            LevelConditondata condition = MallPayHandlers.Rows<LevelConditondata>("LevelUnlockConditonDB", "Conditions").Find(d => d.Id == conditionId);
            if (conditionId == 0 || condition == null)
            {
                return conditionId == 0;
            }
            switch (condition.UnlockType)
            {
                case AllUnlockedType.PlayerLevel:
                    return role.Attr("Level") >= condition.Value;
                case AllUnlockedType.CollectItems:
                    return (condition.Content ?? "").Split(';').Count(id => id.Length > 0 && role.CountOf(int.Parse(id)) > 0) >= condition.Value;
            }
            return false;
        }
    }
}
