/*
 * Declares protobuf-net messages for maps and story levels: the map list and its unlock
 * conditions, unlock notices, skipping scenarios, rank updates, leaderboards and passing a level
 * once or ten times. FriendRankInfo is a plain contract, not a ProtoBody, used here in
 * LevelRankUpdateNtf and also in EndPkRsp; every other class here derives from ProtoBody.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class FriendRankInfo
    {
        [ProtoMember(1)]
        public int rank;

        [ProtoMember(2)]
        public string name;

        [ProtoMember(3)]
        public int score;
    }

    [ProtoContract]
    public class MapListReq : ProtoBody
    {
    }

    [ProtoContract]
    public class MapListRsp : ProtoBody
    {
        /// <summary>
        /// errCode is an int here where most messages use Error.ErrorID; both travel as the same
        /// varint, and 0 is the ErrorID success value.
        /// </summary>
        [ProtoMember(1)]
        public int errCode;

        [ProtoMember(2)]
        public Dictionary<int, OtomeMapData> mapDatas = new Dictionary<int, OtomeMapData>();

        /// <summary>
        /// Each outer int key leads to an inner dictionary from int to MapUnlockCodition; an outer
        /// key may hold an empty inner dictionary.
        /// </summary>
        [ProtoMember(3)]
        public Dictionary<int, Dictionary<int, MapUnlockCodition>> MapUnlockConditions = new Dictionary<int, Dictionary<int, MapUnlockCodition>>();
    }

    [ProtoContract]
    public class MapListUpdataNtf : ProtoBody
    {
        /// <summary>
        /// The same map of OtomeMapData as MapListRsp.mapDatas, but at tag 1 here instead of tag 2;
        /// tags are set per message.
        /// </summary>
        [ProtoMember(1)]
        public Dictionary<int, OtomeMapData> mapDatas = new Dictionary<int, OtomeMapData>();
    }

    [ProtoContract]
    public class UnlockLevelNtf : ProtoBody
    {
        [ProtoMember(1)]
        public List<int> LevelIds = new List<int>();
    }

    [ProtoContract]
    public class PayUnlockLevelReq : ProtoBody
    {
    }

    [ProtoContract]
    public class PayUnlockLevelRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class LeaveLevelReq : ProtoBody
    {
    }

    /// <summary>
    /// SkipScenario has no Req suffix; its one field is the level as an int.
    /// </summary>
    [ProtoContract]
    public class SkipScenario : ProtoBody
    {
        [ProtoMember(1)]
        public int level;
    }

    [ProtoContract]
    public class PassedScenarioLevelsNtf : ProtoBody
    {
    }

    [ProtoContract]
    public class RecordFirstScenarioReq : ProtoBody
    {
    }

    [ProtoContract]
    public class RecordFirstScenarioRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class RecordSecondScenarioReq : ProtoBody
    {
    }

    [ProtoContract]
    public class RecordSecondScenarioRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class GetItemCollectionCountReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GetItemCollectionCountRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class LevelRankUpdateNtf : ProtoBody
    {
        [ProtoMember(1)]
        public int rank;

        [ProtoMember(2)]
        public int percent;

        [ProtoMember(3)]
        public int score;

        /// <summary>
        /// friends starts empty and holds FriendRankInfo entries beside the rank, percent and score
        /// fields.
        /// </summary>
        [ProtoMember(4)]
        public List<FriendRankInfo> friends = new List<FriendRankInfo>();
    }

    [ProtoContract]
    public class LevelLeaderboardReq : ProtoBody
    {
        [ProtoMember(1)]
        public int level;
    }

    [ProtoContract]
    public class LevelLeaderboardRsp : ProtoBody
    {
        [ProtoMember(1)]
        public List<LevelRankItem> grossList = new List<LevelRankItem>();

        [ProtoMember(2)]
        public List<LevelRankItem> friendList = new List<LevelRankItem>();
    }

    [ProtoContract]
    public class PassLevelOneTimeReq : ProtoBody
    {
        [ProtoMember(1)]
        public int levelId;
    }

    [ProtoContract]
    public class PassLevelOneTimeRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errCode;

        /// <summary>
        /// One PassLevelTenTimesRewardItem, the same type PassLevelTenTimeRsp lists; it is null
        /// after decoding when omitted.
        /// </summary>
        [ProtoMember(2)]
        public PassLevelTenTimesRewardItem rewarditem;
    }

    [ProtoContract]
    public class PassLevelTenTimeReq : ProtoBody
    {
        [ProtoMember(1)]
        public int levelId;
    }

    [ProtoContract]
    public class PassLevelTenTimeRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errCode;

        /// <summary>
        /// Nothing in the contract fixes this list at ten entries; it starts empty and holds
        /// whatever the sender adds.
        /// </summary>
        [ProtoMember(2)]
        public List<PassLevelTenTimesRewardItem> rewards = new List<PassLevelTenTimesRewardItem>();
    }
}
