// Stand-in for the game's server: friends (list, search, recommendations, applications, removal, stamina gifts, a
// friend's outfit) and the daily share reward, computed from the roles' state, the server's rows in seed.json
// ("friendRules", "shareReward") and the client's ConstValueDB/VipInfoDB (friend caps, the gift cool-down).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using OtomeVipData;
using Protocols;
using static Protocols.Error;

namespace GameServerStandIn
{
    public class FriendGift
    {
        public ulong RoleId;
        // Seed only: how long ago it was sent.
        public int HoursAgo;
        [JsonIgnore] public DateTime Time;
    }

    public class FriendRules
    {
        // Stamina per gift (the client adds 2 a gift) and the stamina a role may draw from gifts a day.
        public int GiftStamina = 2;
        public int DrawStaminaPerDay = 10;
    }

    public partial class Role
    {
        // Friends (both hold each other), the roles that applied to this one (oldest first), when this role last sent
        // each friend stamina, the stamina gifts received and not drawn, what was drawn today; today's shares.
        public List<ulong> Friends = new List<ulong>();
        public List<ulong> FriendApplies = new List<ulong>();
        public Dictionary<ulong, DateTime> GiftsSent = new Dictionary<ulong, DateTime>();
        public List<FriendGift> FriendGifts = new List<FriendGift>();
        public DateTime FriendDay;
        public int StaminaDrawn;
        public DateTime ShareDay;
        public int ShareTimes;
    }

    public partial class World
    {
        public FriendRules FriendRules = new FriendRules();

        public Role FindRole(ulong id)
        {
            UserAccount account = Accounts.Find(a => a.Role != null && a.Role.Id == id);
            return account != null ? account.Role : null;
        }
    }

    public static class FriendShareHandlers
    {
        // The id a player types is the role id's low 40 bits (FriendsNetDatas.Trans2RoleId adds high bits).
        const ulong IdMask = (1UL << 40) - 1;

        public static void Register(GameServer server)
        {
            foreach (UserAccount account in server.World.Accounts.Where(a => a.Role != null))
            {
                foreach (FriendGift gift in account.Role.FriendGifts)
                {
                    gift.Time = Seconds(DateTime.Now.AddHours(-gift.HoursAgo));
                }
            }
            server.OnRole<FriendListReq>(OnList);
            server.OnRole<FriendsRecommendReq>(OnRecommend);
            server.OnRole<SearchFriendReq>(OnSearch);
            server.OnRole<FriendApplyReq>(OnApply);
            server.OnRole<FriendResponseReq>(OnResponse);
            server.OnRole<RemoveFriendReq>(OnRemove);
            server.OnRole<FriendClothesReq>((c, role, req) =>
            {
                Role other = c.World.FindRole(req.roleId);
                c.Send(new FriendClothesRsp { roleId = req.roleId, clothes = other != null ? other.Worn() : new List<int>() });
            });
            server.OnRole<FriendGiftListReq>((c, role, req) => c.Send(new FriendGiftListRsp
            {
                gifts = role.FriendGifts.Select(g => new Protocols.GiftInfo { roleId = g.RoleId, name = Name(c.World, g.RoleId), giftTime = g.Time }).ToList(),
                staminaRemain = StaminaRemain(c.World, role),
            }));
            server.OnRole<FriendSendGiftReq>(OnSendGift);
            server.OnRole<FriendDrawGiftReq>(OnDrawGift);
            server.OnRole<GetShareRewardInfoReq>((c, role, req) =>
            {
                NewShareDay(role);
                c.Send(new GetShareRewardInfoRsp { bDraw = role.ShareRewardDrawn, reward = c.World.ShareReward });
            });
            server.OnRole<GetTodayShareRewardReq>(OnTodayShareReward);
            server.OnRole<RecordShareRewardTimesReq>((c, role, req) =>
            {
                NewShareDay(role);
                role.ShareTimes++;
            });
        }

        static DateTime Seconds(DateTime time)
        {
            return new DateTime(time.Ticks - time.Ticks % TimeSpan.TicksPerSecond);
        }

        static string Name(World w, ulong id)
        {
            Role role = w.FindRole(id);
            return role != null ? role.Name : "";
        }

        static FriendInfo Info(Role role, Role of)
        {
            DateTime sent;
            of.GiftsSent.TryGetValue(role.Id, out sent);
            return new FriendInfo
            {
                roleId = role.Id,
                name = role.Name,
                level = role.Attr("Level"),
                vip = role.Attr("VIPGrade"),
                clothesCount = MallPayHandlers.Rows<ItemData>("ItemDB", "items").Count(i => i.isInCloset && i.type < ItemType.ItemPartBegin && role.CountOf(i.id) > 0),
                sendGiftTime = sent,
            };
        }

