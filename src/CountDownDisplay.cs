/*
 * Runs a stored callback over and over at a fixed interval in a coroutine started through Timer,
 * and writes a TimeSpan into the label as days, hours and minutes. Init must run before Start,
 * because Update calls the stored callback and yields the stored wait object. Stop halts the
 * coroutine that the most recent Start created.
 */
using System;
using System.Collections;
using UnityEngine;


[Serializable]
public class CountDownDisplay
{
    [SerializeField]
    public UILabel Label;
    /// <summary>
    /// Built once in Init and reused for every yield, so each pass of the loop waits the same
    /// interval.
    /// </summary>
    private WaitForSeconds waitInterval;
    private Action updateCallback;
    private IEnumerator coroutineItor;

    private string fmtDDHHMM;

    public void Init(float interval, Action updateEvent)
    {
        waitInterval = new WaitForSeconds(interval);
        updateCallback = updateEvent;
    }

    public void Start()
    {
        coroutineItor = Update();
        Timer.StartCoroutine(coroutineItor);
    }

    public void Stop()
    {
        Timer.StopCoroutine(coroutineItor);
    }

    public void ShowDDHHMM(TimeSpan span)
    {
        if (null == Label)
        {
            return;
        }
        if (string.IsNullOrEmpty(fmtDDHHMM))
        {
            // The format is read on first use and then cached; it receives days, hours and minutes
            // as arguments 0, 1 and 2, so a span of 1 day 2 hours 3 minutes passes 1, 2, 3.
            fmtDDHHMM = GameConstDB.Instance.GetConstByKey("CDFmtDDHHMM");
        }
        Label.SetText(string.Format(fmtDDHHMM, span.Days, span.Hours, span.Minutes));
    }

    IEnumerator Update()
    {
        // Loops until Stop is called; the callback fires at once on Start and then after each
        // interval.
        while (true)
        {
            updateCallback.InvokeCallback();
            yield return waitInterval;
        }
    }
}
