/*
 * Detail notifications for two activities. The seven-day login one carries per-item reward
 * entries, a day count and a separate last reward. The level one carries two lists of level
 * entries. ActivityDetailReq adds no fields beyond the base activity id.
 */
using ProtoBuf;

namespace Protocols
{
    using System.Collections.Generic;
	[ProtoBuf.ProtoContract()]
	public class ActivityDetailReq : ActivityReq
	{
	}
	
	[ProtoBuf.ProtoContract()]
	public class SevenDayLoginRewardItem
	{
		[ProtoBuf.ProtoMember(1)]
		public int itemId;
		
		[ProtoBuf.ProtoMember(2)]
		public bool isPut;
		
		/*可领取状态*/
		[ProtoBuf.ProtoMember(3)]
		public bool enable;
	}
	
	/*七日登录活动*/
	[ProtoBuf.ProtoContract()]
	public class SevenDayLoginDetailNtf : ProtoBody
	{
		[ProtoBuf.ProtoMember(1)]
		public int id;
		
		[ProtoBuf.ProtoMember(2)]
		public List<SevenDayLoginRewardItem> rewards = new List<SevenDayLoginRewardItem>();
		
		[ProtoBuf.ProtoMember(3)]
		public int days;
		
		/// <summary>
		/// Unlike the lists, this has no initializer, so it stays null when the message omits it.
		/// </summary>
		[ProtoBuf.ProtoMember(4)]
		public SevenDayLoginRewardItem lastReward;
	}
	
	[ProtoBuf.ProtoContract()]
	public class LevelRewardItem
	{
		[ProtoBuf.ProtoMember(1)]
		public int level;
		
		[ProtoBuf.ProtoMember(2)]
		public bool enable;
	}
	
	/*等级活动*/
	[ProtoBuf.ProtoContract()]
	public class LevelRewardDetailNtf : ProtoBody
	{
		[ProtoBuf.ProtoMember(1)]
		public int id;
		
		[ProtoBuf.ProtoMember(2)]
		public List<LevelRewardItem> rewardsA = new List<LevelRewardItem>();
		
		[ProtoBuf.ProtoMember(3)]
		public List<LevelRewardItem> rewardsB = new List<LevelRewardItem>();
	}
}
