/*
 * Shows the judge's score result as either a victory or a failure group, with or without a sprite
 * number, then replays an alpha and a position tween from their start.
 */
using UnityEngine;

/// <summary>
/// 选成衣裁判员积分动画
/// </summary>
public class ActivitySelectScoreCtrl : MonoBehaviour
{
    public GameObject VictoryGO;
    public GameObject FailGO;

    public UI_SpriteNumberController VictoryNumber;
    public UI_SpriteNumberController FailNumber;

    public TweenAlpha tweenAlpha;

    public TweenPosition tweenPos;


    void Awake()
    {
        // Starts hidden with both tweens stopped, so nothing plays until ShowSocre or ShowResult
        // is called.
        gameObject.SetActive(false);
        tweenAlpha.enabled = false;
        tweenPos.enabled = false;
    }

    /// <summary>
    /// 显示积分
    /// </summary>
    public void ShowSocre(int score, bool isVictory)
    {
        gameObject.SetActive(true);
        if (isVictory)
        {
            VictoryGO.SetActive(true);
            FailGO.SetActive(false);
            // Only the number on the group being shown is set.
            VictoryNumber.ShowNumber(score);
        }
        else
        {
            VictoryGO.SetActive(false);
            FailGO.SetActive(true);
            FailNumber.ShowNumber(score);
        }

        PlayTween();
    }

    /// <summary>
    /// 显示结果
    /// </summary>
    public void ShowResult(bool isVictory)
    {
        gameObject.SetActive(true);
        if (isVictory)
        {
            VictoryGO.SetActive(true);
            FailGO.SetActive(false);
        }
        else
        {
            VictoryGO.SetActive(false);
            FailGO.SetActive(true);
        }
        PlayTween();
    }

    private void PlayTween()
    {
        if (tweenAlpha)
        {
            // Resetting before playing lets each call replay the animation from the beginning.
            tweenAlpha.ResetToBeginning();
            tweenAlpha.PlayForward();
        }

        if (tweenPos)
        {
            tweenPos.ResetToBeginning();
            tweenPos.PlayForward();
        }

    }


}
