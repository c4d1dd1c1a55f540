/*
 * Extension methods that pose a legacy Animation at the first or last frame of its default clip,
 * or start that clip playing forwards or backwards. Each works on the clip assigned to anim.clip,
 * looked up by name.
 */
using UnityEngine;

public static class AnimationExtension 
{
    public static void StopAtBeginning(this Animation anim)
    {
        // Play, Rewind to time zero, then Sample to apply that pose before Stop, so the object is
        // left showing the first frame.
        anim.Play();
        anim.Rewind();
        anim.Sample();
        anim.Stop();
    }
    public static void StopAtEnd(this Animation anim)
    {
        anim.Play();
        AnimationClip clip = anim.clip;
        if (null == clip)
        {
            return;
        }
        // Jumping to the clip length and sampling leaves the object posed at the final frame.
        anim[clip.name].time = clip.length;
        anim.Sample();
        anim.Stop();
    }
    public static void PlayForward(this Animation anim)
    {
        if (null == anim || null == anim.clip)
        {
            return;
        }
        AnimationState state = anim[anim.clip.name];
        anim.Play();
        state.speed = 1;
        state.time = 0;
    }
    public static void PlayReverse(this Animation anim)
    {
        if (null == anim || null == anim.clip)
        {
            return;
        }
        AnimationState state = anim[anim.clip.name];
        anim.Play();
        // A negative speed with time starting at the clip length runs the clip from its end back
        // to its start.
        state.speed = -1;
        state.time = state.length;
    }
}
