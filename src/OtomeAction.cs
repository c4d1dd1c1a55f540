using System;
using UnityEngine;

/// <summary>
/// One animation clip placed on an animator track from startframe to endframe.
/// </summary>
[Serializable]
public class OtomeAction
{
    public string animationclipName;
    public int startframe;
    public int endframe;
    public int framenum;

    public void shift(int offset)
    {
        startframe += offset;
        endframe += offset;
    }

    /// <summary>
    /// Converts the frames from oldRate to newRate, keeping their times.
    /// </summary>
    public void refreshFramerate(int newRate, int oldRate)
    {
        startframe = Mathf.CeilToInt(startframe * 1f / oldRate * newRate);
        framenum = Mathf.CeilToInt(framenum * 1f / oldRate * newRate);
        endframe = startframe + framenum;
    }
}
