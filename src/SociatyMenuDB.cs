using System;
using System.Collections.Generic;
using Protocols;
using UnityEngine;

/// <summary>
/// The member menu of the guild manager: one entry per adjustment, with the position it gives
/// (President for kicking, which gives none).
/// </summary>
public class SociatyMenuDB : AutoImportDatabase
{
    [DbField(DbFieldType.List)]
    public List<SociatyMenu> Datas = new List<SociatyMenu>();
}

[Serializable]
public class SociatyMenu
{
    public PositionAdjust Adjust;
    public string Name;
    public GuildPosition Position;
}
