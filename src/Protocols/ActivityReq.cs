  /*
   * Base message for every activity request. It holds the activity id, and each ProtoInclude
   * registers one derived request under its own tag, so a serialized ActivityReq can be read back
   * as the correct subtype.
   */
  using ProtoBuf;

namespace Protocols
{
	// Include tags must stay unique and distinct from field 1. Changing or reusing one breaks
	// decoding of messages already written with it. Their declaration order does not matter.
	[ProtoBuf.ProtoContract()]
    [ProtoBuf.ProtoInclude(100, typeof(global::Protocols.ActivityDetailReq))]
    [ProtoBuf.ProtoInclude(101, typeof(global::Protocols.ActivityPutRewardReq))]
    [ProtoBuf.ProtoInclude(116, typeof(global::Protocols.ActivityClickTreasureBoxDiscountReq))]
    [ProtoBuf.ProtoInclude(115, typeof(global::Protocols.SelectClothesLeaderboardReq))]
    [ProtoBuf.ProtoInclude(114, typeof(global::Protocols.SelectClothesExchangeReq))]
    [ProtoBuf.ProtoInclude(113, typeof(global::Protocols.SelectClothesBuySelectCountReq))]
    [ProtoBuf.ProtoInclude(112, typeof(global::Protocols.ActivityRedPacketOpReq))]
    [ProtoBuf.ProtoInclude(111, typeof(global::Protocols.ActivityMonthCardGiftReq))]
    [ProtoBuf.ProtoInclude(110, typeof(global::Protocols.ActivityPlutusCatPostListReq))]
    [ProtoBuf.ProtoInclude(109, typeof(global::Protocols.ActivityPlutusCatGiftReq))]
    [ProtoBuf.ProtoInclude(108, typeof(global::Protocols.ActivityPlutusCatInfoReq))]
    [ProtoBuf.ProtoInclude(107, typeof(global::Protocols.ActivityAccConsumeGiftReq))]
    [ProtoBuf.ProtoInclude(106, typeof(global::Protocols.ActivityAccConsumeInfoReq))]
    [ProtoBuf.ProtoInclude(105, typeof(global::Protocols.ActivityAccRechargeGiftReq))]
    [ProtoBuf.ProtoInclude(104, typeof(global::Protocols.ActivityAccRechargeInfoReq))]
    [ProtoBuf.ProtoInclude(103, typeof(global::Protocols.ActivityFirstRechargeGiftReq))]
    [ProtoBuf.ProtoInclude(102, typeof(global::Protocols.ActivityFirstRechargeInfoReq))]
	public class ActivityReq : ProtoBody
	{	
		// Subtypes number their own fields separately, so they can reuse 1 without clashing.
		[ProtoBuf.ProtoMember(1)]
		public int id;
	}
}
