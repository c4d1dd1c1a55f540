/*
 * Bodies for quest lists and achievements: a full quest list reply, a push of quest updates, the
 * achievement list with a separate id list, and a request to claim one achievement's reward.
 * QuestListRsp and QuestUpdateNtf share one shape, a QuestInfo list at tag 1.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class QuestListRsp : ProtoBody
    {
        [ProtoMember(1)]
        public List<QuestInfo> quests = new List<QuestInfo>();
    }

    [ProtoContract]
    public class QuestUpdateNtf : ProtoBody
    {
        [ProtoMember(1)]
        public List<QuestInfo> quests = new List<QuestInfo>();
    }

    // 成就
    [ProtoContract]
    public class GetAchievementListReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GetAchievementListRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID ErrCode;

        /// <summary>
        /// Both lists start empty through their initializers. ErrCode at tag 1 is read on its own,
        /// so a failed reply can leave both lists empty.
        /// </summary>
        [ProtoMember(2)]
        public List<AchievementInfo> AchievementInfos = new List<AchievementInfo>();

        [ProtoMember(3)]
        public List<int> PopupedAchimentIds = new List<int>();
    }

    [ProtoContract]
    public class GetAchievementRewardReq : ProtoBody
    {
        [ProtoMember(1)]
        public int AchievementId;
    }
}
