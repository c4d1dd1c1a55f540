using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The activities' entrance list; an activity opens over it in the item root, after the list has
/// faded out.
/// </summary>
public class UIActivityView : MonoBehaviour
{
    public GameObject EntranceRoot;
    public Transform ItemRoot;
    public UILabel EntrancePrefab;
    public UIGrid EntranceGrid;
    private List<UILabel> m_Rows = new List<UILabel>();

    /// <summary>
    /// An activity past its end time (ActivityLocalDB.IsActivityTimeOut) is left out.
    /// </summary>
    public void ShowEntranceView(List<ActivityLocalData> activities)
    {
        activities = activities.FindAll(data => !ActivityLocalDB.Instance.IsActivityTimeOut(data.Id));
        List<string> texts = new List<string>();
        foreach (ActivityLocalData data in activities)
        {
            texts.Add(string.Format("{0} {1}", data.ActivityName, data.DislayTime));
        }
        ShowEntranceViewObject();
        UILabelRows.Show(EntrancePrefab, EntranceGrid, m_Rows, texts, index =>
            ActivityCtrl.Instance.ShowActivity(ShowActivityType.Entrance, activities[index].Id));
    }

    public void ShowEntranceViewObject()
    {
        TweenControlTips.ShowTweenControl(EntranceRoot);
    }

    /// <summary>
    /// The panel comes back first: an item asked for by another screen's button may open after the panel was closed.
    /// </summary>
    public void HideCommonView(Action onHidden)
    {
        ActivityCtrl.Instance.gameObject.SetActive(true);
        TweenControlTips.HideTweenControl(EntranceRoot, onHidden);
    }

    public void SetActivityItemTrans(Transform item)
    {
        item.parent = ItemRoot;
        GlobalFunc.ResetTransform(item);
    }

    public void OnClickClose()
    {
        HideCommonView(() => ActivityCtrl.Instance.gameObject.SetActive(false));
    }
}
