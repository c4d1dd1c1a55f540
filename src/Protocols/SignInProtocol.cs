/*
 * Declares the protobuf-net messages for the sign-in reward list, the daily share reward and
 * redeem-code claims, plus the SignInRewardData entries that the list carries. Requests with no
 * members serialize to empty bodies, so the message type alone identifies them. Responses pair an
 * Error.ErrorID with their data.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SignInRewardData
    {
        /// <summary>
        /// ProtoMember numbers, not declaration order, identify each field on the wire, so
        /// renumbering or reusing one breaks messages from a peer built with the old numbers.
        /// </summary>
        [ProtoMember(1)]
        public int Id;

        [ProtoMember(2)]
        public RewardType Type;

        [ProtoMember(3)]
        public int Value;

        [ProtoMember(4)]
        public int Count;

        [ProtoMember(5)]
        public ESignInRewardState State;
    }

    [ProtoContract]
    public class GetSignInRewardInfoReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GetSignInRewardInfoRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errCode;

        /// <summary>
        /// The initializer keeps this non-null, so a reply with no entries reads as an empty
        /// dictionary.
        /// </summary>
        [ProtoMember(2)]
        public Dictionary<int, SignInRewardData> SignInRewardDatas = new Dictionary<int, SignInRewardData>();
    }

    [ProtoContract]
    public class SignInBoxUnlockNtf : ProtoBody
    {
    }

    // 分享
    [ProtoContract]
    public class GetShareRewardInfoReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GetShareRewardInfoRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errorcode;

        [ProtoMember(2)]
        public bool bDraw;

        [ProtoMember(3)]
        public RewardItem reward;
    }

    [ProtoContract]
    public class GetTodayShareRewardReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GetTodayShareRewardRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errorcode;
    }

    [ProtoContract]
    public class RecordShareRewardTimesReq : ProtoBody
    {
    }

    // 兑换码
    [ProtoContract]
    public class RedeemCodeDrawReq : ProtoBody
    {
        [ProtoMember(1)]
        public string code;
    }

    [ProtoContract]
    public class RedeemCodeDrawRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID error;
    }
}
