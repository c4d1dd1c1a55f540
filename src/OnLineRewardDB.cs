/*
 * Looks up online reward settings by activity type and works out the reward count for the current
 * moment. The day of the week chooses the workday or weekend counts, and the time of day chooses
 * between the first and second slot. Weekend and WorkTime hold ';'-separated day numbers, and
 * EndTime1 and EndTime2 hold "H:M" text.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class OnLineRewardDB : AutoImportDatabase
{
    [DbField(DbFieldType.List)]
    [SerializeField]
    private List<OnLineRewardItemData> localDatas = new List<OnLineRewardItemData>();

    public OnLineRewardItemData GetLocalData(Protocols.ActivityType type)
    {

        OnLineRewardItemData result = localDatas.Find(m => m.ActivityType == (int)type);
        if (result == null)
        {
            // Logs an error and returns null when no row has this activity type.
            Logger.LogError("Cannot find type in OnLineRewardItemData  " + type.ToString());
        }
        return result;
    }
}
[Serializable]
public class OnLineRewardItemData
{
    private enum DaysInfo : int
    {
        WeekEnd = 0,
        WorkDay = 1,
    }
    private enum TimesInfo : int
    {
        firstTime = 0,
        secondTime = 1,
    }

    public int ActivityType;
    public string WorkTime;
    public string Weekend;
    public int RewardType;
    public string StartTime1;
    public string EndTime1;
    public int WorkTimeCount1;
    public int WeekendCount1;
    public string StartTime2;
    public string EndTime2;
    public int WorkTimeCount2;
    public int WeekendCount2;
    public string Des;

    public int GetNowRewardCount()
    {
        int dayOfWeek = (int)DateTime.Now.DayOfWeek;
        // DayOfWeek counts Sunday as 0; remapping it to 7 makes the days 1–7 from Monday to
        // Sunday, which is the numbering the Weekend and WorkTime lists are checked against.
        dayOfWeek = dayOfWeek == 0 ? 7 : dayOfWeek;
        DaysInfo daysInfo = _GetDaysInfo(dayOfWeek);
        TimesInfo timesInfo = _GetTimesInfo();
        return _GetRewardCount(daysInfo, timesInfo);
    }


    // Private Method
    private DaysInfo _GetDaysInfo(int dayOfWeek)
    {
        // Weekend membership is checked first and wins; a day in neither list falls back to
        // WorkDay.
        DaysInfo dayInfo = DaysInfo.WorkDay;
        if (IsWeekend(dayOfWeek))
        {
            dayInfo = DaysInfo.WeekEnd;
        }
        else if (IsWorkDay(dayOfWeek))
        {
            return DaysInfo.WorkDay;
        }
        return dayInfo;
    }

    private bool IsWeekend(int dayOfWeek)
    {
        if (String.IsNullOrEmpty(Weekend))
        {
            return false;
        }
        int[] weekEnds = GlobalFunc.GetDatasFromSemicolonStr<int>(Weekend, StringSplitOptions.None, ';');
        return Array.Exists(weekEnds, m => m == dayOfWeek);
    }

    private bool IsWorkDay(int dayOfWeek)
    {
        if (String.IsNullOrEmpty(WorkTime))
        {
            return false;
        }
        int[] workDays = GlobalFunc.GetDatasFromSemicolonStr<int>(WorkTime, StringSplitOptions.None, ';');
        return Array.Exists(workDays, m => m == dayOfWeek);
    }

    private TimesInfo _GetTimesInfo()
    {
        DateTime nowTime = DateTime.Now;
        int nowHour = nowTime.Hour;
        int nowMinute = nowTime.Minute;
        int timeOneHour, timeOneMinute;
        _GetTime(EndTime1, out timeOneHour, out timeOneMinute);
        int timeTwoHour, timeTwoMinute;
        _GetTime(EndTime2, out timeTwoHour, out timeTwoMinute);

        // Only the two end times are used. With EndTime1 "12:00" and EndTime2 "18:00": 11:30 and
        // 12:00 give the first slot, 12:01 through 18:00 give the second, and 18:01 wraps back to
        // the first.
        if (nowHour > timeTwoHour || (nowHour == timeTwoHour && nowMinute > timeTwoMinute)
            || nowHour < timeOneHour || (nowHour == timeOneHour && nowMinute <= timeOneMinute))
        {
            return TimesInfo.firstTime;
        }
        else
        {
            return TimesInfo.secondTime;
        }

    }

    private void _GetTime(string time, out int hour, out int min)
    {
        hour = 0;
        min = 0;
        int[] splitTime = GlobalFunc.GetDatasFromSemicolonStr<int>(time, StringSplitOptions.None, ':');
        // Text that does not split into exactly two numbers gives 0:00.
        if (splitTime == null || splitTime.Length != 2)
        {
            return;
        }
        hour = splitTime[0];
        min = splitTime[1];
    }

    private int _GetRewardCount(DaysInfo daysInfo, TimesInfo timesInfo)
    {

        if (daysInfo == DaysInfo.WorkDay)
        {
            if (timesInfo == TimesInfo.firstTime)
            {
                return WorkTimeCount1;
            }
            else
            {
                return WorkTimeCount2;
            }
        }
        else
        {
            if (timesInfo == TimesInfo.firstTime)
            {
                return WeekendCount1;
            }
            else
            {
                return WeekendCount2;
            }
        }
    }
}
