/*
 * Counts down from a given number of seconds using real time since startup. SetBeginTime stores
 * the starting amount together with the current real time, and each property read derives elapsed
 * and remaining time from those two values.
 */
using System;
using UnityEngine;

public class UnitTimeSpan
{
    private float begin;
    private float startSeconds;

    public UnitTimeSpan(float time)
    {
        SetBeginTime(time);
    }

    public UnitTimeSpan(TimeSpan span)
    {
        SetBeginTime(span);
    }

    /// <summary>
    /// seconds
    /// </summary>
    /// <param name="time"></param>
    public void SetBeginTime(float time)
    {
        begin = time;
        startSeconds = Time.realtimeSinceStartup;
    }

    public void SetBeginTime(TimeSpan span)
    {
        SetBeginTime((float)span.TotalSeconds);
    }

    public float PassedTime
    {
        get { return (Time.realtimeSinceStartup - startSeconds); }
    }

    public float RemainSeconds
    {
        // Goes negative once more than begin seconds have passed: begin 60 read after 75 s gives
        // -15, and RemainSpan is then a negative TimeSpan.
        get { return begin - PassedTime; }
    }

    public TimeSpan RemainSpan
    {
        get { return TimeSpan.FromSeconds(RemainSeconds); }
    }
}
