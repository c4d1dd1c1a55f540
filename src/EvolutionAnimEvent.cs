/*
 * Stores one callback and runs it when OnAnimEnd is called, and does nothing while none is set.
 */
using UnityEngine;
using System;

/// <summary>
/// 动画结束事件
/// </summary>
public class EvolutionAnimEvent : MonoBehaviour
{
    private Action showResult;

    public void SetAnimEndEvent(Action endEvent)
    {
        showResult = endEvent;
    }

    public void OnAnimEnd()
    {
        if(showResult != null)
        {
            showResult();
        }
    }
}
