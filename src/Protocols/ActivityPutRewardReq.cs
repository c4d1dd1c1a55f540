/*
 * Reward-claim request carrying an index, and its response, which echoes the whole request
 * alongside an ErrorID result.
 */
using ProtoBuf;

namespace Protocols
{
	[ProtoBuf.ProtoContract()]
	public class ActivityPutRewardReq : ActivityReq
	{
		[ProtoBuf.ProtoMember(1)]
		public int index;	
	}
	
	/*活动领取奖励回应*/
	[ProtoBuf.ProtoContract()]
	public class ActivityPutRewardRsp : ProtoBody
	{
		[ProtoBuf.ProtoMember(1)]
		public int id;
		
		[ProtoBuf.ProtoMember(2)]
		public ActivityPutRewardReq req;
		
		[ProtoBuf.ProtoMember(3)]
		public Protocols.Error.ErrorID error;
	}
}
