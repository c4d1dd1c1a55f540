/*
 * Shows a static info panel whose title and texts come from the local activity data, with Show and
 * OnHideClick playing the tween in and out.
 */
using UnityEngine;
using Protocols;

public class DoubleReturnCtrl : ActivityItem
{
    public UILabel titleLab;
    public UILabel title1;
    public UILabel contentLab;
    public UILabel title2;
    public UILabel tipsLab;

    protected override void InitItem()
    {
        if (localData != null)
        {
            titleLab.text = localData.ActivityName;
            title1.text = localData.Param1;
            // Literal backslash-n sequences in the config text become real line breaks.
            contentLab.text = localData.Param2.Replace("\\n", "\n");
            title2.text = localData.Param3;
            tipsLab.text = localData.Param4.Replace("\\n", "\n");
        }
    }

    protected override void Show()
    {
        TweenControlTips.ShowTweenControl(gameObject);
    }

    public void OnHideClick()
    {
        TweenControlTips.HideTweenControl(gameObject, Hide);
    }
}
