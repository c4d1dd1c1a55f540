/*
 * Counts down the days, hours and minutes left until an activity's end time, refreshing the labels
 * every FixedUpdate once InitData has parsed that time.
 */
using System;
using UnityEngine;

/// <summary>
/// 倒计时的控件
/// </summary>
public class ActivityCoolDownCtrl : MonoBehaviour {

    
    public UILabel Days;
    public UILabel Hours;
    public UILabel Minutes;

    DateTime EndTime;

    bool isInited;

    public void InitData(ActivityLocalData activityData)
    {
        // Visible only for a non-null activity with IsShowCoolDown set; the labels reset to "00"
        // in every case.
        gameObject.SetActive( (activityData != null) && activityData.IsShowCoolDown);

        Days.text = "00";
        Hours.text = "00";
        Minutes.text = "00";

        // If EndTime fails to parse, isInited is not set and the labels keep "00".
        if (activityData != null && DateTime.TryParse(activityData.EndTime, out EndTime))
        {
            isInited = true;
        }
    }

    void UpdateLabel()
    {
        if (!isInited) return;

        if (isInited)
        {
            var span = EndTime - DateTime.Now;
            // Uses the TimeSpan's components, not totals: 2 days 3 hours 5 minutes show "02",
            // "03", "05". Past the end time every component is negative and clamps to "00".
            int totalDays = Mathf.Max(0,span.Days);
            int totalHours = Mathf.Max(0,span.Hours);
            int totalMinutes = Mathf.Max(0,span.Minutes);
            Days.text = string.Format("{0:D02}", totalDays);
            Hours.text = string.Format("{0:D02}", totalHours);
            Minutes.text = string.Format("{0:D02}", totalMinutes);
        }
    }

    public void FixedUpdate()
    {
        UpdateLabel();
    }

}
