// Stand-in for the game's server: guilds ("Sociaty"): membership (create, apply, answer, positions, quit, disband),
// the message board, posts, red envelopes, daily guild tasks, the goddess statue and mall buildings (donations,
// stones, prayers), the Tao and Jean malls and the guild map levels. Guilds live in World.Guilds (seed.json
// "guilds"); the rules read the client's Sociaty* tables, ConstValueDB, SuitDataDB and the seed's "guildRules".
using System;
using System.Collections.Generic;
using System.Linq;
using Otome.SocialDatas;
using Protocols;
using static Protocols.Error;

namespace GameServerStandIn
{
    public class GuildMember
    {
        public ulong RoleId;
        public GuildPosition Pos = GuildPosition.Member;
        public int WeeklyAct, GrossAct, DailyAct, LastdayAct;
        public DateTime Joined;
    }

    public class GuildApply
    {
        public ulong RoleId;
        public DateTime T;
    }

    public partial class Guild
    {
        public int Id;
        public string Name = "";
        public int Emblem;
        public string Summary = "";
        public int Experience, WeeklyAct, DailyAct;
        public List<GuildMember> Members = new List<GuildMember>();
        public List<GuildApply> Applies = new List<GuildApply>();
        public List<GuildMessage> Messages = new List<GuildMessage>();
        public List<GuildPost> Posts = new List<GuildPost>();
        public Dictionary<BuildingType, int> Stones = new Dictionary<BuildingType, int>();
        public List<BuildingRecord> BuildingRecords = new List<BuildingRecord>();
        public List<BuildingLevelupRecord> Levelups = new List<BuildingLevelupRecord>();
        public List<RedEnvelope> Envelopes = new List<RedEnvelope>();
        public List<RedEnvelopeRecord> EnvelopeRecords = new List<RedEnvelopeRecord>();
        // Guild map: the score the members have gathered on each level.
        public Dictionary<int, int> LevelScores = new Dictionary<int, int>();
    }

    // A daily guild task: hand in NeedCount of NeedItemId for the rewards, the member activity and the guild exp.
    public class GuildTaskRow
    {
        public int Id;
        public int NeedItemId;
        public int NeedCount;
        public List<RewardItem> Rewards = new List<RewardItem>();
        public int Act;
        public int GuildExp;
    }

    public class GuildJeanRow
    {
        public int PaperSuitId;
        public int Price;
        public int RequiredLiveness;
    }

    public class GuildRules
    {
        public int TasksPerDay = 2;
        public List<GuildTaskRow> Tasks = new List<GuildTaskRow>();
        public int TaoGoodsShown = 4;
        public int TaoFreeRefreshes = 1;
        public List<GuildTaoMallGoods> TaoGoods = new List<GuildTaoMallGoods>();
        public List<GuildJeanRow> JeanGoods = new List<GuildJeanRow>();
    }

    public partial class World
    {
        public List<Guild> Guilds = new List<Guild>();
        public GuildRules GuildRules = new GuildRules();
    }

    public partial class Role
    {
        // Per day: donations by type, prayers, the tasks (ids, handed in), guild map plays, Tao mall refreshes. The
        // blessing's end, the next task in the rotation, the Tao goods on offer, the building level-ups already shown,
        // the role's own best and last outfit on each guild map level.
        public DateTime GuildDay;
        public Dictionary<int, int> GuildDonates = new Dictionary<int, int>();
        public int GuildPrays;
        public DateTime GuildPrayEnd;
        public List<int> GuildTasks = new List<int>();
        public List<int> GuildTasksDone = new List<int>();
        public int GuildTaskNext;
        public int GuildMapPlays;
        public List<GuildTaoMallGoods> TaoGoods;
        public int TaoRefreshes;
        public int GuildLevelupsSeen;
        public Dictionary<int, GuildLevel> GuildLevels = new Dictionary<int, GuildLevel>();
        // The red envelopes (their diamonds) that paid packs let the role send and that it has not sent yet.
        public List<int> GuildHongbaos = new List<int>();
    }

    public static partial class GuildHandlers
    {
        static readonly Random s_Dice = new Random();

