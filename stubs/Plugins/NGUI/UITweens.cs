// Stands in for NGUI 3's tweens: UITweener, TweenPosition, TweenScale, TweenAlpha, TweenRotation, TweenTransform, TweenWidth, TweenVolume, UIPlayTween.
using System.Collections.Generic;
using UnityEngine;

// Moves tweenFactor from 0 to 1 (forward) or back over `duration` seconds of frame time, and applies it through OnUpdate.
public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
    public enum Style { Once, Loop, PingPong }

    public static UITweener current;

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public AnimationCurve animationCurve = Straight();
    public bool ignoreTimeScale = true;
    public float delay;
    public float duration = 1f;
    public int tweenGroup;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    bool mStarted;
    float mStartTime;
    float mDuration;
    float mAmountPerDelta = 1000f;
    float mFactor;

    static AnimationCurve Straight() { return new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f)); }

    // Factor change per second; its sign is the direction.
    public float amountPerDelta
    {
        get
        {
            if (mDuration != duration)
            {
                mDuration = duration;
                mAmountPerDelta = (duration > 0f ? 1f / duration : 1000f) * Mathf.Sign(mAmountPerDelta);
            }
            return mAmountPerDelta;
        }
    }

    public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }

    protected virtual void Update()
    {
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        float time = ignoreTimeScale ? Time.unscaledTime : Time.time;
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = time + delay;
            delta = 0f;
        }
        if (time < mStartTime) return;

        mFactor += duration == 0f ? Mathf.Sign(amountPerDelta) : amountPerDelta * delta;
        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.Floor(mFactor)); mAmountPerDelta = -mAmountPerDelta; }
            else if (mFactor < 0f) { mFactor = -mFactor - Mathf.Floor(-mFactor); mAmountPerDelta = -mAmountPerDelta; }
        }

        if (style == Style.Once && (amountPerDelta > 0f ? mFactor >= 1f : mFactor <= 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            UITweener before = current;
            current = this;
            EventDelegate.Execute(onFinished);
            current = before;
        }
        else Sample(mFactor, false);
    }

    public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }
    public void SetOnFinished(EventDelegate del) { EventDelegate.Set(onFinished, del); }
    public void AddOnFinished(EventDelegate.Callback del) { EventDelegate.Add(onFinished, del); }
    public void AddOnFinished(EventDelegate del) { EventDelegate.Add(onFinished, del); }
    public void RemoveOnFinished(EventDelegate del) { EventDelegate.Remove(onFinished, del); }

    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        const float halfPi = Mathf.PI * 0.5f;
        switch (method)
        {
            case Method.EaseIn: val = 1f - Mathf.Sin(halfPi * (1f - val)); break;
            case Method.EaseOut: val = Mathf.Sin(halfPi * val); break;
            case Method.EaseInOut: val = val - Mathf.Sin(val * 2f * Mathf.PI) / (2f * Mathf.PI); break;
            case Method.BounceIn: val = 1f - Bounce(1f - val); break;
            case Method.BounceOut: val = Bounce(val); break;
        }
        OnUpdate(animationCurve != null ? animationCurve.Evaluate(val) : val, isFinished);
    }

    // Rises to 1 with three shrinking bounces.
    static float Bounce(float t)
    {
        const float k = 7.5625f;
        if (t < 1f / 2.75f) return k * t * t;
        if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return k * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return k * t * t + 0.9375f; }
        t -= 2.625f / 2.75f;
        return k * t * t + 0.984375f;
    }

    public void Play() { Play(true); }
    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    /// <summary>
    /// This stub only flips the direction and enables the tween. NGUI's Play also restarts the
    /// delay when the tween was disabled, and it samples the new factor in the same call through
    /// Update; this stub does neither, so nothing moves until the next frame's Update.
    /// </summary>
    public void Play(bool forward)
    {
        mAmountPerDelta = Mathf.Abs(amountPerDelta);
        if (!forward) mAmountPerDelta = -mAmountPerDelta;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = amountPerDelta < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>() ?? go.AddComponent<T>();
        comp.mStarted = false;
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mAmountPerDelta = Mathf.Abs(comp.amountPerDelta);
        comp.style = Style.Once;
        comp.animationCurve = Straight();
        comp.onFinished.Clear();
        comp.enabled = true;
        return comp;
    }

    // A tween begun with no duration lands on its end value at once.
    protected void FinishIfInstant()
    {
        if (duration > 0f) return;
        Sample(1f, true);
        enabled = false;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    public bool worldSpace;

    public Vector3 value
    {
        get { return worldSpace ? transform.position : transform.localPosition; }
        set { if (worldSpace) transform.position = value; else transform.localPosition = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos) { return Begin(go, duration, pos, false); }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos, bool worldSpace)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.worldSpace = worldSpace;
        comp.from = comp.value;
        comp.to = pos;
        comp.FinishIfInstant();
        return comp;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

    protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }
}

