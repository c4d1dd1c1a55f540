/*
 * Message bodies for the gateway heartbeat and kick, account login and relogin, logout, role
 * listing and selection, scene loading, server time, day rollover, random names and system
 * enabling. Each class derives from ProtoBody, so it travels as the body of a frame. Protocol.Read
 * finds the class for a frame from its ProtoID. Only the ProtoMember tags, not the field names,
 * decide what a peer decodes. The classes with no members serialize to zero bytes, so their frame
 * is the 6-byte header alone (length 2 plus the ProtoID), and the ID carries all the meaning.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    // 网关: 心跳与踢下线
    [ProtoContract]
    public class HeartbeatCfgNtf : ProtoBody
    {
        [ProtoMember(1)]
        public int interval;
    }

    [ProtoContract]
    public class HeartbeatInfo : ProtoBody
    {
    }

    [ProtoContract]
    public class HeartbeatInfoRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class KickNtf : ProtoBody
    {
        [ProtoMember(1)]
        public KickReason reason;
    }

    // 登录
    [ProtoContract]
    public class UserLoginReq : ProtoBody
    {
        /// <summary>
        /// Tags 1 to 5 match ReloginReq field for field, so both requests carry the same
        /// credentials in the same wire layout. A change to one must be made to the other to keep
        /// them aligned.
        /// </summary>
        [ProtoMember(1)]
        public ushort platformType;

        [ProtoMember(2)]
        public string account;

        [ProtoMember(3)]
        public string password;

        [ProtoMember(4)]
        public string puid;

        [ProtoMember(5)]
        public string token;
    }

    [ProtoContract]
    public class UserLoginRsp : ProtoBody
    {
        /// <summary>
        /// A field that is absent on the wire decodes as its type's default. A reply carrying only
        /// errorCode therefore leaves roleID and zoneId at 0, firstLogin false, and the strings
        /// null, since they have no initializer.
        /// </summary>
        [ProtoMember(1)]
        public Error.ErrorID errorCode;

        [ProtoMember(2)]
        public ulong roleID;

        [ProtoMember(3)]
        public string roleName;

        [ProtoMember(4)]
        public string account;

        [ProtoMember(5)]
        public int zoneId;

        [ProtoMember(6)]
        public ushort platformType;

        [ProtoMember(7)]
        public bool firstLogin;
    }

    [ProtoContract]
    public class ReloginReq : ProtoBody
    {
        [ProtoMember(1)]
        public ushort platformType;

        [ProtoMember(2)]
        public string account;

        [ProtoMember(3)]
        public string password;

        [ProtoMember(4)]
        public string puid;

        [ProtoMember(5)]
        public string token;
    }

    [ProtoContract]
    public class ReloginRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errorCode;
    }

    [ProtoContract]
    public class LoginTokenNtf : ProtoBody
    {
        [ProtoMember(1)]
        public string token;
    }

    [ProtoContract]
    public class UserLogoutReq : ProtoBody
    {
        [ProtoMember(1)]
        public ushort Platform;
    }

    [ProtoContract]
    public class UserLogoutRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID ErrCode;
    }

    [ProtoContract]
    public class RoleListReq : ProtoBody
    {
    }

    [ProtoContract]
    public class RoleListRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class RoleListNtf : ProtoBody
    {
    }

    [ProtoContract]
    public class SelectRoleReq : ProtoBody
    {
    }

    [ProtoContract]
    public class SelectRoleRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class RoleLoginNtf : ProtoBody
    {
        /// <summary>
        /// Each value may be a PlayerLoginInfo subtype such as PlayerAttrClientNtf; ProtoInclude
        /// tag 100 on PlayerLoginInfo lets the decoder rebuild it as that subtype. The initializer
        /// gives a new object an empty dictionary, so senders can add entries at once.
        /// </summary>
        [ProtoMember(1)]
        public Dictionary<EPlayerInfoType, PlayerLoginInfo> infos = new Dictionary<EPlayerInfoType, PlayerLoginInfo>();
    }

    [ProtoContract]
    public class SceneLoadComplete : ProtoBody
    {
    }

    [ProtoContract]
    public class SendSystemTimeNtf : ProtoBody
    {
        [ProtoMember(1)]
        public DateTime Now;
    }

    [ProtoContract]
    public class NewDayNtf : ProtoBody
    {
    }

    [ProtoContract]
    public class RandomNameReq : ProtoBody
    {
    }

    [ProtoContract]
    public class RandomNameRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errorCode;

        [ProtoMember(2)]
        public string name;
    }

    [ProtoContract]
    public class SystemEnableReq : ProtoBody
    {
    }

    [ProtoContract]
    public class SystemEnableRsp : ProtoBody
    {
    }
}