        public static void Register(GameServer server)
        {
            foreach (Guild g in server.World.Guilds)
            {
                foreach (GuildMember m in g.Members)
                {
                    Role r = server.World.FindRole(m.RoleId);
                    if (r != null)
                    {
                        r.Attrs["Guild"] = g.Id;
                        r.GuildLevelupsSeen = g.Levelups.Count;
                    }
                }
            }
            server.OnRole<GuildListReq>((c, role, req) =>
            {
                GuildListRsp rsp = new GuildListRsp();
                rsp.guilds.AddRange(Ranked(c.World).Select(g => Detail(c.World, g, role)));
                c.Send(rsp);
            });
            server.OnRole<GuildRecommendReq>((c, role, req) =>
            {
                GuildRecommendRsp rsp = new GuildRecommendRsp();
                rsp.guilds.AddRange(Ranked(c.World).Where(g => g.Members.Count < Org(g).MemberCount && g.Id != role.Attr("Guild")).Take(5).Select(g => Detail(c.World, g, role)));
                c.Send(rsp);
            });
            server.OnRole<GuildSearchReq>((c, role, req) =>
            {
                Guild g = c.World.Guilds.Find(x => x.Id == req.id);
                c.Send(g != null ? new GuildSearchRsp { guild = Detail(c.World, g, role) } : new GuildSearchRsp { error = ErrorID.Failed });
            });
            server.OnRole<CreateGuildReq>(OnCreate);
            server.OnRole<GuildApplyReq>(OnApply);
            server.OnRole<GuildApplyListReq>((c, role, req) =>
            {
                GuildApplyListRsp rsp = new GuildApplyListRsp();
                Guild g = GuildOf(c.World, role);
                if (g != null && CanAnswer(Member(g, role).Pos))
                {
                    rsp.candidates.AddRange(g.Applies.Select(a => Fill(new ApplyInfo(), c.World.FindRole(a.RoleId), a.T)));
                }
                c.Send(rsp);
            });
            server.OnRole<GuildResponseReq>(OnResponse);
            server.OnRole<GuildMemberListReq>((c, role, req) =>
            {
                GuildMemberListRsp rsp = new GuildMemberListRsp();
                Guild g = GuildOf(c.World, role);
                if (g != null)
                {
                    rsp.members.AddRange(g.Members.Select(m => MemberInfoOf(c.World, m)));
                }
                c.Send(rsp);
            });
            server.OnRole<GuildInfoReq>(OnInfo);
            server.OnRole<GuildAdjustPositionReq>(OnAdjustPosition);
            server.OnRole<QuitGuildReq>(OnQuit);
            server.OnRole<DisbandGuildReq>(OnDisband);
            server.OnRole<GetPlayerClothesReq>((c, role, req) =>
            {
                Role of = c.World.FindRole(req.roleId);
                GetPlayerClothesRsp rsp = new GetPlayerClothesRsp { roleId = req.roleId };
                if (of != null)
                {
                    rsp.clothes.AddRange(of.Worn());
                }
                c.Send(rsp);
            });
            server.OnRole<GuildAdjustSummaryReq>((c, role, req) =>
            {
                Guild g = GuildOf(c.World, role);
                bool may = g != null && (Member(g, role).Pos == GuildPosition.President || Member(g, role).Pos == GuildPosition.Vp);
                if (may)
                {
                    g.Summary = req.summary ?? "";
                }
                c.Send(new GuildAdjustSummaryRsp { req = req, error = may ? ErrorID.Success : ErrorID.Failed });
            });
            server.OnRole<GuildPostListReq>((c, role, req) =>
            {
                GuildPostListRsp rsp = new GuildPostListRsp();
                Guild g = GuildOf(c.World, role);
                if (g != null)
                {
                    rsp.posts.AddRange(g.Posts);
                }
                c.Send(rsp);
            });
            server.OnRole<GuildMessageListReq>((c, role, req) =>
            {
                GuildMessageListRsp rsp = new GuildMessageListRsp();
                Guild g = GuildOf(c.World, role);
                if (g != null)
                {
                    rsp.messages.AddRange(g.Messages);
                }
                c.Send(rsp);
            });
            server.OnRole<SendGuildMessageReq>(OnSendMessage);
            server.OnRole<GuildRedEnvelopeListReq>((c, role, req) => c.Send(Envelopes(c.World, role)));
            server.OnRole<GuildDrawRedEnvelopeReq>(OnDrawEnvelope);
            server.OnRole<GuildSendRedEnvelopeReq>(OnSendEnvelope);
            server.OnRole<GuildRedEnvelopeRecordReq>((c, role, req) =>
            {
                GuildRedEnvelopeRecordRsp rsp = new GuildRedEnvelopeRecordRsp();
                Guild g = GuildOf(c.World, role);
                if (g != null)
                {
                    rsp.records.AddRange(g.EnvelopeRecords);
                }
                c.Send(rsp);
            });
            server.OnRole<GuildGetTaskListReq>((c, role, req) => c.Send(Tasks(c.World, role)));
            server.OnRole<GuildSubmitTaskReq>(OnSubmitTask);
            server.OnRole<GuildPayUpdateTaskListReq>(OnRefreshTasks);
            server.OnRole<GuildBuildingListReq>((c, role, req) => c.Send(Buildings(GuildOf(c.World, role))));
            server.OnRole<GuildBuildingRecordReq>((c, role, req) =>
            {
                GuildBuildingRecordRsp rsp = new GuildBuildingRecordRsp();
                Guild g = GuildOf(c.World, role);
                if (g != null)
                {
                    rsp.records.AddRange(g.BuildingRecords.Where(r => r.type == req.type));
                }
                c.Send(rsp);
            });
            server.OnRole<BuildingLevelupRewardListReq>((c, role, req) =>
            {
                BuildingLevelupRewardListRsp rsp = new BuildingLevelupRewardListRsp();
                Guild g = GuildOf(c.World, role);
                if (g != null)
                {
                    rsp.rewards.AddRange(g.Levelups.Skip(role.GuildLevelupsSeen));
                    role.GuildLevelupsSeen = g.Levelups.Count;
                }
                c.Send(rsp);
            });
            server.OnRole<GuildDonateReq>(OnDonate);
            server.OnRole<GuildDonateStoneReq>(OnDonateStone);
            server.OnRole<GuildPrayReq>(OnPray);
            server.OnRole<GuildTaoMallListReq>((c, role, req) => c.Send(TaoList(c.World, role)));
            server.OnRole<UpdateTaoMallListReq>(OnTaoRefresh);
            server.OnRole<GuildTaoMallExchangeReq>(OnTaoExchange);
            server.OnRole<GuildJeanMallListReq>((c, role, req) => c.Send(JeanList(c.World, role)));
            server.OnRole<GuildJeanMallExchangeReq>(OnJeanExchange);
            server.OnRole<GuildMapListReq>((c, role, req) => c.Send(MapList(c.World, role)));
            server.OnRole<GuildPassLevelReq>((c, role, req) => c.Send(PassLevel(c, role, req)));
        }

        #region rows and state

        static int Const(string key)
        {
            OtomeConstValue row = MallPayHandlers.Rows<OtomeConstValue>("ConstValueDB", "ConstValuedata").Find(r => r.Key == key);
            return row != null ? row.Value : 0;
        }

        static int BaseValue(string field)
        {
            return MallPayHandlers.ClientTable("SociatyBaseDB").GetProperty(field).GetInt32();
        }

        static int Level(Guild g)
        {
            List<SociatyOrganization> rows = MallPayHandlers.Rows<SociatyOrganization>("SociatyOrganizationDB", "Organizations");
            return rows.Where(o => g.Experience >= o.Experience).Select(o => o.Level).DefaultIfEmpty(1).Max();
        }

        static SociatyOrganization Org(Guild g)
        {
            int level = Level(g);
            return MallPayHandlers.Rows<SociatyOrganization>("SociatyOrganizationDB", "Organizations").Find(o => o.Level == level) ?? new SociatyOrganization { Level = level };
        }

        static List<ScoaityBuildingData> BuildingRows(BuildingType type)
        {
            return type == BuildingType.Statue
                ? MallPayHandlers.Rows<GoddessBuildingData>("SociatyGoddessBuildingDB", "BuildingDatas").Cast<ScoaityBuildingData>().ToList()
                : MallPayHandlers.Rows<MallBuildingData>("SociatyMallBuildingGradeInfoDB", "BuildingDatas").Cast<ScoaityBuildingData>().ToList();
        }

