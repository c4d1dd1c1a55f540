/*
 * Runs delayed, repeating and condition-driven callbacks from one shared Timer object, created on
 * first use, which also hosts coroutines for static callers. Each Reg method clamps a negative
 * delay or interval to zero, builds an event, inserts it at the front of the shared list and
 * returns a TimerHandler bound to it. Update polls every event from the back of the list. A second
 * pass then runs OnFinish for each marked event and removes it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class Timer : MonoBehaviour
{
    public sealed class TimerHandler
    {
        private TimerEvent m_Timer;

        /// <summary>
        /// Binds the handler to the event at that index; an index past the end leaves it unbound.
        /// Indices shift whenever an event is inserted at the front.
        /// </summary>
        public int AssIndex
        {
            set
            {
                if (StaticTimer.m_ActiveEvents.Count > value)
                {
                    m_Timer = StaticTimer.m_ActiveEvents[value];
                }
            }
        }

        public void Pause()
        {
            if (m_Timer != null)
            {
                m_Timer.Pause = true;
            }
        }

        public void Replay()
        {
            if (m_Timer != null)
            {
                m_Timer.Pause = false;
            }
        }

        /// <summary>
        /// Cancels through the flag: the event leaves the list on the next Update, and its OnFinish
        /// still runs there. Callbacks and param are dropped at once.
        /// </summary>
        public void RemoveTimer()
        {
            if (m_Timer != null)
            {
                m_Timer.RemoveMark = true;

				m_Timer.RemoveCallbacks();

                m_Timer = null;
            }
        }

        /// <summary>
        /// True while the handler holds an event. Only RemoveTimer clears it, so it stays true
        /// after the event ends on its own.
        /// </summary>
        public bool IsTiming
        {
            get { return m_Timer != null; }
        }

        /// <summary>
        /// Time since registration on the event's own clock, with paused time included.
        /// </summary>
        public float Duration
        {
            get
            {
                if (m_Timer  != null)
                {
                    return m_Timer.CurTime - m_Timer.StartTime;
                }
                return 0;
            }
        }
    }

    /// <summary>
    /// Base event: it fires first at StartTime + Delay and then every Interval, until it has fired
    /// RepeatTimes + 1 times. A negative RepeatTimes never ends on its own.
    /// </summary>
    private class TimerEvent
    {
        public Action OnFinish;
        public float Delay;
        public int RepeatTimes;
        public float Interval;
        public Action Callback;
        public Action<object> CallbackWithParam;
        public object Param;
        public bool IgnoreTimeScale;

        public float StartTime;

        public virtual bool Pause { get; set; }

        /// <summary>
        /// Set by a handler, or by Update when IsEventDone returns true or throws; Update's second
        /// pass removes marked events.
        /// </summary>
        public bool RemoveMark = false;

        protected float NextExeTime;

        public long ExeTimes { get; protected set; }

        public virtual float CurTime
        {
            get { return IgnoreTimeScale ? Time.unscaledTime : Time.time; }
        }

        public float DeltaTime
        {
            get { return IgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime; }
        }

		public void RemoveCallbacks()
		{
            this.Callback = null;
            this.CallbackWithParam = null;
            this.Param = null;
		}

        public virtual void InitTimerEvent()
        {
            StartTime = CurTime;
            NextExeTime = StartTime + Delay;
        }

        public void DoCallback()
        {
            if (CanInvoke(Callback))
            {
                Callback();
            }

            if (CanInvoke(CallbackWithParam))
            {
                CallbackWithParam(Param);
            }
        }
        // 判断委托是否可调用
        bool CanInvoke(Delegate del)
        {
            if (del == null)
            {
                return false;
            }

            MethodInfo minfo = del.Method;
            // 静态方法均可调用
            if (minfo.IsStatic)
            {
                return true;
            }
            // 实例方法：判断Target是否存在(Unity onDestroy)
            // 防止由LUA触发Release引起的重复释放导致unity crash
            return del.Target != null && !"null".Equals(del.Target.ToString()); 
        }

        public virtual bool IsEventDone()
        {
            if (RemoveMark)
            {
                return true;
            }

            // E.g. with RepeatTimes 2, ExeTimes reads 0, 1 and 2 at the first three fires, and the
            // third fire returns done, so the callback runs three times.
            if (CountDown())
            {
                DoCallback();
                if (RepeatTimes >= 0 && ExeTimes >= RepeatTimes)
                {
                    return true;
                }
                ExeTimes++;
            }

            return false;
        }

        protected virtual bool CountDown()
        {
            // While paused, the due time moves forward by each frame's delta, so paused frames
            // don't count toward the wait.
            if (Pause)
            {
                NextExeTime += DeltaTime;
                return false;
            }
            if (NextExeTime <= CurTime)
            {
                // Interval is added to the due time, not to the current time, so a late frame
                // doesn't delay later fires. At most one fire happens per frame here.
                NextExeTime += Interval;
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Fires once and finishes. It fires when the countdown is due and Cond returns true, or after
    /// the countdown alone when Cond is null. RepeatTimes is not read.
    /// </summary>
    private class CondEvent : TimerEvent
    {
        public CondAction Cond;

        public override bool IsEventDone()
        {
            if (RemoveMark)
            {
                return true;
            }

            if (Cond != null)
            {
                // Cond runs only on frames where the countdown is due, and a due countdown
                // advances by Interval even when Cond is false. With zero delay and interval, Cond
                // is polled every frame.
                if (CountDown() && Cond())
                {
                    DoCallback();
                    return true;
                }
            }
            else if (CountDown())
            {
                DoCallback();
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Runs on Time.realtimeSinceStartup whatever IgnoreTimeScale says, and catches up on each
    /// interval that passed since the last frame.
    /// </summary>
    private class FixedTimerEvent : TimerEvent
    {
        private bool isPause = false;
        private float pauseStartTime = 0;

        public override bool Pause
        {
            get { return isPause; }
            set 
            { 
                if (isPause == value)
                {
                    return;
                }
                isPause = value;
                if (isPause)
                {
                    pauseStartTime = CurTime;
                }
                else
                {
                    // On resume, the due time shifts by the whole pause length, measured on the
                    // real-time clock.
                    NextExeTime += (CurTime - pauseStartTime);
                }
            }
        }

        public override float CurTime
        {
            get { return Time.realtimeSinceStartup; }
        }
        
        protected override bool CountDown()
        {
            if (!isPause && NextExeTime <= CurTime)
            {
                NextExeTime += Interval;
                return true;
            }
            return false;
        }

        public override bool IsEventDone()
        {
            if (RemoveMark)
            {
                return true;
            }

            if (CountDown())
            {
                // E.g. with interval 0.1 and a frame 0.35 s past the due time, the callback runs
                // four times in one Update, still stopping at the repeat limit.
                do
                {
                    DoCallback();
					if (RepeatTimes >= 0 && ExeTimes >= RepeatTimes)
					{
					    return true;
					}
					ExeTimes++;
                } while (CountDown());
            }

            return false;
        }
    }

    /// <summary>
    /// The singleton instance. Awake keeps the first Timer and destroys the GameObject of any
    /// other.
    /// </summary>
    private static Timer s_Timer;
    
    private TimerEvent tmpEvent;

    private List<TimerEvent> m_ActiveEvents = new List<TimerEvent>();

    /// <summary>
    /// Creates the shared Timer on first access, so static Reg calls work without a Timer placed in
    /// a scene.
    /// </summary>
    private static Timer StaticTimer
    {
        get
        {
            if (s_Timer == null)
            {
                GameObject go = new GameObject("OtomeTimer");
                s_Timer = go.AddComponent<Timer>();

                SpecialObjManager.DontDestroyOnLoad(go, true);
            }
            return s_Timer;
        }
    }

    /// <summary>
    /// Coroutines started here belong to the shared Timer, not to the caller's object.
    /// </summary>
    public static Coroutine StartCoroutine(IEnumerator cor)
    {
        return ((MonoBehaviour)StaticTimer).StartCoroutine(cor);
    }

    public static void StopCoroutine(IEnumerator cor)
    {
        ((MonoBehaviour)StaticTimer).StopCoroutine(cor);
    }

    /// <summary>
    /// Unlike RegSchedule, this applies no - 1 to repeatTimes, since CondEvent ignores it.
    /// </summary>
    public static TimerHandler RegEventSchedule(CondAction cond, float delay, int repeatTimes, float interval, Action callback, Action<object> callbackWithParam, object param, bool ignoreTimeScale)
    {
        delay = delay >= 0 ? delay : 0;
        interval = interval >= 0 ? interval : 0;
        CondEvent evt = new CondEvent()
        {
            Cond = cond,
            Delay = delay,
            RepeatTimes = repeatTimes,
            Interval = interval,
            Callback = callback,
            CallbackWithParam = callbackWithParam,
            Param = param,
            IgnoreTimeScale = ignoreTimeScale
        };
        evt.InitTimerEvent();
        StaticTimer.m_ActiveEvents.Insert(0, evt);

        // Right after the insert the new event sits at index 0, so the handler binds to it.
        return CreateHandler(0);
    }

    public static TimerHandler RegEventSchedule(CondAction cond, Action callback, bool ignoreTimeScale = true)
    {
        return RegEventSchedule(cond, 0, -1, 0, callback, null, null, ignoreTimeScale);
    }

    public static TimerHandler RegEventSchedule(CondAction cond, Action<object> callbackWithParam, object param, bool ignoreTimeScale = true)
    {
        return RegEventSchedule(cond, 0, -1, 0, null, callbackWithParam, param, ignoreTimeScale);
    }

    /// <summary>
    /// 添加单计时器事件
    /// </summary>
    public static TimerHandler RegSchedule(
        float delay, 
        int repeatTimes, 
        float interval, 
        Action callback, 
        Action<object> callbackWithParam = null, 
        object param = null, 
        bool ignoreTimeScale = false)
    {
        return RegSchedule(delay, repeatTimes, interval, callback, callbackWithParam, param, null, ignoreTimeScale);
    }

    public static TimerHandler RegSchedule(
        float delay,
        int repeatTimes,
        float interval,
        Action callback,
        Action<object> callbackWithParam,
        object param,
        Action callbackFinish,
        bool ignoreTimeScale)
    {
        delay = delay >= 0 ? delay : 0;
        interval = interval >= 0 ? interval : 0;
        TimerEvent evt = new TimerEvent()
        {
            Delay = delay,
            RepeatTimes = repeatTimes - 1,
            Interval = interval,
            Callback = callback,
            CallbackWithParam = callbackWithParam,
            Param = param,
            IgnoreTimeScale = ignoreTimeScale,
            OnFinish = callbackFinish,
        };
        evt.InitTimerEvent();
        StaticTimer.m_ActiveEvents.Insert(0, evt);

        return CreateHandler(0);
    }

    public static TimerHandler RegSchedule(float delay, Action callback, bool ignoreTimeScale = false)
    {
        // Fires once after delay, because the interval is never reached.
        return RegSchedule(delay, 1, float.MaxValue, callback, null, null, ignoreTimeScale);
    }

    public static TimerHandler RegSchedule(int repeatTimes, float interval, Action callback, Action<object> callbackWithParam, object param, bool ignoreTimeScale = false)
    {
        return RegSchedule(0, repeatTimes, interval, callback, callbackWithParam, param, ignoreTimeScale);
    }

    public static TimerHandler RegFixedSchedule(float delay, int repeatTimes, float interval, Action callback, Action<object> callbackWithParam = null, object param = null, Action callbackFinish = null)
    {
        delay = delay >= 0 ? delay : 0;
        interval = interval >= 0 ? interval : 0;

        TimerEvent evt = new FixedTimerEvent()
        {
            Delay = delay,
            RepeatTimes = repeatTimes - 1,
            Interval = interval,
            Callback = callback,
            CallbackWithParam = callbackWithParam,
            Param = param,
            OnFinish = callbackFinish,
        };
        evt.InitTimerEvent();
        StaticTimer.m_ActiveEvents.Insert(0, evt);

        return CreateHandler(0);
    }

    public static TimerHandler RegFixedSchedule(float delay, Action callback, Action<object> callbackWithParam, object param)
    {
        return RegFixedSchedule(delay, 1, float.MaxValue, callback, callbackWithParam, param, null);
    }

    public static TimerHandler RegFixedSchedule(float delay, Action callback)
    {
        return RegFixedSchedule(delay, callback, null, null);
    }

    private static TimerHandler CreateHandler(int assIdx)
    {
        TimerHandler handler = new TimerHandler();
        handler.AssIndex = assIdx;
        return handler;
    }

    void Awake()
    {
        if (s_Timer == null)
        {
            s_Timer = this;
            return;
        }
        if (s_Timer != this)
        {
            Destroy(this.gameObject);
        }
    }
	
    // Update is called once per frame
    void Update ()
	{
        // The first pass only polls and marks events and removes none. An exception from an event
        // is logged and ends that event.
        for (int i=m_ActiveEvents.Count-1; i>=0; i--)
        {
            tmpEvent = m_ActiveEvents[i];
            try
            {
                if (tmpEvent.IsEventDone())
                {
                    tmpEvent.RemoveMark = true;
                }
            }
            catch (Exception e)
            {
                Logger.LogException(e);
                tmpEvent.RemoveMark = true;
            }
        }

        // 单独处理结束的事件
        for (int i = m_ActiveEvents.Count - 1; i >= 0; i--)
        {
            // Runs OnFinish for each marked event, whether it completed, threw or was cancelled.
            // The finally removes the event even when OnFinish throws.
            tmpEvent = m_ActiveEvents[i];
            if (tmpEvent.RemoveMark)
            {
                try
                {
                    if (tmpEvent.OnFinish != null)
                    {
                        tmpEvent.OnFinish();
                    }
                }
                catch (Exception e)
                {
                    Logger.LogException(e);
                }
                finally
                {
                    m_ActiveEvents.Remove(tmpEvent);
                }
            }
        }
    }
}
