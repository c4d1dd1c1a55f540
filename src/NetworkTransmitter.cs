/*
 * Queues outgoing bodies and releases them one per TrySendProtocol call, and only while CanSend is
 * true. NetworkLogic calls TrySendProtocol every frame and switches CanSend on when connected and
 * off when disconnected.
 */
using Protocols;
using System;
using System.Collections.Generic;
using UnityEngine;

public class NetworkTransmitter
{
    private Queue<ProtoBody> m_DispatcherQueue = new Queue<ProtoBody>();

    public NetworkTransmitter()
    {

    }
    /// <summary>
    /// Can only be set from outside and defaults to false, so bodies queued before a successful
    /// connect wait in the queue.
    /// </summary>
    public bool CanSend { set; private get; }

    public void SendProtocol(ProtoBody body)
    {
        m_DispatcherQueue.Enqueue(body);
    }

    public void ClearMsgPool()
    {
        m_DispatcherQueue.Clear();
    }

    public void TrySendProtocol()
    {
        if (!CanSend)
        {
            return;
        }
       
        // Exceptions from sending are logged, and the body already dequeued is not requeued.
        try
        {
            if (NetworkController.Instance != null)
            {
                if (m_DispatcherQueue.Count > 0)
                {
                    ProtoBody proto = m_DispatcherQueue.Dequeue();
                    NetworkController.Instance.SendMessage(proto);
                }
            }
            else
            {
                Logger.LogError("NetworkController.Instance is null");
            }
        }
        catch (Exception e)
        {
            Logger.LogException(e);
        }
    }
}
