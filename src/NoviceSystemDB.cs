/*
 * Looks up the configuration row for a novice system and answers questions about it. Each query
 * goes through GetSystemInfo, which logs a warning and returns null when the system has no row.
 */
#region using

using UnityEngine;
using System.Collections.Generic;
using Protocols;

#endregion

public class NoviceSystemDB : AutoImportDatabase
{
    #region variable

    [DbField(DbFieldType.List)]
    public List<NoviceSystemInfo> Systems = new List<NoviceSystemInfo>();

    #endregion

    #region public function

    public NoviceSystemInfo GetSystemInfo(NoviceSystem sys)
    {
        NoviceSystemInfo info = Systems.Find(
            delegate(NoviceSystemInfo infos)
            {
                return infos.System == sys;
            });
        if (info == null)
        {
            Logger.LogWarning(string.Format("Can't find NoviceSystemInfo for {0}", sys));
        }

        return info;
    }

    public int GetStartGroup(NoviceSystem sys, bool isNormal)
    {
        var info = GetSystemInfo(sys);
        // A missing system gives start group 0. Otherwise, isNormal true picks StartGroup and
        // false picks BreakStartGroup.
        if (info == null)
        {
            return 0;
        }

        return isNormal?info.StartGroup:info.BreakStartGroup;
    }

    public bool IsOpen(NoviceSystem sys)
    {
        NoviceSystemInfo info = GetSystemInfo(sys);
        if (info == null)
        {
            return false;
        }

        return info.IsOpen;
    }

    public bool IsLastGroup(NoviceSystem sys, int groupId)
    {
        NoviceSystemInfo info = GetSystemInfo(sys);
        // When the system has no row, every group counts as the last one.
        if (info == null)
        {
            return true;
        }

        return info.LastGroup == groupId;
    }

    #endregion
}
