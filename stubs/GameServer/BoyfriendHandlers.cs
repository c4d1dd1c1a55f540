// Stand-in for the game's server: the boyfriends (favour, work, gifts), the dating map and its mini-games.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using System.Threading;
using Protocols;
using static Protocols.Error;

namespace GameServerStandIn
{
    public partial class Role
    {
        // The dating areas (id -> state), the dates left and the dates that can still be bought.
        public Dictionary<int, Protocols.MapData> DateAreas = new Dictionary<int, Protocols.MapData>();
        public int DatingCount;
        public int DatingBuyLeft;
        // The area whose mini-game is played now (EnterDatingMapReq), 0 = none.
        [JsonIgnore] public int DatingArea;
    }

    public class BoyfriendRules
    {
        public int WorkCost, WorkSeconds, SpeedCost, GiftCountPrice, DatingCountPrice, PayPassCost, DatingRewardItem;
        public Dictionary<EBoyFriendWorkType, List<RewardItem>> WorkIncome = new Dictionary<EBoyFriendWorkType, List<RewardItem>>();
        // The least score of each grade, per mini-game.
        public Dictionary<MiniGameType, Dictionary<ScoreGrade, int>> MiniGameGrades = new Dictionary<MiniGameType, Dictionary<ScoreGrade, int>>();
    }

    public partial class World
    {
        public BoyfriendRules BoyfriendRules = new BoyfriendRules();
    }

    /// <summary>
    /// Favour levels and stages, gift values, love notes, mini-game awards and dating scenarios are the client's tables.
    /// Every change to a boyfriend goes out as a notice with a new version of the role's boyfriend data.
    /// </summary>
    public static class BoyfriendHandlers
    {
        static readonly List<System.Threading.Timer> s_WorkTimers = new List<System.Threading.Timer>();

        public static void Register(GameServer server)
        {
            server.OnRole<SelectBoyFriendReq>((c, role, req) => { BoyFriend bf; if (role.Boyfriends.TryGetValue(req.BoyfriendId, out bf)) bf.NeedFocus = false; });
            server.OnRole<BoyFriendWorkReq>(OnWork);
            server.OnRole<BoyFriendWorkSpeedReq>(OnWorkSpeed);
            server.OnRole<DrawIncomeReq>(OnDrawIncome);
            server.OnRole<SendGiftReq>(OnSendGift);
            server.OnRole<BuySendGiftCountReq>(OnBuySendGiftCount);
            server.OnRole<BuyDatingCountReq>(OnBuyDatingCount);
            server.OnRole<EnterDatingMapReq>(OnEnterDatingMap);
            server.OnRole<MiniGameRsltReq>((c, role, req) => OnGameResult(c, role, req.boyFriendID, req.miniGameType, req.score, false));
            server.OnRole<PayPassMiniGameReq>((c, role, req) => OnGameResult(c, role, req.boyFriendID, req.miniGameType, 0, true));
            server.OnRole<GetDatingRewardReq>(OnGetDatingReward);
        }

        /// <summary>
        /// The role's boyfriend data as GetVersionDataReq answers it.
        /// </summary>
        public static BoyfriendInfo Info(Role role)
        {
            foreach (BoyFriend bf in role.Boyfriends.Values)
            {
                WorkDue(bf);
            }
            return new BoyfriendInfo
            {
                boyFriendDatas = new Dictionary<int, BoyFriend>(role.Boyfriends), mapDatas = new Dictionary<int, Protocols.MapData>(role.DateAreas),
                DatingCount = role.DatingCount, RemainBuyDatingCount = role.DatingBuyLeft,
                highestMiniGameScores = new Dictionary<MiniGameType, int>(role.MiniGameScores)
            };
        }

        static string NextVersion(Connection c, Role role)
        {
            return c.World.Version(++role.BoyfriendVersion);
        }

        internal static void SendInfo(Connection c, Role role, BoyFriend bf)
        {
            c.Send(new BoyFriendInfoUpdateNtf { version = NextVersion(c, role), MyBoyFriend = bf });
        }

        /// <summary>
        /// The boyfriend first (his income is read from there), then the change of his work.
        /// </summary>
        static void SendWork(Connection c, Role role, BoyFriend bf)
        {
            SendInfo(c, role, bf);
            c.Send(new BoyFriendWorkUpdateNtf { version = NextVersion(c, role), BoyfriendId = bf.Id, workInfo = bf.WorkInfo });
        }

