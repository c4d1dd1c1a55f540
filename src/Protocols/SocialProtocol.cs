/*
 * Defines the protobuf-net messages for searching for and removing a friend by role id; each reply
 * carries an Error.ErrorID.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SearchFriendReq : ProtoBody
    {
        [ProtoMember(1)]
        public ulong roleId;
    }

    [ProtoContract]
    public class SearchFriendRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID error;

        [ProtoMember(2)]
        public FriendInfo info;

        [ProtoMember(3)]
        public bool canApply;
    }

    [ProtoContract]
    public class RemoveFriendReq : ProtoBody
    {
        [ProtoMember(1)]
        public ulong roleId;
    }

    [ProtoContract]
    public class RemoveFriendRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID error;

        /// <summary>
        /// The reply carries the roleId itself, so its handler can act on it without keeping the
        /// request.
        /// </summary>
        [ProtoMember(2)]
        public ulong roleId;
    }
}
