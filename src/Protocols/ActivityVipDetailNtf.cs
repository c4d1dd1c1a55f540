/*
 * Contracts for VIP and grade-up reward state. GradeUpRewardItem pairs a grade with its reward
 * items and claim flags. GiftBagRewardState holds only the claim flags. ActivityVipDetailNtf nests
 * those states first by gift-bag type, then by int key.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace Protocols
{
	/// <summary>
	/// Carries the same two flags as GradeUpRewardItem, without the grade or item list.
	/// </summary>
	[ProtoBuf.ProtoContract()]
	public class GiftBagRewardState
	{
		//可领取状态
		[ProtoBuf.ProtoMember(1)]
		public bool CanDraw;
		
		//已领取状态
		[ProtoBuf.ProtoMember(2)]
		public bool HasDraw;
			
	}
	
	[ProtoBuf.ProtoContract()]
	public class GradeUpRewardItem
	{
		//等级
		[ProtoBuf.ProtoMember(1)]
		public int Grade;
		
		//等级奖励
		[ProtoBuf.ProtoMember(2)]
		public List<RewardItem> GradeRewardItems = new List<RewardItem>();
		
		//可领取状态
		[ProtoBuf.ProtoMember(3)]
		public bool CanDraw;
		
		//已领取状态
		[ProtoBuf.ProtoMember(4)]
		public bool HasDraw;
		
				
	}

//VIP奖励活动详情
	[ProtoBuf.ProtoContract()]
	public class ActivityVipDetailNtf : ProtoBody
	{			
		//活动类型，这个是用来uuid的
		[ProtoBuf.ProtoMember(1)]
		public int id;
		
		//标记奖励已发或已领取
		[ProtoBuf.ProtoMember(2)]
		public global::Protocols.Error.ErrorID ErrCode;
		
		[ProtoBuf.ProtoMember(3)]
		public bool HasDrawDaysGiftBag;
		
		//每日一次，每周一次
		[ProtoBuf.ProtoMember(4)]
		public Dictionary<VipGiftBagType, SortedDictionary<int, GiftBagRewardState>> VipGiftBagStates = new Dictionary<VipGiftBagType, SortedDictionary<int, GiftBagRewardState>>();		
	}
}
