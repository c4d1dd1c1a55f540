/*
 * Scene and line messages: creating, joining, leaving and kicking in a scene, listing scenes and
 * players outside one, and switching line. Every class here is empty, so each encodes as a
 * zero-byte body and its frame is only the 6-byte header. All meaning lies in the ProtoID that
 * Protocol writes and reads. A field added later needs a ProtoMember tag, or the serializer does
 * not encode it.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerCreateSceneReq : ProtoBody
    {
    }

    [ProtoContract]
    public class PlayerCreateSceneRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class PlayerJoinSceneReq : ProtoBody
    {
    }

    [ProtoContract]
    public class PlayerJoinSceneReqFailRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class PlayerLeaveSceneReq : ProtoBody
    {
    }

    [ProtoContract]
    public class PlayerKickPlayerInSceneReq : ProtoBody
    {
    }

    [ProtoContract]
    public class PlayerKickPlayerInSceneFailRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class SceneBriefInfoListReq : ProtoBody
    {
    }

    [ProtoContract]
    public class SceneBriefInfoListRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class PlayerListOutOfSceneReq : ProtoBody
    {
    }

    [ProtoContract]
    public class PlayerListOutOfSceneRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class PlayerSwitchLineReq : ProtoBody
    {
    }

    [ProtoContract]
    public class PlayerSwitchLineRsp : ProtoBody
    {
    }
}
