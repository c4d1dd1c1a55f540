/*
 * Defines protobuf-net message bodies for the mall, currency changes, goods unlocking,
 * manufacture, payment orders and delivery, recharge state, push notifications, player attributes,
 * quests and VIP. Most derive from ProtoBody; GmRechargeInfo, IosOrderBlackList and QuestInfo are
 * plain contracts that travel inside other messages or stand alone. Many responses echo their
 * request object next to an Error.ErrorID, so the receiver can match a reply to what was asked.
 * PlayerAttrClientNtf is the one type with logic: it keeps an untyped, unserialized attribute map
 * that Encode copies into five typed serialized maps before sending, and Decode copies back after
 * receiving. The ProtoMember numbers, not field names or order, fix the wire layout.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    /// <summary>
    /// Replies to opening the mall by returning the request object next to the error code.
    /// </summary>
    [ProtoContract]
    public class OpenMallRsp : ProtoBody
    {
        [ProtoMember(1)]
        public OpenMallReq req;

        [ProtoMember(2)]
        public Error.ErrorID error;
    }

    /// <summary>
    /// Has no fields, so the message type alone carries the meaning; it still serializes as an
    /// empty body.
    /// </summary>
    [ProtoContract]
    public class CloseMallReq : ProtoBody
    {
    }

    [ProtoContract]
    public class CloseMallRsp : ProtoBody
    {
        [ProtoMember(1)]
        public CloseMallReq req;

        [ProtoMember(2)]
        public Error.ErrorID error;
    }

    [ProtoContract]
    public class ChangeMoneyReq : ProtoBody
    {
        [ProtoMember(1)]
        public ulong RoleId;

        [ProtoMember(2)]
        public int moneyType;

        [ProtoMember(3)]
        public long moneyValue;
    }

    /// <summary>
    /// Returns the original request together with a money type and value of its own, so the reply
    /// can be read without the request in hand.
    /// </summary>
    [ProtoContract]
    public class ChangeMoneyRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ChangeMoneyReq req;

        [ProtoMember(2)]
        public Error.ErrorID error;

        [ProtoMember(3)]
        public int moneyType;

        [ProtoMember(4)]
        public long moneyValueNow;
    }

    /// <summary>
    /// The request echo defaults to null, so a reply built without it writes no field 1 and the
    /// reader sees null.
    /// </summary>
    [ProtoContract]
    public class MallItemObtainRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ItemObtainReq req = null;

        [ProtoMember(2)]
        public Error.ErrorID errCode;
    }

    [ProtoContract]
    public class GoodsUnlockReq : ProtoBody
    {
        [ProtoMember(1)]
        public string lable;

        [ProtoMember(2)]
        public int page;

        /// <summary>
        /// Starts as an empty list so callers can add ids without a null check; an empty list puts
        /// nothing on the wire.
        /// </summary>
        [ProtoMember(3)]
        public List<int> passLevelIds = new List<int>();
    }

    [ProtoContract]
    public class GoodsUnlockRsp : ProtoBody
    {
    }

    /// <summary>
    /// Gold and stamina trades carry no request data; their responses hold only an error code.
    /// </summary>
    [ProtoContract]
    public class GoldTradeReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GoldTradeRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID error;
    }

    [ProtoContract]
    public class StaminaTradeReq : ProtoBody
    {
    }

    [ProtoContract]
    public class StaminaTradeRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID error;
    }

    /// <summary>
    /// Holds the ids of goods that became unlocked and starts empty rather than null.
    /// </summary>
    [ProtoContract]
    public class MallGoodsUpdateNtf : ProtoBody
    {
        [ProtoMember(1)]
        public List<int> UnlockGoods = new List<int>();
    }

    [ProtoContract]
    public class PassLevelNtf : ProtoBody
    {
        [ProtoMember(1)]
        public int LevelId;
    }

    [ProtoContract]
    public class GetGoodsInfoReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GetGoodsInfoRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID ErrCode;

        /// <summary>
        /// Keys are Goods instances, so finding an entry depends on how Goods implements Equals and
        /// GetHashCode.
        /// </summary>
        [ProtoMember(2)]
        public Dictionary<Goods, int> GoodInfos = new Dictionary<Goods, int>();
    }

    [ProtoContract]
    public class GetGoodsUnlockResultReq : ProtoBody
    {
        [ProtoMember(1)]
        public List<int> ItemIds;

        [ProtoMember(2)]
        public ulong RoleId;
    }

    [ProtoContract]
    public class GetGoodsUnlockResultRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID ErrCode;

        [ProtoMember(2)]
        public ulong RoleId;
    }

    [ProtoContract]
    public class ManufactureInfoReq : ProtoBody
    {

    }

    [ProtoContract]
    public class ManufactureInfoRsp : ProtoBody
    {       
        /// <summary>
        /// errCode uses tag 2 and the map uses tag 1 even though they are declared the other way
        /// round; changing either tag breaks compatibility with existing peers.
        /// </summary>
        [ProtoMember(2)]
        public Error.ErrorID errCode;

        [ProtoMember(1)] //key : ESystemType value:bool
        public Dictionary<ESystemType, bool> manufactureSubFunctions = new Dictionary<ESystemType, bool>();
    }

    [ProtoContract]
    public class ManufactureInfoUpdateNtf : ProtoBody
    {
        /// <summary>
        /// Wraps a whole ManufactureInfoRsp so an update can reuse the info reply layout; it
        /// defaults to null until it is set.
        /// </summary>
        [ProtoMember(1)]
        public ManufactureInfoRsp manufactureInfo = null; 
    }

    [ProtoContract]
    public class ManufactureMakeDressReq : ProtoBody
    {
        [ProtoMember(1)]
        public int productDressId = 0;
    }

    [ProtoContract]
    public class ManufactureMakeDressRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errCode;

        [ProtoMember(2)]
        public int productDressId = 0;
    }

    /// <summary>
    /// Names the dye target with three ids; the response returns Id and productDressId but not
    /// rawDressId.
    /// </summary>
    [ProtoContract]
    public class ManufactureDyeDressReq : ProtoBody
    {
        [ProtoMember(1)]
        public int Id;

        [ProtoMember(2)]
        public int productDressId = 0;

        [ProtoMember(3)]
        public int rawDressId = 0;
        
    }

    [ProtoContract]
    public class ManufactureDyeDressRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errCode;

        [ProtoMember(2)]
        public int Id;

        [ProtoMember(3)]
        public int productDressId = 0;
    }

    [ProtoContract]
    public class ManufactureEvolveDressReq : ProtoBody
    {
        [ProtoMember(1)]
        public int productDressId = 0;

        [ProtoMember(2)]
        public int supplicationId = 0;
    }


    [ProtoContract]
    public class ManufactureEvolveDressRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errCode;

        [ProtoMember(2)]
        public int productDressId = 0;

        /// <summary>
        /// The evolve outcome travels separately from errCode, so one reply can carry both a
        /// request status and a result.
        /// </summary>
        [ProtoMember(3)]
        public EEvolveResult result;
    }

    [ProtoContract]
    public class ManufactureBuyWishingReq : ProtoBody
    {
        [ProtoMember(1)]
        public int itemId = 0;

        [ProtoMember(2)]
        public int itemCount = 0;

    }

    [ProtoContract]
    public class ManufactureBuyWishingRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errorCode;
        
    }


    [ProtoContract]
    public class ManufactureDressEffectsReq : ProtoBody
    {
        [ProtoMember(1)]
        public int dressId;

        [ProtoMember(2)]
        public int effectsReadId;      
    }


    [ProtoContract]
    public class ManufactureDressEffectsRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errCode;
        
    }
    [ProtoContract]
    public class ManufactureCompoundCrystalReq : ProtoBody
    {
        [ProtoMember(1)]
        public int crystalId = 0;

    }

    [ProtoContract]
    public class ManufactureCompoundCrystalRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errCode;
       
        [ProtoMember(2)]
        public int crystalId = 0;

    }

    [ProtoContract]
    public class ManufactureSubFunctionUnlockNtf : ProtoBody
    {
        [ProtoMember(1)]
        public ESystemType type;
    }

    [ProtoContract]
    public class ManufactureSelectAdditionPositionReq : ProtoBody
    {
        [ProtoMember(1)]
        public int addition = 0;

        [ProtoMember(2)]
        public int boyFriendId = 0;
    }
   
    [ProtoContract]
    public class ManufactureSelectAdditionPositionRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errCode;

    }

    [ProtoContract]
    public class ManufatureItemSuccessRateReq : ProtoBody
    {
        [ProtoMember(1)]
        public int itemId = 0;
    }

    [ProtoContract]
    public class ManufatureItemSuccessRateRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errCode;

        [ProtoMember(2)]
        public int successRate = 0;

    }
    [ProtoContract]
    public class TradeReq : ProtoBody
    {
        [ProtoMember(1)]
        public string orderInfo;

        [ProtoMember(2)]
        public string PlantformName;    //支付平台名字，当前为sdk

        [ProtoMember(3)]
        public bool needTrans = false;    //此次请求是否需要透传数据
    }

    /// <summary>
    /// isSuccess is an Error.ErrorID, not a bool, so it is checked against error codes like the
    /// other errCode fields.
    /// </summary>
    [ProtoContract]
    public class TradeRsp : ProtoBody
    {
        [ProtoMember(1)]
        public string RoleID;           //角色 ID

        [ProtoMember(2)]
        public string locOrderID;       //服务器生成的订单ID

        [ProtoMember(3)]
        public Error.ErrorID isSuccess;

        [ProtoMember(4)]
        public string orderInfo;            //订单消息密文

        [ProtoMember(5)]
        public string token;            //身份认证密文
    }

    [ProtoContract]
    public class GetNoDrawAttrIDReq : ProtoBody
    {
        [ProtoMember(1)]
        public string RoleID;

    }

    [ProtoContract]
    public class GetNoDrawAttrIDRsp : ProtoBody
    {
        [ProtoMember(1)]
        public string RoleID;

        /// <summary>
        /// Has no initializer, so a new instance holds null and code reading it must check before
        /// enumerating.
        /// </summary>
        [ProtoMember(2)]
        public Dictionary<long, string> orderID_productID;
    }


    [ProtoContract]
    public class GetAttrReq : ProtoBody
    {
        [ProtoMember(1)]
        public string RoleID;

        [ProtoMember(2)]
        public string locOrderID;

        [ProtoMember(3)]
        public string productID;
    }

    [ProtoContract]
    public class GetAttrRsp : ProtoBody
    {
        [ProtoMember(1)]
        public string RoleID;

        [ProtoMember(2)]
        public string locOrderID;

        [ProtoMember(3)]
        public Error.ErrorID errCode;
    }


    /// <summary>
    /// Identifies one order by uid, role, local order id and product; DistributeRsp adds the amount
    /// and an error code.
    /// </summary>
    [ProtoContract]
    public class DistributeReq : ProtoBody
    {
        [ProtoMember(1)]
        public ulong uid;

        [ProtoMember(2)]
        public string RoleID;

        [ProtoMember(3)]
        public string locOrderID;

        [ProtoMember(4)]
        public string productID;
    }

    [ProtoContract]
    public class DistributeRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ulong uid;

        [ProtoMember(2)]
        public string RoleID;

        [ProtoMember(3)]
        public string locOrderID;

        [ProtoMember(4)]
        public long amount;

        [ProtoMember(5)]
        public string productID;

        [ProtoMember(6)]
        public Error.ErrorID errCode;
    }

    /// <summary>
    /// Carries the same order details as DistributeRsp, without uid, as a notification.
    /// </summary>
    [ProtoContract]
    public class DistributedNtf : ProtoBody
    {
        [ProtoMember(1)]
        public string locOrderID;

        [ProtoMember(2)]
        public string RoleID;

        [ProtoMember(3)]
        public long amount;

        [ProtoMember(4)]
        public string productID;

        [ProtoMember(5)]
        public Error.ErrorID errCode;
    }

    /// <summary>
    /// Not a ProtoBody, so it is a standalone contract for one recharge record with order, amount,
    /// time, role and product.
    /// </summary>
    [ProtoContract]
    public class GmRechargeInfo
    {
        [ProtoMember(1)]
        public long OrderId;

        [ProtoMember(2)]
        public long Money;

        [ProtoMember(3)]
        public DateTime RechargeTime;

        [ProtoMember(4)]
        public ulong RoleId;

        [ProtoMember(5)]
        public int ProductId;
    }
    [ProtoContract]
    public class GetRechargeStateReq : ProtoBody
    {
        [ProtoMember(1)]
        public string DeviceId;
    }

    [ProtoContract]
    public class GetRechargeStateRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID ErrCode;

        /// <summary>
        /// Maps an int key to a bool flag and starts empty, so a reply with no entries still has a
        /// usable map.
        /// </summary>
        [ProtoMember(2)]
        public Dictionary<int, bool> RechargeStates = new Dictionary<int, bool>();

        [ProtoMember(3)]
        public bool EnableDeviceRecharge;
    }
    /// <summary>
    /// One blacklist entry that pairs a role and device with a list of limited prices and a time;
    /// GetIosOrderBlackListRsp returns a list of these.
    /// </summary>
    [ProtoContract]
    public class IosOrderBlackList
    {
        [ProtoMember(1)]
        public ulong RoleId;

        [ProtoMember(2)]
        public string DeviceId;

        [ProtoMember(3)]
        public List<int> LimitRmbPrices = new List<int>();
     
        [ProtoMember(4)]
        public DateTime Time;
    }
    [ProtoContract]
    public class GetIosOrderBlackListReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GetIosOrderBlackListRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID ErrCode;

        [ProtoMember(2)]
        public List<IosOrderBlackList> BlackList = new List<IosOrderBlackList>();
    }


    /// <summary>
    /// Sends a batch of attribute changes in three maps split by value type, with the same needSave
    /// and dirty flags as PlayerAttrSetNtf.
    /// </summary>
    [ProtoContract]
    public class PlayerAttrChangeNtf : ProtoBody
    {
        [ProtoMember(1)]
        public bool needSave = false;

        [ProtoMember(2)]
        public bool dirty = false;

        //string -> int
        [ProtoMember(3)]
        public Dictionary<string, int> attrInts = new Dictionary<string, int>();

        //string -> long
        [ProtoMember(4)]
        public Dictionary<string, long> attrLongs = new Dictionary<string, long>();
        
        //string -> string
        [ProtoMember(5)]
        public Dictionary<string, string> attrStrings = new Dictionary<string, string>();       
    }

    //attribute of player
    [ProtoContract]
    public class PlayerAttrSetNtf : ProtoBody
    {
        /// <summary>
        /// A single byte that identifies the owner of the attribute.
        /// </summary>
        [ProtoMember(1)]
        public byte owner;

        //Is the attribute value as delta or asbsolute value (Delta:true)
        [ProtoMember(2)]
        public bool isDelta = false;

        //Whether attribute dirty data needs to be saved to the database
        [ProtoMember(3)]
        public bool needSave = false;

        //Whether to persist also need to be saved
        [ProtoMember(4)]
        public bool dirty = false;
        
        //attribute id
        [ProtoMember(5)]
        public string attrId;

        //attribute string value
        //If the type is a string it has a value or vice versa
        [ProtoMember(6)]
        public string attrStringValue;

        //attribute type
        [ProtoMember(7)]
        public int attrValueType;

        //attribute int value
        //if the type is a int it has a value or vice versa
        [ProtoMember(8)]
        public int attrIntValue;


        /// <summary>
        /// Holds the value when the attribute is a long, in the same way as the int and string
        /// value fields.
        /// </summary>
        [ProtoMember(9)]
        public long attrLongValue;
    }



    /// <summary>
    /// Derives from PlayerLoginInfo, not ProtoBody. The five typed maps are the serialized form,
    /// and attrsDict is the working form that holds values of any type under one key space.
    /// </summary>
    [ProtoContract]
    public class PlayerAttrClientNtf : PlayerLoginInfo
    {
        //long
        [ProtoMember(1)]
        public Dictionary<string, long> longDic = new Dictionary<string, long>();

        //int
        [ProtoMember(2)]
        public Dictionary<string, int> intDic = new Dictionary<string, int>();

        //string
        [ProtoMember(3)]
        public Dictionary<string, string> strDic = new Dictionary<string, string>();

        //byte
        [ProtoMember(4)]
        public Dictionary<string, byte> byteDic = new Dictionary<string, byte>();

        //uint32
        [ProtoMember(5)]
        public Dictionary<string, uint> uintDic = new Dictionary<string, uint>();

        //need not encode
        private Dictionary<string,object> attrsDict = new Dictionary<string,object>();
        /// <summary>
        /// Returns the live map rather than a copy, so changes made through it show up in later
        /// GetAttr and Encode calls.
        /// </summary>
        public Dictionary<string, object> AttrsDict
        {
            get
            {
                return attrsDict;
            }
        }

        /// <summary>
        /// Adds or overwrites each incoming key, so the incoming value wins on a clash. For
        /// example, {"lv":3} merged with {"lv":4,"name":"a"} gives {"lv":4,"name":"a"}. A null
        /// argument throws when the loop starts.
        /// </summary>
        public void Merge(Dictionary<string, object> dict)
        {
            foreach (var item in dict)
            {
                if (attrsDict.ContainsKey(item.Key))
                {
                    attrsDict[item.Key] = item.Value;
                }
                else
                {
                    attrsDict.Add(item.Key, item.Value);
                }
            }
        }

        /// <summary>
        /// TryGetValue sets result to null on a miss, so a missing attribute and one stored as null
        /// both return null.
        /// </summary>
        public object GetAttr(string attrName)
        {
            object result = null;
            attrsDict.TryGetValue(attrName, out result);
            return result;
        }

        /// <summary>
        /// Behaves the same as assigning through the indexer: it adds a new key or replaces the
        /// existing value.
        /// </summary>
        public void SetAttr(string attrName, object attrValue)
        {
            if (attrsDict.ContainsKey(attrName))
            {
                attrsDict[attrName] = attrValue;
            }
            else
            {
                attrsDict.Add(attrName, attrValue);
            }
        }

        enum DicIndex
        {
            INDEX_BYTE = 0,
            INDEX_INT,
            INDEX_UINT,
            INDEX_LONG,
            INDEX_STR
        }

        /// <summary>
        /// Sorts each attribute into a typed map by its exact runtime type. For example,
        /// {"gold":100L,"lv":5} puts gold in longDic and lv in intDic. Any other type, such as
        /// short, ulong or an enum, is logged and left out. Each value must be non-null because
        /// GetType is called on it. The typed maps are never cleared here, so entries they already
        /// hold stay.
        /// </summary>
        public void Encode()
        {
            Dictionary<Type, System.Collections.IDictionary> useDic = new Dictionary<Type, System.Collections.IDictionary>();
            useDic[typeof(byte)]=byteDic;
            useDic[typeof(int)]=intDic;
            useDic[typeof(uint)]=uintDic;
            useDic[typeof(long)]=longDic;
            useDic[typeof(string)]=strDic;
            foreach (var item in attrsDict) 
            {
                System.Collections.IDictionary dic = null;

                // The match is on the exact type, so a value whose type is not one of the five
                // keys is not placed in any map.
                if (useDic.TryGetValue(item.Value.GetType(),out dic))
                {
                    // The non-generic indexer adds or replaces. The value always fits the target
                    // map because that map was chosen by the value's own type.
                    dic[item.Key] = item.Value;
                }
                else
                {
                    Console.WriteLine("[ATTR] Encode Error ,not supported error {0}", item.Value.GetType());
                }
            }
        }

        /// <summary>
        /// Copies the typed maps into attrsDict in a fixed order: byte, int, uint, long, then
        /// string. A key found in more than one map ends up with the later map's value; if "x" is 1
        /// in intDic and "a" in strDic, GetAttr("x") returns "a". Keys present only in attrsDict
        /// are kept.
        /// </summary>
        public void Decode()
        {
            foreach (var item in byteDic)
            {
                attrsDict[item.Key] = item.Value;
            }
            foreach (var item in intDic)
            {
                attrsDict[item.Key] = item.Value;
            }
            foreach (var item in uintDic)
            {
                attrsDict[item.Key] = item.Value;
            }
            foreach (var item in longDic)
            {
                attrsDict[item.Key] = item.Value;
            }
            foreach (var item in strDic)
            {
                attrsDict[item.Key] = item.Value;
            }
        }
    }

    [ProtoContract]
    public class SaveChannelIdReq : ProtoBody
    {
        [ProtoMember(1)]
        public string ChannelId;
        [ProtoMember(2)]
        public string DateTime = string.Empty;
    }

    [ProtoContract]
    public class RemoveChannelIdReq : ProtoBody
    {
        [ProtoMember(1)]
        public string ChannelId;
    }

    /// <summary>
    /// Sends Title and Content to a list of channel ids for one device OS. PushTimes and
    /// IntervalMinute are plain ints passed through as given.
    /// </summary>
    [ProtoContract]
    public class PushReq : ProtoBody
    {
        [ProtoMember(1)]
        public List<string> ChannelIds = new List<string>();

        [ProtoMember(2)]
        public EDeviceOS DeviceOS;

        [ProtoMember(3)]
        public string Title;

        [ProtoMember(4)]
        public string Content;

        [ProtoMember(5)]
        public int PushTimes;

        [ProtoMember(6)]
        public int IntervalMinute;
    }

    [ProtoContract]
    public class PushRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID ErrCode;
    }

    /// <summary>
    /// Targets users by a LoseDays count rather than by channel ids.
    /// </summary>
    [ProtoContract]
    public class PushToLoseUserReq : ProtoBody
    {
        [ProtoMember(1)]
        public string Title;
        [ProtoMember(2)]
        public string Content;
        [ProtoMember(3)]
        public int LoseDays;
        [ProtoMember(4)]
        public EDeviceOS DeviceOS;
    }

    [ProtoContract]
    public class PushToLoseUserRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID ErrCode;
    }

    /// <summary>
    /// Turns timed pushes on or off. It carries two time strings and two title and text pairs, one
    /// pair for recovered stamina and one for getting stamina.
    /// </summary>
    [ProtoContract]
    public class SwitchTimingPushReq : ProtoBody
    {
        [ProtoMember(1)]
        public bool IsOpen;

        [ProtoMember(2)]
        public string Time1;

        [ProtoMember(3)]
        public string Time2;

        [ProtoMember(4)]
        public string RecoverStaminaTitle;

        [ProtoMember(5)]
        public string RecoverStaminaText;

        [ProtoMember(6)]
        public string GetStaminaTitle;

        [ProtoMember(7)]
        public string GetStaminaText;

        [ProtoMember(8)]
        public EDeviceOS DeviceOS;
    }

    [ProtoContract]
    public class SwitchTimingPushRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID ErrCode;
    }

    [ProtoContract]
    public class SavePlayerChannelIdReq : ProtoBody
    {
        [ProtoMember(1)]
        public string ChannelId;
    }


    [ProtoContract]
    public class PlayerReloginNtf : ProtoBody
    {
        /// <summary>
        /// Defaults to 0 when no role id is set.
        /// </summary>
        [ProtoMember(1)]
        public System.UInt64 RoleId = 0;
    }
    [ProtoContract]
    public class QuestInfo
    {
        /// <summary>
        /// protobuf-net creates instances through this parameterless constructor when it
        /// deserializes, and the setters then fill in the properties.
        /// </summary>
        public QuestInfo()
        {

        }

        /// <summary>
        /// Starts a new quest with Progress at 0 and State set to Running; Boundary is stored as
        /// given.
        /// </summary>
        public QuestInfo(int id, int boundary)
        {
            Id = id;
            Boundary = boundary;
            Progress = 0;
            State = QuestState.Running;
        }

        [ProtoMember(1)]
        public int Id { get; set; }

        [ProtoMember(2)]
        public int Boundary { get; set; }

        [ProtoMember(3)]
        public int Progress { get; set; }

        [ProtoMember(4)]
        public QuestState State { get; set; }
    }
    [ProtoContract]
    public class QuestListReq : ProtoBody
    {

    }

    /// <summary>
    /// Names the quest by id only; the reply returns just an error code.
    /// </summary>
    [ProtoContract]
    public class QuestPutRewardReq : ProtoBody
    {
        [ProtoMember(1)]
        public int questId;

    }

    [ProtoContract]
    public class QuestPutRewardRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID error;

    }

    [ProtoContract]
    public class MonthCardUpdateNtf : ProtoBody
    {
        [ProtoMember(1)]
        public MonthCardUpdateType UpdateType;
    }


    /// <summary>
    /// Both grades default to 0, so a notice built without setting them reports 0 to 0.
    /// </summary>
    [ProtoContract]
    public class VipGradeUpNtf : ProtoBody
    {
        [ProtoMember(1)]
        public int OldGrade = 0;

        [ProtoMember(2)]
        public int NewGrade = 0;

    }
    /// <summary>
    /// Uses serialized auto-properties instead of fields: a long item id, a free-form progress
    /// string and a reach count.
    /// </summary>
    [ProtoContract]
    public class ReachItemBody : ProtoBody
    {
        [ProtoMember(1)]
        public long ItemId { get; set; }
        [ProtoMember(2)]
        public string ProgressData { get; set; }
        [ProtoMember(3)]
        public int ReachCount { get; set; }
    }
}
