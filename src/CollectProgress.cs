/*
 * Shows one collection progress line made of a name, a "cur/total" count, a slider fraction and a
 * whole-number percentage.
 */
using UnityEngine;

public class CollectProgress : MonoBehaviour
{
    public UILabel ShowTypeName;
    public UILabel Progress;
    public UISlider Slider;
    public UILabel Percent;


    public void ShowProgress(string name, int cur, int total)
    {
        if (ShowTypeName)
        {
            ShowTypeName.text = name;
        }
        if (Progress)
        {
            Progress.text = cur + "/" + total;
        }
        if (Slider)
        {
            Slider.value = total != 0 ? (float)cur / total : 0f;
        }
        if (Percent)
        {
            if (total != 0)
            {
                // The percentage is floored and reaches 100% only when cur equals total; e.g. 199
                // of 200 shows 99%.
                Percent.text = cur == total ? "100%" : Mathf.FloorToInt((float)cur / total * 100) + "%";
            }
            else
            {
                Percent.text = "0%";
            }
        }
    }
}
