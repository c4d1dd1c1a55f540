/*
 * Gives a UI object a scale-and-fade pop animation built from NGUI tweens. On first use, InitTween
 * reuses or adds a TweenScale and a TweenAlpha on the object, adds a UISprite when it has no
 * widget or panel so the fade has a widget to act on, and adds a UIPlayTween for the tween group.
 * Later calls reuse these components. Showing plays forward from zero scale and alpha; hiding
 * plays in reverse and deactivates the object when done. Each show or hide clears earlier finish
 * callbacks, so only the latest end action runs.
 */
using UnityEngine;


public class TweenControlTips : MonoBehaviour
{
    /// <summary>
    /// Applied only to the scale tween.
    /// </summary>
    public static readonly AnimationCurve AnimCurve = new AnimationCurve(
           new Keyframe(0, 0, 2.35418248f, 2.35418248f),
           new Keyframe(0.1841153f, 0.4331576f, 2.906435f, 2.906435f),
           new Keyframe(0.3905872f, 0.993398547f, 2.57212234f, 1.82759571f),
           new Keyframe(1, 0.9997168f, -1.350789f, -1.350789f));

    public int TweenGroup = 1;
    public float Duration = 0.25f;

    private UIPlayTween playTween = null;
    private EventDelegate endDelegate = null;
    /// <summary>
    /// The early return means isforward sets the starting pose only on the first call. Hiding an
    /// object that was never shown therefore starts from full scale and alpha.
    /// </summary>
    private void InitTween(bool isforward = true)
    {
        if (null != playTween)
        {
            return;
        }
        TweenScale tweenScale = GetTweener<TweenScale>();
        tweenScale.tweenGroup = TweenGroup;
        tweenScale.duration = Duration;
        tweenScale.from = Vector3.zero;
        tweenScale.to = Vector3.one;
        tweenScale.animationCurve = AnimCurve;
        tweenScale.ignoreTimeScale = false;
        if (isforward)
        {
            tweenScale.transform.localScale = tweenScale.from;
        }
        else
        {
            tweenScale.transform.localScale = tweenScale.to;
        }
        // The fade needs a widget on this object; when neither a basic sprite nor a panel is
        // present, a UISprite is added.
        if (null == gameObject.GetComponent<UIBasicSprite>() &&
            null == gameObject.GetComponent<UIPanel>())
        {
            gameObject.AddComponent<UISprite>();
        }
        TweenAlpha tweenAlpha = GetTweener<TweenAlpha>();
        tweenAlpha.tweenGroup = TweenGroup;
        tweenAlpha.duration = Duration;
        tweenAlpha.from = 0;
        tweenAlpha.to = 1;
        tweenScale.ignoreTimeScale = false;
        if (isforward)
        {
            tweenAlpha.value = 0;
        }
        else
        {
            tweenAlpha.value = 1;
        }
        playTween = gameObject.AddComponent<UIPlayTween>();
        playTween.tweenGroup = TweenGroup;
        // EnableThenPlay activates an inactive object before the tween plays.
        playTween.ifDisabledOnPlay = AnimationOrTween.EnableCondition.EnableThenPlay;
    }

    /// <summary>
    /// Returns the existing tweener of type T on this object, or adds one, so repeated calls never
    /// stack duplicates.
    /// </summary>
    public T GetTweener<T>() where T : UITweener
    {
        T t = this.GetComponent<T>();

        if (t == null)
        {
            t = this.gameObject.AddComponent<T>();
        }
        return t;
    }

    public static TweenControlTips ShowTweenControl(GameObject targetobj, System.Action endAction)
    {
        TweenControlTips tc = targetobj.GetComponent<TweenControlTips>() ?? targetobj.AddComponent<TweenControlTips>();
        // The target is activated before playing, so the forward tween runs on a visible object.
        targetobj.SetActive(true);
        tc.ShowTweenControl(endAction);
        return tc;
    }

    public static TweenControlTips ShowTweenControl(GameObject targetobj)
    {
        return ShowTweenControl(targetobj, null);
    }

    public static void HideTweenControl(GameObject targeObj, System.Action endAction)
    {
        TweenControlTips tc = targeObj.GetComponent<TweenControlTips>() ?? targeObj.AddComponent<TweenControlTips>();
        if (tc != null)
        {
            tc.HideTweenControl(endAction);
        }
    }

    public static void HideTweenControl(GameObject targeObj)
    {
        HideTweenControl(targeObj, null);
    }


    public void ShowTweenControl()
    {
        InitTween();
        playTween.Play(true);
    }

    public void ShowTweenControl(System.Action endAction)
    {
        InitTween();
        // Clears any pending finish callback from an earlier show or hide before adding the new
        // one.
        DoEndAction();
        endDelegate = new EventDelegate(delegate()
        {
            GlobalFunc.InvokeCallback(endAction);
            // The delegate removes itself after running, so each end action fires at most once.
            playTween.onFinished.Remove(endDelegate);
        }
        );
        playTween.onFinished.Add(endDelegate);
        ShowTweenControl();
    }

    public void HideTweenControl()
    {
        HideTweenControl(delegate()
        {
            gameObject.SetActive(false);
        });

    }

    public void HideTweenControl(System.Action endAction)
    {
        InitTween(false);
        DoEndAction();
        endDelegate = new EventDelegate(delegate()
        {
            // The object is deactivated before the caller's end action runs.
            gameObject.SetActive(false);
            GlobalFunc.InvokeCallback(endAction);
            playTween.onFinished.Remove(endDelegate);
        }
        );
        playTween.onFinished.Add(endDelegate);
        // Playing backward runs both tweens from full scale and alpha down to zero.
        playTween.Play(false);
    }

    private void DoEndAction()
    {
        if (playTween != null)
        {
            playTween.onFinished.Clear();
        }
    }
}
