using System;
using System.Collections.Generic;
using Protocols;
using UnityEngine;

/// <summary>
/// The wish kinds of the treasure box (pictures, effects, the mall they lead to) and the looks of
/// those malls.
/// </summary>
public class TreasureWishDB : SingletonVirtualDataBase<TreasureWishDB>
{
    [DbField(DbFieldType.List)]
    public List<TreasureWishData> WishDatas = new List<TreasureWishData>();
    public List<TreasureMallViewData> MallViews = new List<TreasureMallViewData>();

    public List<int> GetAllWishType()
    {
        return WishDatas.ConvertAll(m => m.WishType);
    }

    public TreasureWishData GetWishDataByType(int wishType)
    {
        return WishDatas.Find(m => m.WishType == wishType);
    }

    public TreasureMallViewData GetMallVeiwByMallType(TreasureMallType mallType)
    {
        return MallViews.Find(m => m.MallType == mallType);
    }
}

[Serializable]
public class TreasureWishData
{
    public int WishType;
    public TreasureMallType MallType;
    public string WishTips;
    public string WishButtonTips;
    public string WishBG;
    public string WishFG;
    /// <summary>
    /// ';'-separated effect names.
    /// </summary>
    public string WishEffect = string.Empty;
}

[Serializable]
public class TreasureMallViewData
{
    public TreasureMallType MallType;
    public string Name;
    public string TokenIcon;
    public RewardType Reward;
    public bool TokenCanClick;
}
