/*
 * A button that observes a boyfriend's work state through MonoStateBase notifications. On enable
 * it clears its markers, reads the current boyfriend id from logicCtrl, and stores it in
 * objectLimit. Notify then either starts a half-second countdown to the work deadline or shows the
 * ready-to-receive mark.
 */
using UnityEngine;
using System;
using System.Collections;
using Protocols;

public class UIWorkBtn: MonoStateBase
{
    [SerializeField]
    UILabel countdownLabel = null;
    [SerializeField]
    GameObject canRecieveMark = null;
    [SerializeField]
    BoyFriendCtrlVertical logicCtrl = null;

    /// <summary>
    /// The id read on enable. Below 1 means no boyfriend, and Notify ignores every update.
    /// </summary>
    int curBoyFriendId;

    /// <summary>
    /// One shared wait instance, reused by every countdown loop.
    /// </summary>
    public static WaitForSeconds Interval = new WaitForSeconds(0.5f);
    Coroutine refreshRoutine;

    /// <summary>
    /// Both markers are hidden first, so a state other than Busy or Incoming leaves the button
    /// blank.
    /// </summary>
    public override void Notify(object subjectObj, object val)
    {
        if (curBoyFriendId < 1)
        {
            return;
        }

        BoyFriendWorkInfo info = val as BoyFriendWorkInfo;
        if (!GlobalFunc.CheckField("UIWorkBtn.Notify", new object[] { info }))
        {
            return;
        }

        ResetState();
        // Incoming shows the mark without stopping a running countdown, though ResetState has
        // already hidden its label.
        switch (info.WorkState)
        {
            case EBoyFriendWorkState.Busy:
                // Each Busy notify replaces the running countdown.
                if (null != refreshRoutine)
                    StopCoroutine(refreshRoutine);
                refreshRoutine = StartCoroutine(RefreshLabel(info));
                break;
            case EBoyFriendWorkState.Incoming:
                canRecieveMark.SetActive(true);
                break;
        }
    }

    void ResetState()
    {
        canRecieveMark.SetActive(false);
        countdownLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Recomputes the remaining time from the deadline on every half-second step, so a late frame
    /// does not build up drift. A passed deadline shows "00:00:00" immediately.
    /// </summary>
    IEnumerator RefreshLabel(BoyFriendWorkInfo info)
    {
        if (!GlobalFunc.CheckField("UIWorkBtn.RefreshLabel", new object[] { countdownLabel }))
        {
            yield break;
        }

        countdownLabel.gameObject.SetActive(true);
        var span = SyncTime.DiffTimeSpan(info.deadline);
        // For example, 1h 2m 3.5s left displays "01:02:03".
        while (span > TimeSpan.Zero)
        {
            countdownLabel.text = span.ToString().Substring(0, 8);

            yield return Interval;

            span = SyncTime.DiffTimeSpan(info.deadline);
        }

        countdownLabel.text = TimeSpan.Zero.ToString().Substring(0, 8);
    }

    /// <summary>
    /// With no net data the previous id is kept. An id below 1 is stored but not written to
    /// objectLimit.
    /// </summary>
    void UpdateBoyFrienId()
    {
        if (null == logicCtrl.CurNetData)
        {
            return;
        }

        curBoyFriendId = logicCtrl.CurNetData.Id;
        if (curBoyFriendId < 1)
        {
            return;
        }

        objectLimit.PropertyVal = curBoyFriendId.ToString();
    }

    /// <summary>
    /// The id and limit property are set before base.OnEnable runs, so the base sees the current
    /// boyfriend.
    /// </summary>
    protected override void OnEnable()
    {
        ResetState();
        UpdateBoyFrienId();

        base.OnEnable();
    }
}
