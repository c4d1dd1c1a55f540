/*
 * Schedules start and end callbacks for a TimeTask through Timer's fixed schedule, wrapping each
 * one so it does nothing once the task is cancelled. Setting IsCancleTask before a callback fires
 * suppresses it. The start wrapper can also cancel the task itself, which then suppresses the end
 * callback.
 */
using System;
using UnityEngine;

public class TimeTask
{
    public float TaskStartTime;
    public float TaskEndTime;

    public Action TaskStartEvent;
    public Action TaskEndEvent;

    //makee sure the task not invalid.
    public bool IsCancleTask = false;
    /// <summary>
    /// When true, a start callback that runs at or after its checkpoint is dropped and the task is
    /// cancelled.
    /// </summary>
    public bool IsSkipExpiredTask = true;
}

public static class TimeTasksLine
{
    public static void AddTask(TimeTask task)
    {
        if (!GlobalFunc.CheckField("TimeTasksLine.AddTask", task))
        {
            return;
        }

        // The end time must be positive and after the start; start 2 with end 1, or any end of 0,
        // is rejected with a warning.
        if (task.TaskEndTime <= task.TaskStartTime || task.TaskEndTime <= 0)
        {
            Logger.LogWarning("Invalid TaskStartTime or TaskEndTime.");
            return;
        }

        // A zero start runs the start event immediately and skips the expiry check.
        if (task.TaskStartTime == 0)
        {
            task.TaskStartEvent.InvokeCallback();
        }
        else
        {
            Timer.RegFixedSchedule(task.TaskStartTime, DecorateStartEvent(task));
        }
        Timer.RegFixedSchedule(task.TaskEndTime, DecorateEndEvent(task));
    }


    public static Action DecorateStartEvent(TimeTask task)
    {
        if (!GlobalFunc.CheckField("TimeEventsLine.DecorateStartEvent", task))
        {
            return null;
        }

        var curTime = Time.realtimeSinceStartup;
        // Built at real time 100 with TaskEndTime 5, checkPoint is 105; a start wrapper running at
        // 105 or later cancels the task instead of starting it.
        var checkPoint = curTime + task.TaskEndTime;
        return () =>
               {
                   if ((task == null) || task.IsCancleTask)
                   {
                       return;
                   }

                   if (task.IsSkipExpiredTask && (Time.realtimeSinceStartup >= checkPoint))
                   {
                       // Cancelling here also silences the end wrapper, because it checks the same
                       // flag.
                       task.IsCancleTask = true;
                       Logger.LogWarning("TimeTask is dropped : " + task.IsCancleTask);
                       return;
                   }

                   task.TaskStartEvent.InvokeCallback();
               };
    }

    public static Action DecorateEndEvent(TimeTask task)
    {
        if (!GlobalFunc.CheckField("TimeEventsLine.DecorateEndEvent", task))
        {
            return null;
        }

        return () =>
               {
                   if ((task == null) || task.IsCancleTask)
                   {
                       return;
                   }

                   Logger.Log("task.IsCancleTask = " + task.IsCancleTask);

                   task.TaskEndEvent.InvokeCallback();
               };
    }
}
