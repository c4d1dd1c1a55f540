/*
 * Defines the protobuf-net message contracts for the guild features. It covers stored guild state
 * (member rewards, red envelopes, buildings) and the classes ending in Req, Rsp and Ntf for
 * creating, listing, joining and running a guild, chat, posts, donations, praying, red envelopes,
 * building upgrades and the guild expedition. Every class is plain data, and the numbered
 * ProtoMember tags, not field names or declaration order, define the wire layout, so a tag must
 * not be renumbered or reused once peers depend on it. Two hierarchies, GuildInfo and ApplyInfo,
 * use ProtoInclude so that a base-typed field can carry a subtype. Lists, dictionaries and nested
 * messages are created by field initializers, so on a new or deserialized object they read as
 * empty rather than null unless the wire fills them.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using static Protocols.Error;


namespace Protocols
{
    #region reward

    /// <summary>
    /// Holds two separate reward lists under tags 2 and 3, both starting empty, so either can be
    /// sent without the other.
    /// </summary>
    [ProtoContract]
    public class MemberReward
    {
        [ProtoMember(1)]
        public UInt64 roleId;

        [ProtoMember(2)]
        public List<RewardItem> rankRewards = new List<RewardItem>();

        [ProtoMember(3)]
        public List<RewardItem> actRewards = new List<RewardItem>();
    }

    [ProtoContract]
    public class GuildRewards
    {
        /// <summary>
        /// Keyed by UInt64, the same type as MemberReward.roleId, but nothing in this contract
        /// keeps a key equal to the roleId inside its value, so code that fills the map has to keep
        /// the two in step.
        /// </summary>
        [ProtoMember(1)]
        public Dictionary<UInt64, MemberReward> rewards = new Dictionary<ulong, MemberReward>();
    }

    #endregion

    #region red envelope

    /// <summary>
    /// Stores envelopes and their records using the same RedEnvelope and RedEnvelopeRecord
    /// contracts that the red envelope responses further down send to clients.
    /// </summary>
    [ProtoContract]
    public class GuildRedEnvelope
    {
        [ProtoMember(1)]
        public List<RedEnvelope> envelope = new List<RedEnvelope>();

        [ProtoMember(2)]
        public List<RedEnvelopeRecord> records = new List<RedEnvelopeRecord>();
    }


    #endregion

    #region building

    [ProtoContract]
    public class BuildingInfo
    {
        [ProtoMember(1)]
        public BuildingType type;

        [ProtoMember(2)]
        public int stone;

        [ProtoMember(3)]
        public int level;
    }

    [ProtoContract]
    public class BuildingRecord
    {
        [ProtoMember(1)]
        public BuildingType type;

        [ProtoMember(2)]
        public UInt64 roleId;

        [ProtoMember(3)]
        public string name;

        [ProtoMember(4)]
        public int stone;

        /// <summary>
        /// DateTime.MinValue doubles as the value a record has when its time was never set, which
        /// lets readers tell a missing time from a real one.
        /// </summary>
        [ProtoMember(5)]
        public DateTime t = DateTime.MinValue;
    }

    [ProtoContract]
    public class BuildingLevelupRecord
    {
        [ProtoMember(1)]
        public BuildingType type;

        [ProtoMember(2)]
        public int level;

        [ProtoMember(3)]
        public DateTime t = DateTime.MinValue;
    }

    [ProtoContract]
    public class GuildBuildings
    {
        /// <summary>
        /// Keyed by BuildingType while each BuildingInfo also carries its own type; the list form
        /// in GuildBuildingListRsp drops the key, leaving BuildingInfo.type as the only way to tell
        /// entries apart.
        /// </summary>
        [ProtoMember(1)]
        public Dictionary<BuildingType, BuildingInfo> buildings = new Dictionary<BuildingType, BuildingInfo>();

        [ProtoMember(2)]
        public List<BuildingRecord> records = new List<BuildingRecord>();

        [ProtoMember(3)]
        public List<BuildingLevelupRecord> levelupRecords = new List<BuildingLevelupRecord>();
    }

    #endregion

    #region guild

    /// <summary>
    /// Include tags 100 and 101 are reserved on this base type. For example, a GuildDetail sent
    /// through a GuildInfo-typed field is written as base fields 1 to 3 plus a nested message at
    /// tag 100 holding its own fields; a FirstPassLevelGuild uses tag 101. Neither number may be
    /// given to a GuildInfo member.
    /// </summary>
    [
        ProtoContract,
        ProtoInclude(100, typeof(GuildDetail)),
        ProtoInclude(101, typeof(FirstPassLevelGuild))
    ]
    public class GuildInfo
    {
        [ProtoMember(1)]
        public Int32 id;

        [ProtoMember(2)]
        public string name;

        [ProtoMember(3)]
        public Int32 emblem;
    }

    [ProtoContract]
    public class GuildDetail : GuildInfo
    {
        /// <summary>
        /// Tag 1 here does not clash with GuildInfo.id, because subtype fields travel in their own
        /// nested message under include tag 100 and their numbering restarts at 1.
        /// </summary>
        [ProtoMember(1)]
        public Int32 level;

        [ProtoMember(2)]
        public Int32 member;

        [ProtoMember(3)]
        public string summary;

        [ProtoMember(4)]
        public string president;

        [ProtoMember(5)]
        public Int32 rank;

        [ProtoMember(6)]
        public Int32 weeklyAct;

        [ProtoMember(7)]
        public Int32 dailyAct;

        [ProtoMember(8)]
        public Int32 experience;

        [ProtoMember(9)]
        public bool apply;
    }



    // 创建新的公会
    [ProtoContract]
    public class CreateGuildReq : ProtoBody
    {
        [ProtoMember(1)]
        public string name;

        [ProtoMember(2)]
        public Int32 emblem;

        [ProtoMember(3)]
        public string summary;
    }

    [ProtoContract]
    public class CreateGuildRsp : ProtoBody
    {
        /// <summary>
        /// No initializer, so this nested copy of the request stays null when the sender leaves it
        /// out; readers must check it before use.
        /// </summary>
        [ProtoMember(1)]
        public CreateGuildReq req;

        [ProtoMember(2)]
        public ErrorID error;

        /// <summary>
        /// Declared as GuildInfo, so through the include tags it can hold a GuildDetail or
        /// FirstPassLevelGuild and will deserialize as that subtype; by default it is a bare
        /// GuildInfo with id 0.
        /// </summary>
        [ProtoMember(3)]
        public GuildInfo guild = new GuildInfo();
    }

    /// <summary>
    /// Has no fields; the message type alone is the whole request, which is true of every empty Req
    /// class in this file.
    /// </summary>
    [ProtoContract]
    public class GuildListReq: ProtoBody
    {

    }

    [ProtoContract]
    public class GuildListRsp : ProtoBody
    {
        /// <summary>
        /// Each GuildDetail entry is written through its GuildInfo root, so every element carries
        /// the base fields plus the tag 100 nested block.
        /// </summary>
        [ProtoMember(1)]
        public List<GuildDetail> guilds = new List<GuildDetail>();
    }

    [ProtoContract]
    public class GuildRecommendReq : ProtoBody
    {

    }

    [ProtoContract]
    public class GuildRecommendRsp : ProtoBody
    {
        [ProtoMember(1)]
        public List<GuildDetail> guilds = new List<GuildDetail>();
    }

    [ProtoContract]
    public class GuildSearchReq : ProtoBody
    {
        [ProtoMember(1)]
        public Int32 id;
    }

    [ProtoContract]
    public class GuildSearchRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID error;

        /// <summary>
        /// Pre-created, so when only error is filled the reader still gets a GuildDetail object,
        /// with id 0 and null strings, rather than null.
        /// </summary>
        [ProtoMember(2)]
        public GuildDetail guild = new GuildDetail();
    }

    [ProtoContract]
    public class GuildApplyReq : ProtoBody
    {
        [ProtoMember(1)]
        public Int32 guildId;
    }

    [ProtoContract]
    public class GuildApplyRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Int32 guildId;

        [ProtoMember(2)]
        public ErrorID error;
    }

    [ProtoContract]
    public class GuildResponseReq : ProtoBody
    {

        [ProtoMember(1)]
        public UInt64 roleId;

        [ProtoMember(2)]
        public bool agree;
    }

    [ProtoContract]
    public class GuildResponseRsp : ProtoBody
    {
        [ProtoMember(1)]
        public GuildResponseReq req;

        [ProtoMember(2)]
        public ErrorID error;
    }

    /// <summary>
    /// Base of MemberInfo through include tag 100, so a member entry carries every applicant field
    /// plus its own. Tags 6 and 7 are declared out of order below; only the numbers matter, so act
    /// stays at 7 and t at 6.
    /// </summary>
    [ProtoContract, ProtoInclude(100, typeof(MemberInfo))]
    public class ApplyInfo
    {
        [ProtoMember(1)]
        public UInt64 roleId;

        [ProtoMember(2)]
        public string name;

        [ProtoMember(3)]
        public Int32 level;

        [ProtoMember(4)]
        public Int32 vip;

        [ProtoMember(5)]
        public Int32 clothesCount;

        [ProtoMember(7)]
        public Int32 act;

        /// <summary>
        /// MinValue stands for an unset time, matching the other DateTime fields in this file.
        /// </summary>
        [ProtoMember(6)]
        public DateTime t = DateTime.MinValue;
    }

    [ProtoContract]
    public class GuildApplyListReq : ProtoBody
    {

    }

    [ProtoContract]
    public class GuildApplyListRsp : ProtoBody
    {
        /// <summary>
        /// Declared as List&lt;ApplyInfo&gt;, so an element may also arrive as a MemberInfo through
        /// include tag 100 and deserialize as that subtype.
        /// </summary>
        [ProtoMember(1)]
        public List<ApplyInfo> candidates = new List<ApplyInfo>();
    }

    /// <summary>
    /// Its six fields are numbered from 1 inside the nested message under ApplyInfo's include tag
    /// 100, so they never collide with ApplyInfo's own tags 1 to 7.
    /// </summary>
    [ProtoContract]
    public class MemberInfo : ApplyInfo
    {
        [ProtoMember(1)]
        public GuildPosition pos;

        [ProtoMember(2)]
        public Int32 weeklyAct;

        [ProtoMember(3)]
        public Int32 grossAct;

        [ProtoMember(4)]
        public Int32 dailyAct;

        [ProtoMember(5)]
        public Int32 lastdayAct;

        [ProtoMember(6)]
        public Int32 prayCount;
    }

    [ProtoContract]
    public class GuildMemberListReq : ProtoBody
    {

    }

    [ProtoContract]
    public class GuildMemberListRsp : ProtoBody
    {
        /// <summary>
        /// Each entry is written as an ApplyInfo message with the member-only fields in its tag 100
        /// block.
        /// </summary>
        [ProtoMember(1)]
        public List<MemberInfo> members = new List<MemberInfo>();
    }

    [ProtoContract]
    public class GetPlayerClothesReq : ProtoBody
    {
        [ProtoMember(1)]
        public UInt64 roleId;
    }

    [ProtoContract]
    public class GetPlayerClothesRsp : ProtoBody
    {
        [ProtoMember(1)]
        public UInt64 roleId;

        /// <summary>
        /// A repeated Int32 field; element order is kept as sent, and duplicates are not filtered
        /// by the contract.
        /// </summary>
        [ProtoMember(2)]
        public List<Int32> clothes = new List<Int32>();
    }

    [ProtoContract]
    public class GuildInfoReq : ProtoBody
    {

    }

    [ProtoContract]
    public class GuildInfoRsp : ProtoBody
    {
        [ProtoMember(1)]
        public GuildDetail guild = new GuildDetail();

        [ProtoMember(2)]
        public GuildPosition pos;

        [ProtoMember(3)]
        public List<RewardItem> rankRewards = new List<RewardItem>();

        [ProtoMember(4)]
        public List<RewardItem> ActRewards = new List<RewardItem>();

        [ProtoMember(5)]
        public Int32 donateGoldCount;

        [ProtoMember(6)]
        public Int32 donateDiamondCount;

        /// <summary>
        /// Left at MinValue when no time applies, so readers compare against MinValue rather than
        /// null.
        /// </summary>
        [ProtoMember(7)]
        public DateTime tAddition = DateTime.MinValue;

        [ProtoMember(8)]
        public Int32 prayCount;
    }


    [ProtoContract]
    public class GuildAdjustPositionReq : ProtoBody
    {
        [ProtoMember(1)]
        public UInt64 roleId;

        [ProtoMember(2)]
        public GuildPosition pos;
    }

    [ProtoContract]
    public class GuildAdjustPositionRsp : ProtoBody
    {
        /// <summary>
        /// Nested copy of the request, null when absent, which lets the response report the roleId
        /// and pos it was about alongside error.
        /// </summary>
        [ProtoMember(1)]
        public GuildAdjustPositionReq req;

        [ProtoMember(2)]
        public ErrorID error;
    }

    [ProtoContract]
    public class GuildAdjustSummaryReq : ProtoBody
    {
        [ProtoMember(1)]
        public string summary;
    }

    [ProtoContract]
    public class GuildAdjustSummaryRsp : ProtoBody
    {
        /// <summary>
        /// Also null when the sender omits it, since it has no initializer.
        /// </summary>
        [ProtoMember(1)]
        public GuildAdjustSummaryReq req;

        [ProtoMember(2)]
        public ErrorID error;
    }

    [ProtoContract]
    public class DisbandGuildReq : ProtoBody
    {

    }

    [ProtoContract]
    public class DisbandGuildRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID error;
    }

    [ProtoContract]
    public class QuitGuildReq : ProtoBody
    {

    }

    [ProtoContract]
    public class QuitGuildRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID error;
    }

    #endregion

    #region 公会消息
    /// <summary>
    /// Shared by SendGuildMessageRsp for a single message and GuildMessageListRsp for a list, so a
    /// field change here alters both.
    /// </summary>
    [ProtoContract]
    public class GuildMessage
    {
        [ProtoMember(1)]
        public UInt64 roleId;

        [ProtoMember(2)]
        public string name;

        [ProtoMember(3)]
        public string message;

        [ProtoMember(4)]
        public DateTime t = DateTime.MinValue;
    }

    [ProtoContract]
    public class SendGuildMessageReq : ProtoBody
    {
        [ProtoMember(1)]
        public string msg;
    }

    [ProtoContract]
    public class SendGuildMessageRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID error;

        /// <summary>
        /// Pre-created, so the response always holds a GuildMessage object even when only error is
        /// set.
        /// </summary>
        [ProtoMember(2)]
        public GuildMessage msg = new GuildMessage();
    }

    [ProtoContract]
    public class GuildMessageListReq : ProtoBody
    {

    }

    [ProtoContract]
    public class GuildMessageListRsp : ProtoBody
    {
        [ProtoMember(1)]
        public List<GuildMessage> messages = new List<GuildMessage>();
    }

    [ProtoContract]
    public class GuildQuitNtf : ProtoBody
    {
        [ProtoMember(1)]
        public GuildQuitReason reason;
    }

    #endregion

    #region 布告牌信息

    /// <summary>
    /// Shared by GuildPostListRsp and GuildPostNtf, so both carry the same content and time shape.
    /// </summary>
    [ProtoContract]
    public class GuildPost
    {
        [ProtoMember(1)]
        public string content;

        [ProtoMember(2)]
        public DateTime t = DateTime.MinValue;
    }

    [ProtoContract]
    public class GuildPostListReq : ProtoBody
    {

    }

    [ProtoContract]
    public class GuildPostListRsp : ProtoBody
    {
        [ProtoMember(1)]
        public List<GuildPost> posts = new List<GuildPost>();
    }

    [ProtoContract]
    public class GuildPostNtf : ProtoBody
    {
        [ProtoMember(1)]
        public GuildPost post = new GuildPost();
    }

    #endregion

    #region 捐赠

    [ProtoContract]
    public class GuildDonateReq : ProtoBody
    {
        [ProtoMember(1)]
        public Int32 type;
    }

    [ProtoContract]
    public class GuildDonateRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID error;
    }

    #endregion

    #region 祈福

    [ProtoContract]
    public class GuildPrayReq : ProtoBody
    {

    }

    [ProtoContract]
    public class GuildPrayRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID error;

        /// <summary>
        /// Stays at MinValue unless the sender sets an end time.
        /// </summary>
        [ProtoMember(2)]
        public DateTime tEnd = DateTime.MinValue;
    }

    #endregion

    #region 红包系统

    [ProtoContract]
    public class RedEnvelope
    {
        /// <summary>
        /// A string id, the same type GuildDrawRedEnvelopeReq.id uses to name an envelope.
        /// </summary>
        [ProtoMember(1)]
        public string id;

        [ProtoMember(2)]
        public Int32 type;

        [ProtoMember(3)]
        public UInt64 roleId;

        [ProtoMember(4)]
        public string name;

        [ProtoMember(5)]
        public Int32 diamond;

        [ProtoMember(6)]
        public Int32 count;

        /// <summary>
        /// Sits beside the diamond and count totals; the contract does not tie the remaining values
        /// to the totals, so any limit between them is kept by the code that fills them.
        /// </summary>
        [ProtoMember(7)]
        public Int32 diamondRemain;

        [ProtoMember(8)]
        public Int32 countRemain;

        [ProtoMember(9)]
        public DateTime tSend = DateTime.MinValue;

        [ProtoMember(10)]
        public DateTime tEnd = DateTime.MinValue;

        /// <summary>
        /// Holds UInt64 values of the same type as roleId; the list itself enforces no uniqueness.
        /// </summary>
        [ProtoMember(11)]
        public List<UInt64> roles = new List<UInt64>();
    }

    [ProtoContract]
    public class GuildSendRedEnvelopeReq : ProtoBody
    {
        [ProtoMember(1)]
        public Int32 type;

        [ProtoMember(2)]
        public Int32 diamond;

        [ProtoMember(3)]
        public Int32 count;
    }

    [ProtoContract]
    public class GuildSendRedEnvelopeRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID error;
    }

    [ProtoContract]
    public class GuildRedEnvelopeListReq : ProtoBody
    { }

    [ProtoContract]
    public class GuildRedEnvelopeListRsp : ProtoBody
    {
        /// <summary>
        /// RedEnvelope is a dictionary key here, and since the class does not override Equals or
        /// GetHashCode, keys compare by reference; a lookup with a newly built RedEnvelope finds
        /// nothing, so iterate the pairs instead.
        /// </summary>
        [ProtoMember(1)]
        public Dictionary<RedEnvelope, bool> envelope = new Dictionary<RedEnvelope, bool>();  // 红包，领取美领取

    }

    [ProtoContract]
    public class GuildDrawRedEnvelopeReq : ProtoBody
    {
        [ProtoMember(1)]
        public string id;
    }

    [ProtoContract]
    public class GuildDrawRedEnvelopeRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID error;

        [ProtoMember(2)]
        public Int32 diamond;
    }

    [ProtoContract]
    public class RedEnvelopeRecord
    {
        [ProtoMember(1)]
        public string drawName;

        [ProtoMember(2)]
        public string sendName;

        [ProtoMember(3)]
        public Int32 diamond;

        /// <summary>
        /// Has no initializer unlike the other DateTime fields, but default(DateTime) is
        /// DateTime.MinValue, so an unset time reads the same.
        /// </summary>
        [ProtoMember(4)]
        public DateTime t;
    }

    [ProtoContract]
    public class GuildRedEnvelopeRecordReq : ProtoBody
    { }

    [ProtoContract]
    public class GuildRedEnvelopeRecordRsp : ProtoBody
    {
        [ProtoMember(1)]
        public List<RedEnvelopeRecord> records = new List<RedEnvelopeRecord>();
    }

    [ProtoContract]
    public class GuildRedEnvelopeNtf : ProtoBody
    {
        [ProtoMember(1)]
        public Int32 diamond;

        [ProtoMember(2)]
        public Int32 count;

        [ProtoMember(3)]
        public Int32 minCount;
    }

    #endregion

    #region guild build

    [ProtoContract]
    public class GuildDrawMemberRewardReq : ProtoBody
    {

    }

    [ProtoContract]
    public class GuildDrawMemberRewardRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID error;
    }

    #region building record

    [ProtoContract]
    public class GuildBuildingListReq : ProtoBody
    { }

    [ProtoContract]
    public class GuildBuildingListRsp : ProtoBody
    {
        /// <summary>
        /// A list form of BuildingInfo; unlike GuildBuildings it has no key, so duplicate types are
        /// not prevented.
        /// </summary>
        [ProtoMember(1)]
        public List<BuildingInfo> buildings = new List<BuildingInfo>();
    }

    [ProtoContract]
    public class GuildDonateStoneReq : ProtoBody
    {
        [ProtoMember(1)]
        public BuildingType type;

        [ProtoMember(2)]
        public Int32 stone;
    }

    [ProtoContract]
    public class GuildDonateStoneRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID error;
    }

    [ProtoContract]
    public class GuildBuildingRecordReq : ProtoBody
    {
        [ProtoMember(1)]
        public BuildingType type;
    }

    [ProtoContract]
    public class GuildBuildingRecordRsp : ProtoBody
    {
        [ProtoMember(1)]
        public List<BuildingRecord> records = new List<BuildingRecord>();
    }

    [ProtoContract]
    public class BuildingLevelupRewardListReq : ProtoBody
    { }

    [ProtoContract]
    public class BuildingLevelupRewardListRsp : ProtoBody
    {
        /// <summary>
        /// Reuses BuildingLevelupRecord, the type stored in GuildBuildings.levelupRecords;
        /// BuildingLevelupDrawRewardReq sends the same type and level pair of fields.
        /// </summary>
        [ProtoMember(1)]
        public List<BuildingLevelupRecord> rewards = new List<BuildingLevelupRecord>();
    }

    [ProtoContract]
    public class BuildingLevelupDrawRewardReq : ProtoBody
    {
        [ProtoMember(1)]
        public BuildingType type;

        [ProtoMember(2)]
        public Int32 level;
    }

    [ProtoContract]
    public class BuildingLevelupDrawRewardRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID error;
    }

    #endregion

    #endregion

    #region donate leaderboard

    [ProtoContract]
    public class PrayRecord
    {
        [ProtoMember(1)]
        public UInt64 roleId;

        [ProtoMember(2)]
        public string name;

        [ProtoMember(3)]
        public Int32 count;
    }

    [ProtoContract]
    public class DonateLeaderboardReq : ProtoBody
    {
    }

    [ProtoContract]
    public class DonateLeaderboardRsp : ProtoBody
    {
        /// <summary>
        /// Reuses PrayRecord as the entry type, so each leaderboard entry is a roleId, name and
        /// count.
        /// </summary>
        [ProtoMember(1)]
        public List<PrayRecord> records = new List<PrayRecord>();
    }
    #endregion

    #region 公会远征

    /// <summary>
    /// 获取公会远征自己当前关的数据
    /// </summary>
    [ProtoContract]
    public class GuildMapListReq : ProtoBody
    {
    }
    [ProtoContract]
    public class GuildMapListRsp : ProtoBody
    {
        /// <summary>
        /// All expedition responses put their ErrorID at tag 1 under the name ErrCode.
        /// </summary>
        [ProtoMember(1)]
        public ErrorID ErrCode;
        /// <summary>
        /// Keyed by int; a Dictionary cannot hold two entries with the same key, so each key maps
        /// to one GuildMap.
        /// </summary>
        [ProtoMember(2)]
        public Dictionary<int, GuildMap> MapDatas = new Dictionary<int, GuildMap>();
        [ProtoMember(3)]
        public int RemainPassLevelCount;
        [ProtoMember(4)]
        public ERewardState HasDrawDaysRankReward;
        [ProtoMember(5)]
        public int RemainBuyPassLevelCount;
    }

    /// <summary>
    /// 获取关卡数据
    /// </summary>
    [ProtoContract]
    public class GuildGetLevelReq : ProtoBody
    {
        [ProtoMember(1)]
        public int LevelId;
    }
    [ProtoContract]
    public class GuildGetLevelRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID ErrCode;
        /// <summary>
        /// Uses an enum named State; like every enum field here it starts at the enum's zero value
        /// until set.
        /// </summary>
        [ProtoMember(2)]
        public State LevelState;
        [ProtoMember(3)]
        public int BestScore;
        [ProtoMember(4)]
        public int AccScore;
        [ProtoMember(5)]
        public bool EnablePassLevelQuickly;
    }
    /// <summary>
    /// 获取当前关卡的排行榜
    /// </summary>
    [ProtoContract]
    public class GuildLevelRankReq : ProtoBody
    {
        [ProtoMember(1)]
        public int LevelId;
    }
    [ProtoContract]
    public class GuildLevelRankRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID ErrCode;
        [ProtoMember(2)]
        public List<GuildLevelPlayer> RankInfos = new List<GuildLevelPlayer>();
        /// <summary>
        /// Written as a GuildInfo message with its own fields under include tag 101. Pre-created,
        /// so when the sender fills nothing the reader gets an object with id 0 and PassLevelTime
        /// at MinValue.
        /// </summary>
        [ProtoMember(3)]
        public FirstPassLevelGuild FirstPassGuild = new FirstPassLevelGuild();
        /// <summary>
        /// Pre-created, so SelfInfo is never null on a deserialized response.
        /// </summary>
        [ProtoMember(4)]
        public GuildLevelPlayer SelfInfo = new GuildLevelPlayer();
    }

    /// <summary>
    /// 领取每日公会远征排行榜奖励
    /// </summary>
    [ProtoContract]
    public class GuildGetDaysRankRewardReq : ProtoBody
    { }
    [ProtoContract]
    public class GuildGetDaysRankRewardRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID ErrCode;
    }

    /// <summary>
    /// 获取公会远征积分排行榜
    /// </summary>
    [ProtoContract]
    public class GuildDaysScoreRankReq : ProtoBody
    {
    }
    [ProtoContract]
    public class GuildDaysScoreRankRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID ErrCode;
        /// <summary>
        /// Yesterday and today rankings are separate lists with their own tags, so either can be
        /// empty while the other is filled.
        /// </summary>
        [ProtoMember(2)]
        public List<ScorePlayer> YesterdayRanks = new List<ScorePlayer>();
        [ProtoMember(3)]
        public List<ScorePlayer> TodayRanks = new List<ScorePlayer>();
        [ProtoMember(4)]
        public int CurAccScore;
        [ProtoMember(5)]
        public int TotalScore;
        /// <summary>
        /// Pre-created like the other nested messages, so an absent SelfInfo reads as a ScorePlayer
        /// with Rank 0, Score 0 and a null RoleName.
        /// </summary>
        [ProtoMember(6)]
        public ScorePlayer SelfInfo = new ScorePlayer();
        [ProtoMember(7)]
        public int YestodayAccScore;
    }

    /// <summary>
    /// Uses auto-properties rather than fields; protobuf-net serializes a ProtoMember property the
    /// same way as a field, so the tags alone define the layout.
    /// </summary>
    [ProtoContract]
    public class ScorePlayer
    {
        [ProtoMember(1)]
        public string RoleName { get; set; }
        [ProtoMember(2)]
        public int Rank { get; set; }
        [ProtoMember(3)]
        public int Score { get; set; }
        [ProtoMember(4)]
        public DaysRankStar RankStar { get; set; }
        [ProtoMember(5)]
        public UInt64 RoleId { get; set; }
    }

    /// <summary>
    /// 公会对象
    /// </summary>
    [ProtoContract]
    public class FirstPassLevelGuild : GuildInfo
    {
        /// <summary>
        /// President is a property and PassLevelTime a field; both are numbered from 1 inside the
        /// nested block under GuildInfo's include tag 101, so they do not clash with id, name and
        /// emblem.
        /// </summary>
        [ProtoMember(1)]
        public string President { get; set; }
        /// <summary>
        /// No initializer, so it defaults to DateTime.MinValue, the same unset value other DateTime
        /// fields use.
        /// </summary>
        [ProtoMember(2)]
        public DateTime PassLevelTime;
    }

    #region 公会远征，奖励信息

    /// <summary>
    /// 获取奖励信息
    /// </summary>
    [ProtoContract]
    public class GuildGetLevelRewardInfoReq : ProtoBody
    {
        [ProtoMember(1)]
        public GuildMapRewardType RewardType;
    }
    [ProtoContract]
    public class GuildGetLevelRewardInfoRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID ErrCode;
        [ProtoMember(2)]
        public List<GuildMapReward> Rewards = new List<GuildMapReward>();
        /// <summary>
        /// Repeats the RewardType from the request under tag 3, so a response can be matched to the
        /// kind of reward it lists.
        /// </summary>
        [ProtoMember(3)]
        public GuildMapRewardType RewardType;
    }
    #endregion

    #region 领取奖励
    /// <summary>
    /// 领取奖励
    /// </summary>
    [ProtoContract]
    public class GuildDrawLevelRewardReq : ProtoBody
    {
        [ProtoMember(1)]
        public GuildMapRewardType RewardType;
    }
    [ProtoContract]
    public class GuildDrawLevelRewardRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID ErrCode;
        /// <summary>
        /// Repeats the requested RewardType, so the receiver knows which reward kind the error
        /// result applies to.
        /// </summary>
        [ProtoMember(2)]
        public GuildMapRewardType RewardType;
    }

    #endregion

    #endregion
}