        /// <summary>
        /// A building's level is the highest row whose GuildStone the donated stones reach.
        /// </summary>
        static int BuildingLevel(Guild g, BuildingType type)
        {
            int stone;
            g.Stones.TryGetValue(type, out stone);
            return BuildingRows(type).Where(r => stone >= r.GuildStone).Select(r => r.Level).DefaultIfEmpty(1).Max();
        }

        static GoddessBuildingData Statue(Guild g)
        {
            int level = BuildingLevel(g, BuildingType.Statue);
            return MallPayHandlers.Rows<GoddessBuildingData>("SociatyGoddessBuildingDB", "BuildingDatas").Find(r => r.Level == level) ?? new GoddessBuildingData();
        }

        internal static Guild GuildOf(World w, Role role)
        {
            int id = role.Attr("Guild");
            return id > 0 ? w.Guilds.Find(g => g.Id == id) : null;
        }

        static GuildMember Member(Guild g, Role role)
        {
            return g.Members.Find(m => m.RoleId == role.Id);
        }

        /// <summary>
        /// Who answers applications: as the client's SociatyNetDatas.CanHandleApply, the vice presidents and elites.
        /// </summary>
        static bool CanAnswer(GuildPosition pos)
        {
            return pos == GuildPosition.Vp || pos == GuildPosition.Elite;
        }

        static List<Guild> Ranked(World w)
        {
            return w.Guilds.OrderByDescending(g => g.Experience).ThenByDescending(g => g.WeeklyAct).ThenBy(g => g.Id).ToList();
        }

        /// <summary>
        /// The guild day begins at 05:00 (as the client's member list refresh).
        /// </summary>
        static DateTime GuildToday
        {
            get { return DateTime.Now.AddHours(-5).Date; }
        }

        /// <summary>
        /// The day's counters start again on a new guild day.
        /// </summary>
        static void NewDay(World w, Role role)
        {
            if (role.GuildDay == GuildToday)
            {
                return;
            }
            role.GuildDay = GuildToday;
            role.GuildDonates.Clear();
            role.GuildPrays = 0;
            role.GuildMapPlays = 0;
            role.TaoRefreshes = 0;
            role.TaoGoods = null;
            role.GuildTasks.Clear();
            role.GuildTasksDone.Clear();
            NextTasks(w, role);
        }

        static void NextTasks(World w, Role role)
        {
            List<GuildTaskRow> rows = w.GuildRules.Tasks;
            role.GuildTasks.Clear();
            role.GuildTasksDone.Clear();
            for (int i = 0; i < w.GuildRules.TasksPerDay && i < rows.Count; i++)
            {
                role.GuildTasks.Add(rows[(role.GuildTaskNext + i) % rows.Count].Id);
            }
            role.GuildTaskNext = rows.Count > 0 ? (role.GuildTaskNext + role.GuildTasks.Count) % rows.Count : 0;
        }

        static void Post(World w, GameServer server, Guild g, string text)
        {
            GuildPost post = new GuildPost { content = text, t = DateTime.Now };
            g.Posts.Add(post);
            foreach (GuildMember m in g.Members)
            {
                Role r = w.FindRole(m.RoleId);
                Connection to = r != null ? server.ConnectionOf(r) : null;
                if (to != null)
                {
                    to.Send(new GuildPostNtf { post = post });
                }
            }
        }

        /// <summary>
        /// Activity and guild exp earned by a member.
        /// </summary>
        static void Earn(Guild g, Role role, int act, int exp)
        {
            GuildMember m = Member(g, role);
            m.DailyAct += act;
            m.WeeklyAct += act;
            m.GrossAct += act;
            g.DailyAct += act;
            g.WeeklyAct += act;
            g.Experience += exp;
        }

        static void SetGuild(Connection c, Role role, int guildId)
        {
            role.Attrs["Guild"] = guildId;
            Connection to = c.Server.ConnectionOf(role);
            if (to != null)
            {
                PlayerAttrClientNtf ntf = new PlayerAttrClientNtf();
                ntf.SetAttr("Guild", guildId);
                ntf.Encode();
                to.Send(ntf);
            }
        }

        /// <summary>
        /// Joins the guild as a member: the applications elsewhere are dropped.
        /// </summary>
        static void Join(Connection c, Guild g, Role role, GuildPosition pos)
        {
            foreach (Guild other in c.World.Guilds)
            {
                other.Applies.RemoveAll(a => a.RoleId == role.Id);
            }
            g.Members.Add(new GuildMember { RoleId = role.Id, Pos = pos, Joined = DateTime.Now });
            role.GuildLevelupsSeen = g.Levelups.Count;
            SetGuild(c, role, g.Id);
        }

        static GuildDetail Detail(World w, Guild g, Role viewer)
        {
            GuildMember president = g.Members.Find(m => m.Pos == GuildPosition.President);
            Role p = president != null ? w.FindRole(president.RoleId) : null;
            return new GuildDetail
            {
                id = g.Id, name = g.Name, emblem = g.Emblem, level = Level(g), member = g.Members.Count, summary = g.Summary,
                president = p != null ? p.Name : "", rank = Ranked(w).IndexOf(g) + 1, weeklyAct = g.WeeklyAct, dailyAct = g.DailyAct,
                experience = g.Experience, apply = g.Applies.Exists(a => a.RoleId == viewer.Id),
            };
        }

        static T Fill<T>(T info, Role r, DateTime t) where T : ApplyInfo
        {
            info.roleId = r.Id;
            info.name = r.Name;
            info.level = r.Attr("Level");
            info.vip = r.Attr("VIPGrade");
            info.clothesCount = MallPayHandlers.Rows<ItemData>("ItemDB", "items").Count(i => i.isInCloset && i.type < ItemType.ItemPartBegin && r.CountOf(i.id) > 0);
            info.t = t;
            return info;
        }

        static MemberInfo MemberInfoOf(World w, GuildMember m)
        {
            Role r = w.FindRole(m.RoleId);
            MemberInfo info = Fill(new MemberInfo(), r, m.Joined);
            info.act = m.GrossAct;
            info.pos = m.Pos;
            info.weeklyAct = m.WeeklyAct;
            info.grossAct = m.GrossAct;
            info.dailyAct = m.DailyAct;
            info.lastdayAct = m.LastdayAct;
            info.prayCount = r.GuildDay == GuildToday ? r.GuildPrays : 0;
            return info;
        }

        #endregion

        #region membership

