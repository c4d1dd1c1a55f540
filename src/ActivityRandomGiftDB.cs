/*
 * Stores gift rows keyed by activity Id, each naming a gift bag, a suit image, a cost type and
 * full and discounted prices, and looks one row up by Id.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ActivityRandomGiftDB : SingletonVirtualDataBase<ActivityRandomGiftDB>
{
    [DbFieldAttribute(DbFieldType.List)]
    [SerializeField]
    private List<ActivityRandomGiftData> randomGiftDatas = new List<ActivityRandomGiftData>();

    public ActivityRandomGiftData GetRandomGiftById(int atcivityId)
    {
        // Returns the first row with that Id or null; duplicate Ids after the first are never
        // reached.
        return randomGiftDatas.Find(m => m.Id == atcivityId);
    }
}

[Serializable]
public class ActivityRandomGiftData
{
    public int Id;   /// Id 活动ID
    public string ActivityName;   ///活动名
    public int GiftBagId;   /// 礼包ID
    public int SuitId;   /// 花色QID 图片ID
    public Protocols.RewardType CostType; /// 消耗道具
    public int Price;   /// 原价
    public int DiscountPrice;   /// 钻石减免的价格
}
