using System;
using System.Collections.Generic;
using Protocols;
using UnityEngine;

/// <summary>
/// 宝箱表: the lottery kinds of the treasure box, grouped by wish type; free draws recover one per
/// RecoveryTime minutes up to MaxFreeTimes.
/// </summary>
public class TreasureBoxDB : SingletonVirtualDataBase<TreasureBoxDB>
{
    [DbField(DbFieldType.List)]
    public List<TreasureBoxData> TreasureBoxDatas = new List<TreasureBoxData>();

    public TreasureBoxData GetTreasureBoxDataByType(int lotteryType)
    {
        return TreasureBoxDatas.Find(m => m.LotteryType == lotteryType);
    }

    public List<int> GetLotteryTypesByWishType(int wishType)
    {
        List<int> types = new List<int>();
        foreach (TreasureBoxData data in TreasureBoxDatas)
        {
            if (data.WishType == wishType)
            {
                types.Add(data.LotteryType);
            }
        }
        return types;
    }
}

[Serializable]
public class TreasureBoxData
{
    public int LotteryType;
    public int WishType;
    public RewardType CostType;
    public int CostValue;
    public int MaxFreeTimes;
    /// <summary>
    /// Minutes per free draw; 0 recovers none.
    /// </summary>
    public int RecoveryTime;
    /// <summary>
    /// Seconds before the lottery opens; 0 has no wait.
    /// </summary>
    public int WaitTime;
    public string DiscountEndTime = string.Empty;

    public bool IsHaveCoolDown()
    {
        return RecoveryTime > 0;
    }

    public bool IsHaveWait()
    {
        return WaitTime > 0;
    }
}
