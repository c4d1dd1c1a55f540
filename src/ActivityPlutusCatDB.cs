/*
 * Keeps grade rows that pair a GradeId with a diamond cost and finds one row by GradeId.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ActivityPlutusCatDB : AutoImportDatabase
{
    [DbFieldAttribute(DbFieldType.List)]
    [SerializeField]
    private List<ActivityPlutusCatData> activityPlutusCatDatas = new List<ActivityPlutusCatData>();
    public List<ActivityPlutusCatData> ActivityPlutusCatDatas
    {
        get
        {
            // Returns the stored list itself, so edits by a caller change the table contents.
            return activityPlutusCatDatas;
        }
    }
    public ActivityPlutusCatData GetActivityPlutusCatItem(int GradeId)
    {
        // Returns the first row with that GradeId, or null when none matches; nothing is logged.
        return activityPlutusCatDatas.Find(m => m.GradeId == GradeId);
    }
}
[Serializable]
public class ActivityPlutusCatData
{
    public int GradeId;   /// ID
    public int ConsumeDiamond;   /// 兑换需要的钻石数量
}
