/*
 * protobuf-net contracts for the activity messages exchanged with the server: mostly request and
 * response pairs tied to an activity id, plus notifications (Ntf) that the server pushes. Each
 * ProtoMember number is the field's wire tag, so it must match the server's definition and must
 * not be renumbered or reused. Most responses carry an error code, but its type varies: some use
 * Error.ErrorID and others uint or int, so a handler has to compare it in that message's own type.
 * Requests deriving from ActivityReq take their shared fields from that base.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    // 活动列表中的一项
    [ProtoContract]
    public class ActivityBriefInfo
    {
        /// <summary>
        /// Each entry in ActivityListRsp is one of these; the four flags are plain booleans the
        /// server sets for each activity.
        /// </summary>
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public bool needPrompt;
        [ProtoMember(3)] public bool bActTypeFirst;
        [ProtoMember(4)] public bool bActivityClickBtn;
        [ProtoMember(5)] public bool bLevelAwardClickBnt;
    }

    /// <summary>
    /// Carries no fields; the message type alone is the request.
    /// </summary>
    [ProtoContract]
    public class ActivityListReq : ProtoBody
    {
    }

    [ProtoContract]
    public class ActivityListRsp : ProtoBody
    {
        /// <summary>
        /// Because of the initializer, a response with no activities reads back as an empty list,
        /// not null: protobuf-net writes nothing for an empty list and runs the constructor when
        /// reading.
        /// </summary>
        [ProtoMember(1)] public List<ActivityBriefInfo> activities = new List<ActivityBriefInfo>();
    }

    [ProtoContract]
    public class ActivityClickBtnReq : ProtoBody
    {
        [ProtoMember(1)] public int activityid;
    }

    [ProtoContract]
    public class ActivityClickBtnRsp : ProtoBody
    {
        /// <summary>
        /// A bare uint here, not Error.ErrorID as in ActivityAccConsumeGiftRsp, so it is compared
        /// as a number.
        /// </summary>
        [ProtoMember(1)] public uint errorcode;
    }

    /// <summary>
    /// Declares no members of its own, so everything it sends comes from ActivityReq.
    /// </summary>
    [ProtoContract]
    public class ActivityClickTreasureBoxDiscountReq : ActivityReq
    {
    }

    [ProtoContract]
    public class ActivityAccConsumeGiftRsp : ProtoBody
    {
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public Error.ErrorID ErrorCode;
    }

    // 随机礼包
    [ProtoContract]
    public class ActivityRandomGiftBagInfoRsp : ProtoBody
    {
        [ProtoMember(1)] public int activityid;
        [ProtoMember(2)] public uint errorcode;
        [ProtoMember(3)] public bool bDiscount;
    }

    [ProtoContract]
    public class ActivityBuyRandomGiftBagReq : ProtoBody
    {
        [ProtoMember(1)] public int activityid;
        [ProtoMember(2)] public int count;
    }

    [ProtoContract]
    public class ActivityBuyRandomGiftBagRsp : ProtoBody
    {
        [ProtoMember(1)] public int activityid;
        [ProtoMember(2)] public uint errorcode;
    }

    // 全服活动: 各达成档的目标与当前数量
    [ProtoContract]
    public class FullReachStateInfo
    {
        [ProtoMember(1)] public EFSReachType reachType;
        [ProtoMember(2)] public int targetCount;
        [ProtoMember(3)] public int currentCount;
    }

    [ProtoContract]
    public class ActivityFullServerInfoRsp : ProtoBody
    {
        [ProtoMember(1)] public int activityid;
        /// <summary>
        /// Only the reach types are listed here; their target and current counts come in the
        /// entries of ActivityFullServerReachInfoRsp.
        /// </summary>
        [ProtoMember(2)] public List<EFSReachType> setReachTypes = new List<EFSReachType>();
    }

    [ProtoContract]
    public class ActivityFullServerReachInfoReq : ProtoBody
    {
        [ProtoMember(1)] public int activityid;
    }

    [ProtoContract]
    public class ActivityFullServerReachInfoRsp : ProtoBody
    {
        [ProtoMember(1)] public int activityid;
        [ProtoMember(2)] public List<FullReachStateInfo> lstInfos = new List<FullReachStateInfo>();
    }

    [ProtoContract]
    public class ActivityFullServerAwardCanDrawNtf : ProtoBody
    {
        [ProtoMember(1)] public int activityid;
        [ProtoMember(2)] public EFSReachType reachType;
        [ProtoMember(3)] public int targetCount;
    }

    [ProtoContract]
    public class ActivityDrawFullServerAwardReq : ProtoBody
    {
        [ProtoMember(1)] public int activityid;
        /// <summary>
        /// Sent as a plain int, although the other full-server messages use EFSReachType, so a
        /// caller casts the enum value when filling it in.
        /// </summary>
        [ProtoMember(2)] public int reachType;
    }

    [ProtoContract]
    public class ActivityDrawFullServerAwardRsp : ProtoBody
    {
        [ProtoMember(1)] public int activityid;
        [ProtoMember(2)] public Error.ErrorID errorcode;
    }

    // 套装兑换
    [ProtoContract]
    public class ActivitySuitExchange
    {
        [ProtoMember(1)] public int ItemId;
        [ProtoMember(2)] public int ExchangeCount;
    }

    [ProtoContract]
    public class ActivityLevelFallExchangeInfoRsp : ProtoBody
    {
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public Error.ErrorID ErrCode;
        /// <summary>
        /// protobuf-net writes a dictionary as repeated key/value entries; the initializer leaves
        /// it empty rather than null when the server sends none.
        /// </summary>
        [ProtoMember(3)] public Dictionary<int, List<ActivitySuitExchange>> ExchangeGoods = new Dictionary<int, List<ActivitySuitExchange>>();
    }

    // 选衣活动
    [ProtoContract]
    public class ActivitySelectClothesInfoRsp : ProtoBody
    {
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public Error.ErrorID ErrCode;
        /// <summary>
        /// Initialized so the handler gets an object even when the field is absent from the
        /// message.
        /// </summary>
        [ProtoMember(3)] public SelectClothesInfo SelectClothes = new SelectClothesInfo();
        [ProtoMember(4)] public Dictionary<int, List<ActivitySuitExchange>> ExchangeGoods = new Dictionary<int, List<ActivitySuitExchange>>();
    }

    [ProtoContract]
    public class ActivitySelectClothesRewardRsp : ProtoBody
    {
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public Error.ErrorID Errcode;
        [ProtoMember(3)] public SelectClothesInfo SelectClothes = new SelectClothesInfo();
        [ProtoMember(4)] public Dictionary<int, int> SelectClothesResults = new Dictionary<int, int>();
        [ProtoMember(5)] public List<RewardItem> Rewards = new List<RewardItem>();
    }

    // 月卡
    [ProtoContract]
    public class ActivityMonthCardInfoRsp : ProtoBody
    {
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public Error.ErrorID ErrCode;
        [ProtoMember(3)] public int RemainTimes;
        [ProtoMember(4)] public int AllAmount;
    }

    [ProtoContract]
    public class ActivityMonthCardGiftReq : ActivityReq
    {
    }

    [ProtoContract]
    public class ActivityMonthCardGiftRsp : ProtoBody
    {
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public Error.ErrorID ErrCode;
    }

    // 招财猫
    [ProtoContract]
    public class ActivityPlutusCatInfoReq : ActivityReq
    {
    }

    [ProtoContract]
    public class ActivityPlutusCatInfoRsp : ProtoBody
    {
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public int CurPlutusCatGrade;
    }

    [ProtoContract]
    public class ActivityPlutusCatGiftReq : ActivityReq
    {
        /// <summary>
        /// Adds tag 1 to the fields inherited from ActivityReq, as OpType does in
        /// ActivityRedPacketOpReq.
        /// </summary>
        [ProtoMember(1)] public int CurPlutusCatGrade;
    }

    [ProtoContract]
    public class ActivityPlutusCatGiftRsp : ProtoBody
    {
        [ProtoMember(1)] public int id;
        /// <summary>
        /// A plain int, unlike the Error.ErrorID codes of the neighbouring responses.
        /// </summary>
        [ProtoMember(2)] public int ErrorCode;
        [ProtoMember(3)] public int CurPlutusCatGrade;
        [ProtoMember(4)] public int RewardDiamond;
    }

    [ProtoContract]
    public class ActivityPlutusCatPostListReq : ActivityReq
    {
    }

    [ProtoContract]
    public class ActivityPlutusCatPostListRsp : ProtoBody
    {
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public Error.ErrorID ErrCode;
        [ProtoMember(3)] public List<PlutusCatPost> PostList = new List<PlutusCatPost>();
    }

    // 红包
    [ProtoContract]
    public class RedPacketInfo
    {
        [ProtoMember(1)] public int RedPacketGift;
        [ProtoMember(2)] public bool HasGetRedPacket;
        [ProtoMember(3)] public bool HasOpenRedPacket;
        [ProtoMember(4)] public bool HasDrawDirect;
        [ProtoMember(5)] public bool HasDrawDouble;
        [ProtoMember(6)] public bool CanDrawDouble;
    }

    [ProtoContract]
    public class ActivityRedPacketInfoRsp : ProtoBody
    {
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public Error.ErrorID ErrCode;
        [ProtoMember(3)] public int CurRedPacketDay;
        [ProtoMember(4)] public int MultipleCount;
        [ProtoMember(5)] public int RechargeMoney;
        /// <summary>
        /// Initialized so RedPacket is never null after reading, even if the server leaves the
        /// nested message out.
        /// </summary>
        [ProtoMember(6)] public RedPacketInfo RedPacket = new RedPacketInfo();
    }

    [ProtoContract]
    public class ActivityRedPacketOpReq : ActivityReq
    {
        /// <summary>
        /// The only member this request adds; the rest comes from ActivityReq.
        /// </summary>
        [ProtoMember(1)] public ERedPacketOpType OpType;
    }

    // 每日充值
    [ProtoContract]
    public class DailyPayDetailNtf : ProtoBody
    {
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public int amount;
        [ProtoMember(3)] public int currentDay;
        /// <summary>
        /// protobuf-net encodes TimeSpan in its own BCL wrapper message rather than as a plain
        /// number, so the server must use the same layout.
        /// </summary>
        [ProtoMember(4)] public TimeSpan span;
        /// <summary>
        /// Keyed by int, each value an EDrawState; an empty map reads back as an empty dictionary.
        /// </summary>
        [ProtoMember(5)] public Dictionary<int, EDrawState> states = new Dictionary<int, EDrawState>();
    }

    [ProtoContract]
    public class FacebookInviteDetailNtf : ProtoBody
    {
        [ProtoMember(1)] public int NeedInviteNum;
        /// <summary>
        /// Initialized so Rewards is an empty list when the notice carries none.
        /// </summary>
        [ProtoMember(2)] public List<RewardItem> Rewards = new List<RewardItem>();
    }

    // 成就、收集与签到
    [ProtoContract]
    public class AchievementUpdateNtf : ProtoBody
    {
        [ProtoMember(1)] public List<AchievementInfo> MyAchievementInfo = new List<AchievementInfo>();
    }

    [ProtoContract]
    public class CollectionReachedNtf : ProtoBody
    {
        /// <summary>
        /// A uint, where DrawSignInRewardRsp uses Error.ErrorID.
        /// </summary>
        [ProtoMember(1)] public uint ErrorCode;
        [ProtoMember(2)] public int MapId;
        [ProtoMember(3)] public CollectionType CollectionType;
    }

    [ProtoContract]
    public class DrawSignInRewardReq : ProtoBody
    {
        [ProtoMember(1)] public int Id;
        /// <summary>
        /// false leaves the field off the wire, since protobuf-net skips implicit zero defaults.
        /// </summary>
        [ProtoMember(2)] public bool IsExtraReward;
    }

    [ProtoContract]
    public class DrawSignInRewardRsp : ProtoBody
    {
        [ProtoMember(1)] public Error.ErrorID errCode;
    }

    [ProtoContract]
    public class DisableSystemEffectReq : ProtoBody
    {
        [ProtoMember(1)] public ESystemType SystemType;
    }

    /// <summary>
    /// Has no fields: receiving the type is the whole message, and EvaluateResponse below is
    /// likewise empty.
    /// </summary>
    [ProtoContract]
    public class EvaluateNtf : ProtoBody
    {
    }

    [ProtoContract]
    public class EvaluateResponse : ProtoBody
    {
    }
}
