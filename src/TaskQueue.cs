/*
 * Runs tasks in order as a coroutine. Each task is started, reported to the planner as current,
 * and polled once per frame until IsDone before the next one starts. After the last task the
 * planner's TaskFinished is called. The two Do methods differ only in which MonoBehaviour hosts
 * the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class TaskQueue
{
    public static IEnumerator DoTaskQueue(ITaskPlanner planner, IList<ITask> tasks)
    {
        // When the check fails, the coroutine ends without calling the planner at all.
        if (!GlobalFunc.CheckField("TaskQueue.DoTaskQueue", tasks))
        {
            yield break;
        }

        ITask curTask = null;
        for(int i = 0; i < tasks.Count; i++)
        {
            curTask = tasks[i];
            curTask.StartTask();

            if (planner != null)
            {
                planner.SetCurTask(curTask);
            }

            // A task that is already done right after StartTask lets the loop move on within the
            // same frame.
            while (!curTask.IsDone)
            {
                yield return null;
            }
        }

        if (planner != null)
        {
            planner.TaskFinished();
        }
    }

    public static void DoLocalTaskQueue(MonoBehaviour coroutineHolder,
                                        ITaskPlanner planner, List<ITask> tasks)
    {
        coroutineHolder.StartCoroutine(DoTaskQueue(planner, tasks));
    }

    public static void DoGlobalTaskQueue(ITaskPlanner planner, params ITask[] tasks)
    {
        GameMainController.Instance.StartCoroutine(DoTaskQueue(planner, tasks));
    }
}
