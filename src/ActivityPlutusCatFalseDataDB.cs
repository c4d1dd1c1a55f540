/*
 * Holds exchange rows, each with an Id, a name, a diamond cost and a diamond reward; it exposes
 * the live list and finds one row by Id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ActivityPlutusCatFalseDataDB : SingletonVirtualDataBase<ActivityPlutusCatFalseDataDB>
{
    [DbFieldAttribute(DbFieldType.List)]
    [SerializeField]
    private List<ActivityPlutusCatFalseData> activityPlutusCatFalseDatas = new List<ActivityPlutusCatFalseData>();
    public List<ActivityPlutusCatFalseData> ActivityPlutusCatFalseDatas
    {
        get
        {
            // The same list instance is returned, so callers that modify it alter the stored rows.
            return activityPlutusCatFalseDatas;
        }
    }

    public ActivityPlutusCatFalseData GetActivityPlutusCatFalseDateItem(int Id)
    {
        // Returns the first row whose Id matches, or null without logging.
        return activityPlutusCatFalseDatas.Find(m => m.Id == Id);
    }
}
[Serializable]
public class ActivityPlutusCatFalseData
{

    public int Id;   /// ID
    public string Name;   /// 假兑换
    public int ConsumeDiamond;   /// 假兑换需要的钻石数量 消费钻石
    public int RewardDiamond;   /// 假兑换可以获得的钻石数量 获得钻石

}
