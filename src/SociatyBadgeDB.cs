using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 协会徽章: the guild emblems; entry 0 is the blank one shown before a choice.
/// </summary>
public class SociatyBadgeDB : AutoImportDatabase
{
    [DbField(DbFieldType.List)]
    public List<BadgeInfo> Infos = new List<BadgeInfo>();

    public string GetSpriteName(int badgeId)
    {
        BadgeInfo info = Infos.Find(m => m.Id == badgeId);
        return info != null ? info.SpriteName : string.Empty;
    }
}

[Serializable]
public class BadgeInfo
{
    public int Id;
    public string SpriteName;
}