        static void OnCreate(Connection c, Role role, CreateGuildReq req)
        {
            CreateGuildRsp rsp = new CreateGuildRsp { req = req };
            string name = (req.name ?? "").Trim();
            int price = BaseValue("CreatePrice");
            string token = MallPayHandlers.ClientTable("SociatyBaseDB").GetProperty("TokenType").GetString();
            string key = token == "Gold" ? "Gold" : "Diamond";
            if (GuildOf(c.World, role) != null)
            {
                rsp.error = ErrorID.AlreadyInGuild;
            }
            else if (name.Length == 0 || req.emblem <= 0)
            {
                rsp.error = ErrorID.Failed;
            }
            else if (c.World.Guilds.Exists(g => g.Name == name))
            {
                rsp.error = ErrorID.GuildNameDuplicated;
            }
            else if (role.Attr(key) < price)
            {
                rsp.error = key == "Gold" ? ErrorID.GoldNotEnough : ErrorID.DiamondNotEnough;
            }
            else
            {
                Guild g = new Guild { Id = c.World.Guilds.Select(x => x.Id).DefaultIfEmpty(0).Max() + 1, Name = name, Emblem = req.emblem, Summary = req.summary ?? "" };
                c.World.Guilds.Add(g);
                MallPayHandlers.Apply(c, role, new Dictionary<string, int> { { key, -price } }, new Dictionary<int, int>());
                Join(c, g, role, GuildPosition.President);
                Post(c.World, c.Server, g, role.Name + " founded the guild.");
                rsp.guild = new GuildInfo { id = g.Id, name = g.Name, emblem = g.Emblem };
            }
            c.Send(rsp);
        }

        static void OnApply(Connection c, Role role, GuildApplyReq req)
        {
            Guild g = c.World.Guilds.Find(x => x.Id == req.guildId);
            ErrorID error = ErrorID.Success;
            if (GuildOf(c.World, role) != null)
            {
                error = ErrorID.AlreadyInGuild;
            }
            else if (g == null || g.Applies.Exists(a => a.RoleId == role.Id) || g.Applies.Count >= Const("SociatyApplyLimit"))
            {
                error = ErrorID.Failed;
            }
            else if (g.Members.Count >= Org(g).MemberCount)
            {
                error = ErrorID.GuildMemberIsFull;
            }
            else
            {
                g.Applies.Add(new GuildApply { RoleId = role.Id, T = DateTime.Now });
            }
            c.Send(new GuildApplyRsp { guildId = req.guildId, error = error });
        }

        static void OnResponse(Connection c, Role role, GuildResponseReq req)
        {
            Guild g = GuildOf(c.World, role);
            Role applicant = c.World.FindRole(req.roleId);
            ErrorID error = ErrorID.Success;
            if (g == null || !CanAnswer(Member(g, role).Pos) || applicant == null || !g.Applies.Exists(a => a.RoleId == req.roleId))
            {
                error = ErrorID.Failed;
            }
            else
            {
                g.Applies.RemoveAll(a => a.RoleId == req.roleId);
                if (req.agree && GuildOf(c.World, applicant) != null)
                {
                    error = ErrorID.AlreadyInGuild;
                }
                else if (req.agree && g.Members.Count >= Org(g).MemberCount)
                {
                    error = ErrorID.GuildMemberIsFull;
                }
                else if (req.agree)
                {
                    Join(c, g, applicant, GuildPosition.Member);
                    Post(c.World, c.Server, g, applicant.Name + " joined the guild.");
                }
            }
            c.Send(new GuildResponseRsp { req = req, error = error });
        }

        static void OnInfo(Connection c, Role role, GuildInfoReq req)
        {
            Guild g = GuildOf(c.World, role);
            if (g == null)
            {
                c.Send(new GuildInfoRsp { pos = GuildPosition.None });
                return;
            }
            NewDay(c.World, role);
            int gold, diamond;
            role.GuildDonates.TryGetValue(1, out gold);
            role.GuildDonates.TryGetValue(2, out diamond);
            c.Send(new GuildInfoRsp
            {
                guild = Detail(c.World, g, role), pos = Member(g, role).Pos, donateGoldCount = gold, donateDiamondCount = diamond,
                tAddition = role.GuildPrayEnd, prayCount = role.GuildPrays,
            });
        }

        /// <summary>
        /// The change the request makes (None = remove, President = hand over, else the new position) must be one the
        /// client's SociatyPermissionDB gives the operator's position over the member's.
        /// </summary>
        static void OnAdjustPosition(Connection c, Role role, GuildAdjustPositionReq req)
        {
            Guild g = GuildOf(c.World, role);
            GuildMember me = g != null ? Member(g, role) : null;
            GuildMember target = g != null ? g.Members.Find(m => m.RoleId == req.roleId) : null;
            ErrorID error = ErrorID.Failed;
            if (me != null && target != null && target != me)
            {
                PositionAdjust adjust;
                switch (req.pos)
                {
                    case GuildPosition.None: adjust = PositionAdjust.Kick; break;
                    case GuildPosition.President: adjust = PositionAdjust.TransferMaster; break;
                    case GuildPosition.Vp: adjust = PositionAdjust.Promote2VP; break;
                    case GuildPosition.Elite: adjust = target.Pos == GuildPosition.Vp ? PositionAdjust.Demote2Elite : PositionAdjust.Promote2Elite; break;
                    default: adjust = PositionAdjust.Demote2Member; break;
                }
                List<SociatyPermission> rules = MallPayHandlers.Rows<SociatyPermission>("SociatyPermissionDB", "Permissions");
                if (rules.Exists(p => p.Adjust == adjust && p.Operator == me.Pos && p.Operated.Contains(target.Pos)))
                {
                    error = ErrorID.Success;
                    Role r = c.World.FindRole(target.RoleId);
                    if (adjust == PositionAdjust.Kick)
                    {
                        g.Members.Remove(target);
                        SetGuild(c, r, 0);
                        Connection to = c.Server.ConnectionOf(r);
                        if (to != null)
                        {
                            to.Send(new GuildQuitNtf { reason = GuildQuitReason.Kick });
                        }
                        Post(c.World, c.Server, g, r.Name + " was removed from the guild.");
                    }
                    else
                    {
                        if (adjust == PositionAdjust.TransferMaster)
                        {
                            me.Pos = GuildPosition.Member;
                        }
                        target.Pos = req.pos;
                        Post(c.World, c.Server, g, r.Name + " is now " + req.pos + ".");
                    }
                }
            }
            c.Send(new GuildAdjustPositionRsp { req = req, error = error });
        }

