using UnityEngine;

using Protocols;

/// <summary>
/// Static prize row plus live progress and draw state for one server-wide goal.
/// </summary>
public class FullServerActDataComb
{
    public FullServerActData StaticData;
    public EDrawState DrawState;
    public int TargetCount;

    private int prevCount;
    private int curCount;

    public EFSReachType ReachType
    {
        get
        {
            if (StaticData == null)
            {
                return EFSReachType.Null;
            }
            return StaticData.ReachType;
        }
    }

    /// <summary>
    /// 为了实现UIProgressBar4的动画
    /// </summary>
    public int PrevCount
    {
        get
        {
            return prevCount;
        }
        set
        {
            // Clamped so a negative value never reaches the bar animation.
            prevCount = Mathf.Max(0, value);
        }
    }

    /// <summary>
    /// Write-only. Each set shifts the old value into PrevCount and caps the new one at
    /// TargetCount. Reaching the target moves Disable to Enable, so TargetCount must be set
    /// before this.
    /// </summary>
    public int CurCount
    {
        set
        {
            PrevCount = curCount;
            curCount = Mathf.Min(TargetCount, value);
            if (curCount >= TargetCount && DrawState == EDrawState.Disable)
            {
                DrawState = EDrawState.Enable;
            }
        }
    }

    /// <summary>
    /// 每次刷新时调用，用于平滑UIProgressBar
    /// </summary>
    public int GetCurCount(float lerpRate)
    {
        // Only goals not yet reached animate; reached or drawn goals show a full bar. For example
        // prev 10, cur 20 and rate 0.5 give 15.
        if (DrawState == EDrawState.Disable)
        {
            lerpRate = Mathf.Clamp(lerpRate, 0f, 1f);
            return Mathf.FloorToInt(Mathf.Lerp(prevCount, curCount, lerpRate));
        }
        else
        {
            return TargetCount;
        }
    }
}
