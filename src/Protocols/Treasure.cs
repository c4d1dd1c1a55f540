/*
 * Defines protobuf-net contracts for subtitle disable and enable requests, system posts, system
 * unlock notices, and treasure box draws, status, mall listing, exchange and compounding. Most
 * responses carry an ErrorID from the statically imported Protocols.Error. Request, response and
 * notification types derive from ProtoBody. Several plain contracts, such as MessageInfo,
 * SystemPostItem and TreasureBoxReward, serve as field types.
 */
using ProtoBuf;
using System.Collections.Generic;
using static Protocols.Error;
using System;

namespace Protocols
{
	[ProtoContract]
	public class DeleteSubtitleRsp: ProtoBody
	{
		[ProtoMember(1)]
		public ErrorID ErrCode;
	}

	[ProtoContract]
	public class DisableSubtitleReq: ProtoBody
	{
		/// <summary>
		/// RolrID is the role field name used by the subtitle requests and the notice, and it is
		/// tag 1 in each.
		/// </summary>
		[ProtoMember(1)]
		public ulong RolrID;

		[ProtoMember(2)]
		public int DisableTime;
	}

	[ProtoContract]
	public class DisableSubtitleRsp: ProtoBody
	{
		[ProtoMember(1)]
		public ErrorID ErrCode;
	}

	[ProtoContract]
	public class EnableSubtitleReq: ProtoBody
	{
		[ProtoMember(1)]
		public ulong RolrID;
	}

	[ProtoContract]
	public class EnableSubtitleRsp: ProtoBody
	{
		[ProtoMember(1)]
		public ErrorID ErrCode;
	}

	/// <summary>
	/// Merges disable and enable into one notice: Disable selects which, and DisableTime is carried
	/// in both cases.
	/// </summary>
	[ProtoContract]
	public class DisOREnableSubtitleNtf: ProtoBody
	{
		[ProtoMember(1)]
		public ulong RolrID;

		[ProtoMember(2)]
		public bool Disable;

		[ProtoMember(3)]
		public int DisableTime;
	}

	[ProtoContract]
	public class MessageInfo
	{
		[ProtoMember(1)]
		public int size;
		
		[ProtoMember(2)]
		public string message;
	}

	[ProtoContract]
	public class SystemPostInfo
	{
		[ProtoMember(1)]
		public MessageType type;
		
		/// <summary>
		/// Initialized inline so an empty post still has a list to append to.
		/// </summary>
		[ProtoMember(2)]
		public List< MessageInfo > contents = new List< MessageInfo >();
		
		[ProtoMember(3)]
		public DateTime timeStart;
		
		[ProtoMember(4)]
		public DateTime timeEnd;
		
		[ProtoMember(5)]
		public int interval;
	}

	[ProtoContract]
	public class SystemPostItem
	{
		[ProtoMember(1)]
		public Guid guid;
		
		[ProtoMember(2)]
		public SystemPostInfo post;
		
		[ProtoMember(3)]
		public bool isStart;
		
		[ProtoMember(4)]
		public int platform;
		
		/// <summary>
		/// roleId and timerTag have no ProtoMember attribute, so they are not serialized and arrive
		/// at their defaults, 0 for each.
		/// </summary>
		public ulong roleId;
		
		public int timerTag;
	}

	[ProtoContract]
	public class SystemPostReq : ProtoBody
	{
		[ProtoMember(1)]
        public ulong roleId;

		[ProtoMember(2)]
        public SystemPostInfo post;

		[ProtoMember(3)]
        public int platform;
		
        /// <summary>
        /// A new request starts with an allocated post and platform -1, distinct from the 0 an int
        /// would default to.
        /// </summary>
        public SystemPostReq()
        {
			post = new SystemPostInfo();
			platform = -1;
		}
    }

	[ProtoContract]
    public class SystemPostNtf : ProtoBody
    {
		[ProtoMember(1)]
        public MessageType type;
		
		[ProtoMember(2)]
        public List< MessageInfo > contents = new List< MessageInfo >();
		
        public SystemPostNtf()
        {
        }
	}

	[ProtoContract]
	public class SystemPostListReq : ProtoBody
	{
        public SystemPostListReq()
        {
		}
    }

	[ProtoContract]
	public class SystemPostListRsp : ProtoBody
	{
		[ProtoMember(1)]
        public List< SystemPostItem > posts = new List< SystemPostItem >();
		
        public SystemPostListRsp()
        {
		}
	}

	[ProtoContract]
	public class SystemPostRevertReq: ProtoBody
	{
		/// <summary>
		/// Field 1 is a Guid, the same type as SystemPostItem.guid, which SystemPostListRsp lists.
		/// </summary>
		[ProtoMember(1)]
        public Guid guid;

        public SystemPostRevertReq()
        {
		}
	}
	
	[ProtoContract]
	public class SystemUnlockNtf: ProtoBody
	{
		/// <summary>
		/// SystemTypes is not initialized, so it is null until assigned.
		/// </summary>
		[ProtoMember(1)]
		public List<ESystemType> SystemTypes;
	}
	// 宝箱type
	[ProtoContract]
	public class TreasureBoxLuckyDrawReq : ProtoBody
	{
		[ProtoMember(1)]
		public int treasureBoxId;
	}

