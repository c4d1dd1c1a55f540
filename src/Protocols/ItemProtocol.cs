/*
 * Declares protobuf-net messages for items, gift packs and the mall. Most requests and responses
 * here are empty; only ItemUpdateNtf, ItemBatchEquipRsp, the two gift pack open messages and
 * GiftPackHasNewSateRsp carry fields. Each class derives from ProtoBody.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ItemListReq : ProtoBody
    {
    }

    [ProtoContract]
    public class ItemListRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class ItemUpdateNtf : ProtoBody
    {
        [ProtoMember(1)]
        public string version;

        /// <summary>
        /// updateData starts empty, so an update with no grid items decodes to an empty list;
        /// version is a separate string at tag 1.
        /// </summary>
        [ProtoMember(2)]
        public List<GridItem> updateData = new List<GridItem>();
    }

    [ProtoContract]
    public class ItemEquipReq : ProtoBody
    {
    }

    [ProtoContract]
    public class ItemEquipRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class ItemBatchEquipRsp : ProtoBody
    {
        /// <summary>
        /// An omitted errCode decodes as 0, which Error.ErrorID names Success.
        /// </summary>
        [ProtoMember(1)]
        public Error.ErrorID errCode;
    }

    [ProtoContract]
    public class ItemUseReq : ProtoBody
    {
    }

    [ProtoContract]
    public class ItemUseRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class ItemRemoveReq : ProtoBody
    {
    }

    [ProtoContract]
    public class ItemRemoveRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class ItemObtainReq : ProtoBody
    {
    }

    // 礼包
    [ProtoContract]
    public class GiftPackOpenReq : ProtoBody
    {
        [ProtoMember(1)]
        public int giftId;

        /// <summary>
        /// giftCount is an int with no bound in the contract; 0 and an omitted field decode alike.
        /// </summary>
        [ProtoMember(2)]
        public int giftCount;
    }

    [ProtoContract]
    public class GiftPackOpenRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID error;

        [ProtoMember(2)]
        public List<RewardItem> lstAwards = new List<RewardItem>();
    }

    [ProtoContract]
    public class GiftPackHasNewSateReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GiftPackHasNewSateRsp : ProtoBody
    {
        /// <summary>
        /// bNewGift decodes as false when omitted.
        /// </summary>
        [ProtoMember(1)]
        public bool bNewGift;
    }

    [ProtoContract]
    public class GiftPackCancelNewSateReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GiftPackCancelNewSateRsp : ProtoBody
    {
    }

    // 商城
    [ProtoContract]
    public class QueryGoodsListReq : ProtoBody
    {
    }

    [ProtoContract]
    public class QueryGoodsListRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class MallGoodsInfoReq : ProtoBody
    {
    }
}
