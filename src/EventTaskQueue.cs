/*
 * Runs a list of event tasks one after another, starting the next only when the current one raises
 * OnFinish. DoTasks begins at index 0. Each finish reports the finished task, advances the index,
 * and after the last task clears the list and fires the queue-empty callback. isDoing blocks a
 * second DoTasks while a run is in progress, and makes finish events that arrive outside a run do
 * nothing.
 */
using System;
using System.Collections.Generic;

public class EventTaskQueue
{
    private List<IEventTask> taskQueue = new List<IEventTask>();
    private Action onQueueEmpty;
    private Action<IEventTask> onTaskFinish;

    private bool isDoing = false;
    private int taskIdx;

	public EventTaskQueue (Action queueFinish, Action<IEventTask> taskFinish)
	{
        onQueueEmpty = queueFinish;
        onTaskFinish = taskFinish;
	}

    /// <summary>
    /// The planner's TaskFinished becomes the queue-empty callback, and SetCurTask receives each
    /// task as it finishes.
    /// </summary>
    public EventTaskQueue(ITaskPlanner planner) :
        this(planner.TaskFinished, planner.SetCurTask)
    {

    }

    /// <summary>
    /// Null tasks are skipped, so every stored entry is a real task.
    /// </summary>
    public void AddTask(IEventTask task)
    {
        if (task != null)
        {
            taskQueue.Add(task);
        }
    }

    public void AddTasks(params IEventTask[] tasks)
    {
        if (tasks == null)
        {
            return;
        }

        for (int i = 0; i < tasks.Length; i++)
        {
            AddTask(tasks[i]);
        }
    }

    public void ClearTasks()
    {
        taskQueue.Clear();
    }

    public void DoTasks()
    {
        if (isDoing || taskQueue.Count == 0)
        {
            return;
        }

        isDoing = true;
        taskIdx = 0;
        InvokeTask(taskQueue[taskIdx]);
    }

    void InvokeTask(IEventTask task)
    {
        if (task == null)
        {
            OnTaskFinish();
            return;
        }
        // The handler is attached each time the task is invoked; OnTaskFinish is the only thing
        // that moves the queue forward.
        task.OnFinish += OnTaskFinish;
        task.StartTask();
    }

    void OnTaskFinish()
    {
        if (!isDoing)
        {
            return;
        }

        onTaskFinish.InvokeCallback(taskQueue[taskIdx]);

        ++taskIdx;
        // Count is checked at every step, so tasks added during a run still execute if they are
        // appended before the index reaches the end.
        if (taskIdx >= taskQueue.Count)
        {
            isDoing = false;
            ClearTasks();
            onQueueEmpty.InvokeCallback();
        }
        else
        {
            InvokeTask(taskQueue[taskIdx]);
        }
    }
}
