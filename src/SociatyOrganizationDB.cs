using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 协会等级: per guild level the total exp it starts at, the exp to the next level and the
/// member limit.
/// </summary>
public class SociatyOrganizationDB : AutoImportDatabase
{
    [DbField(DbFieldType.List)]
    public List<SociatyOrganization> Organizations = new List<SociatyOrganization>();

    public SociatyOrganization GetData(int level)
    {
        return Organizations.Find(m => m.Level == level);
    }

    /// <summary>
    /// The level whose start exp is the highest the total exp reaches (the first row's level when
    /// it reaches none).
    /// </summary>
    public int GetLevelByExp(int exp)
    {
        SociatyOrganization reached = null;
        foreach (SociatyOrganization org in Organizations)
        {
            if (exp >= org.Experience && (reached == null || org.Experience >= reached.Experience))
            {
                reached = org;
            }
        }
        if (reached == null)
        {
            return Organizations.Count > 0 ? Organizations[0].Level : 0;
        }
        return reached.Level;
    }

    /// <summary>
    /// How many more members toLevel allows than fromLevel.
    /// </summary>
    public int GetMemberDiff(int fromLevel, int toLevel)
    {
        SociatyOrganization from = GetData(fromLevel);
        SociatyOrganization to = GetData(toLevel);
        return to != null && from != null ? to.MemberCount - from.MemberCount : 0;
    }
}

[Serializable]
public class SociatyOrganization
{
    public int Level;
    public int Experience;
    public int LevelExp;
    public int MemberCount;
}
