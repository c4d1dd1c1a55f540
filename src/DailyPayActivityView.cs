using System;
using System.Collections.Generic;
using Protocols;
using UnityEngine;

/// <summary>
/// The daily pay activity: one row per day's award with its state, the days paid so far and the
/// time left; a row that may be drawn draws on click.
/// </summary>
public class DailyPayActivityView : MonoBehaviour
{
    public UILabel PayCountLabel;
    public UILabel RemainLabel;
    public UILabel SuitLabel;
    public UILabel DayPrefab;
    public UIGrid DayGrid;
    public UIScrollView ScrollView;
    private List<UILabel> m_Rows = new List<UILabel>();
    private List<DailyPayDataComb> m_Datas;
    private Action<DailyPayDataComb> m_DrawAward;

    public int PayCount
    {
        set { PayCountLabel.text = value.ToString(); }
    }

    public void Init(DailyPayCfg cfg, List<DailyPayDataComb> datas, Action<DailyPayDataComb> drawAward)
    {
        m_Datas = datas;
        m_DrawAward = drawAward;
        SuitLabel.text = cfg.SuitInfo != null ? cfg.SuitInfo.SuitName : string.Empty;
        ShowRows();
    }

    private void ShowRows()
    {
        List<string> texts = new List<string>();
        foreach (DailyPayDataComb data in m_Datas)
        {
            texts.Add(string.Format("{0} {1}", data.StaticData.BonusName, data.DrawState));
        }
        UILabelRows.Show(DayPrefab, DayGrid, m_Rows, texts, index =>
        {
            if (m_DrawAward != null)
            {
                m_DrawAward(m_Datas[index]);
            }
        });
        for (int i = 0; i < m_Datas.Count; ++i)
        {
            m_Rows[i].color = m_Datas[i].DrawState == EDrawState.HasDraw ? Color.gray : Color.white;
        }
    }

    public void Show(UnitTimeSpan remainTime)
    {
        gameObject.SetActive(true);
        TimeSpan span = remainTime != null ? remainTime.RemainSpan : TimeSpan.Zero;
        RemainLabel.text = string.Format("{0}:{1:D2}:{2:D2}", span.Days, span.Hours, span.Minutes);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The day's row shows as drawn.
    /// </summary>
    public void DrawAward(int id)
    {
        ShowRows();
    }

    /// <summary>
    /// Scrolls so the given day (1-based) is at the top.
    /// </summary>
    public void Focus(int day)
    {
        if (ScrollView == null || m_Rows.Count == 0)
        {
            return;
        }
        int index = Mathf.Clamp(day - 1, 0, m_Rows.Count - 1);
        ScrollView.MoveRelative(new Vector3(0, -m_Rows[index].transform.localPosition.y - ScrollView.transform.localPosition.y, 0));
    }
}
