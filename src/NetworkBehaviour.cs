using System.Collections.Generic;
using Protocols;
using UnityEngine;

/// <summary>
/// Base of the scripts that handle server messages. AddNetworkHandler registers with
/// NetworkChangeManager, through which NetworkLogic dispatches every received Protocol; the
/// handlers go away when the behaviour is destroyed. A subclass that declares its own OnDestroy
/// hides the one here, so a handler whose behaviour is already destroyed also removes itself the
/// next time its message arrives instead of running.
/// </summary>
public class NetworkBehaviour : MonoBehaviour
{
    class HandlerEntry
    {
        public ProtoID Id;
        public NetworkEventHandler Handler;
        public NetworkEventHandler Registered;
    }

    public RoleCreation.Actor CurFitting;

    private List<HandlerEntry> m_Handlers = new List<HandlerEntry>();

    /// <summary>
    /// The same handler for the same id is registered once, so registering again on every enable
    /// does not make it run twice.
    /// </summary>
    public void AddNetworkHandler(ProtoID id, NetworkEventHandler handler)
    {
        foreach (HandlerEntry e in m_Handlers)
        {
            if (e.Id == id && e.Handler == handler)
            {
                return;
            }
        }
        HandlerEntry entry = new HandlerEntry();
        entry.Id = id;
        entry.Handler = handler;
        entry.Registered = delegate(Protocol msg)
        {
            if (this == null)
            {
                NetworkChangeManager.Unregister(entry.Id, entry.Registered);
                return;
            }
            entry.Handler(msg);
        };
        m_Handlers.Add(entry);
        NetworkChangeManager.Register(id, entry.Registered);
    }

    public virtual void OnEnableEx()
    {
    }

    public virtual void OnDisableEx()
    {
    }

    public virtual void OnDestroyEx()
    {
    }

    void OnEnable()
    {
        OnEnableEx();
    }

    void OnDisable()
    {
        OnDisableEx();
    }

    void OnDestroy()
    {
        foreach (HandlerEntry e in m_Handlers)
        {
            NetworkChangeManager.Unregister(e.Id, e.Registered);
        }
        m_Handlers.Clear();
        OnDestroyEx();
    }
}
