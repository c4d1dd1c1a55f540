using System;
using System.Collections.Generic;
using Protocols;
using UnityEngine;

/// <summary>
/// 约会区域表: the dating areas, each with the mini game played there.
/// </summary>
public class DateAreaDB : SingletonVirtualDataBase<DateAreaDB>
{
    [DbField(DbFieldType.List)]
    public List<DateAreaInfo> DateAreas = new List<DateAreaInfo>();

    public DateAreaInfo GetAreaInfo(int areaId)
    {
        return DateAreas.Find(m => m.DateAreaId == areaId);
    }

    /// <summary>
    /// The name of the area whose mini game this is.
    /// </summary>
    public string GetAreaName(MiniGameType gameType)
    {
        DateAreaInfo info = DateAreas.Find(m => m.GameId == gameType);
        return info != null ? info.DateAreaName : string.Empty;
    }
}

[Serializable]
public class DateAreaInfo
{
    public int DateAreaId;
    public string DateAreaName;
    public string IconName;
    public MiniGameType GameId;
    public string UnlockDescription;
}
