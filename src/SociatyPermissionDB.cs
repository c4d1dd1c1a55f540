/*
 * Answers whether one guild position may make a given adjustment to another, and gives each
 * position its shown name, both by scanning the imported rows in list order.
 */
using System;
using System.Collections.Generic;
using Protocols;
using UnityEngine;

/// <summary>
/// 协会权限: the name of each guild position and which adjustment each position may make to which
/// positions.
/// </summary>
public class SociatyPermissionDB : AutoImportDatabase
{
    [DbField(DbFieldType.List)]
    public List<SociatyPermission> Permissions = new List<SociatyPermission>();
    public List<SociatyPositionName> PositionNames = new List<SociatyPositionName>();

    public bool HasPermission(PositionAdjust adjust, GuildPosition operatorPosition, GuildPosition operatedPosition)
    {
        // True only when a single row has this operator and this adjustment and lists the target
        // position; with no such row the answer is false.
        return Permissions.Exists(m => m.Adjust == adjust && m.Operator == operatorPosition && m.Operated.Contains(operatedPosition));
    }

    public string GetChinese(GuildPosition position)
    {
        SociatyPositionName name = PositionNames.Find(m => m.Position == position);
        // A position with no name row shows its enum name instead.
        return name != null ? name.Name : position.ToString();
    }
}

[Serializable]
public class SociatyPermission
{
    public GuildPosition Operator;
    public PositionAdjust Adjust;
    public List<GuildPosition> Operated = new List<GuildPosition>();
}

[Serializable]
public class SociatyPositionName
{
    public GuildPosition Position;
    public string Name;
}
