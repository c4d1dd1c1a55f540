/*
 * Message contracts for the cumulative-consumption activity: an info request, answered by a
 * response holding the consumed diamond total and the claimed tiers, and a gift request that names
 * one tier to claim.
 */
using ProtoBuf;

namespace Protocols
{
	using System.Collections.Generic;
	[ProtoBuf.ProtoContract()]
	public class ActivityAccConsumeInfoReq : ActivityReq
	{
	}
	
	[ProtoBuf.ProtoContract()]
	public class ActivityAccConsumeInfoRsp : ProtoBody
	{
		[ProtoBuf.ProtoMember(1)]
		public int id;
		
		[ProtoBuf.ProtoMember(2)]
		public int AccConsumeDiamond;
		
		/// <summary>
		/// 领取过的奖励档次floor(AccConsumeDiamond/member.CumulativeConsumeDiamond)
		/// </summary>
		[ProtoBuf.ProtoMember(3)]
		public List<int> AcceptedGifts = new List<int>();
	}
	
	[ProtoBuf.ProtoContract()]
	public class ActivityAccConsumeGiftReq : ActivityReq
	{
		[ProtoBuf.ProtoMember(2)]
		public int AccConsumeID;
	}
}
