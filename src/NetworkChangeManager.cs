/*
 * Routes incoming protocol messages to handlers. A static map holds one multicast delegate per
 * protocol id; Register builds it up and Unregister trims it. Notify invokes the delegate for an
 * id and then hides the waiting loading screen, except for the ids in NotHideLoadingProtos.
 */
using System.Collections.Generic;
using Protocols;
using System.Linq;
using System;

public static class NetworkChangeManager
{
    static Dictionary<Protocols.ProtoID, NetworkEventHandler> s_NetworkMsgMap = new Dictionary<Protocols.ProtoID, NetworkEventHandler>();

    public static ProtoID[] NotHideLoadingProtos = { ProtoID.CMD_GATE_HEARTBEATCFG_NTF, ProtoIDReserve.CMD_SERVER_CONNECTED, ProtoIDReserve.CMD_SERVER_DISCONNECTED };

    public static void Register(Protocols.ProtoID subject, NetworkEventHandler observer)
    {
        if (s_NetworkMsgMap.ContainsKey(subject))
        {
            // Skips only when the stored delegate equals the observer as a whole. Otherwise the
            // observer is chained onto the existing ones.
            if (s_NetworkMsgMap[subject].Equals(observer))
            {
                return;
            }

            s_NetworkMsgMap[subject] += observer;
        }
        else
        {
            s_NetworkMsgMap.Add(subject, observer);
        }
    }

    public static void Unregister(Protocols.ProtoID subject, NetworkEventHandler observer)
    {
        if (s_NetworkMsgMap.ContainsKey(subject))
        {
            s_NetworkMsgMap[subject] -= observer;

            // Removing the last observer leaves null, so the key is dropped and the map holds no
            // empty entries.
            if (s_NetworkMsgMap[subject] == null)
            {
                s_NetworkMsgMap.Remove(subject);
            }
        }
    }

    public static void Notify(Protocols.ProtoID subject, Protocols.Protocol msg)
    {
        NetworkEventHandler protocolHandler = null;
        // Ids with no registered handler are ignored silently.
        if (s_NetworkMsgMap.TryGetValue(subject, out protocolHandler))
        {
            try
            {
                if (null == protocolHandler)
                    return;
                protocolHandler(msg);
                // The waiting screen is hidden only after the handler returns without throwing.
                // Exceptions are logged, with their inner exception, and are not rethrown.
                if (LoadingManager.Instance != null && !NotHideLoadingProtos.Contains(subject))
                {
                    LoadingManager.Instance.Hide(LoadingType.Waiting, false);
                }
            }
            catch (Exception e)
            {
                Logger.LogException( e);
                if (e.InnerException != null)
                {
                    Logger.LogException(e.InnerException);
                }
            }
        }

    }
}
