/*
 * Drives a bottle decoration made of NGUI tweens: a shake rotation replayed on a timer, and three
 * bubbles that rise and grow through position and scale tweens and later fade through alpha
 * tweens. Start takes the scale and alpha tweens from the objects holding the position tweens and
 * copies the inspector timings into every tween. It then schedules the shake to start after
 * OnceTime and repeat every ShakeIntervalTime. Bubbles are triggered from outside, and
 * ShowBiglBubble schedules HindBubble after BubbleShowTime, which fades all three bubbles
 * together. OnDestroy removes the stored timers.
 */
using UnityEngine;

public class TreasureBottleController : MonoBehaviour 
{
    // 发光气泡，由小变大，由近而远
    public TweenPosition SmallBubblePos;
    /// <summary>
    /// Scale and alpha tweens are not set in the inspector. Start fetches them from the GameObject
    /// that holds the matching position tween, so each bubble object must carry all three tween
    /// components.
    /// </summary>
    private TweenScale SmallBubbleSca;
    private TweenAlpha SmallBubbleAlpha;

    // 白色气泡，由小变大，由近而远
    public TweenPosition Small2BubblePos;
    private TweenScale Small2BubbleSca;
    private TweenAlpha Small2BubbleAlpha;

    // 大泡泡
    public TweenPosition BigBubblePos;
    private TweenScale BigBubbleSca;
    private TweenAlpha BigBubbleAlpha;

    // 瓶子摇晃效果
    public TweenRotation BottleRot;
    private Timer.TimerHandler timerHandler;
    private Timer.TimerHandler timerHandler2;
    // 开始延时播放动画效果
    public float OnceTime = 2f;
    // 摇动间隔
    public float ShakeIntervalTime = 10f;
    // 摇动时间
    public float ShakeTime = 1f;

    /// <summary>
    /// Each of these durations is shared by a bubble's position and scale tweens, so that bubble
    /// moves and grows over the same time. They are copied into the tweens only in Start.
    /// </summary>
    public float SmallBubbleSmellTime2 = 0.5f;
    public float SmallBubbleSmellTime = 0.5f;
    public float BigBubbleSmellTime = 1f;
    // 气泡出现时间间隔
    public float BubbleShowTime = 2f;
    // 气泡消失时间
    public float BubbleFadeOutTime = 0.5f;
	// Use this for initialization
	void Start () 
    {
        SmallBubbleSca = SmallBubblePos.GetComponent<TweenScale>();
        BigBubbleSca = BigBubblePos.GetComponent<TweenScale>();
        Small2BubbleSca = Small2BubblePos.GetComponent<TweenScale>();
        SmallBubbleAlpha = SmallBubblePos.GetComponent<TweenAlpha>();
        BigBubbleAlpha = BigBubblePos.GetComponent<TweenAlpha>();
        Small2BubbleAlpha = Small2BubblePos.GetComponent<TweenAlpha>();

        BottleRot.duration = ShakeTime;
        SmallBubblePos.duration = SmallBubbleSmellTime;
        SmallBubbleSca.duration = SmallBubbleSmellTime;
        Small2BubblePos.duration = SmallBubbleSmellTime2;
        Small2BubbleSca.duration = SmallBubbleSmellTime2;
        BigBubblePos.duration = BigBubbleSmellTime;
        BigBubbleSca.duration = BigBubbleSmellTime;
        SmallBubbleAlpha.duration = BubbleFadeOutTime;
        BigBubbleAlpha.duration = BubbleFadeOutTime;
        Small2BubbleAlpha.duration = BubbleFadeOutTime;
        // The handle is kept so that OnDestroy can cancel the repeating shake schedule.
        timerHandler = Timer.RegSchedule(OnceTime, -1, ShakeIntervalTime, () =>
            {
                PlayBottleAnim();
            }, null, null, true);
	}

    void OnDestroy() 
    {
        if (timerHandler != null) 
        {
            timerHandler.RemoveTimer();
        }
        if (timerHandler2 != null) 
        {
            timerHandler2.RemoveTimer();
        }
    }

    /// <summary>
    /// 瓶子摇动
    /// </summary>
    private void PlayBottleAnim()
    {
        BottleRot.ResetToBeginning();
        BottleRot.PlayForward();
    }

    /// <summary>
    /// 显示小白色气泡
    /// </summary>
    public void ShowSmall2Bubble() 
    {
        // ResetToBeginning puts the alpha tween back at its starting value, which undoes an
        // earlier HindBubble fade. The alpha tween is not played here, so the bubble fades only
        // when HindBubble runs.
        Small2BubbleAlpha.ResetToBeginning();
        Small2BubblePos.ResetToBeginning();
        Small2BubbleSca.ResetToBeginning();

        Small2BubblePos.PlayForward();
        Small2BubbleSca.PlayForward();
    }

    /// <summary>
    /// 显示小泡泡
    /// </summary>
    public void ShowSmallBubble()
    {
        SmallBubbleAlpha.ResetToBeginning();
        SmallBubblePos.ResetToBeginning();
        SmallBubbleSca.ResetToBeginning();

        SmallBubblePos.PlayForward();
        SmallBubbleSca.PlayForward();
    }

    /// <summary>
    /// 显示大泡泡
    /// </summary>
    public void ShowBiglBubble()
    {
        BigBubbleAlpha.ResetToBeginning();
        BigBubblePos.ResetToBeginning();
        BigBubbleSca.ResetToBeginning();

        BigBubblePos.PlayForward();
        BigBubbleSca.PlayForward();

        timerHandler2 = Timer.RegSchedule(BubbleShowTime, () =>
        {
            HindBubble();
        }, false);
    }

    /// <summary>
    /// 隐藏气泡
    /// </summary>
    public void HindBubble()
    {
        Small2BubbleAlpha.ResetToBeginning();
        SmallBubbleAlpha.ResetToBeginning();
        BigBubbleAlpha.ResetToBeginning();

        Small2BubbleAlpha.PlayForward();
        SmallBubbleAlpha.PlayForward();
        BigBubbleAlpha.PlayForward();
    }
}
