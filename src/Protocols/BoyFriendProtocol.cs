/*
 * Declares the protobuf-net message bodies for the boyfriend feature: info, unlocks, work and work
 * speed, drawing income, buying gift and dating counts, flowers and dating maps. Each class
 * derives from ProtoBody, and each ProtoMember number is the field's tag on the wire, so changing
 * or reusing a tag breaks decoding with any peer built on the old numbers. Several of these bodies
 * declare no fields and encode as empty messages.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class BoyFriendInfoReq : ProtoBody
    {
    }

    [ProtoContract]
    public class BoyFriendInfoRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class BoyFriendInfoUpdateNtf : ProtoBody
    {
        [ProtoMember(1)] public string version;
        /// <summary>
        /// MyBoyFriend is left null after decoding when the sender omits it.
        /// </summary>
        [ProtoMember(2)] public BoyFriend MyBoyFriend;
    }

    [ProtoContract]
    public class BoyFriendUnlockNtf : ProtoBody
    {
        /// <summary>
        /// An omitted ErrCode decodes as 0, the value every success name in Error.ErrorID shares.
        /// </summary>
        [ProtoMember(1)] public Error.ErrorID ErrCode;
        /// <summary>
        /// Only the tag reaches the wire, not the field name, so BoyFriendId here and BoyfriendId
        /// in the work messages differ only in code.
        /// </summary>
        [ProtoMember(2)] public int BoyFriendId;
    }

    // 打工
    [ProtoContract]
    public class BoyFriendWorkReq : ProtoBody
    {
        [ProtoMember(1)] public int BoyfriendId;
        /// <summary>
        /// The enum is encoded as its integer value, so renumbering EBoyFriendWorkType members
        /// changes what existing peers read.
        /// </summary>
        [ProtoMember(2)] public EBoyFriendWorkType workType;
    }

    [ProtoContract]
    public class BoyFriendWorkRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class BoyFriendWorkSpeedReq : ProtoBody
    {
        [ProtoMember(1)] public int BoyfriendId;
        [ProtoMember(2)] public EBoyFriendWorkType WorkType;
    }

    [ProtoContract]
    public class BoyFriendWorkSpeedRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class BoyFriendWorkUpdateNtf : ProtoBody
    {
        [ProtoMember(1)] public string version;
        [ProtoMember(2)] public int BoyfriendId;
        /// <summary>
        /// workInfo is null after decoding when the sender omits it.
        /// </summary>
        [ProtoMember(3)] public BoyFriendWorkInfo workInfo;
    }

    [ProtoContract]
    public class DrawIncomeReq : ProtoBody
    {
        [ProtoMember(1)] public int BoyfriendId;
    }

    [ProtoContract]
    public class DrawIncomeRsp : ProtoBody
    {
    }

    // 送礼
    [ProtoContract]
    public class BuySendGiftCountReq : ProtoBody
    {
        [ProtoMember(1)] public int BoyfriendId;
    }

    [ProtoContract]
    public class BuySendGiftCountRsp : ProtoBody
    {
        [ProtoMember(1)] public Error.ErrorID ErrCode;
    }

    [ProtoContract]
    public class FavorDegreeUpdataNtf : ProtoBody
    {
        [ProtoMember(1)] public int favorDegree;
    }

    [ProtoContract]
    public class BuyFlowerReq : ProtoBody
    {
    }

    [ProtoContract]
    public class BuyFlowerRsp : ProtoBody
    {
    }

    // 约会
    [ProtoContract]
    public class BuyDatingCountReq : ProtoBody
    {
    }

    [ProtoContract]
    public class BuyDatingCountRsp : ProtoBody
    {
        [ProtoMember(1)] public Error.ErrorID ErrCode;
    }

    [ProtoContract]
    public class EnterDatingMapReq : ProtoBody
    {
        [ProtoMember(1)] public int MapId;
    }

    [ProtoContract]
    public class EnterDatingMapRsp : ProtoBody
    {
        [ProtoMember(1)] public Error.ErrorID ErrCode;
    }

    [ProtoContract]
    public class ExitDatingScenarioReq : ProtoBody
    {
    }

    [ProtoContract]
    public class ExitDatingScenarioRsp : ProtoBody
    {
    }
}
