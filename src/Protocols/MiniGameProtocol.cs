/*
 * Bodies for boyfriend dating: map state, unlock purchases, dating rewards, gifts, love-note
 * pushes, mini-game results and the mini-game leaderboard. MapData and MiniRank are nested values,
 * not frames of their own. Requests name the boyfriend by an int id, and mini-game requests add a
 * MiniGameType. Most replies put their error code at tag 1 and the payload after it. Requests and
 * replies pair up only by their ProtoIDs; no field links them.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    // 男友约会地图与小游戏
    [ProtoContract]
    public class MapData
    {
        [ProtoMember(1)]
        public int Id;

        /// <summary>
        /// This uses the same StateInBoyFriend enum as BoyFriend.DatingScenarios, so a map and each
        /// dating scenario share one set of states.
        /// </summary>
        [ProtoMember(2)]
        public StateInBoyFriend CurrentMapState;
    }

    [ProtoContract]
    public class MiniRank
    {
        [ProtoMember(1)]
        public int rank;

        [ProtoMember(2)]
        public string name;

        [ProtoMember(3)]
        public int score;
    }

    [ProtoContract]
    public class SelectBoyFriendReq : ProtoBody
    {
        [ProtoMember(1)]
        public int BoyfriendId;
    }

    [ProtoContract]
    public class PayUnlockBoyFriendReq : ProtoBody
    {
    }

    [ProtoContract]
    public class PayUnlockBoyFriendRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class PayUnlockMapReq : ProtoBody
    {
    }

    [ProtoContract]
    public class PayUnlockMapRsp : ProtoBody
    {
        /// <summary>
        /// This field has no initializer, so a reply without tag 1 decodes with MyMapData null.
        /// </summary>
        [ProtoMember(1)]
        public MapData MyMapData;
    }

    [ProtoContract]
    public class GetDatingRewardReq : ProtoBody
    {
        [ProtoMember(1)]
        public int BoyFriendId;

        [ProtoMember(2)]
        public int CurrentScenarioId;
    }

    [ProtoContract]
    public class GetDatingRewardRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID ErrCode;

        [ProtoMember(2)]
        public int ItemId;
    }

    [ProtoContract]
    public class SendGiftReq : ProtoBody
    {
        [ProtoMember(1)]
        public int BoyfriendId;

        [ProtoMember(2)]
        public int GiftId;

        /// <summary>
        /// Count is a plain int with no range set here, so zero or negative values reach the
        /// handler unchanged.
        /// </summary>
        [ProtoMember(3)]
        public int Count;
    }

    [ProtoContract]
    public class SendGiftRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID ErrCode;

        [ProtoMember(2)]
        public int GiftId;

        [ProtoMember(3)]
        public int EventId;
    }

    [ProtoContract]
    public class UpdateLoveNoteNtf : ProtoBody
    {
        [ProtoMember(1)]
        public string version;

        [ProtoMember(2)]
        public int BoyFriendId;

        [ProtoMember(3)]
        public ELoveNoteType type;

        /// <summary>
        /// The meaning of value depends on type; one message carries a single ELoveNoteType and
        /// value pair for one boyfriend.
        /// </summary>
        [ProtoMember(4)]
        public int value;
    }

    [ProtoContract]
    public class MiniGameRsltReq : ProtoBody
    {
        [ProtoMember(1)]
        public int boyFriendID;

        [ProtoMember(2)]
        public MiniGameType miniGameType;

        [ProtoMember(3)]
        public int score;
    }

    [ProtoContract]
    public class MiniGameRsltRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errorCode;

        /// <summary>
        /// When errorCode is not success, grade, isTrigerTheDate and DateID may simply be their
        /// defaults (0 or false) if the sender did not set them.
        /// </summary>
        [ProtoMember(2)]
        public ScoreGrade grade;

        [ProtoMember(3)]
        public bool isTrigerTheDate;

        [ProtoMember(4)]
        public int DateID;
    }

    [ProtoContract]
    public class PayPassMiniGameReq : ProtoBody
    {
        [ProtoMember(1)]
        public int boyFriendID;

        [ProtoMember(2)]
        public MiniGameType miniGameType;
    }

    [ProtoContract]
    public class GetMiniLeaderboardReq : ProtoBody
    {
        [ProtoMember(1)]
        public int type;
    }

    [ProtoContract]
    public class GetMiniLeaderboardRsp : ProtoBody
    {
        /// <summary>
        /// selfRank and percent describe the caller. Each MiniRank entry in ranks carries its own
        /// rank number, so the list order alone need not give the rank.
        /// </summary>
        [ProtoMember(1)]
        public int selfRank;

        [ProtoMember(2)]
        public int percent;

        [ProtoMember(3)]
        public List<MiniRank> ranks = new List<MiniRank>();
    }
}
