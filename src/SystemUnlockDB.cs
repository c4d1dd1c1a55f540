using System;
using System.Collections.Generic;
using Common;
using Protocols;
using UnityEngine;

/// <summary>
/// 系统解锁表: per system the text shown while it is locked, when its entry warns (WarnType Level:
/// once level WarnLimit is passed), and the condition the server opens it on (the role's level
/// UnlockGrade, the main-line level UnlockLevelId passed).
/// </summary>
public class SystemUnlockDB : SingletonVirtualDataBase<SystemUnlockDB>
{
    [DbField(DbFieldType.List)]
    public List<SystemUnlockdata> SystemDatas = new List<SystemUnlockdata>();

    public SystemUnlockdata GetData(ESystemType systemType)
    {
        return SystemDatas.Find(m => m.SystemType == systemType);
    }

    public string GetUnlockDesBySystemType(ESystemType systemType)
    {
        SystemUnlockdata data = GetData(systemType);
        return data != null ? data.UnlockDes : string.Empty;
    }
}

namespace Common
{
    [Serializable]
    public class SystemUnlockdata
    {
        public ESystemType SystemType;
        public string UnlockDes;
        public SystemWarnType WarnType;
        public int WarnLimit;
        public int UnlockGrade;
        public int UnlockLevelId;
    }
}
