/*
 * Grade-up reward notification: an error status plus reward entries keyed by int, which the
 * SortedDictionary keeps in ascending key order.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace Protocols
{
//升级奖励活动详情
	[ProtoBuf.ProtoContract()]
	public class ActivityGradeUpDetailNtf : ProtoBody
	{			
		//活动类型，这个是用来uuid的
		[ProtoBuf.ProtoMember(1)]
		public int id;
		
		//标记奖励已发或已领取
		[ProtoBuf.ProtoMember(2)]
		public global::Protocols.Error.ErrorID ErrCode;
		
		[ProtoBuf.ProtoMember(3)]
		public SortedDictionary<int, GradeUpRewardItem> GradeUpRewards = new SortedDictionary<int, GradeUpRewardItem>();		
	}	
}
