/*
 * Holds the latest DailyPayDetailNtf and exposes its draw states, pay amount, current day and
 * remaining time. Until Serialize has received a notification, each getter falls back to an empty
 * or default value.
 */
using UnityEngine;
using System.Collections.Generic;

using Protocols;

public class DailyPayNetData : IActivityDetailDataInfo
{
    public UnitTimeSpan RemainTime;

    private DailyPayDetailNtf ntf;
    private float syncSeconds;

    public Dictionary<int, EDrawState> DrawStates
    {
        get
        {
            if (ntf == null)
            {
                return new Dictionary<int, EDrawState>();
            }
            return ntf.states;
        }
    }

    public int PayCount
    {
        get
        {
            if (ntf == null)
            {
                return 0;
            }
            return ntf.amount;
        }
    }

    public int CurDay
    {
        get 
        {
            if (ntf == null)
            {
                return 1;
            }
            // The day is at least 1, so a server value of 0 or below still focuses day 1.
            return Mathf.Max(ntf.currentDay, 1);
        }
    }

    public void DrawAward(int day)
    {
        if (ntf == null)
        {
            return;
        }
        // Writes into the notification's own states dictionary, so the controller's Datas sees
        // HasDraw on its next read.
        ntf.states[day] = EDrawState.HasDraw;
    }

    /// <summary>
    /// interface
    /// </summary>
    public int GetActivityId()
    {
        if (ntf == null)
        {
            return 0;
        }
        return ntf.id;
    }

    /// <summary>
    /// True when any row is Enable, meaning a reward is waiting to be drawn.
    /// </summary>
    public bool GetState()
    {
        if (ntf == null)
        {
            return false;
        }
        foreach(var state in ntf.states.Values)
        {
            if (state == EDrawState.Enable)
            {
                return true;
            }
        }
        return false;
    }

    public void Serialize(ProtoBody proto)
    {
        // A body of another type clears ntf, which returns the getters to their defaults while
        // RemainTime keeps its old value.
        ntf = proto as DailyPayDetailNtf;
        if (ntf == null)
        {
            return;
        }
        if (RemainTime == null)
        {
            RemainTime = new UnitTimeSpan(ntf.span);
        }
        else
        {
            RemainTime.SetBeginTime(ntf.span);
        }
    }
}
