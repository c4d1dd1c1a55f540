/*
 * Finds the first award whose GroupId equals the given guide id and returns that award's own
 * Rewards list, not a copy. Returns null when no award matches.
 */
#region using

using UnityEngine;
using System.Collections.Generic;
using Protocols;
#endregion

public class NoviceAwardDB : AutoImportDatabase
{
    #region variables

    [DbField(DbFieldType.List)]
    public List<NoviceAward> Awards = new List<NoviceAward>();

    #endregion

    #region function

    public List<RewardItem> GetAwards(int guideId)
    {
        var award = Awards.Find((NoviceAward noviceAward) => { return noviceAward.GroupId == guideId; });
        if (award != null)
        {
            return award.Rewards;
        }

        return null;
    }

    #endregion
}
