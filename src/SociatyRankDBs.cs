using System.Collections.Generic;
using Otome.SocialDatas;
using UnityEngine;

/// <summary>
/// The guild map's daily rank rewards of a member, by rank tier (Id: the lowest rank of the tier).
/// </summary>
public class SociatyMapSelfRankInfoDB : SingletonVirtualDataBase<SociatyMapSelfRankInfoDB>
{
    [DbField(DbFieldType.List)]
    public List<SociatySelfRankAwarData> Awards = new List<SociatySelfRankAwarData>();

    protected override void ImportFinished()
    {
        Awards.Sort((a, b) => a.Id - b.Id);
    }

    /// <summary>
    /// The last tier starting at or before rank (null for a rank before the first tier).
    /// </summary>
    public SociatySelfRankAwarData GetSelfRankRewardData(int rank)
    {
        SociatySelfRankAwarData tier = null;
        foreach (SociatySelfRankAwarData award in Awards)
        {
            if (award.Id <= rank)
            {
                tier = award;
            }
        }
        return tier;
    }
}

/// <summary>
/// The guild's daily rank rewards, by star count.
/// </summary>
public class SociatyRankAwardDB : SingletonVirtualDataBase<SociatyRankAwardDB>
{
    [DbField(DbFieldType.List)]
    public List<SociatyRankAwardData> Awards = new List<SociatyRankAwardData>();

    public SociatyRankAwardData GetRankAwardDataByType(int star)
    {
        return Awards.Find(m => m.TaskId == star);
    }
}
