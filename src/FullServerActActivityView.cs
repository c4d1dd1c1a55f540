using System;
using System.Collections.Generic;
using Protocols;
using UnityEngine;

/// <summary>
/// The whole-server goal activity: its name, time and rules, and one row per goal whose count
/// climbs toward the target; a reached goal draws on click.
/// </summary>
public class FullServerActActivityView : MonoBehaviour
{
    public UILabel NameLabel;
    public UILabel TimeLabel;
    public UILabel DescLabel;
    public GameObject DefaultTex;
    public UILabel GoalPrefab;
    public UIGrid GoalGrid;
    private List<UILabel> m_Rows = new List<UILabel>();

    public bool UseDefaultTex
    {
        set { DefaultTex.SetActive(value); }
    }

    public void SetConstInfo(string actName, string actTime, string desc)
    {
        NameLabel.text = actName;
        TimeLabel.text = actTime;
        DescLabel.text = desc;
    }

    public void Show(List<FullServerActDataComb> datas, float lerpRate, Action<FullServerActDataComb> drawAward)
    {
        gameObject.SetActive(true);
        List<string> texts = new List<string>();
        foreach (FullServerActDataComb data in datas)
        {
            texts.Add(string.Format("{0} {1}/{2} {3}", data.ReachType, data.GetCurCount(lerpRate), data.TargetCount, data.DrawState));
        }
        UILabelRows.Show(GoalPrefab, GoalGrid, m_Rows, texts, index =>
        {
            if (drawAward != null)
            {
                drawAward(datas[index]);
            }
        });
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