        static bool WorkDue(BoyFriend bf)
        {
            if (bf.WorkInfo == null || bf.WorkInfo.WorkState != EBoyFriendWorkState.Busy || bf.WorkInfo.deadline > DateTime.Now)
            {
                return false;
            }
            bf.WorkInfo.WorkState = EBoyFriendWorkState.Incoming;
            return true;
        }

        /// <summary>
        /// Work costs gold and pays its income when the time is up; the server tells the client then.
        /// </summary>
        static void OnWork(Connection c, Role role, BoyFriendWorkReq req)
        {
            BoyFriend bf;
            BoyfriendRules rules = c.World.BoyfriendRules;
            c.Send(new BoyFriendWorkRsp());
            if (!role.Boyfriends.TryGetValue(req.BoyfriendId, out bf) || (bf.WorkInfo != null && bf.WorkInfo.WorkState != EBoyFriendWorkState.Idle)
                || !rules.WorkIncome.ContainsKey(req.workType) || role.Attr("Gold") < rules.WorkCost)
            {
                GameServer.Log("work refused for boyfriend " + req.BoyfriendId);
                return;
            }
            MallPayHandlers.Apply(c, role, new Dictionary<string, int> { { "Gold", -rules.WorkCost } }, new Dictionary<int, int>());
            BoyFriendWorkInfo work = new BoyFriendWorkInfo { WorkState = EBoyFriendWorkState.Busy, workType = req.workType, deadline = DateTime.Now.AddSeconds(rules.WorkSeconds), rewards = rules.WorkIncome[req.workType] };
            bf.WorkInfo = work;
            SendWork(c, role, bf);
            GameServer server = c.Server;
            lock (s_WorkTimers)
            {
                s_WorkTimers.Add(new System.Threading.Timer(_ =>
                {
                    lock (server.World)
                    {
                        Connection now = server.ConnectionOf(role);
                        if (bf.WorkInfo == work && WorkDue(bf) && now != null)
                        {
                            SendWork(now, role, bf);
                        }
                    }
                }, null, rules.WorkSeconds * 1000 + 50, Timeout.Infinite));
            }
        }

        static void OnWorkSpeed(Connection c, Role role, BoyFriendWorkSpeedReq req)
        {
            BoyFriend bf;
            int cost = c.World.BoyfriendRules.SpeedCost;
            if (role.Boyfriends.TryGetValue(req.BoyfriendId, out bf) && bf.WorkInfo != null && bf.WorkInfo.WorkState == EBoyFriendWorkState.Busy && role.Attr("Diamond") >= cost)
            {
                MallPayHandlers.Apply(c, role, new Dictionary<string, int> { { "Diamond", -cost } }, new Dictionary<int, int>());
                bf.WorkInfo.WorkState = EBoyFriendWorkState.Incoming;
                SendWork(c, role, bf);
            }
            c.Send(new BoyFriendWorkSpeedRsp());
        }

        static void OnDrawIncome(Connection c, Role role, DrawIncomeReq req)
        {
            BoyFriend bf;
            if (!role.Boyfriends.TryGetValue(req.BoyfriendId, out bf) || bf.WorkInfo == null || (!WorkDue(bf) && bf.WorkInfo.WorkState != EBoyFriendWorkState.Incoming))
            {
                GameServer.Log("no income to draw for boyfriend " + req.BoyfriendId);
                return;
            }
            MallPayHandlers.Give(c, role, bf.WorkInfo.rewards);
            bf.WorkInfo = new BoyFriendWorkInfo();
            c.Send(new DrawIncomeRsp());
        }

        /// <summary>
        /// Total favour -> the highest level whose total it reaches, and the stage whose level range holds that level.
        /// </summary>
        internal static void AddFavor(BoyFriend bf, int favor)
        {
            bf.FavorDegree += favor;
            foreach (FavorLevelData row in MallPayHandlers.Rows<FavorLevelData>("FavorLevelDB", "FavorLevels").OrderBy(r => r.Level))
            {
                if (row.TotalFavorDegree <= bf.FavorDegree)
                {
                    bf.Level = row.Level;
                }
            }
            FavorStageData stage = MallPayHandlers.Rows<FavorStageData>("FavorStageDB", "FavorStages").Find(s => s.MinLevel <= bf.Level && bf.Level <= s.MaxLevel);
            if (stage != null)
            {
                bf.CurrentFavorStage = stage.Stage;
            }
        }

