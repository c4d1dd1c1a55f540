// Stand-in for the game's server: the GM commands typed or clicked in the client's debug panel (GmCommandReq.cmd, "Name
// argument" as DebugUtilsController builds it) carried out on the sender's role: AddGold/AddDiamond/AddStamina/AddPKPoint
// N (a decrease stops at 0), AddExp N (levels by LevelExpDB), AddFavorDegree N (each boyfriend; N <= 0: up to his next
// favour level), UnlockLevel N (a level id, -1 the main line, -2 every level of LevelDB), UploadLog (asks the client
// for its log: GmUploadLogNtf).
using System;
using System.Collections.Generic;
using System.Linq;
using Protocols;

namespace GameServerStandIn
{
    public static class GmHandlers
    {
        static readonly Dictionary<string, string> s_Attrs = new Dictionary<string, string>
        {
            { "AddGold", "Gold" }, { "AddDiamond", "Diamond" }, { "AddStamina", "Stamina" }, { "AddPKPoint", "PkPoint" },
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
                int exp = Math.Max(0, role.Attr("Experience") + arg);
                Dictionary<string, int> attrs = new Dictionary<string, int> { { "Experience", exp - role.Attr("Experience") } };
                int level = MallPayHandlers.Rows<UpgradeData>("LevelExpDB", "UpgradeDatas").Where(u => u.UpLevelTotalExp <= exp).Select(u => u.Level).DefaultIfEmpty(role.Attr("Level")).Max();
                if (level > role.Attr("Level"))
                {
                    attrs["Level"] = level - role.Attr("Level");
                }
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

        static void UnlockLevels(Connection c, Role role, int which)
        {
            List<int> unlocked = new List<int>();
            foreach (LevelData row in MallPayHandlers.Rows<LevelData>("LevelDB", "levels"))
            {
                bool wanted = which == -2 || (which == -1 ? row.Difficulties == 1 && !row.IsBranch : row.Id == which);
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
                if (row.Difficulties == 2 && map.PrincessState == State.locked)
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
