/*
 * Keeps every activity table row in one list and answers queries over it by linear search. Single
 * rows are found by id or type, rows of one type can be limited to push rows sorted by PushOrder,
 * and button rows are filtered and sorted for display. Lookups return the first matching row, so a
 * duplicate id or type resolves to the earliest entry. The button queries chain:
 * GetAllHasBtnsActivityDatas filters and sorts by Order, GetAllHasBtnsActivityBySort re-sorts that
 * result by BtnOrder, and GetAllPositionBtnsActivity filters that by position. ActivityLocalData
 * turns its time strings into DateTime values, which IsActivityTimeOut compares with the local
 * clock.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ActivityLocalDB : SingletonVirtualDataBase<ActivityLocalDB>
{
    [DbFieldAttribute(DbFieldType.List)]
    [SerializeField]
    private List<ActivityLocalData> localActivityDatas = new List<ActivityLocalData>();

    public ActivityLocalData GetLocalDataByType(Protocols.ActivityType type)
    {
        // Returns the first row of that type or null, and unlike the id lookup it logs nothing on
        // a miss.
        return localActivityDatas.Find(m => m.Type == type);
    }

    public bool IsActivityTimeOut(int id)
    {
        // A missing row or an empty EndTime both count as not timed out, so only rows with a set
        // end time can expire.
        ActivityLocalData data = GetLocalDataById(id);
        if (data == null)
        {
            return false;
        }
        if (string.IsNullOrEmpty(data.EndTime))
        {
            return false;
        }
        return DateTime.Now > data.EndDateTime;
    }
    public ActivityLocalData GetLocalDataById(int id)
    {
        ActivityLocalData data = localActivityDatas.Find(m => m.Id == id);
        if (data == null)
        {
            // Logs a warning but still returns null, so callers must check the result.
            Logger.LogWarning(string.Format("[ActivityLocalData] Cannot find item id {0} in datas  ", id));
        }
        return data;
    }

    public Protocols.ActivityType GetActivityType(int itemId)
    {
        // An unknown id falls back to a fresh ActivityLocalData, so the result is the enum's
        // default value rather than an error.
        var data = GetLocalDataById(itemId) ?? new ActivityLocalData();
        return data.Type;

    }

    public int GetFirstTypeActivityId(Protocols.ActivityType activityType)
    {
        var data = localActivityDatas.Find(m => m.Type == activityType);

        if (data == null)
        {
            Logger.LogWarning(string.Format("[ActivityLocalDB]Cannot find activityType {0} in LocalActivityData", activityType));
        }
        // -1 marks a type with no row; otherwise this is the id of the first row of that type in
        // table order.
        return data != null ? data.Id : -1;

    }

    /// <summary>
    /// Chooses the sort in GetLocalDatas: Default keeps the order of the requested types, and
    /// ByOrder sorts ascending by Order.
    /// </summary>
    public enum OrderType
    {
        Default,
        ByOrder
    }

    public List<ActivityLocalData> GetActivityDataListByType(Protocols.ActivityType type, bool isPush = false)
    {
        List<ActivityLocalData> lists = new List<ActivityLocalData>();

        foreach (var item in localActivityDatas)
        {
            if (item.Type == type)
            {
                // With isPush set, only rows whose IsPush string is exactly "1" are kept; without
                // it, every row of the type is returned in table order.
                if (isPush)
                {
                    if (item.IsPush != "1")//非push数据
                    {
                        continue;
                    }
                }
                lists.Add(item);
            }
        }

        if (isPush)
        {
            //Comparison用于匿名排序
            lists.Sort((ActivityLocalData x, ActivityLocalData y) =>
            {
                // Ascending PushOrder: orders 5 and 2 give 3, so the row with 2 comes first.
                return x.PushOrder - y.PushOrder;//升序
            }
                        );
        }

        return lists;
    }

    public List<ActivityLocalData> GetActivityPushDataListByTypes(IList<Protocols.ActivityType> activityTypes)
    {
        var localDataList = new List<ActivityLocalData>();
        for (int i = 0; i < activityTypes.Count; i++)
        {
            // Rows are gathered without the push filter, so every row of each listed type is
            // included, and then the whole set is sorted by PushOrder across types.
            localDataList.AddRange(GetActivityDataListByType(activityTypes[i]));
        }

        localDataList.Sort((ActivityLocalData x, ActivityLocalData y) =>
        {
            return x.PushOrder - y.PushOrder;//升序
        }
            );

        return localDataList;

    }

    public List<ActivityLocalData> GetLocalDatas(List<Protocols.ActivityType> activityTypeList, OrderType orederType)
    {
        List<ActivityLocalData> dataList = new List<ActivityLocalData>();
        for (int i = 0; i < activityTypeList.Count; i++)
        {
            // Only the first row of each requested type is taken; types with no row are skipped,
            // and a type listed twice adds its row twice.
            ActivityLocalData localData = GetLocalDataByType(activityTypeList[i]);
            if (localData != null)
            {
                dataList.Add(localData);
            }
        }

        if (orederType == OrderType.ByOrder)
        {
            dataList.Sort(new Comparison<ActivityLocalData>(SortData));
        }
        return dataList;
    }

    public int SortData(ActivityLocalData x, ActivityLocalData y)
    {
        // Ascending by Order: x.Order 3 and y.Order 1 return 1, which places x after y.
        if (y.Order == x.Order)
        {
            return 0;
        }
        else if (y.Order < x.Order)
        {
            return 1;
        }
        else
        {
            return -1;
        }
    }
    //按钮排序
    public int BtnSortData(ActivityLocalData x, ActivityLocalData y)
    {
        // Uses the same ascending scheme as SortData, keyed on BtnOrder instead of Order.
        if (y.BtnOrder == x.BtnOrder)
        {
            return 0;
        }
        else if (y.BtnOrder < x.BtnOrder)
        {
            return 1;
        }
        else
        {
            return -1;
        }
    }

    /// <summary>
    /// DailyQuest rows and rows with no button sprite are excluded; the rest are sorted by Order.
    /// </summary>
    public List<ActivityLocalData> GetAllHasBtnsActivityDatas()
    {
        List<ActivityLocalData> localDatas = new List<ActivityLocalData>();

        foreach (var localData in localActivityDatas)
        {
            if (localData.Type == Protocols.ActivityType.DailyQuest
                || string.IsNullOrEmpty(localData.BtnSpriteName))
            {
                continue;
            }

            localDatas.Add(localData);
        }
        localDatas.Sort(new Comparison<ActivityLocalData>(SortData));
        return localDatas;
    }

    public List<ActivityLocalData> GetAllHasBtnsActivityBySort()
    {
        List<ActivityLocalData> localDatas = new List<ActivityLocalData>();
        localDatas = GetAllHasBtnsActivityDatas();
        // List.Sort is not stable, so rows with equal BtnOrder are not guaranteed to keep the
        // Order sequence from the first sort.
        localDatas.Sort(new Comparison<ActivityLocalData>(BtnSortData));
        return localDatas;
    }



    /// 首个按钮
    public bool IsFirstBtnsActivity(int id)
    {
        ActivityLocalData data = GetLocalDataById(id);
        // True only when the row exists and NoticeDisappear is exactly 1; an unknown id also logs
        // a warning.
        return data != null && (1 == data.NoticeDisappear);
    }

    public List<ActivityLocalData> GetAllPositionBtnsActivity(Btnpos pos)
    {
        List<ActivityLocalData> localDatas = new List<ActivityLocalData>();

        foreach (var temp in GetAllHasBtnsActivityBySort())
        {
            // Filters the BtnOrder-sorted button rows by the enum's integer value, so the result
            // keeps that button order.
            if (temp.BtnPosition == (int)pos)
            {
                localDatas.Add(temp);
            }
        }
        return localDatas;
    }

    //获取按钮显示规则
    public BtnShowRule GetBtnShowRule(ActivityLocalData data)
    {
        BtnShowRule rule = BtnShowRule.None;
        // BtnDisappear 0 maps to AlwaysShow, 1 to DrawDisapper and 2 to ClickDisapper; any other
        // value yields None.
        switch (data.BtnDisappear)
        {
            /// 1.一直显示直到过渡
            case 0:
                rule = BtnShowRule.AlwaysShow;
                break;
            /// 2 去领取之后刷新
            case 2:
                rule = BtnShowRule.ClickDisapper;
                break;
            /// 3 持续活动概率刷新
            case 1:
                rule = BtnShowRule.DrawDisapper;
                break;
            default:
                rule = BtnShowRule.None;
                break;
        }

        return rule;
    }

}
///<summary>
/// 活动模块主表详细数据
///</summary>
[System.Serializable]
public class ActivityLocalData
{
    public int Id;

    [DataFieldAttribute(DataFieldType.Read, FieldName = "Type")]   /// 活动类型
    public Protocols.ActivityType Type;

    [DataFieldAttribute(DataFieldType.Read, FieldName = "Name")]   /// 活动名
    public string ActivityName;

    [DataFieldAttribute(DataFieldType.Read, FieldName = "Order")]   /// 活动显示顺序
    public int Order;

    [DataFieldAttribute(DataFieldType.Read, FieldName = "TimeStart")]    /// "活动开始时间 "
    public string StartTime;

    [DataFieldAttribute(DataFieldType.Read, FieldName = "TimeEnd")]      /// 活动结束时间
    public string EndTime;

    public string DislayTime;

    public string BannerAtlas;  /// 图集名字

    public string BannerName;  /// 图集里小图标的名字

    public string Content;  /// 活动简介

    public string Tips;  /// 点击后播放的对话内容

    public string BtnSpriteName;  /// 按钮名称

    public int BtnOrder;   /// 按钮内顺序

    public int BtnPosition;   /// 按钮
    public int BtnDisappear;   /// 按钮的消失方式
    public int NoticeDisappear;

    /// <summary>
    /// Compared as a string; only the exact value "1" marks a push row in
    /// GetActivityDataListByType.
    /// </summary>
    public string IsPush; /// 是否是push
    public int PushOrder; /// push的顺序

    public string countdown;

    public string Param1;//参数1
    public string Param2;//参数2
    public string Param3;//参数3
    public string Param4;//参数4

    public bool IsShowCoolDown
    {
        get
        {
            // Only the exact string "1" enables the cooldown; null, empty or any other text gives
            // false.
            return countdown == "1";
        }
    }

    /// <summary>
    /// 活动实际开始执行时间
    /// </summary>
    public DateTime StartDateTime
    {
        // An unparseable or empty StartTime gives the current time.
        get
        {
            var time = DateTime.Now;
            if (!DateTime.TryParse(StartTime, out time))
            {
                time = DateTime.Now;
            }
            return time;
        }
    }

    /// <summary>
    /// 活动实际结束执行时间
    /// </summary>
    public DateTime EndDateTime
    {
        get
        {
            var time = DateTime.Now;
            // Parsed with DateTime.TryParse under the current culture; an empty or unparseable
            // EndTime yields the current time at each read, the same as StartDateTime.
            if (!DateTime.TryParse(EndTime, out time))
            {
                time = DateTime.Now;
            }
            return time;
        }
    }

}
