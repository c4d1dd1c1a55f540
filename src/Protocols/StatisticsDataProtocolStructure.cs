/*
 * Defines the protobuf-net wire contracts for statistics queries, per-role detail lookups,
 * real-time counters and subtitle messages. Most top-level messages derive from ProtoBody, and
 * most replies carry an ErrorID, the request or an identifier (RoleId or Tag), and a collection of
 * result records. ProtoInclude attributes let one base request or record type carry several
 * subtypes on the wire, and the subtype travels under its include number. Each ProtoMember number
 * is the field's identity on the wire, so renumbering or reusing one breaks peers built from the
 * old contract. Collections and nested objects have initializers, so a fresh instance starts with
 * them empty rather than null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ProtoBuf;
using static Protocols.Error;

namespace Protocols
{
    /// <summary>
    /// Include numbers 100 and 101 sit above this class's member numbers 1–6 and must stay clear of
    /// them; a message read as StatisticsDataReq comes back as the matching subtype when that
    /// include field is present.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(100, typeof(StatisticsNotDailyDataReq))]
    [ProtoInclude(101, typeof(StatisticsNotDailyItemDataReq))]
    public class StatisticsDataReq : ProtoBody
    {
        [ProtoMember(1)]
        public ushort gameId;
        [ProtoMember(2)]
        public ushort zoneId;
        /// <summary>
        /// begin starts at DateTime.MinValue and end at DateTime.MaxValue, so a request that never
        /// sets them spans the whole DateTime range.
        /// </summary>
        [ProtoMember(3)]
        public DateTime begin = DateTime.MinValue;
        [ProtoMember(4)]
        public DateTime end = DateTime.MaxValue;
        [ProtoMember(5)]
        public ModuleName moduleName;
        /// <summary>
        /// Starts as an empty list, so a request with no conditions still has a non-null list.
        /// </summary>
        [ProtoMember(6)]
        public List<StatisticsType> conditions = new List<StatisticsType>();
    }

    [ProtoContract]
    public class StatisticsDataRsp : ProtoBody
    {
        /// <summary>
        /// Declared as StatisticsDataReq, so through the ProtoInclude entries it can also hold a
        /// StatisticsNotDailyDataReq or StatisticsNotDailyItemDataReq.
        /// </summary>
        [ProtoMember(1)]
        public StatisticsDataReq req;
        /// <summary>
        /// SortedDictionary enumerates its keys in ascending order: rows added for the 3rd and then
        /// the 1st of a month come back 1st first. Each inner dictionary maps a StatisticsType to
        /// its value as a string.
        /// </summary>
        [ProtoMember(2)]
        public SortedDictionary<DateTime, Dictionary<StatisticsType, string>> results = new SortedDictionary<DateTime, Dictionary<StatisticsType, string>>();
    }

    /// <summary>
    /// Standalone type, not a subtype of StatisticsDataReq: it repeats numbers 1–5 with the same
    /// field types, but its conditions are plain ints.
    /// </summary>
    [ProtoContract]
    public class StatisticsItemDataReq : ProtoBody
    {
        [ProtoMember(1)]
        public ushort gameId;
        [ProtoMember(2)]
        public ushort zoneId;
        [ProtoMember(3)]
        public DateTime begin = DateTime.MinValue;
        [ProtoMember(4)]
        public DateTime end = DateTime.MaxValue;
        [ProtoMember(5)]
        public ModuleName moduleName;
        
        [ProtoMember(6)]
        public List<int> conditions = new List<int>();
    }

    [ProtoContract]
    public class StatisticsItemDataRsp : ProtoBody
    {
        [ProtoMember(1)]
        public StatisticsItemDataReq req;
        /// <summary>
        /// Same layout as StatisticsDataRsp, but the inner keys are the int conditions of
        /// StatisticsItemDataReq.
        /// </summary>
        [ProtoMember(2)]
        public SortedDictionary<DateTime, Dictionary<int, string>> results = new SortedDictionary<DateTime, Dictionary<int, string>>();
    }

    /// <summary>
    /// Adds no fields; only its type, sent under include number 100, sets it apart from a plain
    /// StatisticsDataReq.
    /// </summary>
    [ProtoContract]
    public class StatisticsNotDailyDataReq : StatisticsDataReq
    {

    }

    [ProtoContract]
    public class StatisticsNotDailyDataRsp : ProtoBody
    {
        [ProtoMember(1)]
        public StatisticsNotDailyDataReq req;
        /// <summary>
        /// Outer keys are ints instead of dates, still enumerated in ascending order.
        /// </summary>
        [ProtoMember(2)]
        public SortedDictionary<int, Dictionary<StatisticsType, string>> results = new SortedDictionary<int, Dictionary<StatisticsType, string>>();
    }

    /// <summary>
    /// Sent under include number 101; it inherits the StatisticsType conditions list from
    /// StatisticsDataReq, not the int list of StatisticsItemDataReq.
    /// </summary>
    [ProtoContract]
    public class StatisticsNotDailyItemDataReq : StatisticsDataReq
    {

    }

    [ProtoContract]
    public class StatisticsNotDailyItemDataRsp : ProtoBody
    {
        [ProtoMember(1)]
        public StatisticsNotDailyItemDataReq req;
        /// <summary>
        /// Both levels use int keys; the outer SortedDictionary enumerates in ascending key order.
        /// </summary>
        [ProtoMember(2)]
        public SortedDictionary<int, Dictionary<int, string>> results = new SortedDictionary<int, Dictionary<int, string>>();
    }

    [ProtoContract]
    public class AllStatisticsReq : ProtoBody
    {
        /// <summary>
        /// Statistics数据请求
        /// </summary>
        [ProtoMember(1)]
        public AllStatistics request;

        /// <summary>
        /// 玩家等级筛选条件
        /// </summary>
        [ProtoMember(2)]
        public int level;
    }

    /// <summary>
    /// Not a ProtoBody, so it only travels inside other messages such as StatisticsLogListRsp. key
    /// is a plain string, so any text deserializes, not only the values listed in its comment.
    /// </summary>
    [ProtoContract]
    public class LogInfo
    {
        /// <summary>
        /// 日志关键字，为 Add, Sell, Update, Remove, Other 中的一个
        /// </summary>
        [ProtoMember(1)]
        public string key;

        /// <summary>
        /// 日志内容
        /// </summary>
        [ProtoMember(2)]
        public string content;

        /// <summary>
        /// 时间
        /// </summary>
        [ProtoMember(3)]
        public DateTime time;
    }

    [ProtoContract]
    public class StatisticsLogListReq : ProtoBody
    {
        /// <summary>
        /// 角色ID
        /// </summary>
        [ProtoMember(1)]
        public ulong roleId;

        /// <summary>
        /// 日志时间起始，默认为start of time
        /// </summary>
        [ProtoMember(2)]
        public DateTime begin = DateTime.MinValue;

        /// <summary>
        /// 日志时间结尾，默认为end of time
        /// </summary>
        [ProtoMember(3)]
        public DateTime end = DateTime.MaxValue;
    }

    [ProtoContract]
    public class StatisticsLogListRsp : ProtoBody
    {
        /// <summary>
        /// 日志查询请求请求
        /// </summary>
        [ProtoMember(1)]
        public StatisticsLogListReq req;

        /// <summary>
        /// 日志列表
        /// </summary>
        [ProtoMember(2)]
        public List<LogInfo> logs = new List<LogInfo>();
    }

    /// <summary>
    /// 查询流失人员请求
    /// </summary>
    [ProtoContract]
    public class GetLosePlayerReq:ProtoBody
    {
        /// <summary>
        /// 流失天数
        /// </summary>
        [ProtoMember(1)]
        public int LoseDays;
    }

    /// <summary>
    /// 查询流失人员回复
    /// </summary>
    [ProtoContract]
    public class GetLosePlayerRsp : ProtoBody
    {
        /// <summary>
        /// Carries the reply's error status next to the result dictionary.
        /// </summary>
        [ProtoMember(1)]
        public ErrorID ErrCode;

        /// <summary>
        /// 玩家账号ID-玩家ID 对
        /// </summary>
        [ProtoMember(2)]
        public Dictionary<ulong,int> LoseRoleIds=new Dictionary<ulong,int>();
    }

    /// <summary>
    /// 数据透视数据请求
    /// </summary>
    [ProtoContract]
    [ProtoInclude(101, typeof(GetRoleTokenDetailsReq))]
    [ProtoInclude(102, typeof(GetRoleItemDetailsReq))]
    [ProtoInclude(103, typeof(GetRoleSigninDetailsReq))]
    [ProtoInclude(104, typeof(GetRoleLevelGradeDetailsReq))]
    [ProtoInclude(105, typeof(GetRoleVipGradeDetailsReq))]
    [ProtoInclude(106, typeof(GetRoleLoginDetailsReq))]
    [ProtoInclude(107, typeof(GetMallConsumeDetailsReq))]
    [ProtoInclude(108, typeof(GetScenarioLevelDetailsReq))]
    public class GetRoleDetailsReq : ProtoBody
    {
        /// <summary>
        /// 起始时间
        /// </summary>
        [ProtoMember(1)]
        public DateTime StartTime = DateTime.MinValue;

        /// <summary>
        /// 结束时间
        /// </summary>
        [ProtoMember(2)]
        public DateTime EndTime = DateTime.MaxValue;

        /// <summary>
        /// The subtypes named in the include list inherit StartTime, EndTime and RoleId. Their own
        /// members, such as ItemId at number 1, use a separate number space, and include numbers
        /// 101–108 stay clear of 1–3.
        /// </summary>
        [ProtoMember(3)]
        public ulong RoleId;
    }
    /// <summary>
    /// 数据透视数据请求
    /// </summary>
    [ProtoContract]
    [ProtoInclude(101,  typeof(GetRoleTaskDetailsReq))]
    [ProtoInclude(102,  typeof(GetRoleAchieveDetailsReq))]
    [ProtoInclude(103,  typeof(GetRoleMakeDetailsReq))]
    [ProtoInclude(104,  typeof(GetRoleDyeDetailsReq))]
    public class GetRoleCommonDetailsReq : ProtoBody
    {
        /// <summary>
        /// Unlike GetRoleDetailsReq, this base for task, achievement, make and dye requests has no
        /// time range, only RoleId and Id.
        /// </summary>
        [ProtoMember(1)]
        public ulong RoleId;

        /// <summary>
        /// Passed to every included subtype; what it selects depends on the subtype.
        /// </summary>
        [ProtoMember(2)]
        public int Id;
    }

    /// <summary>
    /// 玩家钻石金币详情记录
    /// </summary>
    [ProtoContract]
    public class TokenDetailsRecord
    {
        /// <summary>
        /// TokenType, OpType and Way are raw ints whose meanings are not defined in this file.
        /// </summary>
        [ProtoMember(1)]
        public int TokenType;
        [ProtoMember(2)]
        public int OpType;
        [ProtoMember(3)]
        public int Way;
        [ProtoMember(4)]
        public int Count;
        [ProtoMember(5)]
        public DateTime Time;

        /// <summary>
        /// 玩家ID提供兼容性
        /// </summary>
        [ProtoMember(6)]
        public ulong RoleId;
    }

    /// <summary>
    /// 玩家钻石，金币获得查询请求
    /// </summary>
    [ProtoContract]
    public class GetRoleTokenDetailsReq: GetRoleDetailsReq
    {

    }
    /// <summary>
    /// 玩家钻石，金币获得查询回复
    /// </summary>
    [ProtoContract]
    public class GetRoleTokenDetailsRsp : ProtoBody
    {
        /// <summary>
        /// RoleId is declared before the list but has number 3 and the list 2; the numbers, not the
        /// declaration order, fix the wire layout. Most of the detail replies below follow the same
        /// 1/2/3 pattern.
        /// </summary>
        [ProtoMember(1)]
        public ErrorID ErrCode;

        /// <summary>
        /// 玩家ID查询用
        /// </summary>
        [ProtoMember(3)]
        public ulong RoleId;

        /// <summary>
        /// 详情列表
        /// </summary>
        [ProtoMember(2)]
        public List<TokenDetailsRecord> TokenDetails=new List<TokenDetailsRecord>();
    }

    /// <summary>
    /// 玩家道具获得详情记录
    /// </summary>
    [ProtoContract]
    public class ItemDetailsRecord
    {
        /// <summary>
        /// One row per item gain, with its own RoleId so rows can be told apart without the reply's
        /// RoleId.
        /// </summary>
        [ProtoMember(1)]
        public ulong RoleId;
        [ProtoMember(2)]
        public int ItemId;
        [ProtoMember(3)]
        public int Count;
        [ProtoMember(4)]
        public int Way;
        [ProtoMember(5)]
        public DateTime Time;
    }
    /// <summary>
    /// 玩家道具获得详情请求
    /// </summary>
    [ProtoContract]
    public class GetRoleItemDetailsReq : GetRoleDetailsReq
    {
        /// <summary>
        /// Number 1 here belongs to the subtype's own field space and does not clash with
        /// StartTime, which is number 1 in GetRoleDetailsReq.
        /// </summary>
        [ProtoMember(1)]
        public int ItemId;
    }
    [ProtoContract]
    public class GetRoleItemDetailsRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID ErrCode;

        /// <summary>
        /// 玩家ID查询用
        /// </summary>
        [ProtoMember(3)]
        public ulong RoleId;

        /// <summary>
        /// Empty by default, so a reply with no matches still carries a non-null list.
        /// </summary>
        [ProtoMember(2)]
        public List<ItemDetailsRecord> ItemDetails=new List<ItemDetailsRecord>();
    }

    /// <summary>
    /// Include numbers 100–102 hold the task, achievement and sign-in records; the subtypes add no
    /// fields of their own.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(100,typeof(TaskDetailsRecord))]
    [ProtoInclude(101, typeof(AchieveDetailsRecord))]
    [ProtoInclude(102, typeof(SigninDetailsRecord))]
    public class CommonDetailsRecord
    {
        [ProtoMember(1)]
        public ulong RoleId;
        [ProtoMember(2)]
        public int Id;
        [ProtoMember(3)]
        public DateTime Time;
    }

    /// <summary>
    /// 任务详情
    /// </summary>
    [ProtoContract]
    public class TaskDetailsRecord : CommonDetailsRecord
    {

    }

    /// <summary>
    /// 任务详情请求
    /// </summary>
    [ProtoContract]
    public class GetRoleTaskDetailsReq : GetRoleCommonDetailsReq
    {

    }
    /// <summary>
    /// 任务详情回复
    /// </summary>
    [ProtoContract]
    public class GetRoleTaskDetailsRsp : ProtoBody
    {
        /// <summary>
        /// Error status for the task-detail query.
        /// </summary>
        [ProtoMember(1)]
        public ErrorID ErrCode;

        /// <summary>
        /// 玩家ID查询用
        /// </summary>
        [ProtoMember(3)]
        public ulong RoleId;

        /// <summary>
        /// Typed as the subtype, so only TaskDetailsRecord instances fit this list.
        /// </summary>
        [ProtoMember(2)]
        public List<TaskDetailsRecord> TaskDetails=new List<TaskDetailsRecord>();
    }

    /// <summary>
    /// 成就详情
    /// </summary>
    [ProtoContract]
    public class AchieveDetailsRecord : CommonDetailsRecord
    {

    }

    /// <summary>
    /// 成就详情请求
    /// </summary>
    [ProtoContract]
    public class GetRoleAchieveDetailsReq : GetRoleCommonDetailsReq
    {

    }
    /// <summary>
    /// 成就详情回复
    /// </summary>
    [ProtoContract]
    public class GetRoleAchieveDetailsRsp : ProtoBody
    {
        /// <summary>
        /// Error status for the achievement-detail query.
        /// </summary>
        [ProtoMember(1)]
        public ErrorID ErrCode;

        /// <summary>
        /// 玩家ID查询用
        /// </summary>
        [ProtoMember(3)]
        public ulong RoleId;

        /// <summary>
        /// Uses the same layout as GetRoleTaskDetailsRsp, with AchieveDetailsRecord items.
        /// </summary>
        [ProtoMember(2)]
        public List<AchieveDetailsRecord> AchieveDetails=new List<AchieveDetailsRecord>();
    }

    /// <summary>
    /// 签到详情
    /// </summary>
    [ProtoContract]
    public class SigninDetailsRecord : CommonDetailsRecord
    {

    }

    /// <summary>
    /// Although its records derive from CommonDetailsRecord, this request derives from
    /// GetRoleDetailsReq (include 103), so it carries a time range and not Id.
    /// </summary>
    [ProtoContract]
    public class GetRoleSigninDetailsReq: GetRoleDetailsReq
    {

    }

    [ProtoContract]
    public class GetRoleSigninDetailsRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID ErrCode;

        /// <summary>
        /// 玩家ID查询用
        /// </summary>
        [ProtoMember(3)]
        public ulong RoleId;

        /// <summary>
        /// Empty list by default; records inherit RoleId, Id and Time from CommonDetailsRecord.
        /// </summary>
        [ProtoMember(2)]
        public List<SigninDetailsRecord> SigninDetails = new List<SigninDetailsRecord>();
    }

    /// <summary>
    /// 玩家等级详情
    /// </summary>
    [ProtoContract]
    [ProtoInclude(100, typeof(LevelGradeDetailRecord))]//等级详情
    [ProtoInclude(101, typeof(VipGradeDetailRecord))]//vip等级详情
    public class GradeChangeDetailRecord
    {
        /// <summary>
        /// Base for level and VIP grade changes, sent under include numbers 100 and 101.
        /// </summary>
        [ProtoMember(1)]
        public int Grade;
        [ProtoMember(2)]
        public int GradeExp;
        [ProtoMember(3)]
        public DateTime Time;
    }

    /// <summary>
    /// Its RoleId at number 1 lives in the subtype's own field space, apart from Grade's number 1
    /// in the base.
    /// </summary>
    [ProtoContract]
    public class LevelGradeDetailRecord: GradeChangeDetailRecord
    {
        [ProtoMember(1)]
        public ulong RoleId; 
    }

    /// <summary>
    /// 玩家等级变化
    /// </summary>
    [ProtoContract]
    public class GetRoleLevelGradeDetailsReq : GetRoleDetailsReq
    {

    }

    [ProtoContract]
    public class GetRoleLevelGradeDetailsRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID ErrCode;

        /// <summary>
        /// 玩家ID查询用
        /// </summary>
        [ProtoMember(3)]
        public ulong RoleId;

        /// <summary>
        /// Each record carries Grade, GradeExp and Time from the base plus its own RoleId.
        /// </summary>
        [ProtoMember(2)]
        public List<LevelGradeDetailRecord> LevelGradeDetails = new List<LevelGradeDetailRecord>();
    }

    /// <summary>
    /// 玩家VIP等级变化
    /// </summary>
    [ProtoContract]
    public class VipGradeDetailRecord : GradeChangeDetailRecord
    {
        /// <summary>
        /// Numbers 1 and 2 here are separate from Grade and GradeExp in the base type.
        /// </summary>
        [ProtoMember(1)]
        public int ChangeExpCount;
        [ProtoMember(2)]
        public int ChangeReason;//0充值，1手动添加,2GM添加

    }

    /// <summary>
    /// 玩家VIP等级变化
    /// </summary>
    [ProtoContract]
    public class GetRoleVipGradeDetailsReq : GetRoleDetailsReq
    {

    }

    [ProtoContract]
    public class GetRoleVipGradeDetailsRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID ErrCode;

        /// <summary>
        /// 玩家ID查询用
        /// </summary>
        [ProtoMember(3)]
        public ulong RoleId;

        /// <summary>
        /// VIP change rows; GradeGifts at number 4 travels beside them in the same reply.
        /// </summary>
        [ProtoMember(2)]
        public List<VipGradeDetailRecord> VipGradeDetails = new List<VipGradeDetailRecord>();

        /// <summary>
        /// Maps an int key to a DateTime, one entry per key; a Dictionary keeps no order.
        /// </summary>
        [ProtoMember(4)]
        public Dictionary<int, DateTime> GradeGifts = new Dictionary<int, DateTime>();
    }

    /// <summary>
    /// 玩家pk详情
    /// </summary>
    [ProtoContract]
    public class CompetitionDetails : StatisticsEndPkNtf
    {
        /// <summary>
        /// Adds Time at number 1 in its own field space, on top of the fields it inherits from
        /// StatisticsEndPkNtf.
        /// </summary>
        [ProtoMember(1)]
        public DateTime Time;
    }

    /// <summary>
    /// Standalone request outside the GetRoleDetailsReq hierarchy, so it has no time range, only
    /// RoleId.
    /// </summary>
    [ProtoContract]
    public class GetRoleCompetitionDetailsReq : ProtoBody
    {
        [ProtoMember(1)]
        public ulong RoleId;
    }

    [ProtoContract]
    public class GetRoleCompetitionDetailsRsp:ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID ErrCode;
        /// <summary>
        /// 玩家ID查询用
        /// </summary>
        [ProtoMember(3)]
        public ulong RoleId;
        /// <summary>
        /// PK detail rows, empty by default.
        /// </summary>
        [ProtoMember(2)]
        public List<CompetitionDetails> PkDetails= new List<CompetitionDetails>();
    }

    [ProtoContract]
    public class GetRealTimeLoginCountReq : ProtoBody
    {
        /// <summary>
        /// The reply has a Tag field of the same type, so the two can be paired by it.
        /// </summary>
        [ProtoMember(1)]
        public ulong Tag;
    }

    [ProtoContract]
    public class GetRealTimeLoginCountRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID ErrCode;
        /// <summary>
        /// Sits beside the error code and the two counters in the reply.
        /// </summary>
        [ProtoMember(2)]
        public ulong Tag;
        /// <summary>
        /// LoginCount and AddCount are both plain ints filled by whoever builds the reply.
        /// </summary>
        [ProtoMember(3)]
        public int LoginCount;
        [ProtoMember(4)]
        public int AddCount;
    }

    [ProtoContract]
    public class GetRealTimeRCInfoReq : ProtoBody
    {
        /// <summary>
        /// Like GetRealTimeLoginCountReq, the request carries only a Tag, which appears again in
        /// the reply.
        /// </summary>
        [ProtoMember(1)]
        public ulong Tag;
    }

    [ProtoContract]
    public class GetRealTimeRCInfoRsp : ProtoBody
    {
        /// <summary>
        /// The five counters below are independent ints; nothing in this type ties them together.
        /// </summary>
        [ProtoMember(1)]
        public ErrorID ErrCode;
        [ProtoMember(2)]
        public ulong Tag;
        [ProtoMember(3)]
        public int AddRechargeUser;
        [ProtoMember(4)]
        public int TotalRechargeCount;
        [ProtoMember(5)]
        public int RechargeCount;
        [ProtoMember(6)]
        public int ConsumeUser;
        [ProtoMember(7)]
        public int ConsumeCount;
        
    }

    /// <summary>
    /// Base for make, dye and activity-exchange records under include numbers 101–103; every
    /// subtype inherits ProductId, Time and RoleId.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(101, typeof(MakeDetail))]
    [ProtoInclude(102, typeof(DyeDetail))]
    [ProtoInclude(103, typeof(ActivityExchangeDetail))]
    public class ManufactureDetail
    {
        [ProtoMember(1)]
        public int ProductId;
        [ProtoMember(2)]
        public DateTime Time;
        [ProtoMember(3)]
        public ulong RoleId;
    }
    
    [ProtoContract]
    public class MakeDetail:ManufactureDetail
    {
        
    }

    [ProtoContract]
    public class GetRoleMakeDetailsReq : GetRoleCommonDetailsReq
    {
        /// <summary>
        /// Adds Tag at number 1 in its own field space, on top of the RoleId and Id inherited from
        /// GetRoleCommonDetailsReq.
        /// </summary>
        [ProtoMember(1)]
        public ulong Tag;
    }

    [ProtoContract]
    public class GetRoleMakeDetailsRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID ErrCode;
        /// <summary>
        /// This reply carries Tag at number 3 where other detail replies carry RoleId.
        /// </summary>
        [ProtoMember(3)]
        public ulong Tag;
        [ProtoMember(2)]
        public List<MakeDetail> makeDetails = new List<MakeDetail>();
    }

    [ProtoContract]
    public class DyeDetail:ManufactureDetail
    {
        /// <summary>
        /// DyeDetail's numbers 1–4 are separate from ManufactureDetail's ProductId, Time and
        /// RoleId, which also use 1–3.
        /// </summary>
        [ProtoMember(1)]
        public ulong Tag;
        [ProtoMember(2)]
        public Int32 RawItemId;
        [ProtoMember(3)]
        public Int32 DyeId;
        [ProtoMember(4)]
        public Int32 DyeCount;
    }

    [ProtoContract]
    public class GetRoleDyeDetailsReq : GetRoleCommonDetailsReq
    {
         /// <summary>
         /// Like GetRoleMakeDetailsReq, this subtype adds Tag at its own number 1.
         /// </summary>
         [ProtoMember(1)]
        public ulong Tag;
    }

    [ProtoContract]
    public class GetRoleDyeDetailsRsp:ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID ErrCode;
        [ProtoMember(3)]
        public ulong Tag;
        [ProtoMember(2)]
        public List<DyeDetail> dyeDetails = new List<DyeDetail>();
    }

    [ProtoContract]
    public class LoginDetail
    {
        /// <summary>
        /// One row per login event, with the gold, diamond and stamina counts stored beside it.
        /// </summary>
        [ProtoMember(1)]
        public ulong RoleId;
         [ProtoMember(2)]
        public Int32 OpType;
        [ProtoMember(3)]
        public DateTime Time;
        [ProtoMember(4)]
        public Int32 GoldCount;
        [ProtoMember(5)]
        public Int32 DiamondCount;
        [ProtoMember(6)]
        public Int32 StaminaCount;
    }

    /// <summary>
    /// Sent under include number 106 of GetRoleDetailsReq and adds no fields.
    /// </summary>
    [ProtoContract]
    public class GetRoleLoginDetailsReq:GetRoleDetailsReq
    {
       
    }

    [ProtoContract]
    public class GetRoleLoginDetailsRsp:ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID ErrCode;
        [ProtoMember(3)]
        public ulong RoleId;
        [ProtoMember(2)]
        public List<LoginDetail> LoginDetails = new List<LoginDetail>();
    }

    [ProtoContract]
    public class ActivityExchangeDetail:ManufactureDetail
    {
         /// <summary>
         /// Extends ManufactureDetail under include number 103; Way takes its values from the
         /// EGetItemWay enum.
         /// </summary>
         [ProtoMember(1)]
        public Int32 ItemCount;
         [ProtoMember(2)]
         public EGetItemWay Way;
    }

    [ProtoContract]
    public class GetRoleActivityExchangeDetailsReq:ProtoBody
    {
         /// <summary>
         /// Standalone request that carries only a RoleId, with no time range and no Id.
         /// </summary>
         [ProtoMember(1)]
        public ulong RoleId;
    }

    [ProtoContract]
    public class GetRoleActivityExchangeDetailsRsp:ProtoBody
    {
         /// <summary>
         /// This reply numbers RoleId 2 and the list 3, the reverse of most detail replies above,
         /// so the numbers must be read per type.
         /// </summary>
         [ProtoMember(1)]
        public ErrorID ErrCode;
         [ProtoMember(2)]
        public ulong RoleId;
        [ProtoMember(3)]
        public List<ActivityExchangeDetail> ExchangeDetails = new List<ActivityExchangeDetail>();
        
    }

    [ProtoContract]
    public class MallItemPurchaseRecord
    {
        /// <summary>
        /// One row per mall purchase, keyed by OrderId, with the item bought and the token type and
        /// amount paid.
        /// </summary>
        [ProtoMember(1)]
        public ulong OrderId;
        [ProtoMember(2)]
        public ulong RoleId;
        [ProtoMember(3)]
        public int ItemId;
        [ProtoMember(4)]
        public int Count;
        [ProtoMember(5)]
        public int TokenType;
        [ProtoMember(6)]
        public int TokenCount;
        [ProtoMember(7)]
        public DateTime Time;
        [ProtoMember(8)]
        public int ItemType;
    }

    [ProtoContract]
    public class GetMallConsumeDetailsReq : GetRoleDetailsReq
    {
        /// <summary>
        /// Sent under include number 107 of GetRoleDetailsReq and adds ItemId at its own number 1.
        /// </summary>
        [ProtoMember(1)]
        public int ItemId;
    }

    [ProtoContract]
    public class GetMallConsumeDetailsRsp:ProtoBody
    {
        /// <summary>
        /// Numbered 1–3 in declaration order, unlike the task and item replies.
        /// </summary>
        [ProtoMember(1)]
        public ErrorID ErrCode;
        [ProtoMember(2)]
        public ulong RoleId;
        [ProtoMember(3)]
        public List<MallItemPurchaseRecord> PurchaseRecords = new List<MallItemPurchaseRecord>();
    }

    /// <summary>
    /// Sent under include number 108 of GetRoleDetailsReq and adds no fields.
    /// </summary>
    [ProtoContract]
    public class GetScenarioLevelDetailsReq : GetRoleDetailsReq
    {
        
    }

    [ProtoContract]
    public class GetScenarioLevelDetailsRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID ErrCode;
        [ProtoMember(2)]
        public ulong RoleId;
        [ProtoMember(3)]
        public List<ScenarioLevelRecord> ScenarioLevelRecords = new List<ScenarioLevelRecord>();
    }

    [ProtoContract]
    public class ScenarioLevelRecord
    {
        /// <summary>
        /// One row per scenario level, with its best score, score grade and time.
        /// </summary>
        [ProtoMember(1)]
        public int LevelId;
        [ProtoMember(2)]
        public string LevelName;
        [ProtoMember(3)]
        public int BestScore;
        [ProtoMember(4)]
        public int ScoreGrade;
        [ProtoMember(5)]
        public DateTime Time;
        [ProtoMember(6)]
        public ulong RoleId;
    }

    [ProtoContract]
    public class StatisticsGmAccountLoginNtf : ProtoBody
    {
        /// <summary>
        /// A notification carrying a role and its Gm level; it has no reply type in this file.
        /// </summary>
        [ProtoMember(1)]
        public ulong RoleId;
        [ProtoMember(2)]
        public Int32 GmLevel;
    }

    [ProtoContract]
    public class SubtitleInfo
    {
        /// <summary>
        /// ScenarioID, PartID and PassageID together locate a subtitle; the last two are UInt16, so
        /// each ranges over 0–65535.
        /// </summary>
        [ProtoMember(1)]
        public Int32 ScenarioID;

        [ProtoMember(2)]
        public UInt16 PartID;

        [ProtoMember(3)]
        public UInt16 PassageID;

        [ProtoMember(4)]
        public string Subtitle;

        [ProtoMember(5)]
        public SubtitleFontSize FontSize;

        [ProtoMember(6)]
        public SubtitleColor Color;

        [ProtoMember(7)]
        public ulong RoleID;
    }

    [ProtoContract]
    public class AddSubtitleReq : ProtoBody
    {
        /// <summary>
        /// Starts as a new SubtitleInfo, so Subtitle is never null on a fresh request.
        /// </summary>
        [ProtoMember(1)]
        public SubtitleInfo Subtitle = new SubtitleInfo();
    }

    [ProtoContract]
    public class AddSubtitleRsp : ProtoBody
    {
        /// <summary>
        /// The reply carries the subtitle back with its error status and the IsFirstSendSubtitle
        /// flag.
        /// </summary>
        [ProtoMember(1)]
        public ErrorID ErrCode;

        [ProtoMember(2)]
        public SubtitleInfo Subtitle = new SubtitleInfo();

        [ProtoMember(3)]
        public bool IsFirstSendSubtitle;
    }

    [ProtoContract]
    public class AppendSubtitleNtf : ProtoBody
    {
        /// <summary>
        /// Carries one subtitle, initialized to a new SubtitleInfo like the request.
        /// </summary>
        [ProtoMember(1)]
        public SubtitleInfo Subtitle = new SubtitleInfo();
    }

    [ProtoContract]
    public class SubtitleFetchReq : ProtoBody
    {
        /// <summary>
        /// Asks by scenario only; the reply returns subtitles grouped under UInt32 keys.
        /// </summary>
        [ProtoMember(1)]
        public Int32 ScenarioID;
    }

    [ProtoContract]
    public class SubtitleFetchRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Int32 ScenarioID;
        /// <summary>
        /// Each key maps to a list of SubtitleInfo; Dictionary enumeration order is not defined, so
        /// callers must not rely on it.
        /// </summary>
        [ProtoMember(2)]
        public Dictionary<UInt32, List<SubtitleInfo> > Subtitles = new Dictionary<UInt32, List<SubtitleInfo>>();
    }

    [ProtoContract]
    public class SendSubtitleInfoNtf : ProtoBody
    {
        /// <summary>
        /// Carries a scenario and a role, with no subtitle content.
        /// </summary>
        [ProtoMember(1)]
        public Int32 ScenarioID;
        [ProtoMember(2)]
        public ulong RoleID;
    }

    [ProtoContract]
    public class QuerySubtitleReq : ProtoBody
    {
        /// <summary>
        /// Addresses subtitles by scenario, part and passage, the same three fields SubtitleInfo
        /// holds.
        /// </summary>
        [ProtoMember(1)]
        public Int32 ScenarioID;
        [ProtoMember(2)]
        public UInt16 PartID;
        [ProtoMember(3)]
        public UInt16 PassageID;
    }

    [ProtoContract]
    public class QuerySubtitleRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID ErrCode;
        /// <summary>
        /// Results are keyed by int, one SubtitleInfo per key.
        /// </summary>
        [ProtoMember(2)]
        public Dictionary<int, SubtitleInfo> SubtitleInfos = new Dictionary<int, SubtitleInfo>();
    }

    [ProtoContract]
    public class DeleteSubtitleReq : ProtoBody
    {
        /// <summary>
        /// Takes a single Int32, unlike QuerySubtitleReq, which addresses subtitles by scenario,
        /// part and passage.
        /// </summary>
        [ProtoMember(1)]
        public Int32 ID;
    }
}
