/*
 * Defines two protobuf-serialized message bodies, each pairing a role id with a list of item
 * records; the tag numbers set their wire fields.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GmItemListRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ulong roleId;

        /// <summary>
        /// Starts as an empty list rather than null.
        /// </summary>
        [ProtoMember(2)]
        public List<ItemInfo> items = new List<ItemInfo>();
    }

    [ProtoContract]
    public class GmItemEditReq : ProtoBody
    {
        [ProtoMember(1)]
        public ulong roleId;

        [ProtoMember(2)]
        public List<ItemInfo> items = new List<ItemInfo>();
    }
}
