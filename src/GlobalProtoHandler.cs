/*
 * Registers handlers for the novice system-state query response and the system-state push. It
 * keeps its own id-to-handler map so the handlers can be removed from NetworkChangeManager later.
 * Both handlers parse the message, drop it when parsing yields null, and pass the result to
 * SystemWarnNetDatas.
 */
using System.Collections.Generic;
using Protocols;

public class GlobalProtoHandler
{
    private Dictionary<Protocols.ProtoID, NetworkEventHandler> handlers = new Dictionary<Protocols.ProtoID, NetworkEventHandler>();

    public GlobalProtoHandler()
    {
        RegHandlers();
    }

    public void RegHandlers()
    {
        Register(Protocols.ProtoID.CMD_GUIDE_GETSYSTEMSTATE_RSP, OnGetSystemStateRsp);
        Register(Protocols.ProtoID.CMD_GUIDE_STATEUPDATE_NTF, OnSystemStateUpdateNtf);
    }

    /// <summary>
    /// 系统开启推送
    /// </summary>
    void OnSystemStateUpdateNtf(Protocols.Protocol msgentry)
    {
        Protocols.NoviceSystemStateUpdateNtf msg =
            NetworkLogic.ParseProtocol<Protocols.NoviceSystemStateUpdateNtf>(msgentry);
        if (null == msg)
            return;

        NetDataMgr.GetNetData<SystemWarnNetDatas>().UpdateState(msg);
    }

    /// <summary>
    /// 系统开启查询返回
    /// </summary>
    void OnGetSystemStateRsp(Protocols.Protocol msgentry)
    {
        Protocols.GetNoviceSystemStateRsp msg =
            NetworkLogic.ParseProtocol<Protocols.GetNoviceSystemStateRsp>(msgentry);
        if (null == msg)
            return;

        // A non-zero error code is logged, and the stored state is left unchanged.
        if (msg.ErrCode != 0)
        {
            Logger.LogWarning("[GlobalProtoHandler] GetNoviceSystemStateRsp Error = " + msg.ErrCode);
            return;
        }

        NetDataMgr.GetNetData<SystemWarnNetDatas>().Serialize(msg);
    }

    public void CleanHandlers()
    {
        // Detaches every handler this instance registered, then empties the map.
        foreach (KeyValuePair<Protocols.ProtoID, NetworkEventHandler> kvp in handlers)
        {
            NetworkChangeManager.Unregister(kvp.Key, kvp.Value);
        }
        handlers.Clear();
    }

    private void Register(Protocols.ProtoID id, NetworkEventHandler handler)
    {
        if (null == handler)
            return;

        // The same delegate instance goes into the map and into NetworkChangeManager, so
        // CleanHandlers and Unregister can remove it there.
        handlers[id] = handler;
        NetworkChangeManager.Register(id, handler);
    }

    public void Unregister(Protocols.ProtoID id)
    {
        NetworkEventHandler handler;
        if (handlers.TryGetValue(id, out handler))
        {
            // Detaches from NetworkChangeManager only; the entry stays in handlers.
            NetworkChangeManager.Unregister(id, handler);
        }
    }
}
