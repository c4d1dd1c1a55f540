/*
 * Holds month-card rows as a plain array of reward, descriptions and price, with no lookup
 * methods, so callers read the array directly.
 */
using System;
using UnityEngine;

[Serializable]
public class ActivityMonthCardDB : SingletonVirtualDataBase<ActivityMonthCardDB>
{
    [SerializeField]
    [DbField(DbFieldType.Array)]
    public ActivityMonthCardData[] activityMonthCardData;
}
[Serializable]
public class ActivityMonthCardData
{
    public int RewardDiamond;   /// 点击后直接获得的金币
    public string DesBefore;   /// 月卡长款之前
    public string DesAfter;   /// 月卡长款之后
    public int Price;   /// 月卡购买价格(人民币)
}
