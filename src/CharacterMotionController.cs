/*
 * Plays idle motions on a model. InitMotionCtrl must run first: it stores the animation controller
 * and motion config, picks the interval and swaps in the config's animator controller. PlayMotion
 * then starts a coroutine that waits one interval, then cross-fades body and face to a randomly
 * chosen pair, and repeats. StopPlay ends that coroutine and resets the controller.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Plays a boyfriend model's motions one after another, a random one of the configured body and
/// face pairs every interval, while PlayMotion is on.
/// </summary>
public class CharacterMotionController : MonoBehaviour
{
    AnimationController animationCtrl;
    BoyFriendMotion motionCfg;
    float interval;
    Coroutine playing;

    public void InitMotionCtrl(AnimationController animationCtrl, float interval, BoyFriendMotion motionCfg)
    {
        this.animationCtrl = animationCtrl;
        this.motionCfg = motionCfg;
        // The config's MotionInterval wins when it is positive. For example, MotionInterval 0 with
        // interval 5 waits 5 seconds between motions.
        this.interval = null != motionCfg && motionCfg.MotionInterval > 0f ? motionCfg.MotionInterval : interval;
        if (null != animationCtrl && null != animationCtrl.bodyAnimator && null != motionCfg && !string.IsNullOrEmpty(motionCfg.AniCtrlName))
        {
            RuntimeAnimatorController ctrl = ResourceMgr.LoadAsset<RuntimeAnimatorController>(AssetManage.AssetType.AnimeCtrl, motionCfg.AniCtrlName);
            if (null != ctrl)
            {
                animationCtrl.bodyAnimator.runtimeAnimatorController = ctrl;
            }
        }
    }

    public void PlayMotion()
    {
        // Stopping first keeps a single loop running when PlayMotion is called again.
        StopPlay();
        if (null != animationCtrl && null != motionCfg && motionCfg.AnimDatas.Count > 0)
        {
            playing = StartCoroutine(PlayMotions());
        }
    }

    public void StopPlay()
    {
        if (null != playing)
        {
            StopCoroutine(playing);
            playing = null;
            // Reached only when a loop ran, and PlayMotion starts one only with a non-null
            // animationCtrl.
            animationCtrl.ResetController();
        }
    }

    IEnumerator PlayMotions()
    {
        while (true)
        {
            yield return new WaitForSeconds(interval);
            AnimData anim = motionCfg.AnimDatas[Random.Range(0, motionCfg.AnimDatas.Count)];
            if (null != animationCtrl.bodyAnimator)
            {
                animationCtrl.bodyAnimator.CrossFade(anim.BodyAnimName, 0.2f);
            }
            if (null != animationCtrl.faceAnimator)
            {
                animationCtrl.faceAnimator.CrossFade(anim.FaceAnimName, 0.2f);
            }
        }
    }
}
