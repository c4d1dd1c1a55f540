/*
 * Achievement reward reply. rewardItem starts as a fresh RewardItem, so it is not null even when
 * the message omits it.
 */
using ProtoBuf;

namespace Protocols
{
	[ProtoBuf.ProtoContract()]
	public class GetAchievementRewardRsp : ProtoBody
	{
			
		[ProtoBuf.ProtoMember(1)]
		public global::Protocols.Error.ErrorID ErrCode;
			
		[ProtoBuf.ProtoMember(2)]
		public int AchievementId;
			
		[ProtoBuf.ProtoMember(3)]
		public RewardItem rewardItem = new RewardItem();
	}
}
