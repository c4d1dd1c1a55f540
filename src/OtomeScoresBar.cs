/*
 * Animates a score gauge that drains from full as score is added: markSlider starts at 1 and falls
 * by score / maxScore. SetMaxScore must be called before AddScore. AddScore starts one timed
 * animation and starts two particle effects; a second call is rejected until Update finishes.
 * While the gauge drains, a foreground transform and the top effect move upward with it.
 */
using UnityEngine;
using System;

public class OtomeScoresBar : MonoBehaviour
{
    [SerializeField]
    private UISlider markSlider;

    [SerializeField]
    private Transform scoreFG;

    [SerializeField]
    private ParticleSystem effectDown;

    [SerializeField]
    private ParticleSystem effectTop;

    Vector3 effectTopPosition = new Vector3(0.0f, 340.0f, 0.0f);

    private float maxScore = 0.0f;

    private float aimScore = 0.0f;

    private float currentScore = 0.0f;

    private bool isChange = false;

    private float totalTime = 0.0f;
    private float timer = 0.0f;

    private float markSliderSize;

    private Action onFinish = null;

    const float FORGROUND_RATIO = 1.5f;
    const float EFFECT_RATIO = 677.0f;

    private void Awake()
    {
        isChange = false;
        markSlider.value = 1.0f;
        onFinish = null;
        // Slider height in local units, used to turn a slider fraction into a foreground offset.
        markSliderSize = markSlider.GetComponent<UISprite>().localSize.y;
    }

    public void SetMaxScore(float max)
    {
        maxScore = max;
    }

    public void SetOnFinish(Action finishEvent)
    {
        onFinish = finishEvent;
    }

    /// <summary>
    /// Rejected calls only log an error and change nothing. A zero maxScore would make the
    /// per-frame division meaningless, and a non-positive time would give no duration.
    /// </summary>
    public void AddScore(float score, float time)
    {
        if (maxScore == 0.0f)
        {
            Logger.LogError("Please set the maxScore first!");
            return;
        }

        if (isChange)
        {
            Logger.LogError("Scores are modified");
            return;
        }

        if (time <= 0.0f)
        {
            Logger.LogError("Time can only be positive");
            return;
        }

        aimScore = score + currentScore;
        totalTime = time;
        timer = totalTime;

        isChange = true;

        effectDown.gameObject.SetActive(true);
        effectDown.Play();

        effectTop.gameObject.SetActive(true);
        effectTop.Play();
    }

    private void Update()
    {
        if (isChange)
        {
            timer -= Time.deltaTime;

            if (timer > 0.0f)
            {
                // currentScore stays fixed until the end, so each frame moves an equal share of
                // the gap and the drain is linear. With maxScore 200, a gain of 50 and time 2 s,
                // the slider drops 0.25 in total, 0.125 per second.
                float deltaTime = Time.deltaTime / totalTime;

                float deltaScore = deltaTime * (aimScore - currentScore);

                float deltaSlider = deltaScore / maxScore;

                markSlider.value -= deltaSlider;

                // While the slider is above zero, the foreground moves 1.5 times the slider's own
                // travel in local units, and the top effect moves a fixed 677 units per full bar.
                if (markSlider.value > 0.0f)
                {
                    scoreFG.localPosition += Vector3.up * deltaSlider * markSliderSize * FORGROUND_RATIO;
                    effectTop.transform.localPosition += Vector3.up * deltaSlider * EFFECT_RATIO;
                }
                else
                {
                    // Once the slider is empty, the top effect snaps to its preset resting
                    // position.
                    effectTop.transform.localPosition = effectTopPosition;
                }
            }
            else
            {
                // Sets the exact final fraction, which removes any drift left by uneven frame
                // times.
                markSlider.value = 1.0f - aimScore / maxScore;

                currentScore = aimScore;

                timer = 0.0f;
                totalTime = 0.0f;
                isChange = false;

                if (onFinish != null)
                {
                    onFinish();
                }
            }
        }
    }
}
