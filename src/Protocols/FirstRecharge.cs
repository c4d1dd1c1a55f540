/*
 * First-recharge activity messages. The info response carries an int list for the doubled-diamond
 * offer and a gift status keyed by product. The gift request names one ProductID, which its
 * response echoes with an int error code.
 */
using ProtoBuf;

namespace Protocols
{
	using System.Collections.Generic;
	[ProtoBuf.ProtoContract()]
	public class ActivityFirstRechargeInfoReq : ActivityReq
	{
	}
	
	[ProtoBuf.ProtoContract()]
	public class ActivityFirstRechargeInfoRsp : ProtoBody
	{
		[ProtoBuf.ProtoMember(1)]
		public int id;
		
		[ProtoBuf.ProtoMember(2)]
		public List<int> AvailableDoubleDiamond = new List<int>();
		
		/// <summary>
		/// 对应商品的礼包状态
		/// </summary>
		[ProtoBuf.ProtoMember(3)]
		public Dictionary<int, FirstRechargeGiftStatus> GiftStatus = new Dictionary<int, FirstRechargeGiftStatus>();
	}
	
	[ProtoBuf.ProtoContract()]
	public class ActivityFirstRechargeGiftReq : ActivityReq
	{
		[ProtoBuf.ProtoMember(2)]
		public int ProductID;
	}
	
	[ProtoBuf.ProtoContract()]
	public class ActivityFirstRechargeGiftRsp : ProtoBody
	{
		[ProtoBuf.ProtoMember(1)]
		public int id;
		
		[ProtoBuf.ProtoMember(2)]
		public int ProductID;
		
		/// <see cref="Protocols.ActivityError"/>
		[ProtoBuf.ProtoMember(3)]
		public int ErrorCode;
	}
}