        /// <summary>
        /// A gift leaves the bag and adds its favour; one he loves (his love note lists it) is noted the first time.
        /// </summary>
        static void OnSendGift(Connection c, Role role, SendGiftReq req)
        {
            BoyFriend bf;
            GiftInfo gift = MallPayHandlers.Rows<GiftInfo>("SendGiftDB", "GiftInfos").Find(g => g.Id == req.GiftId);
            ErrorID error = ErrorID.Success;
            if (!role.Boyfriends.TryGetValue(req.BoyfriendId, out bf) || gift == null || req.Count < 1 || req.Count > bf.SendGiftCount || req.Count > role.CountOf(req.GiftId))
            {
                error = ErrorID.Failed;
            }
            if (error == ErrorID.Success)
            {
                MallPayHandlers.Apply(c, role, new Dictionary<string, int>(), new Dictionary<int, int> { { req.GiftId, -req.Count } });
                bf.SendGiftCount -= req.Count;
                AddFavor(bf, gift.FavorDegree * req.Count);
                bool loved = MallPayHandlers.Rows<LoveNote>("LoveNoteDB", "LoveNotes").Exists(n => n.BoyFriendId == bf.Id && n.NoteType == ELoveNoteType.Gift && n.Preference.InfoId == req.GiftId);
                if (loved && !bf.FavorGifts.Contains(req.GiftId))
                {
                    bf.FavorGifts.Add(req.GiftId);
                    c.Send(new UpdateLoveNoteNtf { version = NextVersion(c, role), BoyFriendId = bf.Id, type = ELoveNoteType.Gift, value = req.GiftId });
                }
                SendInfo(c, role, bf);
                c.Send(new FavorDegreeUpdataNtf { favorDegree = gift.FavorDegree * req.Count });
            }
            c.Send(new SendGiftRsp { ErrCode = error, GiftId = req.GiftId });
        }

        /// <summary>
        /// One more gift today; each purchase costs one price step more than the last.
        /// </summary>
        static void OnBuySendGiftCount(Connection c, Role role, BuySendGiftCountReq req)
        {
            BoyFriend bf;
            if (!role.Boyfriends.TryGetValue(req.BoyfriendId, out bf))
            {
                c.Send(new BuySendGiftCountRsp { ErrCode = ErrorID.Failed });
                return;
            }
            int price = (bf.BuySendGiftCount + 1) * c.World.BoyfriendRules.GiftCountPrice;
            if (role.Attr("Diamond") < price)
            {
                c.Send(new BuySendGiftCountRsp { ErrCode = ErrorID.DiamondNotEnough });
                return;
            }
            MallPayHandlers.Apply(c, role, new Dictionary<string, int> { { "Diamond", -price } }, new Dictionary<int, int>());
            bf.BuySendGiftCount++;
            bf.SendGiftCount++;
            SendInfo(c, role, bf);
            c.Send(new BuySendGiftCountRsp { ErrCode = ErrorID.Success });
        }

        static void OnBuyDatingCount(Connection c, Role role, BuyDatingCountReq req)
        {
            int price = c.World.BoyfriendRules.DatingCountPrice;
            ErrorID error = role.DatingBuyLeft < 1 ? ErrorID.LevelLimitationReached : role.Attr("Diamond") < price ? ErrorID.DiamondNotEnough : ErrorID.Success;
            if (error == ErrorID.Success)
            {
                MallPayHandlers.Apply(c, role, new Dictionary<string, int> { { "Diamond", -price } }, new Dictionary<int, int>());
                role.DatingCount++;
                role.DatingBuyLeft--;
            }
            c.Send(new BuyDatingCountRsp { ErrCode = error });
        }

        /// <summary>
        /// Entering an unlocked area uses one date and starts its mini-game.
        /// </summary>
        static void OnEnterDatingMap(Connection c, Role role, EnterDatingMapReq req)
        {
            Protocols.MapData area;
            ErrorID error = !role.DateAreas.TryGetValue(req.MapId, out area) || area.CurrentMapState != StateInBoyFriend.unlock ? ErrorID.Failed
                : role.DatingCount < 1 ? ErrorID.LevelLimitationReached : ErrorID.Success;
            if (error == ErrorID.Success)
            {
                role.DatingCount--;
                role.DatingArea = req.MapId;
            }
            c.Send(new EnterDatingMapRsp { ErrCode = error });
        }

