using System;
using ProtoBuf;

namespace Protocols
{
    /// <summary>
    /// Local events that the session posts into its own queue; the server never sends them and
    /// the client may not send them. Their numbers lie in module 0, which the table leaves free.
    /// </summary>
    public class ProtoIDReserve : ProtoID
    {
        public static ProtoID CMD_SERVER_CONNECTED;
        public static ProtoID CMD_SERVER_DISCONNECTED;

        protected ProtoIDReserve(ushort protoIDIn, Type bodyTypeIn, string nameIn, bool clientIn, bool visibleIn)
            : base(protoIDIn, bodyTypeIn, nameIn, clientIn, visibleIn)
        {
        }

        static ProtoIDReserve()
        {
            CMD_SERVER_CONNECTED = new ProtoIDReserve(1, typeof(ServerConnected), "CMD_SERVER_CONNECTED", false, true);
            CMD_SERVER_DISCONNECTED = new ProtoIDReserve(2, typeof(ServerDisconnected), "CMD_SERVER_DISCONNECTED", false, true);
        }
    }

    [ProtoContract]
    public class ServerConnected : ProtoBody
    {
        [ProtoMember(1)]
        public bool success;
    }

    [ProtoContract]
    public class ServerDisconnected : ProtoBody
    {
        [ProtoMember(1)]
        public DisconnReason reason;
    }
}
