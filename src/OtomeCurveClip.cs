using System;
using UnityEngine;

/// <summary>
/// Moves or turns a track's object from startValue to endValue between startframe and endframe,
/// eased by curve over 0..1. Times are take seconds; frame 1 is time 0.
/// </summary>
[Serializable]
public class OtomeCurveClip
{
    [NonSerialized]
    public OtomeTrack parentTrack;
    public int startframe = 1;
    public int endframe = 10;
    public Vector3 startValue;
    public Vector3 endValue;
    public AnimationCurve curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
    private bool isFinished;

    private float FrameRate
    {
        get { return parentTrack != null ? parentTrack.frameRate : 5f; }
    }

    /// <summary>
    /// Progress 0..1 at the given time, or -1 before the clip starts.
    /// </summary>
    private float GetProgress(float time)
    {
        float frame = time * FrameRate + 1;
        if (frame < startframe)
            return -1;
        if (endframe <= startframe)
            return 1;
        return Mathf.Clamp01((frame - startframe) / (endframe - startframe));
    }

    private bool TryGetValue(float time, bool keepEnd, out Vector3 value)
    {
        value = Vector3.zero;
        float progress = GetProgress(time);
        // In play the end value is applied once; a preview applies it on every call.
        if (progress < 0 || (!keepEnd && isFinished))
            return false;
        if (progress >= 1)
            isFinished = true;
        value = Vector3.Lerp(startValue, endValue, curve.Evaluate(progress));
        return true;
    }

    public void setPosition(GameObject go, float time)
    {
        Vector3 value;
        if (TryGetValue(time, false, out value))
            go.transform.position = value;
    }

    public void setOrientation(GameObject go, float time)
    {
        Vector3 value;
        if (TryGetValue(time, false, out value))
            go.transform.rotation = Quaternion.Euler(value);
    }

    public void setPositionInPreview(GameObject go, float time, bool keepEnd)
    {
        Vector3 value;
        if (TryGetValue(time, keepEnd, out value))
            go.transform.position = value;
    }

    public void setOrientationInPreview(GameObject go, float time, bool keepEnd)
    {
        Vector3 value;
        if (TryGetValue(time, keepEnd, out value))
            go.transform.rotation = Quaternion.Euler(value);
    }

    public void Reset()
    {
        isFinished = false;
    }

    /// <summary>
    /// Keeps the end after the start and gives a missing curve the linear one.
    /// </summary>
    public void refresh()
    {
        if (endframe <= startframe)
            endframe = startframe + 1;
        if (curve == null)
            curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
    }

    /// <summary>
    /// Converts the frames from the track's current rate to the new one, keeping their times.
    /// </summary>
    public void refreshFramerate(int framerate)
    {
        startframe = Mathf.CeilToInt(startframe / FrameRate * framerate);
        endframe = Mathf.CeilToInt(endframe / FrameRate * framerate);
    }
}