        /// <summary>
        /// The grade of the score (paying passes with the best grade), its favour and awards (MiniGameDB), the best score;
        /// a grade above F opens the boyfriend's next date of the area.
        /// </summary>
        static void OnGameResult(Connection c, Role role, int bfId, MiniGameType type, int score, bool pay)
        {
            BoyfriendRules rules = c.World.BoyfriendRules;
            DateAreaInfo area = MallPayHandlers.Rows<DateAreaInfo>("DateAreaDB", "DateAreas").Find(a => a.DateAreaId == role.DatingArea);
            Dictionary<ScoreGrade, int> grades;
            BoyFriend bf;
            if (area == null || area.GameId != type || !rules.MiniGameGrades.TryGetValue(type, out grades) || !role.Boyfriends.TryGetValue(bfId, out bf)
                || (pay && role.Attr("Diamond") < rules.PayPassCost))
            {
                c.Send(new MiniGameRsltRsp { errorCode = pay ? ErrorID.DiamondNotEnough : ErrorID.Failed });
                return;
            }
            role.DatingArea = 0;
            ScoreGrade grade = pay ? ScoreGrade.S : grades.Where(g => score >= g.Value).Select(g => g.Key).DefaultIfEmpty(ScoreGrade.F).Max();
            if (pay)
            {
                MallPayHandlers.Apply(c, role, new Dictionary<string, int> { { "Diamond", -rules.PayPassCost } }, new Dictionary<int, int>());
            }
            else if (!role.MiniGameScores.ContainsKey(type) || role.MiniGameScores[type] < score)
            {
                role.MiniGameScores[type] = score;
            }
            MiniGameData game = MallPayHandlers.Rows<MiniGameData>("MiniGameDB", "MiniGames").Find(g => g.GameType == type);
            int index = grade - ScoreGrade.F;
            GameAward award = game != null && index < game.Awards.Length ? game.Awards[index] : null;
            if (award != null)
            {
                AddFavor(bf, award.AwardFavor);
                MallPayHandlers.Give(c, role, award.OtherAwards);
            }
            MiniGameRsltRsp rsp = new MiniGameRsltRsp { errorCode = ErrorID.Success, grade = grade };
            if (grade > ScoreGrade.F)
            {
                DateScenarioData date = MallPayHandlers.Rows<DateScenarioData>("DateScenarioDB", "Scenarios").OrderBy(d => d.ScenarioId)
                    .FirstOrDefault(d => d.AreaId == area.DateAreaId && d.BoyFriendId == bfId && bf.DatingScenarios.ContainsKey(d.ScenarioId)
                        && bf.DatingScenarios[d.ScenarioId] < StateInBoyFriend.unlock);
                if (date != null)
                {
                    bf.DatingScenarios[date.ScenarioId] = StateInBoyFriend.unlock;
                    rsp.isTrigerTheDate = true;
                    rsp.DateID = date.ScenarioId;
                }
            }
            SendInfo(c, role, bf);
            c.Send(rsp);
        }

        /// <summary>
        /// A date opened by a mini-game pays once, when its scenario has been seen: its rewards, favour and a gift.
        /// </summary>
        static void OnGetDatingReward(Connection c, Role role, GetDatingRewardReq req)
        {
            BoyFriend bf;
            StateInBoyFriend state;
            DateScenarioData date = MallPayHandlers.Rows<DateScenarioData>("DateScenarioDB", "Scenarios").Find(d => d.ScenarioId == req.CurrentScenarioId);
            if (date == null || !role.Boyfriends.TryGetValue(req.BoyFriendId, out bf) || !bf.DatingScenarios.TryGetValue(date.ScenarioId, out state) || state != StateInBoyFriend.unlock)
            {
                c.Send(new GetDatingRewardRsp { ErrCode = ErrorID.Failed });
                return;
            }
            int item = c.World.BoyfriendRules.DatingRewardItem;
            bf.DatingScenarios[date.ScenarioId] = StateInBoyFriend.pass;
            AddFavor(bf, date.RewardFavorDegree);
            MallPayHandlers.Give(c, role, date.Rewards.Concat(new[] { new RewardItem { type = RewardType.Item, value = item, count = 1 } }));
            SendInfo(c, role, bf);
            c.Send(new GetDatingRewardRsp { ErrCode = ErrorID.Success, ItemId = item });
        }
    }
}
