/*
 * Defines the protobuf-net messages for the suit list, suit states, the suit reward and saved
 * custom suits. List and state data travel as plain int ids and int-to-int maps, with CustomSuit
 * as the only nested record. Replies and notifications reuse the same shapes, so SuitListRsp and
 * SuitUpdateNtf both carry a List<int>.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class CustomSuit
    {
        [ProtoMember(1)]
        public string name;

        /// <summary>
        /// Initialized so an instance never holds a null list; entries are int ids kept in the
        /// order they were added.
        /// </summary>
        [ProtoMember(2)]
        public List<int> equips = new List<int>();

        [ProtoMember(3)]
        public int UnlockVipGrade;
    }

    [ProtoContract]
    public class SuitListReq : ProtoBody
    {
    }

    [ProtoContract]
    public class SuitListRsp : ProtoBody
    {
        [ProtoMember(1)]
        public List<int> suits = new List<int>();
    }

    [ProtoContract]
    public class SuitUpdateNtf : ProtoBody
    {
        [ProtoMember(1)]
        public List<int> suits = new List<int>();
    }

    [ProtoContract]
    public class SuitStateListReq : ProtoBody
    {
    }

    [ProtoContract]
    public class SuitStateListRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Dictionary<int, int> sates = new Dictionary<int, int>();
    }

    [ProtoContract]
    public class SuitStateUpdateNtf : ProtoBody
    {
        [ProtoMember(1)]
        public int suit;

        [ProtoMember(2)]
        public int state;
    }

    [ProtoContract]
    public class SuitRewardPutReq : ProtoBody
    {
    }

    [ProtoContract]
    public class SuitRewardPutRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class SaveCustomSuitReq : ProtoBody
    {
        [ProtoMember(1)]
        public int pos;

        [ProtoMember(2)]
        public CustomSuit suit = new CustomSuit();
    }

    [ProtoContract]
    public class SaveCustomSuitRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID error;
    }

    [ProtoContract]
    public class GetSelfBoardInfoReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GetSelfBoardInfoRsp : ProtoBody
    {
        /// <summary>
        /// Unlike the other replies here, this error is a plain int rather than an Error.ErrorID,
        /// so it travels as a bare number.
        /// </summary>
        [ProtoMember(1)]
        public int errorcode;

        /// <summary>
        /// Both maps are keyed by int and start empty, like the lists above.
        /// </summary>
        [ProtoMember(2)]
        public Dictionary<int, CustomSuit> suits = new Dictionary<int, CustomSuit>();

        [ProtoMember(3)]
        public Dictionary<int, int> states = new Dictionary<int, int>();
    }
}
