/*
 * Bodies for the selection contest, the equip score check, and two activities: clothes picking,
 * with its leaderboard, exchange and extra-count purchase, and the item-drop leaderboard. Most
 * contest requests and replies have no fields and travel as the bare 6-byte frame header. Three
 * clothes-picking requests (leaderboard, exchange and buy count) derive from ActivityReq instead
 * of ProtoBody, so any member ActivityReq declares is part of them too. SelectClothesPlayer and
 * LevelFallPlayer are nested rows, not bodies.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    // 评选赛
    [ProtoContract]
    public class GetSelectionNecessaryInfoReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GetSelectionNecessaryInfoRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class GetSelectionAchievementReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GetSelectionAchievementRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class GetSelectionFlowersReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GetSelectionFlowersRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class GetSeasonLeaderboardReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GetSeasonLeaderboardRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class GetThemeLeaderboardReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GetThemeLeaderboardRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class GetThreeRandomPlayerReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GetThreeRandomPlayerRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class GetTopThreeAndSelfRankReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GetTopThreeAndSelfRankRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class GetTenPraiseRewardReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GetTenPraiseRewardRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class GivePraiseReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GivePraiseRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class ReadInvitationReq : ProtoBody
    {
    }

    [ProtoContract]
    public class ReadInvitationRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class SearchPlayerInSelelectionReq : ProtoBody
    {
    }

    [ProtoContract]
    public class SearchPlayerInSelelectionRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class SelectionExchangeGoodsReq : ProtoBody
    {
    }

    [ProtoContract]
    public class SelectionExchangeGoodsRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class SendFlowerReq : ProtoBody
    {
    }

    [ProtoContract]
    public class SendFlowerRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class GetEquipsScoreReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GetEquipsScoreRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID ErrCode;

        /// <summary>
        /// Scores starts as an empty array rather than null, so a locally built reply with no
        /// scores still has Length 0.
        /// </summary>
        [ProtoMember(2)]
        public int[] Scores = new int[0];

        [ProtoMember(3)]
        public ScoreGrade Grade;
    }

    // 选衣活动
    [ProtoContract]
    public class SelectClothesPlayer
    {
        [ProtoMember(1)]
        public string Name;

        [ProtoMember(2)]
        public int RightCount;

        [ProtoMember(3)]
        public int VipGrade;
    }

    /// <summary>
    /// This class has no fields of its own; whatever it sends comes from ActivityReq.
    /// </summary>
    [ProtoContract]
    public class SelectClothesLeaderboardReq : ActivityReq
    {
    }

    [ProtoContract]
    public class SelectClothesLeaderboardRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID ErrCode;

        [ProtoMember(2)]
        public int id;

        [ProtoMember(3)]
        public List<SelectClothesPlayer> RankList = new List<SelectClothesPlayer>();

        /// <summary>
        /// SelfInfo has no initializer, so it decodes as null when the sender omits tag 4.
        /// </summary>
        [ProtoMember(4)]
        public SelectClothesSelfInfo SelfInfo;
    }

    [ProtoContract]
    public class SelectClothesExchangeReq : ActivityReq
    {
        [ProtoMember(1)]
        public int SuitId;

        [ProtoMember(2)]
        public int ItemId;

        /// <summary>
        /// SuitId, ItemId and Count are plain ints. Nothing here rejects a zero or negative Count.
        /// </summary>
        [ProtoMember(3)]
        public int Count;
    }

    [ProtoContract]
    public class SelectClothesExchangeRsp : ProtoBody
    {
        /// <summary>
        /// Only tag 1 matters on the wire. The field's name can change without breaking peers, but
        /// its tag cannot.
        /// </summary>
        [ProtoMember(1)]
        public Error.ErrorID Errcode;
    }

    [ProtoContract]
    public class SelectClothesBuySelectCountReq : ActivityReq
    {
        /// <summary>
        /// BuyCount has no bound here. The reply returns an error code and an int id, not the new
        /// count.
        /// </summary>
        [ProtoMember(1)]
        public int BuyCount;
    }

    [ProtoContract]
    public class SelectClothesBuySelectCountRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID Errcode;

        [ProtoMember(2)]
        public int id;
    }

    // 掉落兑换活动排行
    [ProtoContract]
    public class LevelFallPlayer
    {
        [ProtoMember(1)]
        public string Name;

        [ProtoMember(2)]
        public int ItemCount;

        [ProtoMember(3)]
        public int VipGrade;
    }

    /// <summary>
    /// Unlike SelectClothesLeaderboardReq, this request derives straight from ProtoBody and has no
    /// fields, so it goes out as the bare frame header.
    /// </summary>
    [ProtoContract]
    public class LevelFallLeaderboardReq : ProtoBody
    {
    }

    [ProtoContract]
    public class LevelFallLeaderboardRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID ErrCode;

        [ProtoMember(2)]
        public List<LevelFallPlayer> RankList = new List<LevelFallPlayer>();

        /// <summary>
        /// The self entry is kept apart from RankList and has no initializer, so it can decode as
        /// null.
        /// </summary>
        [ProtoMember(3)]
        public LevelFallSelfInfo SelfInfo;
    }
}