        static int Const(string key)
        {
            OtomeConstValue row = MallPayHandlers.Rows<OtomeConstValue>("ConstValueDB", "ConstValuedata").Find(r => r.Key == key);
            return row != null ? row.Value : 0;
        }

        /// <summary>
        /// How many friends the role may have: ConstValueDB V0FriendLimit, or its VIP grade's FriendLimitCount (VipInfoDB).
        /// </summary>
        static int FriendLimit(Role role)
        {
            VipPrivilegeData vip = role.Attr("VIPGrade") > 0 ? MallPayHandlers.Rows<VipPrivilegeData>("VipInfoDB", "VipDatas").Find(v => v.VipGrade == role.Attr("VIPGrade")) : null;
            return vip != null ? vip.FriendLimitCount : Const("V0FriendLimit");
        }

        static void NewFriendDay(Role role)
        {
            if (role.FriendDay != DateTime.Today)
            {
                role.FriendDay = DateTime.Today;
                role.StaminaDrawn = 0;
            }
        }

        static int StaminaRemain(World w, Role role)
        {
            NewFriendDay(role);
            return Math.Max(0, w.FriendRules.DrawStaminaPerDay - role.StaminaDrawn);
        }

        /// <summary>
        /// The role itself first, then its friends; the clothes are the role's own.
        /// </summary>
        static void OnList(Connection c, Role role, FriendListReq req)
        {
            FriendListRsp rsp = new FriendListRsp { clothes = role.Worn() };
            rsp.friends.Add(Info(role, role));
            foreach (ulong id in role.Friends)
            {
                Role friend = c.World.FindRole(id);
                if (friend != null)
                {
                    rsp.friends.Add(Info(friend, role));
                }
            }
            foreach (ulong id in role.FriendApplies)
            {
                Role applicant = c.World.FindRole(id);
                if (applicant != null)
                {
                    rsp.applies.Add(Info(applicant, role));
                }
            }
            c.Send(rsp);
        }

        static bool CanApply(Role role, Role target)
        {
            return target != role && !role.Friends.Contains(target.Id) && !target.FriendApplies.Contains(role.Id)
                && !role.FriendApplies.Contains(target.Id);
        }

        /// <summary>
        /// Up to four roles the role could apply to (not itself, not friends, no application either way).
        /// </summary>
        static void OnRecommend(Connection c, Role role, FriendsRecommendReq req)
        {
            FriendsRecommendRsp rsp = new FriendsRecommendRsp();
            foreach (UserAccount account in c.World.Accounts)
            {
                if (account.Role != null && !account.Disabled && CanApply(role, account.Role) && rsp.roles.Count < 4)
                {
                    rsp.roles.Add(Info(account.Role, role));
                }
            }
            c.Send(rsp);
        }

        static void OnSearch(Connection c, Role role, SearchFriendReq req)
        {
            UserAccount account = c.World.Accounts.Find(a => a.Role != null && (a.Role.Id & IdMask) == (req.roleId & IdMask));
            SearchFriendRsp rsp = new SearchFriendRsp { error = account != null ? ErrorID.Success : ErrorID.Failed };
            if (account != null)
            {
                rsp.info = Info(account.Role, role);
                rsp.canApply = CanApply(role, account.Role);
            }
            c.Send(rsp);
        }

        /// <summary>
        /// The application waits in the target's list; refused when it can't be made or the target's list is full
        /// (ConstValueDB FriendApplyLimit).
        /// </summary>
        static void OnApply(Connection c, Role role, FriendApplyReq req)
        {
            Role target = c.World.FindRole(req.roleId);
            ErrorID error = target == null || !CanApply(role, target) || target.FriendApplies.Count >= Const("FriendApplyLimit") ? ErrorID.Failed : ErrorID.Success;
            if (error == ErrorID.Success)
            {
                target.FriendApplies.Add(role.Id);
            }
            c.Send(new FriendApplyRsp { error = error, roleId = req.roleId });
        }

        /// <summary>
        /// Accepting makes both friends (refused while either is at its friend limit); either way the application is gone.
        /// </summary>
        static void OnResponse(Connection c, Role role, FriendResponseReq req)
        {
            Role applicant = c.World.FindRole(req.roleId);
            ErrorID error = applicant == null || !role.FriendApplies.Contains(req.roleId) ? ErrorID.Failed : ErrorID.Success;
            if (error == ErrorID.Success && req.agree && (role.Friends.Count >= FriendLimit(role) || applicant.Friends.Count >= FriendLimit(applicant)))
            {
                error = ErrorID.Failed;
            }
            if (error == ErrorID.Success)
            {
                role.FriendApplies.Remove(applicant.Id);
                if (req.agree)
                {
                    role.Friends.Add(applicant.Id);
                    applicant.Friends.Add(role.Id);
                }
            }
            c.Send(new FriendResponseRsp { error = error, roleId = req.roleId, agree = req.agree });
        }