        static void OnQuit(Connection c, Role role, QuitGuildReq req)
        {
            Guild g = GuildOf(c.World, role);
            GuildMember me = g != null ? Member(g, role) : null;
            if (me == null || me.Pos == GuildPosition.President)
            {
                c.Send(new QuitGuildRsp { error = ErrorID.Failed });
                return;
            }
            g.Members.Remove(me);
            SetGuild(c, role, 0);
            Post(c.World, c.Server, g, role.Name + " left the guild.");
            c.Send(new QuitGuildRsp());
        }

        /// <summary>
        /// Only the president, and only below ConstValueDB SociatyDiabandLimit; the other members are told.
        /// </summary>
        static void OnDisband(Connection c, Role role, DisbandGuildReq req)
        {
            Guild g = GuildOf(c.World, role);
            if (g == null || Member(g, role).Pos != GuildPosition.President || Level(g) >= Const("SociatyDiabandLimit"))
            {
                c.Send(new DisbandGuildRsp { error = ErrorID.Failed });
                return;
            }
            c.World.Guilds.Remove(g);
            foreach (GuildMember m in g.Members)
            {
                Role r = c.World.FindRole(m.RoleId);
                SetGuild(c, r, 0);
                Connection to = r != role ? c.Server.ConnectionOf(r) : null;
                if (to != null)
                {
                    to.Send(new GuildQuitNtf { reason = GuildQuitReason.Disband });
                }
            }
            c.Send(new DisbandGuildRsp());
        }

        #endregion

        #region board, envelopes, tasks

        static void OnSendMessage(Connection c, Role role, SendGuildMessageReq req)
        {
            Guild g = GuildOf(c.World, role);
            string text = (req.msg ?? "").Trim();
            if (g == null || text.Length == 0)
            {
                c.Send(new SendGuildMessageRsp { error = ErrorID.Failed });
                return;
            }
            GuildMessage msg = new GuildMessage { roleId = role.Id, name = role.Name, message = text, t = DateTime.Now };
            g.Messages.Add(msg);
            int limit = Const("SociatyMsgLimit");
            if (limit > 0 && g.Messages.Count > limit)
            {
                g.Messages.RemoveRange(0, g.Messages.Count - limit);
            }
            c.Send(new SendGuildMessageRsp { msg = msg });
        }

        /// <summary>
        /// Each envelope with whether it is closed to the role: drawn by it, or no share left.
        /// </summary>
        static GuildRedEnvelopeListRsp Envelopes(World w, Role role)
        {
            GuildRedEnvelopeListRsp rsp = new GuildRedEnvelopeListRsp();
            Guild g = GuildOf(w, role);
            if (g != null)
            {
                foreach (RedEnvelope e in g.Envelopes)
                {
                    rsp.envelope[e] = e.roles.Contains(role.Id) || e.countRemain <= 0;
                }
            }
            return rsp;
        }

        /// <summary>
        /// A share is random between 1 and twice the average of what is left (the last share takes the rest), leaving
        /// at least one diamond for each share still to draw.
        /// </summary>
        static void OnDrawEnvelope(Connection c, Role role, GuildDrawRedEnvelopeReq req)
        {
            Guild g = GuildOf(c.World, role);
            RedEnvelope e = g != null ? g.Envelopes.Find(x => x.id == req.id) : null;
            if (e == null || e.countRemain <= 0 || e.roles.Contains(role.Id))
            {
                c.Send(new GuildDrawRedEnvelopeRsp { error = ErrorID.Failed });
                return;
            }
            int share = e.diamondRemain;
            if (e.countRemain > 1)
            {
                int most = Math.Min(2 * e.diamondRemain / e.countRemain, e.diamondRemain - (e.countRemain - 1));
                share = s_Dice.Next(1, Math.Max(1, most) + 1);
            }
            e.diamondRemain -= share;
            e.countRemain--;
            e.roles.Add(role.Id);
            g.EnvelopeRecords.Add(new RedEnvelopeRecord { drawName = role.Name, sendName = e.name, diamond = share, t = DateTime.Now });
            MallPayHandlers.Apply(c, role, new Dictionary<string, int> { { "Diamond", share } }, new Dictionary<int, int>());
            c.Send(new GuildDrawRedEnvelopeRsp { diamond = share });
        }

        /// <summary>
        /// A paid pack with GuildHongbao offers its buyer an envelope of that many diamonds, in 1 to as many shares as
        /// the guild may have members (and diamonds); outside a guild the offer has no shares and is not kept.
        /// </summary>
        public static void OfferEnvelope(Connection c, Role role, OtomeVipData.PayItemInfoData pack)
        {
            if (pack.GuildHongbao <= 0)
            {
                return;
            }
            Guild g = GuildOf(c.World, role);
            if (g != null)
            {
                role.GuildHongbaos.Add(pack.GuildHongbao);
            }
            c.Send(new GuildRedEnvelopeNtf { diamond = pack.GuildHongbao, minCount = 1, count = g != null ? Math.Min(Org(g).MemberCount, pack.GuildHongbao) : 0 });
        }

        static void OnSendEnvelope(Connection c, Role role, GuildSendRedEnvelopeReq req)
        {
            Guild g = GuildOf(c.World, role);
            if (g == null || !role.GuildHongbaos.Contains(req.diamond) || req.count < 1 || req.count > Math.Min(Org(g).MemberCount, req.diamond))
            {
                c.Send(new GuildSendRedEnvelopeRsp { error = ErrorID.Failed });
                return;
            }
            role.GuildHongbaos.Remove(req.diamond);
            int id = g.Envelopes.Select(e => int.Parse(e.id)).DefaultIfEmpty(0).Max() + 1;
            DateTime now = c.World.Clock();
            g.Envelopes.Add(new RedEnvelope { id = id.ToString(), type = req.type, roleId = role.Id, name = role.Name, diamond = req.diamond, count = req.count,
                diamondRemain = req.diamond, countRemain = req.count, tSend = now, tEnd = now.AddDays(1) });
            c.Send(new GuildSendRedEnvelopeRsp());
        }

