using System.Collections;
using UnityEngine;

/// <summary>
/// The body and face animators of a character that scenario commands play motions on. A motion is
/// the animator state whose hash is the command's motionState, played after the command's delay at
/// its speed; breaking or resetting goes back to standing with the normal face.
/// </summary>
public class AnimationController : MonoBehaviour
{
    public const string StandState = "Stand";
    public const string NormalFaceState = "Normal";

    public Animator bodyAnimator;
    public Animator faceAnimator;

    Coroutine playing;

    public void PlayAnimation(CommandPlayAnimation command)
    {
        BreakPlaying();
        Animator animator = (AnimationType)command.animationType == AnimationType.Face ? faceAnimator : bodyAnimator;
        if (null != animator)
        {
            playing = StartCoroutine(Play(animator, command));
        }
    }

    public void BreakAnimation()
    {
        ResetController();
    }

    public void ResetController()
    {
        BreakPlaying();
        if (null != bodyAnimator)
        {
            bodyAnimator.speed = 1f;
            bodyAnimator.Play(StandState);
        }
        if (null != faceAnimator)
        {
            faceAnimator.speed = 1f;
            faceAnimator.Play(NormalFaceState);
        }
    }

    void BreakPlaying()
    {
        if (null != playing)
        {
            StopCoroutine(playing);
            playing = null;
        }
    }

    IEnumerator Play(Animator animator, CommandPlayAnimation command)
    {
        if (command.delay > 0f)
        {
            yield return new WaitForSeconds(command.delay);
        }
        animator.speed = command.playSpeed > 0f ? command.playSpeed : 1f;
        animator.Play(command.motionState, 0, 0f);
        playing = null;
    }
}
