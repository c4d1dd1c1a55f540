// Stand-in for the game's server: the accounts, each role's state and the server's own data, held in memory and
// seeded from seed.json (see that file for the format).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using Protocols;

namespace GameServerStandIn
{
    public class UserAccount
    {
        public string Account;
        public string Password;
        public bool Disabled;
        public Role Role;
    }

    public partial class Role
    {
        public ulong Id;
        public string Name = "";
        // Seed only: the role has finished every guide.
        public bool GuideDone;
        // The attributes under the names the client reads (Level, Gold, Diamond, Stamina, VIPGrade, SystemState ...).
        public Dictionary<string, int> Attrs = new Dictionary<string, int>();
        // The equipped item per ItemType name.
        public Dictionary<string, int> Equips = new Dictionary<string, int>();
        public List<GridItem> Items = new List<GridItem>();
        public int BagVersion = 1;
        public Dictionary<int, OtomeMapData> Maps = new Dictionary<int, OtomeMapData>();
        public List<Mail> Mails = new List<Mail>();
        public Dictionary<NoviceSystem, NoviceNetData> Guide = new Dictionary<NoviceSystem, NoviceNetData>();
        public int LastNoviceStep;
        public List<QuestInfo> Quests = new List<QuestInfo>();
        public List<AchievementInfo> Achievements = new List<AchievementInfo>();
        public List<int> PopupedAchievements = new List<int>();
        public Dictionary<ESystemType, bool> SystemWarns = new Dictionary<ESystemType, bool>();
        public List<int> RewardedSuits = new List<int>();
        public List<int> ClickedActivities = new List<int>();
        public Dictionary<int, int> TreasureFreeTimes = new Dictionary<int, int>();
        public int SignedDays;
        public DateTime LastSignIn;
        public bool ShareRewardDrawn;
        public string ChannelId;
        public Dictionary<int, BoyFriend> Boyfriends = new Dictionary<int, BoyFriend>();
        public int BoyfriendVersion = 1;

        public int Attr(string key)
        {
            int value;
            Attrs.TryGetValue(key, out value);
            return value;
        }

        /// <summary>
        /// What the role wears outside the story levels (Equips without the Scenario-prefixed slots).
        /// </summary>
        public List<int> Worn()
        {
            return Equips.Where(e => !e.Key.StartsWith(PlayerEquipMode.Scenario.ToString())).Select(e => e.Value).ToList();
        }

        public int CountOf(int itemId)
        {
            GridItem item = Items.Find(i => i.ItemId == itemId);
            return item != null ? item.Count : 0;
        }
    }

    public class Mail
    {
        public long Id;
        public string Sender = "";
        public string Title = "";
        public string Contents = "";
        public int SentHoursAgo;
        public int ValidHours;
        public List<MailAttacherGameItemBody> Items = new List<MailAttacherGameItemBody>();
        public List<MailAttacherResourceBody> Resources = new List<MailAttacherResourceBody>();
        [JsonIgnore]
        public DateTime Sent;
    }

    public class ActivityRow
    {
        public int Id;
        public ActivityType Type;
    }

    public partial class World
    {
        public int ZoneId = 1;
        public int HeartbeatMs = 10000;
        public int MailMaxCount = 50;
        // What a role starts with when its account first logs in.
        public Role NewRole = new Role();
        public List<UserAccount> Accounts = new List<UserAccount>();
        public List<PKGoods> PkMall = new List<PKGoods>();
        public List<ActivityRow> Activities = new List<ActivityRow>();
        // One reward per sign-in day, keyed by Id (day).
        public List<SignInRewardData> SignIn = new List<SignInRewardData>();
        public RewardItem ShareReward;
        // Items that are gift packs.
        public List<int> GiftPacks = new List<int>();
        public Dictionary<int, Dictionary<int, MapUnlockCodition>> MapUnlockConditions = new Dictionary<int, Dictionary<int, MapUnlockCodition>>();
        // Stamps data versions, so a copy the client kept from another run of the server never matches.
        [JsonIgnore]
        public string Epoch;

        static readonly JsonSerializerOptions s_Json = new JsonSerializerOptions
        {
            IncludeFields = true,
            PropertyNameCaseInsensitive = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true,
            Converters = { new JsonStringEnumConverter() },
        };

        public static World Load(string path)
        {
            World world = JsonSerializer.Deserialize<World>(File.ReadAllText(path), s_Json);
            world.Epoch = DateTime.Now.Ticks.ToString("x");
            foreach (UserAccount account in world.Accounts)
            {
                if (account.Role != null)
                {
                    Prepare(account.Role);
                }
            }
            return world;
        }

        static void Prepare(Role role)
        {
            if (role.GuideDone)
            {
                foreach (NoviceSystem sys in Enum.GetValues(typeof(NoviceSystem)))
                {
                    if (sys != NoviceSystem.None)
                    {
                        role.Guide[sys] = new NoviceNetData { IsComplete = true };
                    }
                }
            }
            foreach (GridItem item in role.Items)
            {
                if (item.UpdateTime == default(DateTime))
                {
                    item.UpdateTime = DateTime.Now;
                }
            }
            foreach (Mail mail in role.Mails)
            {
                mail.Sent = DateTime.Now.AddHours(-mail.SentHoursAgo);
            }
        }

        public UserAccount FindAccount(string account)
        {
            return Accounts.Find(a => a.Account == account);
        }

        public Role CreateRole()
        {
            Role role = JsonSerializer.Deserialize<Role>(JsonSerializer.Serialize(NewRole, s_Json), s_Json);
            role.Id = Accounts.Where(a => a.Role != null).Select(a => a.Role.Id).DefaultIfEmpty(10000UL).Max() + 1;
            Prepare(role);
            return role;
        }

        /// <summary>
        /// The suits (the client's SuitDataDB) whose every piece is in the role's bag.
        /// </summary>
        public List<int> CompletedSuits(Role role)
        {
            return MallPayHandlers.Rows<SuitData>("SuitDataDB", "SuitDataList").Where(s => s.SuitIds.Count > 0 && s.SuitIds.All(i => role.CountOf(i) > 0)).Select(s => s.SuitId).ToList();
        }

        /// <summary>
        /// Each suit's state for the role (SuitStatus by SuitDataDB id): rewarded, completed or not yet.
        /// </summary>
        public Dictionary<int, int> SuitStates(Role role)
        {
            List<int> completed = CompletedSuits(role);
            Dictionary<int, int> states = new Dictionary<int, int>();
            foreach (SuitData suit in MallPayHandlers.Rows<SuitData>("SuitDataDB", "SuitDataList"))
            {
                states[suit.SuitId] = (int)(role.RewardedSuits.Contains(suit.SuitId) ? SuitStatus.REWARDED : completed.Contains(suit.SuitId) ? SuitStatus.COMPLETED : SuitStatus.UNCOMPLETED);
            }
            return states;
        }

        public string Version(int counter)
        {
            return Epoch + "." + counter;
        }
    }
}