        /// <summary>
        /// The role's tasks of the day: progress = the needed item held; handed in ones are Finish.
        /// </summary>
        static GuildGetTaskListNtf Tasks(World w, Role role)
        {
            NewDay(w, role);
            GuildGetTaskListNtf ntf = new GuildGetTaskListNtf();
            if (GuildOf(w, role) == null)
            {
                ntf.ErrCode = ErrorID.Failed;
                return ntf;
            }
            foreach (int id in role.GuildTasks)
            {
                GuildTaskRow row = w.GuildRules.Tasks.Find(t => t.Id == id);
                bool done = role.GuildTasksDone.Contains(id);
                int held = Math.Min(role.CountOf(row.NeedItemId), row.NeedCount);
                ntf.taskList.Add(new QuestInfo
                {
                    Id = id, Boundary = row.NeedCount, Progress = done ? row.NeedCount : held,
                    State = done ? QuestState.Finish : held >= row.NeedCount ? QuestState.Reach : QuestState.Running,
                });
            }
            return ntf;
        }

        static void OnSubmitTask(Connection c, Role role, GuildSubmitTaskReq req)
        {
            NewDay(c.World, role);
            Guild g = GuildOf(c.World, role);
            GuildTaskRow row = c.World.GuildRules.Tasks.Find(t => t.Id == req.TaskId);
            if (g == null || row == null || !role.GuildTasks.Contains(row.Id) || role.GuildTasksDone.Contains(row.Id) || role.CountOf(row.NeedItemId) < row.NeedCount)
            {
                c.Send(new GuildSubmitTaskRsp { ErrCode = ErrorID.Failed });
                return;
            }
            role.GuildTasksDone.Add(row.Id);
            MallPayHandlers.Apply(c, role, new Dictionary<string, int>(), new Dictionary<int, int> { { row.NeedItemId, -row.NeedCount } });
            MallPayHandlers.Give(c, role, row.Rewards);
            Earn(g, role, row.Act, row.GuildExp);
            c.Send(new GuildSubmitTaskRsp());
        }

        /// <summary>
        /// Once every task of the list is handed in, the next tasks for ConstValueDB SociatyTaskRefreshCost diamonds.
        /// </summary>
        static void OnRefreshTasks(Connection c, Role role, GuildPayUpdateTaskListReq req)
        {
            NewDay(c.World, role);
            int cost = Const("SociatyTaskRefreshCost");
            ErrorID error = GuildOf(c.World, role) == null || role.GuildTasks.Exists(t => !role.GuildTasksDone.Contains(t)) ? ErrorID.Failed
                : role.Attr("Diamond") < cost ? ErrorID.DiamondNotEnough : ErrorID.Success;
            if (error == ErrorID.Success)
            {
                MallPayHandlers.Apply(c, role, new Dictionary<string, int> { { "Diamond", -cost } }, new Dictionary<int, int>());
                NextTasks(c.World, role);
                c.Send(Tasks(c.World, role));
            }
            c.Send(new GuildPayUpdateTaskListRsp { ErrCode = error });
        }

        #endregion

        #region buildings

        static GuildBuildingListRsp Buildings(Guild g)
        {
            GuildBuildingListRsp rsp = new GuildBuildingListRsp();
            if (g != null)
            {
                foreach (BuildingType type in new[] { BuildingType.Statue, BuildingType.Mall })
                {
                    int stone;
                    g.Stones.TryGetValue(type, out stone);
                    rsp.buildings.Add(new BuildingInfo { type = type, stone = stone, level = BuildingLevel(g, type) });
                }
            }
            return rsp;
        }

        /// <summary>
        /// Worship of type 1 (gold) or 2 (diamonds), SociatyDonateDB: the first of each type a day is free, then Price;
        /// up to DailyCount a day. Gives GuildPoint guild tokens, the member Act and the guild GuildExp.
        /// </summary>
        static void OnDonate(Connection c, Role role, GuildDonateReq req)
        {
            NewDay(c.World, role);
            Guild g = GuildOf(c.World, role);
            SociatyDonateData row = MallPayHandlers.Rows<SociatyDonateData>("SociatyDonateDB", "DonateDatas").Find(d => d.Id == req.type);
            int count;
            role.GuildDonates.TryGetValue(req.type, out count);
            string key = req.type == 1 ? "Gold" : "Diamond";
            int price = count == 0 || row == null ? 0 : row.Price;
            ErrorID error = g == null || row == null || count >= row.DailyCount ? ErrorID.Failed
                : role.Attr(key) < price ? (key == "Gold" ? ErrorID.GoldNotEnough : ErrorID.DiamondNotEnough) : ErrorID.Success;
            if (error == ErrorID.Success)
            {
                role.GuildDonates[req.type] = count + 1;
                MallPayHandlers.Apply(c, role, new Dictionary<string, int> { { key, -price }, { "GuildToken", row.GuildPoint } }, new Dictionary<int, int>());
                Earn(g, role, row.Act, row.GuildExp);
            }
            c.Send(new GuildDonateRsp { error = error });
        }

        /// <summary>
        /// Temple stones to a building: each SociatyBaseDB DonateStoneBase gives DonateStoneGuildTokenRate tokens and
        /// StoneAct activity; the building rises a level each time its stones reach the next row's GuildStone, which
        /// gives the guild the row's EXPReward.
        /// </summary>
        static void OnDonateStone(Connection c, Role role, GuildDonateStoneReq req)
        {
            Guild g = GuildOf(c.World, role);
            int step = Math.Max(1, BaseValue("DonateStoneBase"));
            if (g == null || req.stone < step || role.Attr("GuildStone") < req.stone)
            {
                c.Send(new GuildDonateStoneRsp { error = ErrorID.Failed });
                return;
            }
            int gifts = req.stone / step;
            int before = BuildingLevel(g, req.type);
            int stone;
            g.Stones.TryGetValue(req.type, out stone);
            g.Stones[req.type] = stone + req.stone;
            g.BuildingRecords.Add(new BuildingRecord { type = req.type, roleId = role.Id, name = role.Name, stone = req.stone, t = DateTime.Now });
            for (int level = before + 1; level <= BuildingLevel(g, req.type); level++)
            {
                g.Levelups.Add(new BuildingLevelupRecord { type = req.type, level = level, t = DateTime.Now });
                g.Experience += BuildingRows(req.type).Where(r => r.Level == level).Sum(r => r.EXPReward);
            }
            MallPayHandlers.Apply(c, role, new Dictionary<string, int> { { "GuildStone", -req.stone }, { "GuildToken", gifts * BaseValue("DonateStoneGuildTokenRate") } }, new Dictionary<int, int>());
            Earn(g, role, gifts * BaseValue("StoneAct"), 0);
            c.Send(new GuildDonateStoneRsp());
        }

