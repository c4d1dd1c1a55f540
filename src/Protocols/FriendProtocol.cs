/*
 * Declares protobuf-net messages for friends: the friend list with pending applies,
 * recommendations, applying and answering, a friend's clothes, stamina gifts and world chat. Roles
 * are identified by ulong ids, and the apply, response, send-gift and draw-gift responses each
 * carry an Error.ErrorID at tag 1 with the ids they concern. Each class derives from ProtoBody.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class FriendListReq : ProtoBody
    {
    }

    [ProtoContract]
    public class FriendListRsp : ProtoBody
    {
        /// <summary>
        /// All three lists start empty, so a response with no entries decodes to empty lists rather
        /// than null.
        /// </summary>
        [ProtoMember(1)] public List<FriendInfo> friends = new List<FriendInfo>();
        [ProtoMember(2)] public List<FriendInfo> applies = new List<FriendInfo>();
        [ProtoMember(3)] public List<int> clothes = new List<int>();
    }

    [ProtoContract]
    public class FriendsRecommendReq : ProtoBody
    {
    }

    [ProtoContract]
    public class FriendsRecommendRsp : ProtoBody
    {
        [ProtoMember(1)] public List<FriendInfo> roles = new List<FriendInfo>();
    }

    [ProtoContract]
    public class FriendApplyReq : ProtoBody
    {
        /// <summary>
        /// roleId is a ulong sent as an unsigned varint, so ids above long.MaxValue keep their
        /// value.
        /// </summary>
        [ProtoMember(1)] public ulong roleId;
    }

    [ProtoContract]
    public class FriendApplyRsp : ProtoBody
    {
        [ProtoMember(1)] public Error.ErrorID error;
        [ProtoMember(2)] public ulong roleId;
    }

    [ProtoContract]
    public class FriendResponseReq : ProtoBody
    {
        [ProtoMember(1)] public ulong roleId;
        /// <summary>
        /// An omitted agree decodes as false.
        /// </summary>
        [ProtoMember(2)] public bool agree;
    }

    [ProtoContract]
    public class FriendResponseRsp : ProtoBody
    {
        [ProtoMember(1)] public Error.ErrorID error;
        [ProtoMember(2)] public ulong roleId;
        [ProtoMember(3)] public bool agree;
    }

    [ProtoContract]
    public class FriendClothesReq : ProtoBody
    {
        [ProtoMember(1)] public ulong roleId;
    }

    [ProtoContract]
    public class FriendClothesRsp : ProtoBody
    {
        [ProtoMember(1)] public ulong roleId;
        [ProtoMember(2)] public List<int> clothes = new List<int>();
    }

    // 体力赠送与领取
    [ProtoContract]
    public class FriendGiftListReq : ProtoBody
    {
    }

    [ProtoContract]
    public class FriendGiftListRsp : ProtoBody
    {
        [ProtoMember(1)] public List<GiftInfo> gifts = new List<GiftInfo>();
        [ProtoMember(2)] public int staminaRemain;
    }

    [ProtoContract]
    public class FriendSendGiftReq : ProtoBody
    {
        [ProtoMember(1)] public ulong roleId;
    }

    [ProtoContract]
    public class FriendSendGiftRsp : ProtoBody
    {
        [ProtoMember(1)] public Error.ErrorID error;
        /// <summary>
        /// roles is a list while FriendSendGiftReq names a single roleId, so the response can
        /// report any number of ids.
        /// </summary>
        [ProtoMember(2)] public List<ulong> roles = new List<ulong>();
    }

    [ProtoContract]
    public class FriendDrawGiftReq : ProtoBody
    {
        [ProtoMember(1)] public GiftFriend friend;
        /// <summary>
        /// feedback is a bool, false when omitted; the response lists feedbacks as ulong ids.
        /// </summary>
        [ProtoMember(2)] public bool feedback;
    }

    [ProtoContract]
    public class FriendDrawGiftRsp : ProtoBody
    {
        [ProtoMember(1)] public Error.ErrorID error;
        [ProtoMember(2)] public List<GiftFriend> gifts = new List<GiftFriend>();
        [ProtoMember(3)] public List<ulong> feedbacks = new List<ulong>();
    }

    [ProtoContract]
    public class ChatWorldReq : ProtoBody
    {
    }

    [ProtoContract]
    public class ChatWorldRsp : ProtoBody
    {
    }
}