	[ProtoContract]
	public class TreasureBoxLuckyDrawRsp: ProtoBody
	{
		[ProtoMember(1)]
		public ErrorID errCode;
		
		/// <summary>
		/// Initialized inline, as is FirstReward, so a new response has non-null containers before
		/// it is filled.
		/// </summary>
		[ProtoMember(2)]
		public List<TreasureBoxReward> treasureBoxRewards = new List<TreasureBoxReward>();

        // 用来增加的Token类型
        [ProtoMember(3)]
        public int RewardTokenType;

        // 用来增加的Token数值
        [ProtoMember(4)]
        public int RewardTokenValue;

        [ProtoMember(5)]
        public RewardItem FirstReward = new RewardItem();
    }

	[ProtoContract]
	public class TreasureBoxInfoReq: ProtoBody
	{
	}

	[ProtoContract]
	public class TreasureBoxInfoRsp: ProtoBody
	{
		[ProtoMember(1)]
		public ErrorID errCode;
		
		[ProtoMember(2)]
        public Dictionary<int, TreasureBoxInfoCustomer> treasureBoxInfos = new Dictionary<int, TreasureBoxInfoCustomer>();
	}
	
	/// <summary>
	/// ProtoInclude 100 encodes a TreasureBoxInfo's own fields inside tag 100 of the base message.
	/// Its tags 1 to 4 therefore do not clash with the base's 1 to 4, and the dictionary in
	/// TreasureBoxInfoRsp can carry either type.
	/// </summary>
	[ProtoContract]
	[ProtoInclude(100, typeof(TreasureBoxInfo))]
	public class TreasureBoxInfoCustomer
	{
		[ProtoMember(1)]
		public int RemainFreeTimes;
		
		[ProtoMember(2)]
		public int RemainCoolDownTime;

        [ProtoMember(3)]
        public int DiscountCostValue;

        [ProtoMember(4)]
        public int RemainWaitTime;
	}
	
	[ProtoContract]
	public class TreasureBoxInfo: TreasureBoxInfoCustomer
	{
		//上次开启时间, 用来计算 开放下次冷却需要时间
		[ProtoMember(1)]
		public DateTime CoolDownStartTime;

        // 上次开启物品结果, 刷新相同奖励用到
        [ProtoMember(2)]
		public Dictionary<int, int> ObtainItems;

        // 奖励结果包里的产生结果
        [ProtoMember(3)]
        public Dictionary<int, int> RewardBagDrops;

        [ProtoMember(4)]
        public DateTime WaitStartTime;

		public TreasureBoxInfo()
		{
			// Both timestamps start at DateTime.MaxValue, and both dictionaries are allocated
			// empty.
			CoolDownStartTime = DateTime.MaxValue;
			ObtainItems = new Dictionary<int, int>();
            RewardBagDrops = new Dictionary<int, int>();
            WaitStartTime = DateTime.MaxValue;
        }
	}

	[ProtoContract]
    public class TreasureSuitInfo
    {
        [ProtoMember(1)]
        public List<int> lstSuitClothIds = new List<int>();
        
        [ProtoMember(2)]
        public int currentCount;
        
        [ProtoMember(3)]
        public int targetCount;
        
        [ProtoMember(4)]
        public int targetClothId;

		[ProtoMember(5)]
		public bool bFinish;

		/// <summary>
		/// bFirst defaults to true while bFinish defaults to false.
		/// </summary>
		[ProtoMember(6)]
		public bool bFirst = true;
    }

	[ProtoContract]
	public class TreasureBoxReward
	{	
		[ProtoMember(1)]
		public int itemId;
		
		[ProtoMember(2)]
		public int Count;
	}

	[ProtoContract]
	public class TreasureBoxExchangeReq: ProtoBody
	{
		[ProtoMember(1)]
		public TreasureMallType MallType;
		
		/// <summary>
		/// An empty map is allocated inline, so the request can be filled with indexers.
		/// </summary>
		[ProtoMember(2)]
		public Dictionary<int, int> goods = new Dictionary<int, int>();
	}

	[ProtoContract]
	public class TreasureBoxExchangeRsp: ProtoBody
	{
		[ProtoMember(1)]
		public ErrorID errCode;
		
		[ProtoMember(2)]
		public List<int> goodsIds = new List<int>();
	}

	[ProtoContract]
	public class TreasureBoxMallListReq: ProtoBody
	{
		[ProtoMember(1)]
		public TreasureMallType MallType;
	}

	[ProtoContract]
	public class TreasureBoxMallListRsp: ProtoBody
	{
		[ProtoMember(1)]
		public ErrorID errCode;
		
		[ProtoMember(2)]
		public TreasureMallType MallType;
		
		/// <summary>
		/// Each key maps to a list of TreasureBoxGoods, and the map starts empty.
		/// </summary>
		[ProtoMember(3)]
		public Dictionary<int, List<TreasureBoxGoods>> mallLists = new Dictionary<int, List<TreasureBoxGoods>>();
	}

	[ProtoContract]
	public class TreasureBoxCompoundCloveReq: ProtoBody
	{
	}

	[ProtoContract]
	public class TreasureBoxCompoundCloveRsp: ProtoBody
	{
		[ProtoMember( 1 )]
		public ErrorID errCode;
	}
}
