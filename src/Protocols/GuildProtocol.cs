/*
 * Declares protobuf-net messages for guild tasks, guild levels, a chapter exchange and the guild
 * malls. The task list and the Tao and Jean mall lists come back as Ntf bodies, not Rsp, and each
 * message here that reports a result puts its Error.ErrorID at tag 1. GuildPassLevelRsp describes
 * one run, while GuildPassLevelQuicklyRsp lists several.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    // 公会任务
    [ProtoContract]
    public class GuildGetTaskListReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GuildGetTaskListNtf : ProtoBody
    {
        /// <summary>
        /// This Ntf carries an ErrCode like the responses, so a failed fetch can arrive with an
        /// empty taskList.
        /// </summary>
        [ProtoMember(1)]
        public Error.ErrorID ErrCode;

        [ProtoMember(2)]
        public List<QuestInfo> taskList = new List<QuestInfo>();
    }

    [ProtoContract]
    public class GuildPayUpdateTaskListReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GuildPayUpdateTaskListRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID ErrCode;
    }

    [ProtoContract]
    public class GuildSubmitTaskReq : ProtoBody
    {
        [ProtoMember(1)]
        public int TaskId;
    }

    [ProtoContract]
    public class GuildSubmitTaskRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID ErrCode;
    }

    // 公会关卡
    [ProtoContract]
    public class GuildPassLevelReq : ProtoBody
    {
        [ProtoMember(1)]
        public int LevelId;

        /// <summary>
        /// CurEquips is a list of ints, empty by default, sent with the level id.
        /// </summary>
        [ProtoMember(2)]
        public List<int> CurEquips = new List<int>();
    }

    [ProtoContract]
    public class GuildPassLevelRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID ErrCode;

        /// <summary>
        /// Scores holds one int per EItemNomarlStyle key, alongside one Grade and a reward list.
        /// </summary>
        [ProtoMember(2)]
        public Dictionary<EItemNomarlStyle, int> Scores = new Dictionary<EItemNomarlStyle, int>();

        [ProtoMember(3)]
        public ScoreGrade Grade;

        [ProtoMember(4)]
        public List<RewardItem> Rewards = new List<RewardItem>();

        [ProtoMember(5)]
        public int RewardToken;

        [ProtoMember(6)]
        public int RewardStone;

        /// <summary>
        /// RewardToken, RewardStone and AccScore are separate ints; 0 and an omitted field decode
        /// alike.
        /// </summary>
        [ProtoMember(7)]
        public int AccScore;
    }

    /// <summary>
    /// Plays the level once for each play left today, in the role's best outfit on it (else in what she wears).
    /// </summary>
    [ProtoContract]
    public class GuildPassLevelQuicklyReq : ProtoBody
    {
        [ProtoMember(1)]
        public int LevelId;
    }

    /// <summary>
    /// One entry a run (Id: the run, from 1) with what it gave.
    /// </summary>
    [ProtoContract]
    public class GuildPassLevelQuicklyRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID ErrCode;

        [ProtoMember(2)]
        public int LevelId;

        /// <summary>
        /// Runs starts empty, so a response with no runs decodes to an empty list; LevelId at tag 2
        /// names the level.
        /// </summary>
        [ProtoMember(3)]
        public List<GuildMapReward> Runs = new List<GuildMapReward>();
    }

    [ProtoContract]
    public class GuildBuyPassLevelCountReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GuildBuyPassLevelCountRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID ErrCode;

        [ProtoMember(2)]
        public int RemainPassLevelCount;

        /// <summary>
        /// Both remaining counts are plain ints; the contract sets no bound on them.
        /// </summary>
        [ProtoMember(3)]
        public int RemainBuyPassLevelCount;
    }

    /// <summary>
    /// An item of a chapter's exchange (SociatyChapterExchangeDB row ExchangeId) for sun, moon and star stones.
    /// </summary>
    [ProtoContract]
    public class GuideLevelExchangeReq : ProtoBody
    {
        [ProtoMember(1)]
        public int ExchangeId;

        [ProtoMember(2)]
        public int ItemId;
    }

    [ProtoContract]
    public class GuideLevelExchangeRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID ErrCode;

        /// <summary>
        /// ItemId is sent back beside the error, under the same field name the request uses.
        /// </summary>
        [ProtoMember(2)]
        public int ItemId;
    }

    // 公会商城
    [ProtoContract]
    public class GuildGetLevelMallListReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GuildGetLevelMallListRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class GuildTaoMallListReq : ProtoBody
    {
    }

    [ProtoContract]
    public class UpdateTaoMallListReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GuildTaoMallListNtf : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID ErrCode;

        /// <summary>
        /// NextRefreshTime is a string, not a DateTime, so its format is whatever the sender
        /// writes.
        /// </summary>
        [ProtoMember(2)]
        public string NextRefreshTime;

        [ProtoMember(3)]
        public int MaxFreeRefreshTimes;

        /// <summary>
        /// Nothing in the contract keeps UsedRefreshTimes at or below MaxFreeRefreshTimes.
        /// </summary>
        [ProtoMember(4)]
        public int UsedRefreshTimes;

        [ProtoMember(5)]
        public List<GuildTaoMallGoods> Goods = new List<GuildTaoMallGoods>();
    }

    [ProtoContract]
    public class GuildTaoMallExchangeReq : ProtoBody
    {
        [ProtoMember(1)]
        public int GoodsId;
    }

    [ProtoContract]
    public class GuildTaoMallExchangeRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID ErrCode;

        /// <summary>
        /// GoodsId is carried back beside the error, as PaperSuitId is in the Jean mall exchange.
        /// </summary>
        [ProtoMember(2)]
        public int GoodsId;
    }

    [ProtoContract]
    public class GuildJeanMallListReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GuildJeanMallListNtf : ProtoBody
    {
        /// <summary>
        /// Unlike the Tao mall list this Ntf has no error code or refresh data, only goods.
        /// </summary>
        [ProtoMember(1)]
        public List<GuildJeanMallGoods> Goods = new List<GuildJeanMallGoods>();
    }

    [ProtoContract]
    public class GuildJeanMallExchangeReq : ProtoBody
    {
        [ProtoMember(1)]
        public int PaperSuitId;
    }

    [ProtoContract]
    public class GuildJeanMallExchangeRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID ErrCode;

        [ProtoMember(2)]
        public int PaperSuitId;
    }
}
