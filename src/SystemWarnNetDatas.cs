/*
 * Tracks a per-system warning flag from the server and broadcasts SystemWarnChange with the
 * effective state whenever a flag changes. Serialize replaces all flags from a full response and
 * broadcasts each one, while UpdateState changes a single flag. FetchState turns a stored flag
 * into the shown warning, also weighing whether the guild was already opened today and the
 * system's unlock warn type. UpdateUnlockState only sets the achievement and guild open fields.
 */
using System.Collections.Generic;
using Protocols;
using Common;
using UnityEngine;

public class SystemWarnNetDatas
{
    Dictionary<ESystemType, bool> systemStates = new Dictionary<ESystemType, bool>();

    public bool IsAchievementOpen;//显示成就按钮时置true，在成就按钮消失时置false
    public bool IsSociatyOpen;//显示工会连接时置true，工会连接按钮在消失时置false
    public bool IsDecomposeOpen;//显示分解按钮时置true，在分解按钮消失时置false
    public bool IsElectionIOpen;//领袖选举是否开启

    public void Serialize(GetNoviceSystemStateRsp rsp)
    {
        // The response's dictionary becomes the stored state; systems missing from it then read as
        // false.
        systemStates = rsp.SystemStates;
        foreach (var state in systemStates)
        {
            Messenger<MsgGlobal>.Broadcast(MsgGlobal.SystemWarnChange, state.Key,FetchState(state.Key));
        }
    }
    public void UpdateState(NoviceSystemStateUpdateNtf ntf)
    {
        systemStates[ntf.SystemType] = ntf.State;
        // The broadcast carries the state from FetchState, which may be false even when ntf.State
        // is true.
        Messenger<MsgGlobal>.Broadcast(MsgGlobal.SystemWarnChange, ntf.SystemType, FetchState(ntf.SystemType));
    }

    public void UpdateUnlockState(SystemUnlockNtf ntf)
    {
        if (ntf == null)
        {
            return;
        }
        // Only Achievement and Guild are acted on; other unlocked types are ignored here.
        foreach (var warn in ntf.SystemTypes)
        {
            if (warn == Protocols.ESystemType.Achievement)
            {
                IsAchievementOpen = true;
                Logger.Log("[SystemWarn] AchievementOpen.");

            }
            if (warn == ESystemType.Guild)
            {
                IsSociatyOpen = true;
                Logger.Log("[SystemWarn] SociatyOpen.");
            }
        }
    }

    public bool FetchState(ESystemType sysType)
    {
        bool ret;
        // Unknown systems and stored false both give false.
        if (systemStates.TryGetValue(sysType,out ret))
        {
            if (!ret)
            {
                return false;
            }

            // The guild warning is hidden once the guild was opened today.
            if(sysType== ESystemType.Guild && GameRecordConfig.TodayOpenSociaty)
            {
                return false;
            }
            
            // Systems without unlock data, or with a warn type other than None or Level, give
            // false; Level requires the level check on WarnLimit to pass.
            SystemUnlockdata data = SystemUnlockDB.Instance.GetData(sysType);
            if(data!=null)
            {
                if (data.WarnType == SystemWarnType.None)
                {
                    return true;
                }
                if (data.WarnType == SystemWarnType.Level)
                {
                    return GlobalNetworkDB.Instance.CheckLevelPassed(data.WarnLimit);
                }
            }
        }
        return false;
    }

}
