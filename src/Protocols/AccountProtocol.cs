/*
 * protobuf-net contracts for creating an account or a role and for renaming, where each
 * ProtoMember number is a wire tag shared with the server. CreateAccountRsp and ChangeNameRsp
 * embed the request they answer as tag 1, so a handler reads what was asked next to errorCode.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class CreateAccountReq : ProtoBody
    {
        [ProtoMember(1)] public ushort platformType;
        [ProtoMember(2)] public string account;
        [ProtoMember(3)] public string password;
    }

    [ProtoContract]
    public class CreateAccountRsp : ProtoBody
    {
        [ProtoMember(1)] public CreateAccountReq req;
        [ProtoMember(2)] public Error.ErrorID errorCode;
    }

    [ProtoContract]
    public class CreateGmAccountRsp : ProtoBody
    {
    }

    /// <summary>
    /// Carries no fields; the message type alone is the request.
    /// </summary>
    [ProtoContract]
    public class CreateRoleReq : ProtoBody
    {
    }

    [ProtoContract]
    public class CreateRoleRsp : ProtoBody
    {
        [ProtoMember(1)] public Error.ErrorID errorCode;
    }

    [ProtoContract]
    public class ChangeNameReq : ProtoBody
    {
        [ProtoMember(1)] public string name;
        [ProtoMember(2)] public bool IsIntroduction;
    }

    [ProtoContract]
    public class ChangeNameRsp : ProtoBody
    {
        [ProtoMember(1)] public ChangeNameReq req;
        [ProtoMember(2)] public Error.ErrorID errorCode;
    }
}
