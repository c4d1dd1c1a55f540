/*
 * Lists the daily tasks as text rows through UILabelRows.Show and keeps the task list, so a row
 * click can look up its task by index. Only a task in the Reach state is handed in on click,
 * through CommitHandler with its id. UpDataQuestItemState then marks the task Finish and redraws.
 */
using System;
using System.Collections.Generic;
using Protocols;
using UnityEngine;

/// <summary>
/// The guild's daily tasks with their progress; a reached task is handed in by a click, and the
/// list may be refreshed for diamonds.
/// </summary>
public class UISociatyDailyTaskView : MonoBehaviour
{
    public UILabel CostLabel;
    public UILabel TaskPrefab;
    public UIGrid TaskGrid;
    public Action RefreshHandler;
    public Action<int> CommitHandler;
    private List<UILabel> m_Rows = new List<UILabel>();
    private List<QuestInfo> m_Tasks;

    public void ShowAndRefreshPage(List<QuestInfo> tasks, int costPrice)
    {
        gameObject.SetActive(true);
        m_Tasks = tasks;
        CostLabel.text = costPrice.ToString();
        ShowTasks();
    }

    private void ShowTasks()
    {
        List<string> texts = new List<string>();
        foreach (QuestInfo task in m_Tasks)
        {
            // Each row reads id, progress over boundary, then state; for example, task 3 at 2 of 5
            // reads "3 2/5" followed by its state.
            texts.Add(string.Format("{0} {1}/{2} {3}", task.Id, task.Progress, task.Boundary, task.State));
        }
        UILabelRows.Show(TaskPrefab, TaskGrid, m_Rows, texts, index =>
        {
            // The index is the row's position, which matches m_Tasks because the texts were built
            // in the same order.
            if (m_Tasks[index].State == QuestState.Reach && CommitHandler != null)
            {
                CommitHandler(m_Tasks[index].Id);
            }
        });
    }

    public void UpDataQuestItemState(int taskId)
    {
        QuestInfo task = m_Tasks.Find(m => m.Id == taskId);
        if (task != null)
        {
            // Changes the stored task object itself, so the list passed to ShowAndRefreshPage sees
            // the new state too.
            task.State = QuestState.Finish;
            ShowTasks();
        }
    }

    public void HideTaskView()
    {
        gameObject.SetActive(false);
    }

    public void OnClickRefresh()
    {
        if (RefreshHandler != null)
        {
            RefreshHandler();
        }
    }
}
