/*
 * Message contracts for the cumulative-recharge activity: an info request and response with the
 * recharged diamond total and claimed tiers, plus a gift request whose response echoes the claimed
 * ID with an error code.
 */
using ProtoBuf;

namespace Protocols
{
	using System.Collections.Generic;
	[ProtoBuf.ProtoContract()]
	public class ActivityAccRechargeInfoReq : ActivityReq
	{
	}
	
	[ProtoBuf.ProtoContract()]
	public class ActivityAccRechargeInfoRsp : ProtoBody
	{
		[ProtoBuf.ProtoMember(1)]
		public int id;
		
		[ProtoBuf.ProtoMember(2)]
		public int AccDiamond;
		
		/// <summary>
		/// 领取过的奖励档次floor(AccDiamond/member.CumulativeRechargeDiamond)
		/// </summary>
		[ProtoBuf.ProtoMember(3)]
		public List<int> AcceptedGift = new List<int>();
	}
	
	[ProtoBuf.ProtoContract()]
	public class ActivityAccRechargeGiftReq : ActivityReq
	{
		/// <summary>
		/// Field 2 sits in this subtype's own nested message, so it does not clash with the base id
		/// at field 1.
		/// </summary>
		[ProtoBuf.ProtoMember(2)]
		public int AccRechargeID;
	}
	
	[ProtoBuf.ProtoContract()]
	public class ActivityAccRechargeGiftRsp : ProtoBody
	{
		[ProtoBuf.ProtoMember(1)]
		public int id;
		
		[ProtoBuf.ProtoMember(2)]
		public int AccRechargeID;
		
		/// <see cref="Protocols.ActivityError"/>
		[ProtoBuf.ProtoMember(3)]
		public int ErrorCode;
	}
}
