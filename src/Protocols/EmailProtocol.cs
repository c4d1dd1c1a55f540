/*
 * Declares protobuf-net messages for mail: drawing one attachment, named by a manager identity and
 * a 64-bit mail item id, and deleting mail, whose bodies carry no fields.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DrawMailAttacherReq : ProtoBody
    {
        [ProtoMember(1)] public ManagerIdentityBody managerId;
        [ProtoMember(2)] public long mailItemId;
    }

    [ProtoContract]
    public class DrawMailAttacherRsp : ProtoBody
    {
        [ProtoMember(1)] public Error.ErrorID error;
    }

    [ProtoContract]
    public class DeleteMailReq : ProtoBody
    {
    }

    [ProtoContract]
    public class DeleteMailRsp : ProtoBody
    {
    }
}