        /// <summary>
        /// A prayer at the statue: its level's Diamond price, DailyCount a day; the blessing lasts its Hours.
        /// </summary>
        static void OnPray(Connection c, Role role, GuildPrayReq req)
        {
            NewDay(c.World, role);
            Guild g = GuildOf(c.World, role);
            GoddessBuildingData statue = g != null ? Statue(g) : null;
            ErrorID error = statue == null || role.GuildPrays >= statue.DailyCount ? ErrorID.Failed
                : role.Attr("Diamond") < statue.Diamond ? ErrorID.DiamondNotEnough : ErrorID.Success;
            GuildPrayRsp rsp = new GuildPrayRsp { error = error };
            if (error == ErrorID.Success)
            {
                role.GuildPrays++;
                role.GuildPrayEnd = DateTime.Now.AddHours(statue.Hours);
                MallPayHandlers.Apply(c, role, new Dictionary<string, int> { { "Diamond", -statue.Diamond } }, new Dictionary<int, int>());
                rsp.tEnd = role.GuildPrayEnd;
            }
            c.Send(rsp);
        }

        #endregion

        #region malls

        static GuildTaoMallListNtf TaoList(World w, Role role)
        {
            NewDay(w, role);
            if (role.TaoGoods == null)
            {
                role.TaoGoods = w.GuildRules.TaoGoods.Take(w.GuildRules.TaoGoodsShown).Select(x => new GuildTaoMallGoods { GoodsId = x.GoodsId, Price = x.Price }).ToList();
            }
            return new GuildTaoMallListNtf
            {
                ErrCode = GuildOf(w, role) != null ? ErrorID.Success : ErrorID.Failed, NextRefreshTime = GuildToday.AddDays(1).AddHours(5).ToString("yyyy-MM-dd HH:mm:ss"),
                MaxFreeRefreshTimes = w.GuildRules.TaoFreeRefreshes, UsedRefreshTimes = role.TaoRefreshes, Goods = role.TaoGoods,
            };
        }

        /// <summary>
        /// New goods drawn from the seed's pool; free MaxFreeRefreshTimes a day, then ConstValueDB TaoMallRefreshDiamond.
        /// </summary>
        static void OnTaoRefresh(Connection c, Role role, UpdateTaoMallListReq req)
        {
            NewDay(c.World, role);
            int cost = role.TaoRefreshes < c.World.GuildRules.TaoFreeRefreshes ? 0 : Const("TaoMallRefreshDiamond");
            if (GuildOf(c.World, role) == null || role.Attr("Diamond") < cost)
            {
                c.Send(new GuildTaoMallListNtf { ErrCode = GuildOf(c.World, role) == null ? ErrorID.Failed : ErrorID.DiamondNotEnough });
                return;
            }
            role.TaoRefreshes++;
            if (cost > 0)
            {
                MallPayHandlers.Apply(c, role, new Dictionary<string, int> { { "Diamond", -cost } }, new Dictionary<int, int>());
            }
            role.TaoGoods = c.World.GuildRules.TaoGoods.OrderBy(x => s_Dice.Next()).Take(c.World.GuildRules.TaoGoodsShown)
                .Select(x => new GuildTaoMallGoods { GoodsId = x.GoodsId, Price = x.Price }).ToList();
            c.Send(TaoList(c.World, role));
        }

        static void OnTaoExchange(Connection c, Role role, GuildTaoMallExchangeReq req)
        {
            NewDay(c.World, role);
            GuildTaoMallGoods goods = role.TaoGoods != null ? role.TaoGoods.Find(x => x.GoodsId == req.GoodsId) : null;
            ErrorID error = GuildOf(c.World, role) == null || goods == null || goods.IsExchanged ? ErrorID.Failed
                : role.Attr("GuildToken") < goods.Price ? ErrorID.Failed : ErrorID.Success;
            if (error == ErrorID.Success)
            {
                goods.IsExchanged = true;
                MallPayHandlers.Apply(c, role, new Dictionary<string, int> { { "GuildToken", -goods.Price } }, new Dictionary<int, int> { { goods.GoodsId, 1 } });
            }
            c.Send(new GuildTaoMallExchangeRsp { ErrCode = error, GoodsId = req.GoodsId });
        }

        /// <summary>
        /// The suits of SuitDataDB the seed prices; one unlocks when the member's total activity reaches its
        /// RequiredLiveness. An exchange gives each item of the suit, refused once all of them are held.
        /// </summary>
        static GuildJeanMallListNtf JeanList(World w, Role role)
        {
            Guild g = GuildOf(w, role);
            int act = g != null ? Member(g, role).GrossAct : 0;
            List<SuitData> suits = MallPayHandlers.Rows<SuitData>("SuitDataDB", "SuitDataList");
            GuildJeanMallListNtf ntf = new GuildJeanMallListNtf();
            foreach (GuildJeanRow row in w.GuildRules.JeanGoods)
            {
                SuitData suit = suits.Find(s => s.SuitId == row.PaperSuitId);
                ntf.Goods.Add(new GuildJeanMallGoods
                {
                    PaperSuitId = row.PaperSuitId, Items = suit != null ? new List<int>(suit.SuitIds) : new List<int>(), Price = row.Price,
                    RequiredLiveness = row.RequiredLiveness, IsUnlock = g != null && act >= row.RequiredLiveness,
                });
            }
            return ntf;
        }

        static void OnJeanExchange(Connection c, Role role, GuildJeanMallExchangeReq req)
        {
            GuildJeanMallGoods goods = JeanList(c.World, role).Goods.Find(x => x.PaperSuitId == req.PaperSuitId);
            ErrorID error = goods == null || !goods.IsUnlock || goods.Items.All(i => role.CountOf(i) > 0) || role.Attr("GuildToken") < goods.Price
                ? ErrorID.Failed : ErrorID.Success;
            if (error == ErrorID.Success)
            {
                MallPayHandlers.Apply(c, role, new Dictionary<string, int> { { "GuildToken", -goods.Price } }, goods.Items.Distinct().ToDictionary(i => i, i => 1));
            }
            c.Send(new GuildJeanMallExchangeRsp { ErrCode = error, PaperSuitId = req.PaperSuitId });
        }

        #endregion

        #region map

