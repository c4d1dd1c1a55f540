/*
 * Declares protobuf-net messages for the competition: listing and exchanging shop goods, entering
 * a match, buying more match attempts and ending a match with scores, rewards and friend ranks.
 * PKGoods is a plain contract nested in CompetitionMallListRsp rather than a ProtoBody; every
 * other class here derives from ProtoBody.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    // 比赛商店的商品
    [ProtoContract]
    public class PKGoods
    {
        [ProtoMember(1)] public int Id;
        [ProtoMember(2)] public int ItemId;
        [ProtoMember(3)] public int AssItemId;
        [ProtoMember(4)] public int Price;
    }

    [ProtoContract]
    public class CompetitionMallListReq : ProtoBody
    {
    }

    [ProtoContract]
    public class CompetitionMallListRsp : ProtoBody
    {
        /// <summary>
        /// The list starts empty, so a response with no goods decodes to an empty list rather than
        /// null.
        /// </summary>
        [ProtoMember(1)] public List<PKGoods> mallGoods = new List<PKGoods>();
    }

    [ProtoContract]
    public class CompetitionExchangeReq : ProtoBody
    {
        /// <summary>
        /// A dictionary holds one value per key, so the same int key cannot appear twice in one
        /// request; protobuf-net sends it as repeated key/value entries.
        /// </summary>
        [ProtoMember(1)] public Dictionary<int, int> goods = new Dictionary<int, int>();
        [ProtoMember(2)] public ESettlementType SettlementType;
    }

    [ProtoContract]
    public class CompetitionExchangeRsp : ProtoBody
    {
        [ProtoMember(1)] public Error.ErrorID error;
    }

    // 比赛
    [ProtoContract]
    public class EnterPkReq : ProtoBody
    {
    }

    [ProtoContract]
    public class EnterPkRsp : ProtoBody
    {
        [ProtoMember(1)] public string theme;
        [ProtoMember(2)] public string themeDesc;
        /// <summary>
        /// protobuf-net has no plain protobuf scalar for DateTime and writes its own encoding, so
        /// both ends need matching protobuf-net handling of these two fields.
        /// </summary>
        [ProtoMember(3)] public DateTime seasonBegin;
        [ProtoMember(4)] public DateTime seasonEnd;
        [ProtoMember(5)] public int title;
        [ProtoMember(6)] public int grade;
        [ProtoMember(7)] public int rank;
        [ProtoMember(8)] public int percent;
        [ProtoMember(9)] public int itemPercent;
        [ProtoMember(10)] public int combo;
        [ProtoMember(11)] public int pkTimes;
        [ProtoMember(12)] public int pkMaxTimes;
        [ProtoMember(13)] public int buyTimes;
        [ProtoMember(14)] public int buyMaxTimes;
        [ProtoMember(15)] public int buyPrice;
        [ProtoMember(16)] public List<int> equips = new List<int>();
    }

    [ProtoContract]
    public class BuyPkTimesReq : ProtoBody
    {
    }

    [ProtoContract]
    public class BuyPkTimesRsp : ProtoBody
    {
        [ProtoMember(1)] public Error.ErrorID error;
    }

    [ProtoContract]
    public class EndPkReq : ProtoBody
    {
    }

    [ProtoContract]
    public class EndPkRsp : ProtoBody
    {
        [ProtoMember(1)] public int selfScore;
        [ProtoMember(2)] public int score;
        [ProtoMember(3)] public int title;
        [ProtoMember(4)] public int grade;
        [ProtoMember(5)] public int rank;
        [ProtoMember(6)] public int percent;
        /// <summary>
        /// rewards and friends start empty; FriendRankInfo is the contract declared with the level
        /// messages.
        /// </summary>
        [ProtoMember(7)] public List<RewardItem> rewards = new List<RewardItem>();
        [ProtoMember(8)] public List<FriendRankInfo> friends = new List<FriendRankInfo>();
    }
}
