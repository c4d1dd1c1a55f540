/*
 * Task contracts: start a task, poll it or force it to finish; the event variant signals when it
 * finishes, and the planner tracks the current task.
 */
using System;

public interface ITask
{
    void StartTask();
    bool IsDone { get; }
    void DoneAtOnce();
}

public interface IEventTask : ITask
{
    event Action OnFinish;
}

public interface ITaskPlanner
{
    void TaskFinished();
    void SetCurTask(ITask curTask);
}