        /// <summary>
        /// A chapter opens when every level of the one before is passed; in an open chapter the first level is open
        /// and each next one opens when the one before is passed. A level is passed when the guild's gathered score
        /// reaches its AccScore (SociatyLevelDB).
        /// </summary>
        internal static Dictionary<int, State> LevelStates(Guild g, List<SociatyLevelData> levels)
        {
            Dictionary<int, State> states = new Dictionary<int, State>();
            bool open = true;
            foreach (var chapter in levels.GroupBy(l => l.ChapterID).OrderBy(x => x.Key))
            {
                bool before = open;
                foreach (SociatyLevelData level in chapter.OrderBy(l => l.LevelID))
                {
                    int score;
                    g.LevelScores.TryGetValue(level.Id, out score);
                    states[level.Id] = !before ? State.locked : score >= level.AccScore ? State.passed : State.unlocked;
                    before = states[level.Id] == State.passed;
                }
                open = open && chapter.All(l => states[l.Id] == State.passed);
            }
            return states;
        }

        static GuildMapListRsp MapList(World w, Role role)
        {
            NewDay(w, role);
            Guild g = GuildOf(w, role);
            GuildMapListRsp rsp = new GuildMapListRsp { ErrCode = g != null ? ErrorID.Success : ErrorID.Failed };
            if (g == null)
            {
                return rsp;
            }
            List<SociatyLevelData> levels = MallPayHandlers.Rows<SociatyLevelData>("SociatyLevelDB", "Levels");
            Dictionary<int, State> states = LevelStates(g, levels);
            foreach (SociatyLevelData level in levels)
            {
                GuildMap map;
                if (!rsp.MapDatas.TryGetValue(level.ChapterID, out map))
                {
                    map = new GuildMap { MapState = State.locked };
                    rsp.MapDatas[level.ChapterID] = map;
                }
                if (states[level.Id] != State.locked)
                {
                    map.MapState = State.unlocked;
                }
                GuildLevel own;
                role.GuildLevels.TryGetValue(level.Id, out own);
                int score;
                g.LevelScores.TryGetValue(level.Id, out score);
                map.GuildLevels[level.Id] = new GuildLevel
                {
                    LevelState = states[level.Id], GuildAccScore = score, BestGrade = own != null ? own.BestGrade : ScoreGrade.Null,
                    BestEquips = own != null ? own.BestEquips : new List<int>(), LastEquips = own != null ? own.LastEquips : new List<int>(),
                };
            }
            rsp.RemainPassLevelCount = Math.Max(0, Const("SociatyDailyPassLevelTimes") - role.GuildMapPlays);
            return rsp;
        }

        /// <summary>
        /// A play of an open guild level: the outfit (what the role may wear) scored over all styles, ten per point of
        /// World.OutfitScores; the grade by SociatyLevelGradeDB (S, A, B, C), else F. The score adds to the guild's on
        /// the level; the role gets a hundredth of it as guild tokens (plus the statue's RewardAddition percent while
        /// its prayer's blessing lasts), the grade's step as guild stones, and the level's sun, moon and star stones.
        /// ConstValueDB SociatyDailyPassLevelTimes plays a day.
        /// </summary>
        static GuildPassLevelRsp PassLevel(Connection c, Role role, GuildPassLevelReq req)
        {
            NewDay(c.World, role);
            Guild g = GuildOf(c.World, role);
            List<SociatyLevelData> levels = MallPayHandlers.Rows<SociatyLevelData>("SociatyLevelDB", "Levels");
            SociatyLevelData level = levels.Find(l => l.Id == req.LevelId);
            GuildPassLevelRsp rsp = new GuildPassLevelRsp();
            if (g == null || level == null || LevelStates(g, levels)[level.Id] == State.locked || req.CurEquips.Count == 0 || DressHandlers.Outfit(c, role, req.CurEquips) == null)
            {
                rsp.ErrCode = ErrorID.Failed;
            }
            else if (role.GuildMapPlays >= Const("SociatyDailyPassLevelTimes"))
            {
                rsp.ErrCode = ErrorID.LevelLimitationReached;
            }
            if (rsp.ErrCode != ErrorID.Success)
            {
                return rsp;
            }
            role.GuildMapPlays++;
            int total = 0;
            foreach (var s in c.World.OutfitScores(req.CurEquips))
            {
                rsp.Scores[s.Key] = 10 * s.Value;
                total += 10 * s.Value;
            }
            rsp.Scores[EItemNomarlStyle.All] = total;
            LevelGradeData limits = MallPayHandlers.Rows<LevelGradeData>("SociatyLevelGradeDB", "LevelGrades").Find(x => x.LevelId == level.Id);
            int reached = limits != null ? Array.FindIndex(limits.MinScores, min => total >= min) : -1;
            rsp.Grade = reached >= 0 ? (ScoreGrade)((int)ScoreGrade.S - reached) : ScoreGrade.F;
            int bonus = role.GuildPrayEnd > DateTime.Now ? Statue(g).RewardAddition : 0;
            rsp.RewardToken = total / 100 * (100 + bonus) / 100;
            rsp.RewardStone = (int)rsp.Grade;
            foreach (var stone in new[] { new { t = RewardType.SunStone, n = level.RewardSunStone }, new { t = RewardType.MoonStone, n = level.RewardMoonStone }, new { t = RewardType.StarStone, n = level.RewardStarStone } })
            {
                if (stone.n > 0)
                {
                    rsp.Rewards.Add(new RewardItem { type = stone.t, value = stone.n, count = 1 });
                }
            }
            int score;
            g.LevelScores.TryGetValue(level.Id, out score);
            g.LevelScores[level.Id] = rsp.AccScore = score + total;
            MapPlayed(c.World, g, role, level, score, total);
            GuildLevel own;
            if (!role.GuildLevels.TryGetValue(level.Id, out own))
            {
                own = new GuildLevel();
                role.GuildLevels[level.Id] = own;
            }
            own.LastEquips = new List<int>(req.CurEquips);
            if (rsp.Grade >= own.BestGrade)
            {
                own.BestGrade = rsp.Grade;
                own.BestEquips = new List<int>(req.CurEquips);
            }
            MallPayHandlers.Give(c, role, rsp.Rewards.Concat(new[] { new RewardItem { type = RewardType.GuildToken, value = rsp.RewardToken, count = 1 } }).Where(r => r.value > 0));
            MallPayHandlers.Apply(c, role, new Dictionary<string, int> { { "GuildStone", rsp.RewardStone } }, new Dictionary<int, int>());
            return rsp;
        }

        #endregion
    }
}
