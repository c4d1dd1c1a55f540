/*
 * Defines the protobuf-net wire contracts for the mall: a goods record with an extended subtype,
 * list and lookup queries, listing and delisting, and buy, gift and ask-for requests. Each
 * operation pairs a request with a response, most responses embed the original request, and most
 * carry an ErrorID so the receiver can tell which goods and roles a result applies to.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using Protocols;
using static Protocols.Error;

namespace Protocols
{
    /// <summary>
    /// Wire tags come from ProtoMember, not declaration order, so members 8 to 11 appearing before
    /// 3 to 16 does not change the layout; OtomeGoods fields travel nested under tag 100. Each
    /// DateTime initializer takes the current local time when an instance is constructed.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(100, typeof(OtomeGoods))]
    public class Goods
    {
        #region 基本属性

        // 商品Id
        [ProtoMember(1)]
        public readonly int Id = 0;
        // 物品Id
        [ProtoMember(2)]
        public readonly int ItemId = 0;
        // 上下架过期
        [ProtoMember(8)]
        public readonly DateTime SellBeginTime = DateTime.Now;
        [ProtoMember(9)]
        public readonly DateTime SellEndTime = DateTime.Now;
        // 打折时限
        [ProtoMember(10)]
        public readonly DateTime DiscountBeginTime = DateTime.Now;
        [ProtoMember(11)]
        public readonly DateTime DiscountEndTime = DateTime.Now;

        #endregion

        #region 属性商店需要

        // 是否上架
        [ProtoMember(3)]
        public readonly bool IsOnSell = false;
        // 是否是VIP专享
        [ProtoMember(4)]
        public readonly bool NeedVIP = false;
        // 货币种类
        [ProtoMember(5)]
        public readonly int PayType = 0;
        // 价格
        [ProtoMember(6)]
        public readonly int Price = 0;
        // 时限期限
        [ProtoMember(7)]
        public readonly int UseTimeLimit = 0;
        // 折扣
        [ProtoMember(12)]
        public readonly int Discount = 0;
        // 每个角色可购买数量
        [ProtoMember(13)]
        public readonly int MaxSellCount = 0;
        // 热门指数
        [ProtoMember(14)]
        public readonly int HotIndex = 0;
        // 标签
        [ProtoMember(15)]
        public readonly string Lables = string.Empty;

        /// <summary>
        /// The only member here without an initializer, so it stays null unless it is set or
        /// received.
        /// </summary>
        [ProtoMember(16)]
        public readonly string Order;

        #endregion
    }

    /// <summary>
    /// Tags 1 and 2 are scoped to the nested subtype message and do not clash with the Goods tags.
    /// </summary>
    [ProtoContract]
    public class OtomeGoods : Goods
    {
        // 酒吧附属倍数
        [ProtoMember(1)]
        public readonly int additional = 0;


        /// <summary>
        /// 标签属性（海外地区开放、近位数量、国内独占等）
        /// </summary>
        [ProtoMember(2)]
        public readonly int DisplayLabel = 0;
    }

    [ProtoContract]
    public class GoodsItem
    {
        [ProtoMember(1)]
        public Goods goods;
        /// <summary>
        /// Pairs a quantity with the full goods record, unlike BuyGoodsItem, which refers to goods
        /// only by id.
        /// </summary>
        [ProtoMember(2)]
        public int count;
    }

    [ProtoContract]
    public class BuyGoodsItem
    {
        [ProtoMember(1)]
        public int id;  // 商品Id
        [ProtoMember(2)]
        public int count;   // 数量
    }

    [ProtoContract]
    public class GoodsListReq : ProtoBody
    {
        /// <summary>
        /// Echoed back in GoodsListRsp together with page, so a response can be matched to the
        /// listing it answers.
        /// </summary>
        [ProtoMember(1)]
        public string lable;
        [ProtoMember(2)]
        public int page;    // 当前在第几页，项目自定义
    }

    [ProtoContract]
    public class GoodsListRsp:ProtoBody
    {
        [ProtoMember(1)]
        public string lable;
        [ProtoMember(2)]
        public int page;
        [ProtoMember(3)]
        public ErrorID error;
        [ProtoMember(4)]
        public int count;    // 满足标签页要求的商品数量，用于计算总页数
        /// <summary>
        /// Maps each goods record to an int; Goods does not override Equals or GetHashCode, so keys
        /// compare by reference and a lookup needs the exact instance stored in the dictionary.
        /// </summary>
        [ProtoMember(5)]
        public Dictionary<Goods, int> dicGoods = new Dictionary<Goods, int>();
    }

    [ProtoContract]
    public class QueryGoodsReq : ProtoBody
    {
        [ProtoMember(1)]
        public int id;
    }

    [ProtoContract]
    public class QueryGoodsRsp:ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID error;
        [ProtoMember(2)]
        public Goods goods;
    }

    // 上架商品
    [ProtoContract]
    public class PutOnSaleReq : ProtoBody
    {
        [ProtoMember(1)]
        public int id;  // 商品Id
    }
    [ProtoContract]
    public class PutOnSaleRsp:ProtoBody
    {
        /// <summary>
        /// Echoes the request so the receiver knows which goods id the result belongs to.
        /// </summary>
        [ProtoMember(1)]
        public PutOnSaleReq req;
        [ProtoMember(2)]
        public ErrorID error;
    }

    // 下架商品
    [ProtoContract]
    public class PullOffSaleReq : ProtoBody
    {
        [ProtoMember(1)]
        public int id;  // 商品Id
    }
    [ProtoContract]
    public class PullOffSaleRsp : ProtoBody
    {
        [ProtoMember(1)]
        public PullOffSaleReq req;
        [ProtoMember(2)]
        public ErrorID error;
    }

    // 购买商品
    [ProtoContract]
    public class BuyGoodsReq : ProtoBody
    {
        /// <summary>
        /// Names a single goods id with no count, unlike PlayerBuyMerchandiseReq, which carries a
        /// list of id and count pairs.
        /// </summary>
        [ProtoMember(1)]
        public int id;  // 商品Id

        // 以下2个值，对于客户端发起的请求，为空
        [ProtoMember(2)]
        public ulong buyerRoleID;
        [ProtoMember(3)]
        public ulong targetRoleID;
        /// <summary>
        /// Starts as Buy, so a sender that never sets it issues a purchase.
        /// </summary>
        [ProtoMember(4)]
        public EMallAction action = EMallAction.Buy;
    }

    // 玩家购买商品
    [ProtoContract]
    public class PlayerBuyMerchandiseReq : ProtoBody
    {
        /// <summary>
        /// Created empty so items can be added directly; an empty list names no goods to buy.
        /// </summary>
        [ProtoMember(1)]
        public List<BuyGoodsItem> items = new List<BuyGoodsItem>();

        [ProtoMember(2)]
        public ESettlementType SettlementType;
    }
    [ProtoContract]
    public class PlayerBuyMerchandiseRsp : ProtoBody
    {
        [ProtoMember(1)]
        public PlayerBuyMerchandiseReq req;
        [ProtoMember(2)]
        public ErrorID error;
    }    

    // 玩家赠予商品
    [ProtoContract]
    public class PlayerGiveGoodsReq : ProtoBody
    {
        [ProtoMember(1)]
        public int id;  // 商品Id
        [ProtoMember(2)]
        public ulong buyerRoleID;
        [ProtoMember(3)]
        public ulong targetRoleID;
    }
    [ProtoContract]
    public class PlayerGiveGoodsRsp : ProtoBody
    {
        [ProtoMember(1)]
        public PlayerGiveGoodsReq req;
        [ProtoMember(2)]
        public ErrorID error;
    }

    // 系统赠予商品
    [ProtoContract]
    public class SystemGiveGoodsReq : ProtoBody
    {
        /// <summary>
        /// Has no buyer id, unlike PlayerGiveGoodsReq, because the system is the giver.
        /// </summary>
        [ProtoMember(1)]
        public int id;  // 商品Id
        [ProtoMember(2)]
        public ulong targetRoleID;
    }
    [ProtoContract]
    public class SystemGiveGoodsRsp : ProtoBody
    {
        [ProtoMember(1)]
        public SystemGiveGoodsReq req;
        [ProtoMember(2)]
        public ErrorID error;
    }

    // 玩家向别的玩家索要商品
    [ProtoContract]
    public class PlayerAskForGoodsReq : ProtoBody
    {
        [ProtoMember(1)]
        public int id;  // 商品Id
        [ProtoMember(2)]
        public ulong askerRoleID;
        [ProtoMember(3)]
        public ulong targetRoleID;
    }
    [ProtoContract]
    public class PlayerAnswerAskForGoodsRsp : ProtoBody
    {
        /// <summary>
        /// Returns the target's decision together with the original ask but carries no ErrorID;
        /// PlayerAskForGoodsRsp adds one.
        /// </summary>
        [ProtoMember(1)]
        public PlayerAskForGoodsReq req;
        [ProtoMember(2)]
        public bool agree;
    }
    [ProtoContract]
    public class PlayerAskForGoodsRsp : ProtoBody
    {
        [ProtoMember(1)]
        public PlayerAskForGoodsReq req;
        [ProtoMember(2)]
        public bool agree;
        [ProtoMember(3)]
        public ErrorID error;
    }

    /// <summary>
    /// Has no fields, so the message type alone carries the request.
    /// </summary>
    [ProtoContract]
    public class OpenMallReq : ProtoBody
    {
    }
}
