/*
 * Plays idle, dressing and inserted animations on the main player's body and face animators, and
 * returns both to the Stand and Normal states after each clip. PlayNextIdle waits the scene's
 * MotionData interval, then plays one random idle pair. Update watches the current clip and, once
 * it passes 90% of its length, blends back to idle and restarts PlayNextIdle while m_NeedPlayNext
 * is set, which keeps idles cycling. Dressing animations come from MotionDB's fitting configs,
 * grouped by item type in Start. PlayNextIdle is always started and stopped by its string name,
 * which StopCoroutine(string) needs in order to find it.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class PlayerIdleController : MonoBehaviour
{
    /// <summary>
    /// Animator state names that count as resting; Update never ends these, and crosses back to
    /// them after any other clip.
    /// </summary>
    static private string IDLE_STAND = "Stand";
    static private string IDLE_Face = "Normal";
    static private float DEFAULT_TRANSITION_LEN = 0.2f;
    /// <summary>
    /// Fraction of a clip after which Update treats it as finished.
    /// </summary>
    static private float ANIM_STOP_JUDGE = 0.9f;

    static int BODY_LAYER = 0;

    private MotionData motionData;
    private AnimationController m_PlayerAniCtrl;

    /// <summary>
    /// Refreshes the controller and the scene's motion data, re-enables continuation, and restarts
    /// the idle cycle from a fresh wait.
    /// </summary>
    public void PlayIdle()
    {
        Init();
        StopPlayIdles(false);
        m_NeedPlayNext = true;
        StartCoroutine("PlayNextIdle");
    }

    /// <summary>
    /// Stops the cycle, and Update will not restart it until m_NeedPlayNext is set again. With
    /// isImmediately the controller is also reset; otherwise a clip already playing is left
    /// running.
    /// </summary>
    public void StopPlayIdles(bool isImmediately = false)
    {
        m_NeedPlayNext = false;
        StopCoroutine("PlayNextIdle");
        if (m_PlayerAniCtrl != null)
        {
            if (isImmediately)
            {
                m_PlayerAniCtrl.ResetController();
            }
        }
        else
        {
            Logger.LogWarning("m_PlayerAniCtrl is null in PlayerIdleController.");
        }
    }
    /// <summary>
    /// Whether Update restarts PlayNextIdle after a clip ends; set by PlayIdle and PlayInsertAnim,
    /// cleared by StopPlayIdles.
    /// </summary>
    private bool m_NeedPlayNext = true;

    /// <summary>
    /// Stops the idle cycle and blends the body into a story clip; m_NeedEndCheck is not set here.
    /// </summary>
    public void PlayEnterStoryAnimation()
    {
        StopPlayIdles();
        (m_PlayerAniCtrl.bodyAnimator as Animator).CrossFade("ani_1127_1", DEFAULT_TRANSITION_LEN);
    }

    public void PlayDressingAnimation(ItemType type)
    {
        // Ignored while a dressing clip is running, while idles are stopped, or for types with no
        // fitting config.
        if (ifInfittingAnimation || !m_NeedPlayNext || !TemporyFittingAnimations.ContainsKey(type))
        {
            return;
        }

        StopPlayIdles();
        // Marks the fitting clip so Update turns idles back on when it ends, since StopPlayIdles
        // has just cleared m_NeedPlayNext.
        ifInfittingAnimation = true;
        if (m_PlayerAniCtrl != null)
        {
            // Each list holds at least one entry, because InitFittingMotions creates a list only
            // when adding to it; Range with ints excludes the upper bound.
            int range = UnityEngine.Random.Range(0, TemporyFittingAnimations[type].Count);
            AnimData animGroups = TemporyFittingAnimations[type][range];
            if (animGroups != null && null != m_PlayerAniCtrl.faceAnimator && null != m_PlayerAniCtrl.bodyAnimator)
            {
                m_PlayerAniCtrl.bodyAnimator.CrossFade(animGroups.BodyAnimName, DEFAULT_TRANSITION_LEN);
                m_PlayerAniCtrl.faceAnimator.CrossFade(animGroups.FaceAnimName, DEFAULT_TRANSITION_LEN);
                m_NeedEndCheck = true;
            }
            else
            {
                Logger.LogWarning("Idle data {0} or animator is null", range);
            }
        }
    }

    /// <summary>
    /// Plays one idle and ends, and Update schedules the next one when this clip finishes. Ends
    /// early with no motion data or no idles.
    /// </summary>
    IEnumerator PlayNextIdle()
    {
        if(motionData == null)
        {
            yield break;
        }
        yield return new WaitForSeconds(motionData.Interval);

        if (m_PlayerAniCtrl != null)
        {
            if (motionData.Idles.Count == 0)
            {
                yield break;
            }

            // Random index with the upper bound excluded, e.g. 3 idles give 0, 1 or 2.
            int range = UnityEngine.Random.Range(0, motionData.Idles.Count);
            string activeIdleName = motionData.Idles[range].BodyAnimName;
            string faceIdleName = motionData.Idles[range].FaceAnimName;

            // The end check is armed only when both names are set, so a pair with an empty body
            // name never triggers a return to idle.
            if (!string.IsNullOrEmpty(activeIdleName) && !string.IsNullOrEmpty(faceIdleName))
            {
                m_PlayerAniCtrl.bodyAnimator.CrossFade(activeIdleName, DEFAULT_TRANSITION_LEN);
                m_PlayerAniCtrl.faceAnimator.CrossFade(faceIdleName, DEFAULT_TRANSITION_LEN);
                m_NeedEndCheck = true;
                Logger.Log("Play Idle Motion {0} ", activeIdleName);
            }
            else
            {
                Logger.LogWarning("Idle {0} is null", range);
            }

            if (!string.IsNullOrEmpty(faceIdleName))
            {
                m_PlayerAniCtrl.faceAnimator.CrossFade(faceIdleName, DEFAULT_TRANSITION_LEN);
                Logger.Log("Play Face Motion {0} ", faceIdleName);
            }
            else
            {
                Logger.LogWarning("Idle {0} is null", range);
            }
        }
        else
        {
            Logger.LogWarning("m_PlayerAniCtrl is null in PlayerIdleController.");
        }

    }

    /// <summary>
    /// Set after starting any clip Update should wait on; cleared once it blends back to idle.
    /// </summary>
    private bool m_NeedEndCheck;
    private bool ifInfittingAnimation = false;
    void Update()
    {
        // layerCount guards the state query, which needs at least one layer.
        if (m_NeedEndCheck && m_PlayerAniCtrl != null && m_PlayerAniCtrl.bodyAnimator.layerCount > 0)
        {
            AnimatorStateInfo stateInfo = (m_PlayerAniCtrl.bodyAnimator as Animator).GetCurrentAnimatorStateInfo(BODY_LAYER);
            // While the body rests in Stand, a clip inserted on the face is the one watched.
            if (stateInfo.IsName(IDLE_STAND) && m_PlayerAniCtrl.faceAnimator != null && m_PlayerAniCtrl.faceAnimator.layerCount > 0)
            {
                stateInfo = m_PlayerAniCtrl.faceAnimator.GetCurrentAnimatorStateInfo(BODY_LAYER);
            }
            // Once a non-idle body or face clip is past 90%, both animators blend back to idle.
            if (!stateInfo.IsName(IDLE_STAND)
                && !stateInfo.IsName(IDLE_Face)
                && (stateInfo.normalizedTime > ANIM_STOP_JUDGE))
            {
                (m_PlayerAniCtrl.bodyAnimator as Animator).CrossFade(IDLE_STAND, DEFAULT_TRANSITION_LEN);
                (m_PlayerAniCtrl.faceAnimator as Animator).CrossFade(IDLE_Face, DEFAULT_TRANSITION_LEN);
                m_NeedEndCheck = false;
                // Any pending wait is dropped so the next idle waits the full interval from now.
                StopCoroutine("PlayNextIdle");
                if(ifInfittingAnimation)
                {
                    m_NeedPlayNext = true;
                    ifInfittingAnimation = false;
                }
                if (m_NeedPlayNext)
                {
                    StartCoroutine("PlayNextIdle");
                }

            }
        }
    }

    /// <summary>
    /// Finds the AnimationController on the main player once, then reloads the motion data for the
    /// current scene on every call.
    /// </summary>
    private void Init()
    {
        if (m_PlayerAniCtrl == null && GameMainController.Instance != null)
        {
            m_PlayerAniCtrl = GameMainController.Instance.MainPlayer.GetComponent<AnimationController>();
        }
        if (null == m_PlayerAniCtrl)
        {
            Logger.LogWarning("Player animation control is null");
            return;
        }

        motionData = MotionDB.Instance.GetMotionDataByScene(GameMainController.Instance.GetCurrentScene());
    }

    private Dictionary<ItemType, List<AnimData>> TemporyFittingAnimations = new Dictionary<ItemType, List<AnimData>>();
    /// <summary>
    /// Groups the fitting motion groups by item type; a type may have several, and
    /// PlayDressingAnimation picks one at random.
    /// </summary>
    void InitFittingMotions()
    {
        TemporyFittingAnimations.Clear();
        foreach (FittingMotionCfg cfg in MotionDB.Instance.fittingMotion)
        {
            if (!TemporyFittingAnimations.ContainsKey(cfg.FittingType))
            {
                TemporyFittingAnimations.Add(cfg.FittingType, new List<AnimData>());
            }

            TemporyFittingAnimations[cfg.FittingType].Add(cfg.MotionGroup);
        }
    }

    void Start()
    {
        Init();
        InitFittingMotions();
    }

    /// <summary>
    /// Plays the clip at once, with no blend, on the face or body animator; Update then returns to
    /// idle when it passes 90% and resumes the idle cycle.
    /// </summary>
    public void PlayInsertAnim(AnimType animType, string anim)
    {
        StopPlayIdles();
        Animator animator = animType == AnimType.FaceAnim ? m_PlayerAniCtrl.faceAnimator : m_PlayerAniCtrl.bodyAnimator;
        animator.Play(anim);
        m_NeedPlayNext = true;
        m_NeedEndCheck = true;
    }
}
