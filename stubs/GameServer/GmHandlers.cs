// Stand-in for the game's server: the GM commands typed or clicked in the client's debug panel (GmCommandReq.cmd, "Name
// argument" as DebugUtilsController builds it) carried out on the sender's role: AddGold/AddDiamond/AddStamina/AddPKPoint/
// AddGuildPoint (guild tokens)/AddGuildStone (guild stones) N (a decrease stops at 0), AddExp N (levels by LevelExpDB),
// AddVipExp N (VIP grade by VipInfoDB), AddFavorDegree N (each boyfriend; N <= 0: up to his next favour level),
// UnlockLevel N (a level id, -1 the main line, -2 every level of LevelDB), PassLevel (every level of LevelDB passed),
// SkipScenario (every story of the role's levels seen, so it can be skipped), AddEnterLevelCount N (N more attempts
// today at each limited level; N <= 0: all of them), AddPKCount N (N more PK matches today), GetAllItem (one of each
// ItemDB item the role lacks), UnlockGoods (every mall goods open: GmUnlockMall), UnlockSystem (every system open),
// AddGuildLevelScore N (to the guild's score on its open guild-map level), UploadLog (asks the client for its log:
// GmUploadLogNtf).
using System;
using System.Collections.Generic;
using System.Linq;
using Otome.SocialDatas;
using Protocols;

namespace GameServerStandIn
{
    public static class GmHandlers
    {
        static readonly Dictionary<string, string> s_Attrs = new Dictionary<string, string>
        {
            { "AddGold", "Gold" }, { "AddDiamond", "Diamond" }, { "AddStamina", "Stamina" }, { "AddPKPoint", "PkPoint" },
            { "AddGuildPoint", "GuildToken" }, { "AddGuildStone", "GuildStone" },
        };

        public static void Register(GameServer server)
        {
            server.OnRole<GmCommandReq>(OnCommand);
        }

        static void OnCommand(Connection c, Role role, GmCommandReq req)
        {
            string[] words = (req.cmd ?? "").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int arg = 0;
            if (words.Length == 0 || (words.Length > 1 && !int.TryParse(words[1], out arg)))
            {
                GameServer.Log("GM command not understood: " + req.cmd);
            }
            else if (s_Attrs.ContainsKey(words[0]))
            {
                string key = s_Attrs[words[0]];
                MallPayHandlers.Apply(c, role, new Dictionary<string, int> { { key, Math.Max(arg, -role.Attr(key)) } }, new Dictionary<int, int>());
            }
            else if (words[0] == "AddExp")
            {
                Dictionary<string, int> attrs = DressHandlers.PassAttrs(role, 0, Math.Max(arg, -role.Attr("Experience")));
                MallPayHandlers.Apply(c, role, attrs, new Dictionary<int, int>());
            }
            else if (words[0] == "AddFavorDegree")
            {
                List<FavorLevelData> levels = MallPayHandlers.Rows<FavorLevelData>("FavorLevelDB", "FavorLevels");
                foreach (BoyFriend bf in role.Boyfriends.Values)
                {
                    FavorLevelData next = levels.Find(l => l.Level == bf.Level + 1);
                    BoyfriendHandlers.AddFavor(bf, arg > 0 ? arg : next != null ? next.TotalFavorDegree - bf.FavorDegree : 0);
                    BoyfriendHandlers.SendInfo(c, role, bf);
                }
            }
            else if (words[0] == "UnlockLevel")
            {
                UnlockLevels(c, role, arg);
            }
            else if (words[0] == "PassLevel")
            {
                UnlockLevels(c, role, -2);
                PassLevels(c, role);
            }
            else if (words[0] == "SkipScenario")
            {
                foreach (OtomeLevel level in role.Maps.Values.SelectMany(m => m.Levels.Values))
                {
                    level.IsFirstTimeScenario = level.IsFirstTimeRemainScenario = false;
                }
                c.Send(new MapListUpdataNtf { mapDatas = role.Maps });
            }
            else if (words[0] == "AddEnterLevelCount")
            {
                foreach (OtomeLevel level in role.Maps.Values.SelectMany(m => m.Levels.Values))
                {
                    level.DailyLimitRemainder = arg > 0 && level.DailyLimitRemainder > arg ? level.DailyLimitRemainder - (uint)arg : 0;
                }
                c.Send(new MapListUpdataNtf { mapDatas = role.Maps });
            }
            else if (words[0] == "AddPKCount")
            {
                PkHandlers.NewDay(c.World, role);
                role.PkTimes = Math.Max(0, role.PkTimes + arg);
                c.Send(new PkTimesUpdateNtf { times = role.PkTimes, buyTimes = role.PkBuyTimes });
            }
            else if (words[0] == "AddVipExp")
            {
                int exp = Math.Max(0, role.Attr("VIPExp") + arg);
                int grade = MallPayHandlers.VipGrade(exp);
                MallPayHandlers.Apply(c, role, new Dictionary<string, int> { { "VIPExp", exp - role.Attr("VIPExp") }, { "VIPGrade", grade - role.Attr("VIPGrade") } }, new Dictionary<int, int>());
            }
            else if (words[0] == "GetAllItem")
            {
                MallPayHandlers.Apply(c, role, new Dictionary<string, int>(), MallPayHandlers.Rows<ItemData>("ItemDB", "items")
                    .Where(i => role.CountOf(i.id) == 0).Select(i => i.id).Distinct().ToDictionary(id => id, id => 1));
            }
            else if (words[0] == "UnlockGoods")
            {
                MallPayHandlers.Apply(c, role, new Dictionary<string, int> { { "GmUnlockMall", 1 - role.Attr("GmUnlockMall") } }, new Dictionary<int, int>());
            }
            else if (words[0] == "UnlockSystem")
            {
                SystemUnlockHandlers.Unlock(c, role, Enum.GetValues(typeof(ESystemType)).Cast<ESystemType>().Where(s => s != ESystemType.ETT_MAX));
            }
            else if (words[0] == "AddGuildLevelScore")
            {
                AddGuildLevelScore(c, role, arg);
            }
            else if (words[0] == "UploadLog")
            {
                c.Send(new GmUploadLogNtf());
            }
            else
            {
                GameServer.Log("unknown GM command: " + req.cmd);
            }
            c.Send(new GmCommandRsp());
        }

