/*
 * Shared value types that nest inside message bodies: rewards, bag slots, achievements,
 * novice-guide progress, chapter maps and levels, boyfriends and their work, friends and stamina
 * gifts, guild levels, mail attachments, and ranking and activity rows. The types with no base
 * class cannot be a frame body, since Protocol takes a ProtoBody, so they travel only as fields of
 * bodies. Each collection field starts empty through its initializer, while nested class fields
 * without one start null. OtomeMapData carries the only logic here: a level lookup that returns
 * null for an unknown id.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    // 奖励: type says what it is, value the item id or the token amount, count how many (also a table row field)
    [ProtoContract, Serializable]
    public class RewardItem
    {
        [ProtoMember(1)] public RewardType type;
        [ProtoMember(2)] public int value;
        /// <summary>
        /// When value holds an item id, count is how many of that item. For example, a reward with
        /// value 1001 and count 3 means three of item 1001.
        /// </summary>
        [ProtoMember(3)] public int count;
    }

    // 背包格子
    [ProtoContract]
    public class GridItem
    {
        [ProtoMember(1)] public int ItemId;
        [ProtoMember(2)] public int Count;
        [ProtoMember(3)] public DateTime UpdateTime;
        [ProtoMember(4)] public int EffectsId;
        [ProtoMember(5)] public int EffectsLevel;
        [ProtoMember(6)] public int EffectsPosition;
    }

    /// <summary>
    /// ItemInfo has no members, so wherever it is a field it encodes as an empty nested message.
    /// </summary>
    [ProtoContract]
    public class ItemInfo
    {
    }

    [ProtoContract]
    public class ItemPositon
    {
        [ProtoMember(1)] public int itemId;
    }

    [ProtoContract]
    public class AchievementInfo
    {
        [ProtoMember(1)] public int Id;
        [ProtoMember(2)] public AchieveState State;
        [ProtoMember(3)] public int Progress;
        /// <summary>
        /// Progress is sent with Boundary beside it. Nothing here caps Progress at Boundary or ties
        /// either to State.
        /// </summary>
        [ProtoMember(4)] public int Boundary;
        [ProtoMember(5)] public int UnlockGrade;
    }

    // 新手引导进度
    [ProtoContract]
    public class NoviceNetData
    {
        [ProtoMember(1)] public bool IsComplete;
        [ProtoMember(2)] public int LastFinishGroup;
        /// <summary>
        /// The initializer gives a new object an empty list, so decoding into it adds the received
        /// group ids rather than needing a null check.
        /// </summary>
        [ProtoMember(3)] public List<int> NeverRepeatGroups = new List<int>();
    }

    /// <summary>
    /// Base of the role's login data; PlayerAttrClientNtf is one kind of it.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(100, typeof(PlayerAttrClientNtf))]
    public class PlayerLoginInfo : ProtoBody
    {
    }

    #region 关卡
    [ProtoContract]
    public class OtomeLevel
    {
        [ProtoMember(1)] public int ID;
        [ProtoMember(2)] public int LevelNo;
        [ProtoMember(3)] public int MapID;
        [ProtoMember(4)] public int BranchID;
        [ProtoMember(5)] public int Difficulties;
        [ProtoMember(6)] public State LevelState;
        [ProtoMember(7)] public ScoreGrade Grade;
        [ProtoMember(8)] public LevelProgressState Progress;
        [ProtoMember(9)] public bool IsFirstTimeScenario;
        [ProtoMember(10)] public bool IsFirstTimeRemainScenario;
        [ProtoMember(11)] public uint DailyLimitRemainder;
        /// <summary>
        /// Both counters are unsigned, so they cannot carry a negative count; a sender must not
        /// pass a negative int in.
        /// </summary>
        [ProtoMember(12)] public uint RecoverEnterLevelCount;
        [ProtoMember(13)] public bool HasBuyFuzzyTips;
        [ProtoMember(14)] public bool HasBuyPrimaryTips;
        [ProtoMember(15)] public bool HasBuyAdvancedTips;
        /// <summary>
        /// Best and last equip sets are kept as separate int lists, and both start empty.
        /// </summary>
        [ProtoMember(16)] public List<int> BestEquips = new List<int>();
        [ProtoMember(17)] public List<int> LastEquips = new List<int>();
    }

    /// <summary>
    /// One chapter map: its state per difficulty, its levels by level id and the progress award
    /// state per difficulty.
    /// </summary>
    [ProtoContract]
    public class OtomeMapData
    {
        [ProtoMember(1)] public State MaidenState;
        [ProtoMember(2)] public State PrincessState;
        /// <summary>
        /// Levels is keyed by level id, and GetOtomeLevel reads through this dictionary.
        /// </summary>
        [ProtoMember(3)] public Dictionary<int, OtomeLevel> Levels = new Dictionary<int, OtomeLevel>();
        [ProtoMember(4)] public Dictionary<int, List<int>> LevelProgresses = new Dictionary<int, List<int>>();
        [ProtoMember(5)] public bool IsSuitCollectionCompleted;

        /// <summary>
        /// TryGetValue sets level to null when the id is missing, so the method returns null
        /// instead of throwing. For example, with only 1001 in Levels, GetOtomeLevel(1002) returns
        /// null. Levels must not be null; the initializer sets it, but it is a public field that
        /// code can replace.
        /// </summary>
        public OtomeLevel GetOtomeLevel(int levelId)
        {
            OtomeLevel level;
            Levels.TryGetValue(levelId, out level);
            return level;
        }
    }

    [ProtoContract]
    public class MapUnlockCodition
    {
        [ProtoMember(1)] public UnlockConditionType UnlockType;
        [ProtoMember(2)] public int UnlockValue;
    }

    // 十次通关奖励
    [ProtoContract]
    public class PassLevelTenTimesRewardItem
    {
        [ProtoMember(1)] public int gold;
        [ProtoMember(2)] public int exp;
        /// <summary>
        /// gold and exp are single amounts, while items holds int-to-int pairs that travel as
        /// repeated key/value entries.
        /// </summary>
        [ProtoMember(3)] public Dictionary<int, int> items = new Dictionary<int, int>();
    }

    [ProtoContract]
    public class LevelRankItem
    {
        [ProtoMember(1)] public int rank;
        [ProtoMember(2)] public string name;
        [ProtoMember(3)] public int score;
        [ProtoMember(4)] public ScoreGrade grade;
        [ProtoMember(5)] public int percent;
    }
    #endregion

    #region 男友
    [ProtoContract]
    public class BoyFriend
    {
        [ProtoMember(1)] public int Id;
        [ProtoMember(2)] public int FavorDegree;
        [ProtoMember(3)] public FavorStage CurrentFavorStage;
        [ProtoMember(4)] public int Level;
        [ProtoMember(5)] public int SendGiftCount;
        [ProtoMember(6)] public int BuySendGiftCount;
        [ProtoMember(7)] public List<int> FavorGifts = new List<int>();
        [ProtoMember(8)] public List<int> Archive = new List<int>();
        /// <summary>
        /// WorkInfo has no initializer, so a boyfriend sent without tag 9 decodes with WorkInfo
        /// null.
        /// </summary>
        [ProtoMember(9)] public BoyFriendWorkInfo WorkInfo;
        [ProtoMember(10)] public int UnlockOrder;
        [ProtoMember(11)] public bool NeedFocus;
        /// <summary>
        /// Each scenario id maps to a StateInBoyFriend, the same enum that MapData.CurrentMapState
        /// uses.
        /// </summary>
        [ProtoMember(12)] public Dictionary<int, StateInBoyFriend> DatingScenarios = new Dictionary<int, StateInBoyFriend>();
    }

    // 男友打工: state, kind and end of the current work, and what it pays
    [ProtoContract]
    public class BoyFriendWorkInfo
    {
        [ProtoMember(1)] public EBoyFriendWorkState WorkState;
        [ProtoMember(2)] public EBoyFriendWorkType workType;
        [ProtoMember(3)] public DateTime deadline;
        /// <summary>
        /// One work can pay several rewards, each a RewardItem with its own type, value and count.
        /// </summary>
        [ProtoMember(4)] public List<RewardItem> rewards = new List<RewardItem>();
    }

    [ProtoContract]
    public class BoyfriendInfo : VersionDataInfo
    {
        /// <summary>
        /// BoyfriendInfo declares tags 1 to 5 on itself, apart from what VersionDataInfo adds.
        /// Boyfriends and maps are both keyed by int.
        /// </summary>
        [ProtoMember(1)] public Dictionary<int, BoyFriend> boyFriendDatas = new Dictionary<int, BoyFriend>();
        [ProtoMember(2)] public Dictionary<int, MapData> mapDatas = new Dictionary<int, MapData>();
        [ProtoMember(3)] public int DatingCount;
        [ProtoMember(4)] public int RemainBuyDatingCount;
        /// <summary>
        /// Keyed by MiniGameType, so each game type holds at most one highest score.
        /// </summary>
        [ProtoMember(5)] public Dictionary<MiniGameType, int> highestMiniGameScores = new Dictionary<MiniGameType, int>();
    }
    #endregion

    #region 好友
    [ProtoContract]
    public class FriendInfo
    {
        [ProtoMember(1)] public ulong roleId;
        [ProtoMember(2)] public string name;
        [ProtoMember(3)] public int level;
        [ProtoMember(4)] public int vip;
        [ProtoMember(5)] public int clothesCount;
        /// <summary>
        /// When tag 6 is absent, sendGiftTime decodes as default(DateTime), not null.
        /// </summary>
        [ProtoMember(6)] public DateTime sendGiftTime;
    }

    // 收到的体力: who sent it and when
    [ProtoContract]
    public class GiftInfo
    {
        [ProtoMember(1)] public ulong roleId;
        [ProtoMember(2)] public string name;
        [ProtoMember(3)] public DateTime giftTime;
    }

    // 领取体力时指明的那一份
    [ProtoContract]
    public class GiftFriend
    {
        /// <summary>
        /// This carries the same pair of values as GiftInfo.roleId and GiftInfo.giftTime.
        /// </summary>
        [ProtoMember(1)] public ulong roleId;
        [ProtoMember(2)] public DateTime time;
    }
    #endregion

    #region 公会关卡
    [ProtoContract]
    public class GuildLevel
    {
        [ProtoMember(1)] public State LevelState;
        [ProtoMember(2)] public int GuildAccScore;
        [ProtoMember(3)] public List<int> BestEquips = new List<int>();
        [ProtoMember(4)] public List<int> LastEquips = new List<int>();
        [ProtoMember(5)] public ScoreGrade BestGrade;
    }

    [ProtoContract]
    public class GuildMap
    {
        [ProtoMember(1)] public State MapState;
        /// <summary>
        /// GuildLevels is keyed by int. Each level has its own state, accumulated score and best
        /// grade, under one MapState for the whole map.
        /// </summary>
        [ProtoMember(2)] public Dictionary<int, GuildLevel> GuildLevels = new Dictionary<int, GuildLevel>();
    }

    [ProtoContract]
    public class GuildLevelPlayer
    {
        [ProtoMember(1)] public int Rank;
        [ProtoMember(2)] public string RoleName;
        [ProtoMember(3)] public string GuildName;
        [ProtoMember(4)] public int Score;
    }

    [ProtoContract]
    public class GuildMapReward
    {
        [ProtoMember(1)] public int Id;
        [ProtoMember(2)] public List<RewardItem> Rewards = new List<RewardItem>();
    }
    #endregion

    #region 邮件
    [ProtoContract]
    public class ManagerIdentityBody
    {
        [ProtoMember(1)] public int gameId;
        [ProtoMember(2)] public int zoneId;
    }

    // 邮件附件: game items and resources (resource type by RewardType name)
    [ProtoContract]
    public class MailAttacherBody
    {
        /// <summary>
        /// These are arrays with no initializer, so a missing kind decodes as null rather than
        /// empty; readers must check each array before iterating.
        /// </summary>
        [ProtoMember(1)] public MailAttacherGameItemBody[] gameItems;
        [ProtoMember(2)] public MailAttacherResourceBody[] resources;
    }

    [ProtoContract]
    public class MailAttacherGameItemBody
    {
        [ProtoMember(1)] public int gameItemId;
        [ProtoMember(2)] public int amount;
    }

    [ProtoContract]
    public class MailAttacherResourceBody
    {
        [ProtoMember(1)] public string type;
        [ProtoMember(2)] public int amount;
    }
    #endregion

    #region 排行与活动
    // 比赛排行的一项
    [ProtoContract]
    public class RankEx
    {
        [ProtoMember(1)] public int rank;
        [ProtoMember(2)] public string name;
        [ProtoMember(3)] public int grade;
        [ProtoMember(4)] public string theme;
        /// <summary>
        /// Each rank row carries its own equip list, which starts empty.
        /// </summary>
        [ProtoMember(5)] public List<int> equips = new List<int>();
    }

    [ProtoContract]
    public class PkLeaderboardInfo : VersionDataInfo
    {
        /// <summary>
        /// ranks and friendRanks are two separate lists of the same RankEx row type.
        /// </summary>
        [ProtoMember(1)] public List<RankEx> ranks = new List<RankEx>();
        [ProtoMember(2)] public List<RankEx> friendRanks = new List<RankEx>();
    }

    [ProtoContract]
    public class LevelFallSelfInfo
    {
        [ProtoMember(1)] public int Rank;
        [ProtoMember(2)] public int ItemCount;
    }

    [ProtoContract]
    public class SelectClothesInfo
    {
        [ProtoMember(1)] public List<int> Images = new List<int>();
        [ProtoMember(2)] public int RightCount;
        [ProtoMember(3)] public int RemainSelectCount;
        /// <summary>
        /// RightCount, RemainSelectCount and TotalCount are independent ints; nothing here keeps
        /// RightCount within TotalCount.
        /// </summary>
        [ProtoMember(4)] public int TotalCount;
    }

    [ProtoContract]
    public class SelectClothesSelfInfo
    {
        [ProtoMember(1)] public int Rank;
        [ProtoMember(2)] public int RightCount;
    }

    // 招财猫公告
    [ProtoContract]
    public class PlutusCatPost
    {
        [ProtoMember(1)] public string RoleName;
        [ProtoMember(2)] public int ConsumeDiamond;
        [ProtoMember(3)] public int RewardDiamond;
    }
    #endregion
}
