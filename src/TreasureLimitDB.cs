/*
 * Holds the limited items of each wish kind by stage and, for one wish kind, counts how many there
 * are and how many the player lacks, with the mall it leads to.
 */
using System;
using System.Collections.Generic;
using Protocols;
using UnityEngine;

/// <summary>
/// The limited items of each wish kind, in stages.
/// </summary>
public class TreasureLimitDB : SingletonVirtualDataBase<TreasureLimitDB>
{
    [DbField(DbFieldType.List)]
    public List<TreasureLimitData> LimitDatas = new List<TreasureLimitData>();

    public List<TreasureLimitData> GetLimitDataByWishType(int wishType)
    {
        return LimitDatas.FindAll(m => m.WishType == wishType);
    }

    /// <summary>
    /// All: the wish kind's limited items; Existence: those the player doesn't hold yet.
    /// </summary>
    public WichCacheData GetLimitPlayerDataByWishType(int wishType)
    {
        WichCacheData data = new WichCacheData();
        foreach (TreasureLimitData limit in GetLimitDataByWishType(wishType))
        {
            foreach (int itemId in limit.ItemIds)
            {
                // Every item id of every stage counts once, so an id in two stages counts twice;
                // stages of 3 and 2 items with one owned give 5 in all and 4 not owned.
                data.AllLimitNumber++;
                if (!GameMainController.Instance.GetPackageNetData.OwnedItem(itemId))
                {
                    data.ExistenceLimitNumber++;
                }
            }
        }
        // With no wish row, MallType stays as the new WichCacheData left it.
        TreasureWishData wish = TreasureWishDB.Instance != null ? TreasureWishDB.Instance.GetWishDataByType(wishType) : null;
        if (wish != null)
        {
            data.MallType = wish.MallType;
        }
        return data;
    }
}

[Serializable]
public class TreasureLimitData
{
    public int WishType;
    public string StageName;
    public List<int> ItemIds = new List<int>();
}