        /// <summary>
        /// Every level of the role passed, at grade A at least (so it can be swept), and each map's difficulties; the
        /// last main-line level of LevelDB is the role's pass.
        /// </summary>
        static void PassLevels(Connection c, Role role)
        {
            foreach (OtomeMapData map in role.Maps.Values)
            {
                foreach (OtomeLevel level in map.Levels.Values)
                {
                    level.LevelState = State.passed;
                    level.Progress = level.Progress == LevelProgressState.AwardCollected ? level.Progress : LevelProgressState.Pass;
                    level.Grade = level.Grade > ScoreGrade.A ? level.Grade : ScoreGrade.A;
                }
                map.MaidenState = map.Levels.Values.Any(l => l.Difficulties == (int)EDifficulty.Normal) ? State.passed : map.MaidenState;
                map.PrincessState = map.Levels.Values.Any(l => l.Difficulties == (int)EDifficulty.High) ? State.passed : map.PrincessState;
            }
            int last = MallPayHandlers.Rows<LevelData>("LevelDB", "levels").Where(l => l.Difficulties == (int)EDifficulty.Normal && !l.IsBranch).Select(l => l.Id).DefaultIfEmpty(0).Max();
            c.Send(new MapListUpdataNtf { mapDatas = role.Maps });
            MallPayHandlers.Apply(c, role, new Dictionary<string, int> { { "PassLevelId", Math.Max(0, last - role.Attr("PassLevelId")) } }, new Dictionary<int, int>());
        }

        /// <summary>
        /// The score goes to the guild-map level that is open (GuildHandlers.LevelStates: the first one, by chapter and
        /// level, whose AccScore the guild has not gathered yet) as the role's play there (GuildHandlers.MapPlayed).
        /// </summary>
        static void AddGuildLevelScore(Connection c, Role role, int score)
        {
            Guild g = GuildHandlers.GuildOf(c.World, role);
            List<SociatyLevelData> levels = MallPayHandlers.Rows<SociatyLevelData>("SociatyLevelDB", "Levels");
            Dictionary<int, State> states = g == null ? null : GuildHandlers.LevelStates(g, levels);
            SociatyLevelData open = states == null ? null : levels.Find(l => states[l.Id] == State.unlocked);
            if (open == null)
            {
                GameServer.Log("GM AddGuildLevelScore: no guild or no open guild level");
                return;
            }
            int before = g.LevelScores.GetValueOrDefault(open.Id);
            g.LevelScores[open.Id] = Math.Max(0, before + score);
            GuildHandlers.MapPlayed(c.World, g, role, open, before, g.LevelScores[open.Id] - before);
        }

        static void UnlockLevels(Connection c, Role role, int which)
        {
            List<int> unlocked = new List<int>();
            foreach (LevelData row in MallPayHandlers.Rows<LevelData>("LevelDB", "levels"))
            {
                bool wanted = which == -2 || (which == -1 ? row.Difficulties == (int)EDifficulty.Normal && !row.IsBranch : row.Id == which);
                if (!wanted || role.Level(row.Id) != null)
                {
                    continue;
                }
                OtomeMapData map;
                if (!role.Maps.TryGetValue(row.ChapterId, out map))
                {
                    map = new OtomeMapData { MaidenState = State.unlocked };
                    role.Maps[row.ChapterId] = map;
                }
                if (row.Difficulties == (int)EDifficulty.High && map.PrincessState == State.locked)
                {
                    map.PrincessState = State.unlocked;
                }
                map.Levels[row.Id] = new OtomeLevel { ID = row.Id, LevelNo = row.LevelId, MapID = row.ChapterId, BranchID = row.BranchLevelId, Difficulties = row.Difficulties, LevelState = State.unlocked, IsFirstTimeScenario = true, IsFirstTimeRemainScenario = true };
                unlocked.Add(row.Id);
            }
            if (unlocked.Count > 0)
            {
                c.Send(new MapListUpdataNtf { mapDatas = role.Maps });
                c.Send(new UnlockLevelNtf { LevelIds = unlocked });
            }
        }
    }
}