        static void OnRemove(Connection c, Role role, RemoveFriendReq req)
        {
            Role friend = c.World.FindRole(req.roleId);
            ErrorID error = friend != null && role.Friends.Contains(friend.Id) ? ErrorID.Success : ErrorID.Failed;
            if (error == ErrorID.Success)
            {
                role.Friends.Remove(friend.Id);
                friend.Friends.Remove(role.Id);
            }
            c.Send(new RemoveFriendRsp { error = error, roleId = req.roleId });
        }

        /// <summary>
        /// A gift of stamina to the friend, if the role's last gift to it is older than ConstValueDB FriendSendGiftCD hours.
        /// </summary>
        static bool Send(Role role, Role friend)
        {
            int cd = Const("FriendSendGiftCD");
            DateTime sent;
            if (friend == null || !role.Friends.Contains(friend.Id)
                || role.GiftsSent.TryGetValue(friend.Id, out sent) && sent.AddHours(cd == 0 ? 3 : cd) > DateTime.Now)
            {
                return false;
            }
            DateTime now = Seconds(DateTime.Now);
            role.GiftsSent[friend.Id] = now;
            friend.FriendGifts.Add(new FriendGift { RoleId = role.Id, Time = now });
            return true;
        }

        /// <summary>
        /// To one friend, or (roleId 0, VIP only) to every friend whose cool-down is over; refused when none was sent.
        /// </summary>
        static void OnSendGift(Connection c, Role role, FriendSendGiftReq req)
        {
            FriendSendGiftRsp rsp = new FriendSendGiftRsp();
            List<ulong> targets = req.roleId != 0 ? new List<ulong> { req.roleId } : role.Attr("VIPGrade") > 0 ? role.Friends.ToList() : new List<ulong>();
            foreach (ulong id in targets)
            {
                if (Send(role, c.World.FindRole(id)))
                {
                    rsp.roles.Add(id);
                }
            }
            rsp.error = rsp.roles.Count > 0 ? ErrorID.Success : ErrorID.Failed;
            c.Send(rsp);
        }

        /// <summary>
        /// Draws one gift into the role's stamina within today's cap; feedback sends the friend one back.
        /// </summary>
        static void OnDrawGift(Connection c, Role role, FriendDrawGiftReq req)
        {
            FriendDrawGiftRsp rsp = new FriendDrawGiftRsp();
            FriendGift gift = req.friend == null ? null : role.FriendGifts.Find(g => g.RoleId == req.friend.roleId && g.Time.Ticks == req.friend.time.Ticks);
            int stamina = c.World.FriendRules.GiftStamina;
            if (gift == null)
            {
                rsp.error = ErrorID.HasDrawed;
            }
            else if (StaminaRemain(c.World, role) < stamina)
            {
                rsp.error = ErrorID.DrawStaminaLimit;
            }
            else
            {
                role.FriendGifts.Remove(gift);
                role.StaminaDrawn += stamina;
                MallPayHandlers.Give(c, role, new[] { new RewardItem { type = RewardType.Stamina, value = stamina, count = 1 } });
                rsp.gifts.Add(new GiftFriend { roleId = gift.RoleId, time = gift.Time });
                if (req.feedback && Send(role, c.World.FindRole(gift.RoleId)))
                {
                    rsp.feedbacks.Add(gift.RoleId);
                }
            }
            c.Send(rsp);
        }

        static void NewShareDay(Role role)
        {
            if (role.ShareDay != DateTime.Today)
            {
                role.ShareDay = DateTime.Today;
                role.ShareRewardDrawn = false;
                role.ShareTimes = 0;
            }
        }

        /// <summary>
        /// The share reward (seed.json "shareReward"), once a day.
        /// </summary>
        static void OnTodayShareReward(Connection c, Role role, GetTodayShareRewardReq req)
        {
            NewShareDay(role);
            ErrorID error = role.ShareRewardDrawn || c.World.ShareReward == null ? ErrorID.HasDrawed : ErrorID.Success;
            if (error == ErrorID.Success)
            {
                role.ShareRewardDrawn = true;
                MallPayHandlers.Give(c, role, new[] { c.World.ShareReward });
            }
            c.Send(new GetTodayShareRewardRsp { errorcode = error });
        }
    }
}
