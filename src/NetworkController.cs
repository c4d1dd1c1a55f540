/*
 * Wraps one Session as a process-wide singleton. Connect resolves the server to an address and
 * opens the session. SendMessage logs and forwards outgoing protocols, and GetMessage pulls one
 * received protocol per call and logs it before returning it. Connect also registers protobuf-net
 * serialize and deserialize delegates with ProtoBody, so bodies are encoded through this class.
 * EndConnect and Disconnect pass through to the session, and EndConnect also drops any queued
 * protocols.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Network;
using Protocols;
using UnityEngine;

public class NetworkController
{
    NetworkController()
    {
        // Runs while the static _instance initializer builds the singleton; the session field
        // initializer has already run, since instance field initializers execute before the
        // constructor body.
        session.Init();
    }

    public Protocol GetMessage()
    {
        // Null means nothing is waiting; NetworkLogic.Update calls this in a loop until null to
        // drain everything received.
        Protocol proto = session.GetMessage();
        if (proto != null)
        {
            // The two reserved connection-status IDs get their own log lines; every other protocol
            // is logged with its ID, body size and a local time stamp.
            if (proto.GetID() == ProtoIDReserve.CMD_SERVER_CONNECTED)
            {
                ServerConnected body = (ServerConnected)proto.GetBody();
                if (body.success)
                {
                    Logger.Log("CONNECTED");
                }
                else
                {
                    Logger.LogWarning("CONNECT FAILED");
                }
            }
            else if (proto.GetID() == ProtoIDReserve.CMD_SERVER_DISCONNECTED)
            {
                Logger.Log("DISCONNECTED");
            }
            else
            {
                DateTime now = DateTime.Now;
                // Fields are not zero-padded, so 9:05:03.007 is logged as 9:5:3.7.
                string timeNow = string.Format("{0}:{1}:{2}.{3}", now.Hour, now.Minute, now.Second, now.Millisecond);
                Logger.Log("[RECV]" + proto.GetID() + " (" + proto.GetBodySize() + ") " + timeNow);
            }
        }
        return proto;
    }

    public void Connect(string server, int port)
    {
        // Registered again on each Connect call, ahead of opening the session.
        ProtoBody.RegisterSerializeFunc(SerializeProto, DeserializeProto);
        try
        {
            IPAddress ip = null;
            // Only names containing .com, .net or .cn go through DNS, and the first returned
            // address is used; anything else must parse as a literal IP, otherwise Parse throws
            // and the catch below logs it without connecting.
            if (server.Contains(".com") || server.Contains(".net") || server.Contains(".cn"))
            {
                IPAddress[] ips = Dns.GetHostAddresses(server);
                if (ips.Length > 0)
                {
                    ip = ips[0];
                }
            }
            else
            {
                ip = IPAddress.Parse(server);
            }

            Logger.Log(string.Format("Connect: {0}:{1}", server, port));
            // If DNS returned no addresses, ip stays null and no connection is attempted, with
            // nothing logged beyond the line above.
            if (ip != null)
            {
                session.Connect(new IPEndPoint(ip, port));
            }
        }
        catch (System.Exception e)
        {
            Logger.LogException(e);
        }
    }

    public void EndConnect()
    {
        session.EndConnect();
        session.ClearProtoList();
    }

    public void Disconnect()
    {
        Logger.Log("Disconnect");
        session.Disconnect();
    }

    public void SendMessage(Protocol proto)
    {
        DateTime now = DateTime.Now;
        string timeNow = string.Format("{0}:{1}:{2}.{3}", now.Hour, now.Minute, now.Second, now.Millisecond);
        Logger.Log(string.Format("[SEND] {0} {1}", proto.GetID(), timeNow));
        session.SendMessage(proto);
    }

    public void SendMessage(ProtoBody body)
    {
        Protocol proto = new Protocol(body);
        SendMessage(proto);
    }

    void SerializeProto(System.IO.Stream stream, ProtoBody body)
    {
        ProtoBuf.Serializer.NonGeneric.Serialize(stream, body);
    }

    ProtoBody DeserializeProto(System.IO.Stream stream, Type bodyType)
    {
        return ProtoBuf.Serializer.NonGeneric.Deserialize(bodyType, stream) as ProtoBody;
    }

    readonly Session session = new Session();

    /// <summary>
    /// Created once, when the class is first used; all other code reaches the session through
    /// Instance.
    /// </summary>
    private static readonly NetworkController _instance = new NetworkController();
    public static NetworkController Instance
    {
        get {
            return _instance;
        }
    }
}