// Fades the widget or panel on the object (else the first one below it).
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIRect mRect;

    UIRect rect
    {
        get
        {
            if (mRect == null) mRect = GetComponent<UIRect>() ?? GetComponentInChildren<UIRect>();
            return mRect;
        }
    }

    public float value
    {
        get { return rect != null ? rect.alpha : 1f; }
        set { if (rect != null) rect.alpha = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        comp.FinishIfInstant();
        return comp;
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Quaternion value { get { return transform.localRotation; } set { transform.localRotation = value; } }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Quaternion.Euler(new Vector3(Mathf.Lerp(from.x, to.x, factor), Mathf.Lerp(from.y, to.y, factor), Mathf.Lerp(from.z, to.z, factor)));
    }
}

// Moves the object between two transforms (from the place it started when there is no `from`).
public class TweenTransform : UITweener
{
    public Transform from;
    public Transform to;
    public bool includeScale;

    bool mCaptured;
    Vector3 mPos, mScale;
    Quaternion mRot;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (to == null) return;
        Transform t = transform;
        if (!mCaptured) { mCaptured = true; mPos = t.position; mRot = t.rotation; mScale = t.localScale; }
        Vector3 pos = from != null ? from.position : mPos;
        Quaternion rot = from != null ? from.rotation : mRot;
        Vector3 scale = from != null ? from.localScale : mScale;
        t.position = pos * (1f - factor) + to.position * factor;
        t.rotation = Quaternion.Slerp(rot, to.rotation, factor);
        if (includeScale) t.localScale = scale * (1f - factor) + to.localScale * factor;
    }

    public static TweenTransform Begin(GameObject go, float duration, Transform from, Transform to)
    {
        TweenTransform comp = Begin<TweenTransform>(go, duration);
        comp.from = from;
        comp.to = to;
        comp.mCaptured = false;
        comp.FinishIfInstant();
        return comp;
    }
}

public class TweenWidth : UITweener
{
    public int from = 100;
    public int to = 100;

    public int value
    {
        // When no UIWidget is on the object, this stub reads 0 and skips the write. NGUI's
        // TweenWidth uses the cached widget directly and fails with a null reference instead.
        get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.width : 0; }
        set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.width = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.RoundToInt(from * (1f - factor) + to * factor); }
}

public class TweenVolume : UITweener
{
    public float from = 1f;
    public float to = 1f;

    public float value
    {
        get { AudioSource a = GetComponent<AudioSource>(); return a != null ? a.volume : 0f; }
        set { AudioSource a = GetComponent<AudioSource>(); if (a != null) a.volume = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

    public static TweenVolume Begin(GameObject go, float duration, float targetVolume)
    {
        TweenVolume comp = Begin<TweenVolume>(go, duration);
        comp.from = comp.value;
        comp.to = targetVolume;
        comp.FinishIfInstant();
        return comp;
    }
}

// Plays the tweens of one group on the target together; onFinished runs when the last of them ends.
public class UIPlayTween : MonoBehaviour
{
    public static UIPlayTween current;

    public GameObject tweenTarget;
    public int tweenGroup;
    public bool includeChildren;
    public bool resetOnPlay;
    public AnimationOrTween.EnableCondition ifDisabledOnPlay = AnimationOrTween.EnableCondition.DoNothing;
    public AnimationOrTween.DisableCondition disableWhenFinished = AnimationOrTween.DisableCondition.DoNotDisable;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    int mActive;
    bool mForward;

    GameObject target { get { return tweenTarget != null ? tweenTarget : gameObject; } }

    /// <summary>
    /// Play runs only when code calls it. NGUI's UIPlayTween also has a trigger setting and input
    /// handlers that start it on click, hover and similar events, and this stub has none of them.
    /// </summary>
    public void Play(bool forward)
    {
        GameObject go = target;
        mActive = 0;
        mForward = forward;
        if (!go.activeInHierarchy)
        {
            if (ifDisabledOnPlay != AnimationOrTween.EnableCondition.EnableThenPlay) return;
            go.SetActive(true);
        }
        UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.GetComponents<UITweener>();
        foreach (UITweener tw in tweens)
        {
            if (tw.tweenGroup != tweenGroup) continue;
            ++mActive;
            tw.Play(forward);
            if (resetOnPlay) tw.ResetToBeginning();
            EventDelegate.Add(tw.onFinished, OnFinished, true);
        }
        if (mActive == 0) { mActive = 1; OnFinished(); }
    }

    void OnFinished()
    {
        if (--mActive != 0) return;
        UIPlayTween before = current;
        current = this;
        EventDelegate.Execute(onFinished);
        current = before;
        int dc = (int)disableWhenFinished;
        if (dc != 0 && (dc > 0) == mForward) target.SetActive(false);
    }
}
