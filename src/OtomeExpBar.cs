/*
 * Animates a UISlider experience bar toward a target, wrapping past full as many times as needed.
 * SetExp places the bar at once. AddExp starts one animation and refuses another until it ends.
 * Update advances the slider each frame, calls the upgrade callback on each wrap, and calls the
 * finish callback when the target fraction is reached.
 */
using UnityEngine;
using System;

public class OtomeExpBar : MonoBehaviour
{
    [SerializeField]
    public UISlider expSlider;

    public float maxExp = 100.0f;
    private float currentExp = 0.0f;
    private float aimExp = 0.0f;
    private float aimValue = 0.0f;

    private bool isChange = false;

    private Action onUpgrade = null;
    private Action onFinish = null;

    private float speed = 0.0f;

    private void Awake()
    {
        isChange = false;
        onUpgrade = null;
        onFinish = null;
    }

    public void SetExp(float exp)
    {
        currentExp = exp; 
        expSlider.value = exp / maxExp;
    }

    public void SetOnUpgrade(Action upgradeEvent)
    {
        onUpgrade = upgradeEvent;
    }

    public void SetOnFinish(Action finishEvent)
    {
        onFinish = finishEvent;
    }

    public void AddExp(float exp)
    {
        if (isChange)
        {
            Logger.LogError("Exp are modified");
            return;
        }

        // Speed is the whole gain as a fraction of one bar, per second, so any gain animates in
        // about one second: maxExp 100, current 80, add 50 gives aimExp 130, aimValue 1.3, speed
        // 0.5 per second.
        aimExp = exp + currentExp;
        aimValue = aimExp / maxExp;
        speed = (aimExp - currentExp) / maxExp;
        isChange = true;
    }

    // Update is called once per frame
    private void Update()
    {
        if (isChange)
        {
            expSlider.value += Time.deltaTime * speed;

            // Wrap step, continuing the example: after 0.4 s the slider reaches 1.0, aimExp drops
            // to 30 and aimValue to 0.3, and the slider restarts at 0. It then reaches 0.3 after
            // another 0.6 s.
            if (expSlider.value >= 1.0f)
            {
                aimExp -= maxExp;

                if (onUpgrade != null)
                {
                    onUpgrade();
                }

                aimValue = aimExp / maxExp;
                expSlider.value = 0.0f;
                currentExp = 0.0f;
            }

            // Clamps to the exact target, so a frame's overshoot never leaves the bar past the
            // goal.
            if (expSlider.value >= aimValue)
            {
                 expSlider.value = aimValue;
                 currentExp = aimExp;
                 isChange = false;

                if (onFinish != null)
                {
                    onFinish();
                }
            }
        }
    }
}
