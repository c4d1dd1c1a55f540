/*
 * Switches a panel between two sets of objects with a tween. IsForward starts true, meaning state1
 * is the settled view. A click on the other state's button asks the OnTrigger handler, plays the
 * tween and flips IsForward at once. The tween's finish must call OnSwitchFinished to swap the
 * object sets and accept clicks again.
 */
using System;
using UnityEngine;

public class UISwitchView : MonoBehaviour
{
    [SerializeField]
    private UIPlayTween playTween;

    [SerializeField]
    private GameObject[] state1;

    [SerializeField]
    private GameObject[] state2;

    public bool IsForward { get; private set; }

    private bool isSwitching;

    /// <summary>
    /// Receives the current IsForward and can veto the switch by returning false. With several
    /// handlers subscribed, the last one's result decides.
    /// </summary>
    public event Func<bool, bool> OnTrigger;

    public void OnClickState1()
    {
        // Clicks are ignored while a tween runs, or when the view is already on the requested
        // side.
        if (IsForward || isSwitching) return;
        Switch();
    }

    public void OnClickState2()
    {
        if (!IsForward || isSwitching) return;
        Switch();
    }

    /// <summary>
    /// IsForward has already flipped, so true here means the switch went back to state1.
    /// </summary>
    public void OnSwitchFinished()
    {
        if (IsForward)
        {
            SetState(state2, false);
            SetState(state1, true);
        }
        else
        {
            SetState(state1, false);
            SetState(state2, true);
        }
        isSwitching = false;
    }

    private void Switch()
    {
        bool triggerResult = true;
        if (null != OnTrigger)
        {
            triggerResult = OnTrigger(IsForward);
        }
        if (!triggerResult) return;

        SwitchUI(IsForward);
    }
    public void SwitchUI(bool isForward)
    {
        // Only runs when the argument matches the current state. For example, with IsForward true,
        // SwitchUI(true) plays the tween forward and sets IsForward to false; SwitchUI(false) does
        // nothing.
        if (IsForward != isForward) return;

        playTween.Play(isForward);
        isSwitching = true;
        IsForward = !isForward;
    }

    private void SetState(GameObject[] state, bool isEnable)
    {
        if (null == state) return;
        // Null arrays and null entries are skipped.
        for (int i = state.Length - 1; i >= 0; i--)
        {
            if (null == state[i]) continue;

            state[i].SetActive(isEnable);
        }
    }

    private void Awake()
    {
        IsForward = true;
    }

    private void OnDisable()
    {
        // Disabling the view mid-tween could skip OnSwitchFinished, so the flag is reset here to
        // keep clicks from staying blocked.
        isSwitching = false;
    }
}
