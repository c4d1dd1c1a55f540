// Stand-in for the game's server: the profile board, naming and renaming, gift codes, the statistics clicks and the
// Hall's effect switches.
using System;
using System.Collections.Generic;
using System.Linq;
using Protocols;
using static Protocols.Error;

namespace GameServerStandIn
{
    public partial class Role
    {
        public List<string> UsedRedeemCodes = new List<string>();
    }

    public class RedeemCodeRow
    {
        public string Code;
        // One code of each type per role.
        public int Type;
        public List<RewardItem> Rewards = new List<RewardItem>();
    }

    public partial class World
    {
        // The names RandomNameReq picks from.
        public List<string> RandomNames = new List<string>();
        // Diamonds a rename costs once the free one is used.
        public int RenameCost;
        public List<RedeemCodeRow> RedeemCodes = new List<RedeemCodeRow>();
    }

    public static class ProfileHandlers
    {
        static readonly Random s_Random = new Random();

        public static void Register(GameServer server)
        {
            server.OnRole<GetSelfBoardInfoReq>(OnGetSelfBoardInfo);
            server.OnRole<ChangeNameReq>(OnChangeName);
            server.OnRole<RandomNameReq>(OnRandomName);
            server.OnRole<RedeemCodeDrawReq>(OnRedeemCodeDraw);
            server.OnRole<AllStatisticsReq>((c, role, req) => GameServer.Log("statistics " + req.request));
            server.OnRole<DisableSystemEffectReq>((c, role, req) =>
            {
                role.SystemWarns[req.SystemType] = false;
                c.Send(new NoviceSystemStateUpdateNtf { SystemType = req.SystemType, State = false });
            });
        }

        static void OnGetSelfBoardInfo(Connection c, Role role, GetSelfBoardInfoReq req)
        {
            GetSelfBoardInfoRsp rsp = new GetSelfBoardInfoRsp { states = c.World.SuitStates(role) };
            foreach (var suit in role.CustomSuits)
            {
                rsp.suits[suit.Key] = suit.Value;
            }
            c.Send(rsp);
        }

        /// <summary>
        /// The name is trimmed; an empty one, one with a space or backslash, one longer than 14 (Chinese characters
        /// count twice) or one another role holds is refused. The first naming and the first rename are free, later
        /// renames cost RenameCost diamonds.
        /// </summary>
        static void OnChangeName(Connection c, Role role, ChangeNameReq req)
        {
            ChangeNameRsp rsp = new ChangeNameRsp { req = req };
            string name = (req.name ?? "").Trim();
            int cost = req.IsIntroduction || role.Attr("ChangeNameCount") == 0 ? 0 : c.World.RenameCost;
            if (name.Length == 0 || name.Contains(" ") || name.Contains("\\") || name.Length + name.Count(ch => ch >= 0x4e00 && ch <= 0x9fa5) > 14
                || c.World.Accounts.Any(a => a.Role != null && a.Role != role && a.Role.Name == name))
            {
                rsp.errorCode = ErrorID.Filter_CheckFailed;
            }
            else if (role.Attr("Diamond") < cost)
            {
                rsp.errorCode = ErrorID.DiamondNotEnough;
            }
            if (rsp.errorCode != ErrorID.Success)
            {
                c.Send(rsp);
                return;
            }
            role.Name = name;
            req.name = name;
            PlayerAttrClientNtf ntf = new PlayerAttrClientNtf();
            ntf.SetAttr("Name", name);
            ntf.Encode();
            c.Send(ntf);
            if (!req.IsIntroduction)
            {
                MallPayHandlers.Apply(c, role, new Dictionary<string, int> { { "ChangeNameCount", 1 }, { "Diamond", -cost } }, new Dictionary<int, int>());
            }
            c.Send(rsp);
        }

        static void OnRandomName(Connection c, Role role, RandomNameReq req)
        {
            List<string> free = c.World.RandomNames.Where(n => !c.World.Accounts.Any(a => a.Role != null && a.Role.Name == n)).ToList();
            RandomNameRsp rsp = new RandomNameRsp { errorCode = free.Count > 0 ? ErrorID.Success : ErrorID.Failed };
            if (free.Count > 0)
            {
                rsp.name = free[s_Random.Next(free.Count)];
            }
            c.Send(rsp);
        }

        /// <summary>
        /// A code of the seed gives its rewards once per role, and one code of each type; an unknown code fails.
        /// </summary>
        static void OnRedeemCodeDraw(Connection c, Role role, RedeemCodeDrawReq req)
        {
            RedeemCodeRow row = c.World.RedeemCodes.Find(r => r.Code == req.code);
            RedeemCodeDrawRsp rsp = new RedeemCodeDrawRsp();
            if (row == null)
            {
                rsp.error = ErrorID.Failed;
            }
            else if (role.UsedRedeemCodes.Contains(row.Code))
            {
                rsp.error = ErrorID.RedeemCodeIsused;
            }
            else if (c.World.RedeemCodes.Any(r => r.Type == row.Type && role.UsedRedeemCodes.Contains(r.Code)))
            {
                rsp.error = ErrorID.RedeemCodeTypeIsused;
            }
            else
            {
                role.UsedRedeemCodes.Add(row.Code);
                MallPayHandlers.Give(c, role, row.Rewards);
            }
            c.Send(rsp);
        }
    }
}
